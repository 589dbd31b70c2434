/*
 * Loads one article, chosen by the integer id query parameter, into the public bulletin field
 * before base load runs.
 */
using System;
using quasalin.Utility;

namespace quasalin
{
	/// <summary>
	/// 公告详细页：Bulletin.aspx?id=
	/// </summary>
	public class Bulletin : System.Web.UI.Page
	{
		public ArticleDetails bulletin = new ArticleDetails();

		override protected void OnLoad(EventArgs e)
		{
			// int.Parse throws when id is missing or not an integer.
			bulletin = new ArticleDB().GetArticleDetails(int.Parse(Request.QueryString["id"]));
			base.OnLoad(e);
		}
	}
}
