using System;

namespace quasalin.Utility
{
    public class FlashADDetails
    {
        /// <summary>
        /// The image's file name under Upload/flashAD/.
        /// </summary>
        public string FlashImg;

        public string FlashLink;
    }
}
