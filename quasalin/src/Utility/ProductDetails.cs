using System;
using System.Data;

namespace quasalin.Utility
{
    /// <summary>
    /// Plain data holder for one Product row, filled by ProductDB.GetProductDetails.
    /// </summary>
    public class ProductDetails
    {
        public int ProductID;

        public string Name;

        public string ProductNo;

        public string Brand;

        public string ShortDesc;

        public string Unit;

        public decimal Weight;

        public decimal MarketPrice;

        public decimal MemberPrice;

        public int Score;

        public string ThumbnailImg;

        public string ProductImg;

        public string Description;

        public int Storage;

        /// <summary>
        /// -1 means no stock alert.
        /// </summary>
        public int MiniNum;

        public bool IsForSale;

        public bool IsCommend;

        public bool IsHot;

        public bool IsSpecialOffer;

        public DateTime AddTime;

        /// <summary>
        /// -1 means deleted.
        /// </summary>
        public int Status;

        public int Sort;

        public bool IsVirtual;

        public bool CanReview;

        public bool IsDiscount;

        public string RelatedProductIDs;

        /// <summary>
        /// Columns FieldID, FieldName, FieldValue; null when the stored string cannot be read.
        /// </summary>
        public DataTable CustomFieldValues;

        public string RelatedImgs;

        public int Hits;

        public int Min;

        /// <summary>
        /// Columns FieldID, FieldName, FieldValue, CustomIndex; null when the stored string cannot be read.
        /// </summary>
        public DataTable CustomChoice;
    }
}
