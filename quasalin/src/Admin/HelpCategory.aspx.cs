/*
 * Admin page that lists the type 4 help categories in a grid and deletes them. Page_Load loads the
 * config and ukey fields, turns away users whose power string lacks HelpCategory, and binds the
 * grid on the first load. Deleting a category first removes every article in it along with each
 * article's static page, then removes the category and its list page, and rebinds the grid.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace quasalin.Admin
{
	/// <summary>
	/// HelpCategory 的摘要说明。
	/// </summary>
	public class HelpCategory : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		private Utility.ArticleCategoryDB articleCategoryDB = new Utility.ArticleCategoryDB();
		private Utility.ArticleDB articleDB = new Utility.ArticleDB();
		public Utility.ConfigDetails config = new Utility.ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Utility.ConfigDB cdb = new Utility.ConfigDB();
			config = cdb.GetSystemConfig();
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;
			Utility.AdminDB adminDB = new Utility.AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("HelpCategory")<0){Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));Response.Write(WebUtils.Redirect("Main.aspx"));Response.End();}
            
			if(!IsPostBack)
				Bind();

		}

		private void Bind()
		{
			// Type 4 is the same value HelpAdd and HelpCategoryAdd use, so this grid shows the
			// categories those pages write.
			System.Data.OleDb.OleDbDataReader dr = articleCategoryDB.GetArticleCategorysByType(4);
			dgCategoryList.DataSource = dr;
			dgCategoryList.DataBind();
			// DataBind has already copied the rows into grid items, so the reader can be closed
			// before the hover attributes are added.
			dr.Close();
			
			// The hover attributes exist only on freshly bound items, so every rebind must add
			// them again.
			for (int i=0; i<dgCategoryList.Items.Count; i++)
			{	
				dgCategoryList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgCategoryList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
	
		}

		/// <summary>
		/// Called per row from the grid template. For type U the row's sort is compared with
		/// GetSort(4, "asc"), and for D with GetSort(4, "desc"). A match returns hidden, so that
		/// arrow is not shown on that row.
		/// </summary>
		public string GetVisibility(string sort, string type)
		{
			string Visibility = "visible";

			if(type == "U" && int.Parse(sort) == articleCategoryDB.GetSort(4, "asc"))
				Visibility = "hidden";
			if(type == "D" && int.Parse(sort) == articleCategoryDB.GetSort(4, "desc"))
				Visibility = "hidden";

			return Visibility;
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
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Articles are deleted before their category, and each one's Help_category_article file is
		/// removed to match the names HelpAdd writes.
		/// </summary>
		private void dgCategoryList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			//首先删除所有该细类下的文章
			System.Data.OleDb.OleDbDataReader dr = articleDB.GetArticlesByCategoryID(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			//删除该文章
			while (dr.Read()) 
			{
				articleDB.DeleteArticle(int.Parse(dr["ArticleID"].ToString()));
				WebUtils.DeleteFile("Help_"+dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()+"_"+ dr["ArticleID"].ToString(),"helps/");
			}
			dr.Close();
					
			//接下来删除该细类
			articleCategoryDB.DeleteArticleCategory(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			// Next the category's own help_category list file is removed, and the grid is rebound
			// so the deleted row disappears.
			WebUtils.DeleteFile("help_"+dgCategoryList.DataKeys[e.Item.ItemIndex].ToString(),"helps/");
			Bind();
		}
	
	}
}
