using System;

namespace quasalin.Utility
{
    public class ArticleCategoryDetails
    {
        public string CategoryName;

        /// <summary>
        /// When not empty, the category links here instead of to its own list.
        /// </summary>
        public string Url;

        public bool NewWindow;

        /// <summary>
        /// How many articles the category holds.
        /// </summary>
        public int Number;

        public int Sort;
    }
}
