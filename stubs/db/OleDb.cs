// Stand-in for System.Data.OleDb (SQL Server / Access over OLE DB, which can't be had here; Mono's
// own only throws): the members the shop calls, over SQLite through System.Data.StandIn.
using System.Data.StandIn;

namespace System.Data.OleDb
{
	public class OleDbConnection : StandInConnection
	{
		public OleDbConnection(string connectionString) : base(connectionString) { }
	}

	public class OleDbParameter : StandInParameter
	{
		public OleDbParameter() { }

		public OleDbParameter(string name, OleDbType type, int size)
		{
			ParameterName = name;
		}
	}

	public class OleDbDataReader : StandInReader
	{
	}

	public class OleDbCommand : StandInCommand<OleDbConnection, OleDbDataReader, OleDbParameter>
	{
		public OleDbCommand() { }

		public OleDbCommand(string commandText) : this(commandText, null) { }

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}
	}

	public class OleDbDataAdapter : StandInDataAdapter<OleDbCommand>
	{
		public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, connection);
		}

		protected override DataTable Fill()
		{
			return SelectCommand.Fill();
		}
	}
}
