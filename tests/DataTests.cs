/*
 * Exercises the shop's data classes against a test database that the constructor rebuilds before
 * every test, so each test starts from the same seed rows. Two static helpers insert a category or
 * a product with fixed filler arguments and return the new ID. The tests feed those IDs to
 * category-tree, product-listing, cart, configuration and restore calls, and then read the stored
 * values back. Within each test the order matters: a write comes first, and the reads after it
 * observe its effect.
 */
using System;
using System.Data;
using System.IO;
using quasalin.Utility;
using Xunit;

public class DataTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so TestDatabase.Create runs before each one and
	/// no test sees rows left by another.
	/// </summary>
	public DataTests()
	{
		TestDatabase.Create();
	}

	static int Category(string name, int parentID)
	{
		// Returns the ID that the insert reports; a parentID of 0 makes a top-level category.
		return new CategoryDB().AddCategory(name, "", parentID, true, 0, 20, true, true, "", "", "", "", DateTime.Now, 0);
	}

	static int Product(string name, int categoryID, decimal price, bool commend)
	{
		// The category ID goes in as a string. price sits in the position the product test later
		// reads back as MemberPrice, with price + 10 in the position before it.
		return new ProductDB().AddProduct(name, categoryID.ToString(), "P-" + name, "brand", "", "", "piece", 500m, price + 10, price, 1, "nopic.gif", "nopic.gif", "", 10, -1, true, commend, false, false, DateTime.Now, 0, false, true, false, "", "", 1, "");
	}

	[Fact]
	public void CategoryTreeAddSortMoveRebuildDelete()
	{
		CategoryDB db = new CategoryDB();
		// Novels sits under Books, which gives a two-level tree for the path and child-list
		// checks.
		int books = Category("Books", 0), music = Category("Music", 0), novels = Category("Novels", books);
		CategoryDetails details = db.GetCategoryDetails(novels);
		// A child of a top category has ParentPath "0,<parent>" and Depth 1. Its ChildIDs starts
		// as just its own ID.
		Assert.Equal(new object[] { "0," + books, 1, novels.ToString() }, new object[] { details.ParentPath, details.Depth, details.ChildIDs });
		// Rebuilding from Novels refreshes its ancestors, so Books' ChildIDs becomes its own ID
		// followed by Novels', for example "5,7".
		db.ResetAllCategory(novels);
		Assert.Equal(books + "," + novels, db.GetCategoryDetails(books).ChildIDs);

		int booksSort = db.GetCategoryDetails(books).Sort, musicSort = db.GetCategoryDetails(music).Sort;
		// Moving Music up swaps its Sort value with Books', the category above it.
		db.ChangeCatSort(music, "U");
		Assert.Equal(new[] { musicSort, booksSort }, new[] { db.GetCategoryDetails(books).Sort, db.GetCategoryDetails(music).Sort });

		// Reparents Novels under Music. The ResetAllCategory call that follows is what rewrites
		// both parents' ChildIDs and Novels' ParentPath.
		db.UpdateCategory(novels, "Novels", "", music, true, "", "", 20, 0, 0, 0, 0, false, true, true, "", "", "", "", DateTime.Now, 0);
		db.ResetAllCategory(novels);
		Assert.Equal(books.ToString(), db.GetCategoryDetails(books).ChildIDs);
		Assert.Equal(music + "," + novels, db.GetCategoryDetails(music).ChildIDs);
		Assert.Equal("0," + music, db.GetCategoryDetails(novels).ParentPath);
		int topCount = 0;
		// After the seed's two top categories, which sort first.
		DataTable firstPage = db.GetSortCategories(0, 3, 1, ref topCount);
		// topCount reports all four top-level categories: the two seeded ones plus Books and
		// Music. Novels is not counted because it is a child.
		Assert.Equal(4, topCount);
		// Music comes before Books after the swap, and Novels is listed straight after its new
		// parent.
		Assert.Equal(new object[] { music, novels }, new[] { firstPage.Rows[0][0], firstPage.Rows[1][0] });

		// Deleting Music also removes Novels beneath it, so Novels' details come back with a null
		// Name, while Books is left untouched.
		db.DeleteCategory(music);
		Assert.Null(db.GetCategoryDetails(novels).Name);
		Assert.Equal("Books", db.GetCategoryDetails(books).Name);
	}

	[Fact]
	public void ProductTopListsPagesSearchAndWindows()
	{
		int cat = Category("Books", 0);
		// Alpha and Gamma are commended and Beta is not; the prices are 10, 20.5 and 30.
		int alpha = Product("Alpha book", cat, 10m, true), beta = Product("Beta book", cat, 20.5m, false), gamma = Product("Gamma disc", cat, 30m, true);
		ProductDB db = new ProductDB();
		Assert.Equal(20.5m, db.GetProductDetails(beta).MemberPrice);

		DataTable commend = new DataTable();
		// GetTopList returns a reader, and DataTable.Load copies it so the rows can be indexed.
		// Only Gamma comes back, even though Alpha is also commended.
		commend.Load(db.GetTopList(cat, "Commend", 1));
		Assert.Equal(new object[] { gamma }, new object[] { commend.Rows[0]["ProductID"] });
		Assert.Single(commend.Rows);

		int count;
		// Three products at two per page leave one row on page 2, while count still reports the
		// total of 3.
		DataTable page = db.GetCategoryProductsTable(cat, 2, 2, out count);
		Assert.Equal(3, count);
		Assert.Single(page.Rows);
		// The upper-case "BOOK" matches "Alpha book" and "Beta book" but not "Gamma disc", so the
		// search ignores case.
		Assert.Equal(2, db.SearchProducts("BOOK", 0, 1, 10, out count).Tables[0].Rows.Count);
		Assert.Equal(2, count);

		DataTable window = db.GetProducts(2, 3);
		// The window covers the second and third products in insertion order.
		Assert.Equal(new object[] { beta, gamma }, new[] { window.Rows[0][0], window.Rows[1][0] });
		// Adding a product with a category ID also records the category-product link that
		// IsCatProductExist looks up.
		Assert.True(new CatProductDB().IsCatProductExist(cat, alpha));
	}

	[Fact]
	public void CartMergesLinesAndTotalsItems()
	{
		int product = Product("Alpha", Category("Books", 0), 10m, false);
		// Attaches a gift-wrap option priced 2.5 to the product. Its ID then serves as the cart
		// line's option string.
		int wrap = new ProductDB().AddCustomFieldItem(product, product.ToString(), 1, "Gift wrap", 2.5m, false);
		ShoppingCartDB cart = new ShoppingCartDB();
		cart.AddCartProduct("c1", 2, product, wrap.ToString(), DateTime.Now, "red");
		// Same product, options and colour as the line above, so the two calls merge into one line
		// with quantity 3. The next call has no options and opens a second line.
		cart.AddCartProduct("c1", 1, product, wrap.ToString(), DateTime.Now, "red");
		cart.AddCartProduct("c1", 1, product, "", DateTime.Now, "");
		Assert.Equal(new[] { 2, 4 }, new[] { cart.GetItemCount("c1"), cart.GetTotalQuantity("c1") });
		// 3 × (10 + 2.5) + 1 × 10 = 47.5.
		Assert.Equal(47.5m, cart.GetTotalPrice("c1"));

		DataTable lines = new DataTable();
		lines.Load(cart.GetItems("c1"));
		// Rows[1] is the plain line. Setting it to 5 gives 3 × 12.5 + 5 × 10 = 87.5.
		Assert.Equal(1, cart.UpdateItem((int)lines.Rows[1]["RecordID"], 5));
		Assert.Equal(87.5m, cart.GetTotalPrice("c1"));
		// RemoveItem matches on product, options and colour, so it deletes only the wrapped line
		// and reports 1 row affected.
		Assert.Equal(1, cart.RemoveItem("c1", product, wrap.ToString(), "red"));
		Assert.Equal(new[] { 1, 5 }, new[] { cart.GetItemCount("c1"), cart.GetTotalQuantity("c1") });
	}

	[Fact]
	public void ConfigRoundTripAndNoLicence()
	{
		ConfigDB db = new ConfigDB();
		ConfigDetails c = db.GetSystemConfig();
		// Writes every field back unchanged except the site name, shop-stop flag and words, cache
		// time 30, product page size 12 and a few blanks. The trailing true is what
		// GetMemberShowPrice later reports.
		Assert.Equal(1, db.UpdateConfig(1, "测试商店", c.SiteUrl, c.CompanyName, c.Linkman, c.Phone, c.Mobile, c.Email, c.Postalcode, c.Address, c.SiteLogo, c.SiteTitle, c.MetaDescription, c.MetaKeywords, c.Copyright, c.SmtpServer, c.SmtpAccount, c.SmtpPassword, c.SmtpMailbox, c.SmtpPort, c.SmtpValidate, "", "", c.MarkUnit, true, "closed", c.UseCache, 30, c.LinkAllowApply, c.LinkLogoWidth, c.LinkLogoHeight, "", 0, 12, c.BulletinSizeInIndex, c.NewProductSizeInIndex, c.HotProductSizeInIndex, c.CommendProductSizeInIndex, c.DiscountProductSizeInIndex, c.Language, c.TemplateFolder, c.DefaultHeadAD, c.StorageAlert, c.Settings, c.html, c.SCode, c.PhoneMessage, c.uKeyEnabled, c.WatermarkText, true, c.ShowSort));
		ConfigDetails updated = db.GetConfigDetails(1);
		// SmtpServer is compared with its original value to show that the fields passed through
		// keep their values.
		Assert.Equal(new object[] { "测试商店", true, "closed", 30, 12, true, c.SmtpServer }, new object[] { updated.SiteName, updated.ShopStop, updated.ShopStopWords, updated.CacheTime, updated.ProductPageSize, db.GetMemberShowPrice(), updated.SmtpServer });

		LicxDetails licence = db.ValidateLicense("http://127.0.0.1/");
		// With no licence stored, validation reports unlicensed with a product limit of 50, and
		// GetLicense returns an empty string.
		Assert.False(licence.Licensed);
		Assert.Equal(50, licence.ProductNum);
		Assert.Equal("", db.GetLicense());
	}

	[Fact]
	public void RestoreBringsBackTheBackup()
	{
		string backup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.db.bak");
		// The backup is taken before Books is added, so restoring it must make Books disappear.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.db"), backup, true);
		int books = Category("Books", 0);
		Assert.True(new DbOperator().DbRestore(backup));
		Assert.Null(new CategoryDB().GetCategoryDetails(books).Name);
		// A missing backup file makes DbRestore return false rather than throw.
		Assert.False(new DbOperator().DbRestore(backup + ".missing"));
	}
}
