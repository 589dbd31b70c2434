using System;

namespace quasalin.Utility
{
    public class AdminDetails
    {
        /// <summary>
        /// Comma-separated names of the admin pages this administrator may use, e.g.
        /// "SystemConfig,Currency,Email"; the pages look their own name up with IndexOf.
        /// </summary>
        public string Power;
    }
}
