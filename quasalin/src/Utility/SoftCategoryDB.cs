using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the SoftCategory table (download categories).
	/// </summary>
	public class SoftCategoryDB
	{
		/// <summary>
		/// The active top-level categories (ParentID 0), all columns, in Sort order. The caller
		/// closes the reader.
		/// </summary>
		public OleDbDataReader GetTopCategories()
		{
			return Reader("SELECT * FROM SoftCategory WHERE ParentID = 0 AND IsActive = 1 ORDER BY Sort,CategoryID");
		}
	}
}
