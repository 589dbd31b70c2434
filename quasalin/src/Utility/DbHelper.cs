using System;
using System.Data;
using System.Data.OleDb;

namespace quasalin.Utility
{
	/// <summary>
	/// One command on a connection of its own, with the values bound in order to its ? markers:
	/// the shared plumbing of the data classes that take `using static` of it.
	/// </summary>
	internal static class DbHelper
	{
		private static OleDbCommand Command(string sql, object[] values)
		{
			OleDbCommand myCommand = new OleDbCommand(sql, new OleDbConnection(ConnectionString.GetConnectionString()));
			foreach (object value in values)
				myCommand.Parameters.AddWithValue("?", value);
			return myCommand;
		}

		internal static object Scalar(string sql, params object[] values)
		{
			OleDbCommand myCommand = Command(sql, values);
			myCommand.Connection.Open();
			try
			{
				return myCommand.ExecuteScalar();
			}
			finally
			{
				myCommand.Connection.Close();
			}
		}

		internal static int NonQuery(string sql, params object[] values)
		{
			OleDbCommand myCommand = Command(sql, values);
			myCommand.Connection.Open();
			try
			{
				return myCommand.ExecuteNonQuery();
			}
			finally
			{
				myCommand.Connection.Close();
			}
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		internal static OleDbDataReader Reader(string sql, params object[] values)
		{
			OleDbCommand myCommand = Command(sql, values);
			myCommand.Connection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		internal static DataTable Table(string sql, params object[] values)
		{
			DataTable myTable = new DataTable();
			using (OleDbDataReader myReader = Reader(sql, values))
				myTable.Load(myReader);
			return myTable;
		}

		/// <summary>
		/// Filled by a data adapter, so its one table is named "Table".
		/// </summary>
		internal static DataSet DataSet(string sql, params object[] values)
		{
			OleDbCommand myCommand = Command(sql, values);
			DataSet myDataSet = new DataSet();
			myCommand.Connection.Open();
			try
			{
				new OleDbDataAdapter(sql, myCommand.Connection) { SelectCommand = myCommand }.Fill(myDataSet);
			}
			finally
			{
				myCommand.Connection.Close();
			}
			return myDataSet;
		}
	}
}
