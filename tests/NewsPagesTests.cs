/*
 * Renders the site's pages through a Browser against a shared running shop and checks the HTML
 * they return. Where a page should change a row, it reads the shop's SQLite file directly. The
 * "shop" collection keeps these tests from running in parallel with each other. The constructor
 * seeds two news categories and five articles once per run. Later tests add their own rows with
 * separate IDs, and the one test that stops the shop switches it back afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

// The article pages (News, NewsList, NewsDetail), the news module's pages (NewsIndex, NewsCat, NewsShow),
// the forum passport (MeltaRoUpi) and New.aspx, on two news categories with their articles.
[Collection("shop")]
public class NewsPagesTests
{
	/// <summary>
	/// Static because xUnit builds an instance per test; without it every test would repeat the
	/// inserts.
	/// </summary>
	static bool seeded;

	public NewsPagesTests()
	{
		if (seeded)
			return;
		// Both categories have Type 3. Article 7002 is the only one with an image, which the
		// picture-news checks rely on.
		Shop.Seed("INSERT INTO ArticleCategory (ArticleCategoryID, CategoryName, Type, Sort) VALUES (701, '要闻栏目', 3, 701), (702, '评测栏目', 3, 702);"
			+ "INSERT INTO Article (ArticleID, Title, Content, ArticleCategoryID, images) VALUES (7001, '要闻一', '正文一', 701, ''),"
			+ " (7002, '要闻二', '正文二', 701, 'upload/uploadfiles/p.jpg'), (7003, '要闻三', '正文三', 701, ''), (7004, '评测一', '', 702, ''), (7005, '评测二', '', 702, '');");
		seeded = true;
	}

	// Gets a front page and checks its header, navigation bar, currency switcher, help table and footer.
	static string Page(string path)
	{
		string page = new Browser().Get(path);
		foreach (string shown in new[] { "<h1>", "NewsList.aspx?id=12", "Actions.aspx?action=Currency", "bgcolor=#cccccc", "地址：" })
			Assert.Contains(shown, page);
		return page;
	}

	static string Scalar(string sql)
	{
		// Opens a fresh connection on every call so it reads whatever the pages have just written.
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Shop.Site, "App_Data/quasalin.db")))
		{
			connection.Open();
			return Convert.ToString(new SqliteCommand(sql, connection).ExecuteScalar());
		}
	}

	[Fact]
	public void NewsShowsEachCategoryWithItsArticles()
	{
		string page = Page("News.aspx");
		foreach (string shown in new[] { "NewsList.aspx?id=701", "NewsList.aspx?id=702", "NewsDetail.aspx?nid=7001", "要闻三", "评测二" })
			Assert.Contains(shown, page);
	}

	[Fact]
	public void NewsListPagesTheCategoryNewestFirst()
	{
		string page = Page("NewsList.aspx?id=701");
		// Category 701 holds three articles, listed with the highest ID first and without category
		// 702's articles.
		Assert.Contains("<b>3</b> 条文章", page);
		Assert.True(page.IndexOf("要闻三") < page.IndexOf("要闻二") && page.IndexOf("要闻二") < page.IndexOf("要闻一"));
		Assert.DoesNotContain("评测一", page);
	}

	[Fact]
	public void PageNumbersPastTheLastListNothingAndBelowTheFirstListTheFirst()
	{
		// A page number past the last shows no list, and page 0 shows the first page. NewsCat
		// still prints the requested page number in its summary.
		Assert.DoesNotContain("id=\"dlNewsList\"", Page("NewsList.aspx?id=701&Page=9"));
		Assert.Contains("要闻三", Page("NewsList.aspx?id=701&Page=0"));
		string page = Page("NewsCat.aspx?CatID=701&Page=9");
		Assert.Contains("第9页/共1页", page);
		Assert.DoesNotContain("id=\"dlNewsList\"", page);
	}

	[Fact]
	public void NewsDetailShowsTheArticleWithPreviousAndNext()
	{
		string page = Page("NewsDetail.aspx?nid=7002");
		Assert.Contains("正文二", page);
		// The previous link points to the newer 7003 and the next link to the older 7001. The
		// newest article, 7003, gets no previous link.
		Assert.Contains("nid=7003'>上一条", page);
		Assert.Contains("nid=7001'>下一条", page);
		Assert.DoesNotContain("上一条", Page("NewsDetail.aspx?nid=7003"));
	}

	[Fact]
	public void NewsIndexShowsCategoriesWithTheirNewsAndPictureNews()
	{
		string page = Page("NewsIndex.aspx");
		// Here the picture path is rooted with a leading slash, unlike the relative path NewsShow
		// prints.
		foreach (string shown in new[] { "NewsCat.aspx?CatID=701", "NewsCat.aspx?CatID=702", "<img src='/upload/uploadfiles/p.jpg'", "NewsShow.aspx?NewsID=7005", "无图片新闻" })
			Assert.Contains(shown, page);
	}

	[Fact]
	public void NewsCatPagesTheCategory()
	{
		string page = Page("NewsCat.aspx?CatID=701");
		// The summary for a single page holding all three articles.
		Assert.Contains("第1页/共1页，第1 - 3条，共3条新闻", page);
		Assert.Contains("id=\"dlNewsList\"", page);
		Assert.Contains("NewsShow.aspx?NewsID=7003", page);
	}

	[Fact]
	public void NewsShowShowsTheItemAndCountsOneHit()
	{
		// Reads Hits before and after the page view to show that it rises by exactly one.
		int hits = int.Parse(Scalar("SELECT Hits FROM Article WHERE ArticleID = 7002"));
		string page = Page("NewsShow.aspx?NewsID=7002");
		Assert.Contains("正文二", page);
		Assert.Contains("<img src='upload/uploadfiles/p.jpg'", page);
		Assert.Equal((hits + 1).ToString(), Scalar("SELECT Hits FROM Article WHERE ArticleID = 7002"));
	}

	[Fact]
	public void HelpListShowsEveryCategoryOneCategoryOrOneArticle()
	{
		// Help categories have Type 4.
		Shop.Seed("INSERT INTO ArticleCategory (ArticleCategoryID, CategoryName, Type, Sort) VALUES (704, '购物帮助', 4, 704), (705, '配送帮助', 4, 705);"
			+ "INSERT INTO Article (ArticleID, Title, Content, ArticleCategoryID) VALUES (7008, '如何购物', '购物正文', 704), (7009, '如何配送', '配送正文', 705);");

		string all = new Browser().Get("HelpList.aspx");
		// Without an id every help category is listed, and each article link carries both the
		// category id and the article id.
		Assert.Contains("<a href='HelpList.aspx?id=704&aid=7008'>如何购物</a>", all);
		Assert.Contains("如何配送", all);
		string one = new Browser().Get("HelpList.aspx?id=704");
		Assert.Contains("如何购物", one);
		Assert.DoesNotContain("如何配送", one);
		// With aid, the page shows the article title in an h2 followed by its content.
		Assert.Contains("<h2>如何购物</h2>\n<div>购物正文</div>", new Browser().Get("HelpList.aspx?id=704&aid=7008"));
	}

	[Fact]
	public void BulletinShowsTitleDateAndText()
	{
		Shop.Seed("INSERT INTO Article (ArticleID, Title, Content, ArticleCategoryID, AddTime) VALUES (7010, '公告标题', '公告正文', 1, '2026-01-02 08:00:00');");

		string page = new Browser().Get("Bulletin.aspx?id=7010");
		// The page shows the title, the date part of AddTime and the content.
		foreach (string shown in new[] { "<h2>公告标题</h2>", "2026-01-02", "公告正文" })
			Assert.Contains(shown, page);
	}

	[Fact]
	public void GuestShowsTheApprovedEntries()
	{
		// Status 1 entries are shown and status 0 entries are hidden.
		Shop.Seed("INSERT INTO Review (ReviewID, [Name], Body, ProductID, Status) VALUES (7001, '留言人', '已审留言', 0, 1), (7002, '留言人', '未审留言', 0, 0);");

		string page = new Browser().Get("Guest.aspx");
		Assert.Contains("已审留言", page);
		Assert.DoesNotContain("未审留言", page);
	}

	static string Passport(Browser browser, string action, string name, string query, string md5 = null)
	{
		// Without md5, the helper computes the lowercase, dash-free hex MD5 of the name plus the
		// SecurityKey from web.config. Passing md5 lets a test send a forged value. Every action
		// must end in a redirect to Default.aspx.
		if (md5 == null)
		{
			string key = Regex.Match(File.ReadAllText(Path.Combine(Shop.Site, "web.config")), "\"SecurityKey\" value=\"([^\"]*)\"").Groups[1].Value;
			md5 = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(name + key))).Replace("-", "").ToLower();
		}
		browser.Get("MeltaRoUpi.aspx?action=" + action + "&name=" + name + "&Md5Info=" + md5 + query + "&returnUrl=Default.aspx");
		Assert.EndsWith("/Default.aspx", browser.Location);
		// The forms cookie, under Mono's default name (web.config names none).
		return browser.GetCookie(".MONOAUTH");
	}

	[Fact]
	public void PassportAddsLogsInChangesAndDeletesMembers()
	{
		Browser forum = new Browser();
		Passport(forum, "adduser", "upiuser", "&pass=p1&question=q1&answer=a1&email=a@b.c&sex=1");
		Assert.Equal("a@b.c", Scalar("SELECT Email FROM Member WHERE Name = 'upiuser'"));
		// Login sets the forms cookie and logout leaves it empty.
		Assert.NotEmpty(Passport(forum, "loginuser", "upiuser", "&pass=p1"));
		Assert.True(string.IsNullOrEmpty(Passport(forum, "logoutuser", "upiuser", "")));
		Passport(forum, "updatepass", "upiuser", "&pass=p2&question=q2&answer=a2");
		// A fresh Browser carries no cookie, so this proves the new password works on its own.
		Assert.NotEmpty(Passport(new Browser(), "loginuser", "upiuser", "&pass=p2"));
		Passport(forum, "modifyinfo", "upiuser", "&pass=p2&question=q3&answer=a3&email=new@b.c&sex=1");
		Assert.Equal("new@b.c|q3", Scalar("SELECT Email || '|' || Question FROM Member WHERE Name = 'upiuser'"));
		Passport(forum, "deleteuser", "upiuser", "");
		// Deleting a member sets Status to -1 rather than removing the row.
		Assert.Equal("-1", Scalar("SELECT Status FROM Member WHERE Name = 'upiuser'"));
	}

	[Fact]
	public void PassportWithAWrongMd5InfoOrAnotherSitesReturnAddressOnlyRedirectsHome()
	{
		// With a forged Md5Info the page still redirects home but creates no member.
		Passport(new Browser(), "adduser", "upiforged", "&pass=p1&question=q&answer=a&email=a@b.c&sex=1", "0123456789abcdef0123456789abcdef");
		Assert.Equal("0", Scalar("SELECT COUNT(*) FROM Member WHERE Name = 'upiforged'"));
		// Another site's return address is not followed.
		Browser browser = new Browser();
		browser.Get("MeltaRoUpi.aspx?returnUrl=http%3a%2f%2fother.example%2f");
		Assert.EndsWith("/Default.aspx", browser.Location);
	}

	[Fact]
	public void NewShowsTheFrontPageFrame()
	{
		Assert.Contains("<title>网上商店</title>", Page("New.aspx"));
		// A post carrying an empty __VIEWSTATE renders the same frame.
		Assert.Contains("<title>网上商店</title>", new Browser().Post("New.aspx", "__VIEWSTATE", ""));
	}

	// Bulletin: the shop-stopped words only while the shop is stopped; Helper: a help category's
	// articles open in a new window when the category does.
	[Fact]
	public void HomePageShowsShopStoppedWordsAndHelpArticleWindows()
	{
		// The stop words are set while the shop is still open, so they must not appear yet.
		Shop.Seed("UPDATE Config SET ShopStopWords = '本店暂停营业';"
			+ "INSERT INTO ArticleCategory (ArticleCategoryID, CategoryName, Type, Sort, NewWindow) VALUES (703, '新窗帮助', 4, 703, 1);"
			+ "INSERT INTO Article (ArticleID, Title, ArticleCategoryID) VALUES (7006, '帮助一', 703), (7007, '帮助二', 703);");
		string page = Page("Default.aspx");
		Assert.DoesNotContain("本店暂停营业", page);
		Assert.Contains("aid=7006' target='_blank'", page);
		Assert.Contains("aid=7007' target='_blank'", page);
		Shop.Seed("UPDATE Config SET ShopStop = 1;");
		// The finally block reopens the shop so that the other tests sharing it are not served the
		// stopped page.
		try
		{
			Assert.Contains("<font color=red>本店暂停营业</font>", Page("Default.aspx"));
		}
		finally
		{
			Shop.Seed("UPDATE Config SET ShopStop = 0;");
		}
	}
}
