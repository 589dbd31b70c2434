using System;
using static quasalin.Utility.DbHelper;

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
			object result = Scalar("SELECT Discount FROM MemberGroup WHERE MemberGroupID = ?", groupID);
			MemberGroupDetails memberGroupDetails = new MemberGroupDetails();
			if (result != null)
				memberGroupDetails.Discount = result.ToString();
			return memberGroupDetails;
		}
	}
}
