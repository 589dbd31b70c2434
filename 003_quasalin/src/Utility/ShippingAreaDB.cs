using System;
using System.Data;
using System.Data.OleDb;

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
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT AreaID,[Name] FROM ShippingArea WHERE ParentID = ? ORDER BY Sort,AreaID", myConnection);
			myCommand.Parameters.AddWithValue("?", parentID);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
	}
}
