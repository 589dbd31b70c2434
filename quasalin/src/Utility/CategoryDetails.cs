/*
 * Holds one category's settings and tree position as public fields with no logic, so callers set
 * and check every value.
 */
using System;

namespace quasalin.Utility
{
    public class CategoryDetails
    {
        public int CategoryID;

        public string Name;

        public string CustomField;

        public int ParentID;

        public bool CanAdd;

        public int ProductNum;

        public int ProductPageSize;

        public bool InBar;

        public bool InNav;

        public string PicsAndCSS;

        public string Logo;

        public string ProductAd;

        public string HeadAd;

        public DateTime LastUpdate;

        /// <summary>
        /// Nothing here keeps ParentPath or ChildIDs in step with ParentID, Depth or Child; code
        /// that changes one must update the others.
        /// </summary>
        public string ParentPath;

        public string ChildIDs;

        public int Depth;

        public int Child;

        public int Sort;

        public bool IsDeleted;

        public bool IsShow;
    }
}
