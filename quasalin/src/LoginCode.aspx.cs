namespace quasalin{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Web;

	/// <summary>
	/// The login code's picture: a new code, kept in the session for AdminLogin to compare with what is typed,
	/// each character drawn in a cell of its own.
	/// </summary>
	public class LoginCode : System.Web.UI.Page {
		private void Page_Load(object sender, System.EventArgs e) {
			string code = WebUtils.Rndnum(4);
			Session["LoginCode"] = code;
			Response.Cache.SetCacheability(HttpCacheability.NoCache);
			Response.ContentType = "image/png";
			using (Bitmap image = new Bitmap(68, 20))
			using (Graphics graphics = Graphics.FromImage(image))
			using (Font font = new Font(FontFamily.GenericSansSerif, 11))
			using (MemoryStream stream = new MemoryStream()) {
				graphics.Clear(Color.White);
				for (int i = 0; i < code.Length; i++)
					graphics.DrawString(code[i].ToString(), font, Brushes.Black, 2 + 16 * i, 1);
				image.Save(stream, ImageFormat.Png);
				Response.BinaryWrite(stream.ToArray());
			}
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
