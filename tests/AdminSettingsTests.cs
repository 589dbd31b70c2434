/*
 * Drives the administrator pages over HTTP with a signed-in Browser, then checks both the returned
 * HTML and the SQLite file under the site, which Scalar reads directly. Each test seeds the rows
 * it needs with Shop.Seed. Where a change would leak into other tests of the shared "shop"
 * collection, the test restores it in a finally block: the storage alert, the currencies, the
 * blocked IPs and the html setting. DeleteButton finds a grid's delete button by the text of its
 * row, and SaveSettings builds the multipart form the settings page is posted with.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using quasalin;
using Xunit;

// The admin pages of settings, currencies, mail templates, the IP filter, friend links and help,
// signed in as the seeded administrator.
[Collection("shop")]
public class AdminSettingsTests
{
	/// <summary>
	/// Each call gives a new Browser logged in through Login, so no two tests share a session or
	/// its cookies.
	/// </summary>
	static Browser Admin()
	{
		Browser admin = new Browser();
		admin.Login();
		return admin;
	}

	/// <summary>
	/// Opens a new connection to the site's database file for each query and returns the first
	/// column of the first row. SQLite integers come back as long, which is why counts are compared
	/// with 11L and 0L and why ids are turned into text with ToString before they go into a URL.
	/// </summary>
	static object Scalar(string sql)
	{
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Shop.Site, "App_Data/quasalin.db")))
		{
			connection.Open();
			return new SqliteCommand(sql, connection).ExecuteScalar();
		}
	}

	// The name of the delete button in the grid row that shows text.
	static string DeleteButton(string page, string text)
	{
		// The pattern starts at a <tr and uses the tempered (?:(?!</tr>).)* on both sides of the
		// text, so the text and the button must lie in the same row. It captures the name of the
		// first input after the text whose value is the delete caption; Singleline lets . cross
		// line breaks. If no row matches, the result is empty.
		return Regex.Match(page, "<tr[^>]*>(?:(?!</tr>).)*" + Regex.Escape(text) + "(?:(?!</tr>).)*name=\"([^\"]+)\" value=\"删除\"", RegexOptions.Singleline).Groups[1].Value;
	}

	// Saves the settings as a browser sends them: both file inputs (File2 empty: a field named so that its part carries
	// an empty file name) and the storage-alert choice.
	static string SaveSettings(Browser admin, string watermark, byte[] content, params string[] fields)
	{
		// The caller's pairs are copied first and the fixed ones follow, so the form stays a flat
		// name, value, name, value list in that order.
		List<string> form = new List<string>(fields) { "File2\"; filename=\"", "", "btnSave", "保存" };
		// Contains looks at every entry, names and values alike; a caller that passes StorageAlert
		// keeps its own choice, otherwise rb1 is sent.
		if (!form.Contains("StorageAlert"))
			form.AddRange(new[] { "StorageAlert", "rb1" });
		// File1 carries the watermark's file name and bytes; tests that only change text fields
		// pass an empty name and no bytes.
		return admin.Upload("Admin/SystemConfig.aspx", "File1", watermark, content, form.ToArray());
	}

	[Fact]
	public void SettingsAreShownAndSavedCartsAndFavouritesCleanedAndCachesCleared()
	{
		// Product 901 has no stock and 902 has five; each is put both in the 'settings' cart and
		// in member 1's favourites, so the save's cleanup can be seen in both tables.
		Shop.Seed("INSERT INTO Product (ProductID, [Name], Storage) VALUES (901, '缺货商品', 0), (902, '有货商品', 5);"
			+ "INSERT INTO ShoppingCart (CartID, ProductID) VALUES ('settings', 901), ('settings', 902);"
			+ "INSERT INTO Favorite (MemberID, ProductID) VALUES (1, 901), (1, 902);");
		// The stamp is removed before anything is saved, so finding it again at the end shows that
		// the save wrote it.
		string stamp = Path.Combine(Shop.Site, "cache/allpages.txt");
		File.Delete(stamp);
		Browser admin = Admin();
		Assert.Contains("value=\"网上商店\"", admin.Get("Admin/SystemConfig.aspx"));
		// A save with an empty site name must be refused before any valid save is made.
		Assert.Contains("alert(\"带*项必须填写\")", SaveSettings(admin, "", new byte[0], "txtSiteName", ""));
		try
		{
			// rb3 is chosen so the reloaded page must show it checked; the finally puts
			// StorageAlert back to 1 even when an assertion here fails.
			Assert.Contains("alert(\"修改成功\")", SaveSettings(admin, "", new byte[0], "txtCompanyName", "测试公司", "txtPhone", "010-12345678", "StorageAlert", "rb3"));
			string page = admin.Get("Admin/SystemConfig.aspx");
			Assert.Contains("value=\"测试公司\"", page);
			Assert.Contains("value=\"010-12345678\"", page);
			Assert.Contains("value=\"rb3\" checked", page);
		}
		finally
		{
			// Storage alert 3 hides the products out of stock from the other tests.
			Shop.Seed("UPDATE Config SET StorageAlert = 1");
		}
		// group_concat joins the ids left in each table. Only 902 must remain in both, so the
		// out-of-stock 901 was dropped from the cart and from the favourites. Favourites are
		// filtered on ProductID > 900 so that member 1's other rows are ignored.
		Assert.Equal("902|902", Scalar("SELECT (SELECT group_concat(ProductID) FROM ShoppingCart WHERE CartID = 'settings') || '|' || (SELECT group_concat(ProductID) FROM Favorite WHERE ProductID > 900)"));
		Assert.True(File.Exists(stamp));
	}

	[Fact]
	public void WatermarksAreTakenAsGifOnly()
	{
		Browser admin = Admin();
		// The bytes only start with the GIF89a header; reading the same bytes back from
		// upload/waterImage_b.gif shows the file was stored unchanged.
		byte[] gif = Encoding.ASCII.GetBytes("GIF89a watermark");
		Assert.Contains("alert(\"修改成功\")", SaveSettings(admin, "mark.gif", gif));
		Assert.Equal(gif, File.ReadAllBytes(Path.Combine(Shop.Site, "upload/waterImage_b.gif")));
		// A name ending in .png must be refused.
		Assert.Contains("alert(\"请上传.gif图片\")", SaveSettings(admin, "mark.png", new byte[] { 137, 80, 78, 71 }));
	}

	[Fact]
	public void ANewSafeCodeIsMadeAndTheSmsBalanceShown()
	{
		Browser admin = Admin();
		// The page must show the SMS balance as 0 before anything is posted.
		Assert.Contains("剩余短信：0", admin.Get("Admin/SystemConfig.aspx"));
		// Posting lkb_code as the event source asks for a new code; StorageAlert is included as in
		// every settings post.
		string page = admin.Post("Admin/SystemConfig.aspx", "lkb_code", "", "StorageAlert", "rb1");
		string code = (string)Scalar("SELECT SCode FROM Config");
		// The stored code must be 32 lowercase hexadecimal characters, and the page returned by
		// the same post must already show it.
		Assert.Matches("^[0-9a-f]{32}$", code);
		Assert.Contains("value=\"" + code + "\"", page);
	}

	[Fact]
	public void CurrenciesAreAddedEditedMadeDefaultAndDeletedButNotTheDefault()
	{
		Browser admin = Admin();
		try
		{
			// Both currencies are added at rate 0.5, with the name, the code and the sign all set
			// to the currency code.
			foreach (string code in new[] { "USD", "EUR" })
				Assert.Contains("alert(\"成功保存货币信息\")", admin.Post("Admin/Currency.aspx?Action=Add", "ddlName", code, "txtCode", code, "txtSign", code, "txtRate", "0.5", "btnSave", "保存"));
			// The id is read from the database because the page assigns it.
			string eur = Scalar("SELECT CurrencyID FROM Currency WHERE Code = 'EUR'").ToString();
			Assert.Contains("value=\"EUR\"", admin.Get("Admin/Currency.aspx?Action=Modify&CID=" + eur));
			// The edit sets the sign to €, the rate to 0.2 and ticks cbxDefault, which must make
			// EUR the default.
			admin.Post("Admin/Currency.aspx?Action=Modify&CID=" + eur, "ddlName", "EUR", "txtCode", "EUR", "txtSign", "€", "txtRate", "0.2", "cbxDefault", "on", "btnSave", "保存");
			string list = admin.Get("Admin/Currency.aspx?Action=Manage");
			// The manage grid must show the edited row with the default mark in its last cell.
			Assert.Contains("<td>EUR</td><td>€</td><td>0.2</td><td>默认</td>", list);
			// The default currency must not be deletable. The USD button is then taken from the
			// same list, so the list does not need to be reloaded between the two posts.
			Assert.Contains("alert(\"默认货币不能删除\")", admin.Post("Admin/Currency.aspx?Action=Manage", DeleteButton(list, "EUR"), "删除"));
			list = admin.Post("Admin/Currency.aspx?Action=Manage", DeleteButton(list, "USD"), "删除");
			Assert.Contains("alert(\"操作已完成\")", list);
			Assert.DoesNotContain("USD", list);
		}
		finally
		{
			// Removes every currency but CNY and marks what is left, CNY alone, as the default,
			// whatever point the test reached.
			Shop.Seed("DELETE FROM Currency WHERE Code <> 'CNY'; UPDATE Currency SET IsDefault = 1");
		}
	}

	[Fact]
	public void MailTemplatesAreEdited()
	{
		Browser admin = Admin();
		foreach (string type in new[] { "2", "4" })
		{
			// Each template's content is read first so that it can be posted back at the end of
			// its loop pass.
			string original = (string)Scalar("SELECT Content FROM Email WHERE EmailID = " + type);
			Assert.Contains("alert(\"保存成功\")", admin.Post("Admin/Email.aspx?type=" + type, "ftbContent", "<p>新模板" + type + "</p>", "btnSave", "保存"));
			// The editor shows the saved HTML encoded, so the check looks for &lt;p&gt; rather
			// than <p>.
			Assert.Contains("&lt;p&gt;新模板" + type + "&lt;/p&gt;", admin.Get("Admin/Email.aspx?type=" + type));
			admin.Post("Admin/Email.aspx?type=" + type, "ftbContent", original, "btnSave", "保存");
		}
	}

	[Fact]
	public void BlockedIpsAreAddedListedByPagesAndDeleted()
	{
		Shop.Seed("INSERT INTO FiltrateIP (IP) VALUES " + string.Join(",", new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }.Select(i => "('10.1.0." + i + "')")));
		Browser admin = Admin();
		try
		{
			// A single space counts as empty and must be refused.
			Assert.Contains("alert(\"IP不能为空!\")", admin.Post("Admin/FiltrateIP.aspx", "txtIP", " ", "btnSubmit", "添加"));
			foreach (string ip in new[] { "10.9.0.1", "10.9.0.2" })
				Assert.Contains("alert(\"添加成功!\")", admin.Post("Admin/FiltrateIP.aspx", "txtIP", ip, "btnSubmit", "添加"));
			string first = admin.Get("Admin/FiltrateIP.aspx");
			Assert.Contains("10.9.0.2", first);
			Assert.DoesNotContain("10.1.0.1<", first);
			// The pager link for page 2 is a __doPostBack call with HTML-encoded quotes. Its first
			// argument is captured and posted as a field with an empty value.
			string second = admin.Post("Admin/FiltrateIP.aspx", Regex.Match(first, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">2<").Groups[1].Value, "");
			Assert.Contains("10.1.0.1<", second);
			Assert.DoesNotContain("10.9.0.2", second);
			Assert.DoesNotContain("10.9.0.1", admin.Post("Admin/FiltrateIP.aspx", DeleteButton(first, "10.9.0.1"), "删除"));
			// 10 seeded plus 2 added minus 1 deleted leaves 11 rows.
			Assert.Equal(11L, Scalar("SELECT COUNT(*) FROM FiltrateIP"));
		}
		finally
		{
			// Empties the table so that the blocked addresses reach no other test.
			Shop.Seed("DELETE FROM FiltrateIP");
		}
	}

	[Fact]
	public void FriendLinksAreAddedEditedListedAndDeleted()
	{
		Browser admin = Admin();
		// A missing site name must be refused even when a URL is given.
		Assert.Contains("alert(\"网站名称必须填写\")", admin.Post("Admin/LinkAdd.aspx", "txtName", "", "txtUrl", "http://a.example/", "btnSave", "保存"));
		foreach (string name in new[] { "链接甲", "链接乙" })
			Assert.Contains("alert(\"操作成功!\")", admin.Post("Admin/LinkAdd.aspx", "txtName", name, "txtUrl", "http://a.example/", "txtLogo", "logo.gif", "btnSave", "保存"));
		string id = Scalar("SELECT LinkID FROM Link WHERE [Name] = '链接乙'").ToString();
		Assert.Contains("value=\"链接乙\"", admin.Get("Admin/LinkAdd.aspx?LinkID=" + id + "&type=pass"));
		// The new URL holds a single quote, so the list must write it as &#39; inside the
		// single-quoted href. The post has no txtLogo, yet the row below must still show logo.gif.
		admin.Post("Admin/LinkAdd.aspx?LinkID=" + id + "&type=pass", "txtName", "链接丙", "txtUrl", "http://c.example/o'brien/", "btnSave", "保存");
		string list = admin.Get("Admin/Link.aspx?type=pass");
		Assert.Contains("链接甲", list);
		Assert.Contains("<a href='http://c.example/o&#39;brien/' target=_blank><img src='logo.gif' border='0'></a>", list);
		list = admin.Post("Admin/Link.aspx?type=pass", DeleteButton(list, "链接甲"), "删除");
		Assert.DoesNotContain("链接甲", list);
		Assert.Contains("链接丙", list);
	}

	[Fact]
	public void HelpCategoriesAreAddedEditedAndDeletedWithTheirPages()
	{
		Browser admin = Admin();
		Assert.Contains("alert(\"分类名必须填写\")", admin.Post("Admin/HelpCategoryAdd.aspx", "txtName", "", "btnSave", "保存"));
		foreach (string name in new[] { "配送说明", "售后服务" })
			Assert.Contains("alert(\"操作成功!\")", admin.Post("Admin/HelpCategoryAdd.aspx", "txtName", name, "btnSave", "保存"));
		// The id is read back so the edit page and the static page names can use it.
		string id = Scalar("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName = '售后服务'").ToString();
		Assert.Contains("value=\"售后服务\"", admin.Get("Admin/HelpCategoryAdd.aspx?CategoryID=" + id));
		admin.Post("Admin/HelpCategoryAdd.aspx?CategoryID=" + id, "txtName", "退换货", "txtUrl", "", "ynNewWindow", "1", "btnSave", "保存");
		// Article 701 is put in the category directly, and empty pages are written for the
		// category and for the article. This way the delete can be seen to remove the article row
		// and both files.
		Shop.Seed("INSERT INTO Article (ArticleID, Title, ArticleCategoryID) VALUES (701, '七天退换', " + id + ")");
		// The category page starts with help_ and the article page with Help_; the two names
		// differ in case.
		string[] pages = { Path.Combine(Shop.Site, "helps/help_" + id + ".html"), Path.Combine(Shop.Site, "helps/Help_" + id + "_701.html") };
		foreach (string page in pages)
			File.WriteAllText(page, "");
		string list = admin.Get("Admin/HelpCategory.aspx");
		Assert.Contains("配送说明", list);
		list = admin.Post("Admin/HelpCategory.aspx", DeleteButton(list, "退换货"), "删除");
		Assert.DoesNotContain("退换货", list);
		Assert.Contains("配送说明", list);
		Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM Article WHERE ArticleID = 701"));
		Assert.False(File.Exists(pages[0]) || File.Exists(pages[1]));
	}

	[Fact]
	public void HelpArticlesAreAddedSearchedEditedAndDeletedWithTheStaticPagesTheHomePageLinks()
	{
		// With html set to 'html' the home page must link to static help pages that exist on disk.
		// Category 81 is type 4, the kind the help admin pages list; the finally sets html back to
		// empty.
		Shop.Seed("UPDATE Config SET html = 'html'; INSERT INTO ArticleCategory (ArticleCategoryID, CategoryName, Type, Sort) VALUES (81, '常见问题', 4, 81)");
		try
		{
			Browser admin = Admin();
			Assert.Contains("alert(\"文章标题必须填写\")", admin.Post("Admin/HelpAdd.aspx", "ddlCategory", "81", "txtName", "", "btnSave", "保存"));
			foreach (string title in new[] { "如何注册", "如何付款" })
				Assert.Contains("alert(\"添加成功!\")", admin.Post("Admin/HelpAdd.aspx", "ddlCategory", "81", "txtName", title, "ftbContent", "<p>" + title + "</p>", "btnSave", "保存"));
			string id = Scalar("SELECT ArticleID FROM Article WHERE Title = '如何付款'").ToString();
			// A new, signed-out Browser loads the home page, so the links checked are the ones any
			// visitor gets.
			string home = new Browser().Get("Default.aspx");
			foreach (string page in new[] { "help_81", "Help_81_" + id })
			{
				Assert.Contains("/helps/" + page + ".html", home);
				Assert.True(File.Exists(Path.Combine(Shop.Site, "helps", page + ".html")), page);
			}
			// Searching for the keyword within category 81 must return the matching title only.
			string found = admin.Post("Admin/Help.aspx", "txtKeyword", "付款", "ddlCategory", "81", "btnSearch", "搜索");
			Assert.Contains("如何付款", found);
			Assert.DoesNotContain("如何注册", found);
			Assert.Contains("value=\"如何付款\"", admin.Get("Admin/HelpAdd.aspx?ArticleID=" + id));
			Assert.Contains("alert(\"保存成功!\")", admin.Post("Admin/HelpAdd.aspx?ArticleID=" + id, "ddlCategory", "81", "txtName", "如何退款", "ftbContent", "<p>退款</p>", "btnSave", "保存"));
			string list = admin.Get("Admin/Help.aspx");
			list = admin.Post("Admin/Help.aspx", DeleteButton(list, "如何退款"), "删除");
			Assert.DoesNotContain("如何退款", list);
			Assert.Contains("如何注册", list);
			// Deleting the article must also remove its static page.
			Assert.False(File.Exists(Path.Combine(Shop.Site, "helps/Help_81_" + id + ".html")));
		}
		finally
		{
			Shop.Seed("UPDATE Config SET html = ''");
		}
	}

	[Fact]
	public void AnAdministratorWithoutThePowerIsRefused()
	{
		// Member 801 holds only the Link power.
		Shop.Seed("INSERT INTO Member (MemberID, [Name], Password) VALUES (801, 'linkclerk', '" + WebUtils.EncryptionString("clerk888", 32) + "');"
			+ "INSERT INTO Admin (MemberID, Power) VALUES (801, 'Link')");
		Browser clerk = new Browser();
		// The login code is read with LoginCode for this Browser before the form is posted, so the
		// code and the post share one session.
		clerk.Post("AdminLogin.aspx", "txtName", "linkclerk", "txtPass", "clerk888", "logincode", clerk.LoginCode(), "ddlKeepLogin", "0", "btnLogin", "");
		string menu = clerk.Get("Admin/Left.aspx");
		Assert.Contains("Link.aspx", menu);
		// The left menu must offer Link.aspx but no page outside the Link power.
		Assert.DoesNotContain("SystemConfig.aspx", menu);
		Assert.DoesNotContain("您没有此权限", clerk.Get("Admin/Link.aspx?type=pass"));
		foreach (string page in new[] { "SystemConfig.aspx", "Currency.aspx?Action=Manage", "Email.aspx?type=1", "FiltrateIP.aspx", "Help.aspx", "HelpAdd.aspx", "HelpCategory.aspx", "HelpCategoryAdd.aspx" })
		{
			string refused = clerk.Get("Admin/" + page);
			Assert.Contains("alert(\"您没有此权限，请向超级管理员申请\")", refused);
			// A refused page carries the alert and no form, so nothing can be posted from it.
			Assert.DoesNotContain("<form", refused);
		}
	}
}
