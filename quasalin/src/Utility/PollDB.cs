using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Poll table.
	/// </summary>
	public class PollDB
	{
		/// <summary>
		/// The polls that are active (isActive 1) or not (0), newest first, all columns in table
		/// order: 0 PollID, 1 Title, 2 Items ('\r' between items), 4 Multiple (0 one choice, 1 several).
		/// The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetPolls(int isActive)
		{
			return Reader("SELECT * FROM Poll WHERE IsActive = ? ORDER BY PollID DESC", isActive);
		}
	}
}
