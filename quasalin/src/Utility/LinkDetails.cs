using System;

namespace quasalin.Utility
{
    public class LinkDetails
    {
        public string Name;

        public string Url;

        public string Remark;

        public string Logo;

        /// <summary>
        /// Shown on the home page.
        /// </summary>
        public bool Home;

        /// <summary>
        /// Approved; a link applied for waits unapproved.
        /// </summary>
        public bool Passed;

        public DateTime AddTime;

        public int Sort;
    }
}
