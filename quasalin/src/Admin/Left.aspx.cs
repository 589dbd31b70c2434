/*
 * Left-hand admin menu page. Page_Load loads the system config, the current admin's details and
 * the ukey fields, all public for the markup. The markup calls GetUrl and IsPowerIncluded to
 * choose link targets and to show only the menu items the admin may use.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quasalin.Admin
{
	/// <summary>
	/// Left 的摘要说明。
	/// </summary>
	public class Left : System.Web.UI.Page
	{
        public Utility.ConfigDetails config = new Utility.ConfigDetails();
        public Utility.AdminDetails admin = new Utility.AdminDetails();
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Utility.ConfigDB cdb = new Utility.ConfigDB();
			config = cdb.GetSystemConfig();
			Utility.AdminDB adminDB = new Utility.AdminDB();
			admin = adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;
		}

		/// <summary>
		/// An empty URL falls back to VisitStat.aspx, and any other value is returned unchanged.
		/// </summary>
		public string GetUrl(string url)
		{
			if(url=="")
				return "VisitStat.aspx";
			else
				return url;
		}

		public bool IsPowerIncluded(string power)
		{
			
			// This is a substring test, so power "Help" counts as included for an admin who holds
			// only HelpCategory. It relies on Page_Load having set admin first.
			if(admin.Power.IndexOf(power)>=0)
				return true;
			else
				return false;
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
