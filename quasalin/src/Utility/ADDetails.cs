using System;

namespace quasalin.Utility
{
    public class ADDetails
    {
        public bool IsOpen;

        /// <summary>
        /// The advert's HTML.
        /// </summary>
        public string Content;
    }
}
