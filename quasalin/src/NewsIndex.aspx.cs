/*
 * Builds the news front page. Page_Load loads config on every request, and BindNewsCategory binds
 * the top news categories to dlNewsCategories. GetNewList and GetCategoryImageNews take a category
 * id as text and return that category's rows and its first picture news item.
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
	/// NewsIndex 的摘要说明。
	/// </summary>
	public class NewsIndex : System.Web.UI.Page
	{
		public Utility.ConfigDetails config=new Utility.ConfigDetails();
        protected System.Web.UI.WebControls.DataList dlNewsCategories;

        private void Page_Load(object sender, System.EventArgs e)
		{
			//加载系统配置信息
			Utility.ConfigDB objConfigDB=new Utility.ConfigDB();
			// Runs on postbacks too, since there is no IsPostBack check here.
			config=objConfigDB.GetSystemConfig();
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString( str );
		}
		/// <summary>
		/// 绑定新闻类别
		/// </summary>
		public void BindNewsCategory()
		{
			Utility.NewsCategoryDB objNewsCategory=new Utility.NewsCategoryDB();
			System.Data.OleDb.OleDbDataReader dr=objNewsCategory.GetTopNewsCategories();
			dlNewsCategories.DataSource=dr;
			dlNewsCategories.DataBind();
			// The reader is closed only after DataBind has consumed it.
			dr.Close();
		}
		/// <summary>
		/// 获取相应类别信息的新闻列表
		/// </summary>
		/// <param name="categoryID">类别ID</param>
		/// <param name="topnumber">返回数量</param>
		/// <returns>新闻列表</returns>
		public System.Data.DataTable GetNewList(string categoryID,int topnumber)
		{
			Utility.NewsDB objNewsDB=new Utility.NewsDB();
			// categoryID must parse as an integer; rows come IsTop first, then by descending
			// ArticleID.
			return objNewsDB.SearchNews("",int.Parse(categoryID),topnumber,"Order By IsTop DESC,ArticleID DESC").Tables[0];
		}
		public string GetCategoryImageNews(string strCatID)
		{
			int iCatID=int.Parse(strCatID);
			Utility.NewsDB oNewsDB=new Utility.NewsDB();
			Utility.NewsDetails oNewsDetails=oNewsDB.GetCategoryFirstImageNews(iCatID);
			// An ArticleID of 0 counts as no picture news and returns placeholder text. Otherwise
			// the image path is prefixed with "/" and the ShopFolder setting, and the title links
			// to NewsShow.aspx.
			if(oNewsDetails.ArticleID==0)
				return "无图片新闻";
			else
				return "<img src='/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+oNewsDetails.images+"' border=0><br><a href='NewsShow.aspx?NewsID="+oNewsDetails.ArticleID+"'>"+oNewsDetails.Title+"</a>";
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
