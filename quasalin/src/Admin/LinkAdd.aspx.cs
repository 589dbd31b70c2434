/*
 * Admin page that adds or edits one link, which holds a name, URL, logo, remark and home flag.
 * Page_Load loads the config and ukey fields and turns away users without Link in their power
 * string. On the first load with a LinkID, it fills the form through BindDetail. btnSave_Click
 * adds a new link or rewrites the existing one, then writes a success message.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace quasalin.Admin
{
	/// <summary>
	/// LinkAdd 的摘要说明。
	/// </summary>
	public class LinkAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.TextBox txtLogo;
		protected System.Web.UI.WebControls.TextBox txtremark;
        public Utility.ConfigDetails config = new Utility.ConfigDetails();
		private Utility.LinkDB linkDB = new Utility.LinkDB();
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		protected System.Web.UI.WebControls.CheckBox cbTop;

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
			{
				if(Request.QueryString["LinkID"] != null)
					BindDetail();
			}
		}

        private void BindDetail()
        {
            lbTitle.Text = "友情链接编辑";
            // int.Parse throws if LinkID is not numeric.
            int LinkID = int.Parse(Request.QueryString["LinkID"]);
            Utility.LinkDetails details = linkDB.GetLinkDetails(LinkID);
            txtName.Text = details.Name;
            txtLogo.Text = details.Logo;
            txtremark.Text = details.Remark;
            txtUrl.Text = details.Url;
            // cbTop maps to the link's Home flag, both when shown here and when saved.
            cbTop.Checked = details.Home;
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

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Only the name is required. URL, logo and remark may be empty and are saved trimmed.
			if (txtName.Text == "")
				Response.Write(WebUtils.ShowMsg("网站名称必须填写"));
			else
			{
				// A new link gets the current time and true as its last argument, while an edit
				// keeps the stored Passed value.
				if(Request.QueryString["LinkID"] == null)
					linkDB.AddLink(txtName.Text.Trim(), txtUrl.Text.Trim(), txtremark.Text.Trim(),txtLogo.Text.Trim(), DateTime.Now, cbTop.Checked, true);
				else
				{
					int LinkID = Int32.Parse(Request.QueryString["LinkID"]);
					// The stored record is read first so AddTime, Sort and Passed survive the
					// update unchanged.
					Utility.LinkDetails details = linkDB.GetLinkDetails(LinkID);
					linkDB.UpdateLink(LinkID, txtName.Text.Trim(), txtUrl.Text.Trim(), txtremark.Text.Trim(),txtLogo.Text.Trim(), details.AddTime, details.Sort, cbTop.Checked,details.Passed);
				}
				Response.Write(WebUtils.ShowMsg("操作成功!"));
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The type query value is carried back so the list shows the same link type. If this
			// page was opened without type, the target becomes Link.aspx?type= with an empty
			// value.
			if(Request.QueryString["LinkID"] != null)
				Response.Redirect("Link.aspx?type="+Request.QueryString["type"]);
			else
				Response.Redirect("LinkAdd.aspx");
		}
		
	}
}
