/*
 * Plain holder for one article's category, title, body and time added.
 */
using System;

namespace quasalin.Utility
{
    public class ArticleDetails
    {
        public int ArticleCategoryID;

        public string Title;

        public string Content;

        public DateTime AddTime;
    }
}
