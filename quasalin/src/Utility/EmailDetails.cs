using System;

namespace quasalin.Utility
{
    public class EmailDetails
    {
        /// <summary>
        /// The template's HTML with its [..] placeholders (sic, for Content).
        /// </summary>
        public string Centent;
    }
}
