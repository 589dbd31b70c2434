/*
 * News block control. Load reads the system settings, and BindNews fills dlNews with up to
 * topNumber articles of one category, pinned ones first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data.OleDb;
using quasalin.Utility;
using quasalin.Utility.Common;
using quasalin.Utility.TagReplace;


namespace quasalin.Modules
{
	public class News : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlNews;

		public ConfigDetails config=new ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB dbConfig=new ConfigDB();
			config=dbConfig.GetSystemConfig();
				
			
		}

		public void BindNews(int categoryID,int topNumber)
		{
			// IsTop DESC puts pinned articles first, then ArticleID DESC lists higher IDs first
			// within each group.
			string strOrder = " Order By IsTop DESC,ArticleID DESC";	

			NewsDB nc = new NewsDB();
			// The empty first argument and the order clause go to SearchNews unchanged, and only
			// the first table of the returned set is bound.
			DataTable dt = nc.SearchNews("",categoryID,topNumber,strOrder).Tables[0];
			this.dlNews.DataSource=dt;
			this.dlNews.DataBind();
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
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
