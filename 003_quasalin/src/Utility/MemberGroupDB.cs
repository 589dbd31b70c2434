using System;
using System.Data.OleDb;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the MemberGroup table. Group 0, the default group, has no row: callers
	/// treat it as 100 percent without looking it up.
	/// </summary>
	public class MemberGroupDB
	{
		/// <summary>
		/// Discount stays null when no group has this id.
		/// </summary>
		public MemberGroupDetails GetMemberGroupDetails(int groupID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT Discount FROM MemberGroup WHERE MemberGroupID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", groupID);
			myConnection.Open();
			object result = myCommand.ExecuteScalar();
			myConnection.Close();
			MemberGroupDetails memberGroupDetails = new MemberGroupDetails();
			if (result != null)
				memberGroupDetails.Discount = result.ToString();
			return memberGroupDetails;
		}
	}
}
