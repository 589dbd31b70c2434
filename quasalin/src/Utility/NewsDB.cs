using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the news module. News are the Article rows of the news categories
	/// (ArticleCategory Type 3), the rows ArticleDB reads, and the lists are ArticleDB's.
	/// </summary>
	public class NewsDB
	{
		/// <summary>
		/// The first article the condition picks; ArticleID stays 0 when there is none.
		/// </summary>
		private static NewsDetails News(string condition, int value)
		{
			OleDbDataReader myReader = Reader("SELECT TOP 1 ArticleID,ArticleCategoryID,Title,images,Content,AddTime FROM Article WHERE " + condition, value);
			NewsDetails details = new NewsDetails();
			if (myReader.Read())
			{
				details.ArticleID = myReader.GetInt32(0);
				details.CategoryID = myReader.GetInt32(1);
				details.Title = myReader.GetString(2);
				details.images = myReader.GetString(3);
				details.Content = myReader.GetString(4);
				details.AddTime = myReader.GetDateTime(5);
			}
			myReader.Close();
			return details;
		}

		/// <summary>
		/// The news of the category (0: of every news category) whose title holds keyword, sorted by
		/// the caller's clause (e.g. "Order By IsTop DESC,ArticleID DESC"); top 0 takes them all. All
		/// columns in table order, in Tables[0]: 0 ArticleID, 1 Title, 7 AddTime, 20 IsTop.
		/// </summary>
		public DataSet SearchNews(string keyword, int categoryID, int top, string orderBy)
		{
			return ArticleDB.ListDS(keyword, categoryID, 3, orderBy, top);
		}

		/// <summary>
		/// The file name, under upload/uploadfiles/, of the picture of the category's first picture
		/// news (see GetCategoryFirstImageNews); "" when none.
		/// </summary>
		public string GetNewsImage(int categoryID)
		{
			string images = GetCategoryFirstImageNews(categoryID).images;
			return images == null ? "" : images.Substring(images.LastIndexOf('/') + 1);
		}

		/// <summary>
		/// The id of the news whose picture GetNewsImage gives.
		/// </summary>
		public int GetNewsID(int categoryID)
		{
			return GetCategoryFirstImageNews(categoryID).ArticleID;
		}

		public NewsDetails GetNewsDetails(int newsID)
		{
			return News("ArticleID = ?", newsID);
		}

		/// <summary>
		/// The category's first news with a picture, in the news order (top news first, then the
		/// newest).
		/// </summary>
		public NewsDetails GetCategoryFirstImageNews(int categoryID)
		{
			return News("ArticleCategoryID = ? AND images <> '' ORDER BY IsTop DESC,ArticleID DESC", categoryID);
		}

		public void UpdateNewsHits(int newsID, int hits)
		{
			NonQuery("UPDATE Article SET Hits = Hits + ? WHERE ArticleID = ?", hits, newsID);
		}

		public DataTable GetNewsIDs()
		{
			return ArticleDB.ListDS("", 0, 3, "ORDER BY ArticleID", 0).Tables[0];
		}

		/// <summary>
		/// The shown news categories, with their id in column CategoryID.
		/// </summary>
		public DataTable GetNewsCategoryIDs()
		{
			return new NewsCategoryDB().GetSortCategories(false, 0);
		}

		public DataTable GetBulletinIDs()
		{
			return ArticleDB.ListDS("", 0, 1, "ORDER BY ArticleID", 0).Tables[0];
		}
	}
}
