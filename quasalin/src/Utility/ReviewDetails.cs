using System;

namespace quasalin.Utility
{
    public class ReviewDetails
    {
        /// <summary>
        /// 1 = approved (shown), 0 = waiting.
        /// </summary>
        public int Status;

        public string Email;
    }
}
