/*
 * Top navigation bar. Load reads the system settings, and BindTopNav fills dlTopNav with the
 * categories CategoryDB returns for the bar. The markup asks GetNavName for each menu label by
 * position. GetNavName compares the last segment of the current URL with a fixed page address per
 * position and returns that label in bold red on a match, so the current section stands out.
 */
namespace quasalin.Modules {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using System.Data.OleDb;
	using quasalin.Utility;
	using quasalin.Utility.Common;

	public class NavBar : System.Web.UI.UserControl {
		protected System.Web.UI.WebControls.DataList dlTopNav;
      
		public ConfigDetails config = new ConfigDetails();
      
		private void Page_Load(Object sender,System.EventArgs e) {
			ConfigDB dbConfig = new ConfigDB();

			config = dbConfig.GetSystemConfig();
		}

		public string GetResourceString(string str) {
			return WebUtils.GetString(str);
		}

		public void BindTopNav() {
			CategoryDB myCategory = new CategoryDB();
			
			OleDbDataReader myData = myCategory.GetCategoriesInBar();
			
			this.dlTopNav.DataSource = myData;

			this.dlTopNav.DataBind();
		
			// Closed right after the single DataBind pass, since a reader can be walked only once.
			myData.Close();
		}
	   
		  public string GetNavName(int i)
		  {
			  string url=Request.Url.ToString().Replace("http://","");
			  string[] urlParts=url.Split('/');
			  string file=urlParts[urlParts.Length-1].ToLower();
			  string temName="";
			  // Positions 1 and 9 are never highlighted; numbers outside 1 to 10 match no case and
			  // return an empty string.
			  switch(i)
			  {
					case 1:
						temName="网站首页";
						break;
					case 2:
						// An exact match is needed, so list.aspx followed by any query string does
						// not highlight this item.
						if(file.ToLower()=="list.aspx")
							temName="<font color=red><b>新机速递</b></font>";
						else
							temName="新机速递";
						break;
					case 3:
						if(file.ToLower()=="price.aspx")
							temName="<font color=red><b>报价大全</b></font>";
						else
						{
							// Position 3 also matches when a query string follows, by comparing
							// only the part before '?'; e.g. price.aspx?page=2 is highlighted.
							string fileName=file.ToLower().Split('?')[0];
							if(fileName.Trim()=="price.aspx")
								temName="<font color=red><b>报价大全</b></font>";
							else
								temName="报价大全";
						}
						break;
					case 4:
						// The query-string comparisons are exact after lowercasing, so extra or
						// reordered parameters miss the highlight.
						if(file.ToLower()=="list.aspx?catid=19")
							temName="<font color=red><b>精品配件</b></font>";
						else
							temName="精品配件";
						break;
					case 5:
						if(file.ToLower()=="newslist.aspx?id=12")
							temName="<font color=red><b>行内新闻</b></font>";
						else
							temName="行内新闻";
						break;
					case 6:
						if(file.ToLower()=="newslist.aspx?id=13")
							temName="<font color=red><b>手机导购</b></font>";
						else
							temName="手机导购";
						break;
					case 7:
						if(file.ToLower()=="newslist.aspx?id=14")
							temName="<font color=red><b>手机评测</b></font>";
						else
							temName="手机评测";
						break;
					case 8:
						if(file.ToLower()=="newslist.aspx?id=16")
							temName="<font color=red><b>下载中心</b></font>";
						else
							temName="下载中心";
						break;
					case 9:
						temName="动感论坛";
						break;
					case 10:
						if(file.ToLower()=="list.aspx?catid=18")
							temName="<font color=red><b>手机大全</b></font>";
						else
							temName="手机大全";
						break;
			  }
			  return temName;
		  }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
