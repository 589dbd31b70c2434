/*
 * Admin page that creates or edits one help article. Page_Load loads the system config and the
 * ukey fields the markup reads, and turns away users whose power string lacks "Help". On the first
 * load it fills the category list, and when an ArticleID is in the query string it also fills the
 * form from that article. btnSave_Click then adds or updates the article. When static HTML is
 * turned on in config, it also regenerates the article page and the category list page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quasalin.Admin
{
	/// <summary>
	/// HelpAdd 的摘要说明。
	/// </summary>
	public class HelpAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		/// <summary>
		/// These three fields are public so the page markup can read them, and Page_Load refreshes
		/// them on every request.
		/// </summary>
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		private Utility.ArticleCategoryDB articleCategoryDB = new Utility.ArticleCategoryDB();
		private Utility.ArticleDB articleDB = new Utility.ArticleDB();
		/// <summary>
		/// Page_Load replaces this with the stored system config, and btnSave_Click later reads its
		/// html field.
		/// </summary>
		public Utility.ConfigDetails config = new Utility.ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Utility.ConfigDB cdb = new Utility.ConfigDB();
			config = cdb.GetSystemConfig();
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;
			// The gallery path is the VirtualDir app setting, then config.Path, then
			// upload/uploadfiles, joined with no separators added, so the two settings must carry
			// their own slashes.
			ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/uploadfiles";
			Utility.AdminDB adminDB = new Utility.AdminDB();
			// Power is tested as a substring, so a power string holding only HelpCategory also
			// passes. On failure the message and redirect are written, and Response.End stops the
			// request before any binding or click handler runs.
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Help")<0){Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));Response.Write(WebUtils.Redirect("Main.aspx"));Response.End();}
            
			// Only the first load fills the form. On postback the controls keep the posted values,
			// so the save handler sees the user's edits.
			if(!IsPostBack)
			{
				// The list must be bound before SelectedValue is set below, or the article's
				// category would not be among the items.
				BindCategory();
				if(Request.QueryString["ArticleID"] != null)
				{
					lbTitle.Text = "帮助信息编辑";
					int articleID = int.Parse(Request.QueryString["ArticleID"]);
					Utility.ArticleDetails m = articleDB.GetArticleDetails(articleID);
					ddlCategory.SelectedValue = m.ArticleCategoryID.ToString();
					txtName.Text = m.Title;
					ftbContent.Text = m.Content;
				}
			}
		}

		private void BindCategory()
		{
			ddlCategory.Items.Clear();
            
			System.Data.OleDb.OleDbDataReader dr = articleCategoryDB.GetArticleCategorysByType(4);
            
			// Value 0 marks the placeholder, and btnSave_Click refuses to save while it is
			// selected.
			ListItem item = new ListItem("请选择帮助类别","0");
			ddlCategory.Items.Add(item);
			
			while(dr.Read()) 
			{
				item = new ListItem(dr["CategoryName"].ToString(), dr["ArticleCategoryID"].ToString());
				ddlCategory.Items.Add(item);
			}
			dr.Close();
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
		/// An empty title writes a message and saves nothing. The check is on the raw text, so a
		/// title of only spaces passes and is stored trimmed when adding.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// id stays 0 unless a save runs. It then holds the new or edited article ID used to
			// name the generated files.
			int id = 0;
			if (txtName.Text == "")
				Response.Write(WebUtils.ShowMsg("文章标题必须填写"));
			else
			{
				if(Request.QueryString["ArticleID"] == null)
				{
					if(ddlCategory.SelectedItem.Value == "0")
					{
						Response.Write(WebUtils.ShowMsg("请先选择帮助类别"));
						return;
					}
					id = articleDB.AddArticle(txtName.Text.Trim(), ftbContent.Text, int.Parse(ddlCategory.SelectedItem.Value), DateTime.Now);
					// Adds 1 to the chosen category's count. The edit path never calls this, so
					// moving an article to another category leaves both counts as they were.
					articleCategoryDB.UpdateArticleCategoryNumber(int.Parse(ddlCategory.SelectedItem.Value), 1);
					Response.Write(WebUtils.ShowMsg("添加成功!"));
				}
				else
				{
					if(ddlCategory.SelectedItem.Value == "0")
					{
						Response.Write(WebUtils.ShowMsg("请先选择帮助类别"));
						return;
					}
					id = int.Parse(Request.QueryString["ArticleID"]);
					// The stored article is read back so its original AddTime is kept. The title
					// goes in untrimmed here, unlike the add path.
					Utility.ArticleDetails details = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
					articleDB.UpdateArticle(int.Parse(Request.QueryString["ArticleID"]), txtName.Text, ftbContent.Text, int.Parse(ddlCategory.SelectedItem.Value), details.AddTime);
					Response.Write(WebUtils.ShowMsg("保存成功!"));
				}
				// A non-empty config.html turns on static output. Each save then renders two pages
				// into helps/: the article and its category list.
				if(config.html !="")
					{
						string url = "http://"+ Request.ServerVariables["server_name"]+"/"+ System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+ "HelpList.aspx?id=" + ddlCategory.SelectedValue.ToString()+ "&aid="+ id.ToString();
						// For category 3 and article 25 the names are Help_3_25 and help_3.
						// HelpCategory deletes files with these same names when it removes a
						// category.
						string strName = "Help_"+ddlCategory.SelectedValue.ToString()+"_"+ id.ToString();
						WebUtils.CreateHtml(url,strName,"helps/");

						url = "http://"+ Request.ServerVariables["server_name"]+"/"+ System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+ "HelpList.aspx?id=" + ddlCategory.SelectedValue.ToString();
						strName = "help_"+ddlCategory.SelectedValue.ToString();
						WebUtils.CreateHtml(url,strName,"helps/");
					}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["ArticleID"] != null)
				Response.Redirect("Help.aspx");
			else
				Response.Redirect("HelpAdd.aspx");
		}
		
	}
}
