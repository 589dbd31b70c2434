/*
 * Browses the catalogue pages List, ListOther, Show and Price, and the Actions and AJAX endpoints,
 * either as a visitor or as member buyer7001. The tests check the returned HTML, the Location of
 * redirects, the database and the mail folder. The constructor seeds a small category tree, five
 * products, a second currency and a discount group with INSERT OR IGNORE, so it runs before every
 * test but adds the rows only once. Section cuts a page from a control's id to the next </table>,
 * and Mail polls the folder at Shop.Mail for a mail written since a given time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

[Collection("shop")]
public class CatalogueTests
{
	// Category 7001 holds 7002 (two products a page: A, B, C) and 7003 (D, E); member buyer7001 gets 90 percent.
	public CatalogueTests()
	{
		// ProductPageSize 2 on 7002 splits its three products into two pages. Currency USX is not
		// the default; under it the tests expect prices 1.5 times the default ones, for example
		// 400.00 shown as 600.00.
		Shop.Seed("INSERT OR IGNORE INTO Category (CategoryID, [Name], ParentID, ParentPath, ChildIDs, Depth, Sort, ProductPageSize) VALUES "
			+ "(7001, 'CatTop', 0, '0', '7001,7002,7003', 0, 1, 20), (7002, 'CatSmart', 7001, '0,7001', '7002', 1, 2, 2), (7003, 'CatSenior', 7001, '0,7001', '7003', 1, 3, 20);"
			+ "INSERT OR IGNORE INTO Product (ProductID, [Name], MarketPrice, MemberPrice, IsCommend, IsHot, IsSpecialOffer, Sort, IsDiscount) VALUES "
			+ "(7001, 'PhoneA', 120, 100, 1, 1, 0, 3, 1), (7002, 'PhoneB', 240, 200, 1, 0, 1, 2, 0), (7003, 'PhoneC', 360, 300, 0, 1, 1, 1, 0), (7004, 'PhoneD', 480, 400, 0, 0, 0, 0, 0), (7005, 'PhoneE', 600, 500, 0, 0, 0, 0, 0);"
			+ "INSERT OR IGNORE INTO CatProduct (CatProductID, CategoryID, ProductID) VALUES (7001, 7002, 7001), (7002, 7002, 7002), (7003, 7002, 7003), (7004, 7003, 7004), (7005, 7003, 7005);"
			+ "INSERT OR IGNORE INTO Currency (CurrencyID, [Name], Code, Sign, Rate, IsDefault) VALUES (7001, 'Dollar', 'USX', 'US$', 0.5, 0);"
			+ "INSERT OR IGNORE INTO MemberGroup (MemberGroupID, [Name], Discount) VALUES (7001, 'Gold', 90);"
			+ "INSERT OR IGNORE INTO Member (MemberID, [Name], Password, Email, GroupId) VALUES (7001, 'buyer7001', '7fef6171469e80d32c0559f88b377245', 'buyer7001@example.com', 7001);");
	}

	// A member (not an administrator) signs in through the login page.
	static void SignIn(Browser browser)
	{
		// The login code comes from LoginCode for this same Browser, so it matches the session the
		// form is posted in.
		browser.Post("AdminLogin.aspx", "txtName", "buyer7001", "txtPass", "admin888", "logincode", browser.LoginCode(), "ddlKeepLogin", "0", "btnLogin", "");
	}

	/// <summary>
	/// The result is converted to int, so counts and hit totals compare with plain integers.
	/// </summary>
	static int Scalar(string sql)
	{
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Shop.Site, "App_Data/quasalin.db")))
		{
			connection.Open();
			return Convert.ToInt32(new SqliteCommand(sql, connection).ExecuteScalar());
		}
	}

	/// <summary>
	/// The section starts at the id attribute rather than at the tag and ends at the first
	/// &lt;/table&gt; after it. If the id is missing, IndexOf gives -1 and Substring throws.
	/// </summary>
	static string Section(string page, string id)
	{
		int start = page.IndexOf("id=\"" + id + "\"");
		return page.Substring(start, page.IndexOf("</table>", start) - start);
	}

	[Fact]
	public void ListShowsCategoryWithSubCategoriesBreadcrumbPagerAndMemberPrice()
	{
		Browser browser = new Browser();
		Assert.Contains("CatSenior", Section(browser.Get("List.aspx?CatID=7001"), "dlSubCatList"));
		SignIn(browser);

		string first = browser.Get("List.aspx?CatID=7002");
		// The breadcrumb must show the parent and then the current category as a link.
		Assert.Contains("CatTop</a> → <a href=\"/List.aspx?CatID=7002\">CatSmart</a>", first);
		Assert.Contains("CatSenior", Section(first, "dlSubCatList"));
		Assert.Contains("PhoneA", first);
		Assert.Contains("PhoneB", first);
		Assert.DoesNotContain("PhoneC", first);
		// Signed in as the Gold member, PhoneA's member price 100 is shown at 90 percent, as
		// 90.00.
		Assert.Contains("会员价：￥ 90.00", first);
		// Three products at two a page give two pages, and the first one holds items 1 to 2.
		Assert.Contains("第1页/共2页，第1 - 2件，共3件商品", first);
		// The pager link is written with a lowercase catid and an HTML-encoded &amp;.
		Assert.Contains("List.aspx?catid=7002&amp;Page=2", first);

		string second = browser.Get("List.aspx?CatID=7002&Page=2");
		Assert.Contains("PhoneC", second);
		Assert.DoesNotContain("PhoneA", second);
	}

	[Fact]
	public void ListWithoutOrWithZeroCategoryShowsAllProducts()
	{
		// A missing CatID, a CatID of 0 and an empty CatID must all fall back to the whole
		// catalogue.
		foreach (string path in new[] { "List.aspx", "List.aspx?CatID=0", "List.aspx?CatID=" })
		{
			string page = new Browser().Get(path);
			Assert.Contains("首页</a> → 全部商品", page);
			Assert.Contains("PhoneA", page);
			Assert.Contains("PhoneE", page);
		}
	}

	[Fact]
	public void ListPastTheLastPageShowsNoProducts()
	{
		string page = new Browser().Get("List.aspx?CatID=7002&Page=9");

		// Page 9 of 2 is accepted and reported as asked, but it lists no product link.
		Assert.Contains("第9页/共2页", page);
		Assert.DoesNotContain("Show.aspx?PID=", page);
	}

	[Fact]
	public void ListOtherShowsEachTopList()
	{
		// Each entry holds the type, the breadcrumb label, the names that must show and,
		// optionally, one that must not. They follow the seeded flags: commend takes A and B,
		// which have IsCommend, but not C.
		foreach (string[] list in new[] { new[] { "commend", "推荐商品", "PhoneA PhoneB", "PhoneC" }, new[] { "hot", "热卖商品", "PhoneA PhoneC", "PhoneB" },
			new[] { "new", "最新商品", "PhoneA PhoneE" }, new[] { "special", "特价商品", "PhoneB PhoneC", "PhoneA" } })
		{
			string page = new Browser().Get("ListOther.aspx?Type=" + list[0]);
			Assert.Contains("首页</a> → " + list[1], page);
			foreach (string shown in list[2].Split(' '))
				Assert.Contains(shown, page);
			if (list.Length > 3)
				Assert.DoesNotContain(list[3], page);
		}
	}

	[Fact]
	public void ListOtherWithUnknownTypeShowsProductsUnderTheHomeLinkAlone()
	{
		string page = new Browser().Get("ListOther.aspx?Type=cheap");

		// An unknown type still lists products, including PhoneD, which has none of the flags,
		// under a breadcrumb holding the home link alone.
		Assert.Contains("<div><a href=Default.html>首页</a></div>", page);
		Assert.Contains("PhoneD", page);
	}

	[Fact]
	public void SwitchingCurrencyConvertsListPrices()
	{
		Browser browser = new Browser();
		// Without a signed-in member, PhoneD's MemberPrice of 400 is shown unchanged with the
		// default sign.
		Assert.Contains("会员价：￥ 400.00", browser.Get("List.aspx?CatID=7003"));

		// The Referer gives the currency action the page to send the browser back to, and Location
		// must be its full address.
		browser.Referer = "List.aspx?CatID=7003";
		browser.Get("Actions.aspx?action=Currency&curr=USX");
		Assert.Equal(Shop.Address + "List.aspx?CatID=7003", browser.Location);

		// The choice stays with this Browser, so later pages show 400.00 as US$ 600.00.
		Assert.Contains("会员价：US$ 600.00", browser.Get("List.aspx?CatID=7003"));
	}

	[Fact]
	public void ShowGivesTheProductWithItsPicturesAndThePricesListShows()
	{
		Shop.Seed("UPDATE Product SET ProductNo = 'NO7001', Brand = 'BrandA', ProductImg = 'a_b.jpg', RelatedImgs = 'r1.jpg,r2.jpg', ShortDesc = '短介绍', Description = '详细介绍' WHERE ProductID = 7001");
		Browser browser = new Browser();
		SignIn(browser);
		browser.Referer = "List.aspx";
		// The currency is switched before the product is opened, so the market price 120 must show
		// as 180.00. The member price, 100 at 90 percent or 90, must show as 135.00.
		browser.Get("Actions.aspx?action=Currency&curr=USX");

		string page = browser.Get("Show.aspx?PID=7001");
		// The main image is looked for under upload/, and the last entry of the comma list under
		// upload/relatedImgs/.
		foreach (string shown in new[] { "<h2>PhoneA</h2>", "NO7001 BrandA", "'upload/a_b.jpg'", "'upload/relatedImgs/r2.jpg'", "短介绍", "详细介绍", "市场价：US$ 180.00", "会员价：US$ 135.00" })
			Assert.Contains(shown, page);
	}

	[Fact]
	public void PriceListsTheProductsOnSaleWithTheirPages()
	{
		// PhoneOff sits in category 7003 but has IsForSale 0, so the price list must leave it out.
		Shop.Seed("INSERT OR IGNORE INTO Product (ProductID, [Name], IsForSale) VALUES (7006, 'PhoneOff', 0); INSERT OR IGNORE INTO CatProduct (CatProductID, CategoryID, ProductID) VALUES (7006, 7003, 7006);");

		string page = new Browser().Get("Price.aspx");
		Assert.Contains("<a href='Show.aspx?PID=7004'>PhoneD</a>", page);
		Assert.Contains("会员价：￥ 400.00", page);
		Assert.DoesNotContain("PhoneOff", page);
	}

	[Fact]
	public void CartQuantityLineDeleteAndEmptyCartShowInListTotals()
	{
		Browser browser = new Browser();
		browser.Get("List.aspx");
		// The cart id is the one the site put in the MeltaRo_CartID cookie on the first page. A
		// third row under another cart id shows that emptying this cart leaves other carts alone.
		Shop.Seed("INSERT INTO ShoppingCart (RecordID, CartID, Quantity, ProductID) VALUES (7001, '" + browser.GetCookie("MeltaRo_CartID") + "', 2, 7001), (7002, '"
			+ browser.GetCookie("MeltaRo_CartID") + "', 1, 7004), (7003, 'other7001', 1, 7005);");
		// Two PhoneA at 100 plus one PhoneD at 400 give 3 items and a total of 600.00.
		Assert.Contains("购物车商品数：3 合计：￥ 600.00", browser.Get("List.aspx"));

		// Setting record 7001 to 5 returns an empty body; 5 x 100 + 400 then gives 6 items and
		// 900.00.
		Assert.Equal("", browser.Get("AJAX.aspx?recordID=7001&q=5"));
		Assert.Contains("购物车商品数：6 合计：￥ 900.00", browser.Get("List.aspx"));

		// Deleting PhoneD by its product id redirects to the cart and leaves 5 PhoneA, which come
		// to 500.00.
		browser.Get("Actions.aspx?action=DeleteCartItem&pid=7004&items=&choice=");
		Assert.Equal("/ShoppingCart.aspx", browser.Location);
		Assert.Contains("购物车商品数：5 合计：￥ 500.00", browser.Get("List.aspx"));

		browser.Get("Actions.aspx?action=EmptyCart");
		Assert.Contains("购物车商品数：0 合计：￥ 0.00", browser.Get("List.aspx"));
		// The other cart's row must still be there after EmptyCart.
		Assert.Equal(1, Scalar("SELECT COUNT(*) FROM ShoppingCart WHERE CartID = 'other7001'"));
	}

	[Fact]
	public void ProductHitsCountOneAVisit()
	{
		// Each call uses a new Browser and so counts as a separate visit; together the two must
		// give 2 hits.
		new Browser().Get("Actions.aspx?action=ProductHits&productID=7005");
		new Browser().Get("Actions.aspx?action=ProductHits&productID=7005");

		Assert.Equal(2, Scalar("SELECT Hits FROM Product WHERE ProductID = 7005"));
	}

	[Fact]
	public void FavouriteWhileSignedOutAsksToSignIn()
	{
		string page = new Browser().Get("Actions.aspx?action=Favorite&ProductID=7002&ReturnUrl=List.aspx");

		Assert.Contains("alert(\"请先登录\")", page);
		// After the alert, a script sends the page back to ReturnUrl.
		Assert.Contains("this.location = \"List.aspx\"", page);
	}

	[Fact]
	public void FavouriteIsAddedOnceForASignedInMember()
	{
		Browser browser = new Browser();
		SignIn(browser);

		Assert.Contains("alert(\"已加入收藏夹\")", browser.Get("Actions.aspx?action=Favorite&ProductID=7003&ReturnUrl=List.aspx"));
		Assert.Contains("alert(\"该商品已在您的收藏夹中\")", browser.Get("Actions.aspx?action=Favorite&ProductID=7003&ReturnUrl=List.aspx"));
	}

	[Fact]
	public void ErrorReportAndOrderConfirmationAreMailed()
	{
		// Order 7001 belongs to buyer7001 and order 7002 to member 7002. The single order line has
		// one item, RedCase, whose name must appear in the mail.
		Shop.Seed("UPDATE Config SET SmtpMailbox = 'shop@example.com', Email = 'owner@example.com';"
			+ "INSERT INTO Orders (OrderID, OrderNo, MemberID, TotalPrice) VALUES (7001, 'NO-2024-88', 7001, 300), (7002, 'NO-2024-89', 7002, 100);"
			+ "INSERT INTO OrderProduct (OrderProductID, OrderID, ProductID, ProductName, Quantity, UnitPrice, SubPrice) VALUES (7001, 7001, 7001, 'PhoneA', 3, 100, 300);"
			+ "INSERT INTO OrderProductItems (ItemID, OrderProductID, ItemName, Price) VALUES (7001, 7001, 'RedCase', 5);");
		Browser browser = new Browser();
		SignIn(browser);
		// start is set one second early so that the >= comparison does not miss files written in
		// the same second as the requests.
		DateTime start = DateTime.Now.AddSeconds(-1);

		browser.Get("Actions.aspx?action=SendErrorEmail&Page=List.aspx&ErrorMessage=Boom7001&ErrorTargetSite=Site&ErrorBody=Body");
		// Another member's order is not mailed.
		browser.Get("Actions.aspx?action=SendOrderEmail&OrderID=7002&BEmail=buyer7001@example.com");
		browser.Get("Actions.aspx?action=SendOrderEmail&OrderID=7001&BEmail=buyer7001@example.com");

		Assert.Contains("support1@mail.example", Mail("Boom7001", start));
		string order = Mail("<buyer7001@example.com>", start);
		Assert.Contains("RedCase", order);
		// The template's [OrderNumber] and the order summary both show the order number.
		Assert.Equal(2, Regex.Matches(order, "NO-2024-88").Count);
		// This check runs only after both Mail waits have found their mails, and it scans every
		// file written since start.
		Assert.DoesNotContain(Directory.GetFiles(Shop.Mail).Where(file => File.GetLastWriteTime(file) >= start), file => File.ReadAllText(file).Contains("NO-2024-89"));
	}

	// The mail the sink stored since start that holds the text.
	static string Mail(string text, DateTime start)
	{
		// Tries up to 20 times, 500 ms apart, which is about ten seconds, reading every file
		// written since start. The sleep sits in the loop's iterator, so it runs only after a
		// miss.
		for (int i = 0; i < 20; i++, Thread.Sleep(500))
		{
			string found = Directory.GetFiles(Shop.Mail).Where(file => File.GetLastWriteTime(file) >= start).Select(File.ReadAllText).FirstOrDefault(mail => mail.Contains(text));
			if (found != null)
				return found;
		}
		throw new Exception("no mail with " + text);
	}

	[Fact]
	public void AjaxListsSubAreas()
	{
		Shop.Seed("INSERT INTO ShippingArea (AreaID, [Name], ParentID, Sort) VALUES (7001, 'Province', 0, 1), (7002, 'CityA', 7001, 2), (7003, 'CityB', 7001, 1);");

		// The sub-areas of 7001 come back as ,id|name pairs ordered by Sort, so CityB (Sort 1)
		// comes before CityA (Sort 2).
		Assert.Equal(",7003|CityB,7002|CityA", new Browser().Get("AJAX.aspx?parent_id=7001"));
	}

	[Fact]
	public void AjaxDeletesTheInstallFolderForAnAdministrator()
	{
		string install = Path.Combine(Shop.Site, "Install");
		// The Install folder's files and their bytes are kept first, so the finally can rebuild
		// the folder and its subfolders.
		string[] files = Directory.GetFiles(install, "*", SearchOption.AllDirectories);
		byte[][] contents = files.Select(File.ReadAllBytes).ToArray();
		try
		{
			// A signed-out request must leave the folder in place; only the administrator's
			// request removes it.
			new Browser().Get("AJAX.aspx?action=del");
			Assert.True(Directory.Exists(install));
			Browser admin = new Browser();
			admin.Login();
			admin.Get("AJAX.aspx?action=del");
			Assert.False(Directory.Exists(install));
		}
		finally
		{
			for (int i = 0; i < files.Length; i++)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(files[i]));
				File.WriteAllBytes(files[i], contents[i]);
			}
		}
	}
}
