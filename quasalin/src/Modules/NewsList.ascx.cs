/*
 * Headline list control. Load reads the system settings. The GetNews overloads read up to
 * topNumber articles of a category from ArticleDB and return them as one HTML string of links to
 * NewsDetail.aspx. The four-argument form puts an image before each link and shortens long titles,
 * keeping the full title as a tooltip.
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
	public class NewsList : System.Web.UI.UserControl
	{
		public ConfigDetails config=new ConfigDetails();
       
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

		public string GetNews(int categoryID,int topNumber)
		{
			string str="";
			ArticleDB nc=new ArticleDB();
			OleDbDataReader dr=nc.GetNews(categoryID,topNumber);
			// Each row becomes one line ending in a line break; with no rows the result is an
			// empty string.
			while(dr.Read())
			{
				str+=" ·<a href='NewsDetail.aspx?nid="+dr["ArticleID"].ToString()+"'>"+ dr["Title"].ToString()+"</a><br>";
			}
			dr.Close();
			return str;
		}

		public string GetNews(int categoryID,int topNumber,string picUrl,int titleNumber)
		{
			string str="";
			ArticleDB nc=new ArticleDB();
			OleDbDataReader dr=nc.GetNews(categoryID,topNumber);
			while(dr.Read())
			{
				string title=dr["Title"].ToString();
				string shortTitle;
				// Longer titles keep their first titleNumber characters plus "...", e.g. a
				// 12-character title with titleNumber 8 shows 8 characters then the dots. A
				// negative titleNumber makes Remove throw ArgumentOutOfRangeException.
				if(title.Length>titleNumber)
					shortTitle=title.Remove(titleNumber,title.Length-titleNumber)+"...";
				else
					shortTitle=title;
				str+=" <img src='"+picUrl+"' border=0><a href='NewsDetail.aspx?nid="+dr["ArticleID"].ToString()+"' title='"+title+"'>"+shortTitle+"</a><br>";
			}
			// Closed once every row has been appended, since the reader is not returned.
			dr.Close();
			return str;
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
