using System;

namespace quasalin.Utility
{
    /// <summary>
    /// Plain data holder for one ProductField row, filled by ProductFieldDB.GetProductFieldDetails.
    /// </summary>
    public class ProductFieldDetails
    {
        public int ProductFieldID;

        public string FieldName;

        /// <summary>
        /// Comma-separated list of the allowed values.
        /// </summary>
        public string FieldValues;
    }
}
