using System;

namespace quasalin.Utility
{
    /// <summary>
    /// Plain data holder for one CustomFieldItem row, filled by ProductDB.GetCustomFieldItemDetails.
    /// </summary>
    public class CustomFieldItemDetails
    {
        public int CustomFieldItemID;

        public int ShopProductID;

        /// <summary>
        /// Text: a product id or a temporary cart id.
        /// </summary>
        public string ProductID;

        public int FieldID;

        public string ItemName;

        public decimal Price;

        public bool Selected;
    }
}
