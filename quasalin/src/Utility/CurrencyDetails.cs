using System;

namespace quasalin.Utility
{
    public class CurrencyDetails
    {
        public string Code;

        public string Sign;

        /// <summary>
        /// Surcharge fraction: WebUtils.GetCurrency shows price * Rate + price, so 0 shows the
        /// shop price unchanged.
        /// </summary>
        public decimal Rate;

        public bool IsDefault;
    }
}
