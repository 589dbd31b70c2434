/*
 * Loads the stored system settings into the public config field when the page loads; OnInit hooks
 * Page_Load to the Load event.
 */
namespace quasalin
{
    using System;
    using System.Data.OleDb;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Utility;

    public class New : Page
    {
        public ConfigDetails config = new ConfigDetails();
        protected Repeater rptCat;

        private void Page_Load(object sender, EventArgs e)
        {
            ConfigDB db = new ConfigDB();
            // Replaces the default ConfigDetails from the field initializer with the stored
            // settings on each request.
            this.config = db.GetSystemConfig();
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
