using System;

namespace quasalin.Utility
{
    /// <summary>
    /// A news article (an Article row of a news category). ArticleID 0 means no article.
    /// </summary>
    public class NewsDetails
    {
        public int ArticleID;

        /// <summary>
        /// The article's ArticleCategoryID.
        /// </summary>
        public int CategoryID;

        public string Title;

        /// <summary>
        /// The picture's path from the shop folder, e.g. "upload/uploadfiles/a.jpg"; empty when none.
        /// </summary>
        public string images;

        public string Content;

        public DateTime AddTime;
    }
}
