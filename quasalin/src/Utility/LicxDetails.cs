using System;

namespace quasalin.Utility
{
    /// <summary>
    /// Result of ConfigDB.ValidateLicense. An unlicensed shop may hold at most ProductNum products.
    /// </summary>
    public class LicxDetails
    {
        public bool Licensed;

        public int ProductNum;
    }
}
