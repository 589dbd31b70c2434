/*
 * Admin page that lists the links of the type named in the query string and deletes them.
 * Page_Load loads the config and ukey fields, turns away users whose power string lacks Link, and
 * binds the grid on the first load. The grid template calls GetVisibility and GetLogo for each
 * row.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quasalin.Admin
{
	/// <summary>
	/// Link 的摘要说明。
	/// </summary>
	public class Link : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgList;
        public Utility.ConfigDetails config = new Utility.ConfigDetails();
		private Utility.LinkDB linkDB = new Utility.LinkDB();
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Utility.ConfigDB cdb = new Utility.ConfigDB();
			config = cdb.GetSystemConfig();
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;
			Utility.AdminDB adminDB = new Utility.AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Link")<0){Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));Response.Write(WebUtils.Redirect("Main.aspx"));Response.End();}
            
			if(!IsPostBack)
				Bind();
		}

		private void Bind()
		{
			// The type query value goes straight to GetLinks and GetSort, and it is null when
			// absent. LinkAdd's cancel button carries it back to this page.
			System.Data.OleDb.OleDbDataReader dr = linkDB.GetLinks(Request.QueryString["type"]);
			dgList.DataSource = dr;
			dgList.DataBind();
			dr.Close();
			
			for (int i=0; i<dgList.Items.Count; i++)
			{	
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}

		public string GetVisibility(string sort, string type)
		{
			string Visibility = "visible";

			// Same rule as in HelpCategory, but the sort values come from within the current link
			// type.
			if(type == "U" && int.Parse(sort) == linkDB.GetSort(Request.QueryString["type"], "asc"))
				Visibility = "hidden";
			if(type == "D" && int.Parse(sort) == linkDB.GetSort(Request.QueryString["type"], "desc"))
				Visibility = "hidden";

			return Visibility;
		}

		public string GetLogo(string url, string logo)
		{
			string logoHtml = "";
			if(logo!="")
				logoHtml = "<a href='"+HttpUtility.HtmlAttributeEncode(url)+"' target=_blank><img src='"+HttpUtility.HtmlAttributeEncode(logo)+"' border='0'></a>";
			return logoHtml ;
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
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			linkDB.DeleteLink(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			// Rebinding drops the deleted row and adds the hover attributes again.
			Bind();
		}

	
	}
}
