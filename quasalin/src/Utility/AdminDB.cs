using System;
using static quasalin.Utility.DbHelper;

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
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Admin WHERE MemberID = ?", memberID));
		}

		/// <summary>
		/// Power is "" when the member is no administrator, so the admin pages' power checks refuse.
		/// </summary>
		public AdminDetails GetAdminDetailsFromMemberID(int memberID)
		{
			AdminDetails adminDetails = new AdminDetails();
			adminDetails.Power = Convert.ToString(Scalar("SELECT Power FROM Admin WHERE MemberID = ?", memberID));
			return adminDetails;
		}
	}
}
