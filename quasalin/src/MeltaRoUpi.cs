/*
 * Handles signed account requests that arrive in the query string. A request is acted on only when
 * Md5Info matches MeltaRoMD5.MD5Encrypt of name plus the configured SecurityKey, computed at the
 * supplied hash's length. The action parameter then picks adding, updating, logging in, logging
 * out, modifying or disabling a member through MemberDB. Login also stores the member in session
 * and issues a forms authentication cookie. Every path, including unsigned and rejected ones, ends
 * by redirecting to returnUrl when WebUtils.IsLocalUrl accepts it, and to Default.aspx otherwise.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.VisualBasic;
using System.Web.Mail;
using quasalin.Utility;


namespace quasalin
{
	public class MeltaRoUpi : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Unless action, name and Md5Info are all present, nothing is processed and control
			// drops straight to the final redirect.
			if(Request.QueryString["action"] != null && Request.QueryString["name"] != null && Request.QueryString["Md5Info"] != null)
			{
				MeltaRoMD5 upiMd5=new MeltaRoMD5();
				string upiResultUName=Request.QueryString["name"].Trim();
				// Both the supplied and the computed codes are lowercased, so callers may send the
				// hex in either case.
				string upiResultMd5Info=Request.QueryString["Md5Info"].Trim().ToLower();
				string upiMd5ValidateCode=upiMd5.MD5Encrypt(upiResultUName + System.Configuration.ConfigurationSettings.AppSettings["SecurityKey"].Trim(),upiResultMd5Info.Length).ToLower();
				// Only 16- and 32-character codes are accepted. A 20-character value is rejected
				// even if it happened to equal the computed string.
				if((upiResultMd5Info.Length==16 || upiResultMd5Info.Length==32) && upiMd5ValidateCode==upiResultMd5Info)
				{
					MemberDB userdb=new MemberDB();
					switch(Request.QueryString["action"].Trim().ToLower())
					{
						case "adduser":
							if(Request.QueryString["pass"] !=null && Request.QueryString["question"] !=null && Request.QueryString["answer"] !=null && Request.QueryString["email"] !=null && Request.QueryString["sex"] !=null)
							{
								// When the name already exists the insert is skipped, but the same
								// "add user done" text is still written.
								if(!userdb.MemberNameExist(upiResultUName))
								{
									userdb.AddMemberPassEncrypted(upiResultUName,Request.QueryString["pass"].Trim(),Request.QueryString["email"].Trim(),true,"0","",
										System.DateTime.Now,"","","",Request.QueryString["question"].Trim(),Request.QueryString["answer"].Trim(),true,
										System.DateTime.Now,upiResultUName,System.DateTime.Now,1,"nophoto.gif","暂无自我介绍",0,0,1);
								}
									Response.Write("add user done");
							}
							break;

						case "updatepass":
							if(Request.QueryString["pass"] !=null && Request.QueryString["question"] !=null && Request.QueryString["answer"] !=null )
							{
								MemberDetails memberInfo=userdb.GetMemberDetails(userdb.GetMemberIDByName(upiResultUName));
								// ICQ, MSN and QQ are read from the stored record and passed back
								// unchanged, so only password, question and answer come from the
								// request.
								userdb.UpdateMemberForUpi(upiResultUName,Request.QueryString["pass"],Request.QueryString["answer"],Request.QueryString["question"],memberInfo.ICQ,memberInfo.MSN,memberInfo.QQ);
							}
							else
								Response.Redirect("index.aspx");
							break;

						case "loginuser":
							if(Request.QueryString["pass"] !=null)
							{
								// MemberLogin returns the member ID; only a value above zero
								// counts as a successful login.
								int userIndex=userdb.MemberLogin(upiResultUName,Request.QueryString["pass"].Trim());
								if(userIndex>0)
								{	
									
									// The ticket expires one hour after issue and is created
									// non-persistent.
									DateTime authdeadtime=System.DateTime.Now.AddHours(1);
									// The session user must be set before AdminAuthentication
									// runs, because that check reads WebUtils.CurrentUser rather
									// than its argument.
									Session["CurrentUser"] = userdb.GetMemberDetails(userIndex);
									string role="Member";
									// The role list goes into the ticket's user data as
									// comma-separated text, for example "Admin,Member".
									if(AdminAuthentication(userIndex)) role="Admin,Member";
									// The ticket name is the member ID as text, which
									// WebUtils.CurrentUser later turns back into an ID with
									// int.Parse.
									System.Web.Security.FormsAuthenticationTicket ticket = new System.Web.Security.FormsAuthenticationTicket(1,userIndex.ToString(),System.DateTime.Now,authdeadtime,false,role);
									string cookiestr=System.Web.Security.FormsAuthentication.Encrypt(ticket);
									//取得已验证的身份识别
									System.Web.HttpCookie ck = new System.Web.HttpCookie(System.Web.Security.FormsAuthentication.FormsCookieName,cookiestr);
									// The cookie uses FormsCookieName so that forms authentication
									// reads the ticket on the next request.
									this.Context.Response.Cookies.Add(ck);
								}
								
							}
							break;

						case "logoutuser":
							// The cached session user is cleared first, then the forms cookie is
							// removed and the session is abandoned.
							Session["CurrentUser"] = null;
							System.Web.Security.FormsAuthentication.SignOut();
							Session.Abandon();
							break;
						case "modifyinfo":
							if(Request.QueryString["pass"] !=null && Request.QueryString["question"] !=null && Request.QueryString["answer"] !=null && 
								Request.QueryString["email"] !=null && Request.QueryString["sex"] !=null)
							{
								MemberDetails memberInfo=userdb.GetMemberDetails(userdb.GetMemberIDByName(upiResultUName));
								// The member is located by name, and its stored ICQ, MSN and QQ
								// are sent back together with the new answer, question and email.
								userdb.UpdateMember(memberInfo.MemberID,Request.QueryString["answer"],Request.QueryString["question"],memberInfo.ICQ,memberInfo.MSN,memberInfo.QQ,Request.QueryString["email"]);
							}
							break;

						case "deleteuser":
							// The member is not removed; its status is set to -1.
							userdb.UpdateMemberStatus(userdb.GetMemberIDByName(upiResultUName),-1);
							break;

						default:
							if(Request.QueryString["errmsg"]!=null)
								WebUtils.ShowMsg(Request.QueryString["errmsg"].ToString());
							break;
					}
				}
				else
				{
					if(Request.QueryString["errmsg"]!=null)
						WebUtils.ShowMsg(Request.QueryString["errmsg"].ToString());
				}
			}
			Response.Redirect(WebUtils.IsLocalUrl(Request.QueryString["returnUrl"]) ? Request.QueryString["returnUrl"] : "Default.aspx");
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 判定用户是否为管理员
		/// </summary>
		/// <param name="memberID"></param>
		/// <returns></returns>
		private bool AdminAuthentication(int memberID)
		{
			// A nonzero admin count for the current session user grants the Admin role.
			AdminDB db = new AdminDB();
			if(db.GetAdminCount(WebUtils.CurrentUser.MemberID) != 0)
				return true;
			return false;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches Page_Load before base.OnInit raises initialization.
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
