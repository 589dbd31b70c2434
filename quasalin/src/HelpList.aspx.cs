/*
 * Binds help categories to a repeater, optionally narrowed to one category id, and loads one help
 * article when aid is given; GetHelps returns a category's help rows for nested binding.
 */
using System;
using System.Data;
using quasalin.Utility;

namespace quasalin
{
	/// <summary>
	/// 帮助中心：HelpList.aspx 列出全部帮助分类及其文章，?id= 只列该分类，&amp;aid= 再显示该文章。
	/// </summary>
	public class HelpList : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rptCategories;
		public ArticleDetails help = new ArticleDetails();

		override protected void OnLoad(EventArgs e)
		{
			DataView categories = new ArticleCategoryDB().GetHelpCategoryIDs().DefaultView;
			// Parsing id to int before concatenating keeps the RowFilter expression numeric; a
			// non-integer id throws instead.
			if (Request.QueryString["id"] != null)
				categories.RowFilter = "ArticleCategoryID = " + int.Parse(Request.QueryString["id"]);
			if (Request.QueryString["aid"] != null)
				help = new ArticleDB().GetArticleDetails(int.Parse(Request.QueryString["aid"]));
			rptCategories.DataSource = categories;
			rptCategories.DataBind();
			base.OnLoad(e);
		}

		/// <summary>
		/// Takes object so a bound row value can be passed directly; Convert.ToInt32 throws on
		/// DBNull.
		/// </summary>
		public DataTable GetHelps(object categoryID)
		{
			return new ArticleDB().GetHelpIDsByCategoryID(Convert.ToInt32(categoryID));
		}
	}
}
