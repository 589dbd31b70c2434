using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// The shop started as the README starts it (start.sh), on a loopback port, with a fresh database,
// started once and shared by every test class in the "shop" collection.
public class Shop : IDisposable
{
	// SHOP_PORT moves it, for more than one checkout on a machine.
	public static readonly string Port = Environment.GetEnvironmentVariable("SHOP_PORT") ?? "80";
	public static readonly string Address = "http://127.0.0.1" + (Port == "80" ? "" : ":" + Port) + "/";
	public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
	public static readonly string Site = Path.Combine(Root, "quasalin/src");
	readonly Process process;

	public Shop()
	{
		File.Delete(Path.Combine(Site, "App_Data/quasalin.db"));
		ProcessStartInfo start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true };
		start.EnvironmentVariables["PORT"] = Port;
		process = Process.Start(start);
		process.BeginOutputReadLine();
		WaitUntilUp();
	}

	// Until the shop answers (it compiles the site on the first request, and restarts on a change of web.config).
	public static void WaitUntilUp()
	{
		Browser browser = new Browser();
		for (DateTime end = DateTime.Now.AddMinutes(3); DateTime.Now < end; System.Threading.Thread.Sleep(1000))
			try
			{
				browser.Get("Install/Default.aspx");
				if (browser.Status == HttpStatusCode.OK)
					return;
			}
			catch (WebException)
			{
			}
	}

	// Rows in the running shop's database.
	public static void Seed(string sql)
	{
		TestDatabase.Seed(sql, Path.Combine(Site, "App_Data/quasalin.db"));
	}

	// The folder where the mail sink stores what the shop sends.
	public static readonly string Mail = Path.Combine(Root, "quasalin/run/mail");

	public void Dispose()
	{
		Process.Start("kill", process.Id.ToString()).WaitForExit();
		process.WaitForExit();
	}
}

[CollectionDefinition("shop")]
public class ShopCollection : ICollectionFixture<Shop>
{
}

// A visitor with cookies; Post sends a form back with the page's hidden fields, as a browser does.
public class Browser
{
	readonly CookieContainer cookies = new CookieContainer();
	public string Location;
	public HttpStatusCode Status;
	// Sent as the Referer header when set, as a browser sends the page a link was followed from.
	public string Referer;
	// Set, Post and Upload send back the hidden fields of the last page received (a grid in edit mode,
	// a search's results) instead of loading the page anew.
	public bool OnLastPage;
	string last;

	public string Get(string path)
	{
		return Send(path, null);
	}

	public string Post(string path, params string[] fields)
	{
		StringBuilder body = new StringBuilder();
		foreach (string[] field in Form(path, fields))
			body.Append(field[0] + "=" + HttpUtility.UrlEncode(field[1]) + "&");
		return Send(path, Encoding.UTF8.GetBytes(body.ToString()), "application/x-www-form-urlencoded");
	}

	// Posts the form as multipart/form-data, with one file.
	public string Upload(string path, string fileField, string fileName, byte[] content, params string[] fields)
	{
		return Upload(path, new[] { (fileField, fileName, content) }, fields);
	}

	// Posts the form as multipart/form-data, with its files in order (a file input left empty: name "", no bytes).
	public string Upload(string path, (string Field, string Name, byte[] Content)[] files, params string[] fields)
	{
		MemoryStream body = new MemoryStream();
		Action<string> write = text => { byte[] bytes = Encoding.UTF8.GetBytes(text); body.Write(bytes, 0, bytes.Length); };
		foreach (string[] field in Form(path, fields))
			write("--boundary\r\nContent-Disposition: form-data; name=\"" + field[0] + "\"\r\n\r\n" + field[1] + "\r\n");
		foreach (var file in files)
		{
			write("--boundary\r\nContent-Disposition: form-data; name=\"" + file.Field + "\"; filename=\"" + file.Name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
			body.Write(file.Content, 0, file.Content.Length);
			write("\r\n");
		}
		write("--boundary--\r\n");
		return Send(path, body.ToArray(), "multipart/form-data; boundary=boundary");
	}

	// The page's hidden fields but those given (such as __EVENTTARGET), then the given name/value pairs.
	List<string[]> Form(string path, string[] fields)
	{
		List<string[]> form = new List<string[]>();
		foreach (Match hidden in Regex.Matches(OnLastPage ? last : Get(path), "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
			if (Array.IndexOf(fields, hidden.Groups[1].Value) % 2 != 0)
				form.Add(new[] { hidden.Groups[1].Value, HttpUtility.HtmlDecode(hidden.Groups[2].Value) });
		for (int i = 0; i < fields.Length; i += 2)
			form.Add(new[] { fields[i], fields[i + 1] });
		return form;
	}

	// Signs in as the seeded administrator through AdminLogin.aspx, with the code read from its picture.
	public string Login(string password = "admin888", bool rightCode = true)
	{
		string code = LoginCode();
		return Post("AdminLogin.aspx?ReturnUrl=%2fAdmin%2fDefault.aspx", "txtName", "admin", "txtPass", password, "logincode", rightCode ? code : code + "x", "ddlKeepLogin", "0", "btnLogin", "");
	}

	string Send(string path, byte[] form, string contentType = null)
	{
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : Shop.Address + path);
		request.CookieContainer = cookies;
		request.AllowAutoRedirect = false;
		if (Referer != null)
			request.Referer = Shop.Address + Referer;
		request.Timeout = 120000;
		if (form != null)
		{
			request.Method = "POST";
			request.ContentType = contentType;
			request.GetRequestStream().Write(form, 0, form.Length);
		}
		HttpWebResponse response;
		try
		{
			response = (HttpWebResponse)request.GetResponse();
		}
		catch (WebException e) when (e.Response != null)
		{
			response = (HttpWebResponse)e.Response;
		}
		Location = response.Headers["Location"];
		Status = response.StatusCode;
		using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			return last = reader.ReadToEnd();
	}

	public string GetCookie(string name)
	{
		Cookie cookie = Cookie(name);
		return cookie == null ? null : cookie.Value;
	}

	public Cookie Cookie(string name)
	{
		return cookies.GetCookies(new Uri(Shop.Address))[name];
	}

	// Fetches the login code's picture, as the login form shows it, and reads the code: LoginCode.aspx draws
	// each character alone in a 16-pixel cell, so each cell is the character that, drawn there alike, differs least.
	public string LoginCode()
	{
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Shop.Address + "LoginCode.aspx");
		request.CookieContainer = cookies;
		using (WebResponse response = request.GetResponse())
		using (Bitmap shown = new Bitmap(response.GetResponseStream()))
		using (Font font = new Font(FontFamily.GenericSansSerif, 11))
		{
			string code = "";
			for (int cell = 0; cell < 4; cell++)
				code += "0123456789abcdefghijklmnopqrstuvwxyz".OrderBy(c => Difference(shown, font, c, cell)).First();
			return code;
		}
	}

	static int Difference(Bitmap shown, Font font, char c, int cell)
	{
		using (Bitmap drawn = new Bitmap(shown.Width, shown.Height))
		using (Graphics graphics = Graphics.FromImage(drawn))
		{
			graphics.Clear(Color.White);
			graphics.DrawString(c.ToString(), font, Brushes.Black, 2 + 16 * cell, 1);
			int difference = 0;
			for (int x = 16 * cell; x < 16 * cell + 18 && x < shown.Width; x++)
				for (int y = 0; y < shown.Height; y++)
					difference += Math.Abs(shown.GetPixel(x, y).G - drawn.GetPixel(x, y).G);
			return difference;
		}
	}
}
