using System;
using System.Data.OleDb;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Admin table: the members who are administrators, with their powers.
	/// </summary>
	public class AdminDB
	{
		/// <summary>
		/// Not 0 when the member is an administrator.
		/// </summary>
		public int GetAdminCount(int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(*) FROM Admin WHERE MemberID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", memberID);
			myConnection.Open();
			int count = Convert.ToInt32(myCommand.ExecuteScalar());
			myConnection.Close();
			return count;
		}

		/// <summary>
		/// Power is "" when the member is no administrator, so the admin pages' power checks refuse.
		/// </summary>
		public AdminDetails GetAdminDetailsFromMemberID(int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT Power FROM Admin WHERE MemberID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", memberID);
			myConnection.Open();
			object result = myCommand.ExecuteScalar();
			myConnection.Close();
			AdminDetails adminDetails = new AdminDetails();
			adminDetails.Power = Convert.ToString(result);
			return adminDetails;
		}
	}
}
