/*
 * Binds the ten newest articles to the rptBulletin repeater for a scrolling bulletin list; the
 * configuration is reloaded on every request, but binding happens only on the first one.
 */
namespace quasalin.Modules {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using quasalin.Utility;

	public class BulletinScroll : System.Web.UI.UserControl{
		public ConfigDetails config=new ConfigDetails();
		protected System.Web.UI.WebControls.Repeater rptBulletin;

		private void Page_Load(object sender, System.EventArgs e) {
			ConfigDB cdb = new ConfigDB();
			config=cdb.GetSystemConfig();

			// On postback the repeater is not rebound and relies on its view state to redraw the
			// items.
			if (!IsPostBack)
				BindBulletin();
		}

		public string GetResourceString(string str){
			return WebUtils.GetString(str);
		}

		private void BindBulletin(){
			ArticleDB ab=new ArticleDB();
			System.Data.OleDb.OleDbDataReader opr=ab.GetArticles(10);
			rptBulletin.DataSource=opr;
			rptBulletin.DataBind();	
			// The repeater copies the rows during DataBind, so the reader can be closed right
			// afterwards.
			opr.Close();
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
