/*
 * Renders the latest bulletins as one inline HTML string for the control's markup to embed.
 * Page_Load replaces the freshly constructed ConfigDetails with the stored system configuration,
 * so GetBulletin must run after Load or it sees default settings.
 */
namespace quasalin.Modules {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Utility;
	using System.Data.OleDb;

	public class Bulletin : System.Web.UI.UserControl{
		public ConfigDetails config=new ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e) {
			ConfigDB cdb = new ConfigDB();
			config=cdb.GetSystemConfig();
		}

		public string GetResourceString(string str){
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 获取最新的公告信息
		/// </summary>
		public string GetBulletin(int topNum){
			string bulletinHtml="";
			// When the shop is stopped, its notice leads the string in red, ahead of every
			// bulletin link.
			if (config.ShopStop)
				bulletinHtml="<font color=red>" + config.ShopStopWords + "</font>&nbsp;&nbsp;";
			ArticleDB ab=new ArticleDB();
			OleDbDataReader opr=ab.GetArticles(topNum);
			while(opr.Read()){
				DateTime theTime=(DateTime)opr["AddTime"];
				// An empty config.html makes links point at the dynamic Bulletin.aspx page;
				// otherwise they point at a pre-generated file, e.g. id 7 with html "htm" gives
				// bulletin\Bulletin_7.htm under the shop folder.
				if(config.html==""){
					bulletinHtml+="<a href='/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"Bulletin.aspx?id="+opr["ArticleID"].ToString()+"'>"+opr["Title"].ToString()+"</a>["+theTime.ToString(GetResourceString("DateTimeFormatYMD"))+"]&nbsp;&nbsp;";
				}else{
					bulletinHtml+="<a href='/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"bulletin\\Bulletin_"+opr["ArticleID"].ToString()+"."+config.html+"'>"+opr["Title"].ToString()+"</a>["+theTime.ToString(GetResourceString("DateTimeFormatYMD"))+"]&nbsp;&nbsp;";
				}
			}
			// The loop has read every row by now, so closing only releases the reader.
			opr.Close();
			return bulletinHtml;
		}

		protected override void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
