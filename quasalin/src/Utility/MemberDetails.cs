using System;

namespace quasalin.Utility
{
    /// <summary>
    /// The member kept in Session["CurrentUser"]. GroupId "0" is the default group, which has no
    /// discount.
    /// </summary>
    public class MemberDetails
    {
        public int MemberID;

        public string Name;

        public string GroupId;

        public string ICQ;

        public string MSN;

        public string QQ;
    }
}
