/*
 * Code-behind that only supplies values to the control's markup. Load reads the system settings
 * into config, and the helpers resolve resource strings, a title image or text, and a frame style
 * with a fallback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using quasalin.Utility;
using quasalin.Utility.Common;


namespace quasalin.Modules
{
	/// <summary>
	///		注册和登录的摘要说明。
	/// </summary>
	public class LoginForm : System.Web.UI.UserControl
	{
		public ConfigDetails config=new ConfigDetails();
		/// <summary>
		/// Starts true and nothing in this class changes it; the markup can read it as a public
		/// field.
		/// </summary>
		public bool hasCode=true;

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB dbConfig=new ConfigDB();
			config=dbConfig.GetSystemConfig();	
		}


		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetTitlePic(string picMember,string title)
		{
			string strTitle;
			if(picMember.Trim()!="")
			{
				strTitle = "<img src=" + picMember + " border=0 alt=" + title + ">";
			}
			else
			{
				strTitle = "<span class=tt>" + title + "</span>";
			}
			return strTitle;
		}

		public string GetFrameCss(string cssMember,string defaultCss)
		{
			string strCss;
			// A whitespace-only cssMember counts as empty and yields defaultCss, e.g. "  " with
			// default "frame" returns "frame". Any other value is returned untrimmed.
			if(cssMember.Trim()=="")
			{
				strCss = defaultCss;
			}
			else
			{
				strCss = cssMember;
			}
			return strCss;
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
