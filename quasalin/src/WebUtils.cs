/*
 * Static helpers shared by the web pages. They cover localized string lookup from per-culture XML
 * files kept in the ASP.NET cache, the session-backed current user and currency, and HTML
 * fragments for help links, news lists, ads and currency links. They also provide client script
 * snippets, random codes and MD5 hashes, SMTP mail, and writing or deleting generated static HTML
 * files. Most helpers create a quasalin.Utility data object per call and read HttpContext.Current,
 * so they need a live request with session state. Static pages are built by fetching a URL with
 * GetUrl and saving the text with CreateFile; both pick the text encoding from Response.Charset.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.IO;
using System.Configuration;
using System.Web.Mail;
using System.Data.OleDb;
using System.Security.Cryptography;


namespace quasalin
{
	public class WebUtils
	{
		public WebUtils()
		{
		}

		/// <summary>
		/// Ukey 对称加密密钥
		/// </summary>
		/// <returns></returns>
		public static string GetUKeyChallengeString()
		{
			string str;
			int i;
			double R_Unif;
			// The challenge starts from 16 bytes filled by RNGCryptoServiceProvider.
			byte[] bChallenge = new byte[16];
			RNGCryptoServiceProvider rndProvider = new RNGCryptoServiceProvider();
			rndProvider.GetBytes(bChallenge);
			str = "";
			for(i = 0;i<16;i++)
			{
				R_Unif=((double) bChallenge[i]) / 256;
				// Each byte is scaled into the range 47 to 122. A byte of 0 gives 47, 128 gives
				// 0.5*76+47 = 85, and 255 gives 122 after the cast truncates 122.7.
				bChallenge[i]=(byte) (R_Unif * 76 + 47);
				// Every scaled value is at least 0x2F, so each byte yields exactly two uppercase
				// hex digits and the result is always 32 characters long. For example, 85 becomes
				// "55".
				str = str + Convert.ToString(bChallenge[i],16).ToUpper();
			}
			// The string is kept in session under ikeyRandom so that a later request in the same
			// session can read it; each call replaces the earlier value.
			HttpContext.Current.Session.Add("ikeyRandom",str);
			return str;
		}

		#region//multi resource method
		public static string GetString(string name)
		{
			System.Globalization.CultureInfo C = System.Globalization.CultureInfo.CurrentCulture;
			string RValue="";

			// The cache key is "Resource" plus the culture name. Each cached Hashtable holds one
			// XmlDocument, keyed by that culture name.
			System.Collections.Hashtable Hash=(System.Collections.Hashtable)System.Web.HttpContext.Current.Cache["Resource" + C.Name];
			if (Hash==null)
			{
				//新建hashtable对象
				Hash=new System.Collections.Hashtable();
				string path = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Languages/" + C.Name + "/Resources.xml";
				// A culture without its own file uses the zh-cn file under the ShopFolder setting.
				if(!System.IO.File.Exists(path))
					path = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Languages/zh-cn/Resources.xml";
				//加载Xml文件到xmldocument
				System.Xml.XmlDocument myXmlDocument=new System.Xml.XmlDocument();
				try
				{
					myXmlDocument.Load(path);
				}
				catch
				{
					// If loading from ShopFolder fails, the same lookup is repeated under the
					// VirtualDir setting. A failure on this second load is not caught.
					string virtualDir = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"];
					path = System.AppDomain.CurrentDomain.BaseDirectory + virtualDir + "Languages/" + C.Name + "/Resources.xml";
					if(!System.IO.File.Exists(path))
						path = System.AppDomain.CurrentDomain.BaseDirectory + virtualDir + "Languages/zh-cn/Resources.xml";

					myXmlDocument.Load(path);
				}
				//加入hash对象中，当前语言名做键
				Hash.Add(C.Name,myXmlDocument);
				// The entry depends on the file that was finally loaded, with slashes turned into
				// backslashes, so editing that file evicts it. DateTime.MaxValue means no absolute
				// expiry, and the entry is also dropped after 30 unused minutes.
				System.Web.HttpContext.Current.Cache.Add("Resource" + C.Name,Hash,new System.Web.Caching.CacheDependency(path.Replace("/","\\")),System.DateTime.MaxValue, new System.TimeSpan(0,30,0), System.Web.Caching.CacheItemPriority.High,null);
			}
			// The document's second child node is used as the resource root, so the file's first
			// child must be a node placed before the resources element.
			System.Xml.XmlDocument xmlD = Hash[C.Name] as System.Xml.XmlDocument;
			//定义根节点
			System.Xml.XmlNode rootNode=xmlD.ChildNodes[1];
			//遍历资源集
			foreach(System.Xml.XmlNode node in rootNode.ChildNodes)
			{
				//判断此节点是否是要查询的提示语
				if(node.NodeType!=System.Xml.XmlNodeType.Comment&&node.Attributes["name"].Value.ToLower()==name.ToLower())
				{
					// Names are compared in lowercase, and comment nodes are skipped before the
					// name attribute is read.
					string StrTemp = node.InnerText;
					StrTemp = System.Text.RegularExpressions.Regex.Replace(StrTemp,"[\\r\\n]+"," ",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					// Runs of CR/LF become one space, and then runs of tabs become one space. For
					// example, "a\r\n\tb" becomes "a  b".
					StrTemp = System.Text.RegularExpressions.Regex.Replace(StrTemp,"[\\t]+"," ",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					RValue = StrTemp;
					break;
				}
			}
			// When no entry matches, or the matched text is empty, the root element's name is
			// returned instead of an empty string.
			if(RValue=="")
				RValue = xmlD.ChildNodes[1].Name;
			return RValue;
		}
		#endregion

		/// <summary>
		/// 获取默认语言
		/// </summary>
		/// <returns></returns>
		public static string GetDefaultLanguage()
		{
			quasalin.Utility.ConfigDB cdb = new quasalin.Utility.ConfigDB();
			return cdb.GetDefaultLanguage();
		}

		/// <summary>
		/// 会员是否看见价格
		/// </summary>
		/// <returns></returns>
		public static bool MemberShowPrice()
		{
			quasalin.Utility.ConfigDB cdb = new quasalin.Utility.ConfigDB();
			// The site setting can show prices to everyone; otherwise only a logged-in member sees
			// them.
			if(cdb.GetMemberShowPrice())	return true;
			if(CurrentUser != null)	return true;
			return false;
		}

		/// <summary>
		/// 获得是否使用Discuz社区
		/// </summary>
		/// <returns></returns>
		public static string UseBBS()
		{
			return System.Configuration.ConfigurationSettings.AppSettings["BBS"].ToString();

		}

		/// <summary>
		/// Currency
		/// </summary>
		public static string Currency
		{
			get
			{
				HttpContext Context = HttpContext.Current;
				HttpSessionState Session = Context.Session;
				// The first read stores the default currency ID in session, and later reads return
				// the stored value.
				if(Session["Currency"] == null)
				{
					quasalin.Utility.CurrencyDB cdb = new quasalin.Utility.CurrencyDB();
					Session["Currency"] = cdb.GetDefaultCurrencyCurrencyID();
				}
				return Session["Currency"].ToString();
			}
		}

		/// <summary>
		/// Get Current Price
		/// </summary>
		public static string  GetCurrency(string price)
		{
			quasalin.Utility.CurrencyDB cdb = new quasalin.Utility.CurrencyDB();
			quasalin.Utility.CurrencyDetails cdermodel = new quasalin.Utility.CurrencyDetails();
			// decimal.Parse throws on text that is not numeric.
			decimal _price=decimal.Parse(price);
			// The Currency getter always fills the session, so the else branch runs only when the
			// stored ID is an empty string.
			if(Currency!= "")
			{
				cdermodel=cdb.GetCurrencyDetails(int.Parse(Currency));
				// The converted price is price plus price times Rate. For example, "100" with Rate
				// 0.25 gives 125, returned as Sign + " 125.00" in fixed-point format.
				_price=_price*cdermodel.Rate+_price;
				return cdermodel.Sign + " " + String.Format("{0:f}",  _price);
			}
			else
			{
				cdermodel=cdb.GetCurrencyDetails(int.Parse(cdb.GetDefaultCurrencyCurrencyID()));
				_price=_price*cdermodel.Rate+_price;
				return cdermodel.Sign + " " + String.Format("{0:f}",  _price);
			}
		}

		/// <summary>
		/// Get Currencies
		/// </summary>
		public static string GetCurrency()
		{
			quasalin.Utility.CurrencyDB cdb = new quasalin.Utility.CurrencyDB();
			OleDbDataReader cdrreader=cdb.GetCurrencies();
			string HtmlCode="";
			while(cdrreader.Read())
			{
				// Column 2 serves as both the curr parameter and the link text, and links are
				// separated by four spaces.
				HtmlCode = HtmlCode + "<a href=Actions.aspx?action=Currency&curr=" + cdrreader.GetString(2) + ">" + cdrreader.GetString(2) +"</a>"+"    ";
			}
			cdrreader.Close();
			return HtmlCode;
		}

		/// <summary>
		/// Get Current User
		/// </summary>
		public static quasalin.Utility.MemberDetails CurrentUser
		{
			get
			{
				quasalin.Utility.MemberDB mdb = new quasalin.Utility.MemberDB();
				HttpContext Context = HttpContext.Current;
				HttpSessionState Session = Context.Session;
				// The user is loaded lazily. If the session holds none and the forms identity name
				// is non-empty, that name is parsed as a member ID; anonymous requests get null.
				if(Session["CurrentUser"] == null)
				{
					if(Context.User.Identity.Name != string.Empty)
					{
						Session["CurrentUser"] = mdb.GetMemberDetails(int.Parse(Context.User.Identity.Name));
					}
				}
				return (quasalin.Utility.MemberDetails)Session["CurrentUser"];
			}
		}

		/// <summary>
		/// Print Help
		/// </summary>
		/// <param name="compart"></param>
		/// <returns></returns>
		public static string GetHelp(string compart)
		{
			quasalin.Utility.ConfigDetails CompanyInfomation = new quasalin.Utility.ConfigDetails();
			quasalin.Utility.ConfigDB CompanyInfomationDB = new quasalin.Utility.ConfigDB();
			CompanyInfomation = CompanyInfomationDB.GetSystemConfig();
			string htmtemp="";
			quasalin.Utility.ArticleCategoryDB acdb = new quasalin.Utility.ArticleCategoryDB();
			OleDbDataReader dr = acdb.GetArticleCategorys(4,1);
			while(dr.Read())
			{
				// A NewWindow value of "True" opens the link in _blank; any other value uses
				// _self.
				string NewWindow=(dr["NewWindow"].ToString()=="True")?"_blank":"_self";
				// A category without a Url links to HelpList.aspx when the html setting is empty,
				// and otherwise to the static page helps/help_{id}.{html}. A category with a Url
				// links to that Url as given.
				if(dr["Url"].ToString() =="")
					if(CompanyInfomation.html=="")
						htmtemp =htmtemp +"<a href='HelpList.aspx?id=" +dr["ArticleCategoryID"].ToString() + "' target=" + NewWindow + ">"+dr["CategoryName"].ToString()+"</a>" + compart;
					else
						htmtemp =htmtemp +"<a href='helps/help_" +dr["ArticleCategoryID"].ToString() + "." + CompanyInfomation.html + "' target=" + NewWindow + ">"+dr["CategoryName"].ToString()+"</a>" + compart;
				else
					htmtemp =htmtemp +"<a href='"+dr["Url"]+"' target=" + NewWindow + ">"+dr["CategoryName"].ToString()+"</a>" + compart;

			}
			dr.Close();
			try
			{
				// The trailing separator is stripped, so "A | B | " with " | " becomes "A | B".
				// With no rows the string is shorter than compart, Remove receives a negative
				// count and throws, and the catch returns the empty string.
				if(htmtemp.Remove(0,htmtemp.Length-compart.Length) == compart ) htmtemp = htmtemp.Remove(htmtemp.Length-compart.Length,compart.Length);
			}
			catch
			{
			}
			return htmtemp;
		}

		/// <summary>
		/// 取一个广告对象
		/// </summary>
		public static quasalin.Utility.ADDetails ADInfo(int adID)
		{
			quasalin.Utility.ADDB ADDB = new quasalin.Utility.ADDB();
			return ADDB.GetADDetails(adID);
		}

		/// <summary>
		/// Print AD
		/// </summary>
		/// <param name="adID"></param>
		/// <returns></returns>
		public static string GetAD(int adID)
		{
			quasalin.Utility.ADDB ADDB = new quasalin.Utility.ADDB();
			quasalin.Utility.ADDetails ADInfo = ADDB.GetADDetails(adID);
			// An ad that is not open yields an empty string.
			if(ADInfo.IsOpen)
				return ADInfo.Content;

			return "";
		}

		/// <summary>
		/// 打印旺旺在线客服
		/// </summary>
		/// <returns></returns>
		public static string Get53KF()
		{
			quasalin.Utility.ADDB ADDB = new quasalin.Utility.ADDB();
			// Only the first ad of kind 8 is used, read from column 0. The reader is closed before
			// the second query runs.
			OleDbDataReader dr = ADDB.GetADs(8);
			if(dr.HasRows)
			{
				dr.Read();
				int adID = dr.GetInt32(0);
				dr.Close();
				quasalin.Utility.ADDetails ADInfo = ADDB.GetADDetails(adID);
				return ADInfo.Content;
			}
			dr.Close();
			return "";
		}

		/// <summary>
		/// 返回分类的产品数
		/// </summary>
		/// <returns></returns>
		public static string ProductNum(string categoryID)
		{
			quasalin.Utility.ProductDB pdb = new quasalin.Utility.ProductDB();
			// A non-numeric categoryID makes int.Parse throw; the result is the row count as text.
			System.Data.DataTable dt = pdb.GetCategoryProductsTable(int.Parse(categoryID));
			return dt.Rows.Count.ToString();
		}

		/// <summary>
		/// 得到新闻列表
		/// </summary>
		/// <param name="tlen"></param>
		/// <returns></returns>
		public static string GetNews(int categoryID,int topNumber,int tlen,string image,string order,string sort,int isshowtime)
		{
			quasalin.Utility.ConfigDetails CompanyInfomation = new quasalin.Utility.ConfigDetails();
			quasalin.Utility.ConfigDB CompanyInfomationDB = new quasalin.Utility.ConfigDB();
			CompanyInfomation = CompanyInfomationDB.GetSystemConfig();

			string htmtemp="<table width=100%>";
			string Ordertemp="";
			// order and sort are concatenated into the ORDER BY clause. They are used only when
			// order is an identifier of letters, digits, underscores and dots that does not start
			// with a digit, and sort is asc or desc in any case. For example, "AddTime" and "desc"
			// give "Order By IsTop DESC,AddTime desc"; any other input uses the default order.
			if(order!=null && sort!=null && order!="" && sort!=""
				&& System.Text.RegularExpressions.Regex.IsMatch(order,"^[A-Za-z_][A-Za-z0-9_\\.]*$")
				&& System.Text.RegularExpressions.Regex.IsMatch(sort,"^(?i:asc|desc)$"))
				Ordertemp="Order By IsTop DESC," + order + " " + sort;
			else
				Ordertemp="Order By IsTop DESC,ArticleID DESC";

			string addtimestr="";
			try
			{
				quasalin.Utility.NewsDB ndb = new quasalin.Utility.NewsDB();
				System.Data.DataTable dt=ndb.SearchNews("",categoryID,topNumber,Ordertemp).Tables[0];

				for(int I=0;I<dt.Rows.Count;I++)
				{
					// Column 7 is parsed as a date and shown in the short date pattern.
					if(isshowtime==1)
						addtimestr=" [ " +System.DateTime.Parse(dt.Rows[I][7].ToString()).ToString("d") +" ]";

					// An empty image name omits the img tag.
					htmtemp =htmtemp + (image==""?"<tr><td>":"<tr><td><img src='images/" + image + "'> ");

                    //增加判断限制： 如果tlen=0 那么通知信息也不设置了。
					string hovertextTemp=dt.Rows[I][1].ToString();
					string tempHoverText=null;
					// When tlen is 0 the title is neither tag-stripped, truncated nor highlighted,
					// and the title attribute receives a null value, which renders as empty.
					if(tlen!=0)
					{
						hovertextTemp=System.Text.RegularExpressions.Regex.Replace(hovertextTemp,"<[^>]*?>","");
						tempHoverText=hovertextTemp;
						// Truncation keeps tlen characters and adds "...". For example, tlen 10 on
						// a 14-character title gives its first 10 characters plus "...".
						if(hovertextTemp.Length>tlen)
							hovertextTemp=hovertextTemp.Remove(tlen,hovertextTemp.Length-tlen) + "...";

						// When column 20 holds 1, the title is shown in red bold.
						int IsTop=int.Parse(dt.Rows[I][20].ToString());
						if(IsTop==1)
							hovertextTemp="<font color=red><b>"+hovertextTemp+"</b></font>";
					}

					// An empty html setting links to NewsShow.aspx; otherwise the link goes to the
					// static page articles/News_{id}.html.
					if(CompanyInfomation.html=="")
						htmtemp =htmtemp+ "<a href='NewsShow.aspx?NewsID=" + dt.Rows[I][0] + "' title='"+ tempHoverText +"'>" + hovertextTemp+ addtimestr + "</a></td></tr>";
					else
						htmtemp =htmtemp+ "<a href='articles/News_" + dt.Rows[I][0] + ".html' title='"+tempHoverText +"'>" + hovertextTemp+ addtimestr + "</a></td></tr>";
				}
			}
			catch{}
			// Any error inside the try ends the loop, keeps the rows already written and still
			// closes the table.
			htmtemp=htmtemp+"</table>";
			return htmtemp;
		}

		/// <summary>
		/// 取显示图片
		/// </summary>
		/// <returns></returns>
		public static string GetNewsImage(int categoryID)
		{
			quasalin.Utility.NewsDB ndb = new quasalin.Utility.NewsDB();
			// An empty image name yields an empty string; otherwise the image links to that
			// category's news item.
			if(ndb.GetNewsImage(categoryID)!="")
				return "<a href='NewsShow.aspx?NewsID=" + ndb.GetNewsID(categoryID) + "'><img src='upload/uploadfiles/" + ndb.GetNewsImage(categoryID) + "' border=0></a>";
			else
				return "";
		}

		/// <summary>
		/// 关闭窗口
		/// </summary>
		/// <returns></returns>
		public static string CloseWindow()
		{
			return "<script language=javascript>window.close();</script>";
		}

		/// <summary>
		/// 客户端网页跳转
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static string Redirect(string url)
        {
            // The url is placed inside double quotes exactly as given. The caller writes the
            // returned script into the page.
            return @"<script language=javascript>this.location = """ + url+ @""";</script>";
        }

		/// <summary>
		/// 是否本站地址：路径或相对地址，不带协议和主机
		/// </summary>
		public static bool IsLocalUrl(string url)
		{
			return url != null && !System.Text.RegularExpressions.Regex.IsMatch(url, @"^([^/?#]*:|\s*[/\\]{2})");
		}

		/// <summary>
		/// 跳转走父窗口
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static string RedirectParent(string url)
        {
			return @"<script language=javascript>parent.location = """ + url+ @""";</script>";
        }

		/// <summary>
		/// 生成随机数
		/// </summary>
		/// <param name="length"></param>
		/// <returns></returns>
		public static string Rndnum(int length)
		{
			int seed;
			string x="0,1,2,3,4,5,6,7,8,9,a,b,c,d,e,f,g,h,i,g,k,l,m,n,o,p,q,r,s,t,u,v,w,x,y,z";
			string[] s=x.Split(',');
			string vcode="";
			RNGCryptoServiceProvider ro=new RNGCryptoServiceProvider();
			byte[] rb=new byte[4];

			for(int i=0;i<length;i++)
			{
				ro.GetBytes(rb);
				// Four random bytes are read as a uint and taken modulo s.Length-1 to pick the
				// next character.
				seed=(int)(BitConverter.ToUInt32(rb,0)%(uint)(s.Length-1));
				vcode+=s[seed].ToString();
			}
			return vcode;
		}

		/// <summary>
		/// 密码加密
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string EncryptionString(string str,int code)
		{
			// The MD5 hex digest is 32 characters long. Code 16 returns characters 8 through 23 in
			// lowercase, code 32 returns the whole digest, and any other code returns 32 zeros.
			if(code==16)
				return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str,"MD5").ToLower().Substring(8,16);
			else if(code==32)
				return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str,"MD5").ToLower();
			else
				return "00000000000000000000000000000000";
		}

		/// <summary>
		/// Show msg
		/// </summary>
		/// <returns></returns>
		public static string ShowMsg(string msg)
		{
			// msg is placed inside the alert's double quotes exactly as given.
			return "<script language=javascript>alert(\"" + msg + "\");</script>";
		}

		/// <summary>
		/// Send EMail
		/// </summary>
		/// <param name="to"></param>
		/// <param name="subject"></param>
		/// <param name="body"></param>
		public static void SendEMail(string to,string subject,string body)
		{
			quasalin.Utility.ConfigDB cdb = new quasalin.Utility.ConfigDB();
			quasalin.Utility.ConfigDetails CompanyInfomation = cdb.GetSystemConfig();

			MailMessage Mail = new MailMessage();
			// The configured mailbox serves as both the display name and the address.
			Mail.From = @"""" + CompanyInfomation.SmtpMailbox+ @""" <" + CompanyInfomation.SmtpMailbox + @">";
			Mail.BodyFormat = MailFormat.Html;
			// These CDO fields turn on SMTP authentication with the configured account and
			// password.
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", CompanyInfomation.SmtpAccount);
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", CompanyInfomation.SmtpPassword);
			// SmtpMail.SmtpServer is static and shared by every send in the process, so each
			// sender sets it just before calling Send.
			SmtpMail.SmtpServer = CompanyInfomation.SmtpServer;
			Mail.To = to;
			Mail.Subject = CompanyInfomation.SiteName + "-" + subject;
			Mail.Body = body;
			Mail.BodyEncoding = System.Text.Encoding.GetEncoding("gb2312");

			SmtpMail.Send(Mail);
		}

		/// <summary>
		/// 发送错误信息
		/// </summary>
		/// <param name="body"></param>
		public static void SendErrorEMail(string body)
		{
			MailMessage Mail = new MailMessage();
			Mail.From = @"""MeltaRo.Net 1.0错误信息"" <shopmailer@163.com>";
			Mail.BodyFormat = MailFormat.Html;
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", System.Configuration.ConfigurationSettings.AppSettings["SupportSmtpAccount"]);
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", System.Configuration.ConfigurationSettings.AppSettings["SupportSmtpPassword"]);
			SmtpMail.SmtpServer = System.Configuration.ConfigurationSettings.AppSettings["SupportSmtpServer"];
			// The error mail has a fixed Bcc list and no To address, and it uses the Support SMTP
			// settings from appSettings.
			Mail.Bcc = "support1@mail.example,support2@mail.example";
			Mail.Subject = "MeltaRo.Net 1.0错误信息";
			Mail.Body = body;
			Mail.BodyEncoding = System.Text.Encoding.GetEncoding("gb2312");

			SmtpMail.Send(Mail);
		}

		/// <summary>
		/// 发送使用反馈
		/// </summary>
		/// <param name="body"></param>
		public static void SendFeedbackEMail(string to,string subject,string body)
		{
			MailMessage Mail = new MailMessage();
			Mail.From = @"""MeltaRo.Net 1.0使用反馈信息"" <shopmailer@163.com>";
			Mail.BodyFormat = MailFormat.Html;
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", System.Configuration.ConfigurationSettings.AppSettings["SupportSmtpAccount"]);
			Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", System.Configuration.ConfigurationSettings.AppSettings["SupportSmtpPassword"]);
			SmtpMail.SmtpServer = System.Configuration.ConfigurationSettings.AppSettings["SupportSmtpServer"];
			Mail.To = to;
			// Unlike SendEMail, the subject is not prefixed with the site name.
			Mail.Subject = subject;
			Mail.Body = body;
			Mail.BodyEncoding = System.Text.Encoding.GetEncoding("gb2312");

			SmtpMail.Send(Mail);
		}

		/// <summary>
		/// 取FlashAD图片
		/// </summary>
		/// <returns></returns>
		public static string GetflashADsImg()
		{
			string temp="";
			try
			{
				quasalin.Utility.FlashADDB faddb = new quasalin.Utility.FlashADDB();
				System.Data.DataTable dt=faddb.SearchFlashADs().Tables[0];
				for(int I=0;I< dt.Rows.Count;I++)
				{
					// Column 1 holds the file name, which is prefixed with Upload/flashAD/ and
					// followed by "|".
					temp=temp+"Upload/flashAD/"+dt.Rows[I][1].ToString()+"|";
				}
				// The trailing "|" is removed, so rows a.jpg and b.jpg give
				// "Upload/flashAD/a.jpg|Upload/flashAD/b.jpg". With no rows Substring(0,-1) throws
				// and the catch returns the empty string.
				temp=temp.Substring(0,temp.Length-1);
			}
			catch
			{}
			return temp;
		}

		/// <summary>
		/// 取FlashAD连接
		/// </summary>
		/// <returns></returns>
		public static string GetflashADsLink()
		{
			string temp="";
			try
			{
				quasalin.Utility.FlashADDB faddb = new quasalin.Utility.FlashADDB();
				System.Data.DataTable dt=faddb.SearchFlashADs().Tables[0];
				for(int I=0;I< dt.Rows.Count;I++)
				{
					// Column 2 holds the links, which come in the same row order as GetflashADsImg
					// so that positions line up.
					temp=temp+dt.Rows[I][2].ToString()+"|";
				}
				temp=temp.Substring(0,temp.Length-1);
			}
			catch
			{}
			return temp;

		}

		/// <summary>
		/// 加逗号 DA
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static  string LeeAddSign(string str)
		{
			// For example, "5" becomes ",5,".
			return "," + str + ",";
		}

		/// <summary>
		/// 处理 判断
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public static bool CheckIndexOf(int i)
		{
			// Returns true for 0 and above, so an IndexOf result of -1 gives false.
			if(i<0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 处理gif地址
		/// </summary>
		/// <param name="lee"></param>
		/// <returns></returns>
		public static string bShow(object lee)
		{
			string result = "";
			if(lee != null && lee.ToString() !="")
			{
				// The value is split on '^' and empty parts are skipped. For example, "a^^b"
				// becomes "a<br />b<br />".
				string[] oo = lee.ToString().Split('^');
				for (int i=0;i<oo.Length;i++)
				{
					if (oo[i] != null && oo[i]!="")	result = result + oo[i].ToString() + "<br />";
				}
			}
			return result;
		}

		/// <summary>
		/// 根据url取得webreqeust
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static string GetUrl(string url)
		{
			string netcoding =System.Web.HttpContext.Current.Response.Charset;
			System.IO.StreamReader mystreamreader=null;
			try 
			{ 
				System.Net.WebRequest myrequest = System.Net.HttpWebRequest.Create(url); 
				System.IO.Stream mystream = myrequest.GetResponse().GetResponseStream();
				// For utf-8 the reader is built with byte-order-mark detection turned off; other
				// charsets keep detection on.
				if(netcoding=="utf-8")
					mystreamreader = new System.IO.StreamReader(mystream, System.Text.Encoding.GetEncoding(netcoding),false); 
				else
					mystreamreader = new System.IO.StreamReader(mystream, System.Text.Encoding.GetEncoding(netcoding)); 

				string webresult = mystreamreader.ReadToEnd();			
				mystream.Flush();
				mystream.Close();
				mystreamreader.Close();
				return webresult;
			} 
			catch
			{ 
				// Any failure, such as a bad URL, a network error or an unknown charset, returns
				// the empty string, which callers treat as no content.
				return ""; 
			}
		}

		/// <summary>
		/// 创建Html文件
		/// </summary>
		/// <param name="url"></param>
		/// <param name="filename"></param>
		/// <param name="folder"></param>
		public static void CreateHtml(string url,string filename,string folder)
		{
			string webresult=GetUrl(url);
			// 取页面失败时保留原文件
			if(webresult!="")
				CreateFile(webresult,filename+".html",folder);
		}

		///为BBS创建Html文件
		public static void CreateHtml1(string url,string filename,string folder)
		{
			string webresult=GetUrl(url);
			// Same flow as CreateHtml, except that the file is written through CreateFile1, which
			// resolves the folder from the site root.
			if(webresult!="")
				CreateFile1(webresult,filename+".html",folder);
		}

		/// <summary>
		/// 创建文件
		/// </summary>
		public static void CreateFile(string content,string page ,string folder)
		{
			string netcoding =System.Web.HttpContext.Current.Response.Charset;
			System.IO.StreamWriter sw=null;
			// The folder is resolved relative to the parent of the current request path, and page
			// is appended directly, so folder must end with a slash. Nothing is written when the
			// directory does not exist.
			if (System.IO.Directory.Exists(HttpContext.Current.Server.MapPath("../" + folder)) )
			{

				// For utf-8 the StreamWriter's default UTF-8 encoding is used; any other charset
				// goes through Encoding.GetEncoding. The file is overwritten, not appended.
				if(netcoding=="utf-8")
					sw=new System.IO.StreamWriter(System.Web.HttpContext.Current.Server.MapPath("../" + folder) + page, false);

                if (sw == null)
                    sw = new System.IO.StreamWriter(System.Web.HttpContext.Current.Server.MapPath("../" + folder) + page, false, System.Text.Encoding.GetEncoding(netcoding));
				sw.Write(content);
				sw.Flush();
				sw.Close();
			}

		}

		///为BBS创建文件
		public static void CreateFile1(string content,string page ,string folder)
		{
			string netcoding =System.Web.HttpContext.Current.Response.Charset;
			System.IO.StreamWriter sw=null;
			// Same as CreateFile except that the folder is resolved from the site root.
			if (System.IO.Directory.Exists(HttpContext.Current.Server.MapPath("/" + folder)) )
			{

				if(netcoding=="utf-8")
					sw=new System.IO.StreamWriter(System.Web.HttpContext.Current.Server.MapPath("/" + folder) + page, false);

                if (sw == null)
                    sw = new System.IO.StreamWriter(System.Web.HttpContext.Current.Server.MapPath("/" + folder) + page, false, System.Text.Encoding.GetEncoding(netcoding));
				sw.Write(content);
				sw.Flush();
				sw.Close();
			}
		}

		/// <summary>
		/// 删除文件
		/// </summary>
		public static void DeleteFile(string page,string folder)
		{
			// ".html" is appended to page, and a missing file is ignored.
			if ( System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath("../" + folder) +  page + ".html"))
				System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath("../" + folder) +  page + ".html");
		}

		/// <summary>
		/// 删除文件夹
		/// </summary>
		/// <param name="dir"></param>
		public static void DeleteFolder(string dir)
		{
			if (System.IO.Directory.Exists(dir))
			{
				// Files are deleted and subdirectories are emptied recursively, so the directory
				// is empty when it is itself deleted. A missing directory is ignored.
				string[] files=System.IO.Directory.GetFileSystemEntries(dir);
				foreach (string file in files)
				{
					if(System.IO.File.Exists(file))
						System.IO.File.Delete(file);
					else
						DeleteFolder(file); 
				}
				System.IO.Directory.Delete(dir);
			}
		}

	}
}
