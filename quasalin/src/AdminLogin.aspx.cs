/*
 * Signs administrators in. Page_Load loads the system config and fills the keep-login choices and
 * button text from resources. The click handler checks a one-time verification code when the
 * settings demand it, verifies the member's name and password, and issues a forms-authentication
 * cookie marked "Admin" when the member is an admin. On success it may regenerate static HTML
 * copies of public pages before redirecting. The config loaded in Page_Load is reused by the click
 * handler, which runs after Load in the page lifecycle.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security; // Membership
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using quasalin.Utility;

namespace quasalin
{
    /// <summary>
    /// AdminLogin 的摘要说明。
    /// </summary>
    public class AdminLogin : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtPass;
        protected System.Web.UI.WebControls.TextBox logincode;
        protected System.Web.UI.WebControls.DropDownList ddlKeepLogin;
        protected System.Web.UI.WebControls.Button btnLogin;
        protected System.Web.UI.WebControls.Button btnBuyNow;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;


        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            ConfigDB db = new ConfigDB();
            // Settings is a '|'-separated string whose fourth field governs the verification code.
            config = db.GetSystemConfig();
            try
            {
                // A fourth field of "0" sets NeedCode to "none". Null Settings or fewer than four
                // fields throws, which is swallowed and leaves NeedCode empty.
                if (config.Settings.Split('|')[3].ToString() == "0") NeedCode = "none";
            }
            catch { }


            // Items 0 to 4 must exist in the list's markup or these lines throw.
            ddlKeepLogin.Items[0].Text = GetResourceString("LoginTextKeep1Hour") ;
            ddlKeepLogin.Items[1].Text =  GetResourceString("LoginTextKeep1Day") ;
            ddlKeepLogin.Items[2].Text =  GetResourceString("LoginTextKeep1Week") ;
            ddlKeepLogin.Items[3].Text = GetResourceString("LoginTextKeep1Month") ;
            ddlKeepLogin.Items[4].Text = GetResourceString("LoginTextKeep1Year") ;
            btnLogin.Text = GetResourceString("AdminLoginButtonLogin");

        }

        /// <summary>
        /// Filled on every load and read by btnLogin_Click to check the code setting and choose the
        /// redirect target.
        /// </summary>
        public ConfigDetails config = new ConfigDetails();
        /// <summary>
        /// Empty unless the fourth settings field is "0".
        /// </summary>
        public string NeedCode = "";

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        /// <summary>
        /// True when AdminDB reports a nonzero admin count for WebUtils.CurrentUser's member ID.
        /// </summary>
        private bool AdminAuthentication(int memberID)
        {
            //用户登录系统后,检查是否是系统管理员
            AdminDB db = new AdminDB();
            if (db.GetAdminCount(WebUtils.CurrentUser.MemberID) != 0)
                return true;

            return false;
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load and Click handlers are attached
        /// before those events fire.
        /// </summary>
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
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void btnLogin_Click(object sender, System.EventArgs e)
        {
            //管理员登录
            if (Session["LoginCode"] != null)
            {
                // Without a LoginCode in session the user is sent back to the login page and
                // nothing is checked.
                string settig = config.Settings;
                char[] cc = { '|' };
                // 验证码只用一次
                string code = (string)Session["LoginCode"];
                // The code is removed before it is compared, so each code can be tried only once
                // and a wrong entry needs a new page load.
                Session.Remove("LoginCode");
                // A fourth settings field of "1" requires the typed code to match. Any other value
                // takes the else branch, which logs in without comparing it. Both branches repeat
                // the same login steps, so a change to one must be copied to the other.
                if (settig.Split(cc)[3].ToString() == "1")
                    if (logincode.Text.Trim() == code )
                    {

                        string uName = txtName.Text.Trim();
                        string pwd = txtPass.Text.Trim();
                        // 0 means one hour, and any other number counts days: 7 sets expiry to now
                        // plus seven days. A non-numeric value throws.
                        int keepTime = int.Parse(ddlKeepLogin.SelectedValue.Trim());
                        DateTime expiration;

                        if (keepTime == 0)
                            expiration = DateTime.Now.AddHours(1);
                        else
                            expiration = DateTime.Now.AddDays(keepTime);

                        MemberDB memberDB = new MemberDB();
                        // A positive ID means the name and password matched.
                        int memberID = memberDB.MemberLogin(uName, pwd);
                        if (memberID > 0)
                        {
                            // Member details go into session before the admin check, so a
                            // non-admin is still logged in and redirected, only without the admin
                            // cookie.
                            Session["CurrentUser"] = memberDB.GetMemberDetails(memberID);
                            if (AdminAuthentication(memberID))
                            {
                                //表示当前用户为管理员
                                string userData = "Admin";
                                // The ticket carries the member ID as its name and "Admin" as user
                                // data, and is encrypted under the site's forms-authentication
                                // settings.
                                FormsAuthenticationTicket cookie = new FormsAuthenticationTicket(1, memberID.ToString(), DateTime.Now, expiration, false, userData);
                                String encCookie = FormsAuthentication.Encrypt(cookie);
                                HttpCookie userCookie = new HttpCookie(FormsAuthentication.FormsCookieName, encCookie);
                                // For the one-hour choice no Expires is set, so the browser drops
                                // the cookie when it closes, while the ticket inside still lapses
                                // after an hour.
                                if (keepTime != 0)
                                    userCookie.Expires = expiration;
                                Context.Response.Cookies.Add(userCookie);
                            }
                            // ReturnUrl is honoured only when IsLocalUrl accepts it. Otherwise the
                            // user goes to Index.html when the html setting is non-empty, or to
                            // Default.aspx, both under ShopFolder.
                            if (WebUtils.IsLocalUrl(Context.Request["ReturnUrl"]))
                            {
                                CreateHtml();
                                Response.Write(WebUtils.Redirect(Context.Request["ReturnUrl"]));
                            }
                            else
                            {
                                CreateHtml();
                                if (config.html != "")
                                    Response.Write(WebUtils.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Index.html"));
                                else
                                    Response.Write(WebUtils.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx"));
                            }
                        }
                        else
                        {
                            // A failed name or password shows a message, then a script redirect
                            // back to the login page.
                            Response.Write(WebUtils.ShowMsg(GetResourceString("LoginError")));
                            Response.Write(WebUtils.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "AdminLogin.aspx"));
                        }
                    }
                    else
                    {
                        // A mismatched verification code is rejected before the password is
                        // checked.
                        Response.Write(WebUtils.ShowMsg(GetResourceString("CertificationError")));
                        Response.Write(WebUtils.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "AdminLogin.aspx"));
                    }
                else
                {


                    string uName = txtName.Text.Trim();
                    string pwd = txtPass.Text.Trim();
                    int keepTime = int.Parse(ddlKeepLogin.SelectedValue.Trim());
                    DateTime expiration;

                    if (keepTime == 0)
                        expiration = DateTime.Now.AddHours(1);
                    else
                        expiration = DateTime.Now.AddDays(keepTime);

                    MemberDB memberDB = new MemberDB();
                    int memberID = memberDB.MemberLogin(uName, pwd);
                    if (memberID > 0)
                    {
                        Session["CurrentUser"] = memberDB.GetMemberDetails(memberID);
                        if (AdminAuthentication(memberID))
                        {
                            //表示当前用户为管理员
                            string userData = "Admin";
                            FormsAuthenticationTicket cookie = new FormsAuthenticationTicket(1, memberID.ToString(), DateTime.Now, expiration, false, userData);
                            String encCookie = FormsAuthentication.Encrypt(cookie);
                            HttpCookie userCookie = new HttpCookie(FormsAuthentication.FormsCookieName, encCookie);
                            if (keepTime != 0)
                                userCookie.Expires = expiration;
                            Context.Response.Cookies.Add(userCookie);
                        }
                        if (WebUtils.IsLocalUrl(Context.Request["ReturnUrl"]))
                        {
                            CreateHtml();
                            Response.Write(WebUtils.Redirect(Context.Request["ReturnUrl"]));
                        }
                        else
                        {
                            CreateHtml();
                            if (config.html != "")
                                Response.Write(WebUtils.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Index.html"));
                            else
                                Response.Write(WebUtils.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx"));
                        }
                    }
                    else
                    {
                        Response.Write(WebUtils.ShowMsg(GetResourceString("LoginError")));
                        Response.Write(WebUtils.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "AdminLogin.aspx"));
                    }
                }
            }
            else
                Response.Redirect("AdminLogin.aspx");
        }

        /// <summary>
        /// Runs only when ValidateLicense reports Licensed as false and the html setting is
        /// non-empty. It fetches each public page from this server and saves it through CreateHtml1
        /// under the given name. Each page has its own try, so a failing page is skipped and the
        /// rest are still generated.
        /// </summary>
        protected void CreateHtml()
        {
            ConfigDB db = new ConfigDB();
            LicxDetails l = db.ValidateLicense(Request.Url.ToString());

            if (!l.Licensed && db.GetSystemConfig().html != "")
            {

                string website = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
                String url;
                string shopFolder = ConfigurationSettings.AppSettings["ShopFolder"];
                try
                {
                    url = website + "Default.aspx";
                    WebUtils.CreateHtml1(url, "Index", shopFolder);
                }
                catch
                {
                }

                try
                {

                    // The four product lists come from one page and differ only by the Type query
                    // value.
                    url = website + "ListOther.aspx?Type=new";
                    WebUtils.CreateHtml1(url, "NewProducts", shopFolder);
                }
                catch
                {
                }
                try
                {

                    url = website + "ListOther.aspx?Type=commend";
                    WebUtils.CreateHtml1(url, "CommendProducts", shopFolder);
                }
                catch
                {
                }
                try
                {

                    url = website + "ListOther.aspx?Type=special";
                    WebUtils.CreateHtml1(url, "SpecialProducts", shopFolder);
                }
                catch
                {
                }
                try
                {

                    url = website + "ListOther.aspx?Type=hot";
                    WebUtils.CreateHtml1(url, "HotProducts", shopFolder);
                }
                catch
                {
                }
                try
                {

                    url = website + "NewsIndex.aspx";
                    WebUtils.CreateHtml1(url, "NewsIndex", shopFolder);
                }
                catch
                {
                }
                try
                {

                    url = website + "HelpList.aspx";
                    // HelpList is saved into the helps/ subfolder, unlike the other pages.
                    WebUtils.CreateHtml1(url, "HelpList", shopFolder + "helps/");
                }
                catch
                {
                }
                try
                {

                    url = website + "Guest.aspx";
                    WebUtils.CreateHtml1(url, "Guest", shopFolder);
                }
                catch
                {
                }
                try
                {

                    url = website + "Price.aspx";
                    WebUtils.CreateHtml1(url, "Price", shopFolder);
                }
                catch
                {
                }

                try
                {

                    url = website + "List.aspx";
                    WebUtils.CreateHtml1(url, "List", shopFolder);
                }
                catch
                {
                }
            }
        }


    }
}
