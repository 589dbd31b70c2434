/*
 * Edits one email template, chosen by the numeric "type" query value, in a FreeTextBox editor.
 * Page_Load loads the config, points the editor's image gallery at the upload folder, and refuses
 * admins whose Power string lacks "Email". On first load it shows the stored content and, for
 * types 1 to 5, a title plus a help line listing that template's bracketed tokens. Saving inserts
 * a record for the type if none exists, otherwise it updates the existing one.
 */
using System;
using System.Configuration;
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
	/// Email 的摘要说明。
	/// </summary>
	public class Email : System.Web.UI.Page
	{
		protected FreeTextBoxControls.FreeTextBox ftbContent; 
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Label lbHelp;
		protected System.Web.UI.WebControls.Label lbTitle;
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		public ConfigDetails config = new ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB = new ConfigDB();
			config = configDB.GetSystemConfig();
						
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;

			// The path is plain concatenation with no separator added. For example, VirtualDir "/"
			// and config.Path "shop/" give "/shop/upload/uploadfiles".
			ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path+"upload/uploadfiles";

			AdminDB adminDB=new AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Email")<0)
			{
				Response.Write( WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write( WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!IsPostBack)
			{
				string type=Request.QueryString["type"];
				
				EmailDB em=new EmailDB();
				// The type must parse as an integer or Int32.Parse throws. The content is loaded
				// before the title is picked, and a type outside 1 to 5 keeps the markup's default
				// title and help text.
				EmailDetails emailD=em.GetEmailDetails(Int32.Parse(type));
				ftbContent.Text=emailD.Centent;
				if(type=="1")
				{
					lbTitle.Text="注册邮件";
					// The help line lists the bracketed tokens the admin may place in this type's
					// template.
					lbHelp.Text="[Name]代表用户名<br>[Password]代表密码<br>[AddTime]代表注册时间";
				}
				if(type=="2")
				{
					lbTitle.Text="忘记密码";
					lbHelp.Text="[Password]代表密码";
				}
				if(type=="3")
				{
					lbTitle.Text="订单邮件";
					lbHelp.Text="[OrderNumber]代表订单号<br>[Pay]代表需付款<br>[Order]代表订单内容";
				}
				if(type=="4")
				{
					lbTitle.Text="库存警告";
					lbHelp.Text="[ProductName]代表商品名称<br>[ProductID]代表商品ID<br>[Storage]代表库存量";
				}
				if(type=="5")
				{
					lbTitle.Text="留言反馈";
					lbHelp.Text="[Review]代表顾客留言<br>[Reply]代表商家回复";
				}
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			EmailDB em=new EmailDB();
			// The type is read again from the query string. Checking the count first keeps the
			// page to one record per type: it adds when the count is 0 and updates otherwise.
			if(em.GetEmailIDCount(Int32.Parse(Request.QueryString["type"]))==0)
				em.AddEmail(Int32.Parse(Request.QueryString["type"]),ftbContent.Text);
			else
				em.UpdateEmail(Int32.Parse(Request.QueryString["type"]),ftbContent.Text);
			// The same success message is shown for both the add path and the update path.
			Response.Write(WebUtils.ShowMsg("保存成功"));
		}
	}
}
