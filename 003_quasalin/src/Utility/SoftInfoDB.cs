using System;
using System.Data;
using System.Data.OleDb;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the SoftInfo table (downloads).
	/// </summary>
	public class SoftInfoDB
	{
		/// <summary>
		/// Downloads whose name contains keyword, in category categoryID (0 = any), at most top rows
		/// (0 = all), sorted by the caller's orderBy clause (e.g. "Order By AllHits DESC"). All
		/// columns, in Tables[0].
		/// </summary>
		public DataSet SearchSoftwares(string keyword, int categoryID, int top, string orderBy)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "SELECT " + (top > 0 ? "TOP " + top + " " : "") + "* FROM SoftInfo WHERE SoftName LIKE ?" + (categoryID != 0 ? " AND CategoryID = ?" : "") + " " + orderBy;
			OleDbDataAdapter myAdapter = new OleDbDataAdapter(sql, myConnection);
			myAdapter.SelectCommand.Parameters.AddWithValue("?", "%" + keyword + "%");
			if (categoryID != 0)
				myAdapter.SelectCommand.Parameters.AddWithValue("?", categoryID);
			DataSet myDataSet = new DataSet();
			myConnection.Open();
			myAdapter.Fill(myDataSet);
			myConnection.Close();
			return myDataSet;
		}
	}
}
