using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Article table: help texts, bulletins and news, told apart by the Type of
	/// their category (see ArticleCategoryDB). NewsDB reads the same rows for the news module.
	/// </summary>
	public class ArticleDB
	{
		/// <summary>
		/// The list every article list reads: the articles of categoryID, or with categoryID 0 those of
		/// every category of the type, whose title holds keyword, sorted by orderBy; top 0 takes them
		/// all. SELECT * keeps the table's column order, which WebUtils.GetNews reads by position.
		/// </summary>
		private static string ListSql(string orderBy, int top)
		{
			return "SELECT " + (top > 0 ? "TOP " + top + " " : "") + "* FROM Article WHERE (ArticleCategoryID = ? OR ? = 0 AND ArticleCategoryID IN (SELECT ArticleCategoryID FROM ArticleCategory WHERE Type = ?)) AND Title LIKE ? " + orderBy;
		}

		internal static DataSet ListDS(string keyword, int categoryID, int type, string orderBy, int top)
		{
			return DataSet(ListSql(orderBy, top), categoryID, categoryID, type, "%" + keyword + "%");
		}

		private static OleDbDataReader ListReader(string keyword, int categoryID, int type, string orderBy, int top)
		{
			return Reader(ListSql(orderBy, top), categoryID, categoryID, type, "%" + keyword + "%");
		}

		/// <summary>
		/// Fields stay unset when no article has this id.
		/// </summary>
		public ArticleDetails GetArticleDetails(int articleID)
		{
			OleDbDataReader myReader = Reader("SELECT ArticleCategoryID,Title,Content,AddTime FROM Article WHERE ArticleID = ?", articleID);
			ArticleDetails details = new ArticleDetails();
			if (myReader.Read())
			{
				details.ArticleCategoryID = myReader.GetInt32(0);
				details.Title = myReader.GetString(1);
				details.Content = myReader.GetString(2);
				details.AddTime = myReader.GetDateTime(3);
			}
			myReader.Close();
			return details;
		}

		/// <summary>
		/// The first article of the category in this order: the largest id for "desc", the smallest
		/// for "asc".
		/// </summary>
		public int GetMaxMinArticleID(int categoryID, string order)
		{
			return Convert.ToInt32(Scalar("SELECT TOP 1 ArticleID FROM Article WHERE ArticleCategoryID = ? ORDER BY ArticleID " + order, categoryID));
		}

		/// <summary>
		/// The article's neighbour towards the first of the category in this order, as in a list
		/// sorted that way: the next larger id for "desc", the next smaller for "asc".
		/// </summary>
		public int GetArticleID(int categoryID, int articleID, string order)
		{
			return Convert.ToInt32(Scalar("SELECT TOP 1 ArticleID FROM Article WHERE ArticleCategoryID = ? AND ArticleID " + (order == "desc" ? "> ? ORDER BY ArticleID asc" : "< ? ORDER BY ArticleID desc"), categoryID, articleID));
		}

		public DataTable GetTopArticlesTable(string keyword, int categoryID, int type, string order, int top)
		{
			return ListDS(keyword, categoryID, type, "ORDER BY ArticleID " + order, top).Tables[0];
		}

		public DataTable GetArticlesTable(string keyword, int categoryID, int type, string order)
		{
			return GetArticlesDS(keyword, categoryID, type, order).Tables[0];
		}

		/// <summary>
		/// The articles of the category (0: of every category of the type) whose title holds keyword,
		/// by id in this order ("asc" or "desc").
		/// </summary>
		public DataSet GetArticlesDS(string keyword, int categoryID, int type, string order)
		{
			return ListDS(keyword, categoryID, type, "ORDER BY ArticleID " + order, 0);
		}

		/// <summary>
		/// The newest top bulletins. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetArticles(int top)
		{
			return ListReader("", 0, 1, "ORDER BY ArticleID DESC", top);
		}

		public OleDbDataReader GetArticles(string keyword, int categoryID, int type, string order)
		{
			return ListReader(keyword, categoryID, type, "ORDER BY ArticleID " + order, 0);
		}

		/// <summary>
		/// The newest top news of the category (0: of every news category).
		/// </summary>
		public OleDbDataReader GetNews(int categoryID, int top)
		{
			return ListReader("", categoryID, 3, "ORDER BY ArticleID DESC", top);
		}

		public OleDbDataReader GetArticlesByCategoryID(int categoryID)
		{
			return ListReader("", categoryID, 0, "ORDER BY ArticleID", 0);
		}

		public DataTable GetHelpIDsByCategoryID(int categoryID)
		{
			return GetArticlesDS("", categoryID, 4, "asc").Tables[0];
		}

		/// <summary>
		/// Returns the new id, Max(ArticleID) + 1. The caller adds 1 to the category's Number.
		/// </summary>
		public int AddArticle(string title, string content, int categoryID, DateTime addTime)
		{
			object max = Scalar("SELECT Max(ArticleID) FROM Article");
			int articleID = (max == DBNull.Value ? 0 : Convert.ToInt32(max)) + 1;
			NonQuery("INSERT INTO Article (ArticleID,Title,Content,ArticleCategoryID,AddTime) VALUES (?,?,?,?,?)", articleID, title, content, categoryID, addTime);
			return articleID;
		}

		public void UpdateArticle(int articleID, string title, string content, int categoryID, DateTime addTime)
		{
			NonQuery("UPDATE Article SET Title = ?,Content = ?,ArticleCategoryID = ?,AddTime = ? WHERE ArticleID = ?", title, content, categoryID, addTime, articleID);
		}

		/// <summary>
		/// The caller takes 1 from the category's Number.
		/// </summary>
		public void DeleteArticle(int articleID)
		{
			NonQuery("DELETE FROM Article WHERE ArticleID = ?", articleID);
		}
	}
}
