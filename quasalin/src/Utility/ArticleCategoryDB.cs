using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the ArticleCategory table, which also holds the news module's categories.
	/// Type: 1 bulletins, 3 news, 4 help. Status 1 marks a category that is shown.
	/// </summary>
	public class ArticleCategoryDB
	{
		/// <summary>
		/// Categories of one type (the first parameter); CategoryID repeats ArticleCategoryID for the
		/// news module, which names it so.
		/// </summary>
		internal const string CategoriesSql = "SELECT ArticleCategoryID AS CategoryID,* FROM ArticleCategory WHERE Type = ?";

		/// <summary>
		/// The categories of the type with this status, in Sort order. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetArticleCategorys(int type, int status)
		{
			return Reader(CategoriesSql + " AND Status = ? ORDER BY Sort", type, status);
		}

		public DataSet GetArticleCategorysDS(int type, int status)
		{
			return DataSet(CategoriesSql + " AND Status = ? ORDER BY Sort", type, status);
		}

		/// <summary>
		/// Every category of the type, shown or not, in Sort order.
		/// </summary>
		public OleDbDataReader GetArticleCategorysByType(int type)
		{
			return Reader(CategoriesSql + " ORDER BY Sort", type);
		}

		/// <summary>
		/// Fields stay unset when no category has this id.
		/// </summary>
		public ArticleCategoryDetails GetArticleCategoryDetails(int categoryID)
		{
			OleDbDataReader myReader = Reader("SELECT CategoryName,Url,NewWindow,Number,Sort FROM ArticleCategory WHERE ArticleCategoryID = ?", categoryID);
			ArticleCategoryDetails details = new ArticleCategoryDetails();
			if (myReader.Read())
			{
				details.CategoryName = myReader.GetString(0);
				details.Url = myReader.GetString(1);
				details.NewWindow = Convert.ToBoolean(myReader.GetValue(2));
				details.Number = myReader.GetInt32(3);
				details.Sort = myReader.GetInt32(4);
			}
			myReader.Close();
			return details;
		}

		/// <summary>
		/// The shown help categories, which get static pages.
		/// </summary>
		public DataTable GetHelpCategoryIDs()
		{
			return GetArticleCategorysDS(4, 1).Tables[0];
		}

		/// <summary>
		/// The smallest ("asc") or largest ("desc") Sort among the categories of the type.
		/// </summary>
		public int GetSort(int type, string order)
		{
			OleDbDataReader myReader = Reader("SELECT TOP 1 Sort FROM ArticleCategory WHERE Type = ? ORDER BY Sort " + order, type);
			myReader.Read();
			int sort = myReader.GetInt32(0);
			myReader.Close();
			return sort;
		}

		/// <summary>
		/// Number counts the category's articles; callers add 1 or -1 as they add or delete one.
		/// </summary>
		public void UpdateArticleCategoryNumber(int categoryID, int delta)
		{
			NonQuery("UPDATE ArticleCategory SET Number = Number + ? WHERE ArticleCategoryID = ?", delta, categoryID);
		}

		/// <summary>
		/// The caller deletes the category's articles first.
		/// </summary>
		public void DeleteArticleCategory(int categoryID)
		{
			NonQuery("DELETE FROM ArticleCategory WHERE ArticleCategoryID = ?", categoryID);
		}

		/// <summary>
		/// The id is Max(ArticleCategoryID) + 1, and Sort is set to it, so a new category sorts last.
		/// </summary>
		public void AddArticleCategory(string categoryName, int type, string url, bool newWindow, string readme, string pic, int number, int status)
		{
			OleDbDataReader myReader = Reader("SELECT Max(ArticleCategoryID) FROM ArticleCategory");
			myReader.Read();
			int categoryID = (myReader.IsDBNull(0) ? 0 : myReader.GetInt32(0)) + 1;
			myReader.Close();
			NonQuery("INSERT INTO ArticleCategory (ArticleCategoryID,CategoryName,Type,Url,NewWindow,Readme,Pic,Number,Sort,Status) VALUES (?,?,?,?,?,?,?,?,?,?)", categoryID, categoryName, type, url, newWindow, readme, pic, number, categoryID, status);
		}

		public void UpdateArticleCategory(int categoryID, string categoryName, int type, string url, bool newWindow, string readme, string pic, int number, int sort, int status)
		{
			NonQuery("UPDATE ArticleCategory SET CategoryName = ?,Type = ?,Url = ?,NewWindow = ?,Readme = ?,Pic = ?,Number = ?,Sort = ?,Status = ? WHERE ArticleCategoryID = ?", categoryName, type, url, newWindow, readme, pic, number, sort, status, categoryID);
		}
	}
}
