// Stand-in for System.Data.SqlClient (SQL Server, which can't be had here): the members the shop
// calls, over SQLite through System.Data.StandIn.
using System.Data.StandIn;

namespace System.Data.SqlClient
{
	public class SqlConnection : StandInConnection
	{
		public SqlConnection(string connectionString) : base(connectionString) { }
	}

	public class SqlParameter : StandInParameter
	{
		public SqlParameter() { }

		public SqlParameter(string name, SqlDbType type) : this(name, type, 0) { }

		public SqlParameter(string name, SqlDbType type, int size)
		{
			ParameterName = name;
		}
	}

	public class SqlDataReader : StandInReader
	{
	}

	public class SqlCommand : StandInCommand<SqlConnection, SqlDataReader, SqlParameter>
	{
		public SqlCommand(string commandText, SqlConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}
	}

	public class SqlDataAdapter : StandInDataAdapter<SqlCommand>
	{
		protected override DataTable Fill()
		{
			return SelectCommand.Fill();
		}
	}
}
