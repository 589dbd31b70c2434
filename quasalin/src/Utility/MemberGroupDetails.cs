using System;

namespace quasalin.Utility
{
    public class MemberGroupDetails
    {
        /// <summary>
        /// Whole-number percent of the member price the group pays; 100 is no discount.
        /// </summary>
        public string Discount;
    }
}
