using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// The shop started as the README starts it (start.sh), on a loopback port, with a fresh database,
// once for every test class in the "shop" collection.
public class Shop : IDisposable
{
	// SHOP_PORT moves it, for more than one checkout on a machine.
	public static readonly string Port = Environment.GetEnvironmentVariable("SHOP_PORT") ?? "18600";
	public static readonly string Address = "http://127.0.0.1:" + Port + "/";
	public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
	public static readonly string Site = Path.Combine(Root, "003_quasalin/src");
	readonly Process process;

	public Shop()
	{
		File.Delete(Path.Combine(Site, "App_Data/quasalin.db"));
		ProcessStartInfo start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true };
		start.EnvironmentVariables["PORT"] = Port;
		process = Process.Start(start);
		for (DateTime end = DateTime.Now.AddMinutes(3); ; System.Threading.Thread.Sleep(1000))
			try
			{
				new Browser().Get("Install/Default.aspx");
				break;
			}
			catch (WebException) when (DateTime.Now < end)
			{
			}
	}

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

	public string Get(string path)
	{
		return Send(path, null);
	}

	public string Post(string path, params string[] fields)
	{
		StringBuilder body = new StringBuilder();
		foreach (Match hidden in Regex.Matches(Get(path), "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
			body.Append(hidden.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(hidden.Groups[2].Value)) + "&");
		for (int i = 0; i < fields.Length; i += 2)
			body.Append(fields[i] + "=" + HttpUtility.UrlEncode(fields[i + 1]) + "&");
		return Send(path, body.ToString());
	}

	string Send(string path, string form)
	{
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : Shop.Address + path);
		request.CookieContainer = cookies;
		request.AllowAutoRedirect = false;
		request.Timeout = 120000;
		if (form != null)
		{
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			byte[] bytes = Encoding.UTF8.GetBytes(form);
			request.GetRequestStream().Write(bytes, 0, bytes.Length);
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
		using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			return reader.ReadToEnd();
	}

	public string GetCookie(string name)
	{
		Cookie cookie = cookies.GetCookies(new Uri(Shop.Address))[name];
		return cookie == null ? null : cookie.Value;
	}
}
