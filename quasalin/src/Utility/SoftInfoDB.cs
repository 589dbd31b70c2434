using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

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
			string sql = "SELECT " + (top > 0 ? "TOP " + top + " " : "") + "* FROM SoftInfo WHERE SoftName LIKE ?" + (categoryID != 0 ? " AND CategoryID = ?" : "") + " " + orderBy;
			return categoryID != 0 ? DataSet(sql, "%" + keyword + "%", categoryID) : DataSet(sql, "%" + keyword + "%");
		}
	}
}
