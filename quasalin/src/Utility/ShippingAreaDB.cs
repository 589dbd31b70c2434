using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the ShippingArea tree (ParentID 0 = top level).
	/// </summary>
	public class ShippingAreaDB
	{
		/// <summary>
		/// The areas under parentID: AreaID (ordinal 0), Name (ordinal 1), in Sort order. The caller
		/// closes the reader.
		/// </summary>
		public OleDbDataReader GetSubAreas(int parentID)
		{
			return Reader("SELECT AreaID,[Name] FROM ShippingArea WHERE ParentID = ? ORDER BY Sort,AreaID", parentID);
		}
	}
}
