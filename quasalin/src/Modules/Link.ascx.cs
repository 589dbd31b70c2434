/*
 * Link box. Load reads the system settings, and the markup builds links from LinkDB either as one
 * HTML string through the GetLinks overloads or by binding dlLinks. Each row with a Logo becomes
 * an image sized by config.LinkLogoHeight and LinkLogoWidth; other rows become text links.
 * Database values pass through AttrEncode or HtmlEncode before entering the markup. The
 * three-argument GetLinks wraps the table in a scrolling marquee only when isMove is set,
 * scrolling up for type 1 and left for type 2, and chooses a matching separator.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data.OleDb;
using quasalin.Utility;
using quasalin.Utility.Common;
using quasalin.Utility.TagReplace;

namespace quasalin.Modules
{
	public class Link : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlLink;


		public ConfigDetails config=new ConfigDetails();
		/// <summary>
		/// The list that BindLinkList fills.
		/// </summary>
		protected System.Web.UI.WebControls.DataList dlLinks;

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB dbConfig=new ConfigDB();
			config=dbConfig.GetSystemConfig();
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetLinks()
		{
			LinkDB myLink=new LinkDB();
			string linksHtml="<marquee direction=up onmouseover=this.stop() onmouseout=this.start() scrollamount=1 scrolldelay=4 width=100%><table width=100% cellspacing=0 cellpadding=0><tr><td align=center>";
			OleDbDataReader myData=myLink.GetLinks("pass",1);
			while(myData.Read())
			{
			  // A DBNull Logo turns into an empty string through ToString, so such a row takes the
			  // text-link form.
			  if(myData["Logo"].ToString()!="")
			  {
				// The logo size comes from config, so this must run after Page_Load; before then a
				// new ConfigDetails supplies the values.
				linksHtml+="<br><a href='"+AttrEncode(myData["Url"].ToString())+"' target=_blank title='"+AttrEncode(myData["Remark"].ToString())+"'><img src='"+AttrEncode(myData["Logo"].ToString())+"' border='0' height="+config.LinkLogoHeight+" width="+config.LinkLogoWidth+"></a>";
			  }
			  else
			  {
				// This overload reads the Name column for the link text, while the three-argument
				// overload reads LinkName.
				linksHtml+="<br><a href='"+AttrEncode(myData["Url"].ToString())+"' target=_blank title='" + AttrEncode(myData["Remark"].ToString())+ "' class='linkstyle'>" +HttpUtility.HtmlEncode(myData["Name"].ToString())+ "</a>";
			  }
			  linksHtml+="<br>";
			}
			myData.Close();
			linksHtml+="</td></tr></table></marquee>";
			return linksHtml;
		}

		public string GetLinks(string sum,int scrollType,bool isMove)
		{
			LinkDB myLink=new LinkDB();
			string strLink="";
			// The opening marquee is written only when scrollType matches and isMove is true; with
			// isMove false strLink stays empty and the table is emitted without scrolling.
			if(scrollType==1)
				if(isMove)
				strLink="<marquee direction=up onmouseover=this.stop() onmouseout=this.start() scrollamount=1 scrolldelay=4 width=100%>";
			
			if(scrollType==2)
				if(isMove)
				strLink="<marquee direction=left onmouseover=this.stop() onmouseout=this.start() scrollamount=1 scrolldelay=4 width=100%>";

			strLink+="<table width=100% cellspacing=0 cellpadding=0><tr><td align=center>";

			// sum is handed to LinkDB as a third argument, next to the same "pass" and 1 used by
			// the other overload.
			OleDbDataReader myData=myLink.GetLinks("pass",1,sum);
			while(myData.Read())
			{
			    if(myData["Logo"].ToString()!="")
				{
					strLink+="<a href='"+AttrEncode(myData["Url"].ToString())+"' target=_blank title='"+AttrEncode(myData["Remark"].ToString())+"'><img src='"+AttrEncode(myData["Logo"].ToString())+"' border='0' height="+config.LinkLogoHeight+" width="+config.LinkLogoWidth+"></a>";
				}
				else
				{
					strLink+="<a href='"+AttrEncode(myData["Url"].ToString())+"' target=_blank title='" + AttrEncode(myData["Remark"].ToString())+ "'>" +HttpUtility.HtmlEncode(myData["LinkName"].ToString())+ "</a>";
				}
				// Type 1 stacks links with a line break; any other type separates them with a
				// full-width space so they stay on one line for sideways scrolling.
				if(scrollType==1)
					strLink+="<br>";
                else
					strLink+="　";
			}
			myData.Close();
			strLink+="</td></tr></table>";
			// The closing tag depends on isMove alone.
			if(isMove)
				strLink+="</marquee>";

			return strLink;
		}

		/// <summary>
		/// The Replace makes sure single quotes, which delimit the attributes built here, are
		/// escaped too, e.g. O'Brien &amp; Co becomes O&amp;#39;Brien &amp;amp; Co.
		/// </summary>
		private static string AttrEncode(string value)
		{
			return HttpUtility.HtmlEncode(value).Replace("'","&#39;");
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
		public void BindLinkList()
		{
			LinkDB myLink=new LinkDB();
			OleDbDataReader myData=myLink.GetLinks("pass",1);
			dlLinks.DataSource=myData;
			dlLinks.DataBind();
			// Closed right after the single DataBind pass, since a reader can be walked only once.
			myData.Close();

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
