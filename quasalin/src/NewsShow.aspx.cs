/*
 * Shows one news item chosen by NewsID. On first requests only, it loads config, the item, then
 * its category from the item's CategoryID, and records one more hit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quasalin
{
	/// <summary>
	/// NewsShow 的摘要说明。
	/// </summary>
	public class NewsShow : System.Web.UI.Page
	{
		public Utility.ConfigDetails config=new Utility.ConfigDetails();
		public Utility.NewsDetails article=new Utility.NewsDetails();
		public Utility.NewsCategoryDetails category=new Utility.NewsCategoryDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				//加载系统配置信息
				Utility.ConfigDB objConfigDB=new Utility.ConfigDB();
				config=objConfigDB.GetSystemConfig();

				Utility.NewsDB objNewsDB=new Utility.NewsDB();
				// NewsID must be present and an integer, or int.Parse throws; it is parsed again
				// for the hit update.
				article=objNewsDB.GetNewsDetails(int.Parse(Request.QueryString["NewsID"]));

				Utility.NewsCategoryDB objCategoryDB=new Utility.NewsCategoryDB();
				category=objCategoryDB.GetNewsCategoryDetails(article.CategoryID);

				// Adds one hit per first-request view; postbacks of the page do not count again.
				objNewsDB.UpdateNewsHits(int.Parse(Request.QueryString["NewsID"]),1);
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString( str );
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
