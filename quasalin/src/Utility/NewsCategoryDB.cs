using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// The news module's categories: the ArticleCategory rows of Type 3, all on one level under the
	/// root 0. Their rows carry the id as CategoryID too.
	/// </summary>
	public class NewsCategoryDB
	{
		public NewsCategoryDetails GetNewsCategoryDetails(int categoryID)
		{
			NewsCategoryDetails details = new NewsCategoryDetails();
			details.CategoryName = new ArticleCategoryDB().GetArticleCategoryDetails(categoryID).CategoryName;
			return details;
		}

		/// <summary>
		/// The shown news categories in Sort order. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetTopNewsCategories()
		{
			return new ArticleCategoryDB().GetArticleCategorys(3, 1);
		}

		/// <summary>
		/// News categories have no parent, so the root of each is 0.
		/// </summary>
		public int GetRootID(int categoryID)
		{
			return 0;
		}

		/// <summary>
		/// The news categories under rootID, which are all of them, in Sort order; the shown ones only
		/// unless showAll.
		/// </summary>
		public DataTable GetSortCategories(bool showAll, int rootID)
		{
			return DataSet(ArticleCategoryDB.CategoriesSql + (showAll ? "" : " AND Status = 1") + " ORDER BY Sort", 3).Tables[0];
		}
	}
}
