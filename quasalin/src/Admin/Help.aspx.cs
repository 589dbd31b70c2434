/*
 * Searches and deletes help articles, which are article type 4, with an optional keyword and
 * category filter. Page_Load loads the config and refuses admins whose Power string lacks "Help".
 * On first load it fills the category list before binding, because Bind reads the selected
 * category. Deleting an article also decrements its category's count and removes its static help
 * page.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using quasalin.Utility;
namespace quasalin.Admin
{
	/// <summary>
	/// Help 的摘要说明。
	/// </summary>
	public class Help : System.Web.UI.Page 
	{
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.DataGrid dgList;
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		private ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
		private ArticleDB articleDB = new ArticleDB();
		public ConfigDetails config = new ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB = new ConfigDB();
			config = configDB.GetSystemConfig();
						
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;

			AdminDB adminDB=new AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Help")<0)
			{
				Response.Write( WebUtils.ShowMsg("您没有此权限，请向超级管理员申请")); 
				Response.Write( WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!IsPostBack)
			{
				BindCategory();
				Bind();
			}
		}
		/// <summary>
		/// 绑定分类
		/// </summary>
		private void BindCategory()
		{
			ddlCategory.Items.Clear();
			// Only type 4 categories are listed, below a placeholder item whose value is "0".
			OleDbDataReader odr=articleCategoryDB.GetArticleCategorysByType(4);
			ListItem defaultLi=new ListItem("请选择帮助类别","0");
			ddlCategory.Items.Add(defaultLi);
			while(odr.Read())
			{
				ListItem li = new ListItem(odr["CategoryName"].ToString(),odr["ArticleCategoryID"].ToString());
				ddlCategory.Items.Add(li);
			}
			odr.Close();
		}
		
		/// <summary>
		/// 绑定数据
		/// </summary>
		private void Bind()
		{
			// Bind passes the trimmed keyword, the selected category ID (0 when the placeholder is
			// chosen), type 4 and "asc" ordering.
			OleDbDataReader odr=articleDB.GetArticles(txtKeyword.Text.Trim(),Int32.Parse(ddlCategory.SelectedItem.Value),4,"asc");
			dgList.DataSource=odr;
			dgList.DataBind();
			// The reader can be closed before the loop because DataBind has already created the
			// grid items.
			odr.Close();
			for(int i=0;i<dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'") ;
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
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
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			Bind();
		}

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The article is read before deletion so its category ID is still available for the
			// count update and the file name.
			ArticleDetails articleDetails=articleDB.GetArticleDetails(Int32.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			articleDB.DeleteArticle(Int32.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			articleCategoryDB.UpdateArticleCategoryNumber(articleDetails.ArticleCategoryID, -1);
            string articleID = dgList.DataKeys[e.Item.ItemIndex].ToString();
			// For example, category 5 and article 12 give "Help_5_12", which is deleted from
			// "helps/".
			string filename="Help_"+articleDetails.ArticleCategoryID.ToString() +"_"+articleID;
			WebUtils.DeleteFile(filename,"helps/");
			Bind();
		}
	}
}
