namespace quasalin{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Web;

	/// <summary>
	/// The login code's picture: a new code in the LoginCode cookie, which AdminLogin compares with what is typed.
	/// </summary>
	public class LoginCode : System.Web.UI.Page {
		private void Page_Load(object sender, System.EventArgs e) {
			string code = WebUtils.Rndnum(4);
			Response.Cookies.Add(new HttpCookie("LoginCode", code));
			Response.Cache.SetCacheability(HttpCacheability.NoCache);
			Response.ContentType = "image/png";
			using (Bitmap image = new Bitmap(50, 20))
			using (Graphics graphics = Graphics.FromImage(image))
			using (Font font = new Font(FontFamily.GenericSansSerif, 11))
			using (MemoryStream stream = new MemoryStream()) {
				graphics.Clear(Color.White);
				graphics.DrawString(code, font, Brushes.Black, 2, 1);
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
