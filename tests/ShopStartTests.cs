using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

// The install wizard, and the admin login with the picture code (asked for on a new shop).
[Collection("shop")]
public class ShopStartTests
{
	// The shop started for the tests is set up already, so only its administrator may set it up anew.
	static string Setup(string virtualDir, string folder, string name, Browser browser = null)
	{
		if (browser == null)
			(browser = new Browser()).Login();
		return browser.Get("Install/Step2.aspx?type=setup&virtual=" + virtualDir + "&ip=" + folder + "&name=" + name + "&account=&pass=");
	}

	[Fact]
	public void WizardCreatesTheDatabaseAndWritesWebConfig()
	{
		Browser browser = new Browser();
		browser.Post("Install/Default.aspx", "Next", "");
		Assert.Equal("/Install/Step1.aspx", browser.Location);
		Assert.DoesNotContain("error.jpg", browser.Get("Install/Step1.aspx"));
		browser.Post("Install/Step1.aspx", "Next", "");
		Assert.Equal("/Install/Step2.aspx", browser.Location);
		Assert.Contains("name=\"ip\"", browser.Get("Install/Step2.aspx"));
		string config = Path.Combine(Shop.Site, "web.config"), name = "wizard" + DateTime.Now.Ticks + ".db", file = Path.Combine(Shop.Site, "App_Data", name);
		byte[] saved = File.ReadAllBytes(config);
		try
		{
			Assert.Equal("3", Setup("", "App_Data", name));
			Assert.Contains("SERVER=App_Data;UID=;PWD=;DATABASE=" + name + ";", File.ReadAllText(config));
		}
		finally
		{
			// The shop restarts on each change of web.config: wait for it, so the next test meets it running.
			File.WriteAllBytes(config, saved);
			System.Threading.Thread.Sleep(3000);
			Shop.WaitUntilUp();
		}
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
		{
			connection.Open();
			Assert.Equal("admin", new SqliteCommand("SELECT Name FROM Member", connection).ExecuteScalar());
		}
		File.Delete(file);
	}

	[Fact]
	public void WizardRefusesMissingFoldersAFailingScriptAndVisitorsOfASetUpShop()
	{
		string config = File.ReadAllText(Path.Combine(Shop.Site, "web.config"));
		Assert.Equal("0", Setup("nosuch", "App_Data", "x.db"));
		Assert.Equal("1", Setup("", "nosuch", "x.db"));
		// The shop's own database holds the tables already, so the script fails on it.
		Assert.Equal("1", Setup("", "App_Data", "quasalin.db"));
		Assert.Contains("alert(\"商店已安装，请以管理员身份登录后再安装\")", Setup("", "App_Data", "x.db", new Browser()));
		Assert.Equal(config, File.ReadAllText(Path.Combine(Shop.Site, "web.config")));
	}

	[Fact]
	public void AdminLogsInWithTheRightCode()
	{
		Browser browser = new Browser();
		browser.Get("Admin/Default.aspx");
		Assert.StartsWith("/AdminLogin.aspx?ReturnUrl=", browser.Location);
		Assert.Contains("this.location = \"/Admin/Default.aspx\"", browser.Login());
		// The code lives in the session, not in a cookie the visitor could set.
		Assert.Null(browser.GetCookie("LoginCode"));
		Assert.Contains("src=\"Left.aspx\"", browser.Get("Admin/Default.aspx"));
		string menu = browser.Get("Admin/Left.aspx");
		Assert.Contains("SystemConfig.aspx", menu);
		Assert.Contains("CreateStaticPage.aspx", menu);
	}

	// Without a return address, or with another site's, the administrator lands on the home page; one who
	// keeps the login for a week gets a cookie that outlives the browser.
	[Fact]
	public void AdminSignedInWithoutALocalReturnAddressLandsOnTheHomePage()
	{
		foreach (string returnUrl in new[] { "", "?ReturnUrl=http%3a%2f%2fother.example%2f" })
		{
			Browser browser = new Browser();
			Assert.Contains("this.location = \"/Default.aspx\"", browser.Post("AdminLogin.aspx" + returnUrl, "txtName", "admin", "txtPass", "admin888", "logincode", browser.LoginCode(), "ddlKeepLogin", "7", "btnLogin", ""));
			Assert.InRange(browser.Cookie(".MONOAUTH").Expires, DateTime.Now.AddDays(6), DateTime.Now.AddDays(8));
		}
	}

	[Fact]
	public void WrongCodeIsRefused()
	{
		Browser browser = new Browser();
		Assert.Contains("alert(", browser.Login(rightCode: false));
		browser.Get("Admin/Left.aspx");
		Assert.StartsWith("/AdminLogin.aspx", browser.Location);
	}

	[Fact]
	public void WrongPasswordIsRefused()
	{
		Browser browser = new Browser();
		Assert.Contains("alert(", browser.Login("wrong"));
		browser.Get("Admin/Left.aspx");
		Assert.StartsWith("/AdminLogin.aspx", browser.Location);
	}
}
