using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

// The install wizard, and the admin login with the picture code (asked for on a new shop).
[Collection("shop")]
public class ShopStartTests
{
	static string Setup(string virtualDir, string folder, string name)
	{
		return new Browser().Get("Install/Step2.aspx?type=setup&virtual=" + virtualDir + "&ip=" + folder + "&name=" + name + "&account=&pass=");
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
	public void WizardRefusesMissingFolders()
	{
		string config = File.ReadAllText(Path.Combine(Shop.Site, "web.config"));
		Assert.Equal("0", Setup("nosuch", "App_Data", "x.db"));
		Assert.Equal("1", Setup("", "nosuch", "x.db"));
		Assert.Equal(config, File.ReadAllText(Path.Combine(Shop.Site, "web.config")));
	}

	[Fact]
	public void AdminLogsInWithTheRightCode()
	{
		Browser browser = new Browser();
		browser.Get("Admin/Default.aspx");
		Assert.StartsWith("/AdminLogin.aspx?ReturnUrl=", browser.Location);
		Assert.Contains("this.location = \"/Admin/Default.aspx\"", browser.Login());
		Assert.Contains("src=\"Left.aspx\"", browser.Get("Admin/Default.aspx"));
		string menu = browser.Get("Admin/Left.aspx");
		Assert.Contains("SystemConfig.aspx", menu);
		Assert.Contains("CreateStaticPage.aspx", menu);
	}

	[Fact]
	public void AdminSignedInWithoutAReturnAddressLandsOnTheHomePage()
	{
		Browser browser = new Browser();
		browser.Get("LoginCode.aspx");
		Assert.Contains("this.location = \"/Default.aspx\"", browser.Post("AdminLogin.aspx", "txtName", "admin", "txtPass", "admin888", "logincode", browser.GetCookie("LoginCode"), "ddlKeepLogin", "0", "btnLogin", ""));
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
