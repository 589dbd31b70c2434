/*
 * Installer welcome page whose only behavior is sending the visitor on to the Step1 check page
 * when the Next button is clicked.
 */
namespace quasalin{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class Default : System.Web.UI.Page {
		protected System.Web.UI.WebControls.Button Next;	
		private void Page_Load(object sender, System.EventArgs e) {
		}

		protected override void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() {    
            this.Next.Click += new System.EventHandler(this.Next_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Next_Click(object sender, System.EventArgs e) {
			Response.Redirect("Step1.aspx");
		}
	}
}
