/*
 * Poll box control. GetPoll reads polls from PollDB and writes each as its own form posting to
 * pollView.aspx with the poll ID, opened in a popup window named poll. Options come from one
 * stored text split on carriage returns. They are rendered as radio buttons or checkboxes
 * according to a type column. Submit and result buttons, and a closing link for more polls, use
 * resource strings and the pophtml script call.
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


namespace quasalin.Modules
{
	public class Poll : System.Web.UI.UserControl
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

		public string GetPoll()
		{
			string strPoll = "";
			PollDB myPolls = new PollDB();

			// Columns are read by position: 0 is used as the poll ID, 1 as the heading, 2 as the
			// option text and 4 as the choice type. The 1 is passed to PollDB unchanged.
			OleDbDataReader myData  = myPolls.GetPolls(1);
			while(myData.Read())
			{
				// onsubmit opens a sized window named poll first, and target="poll" sends the post
				// into that window.
				strPoll = strPoll + "<form action='pollView.aspx?pollID=" + myData[0].ToString() + "'" + " method=post " + "target=\"poll\"" + " onsubmit=\"window.open('','poll','resizable=yes,scrollbars=yes,width=500,height=400')\"" + 
					">" + "<table width=100%>" + "<tr>" + "<td class='pollstyle'>";
				strPoll = strPoll + "<b>" + myData[1].ToString() + "</b>" + "<br>" + "<br>";
				string str = myData[2].ToString();
				string[] strArray;
				// Splitting on \r alone leaves the \n of each \r\n pair at the start of the next
				// option, which the browser renders as whitespace; e.g. "Yes\r\nNo" gives "Yes"
				// and "\nNo".
				strArray = str.Split(new Char[] {'\r'});
				// A type of "0" gives single-choice radio buttons; any other value, including an
				// empty one, gives checkboxes.
				if(myData[4].ToString()=="0")
				{
					for(int intIndex=0;intIndex < strArray.Length; intIndex++)
					{
						// Option values are zero-based positions in the split list, so choosing
						// the second option posts item=1.
						strPoll = strPoll + "<input type=radio " + "value=" + intIndex + " name=item" + ">" + strArray[intIndex].ToString() + "<br>";
					}
				}
				else
				{
					for(int intIndex=0;intIndex < strArray.Length; intIndex++)
					{
						strPoll = strPoll + "<input type=checkbox " + "value=" + intIndex + " name=item" + ">" + strArray[intIndex].ToString() + "<br>";
					}
				}
				strPoll = strPoll + "</td>" + "</tr>" + "<tr>" + "<td align=center>" + "<input type=" + "submit" + " value=" + GetResourceString("PollSubmit") + " class=submit>" + "&nbsp; &nbsp;" + "<input type=button " + "class=submit" + " value=" + GetResourceString("PollResult") + " onclick=pophtml(" + myData[0].ToString() + ")>" + "<br>" + "<br>" + "</td>" + "</tr>" + "</table>" + "</form>";
			}
			myData.Close();
			// The link for more polls calls pophtml with 0, sits outside every form, and is added
			// even when no polls are returned.
			strPoll = strPoll + "<table>" + "<tr>" + "<td align=right>" + "<a onclick=pophtml(0) style='cursor: hand'>" + "<span class='pollstyle'>" + GetResourceString( "PollMore")+ "</span>" + "</a>" + "</td>" + "</tr>" + "</table>";
			return strPoll;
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
