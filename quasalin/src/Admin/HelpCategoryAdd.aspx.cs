/*
 * Admin page that adds or edits one type 4 help category, which holds a name, a URL and a
 * new-window flag. Page_Load loads the config and ukey fields and turns away users without
 * HelpCategory in their power string. On the first load with a CategoryID, it fills the form
 * through BindDetail. btnSave_Click updates that category when CategoryID is present and adds a
 * new one otherwise.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace quasalin.Admin
{
	/// <summary>
	/// HelpCategoryAdd 的摘要说明。
	/// </summary>
	public class HelpCategoryAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.DropDownList ynNewWindow;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		private Utility.ArticleCategoryDB articleCategoryDB = new Utility.ArticleCategoryDB();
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
			{
				if(Request.QueryString["CategoryID"] != null)
					BindDetail();
			}
		}

		private void BindDetail()
		{
			lbTitle.Text = "帮助类别编辑";
			// int.Parse throws if CategoryID is not numeric.
			int categoryID = int.Parse(Request.QueryString["CategoryID"]);
			Utility.ArticleCategoryDetails details = articleCategoryDB.GetArticleCategoryDetails(categoryID);
			txtName.Text = details.CategoryName;
			txtUrl.Text = details.Url;
			// The dropdown holds 1 and 0 for the bool NewWindow, and btnSave_Click maps them back
			// the same way.
			ynNewWindow.SelectedValue = details.NewWindow?"1":"0";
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// An empty name writes a message and saves nothing. Otherwise both paths end with the same
		/// success message.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (txtName.Text == "")
				Response.Write(WebUtils.ShowMsg("分类名必须填写"));
			else
			{
				if(Request.QueryString["CategoryID"] != null)
				{
					int id = int.Parse(Request.QueryString["CategoryID"]);
					// The stored category is read again so its Number and Sort pass through
					// unchanged. Only the name, URL and new-window flag come from the form, the
					// type stays fixed at 4, and the other arguments are literals.
					Utility.ArticleCategoryDetails details = articleCategoryDB.GetArticleCategoryDetails(id);
					articleCategoryDB.UpdateArticleCategory(id, txtName.Text.Trim(), 4, txtUrl.Text.Trim(), ynNewWindow.SelectedItem.Value=="1"?true:false, "", "", details.Number, details.Sort, 1);
				}
				else
				{
					articleCategoryDB.AddArticleCategory(txtName.Text.Trim(), 4, txtUrl.Text.Trim(), ynNewWindow.SelectedItem.Value=="1"?true:false, "", "", 0, 1);
				}
				Response.Write(WebUtils.ShowMsg("操作成功!"));
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel from an edit returns to the category list, and cancel from an add reloads a
			// blank add form.
			if(Request.QueryString["CategoryID"] != null)
				Response.Redirect("HelpCategory.aspx");
			else
				Response.Redirect("HelpCategoryAdd.aspx");
		}
		
	}
}
