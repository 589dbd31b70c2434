/*
 * Drives the shop's admin pages end to end. A Browser logged in through Admin posts forms and
 * uploads, SQL passed to Shop.Seed sets up rows, and Scalar reads the running shop's SQLite file
 * to check what the pages stored, while Upload gives the paths of the files they wrote. Picture,
 * Files and SaveProduct build product-form posts, and SaveProduct fills every field a test leaves
 * out with a value the form accepts. The class is in the xUnit collection "shop", so its tests
 * never run in parallel with others in it. Tests that change shared settings or rows put them back
 * in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

// Admin pages: products, reviews and guestbook, flash adverts, backup and restore, static pages.
[Collection("shop")]
public class AdminCatalogueTests
{
	/// <summary>
	/// Plain white 100 by 60 pictures, encoded once and reused as upload contents.
	/// </summary>
	static readonly byte[] Gif = Picture(ImageFormat.Gif, Color.White), Jpeg = Picture(ImageFormat.Jpeg, Color.White);
	/// <summary>
	/// An empty file input: no file name and no bytes.
	/// </summary>
	static readonly (string, byte[]) None = ("", new byte[0]);

	static byte[] Picture(ImageFormat format, Color color, int width = 100, int height = 60)
	{
		using (Bitmap bitmap = new Bitmap(width, height))
		using (MemoryStream stream = new MemoryStream())
		{
			using (Graphics g = Graphics.FromImage(bitmap))
				g.Clear(color);
			bitmap.Save(stream, format);
			return stream.ToArray();
		}
	}

	// A value from the running shop's database.
	static string Scalar(string sql)
	{
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Shop.Site, "App_Data/quasalin.db")))
		{
			connection.Open();
			// Convert.ToString gives "" for null and DBNull, so a query that finds no row or only
			// a null value yields "" rather than throwing.
			return Convert.ToString(new SqliteCommand(sql, connection).ExecuteScalar());
		}
	}

	static string Upload(string file)
	{
		// Picture names stored in the database are relative to the site's upload folder; callers
		// add subfolders such as relatedImgs and flashAD.
		return Path.Combine(Shop.Site, "upload", file);
	}

	static Browser Admin()
	{
		Browser admin = new Browser();
		admin.Login();
		return admin;
	}

	static string NewCategory(string name)
	{
		// The new id is taken as the highest CategoryID after the insert, which holds only while
		// ids grow and nothing else inserts between the two calls.
		Shop.Seed("INSERT INTO Category ([Name]) VALUES ('" + name + "')");
		return Scalar("SELECT MAX(CategoryID) FROM Category");
	}

	// The product form's file inputs in order: big picture, thumbnail, three extra pictures.
	static (string, string, byte[])[] Files(params (string Name, byte[] Content)[] pictures)
	{
		// Pictures fill these inputs from the front: Files(("a.jpg", Jpeg)) fills File2 and sends
		// the other four with an empty name and zero bytes.
		string[] inputs = { "File2", "File1", "relatedImg1", "relatedImg2", "relatedImg3" };
		var files = new (string, string, byte[])[inputs.Length];
		for (int i = 0; i < inputs.Length; i++)
			files[i] = (inputs[i], i < pictures.Length ? pictures[i].Name : "", i < pictures.Length ? pictures[i].Content : new byte[0]);
		return files;
	}

	// Saves the product form with the given fields, and a good value for each field not given.
	static string SaveProduct(Browser browser, string path, (string, string, byte[])[] files, params string[] fields)
	{
		// These are name and value pairs; btnSave is among them, so every call presses save unless
		// the caller names that field.
		string[] defaults = { "txtUnit", "件", "txtWeight", "0", "txtMarketPrice", "10", "txtMemberPrice", "8", "txtScore", "0", "txtMin", "1", "txtStorage", "5", "txtMininum", "0", "txtPicWidth", "40", "watermark", "rbNoWatermark", "cbxForSale", "on", "btnSave", "保存" };
		List<string> all = new List<string>(fields);
		// A default is added unless its name sits at an even index of fields; with fields txtName,
		// x, watermark, rbFontWatermark, IndexOf("watermark") is 2 and 2 % 2 is 0, so it is
		// skipped, while IndexOf("txtUnit") is -1 and -1 % 2 is -1, so txtUnit is appended.
		for (int i = 0; i < defaults.Length; i += 2)
			if (Array.IndexOf(fields, defaults[i]) % 2 != 0)
				all.AddRange(new[] { defaults[i], defaults[i + 1] });
		return browser.Upload(path, files, all.ToArray());
	}

	[Fact]
	public void ProductsAreAddedWithPicturesAndWatermarks()
	{
		// Each test makes its own category, so its products don't depend on rows other tests left
		// behind.
		string category = NewCategory("图片分类");
		Browser admin = Admin();
		Assert.Contains("商品名称必须填写", SaveProduct(admin, "Admin/ProductAdd.aspx", Files(("a.jpg", Jpeg)), "txtName", "", "lbxCategories", category));

		// A JPEG with the text watermark and its thumbnail made from it; a GIF with the text watermark,
		// its own thumbnail and two extra pictures.
		Assert.Contains("成功添加商品", SaveProduct(admin, "Admin/ProductAdd.aspx", Files(("camera.jpg", Jpeg)), "txtName", "图片相机", "lbxCategories", category, "cbxFromBigPic", "on", "watermark", "rbFontWatermark"));
		// Four pictures fill the big, thumbnail and first two extra inputs, and the third extra
		// input stays empty, which is why two extras are expected below.
		Assert.Contains("成功添加商品", SaveProduct(admin, "Admin/ProductAdd.aspx", Files(("scarf.gif", Gif), ("scarf_s.gif", Gif), ("x1.gif", Gif), ("x2.jpg", Jpeg)), "txtName", "图片围巾", "lbxCategories", category, "watermark", "rbFontWatermark"));
		foreach (string name in new[] { "图片相机", "图片围巾" })
			foreach (string column in new[] { "ProductImg", "ThumbnailImg" })
			{
				// nopic.gif would mean no upload was stored, so each column must name a real file
				// under upload.
				string picture = Scalar("SELECT " + column + " FROM Product WHERE [Name] = '" + name + "'");
				Assert.NotEqual("nopic.gif", picture);
				Assert.True(File.Exists(Upload(picture)), picture);
			}
		string[] extras = Scalar("SELECT RelatedImgs FROM Product WHERE [Name] = '图片围巾'").Split(',');
		Assert.Equal(2, extras.Length);
		foreach (string extra in extras)
			Assert.True(File.Exists(Upload("relatedImgs/" + extra)), extra);

		// An uploaded thumbnail takes the small picture watermark (blue here), not the big one (red).
		File.WriteAllBytes(Upload("waterImage_b.gif"), Picture(ImageFormat.Gif, Color.Red, 40, 20));
		// Both watermarks are written under fixed names before the save, replacing any left by a
		// previous run.
		File.WriteAllBytes(Upload("waterImage_s.gif"), Picture(ImageFormat.Gif, Color.Blue, 40, 20));
		// Only the thumbnail input is filled.
		Assert.Contains("成功添加商品", SaveProduct(admin, "Admin/ProductAdd.aspx", Files(None, ("thumb.jpg", Jpeg)), "txtName", "水印缩略图", "lbxCategories", category, "watermark", "rbPicWatermark"));
		using (Bitmap thumbnail = new Bitmap(Upload(Scalar("SELECT ThumbnailImg FROM Product WHERE [Name] = '水印缩略图'"))))
		{
			// The test expects the mark to cover pixel (2, 2); on a white JPEG, blue ahead of red
			// by more than 60 can only come from the small, blue watermark.
			Color marked = thumbnail.GetPixel(2, 2);
			Assert.True(marked.B > marked.R + 60, marked.ToString());
		}
	}

	[Fact]
	public void ProductEditKeepsTheVirtualFlagRelatesProductsAndDeletesTheRightPicture()
	{
		string category = NewCategory("修改分类");
		Browser admin = Admin();
		// A card product with a big picture, no thumbnail and two extras, edited below.
		SaveProduct(admin, "Admin/ProductAdd.aspx", Files(("card.gif", Gif), None, ("x1.gif", Gif), ("x2.gif", Gif)), "txtName", "修改点卡", "lbxCategories", category, "cbxIsCard", "on");
		SaveProduct(admin, "Admin/ProductAdd.aspx", Files(), "txtName", "关联充值", "lbxCategories", category);
		string id = Scalar("SELECT ProductID FROM Product WHERE [Name] = '修改点卡'"), other = Scalar("SELECT ProductID FROM Product WHERE [Name] = '关联充值'");
		string page = "Admin/ProductAdd.aspx?ProductID=" + id, where = " FROM Product WHERE ProductID = " + id;
		// The ticked box on the edit form shows that IsVirtual was stored from cbxIsCard.
		Assert.Contains("name=\"cbxIsCard\" checked=\"checked\"", admin.Get(page));

		// Search, tick the product found, save as it was.
		Assert.Contains("checkStatus()", admin.Post(page, "txtAboutKey", "关联充值", "btnAbout", "搜索商品", "watermark", "rbNoWatermark"));
		// This flag is on only for the save that follows the search.
		admin.OnLastPage = true;
		// dgProductList$ctl01$chkItem ticks the first product in the search result.
		Assert.Contains("成功修改商品", SaveProduct(admin, page, Files(), "txtName", "修改点卡", "lbxCategories", category, "cbxIsCard", "on", "dgProductList$ctl01$chkItem", "on"));
		admin.OnLastPage = false;
		Assert.Equal(new[] { "1", other }, new[] { Scalar("SELECT IsVirtual" + where), Scalar("SELECT RelatedProductIDs" + where) });

		// Saved with a third picture and the related product unticked.
		Assert.Contains("checked=\"checked\"", Regex.Match(admin.Get(page), "<input[^>]*chkItem1[^>]*>").Value);
		// The edit form first shows chkItem1 ticked; this save posts no chkItem field and fills
		// only the third extra input, so RelatedImgs grows from two names to three and
		// RelatedProductIDs becomes empty.
		SaveProduct(admin, page, Files(None, None, ("x3.gif", Gif)), "txtName", "修改点卡", "lbxCategories", category, "cbxIsCard", "on");
		string[] extras = Scalar("SELECT RelatedImgs" + where).Split(',');
		Assert.Equal(new[] { 3, 0 }, new[] { extras.Length, Scalar("SELECT RelatedProductIDs" + where).Length });

		// Deleting the third picture removes that name and that file.
		admin.Post(page, "__EVENTTARGET", "dgRelatedImgs$ctl03$ctl00", "watermark", "rbNoWatermark");
		// The two earlier names stay, in order, joined by a comma.
		Assert.Equal(extras[0] + "," + extras[1], Scalar("SELECT RelatedImgs" + where));
		Assert.False(File.Exists(Upload("relatedImgs/" + extras[2])));
	}

	[Fact]
	public void FreeVersionRefusesProductsPastItsCap()
	{
		// A recursive query counts 1 to 50 and inserts one product per number, so at least 50
		// exist before the form is tried.
		Shop.Seed("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 50) INSERT INTO Product ([Name]) SELECT '上限商品' FROM n");
		try
		{
			string category = NewCategory("上限分类");
			Assert.Contains("您使用的是免费版本，最多只能添加50个产品", SaveProduct(Admin(), "Admin/ProductAdd.aspx", Files(), "txtName", "超出上限", "lbxCategories", category));
			Assert.Equal("0", Scalar("SELECT COUNT(*) FROM Product WHERE [Name] = '超出上限'"));
		}
		finally
		{
			// The rows are removed whatever the outcome, or later product saves in the collection
			// would hit the cap.
			Shop.Seed("DELETE FROM Product WHERE [Name] = '上限商品'");
		}
	}

	[Fact]
	public void ReviewReplyIsMailedAndGuestbookEntriesAreDeletedTogetherOrFromTheLastPage()
	{
		// ProductID 0 marks the two guestbook entries; the review belongs to product 1 and has an
		// address to mail.
		Shop.Seed("UPDATE Config SET SmtpMailbox = 'shop@example.com';"
			+ "INSERT INTO Review (ProductID, [Name], Email, Body) VALUES (1, '评论顾客', 'buyer@example.com', '何时发货');"
			+ "INSERT INTO Review (ProductID, [Name], Body) VALUES (0, '访客甲', '留言甲'), (0, '访客乙', '留言乙')");
		string id = Scalar("SELECT ReviewID FROM Review WHERE [Name] = '评论顾客'");
		// Only mail files written from a second before this moment count, so mail from earlier
		// runs can't satisfy the check.
		DateTime start = DateTime.Now.AddSeconds(-1);
		Browser admin = Admin();
		Assert.Contains("txtReply", admin.Post("Admin/Review.aspx?type=product", "__EVENTTARGET", "dgReviews$ctl02$ctl00"));
		admin.OnLastPage = true;
		// The row is posted again with a reply and both boxes on, so the reply is saved, Status
		// becomes 1 and the reviewer is mailed.
		admin.Post("Admin/Review.aspx?type=product", "__EVENTTARGET", "dgReviews$ctl02$ctl00", "dgReviews$ctl02$txtBody", "何时发货", "dgReviews$ctl02$txtReply", "明天发货", "dgReviews$ctl02$cbxActive", "on", "dgReviews$ctl02$cbxSendEmail", "on");
		admin.OnLastPage = false;
		// SQLite's || joins the two columns as reply, a bar, then status.
		Assert.Equal("明天发货|1", Scalar("SELECT Reply || '|' || Status FROM Review WHERE ReviewID = " + id));
		Assert.Contains(Directory.GetFiles(Shop.Mail), mail => File.GetLastWriteTime(mail) >= start && File.ReadAllText(mail).Contains("To: <buyer@example.com>"));

		string guestbook = admin.Get("Admin/Review.aspx?type=guest");
		Assert.Contains("留言甲", guestbook);
		List<string> ticked = new List<string> { "btnDelete", "删除所选" };
		// Every delete checkbox on the page is posted ticked, so all the entries go in one post.
		foreach (Match box in Regex.Matches(guestbook, "name=\"(dgReviews\\$ctl\\d+\\$deleteCheckbox)\""))
			ticked.AddRange(new[] { box.Groups[1].Value, "on" });
		admin.Post("Admin/Review.aspx?type=guest", ticked.ToArray());
		Assert.Equal("0", Scalar("SELECT COUNT(*) FROM Review WHERE ProductID = 0"));

		// Deleting the only entry of the last page shows the page before it.
		Shop.Seed("INSERT INTO Review (ProductID, [Name], Body) VALUES (0, '访客', '最早留言');" + string.Concat(Enumerable.Repeat("INSERT INTO Review (ProductID, [Name], Body) VALUES (0, '访客', '后来留言');", 20)));
		admin.Get("Admin/Review.aspx?type=guest");
		admin.OnLastPage = true;
		// With 21 entries, this postback is expected to show a last page holding only the oldest
		// entry; deleting its row, ctl02, must then show the page of later entries.
		Assert.Contains("最早留言", admin.Post("Admin/Review.aspx?type=guest", "__EVENTTARGET", "dgReviews$ctl23$ctl01"));
		Assert.Contains("后来留言", admin.Post("Admin/Review.aspx?type=guest", "dgReviews$ctl02$deleteCheckbox", "on", "btnDelete", "删除所选"));
		admin.OnLastPage = false;
	}

	[Fact]
	public void FlashAdvertsAreAddedReorderedEditedAndDeleted()
	{
		Browser admin = Admin();
		// The .txt name is refused although the bytes are a GIF, and nothing is stored.
		Assert.Contains("alert(\"图片只支持.gif或者.jpg格式\")", admin.Upload("Admin/FlashAD.aspx", "File2", "ad.txt", Gif, "txtLink", "http://text.example/", "btnSave", "添加"));
		Assert.Equal("0", Scalar("SELECT COUNT(*) FROM FlashAD WHERE FlashLink = 'http://text.example/'"));
		foreach (string link in new[] { "http://first.example/", "http://second.example/" })
			Assert.Contains("操作成功", admin.Upload("Admin/FlashAD.aspx", "File2", "ad.gif", Gif, "txtLink", link, "btnSave", "添加"));
		string first = Scalar("SELECT FlashID FROM FlashAD WHERE FlashLink = 'http://first.example/'"), second = Scalar("SELECT FlashID FROM FlashAD WHERE FlashLink = 'http://second.example/'");
		string secondImage = Scalar("SELECT FlashImg FROM FlashAD WHERE FlashID = " + second);
		Assert.True(File.Exists(Upload("flashAD/" + secondImage)));

		// Sort values 2 and 1 are expected to put the second advert before the first, both in the
		// list and on the home page.
		admin.Post("Admin/FlashADManager.aspx", "sort1", "2", "sort2", "1", "btnSaveSort", "保存排序");
		string list = admin.Get("Admin/FlashADManager.aspx");
		Assert.True(list.IndexOf("second.example") < list.IndexOf("first.example"));
		// The home page links each picture to its address, in the saved order.
		string home = new Browser().Get("Default.aspx");
		// With 0 as the low bound, the check also fails when the second link is missing, since
		// IndexOf then gives -1.
		Assert.InRange(home.IndexOf("<a href='http://second.example/'><img src='Upload/flashAD/" + secondImage + "'"), 0, home.IndexOf("<a href='http://first.example/'><img src='Upload/flashAD/"));

		// An empty file input on edit keeps the picture and changes only the link.
		admin.Upload("Admin/FlashAD.aspx?FlashID=" + first, "File2", "", new byte[0], "txtLink", "http://edited.example/", "btnSave", "修改");
		Assert.Equal("http://edited.example/", Scalar("SELECT FlashLink FROM FlashAD WHERE FlashID = " + first));

		// After the reorder, the first grid row, ctl02, is the second advert, so its row and its
		// picture file are the ones deleted.
		admin.Post("Admin/FlashADManager.aspx", "__EVENTTARGET", "dgFlash$ctl02$ctl00");
		Assert.Equal("0", Scalar("SELECT COUNT(*) FROM FlashAD WHERE FlashID = " + second));
		Assert.False(File.Exists(Upload("flashAD/" + secondImage)));
	}

	[Fact]
	public void BackupRefusesAnExistingNameAndRestoreBringsBackTheSettings()
	{
		Browser admin = Admin();
		Assert.Contains("db/backup" + DateTime.Now.ToString("yyyyMMdd") + ".cs", admin.Get("Admin/SystemBackup.aspx"));
		// Ticks give a name no earlier run used; SiteName is kept to compare after the restore.
		string name = "db/test" + DateTime.Now.Ticks + ".cs", siteName = Scalar("SELECT SiteName FROM Config");
		try
		{
			Assert.Contains("数据库备份成功", admin.Post("Admin/SystemBackup.aspx", "txtFilePath", name, "btnBackupDB", "备份数据库"));
			Assert.Contains("该文件已经存在", admin.Post("Admin/SystemBackup.aspx", "txtFilePath", name, "btnBackupDB", "备份数据库"));
			Shop.Seed("UPDATE Config SET SiteName = '改过的店名'");
			// The restore answer starts with succ, and SiteName must be back to its value at
			// backup time.
			Assert.StartsWith("succ", admin.Post("Admin/SystemBackup.aspx", "txtFilePath", name, "btnRestoreDB", "还原数据库"));
			Assert.Equal(siteName, Scalar("SELECT SiteName FROM Config"));
		}
		finally
		{
			File.Delete(Path.Combine(Shop.Site, name));
		}
	}

	[Fact]
	public void StaticPagesOfEachKindAreWrittenAndTheProductRangeIsChecked()
	{
		Shop.Seed("INSERT INTO Product ([Name], IsForSale) VALUES ('静态商品', 1);"
			+ "INSERT INTO Article (Title, Content, ArticleCategoryID) VALUES ('静态新闻甲', '', 2), ('静态新闻乙', '', 2), ('静态公告', '静态公告正文', 1);"
			+ "INSERT INTO Review ([Name], Body, ProductID, Status) VALUES ('静态访客', '静态留言', 0, 1);"
			+ "INSERT INTO ArticleCategory (CategoryName, Type) VALUES ('静态帮助', 4)");
		// The help category is the highest ArticleCategoryID, the one just inserted.
		string category = NewCategory("静态分类"), help = Scalar("SELECT MAX(ArticleCategoryID) FROM ArticleCategory");
		Shop.Seed("INSERT INTO Article (Title, Content, ArticleCategoryID) VALUES ('静态帮助文章', '静态帮助正文', " + help + ");"
			+ "INSERT INTO CatProduct (CategoryID, ProductID) SELECT " + category + ", ProductID FROM Product WHERE [Name] = '静态商品'");
		Func<string, string> article = title => Scalar("SELECT ArticleID FROM Article WHERE Title = '" + title + "'");
		string product = Scalar("SELECT ProductID FROM Product WHERE [Name] = '静态商品'"), news = article("静态新闻甲"), news2 = article("静态新闻乙");
		Browser admin = Admin();
		// Before html is set, the page refuses and points to the static page setting.
		Assert.Contains("[是否使用静态页面]", admin.Post("Admin/CreateStaticPage.aspx", "btnCreateHomes", "生成"));
		// Setting html to 'html' turns static pages on; the outer finally sets it back to an empty
		// string.
		Shop.Seed("UPDATE Config SET html = 'html'");
		try
		{
			string total = Regex.Match(admin.Get("Admin/CreateStaticPage.aspx"), "id=\"lbltotal\">(\\d+)").Groups[1].Value;
			// A range end one past the total is refused (41 when lbltotal is 40), and 1001 breaks
			// the limit of 1000 per run.
			Assert.Contains("输入的数量超过了商品的总件数", admin.Post("Admin/CreateStaticPage.aspx", "txt_1", "1", "txt_2", (int.Parse(total) + 1).ToString(), "btnCreateProductDetails", "生成"));
			Assert.Contains("每次生成的页面不能超过1000个", admin.Post("Admin/CreateStaticPage.aspx", "txt_1", "1", "txt_2", "1001", "btnCreateProductDetails", "生成"));

			// Each button is paired with the files it must write; the news run lists only the
			// second article, because the first one's path is blocked.
			var pages = new[]
			{
				("btnCreateHomes", new[] { "Index.html", "NewProducts.html", "HotProducts.html", "NewsIndex.html", "helps/HelpList.html", "Guest.html", "Price.html", "List.html" }),
				("btnCreateProductDetails", new[] { "products/Product_" + product + ".html" }),
				("btnCreateNewsDetails", new[] { "articles/News_" + news2 + ".html" }),
				("btnCreateHelpDetails", new[] { "helps/help_" + help + ".html", "helps/Help_" + help + "_" + article("静态帮助文章") + ".html" }),
				("btnCreateCategory", new[] { "categories/Category_" + category + ".html" }),
				("btnCreateNews", new[] { "articles/NewsCat_2.html" }),
				("btnBulletinDetails", new[] { "bulletin/Bulletin_" + article("静态公告") + ".html" }),
				("btnCreateAll", new[] { "Index.html", "products/Product_" + product + ".html", "categories/Category_" + category + ".html" }),
			};
			// A page that can't be written (a folder in its place) is logged, and the run goes on.
			string blocked = Path.Combine(Shop.Site, "articles/News_" + news + ".html");
			// Any old page is deleted so that a folder can take its path.
			File.Delete(blocked);
			Directory.CreateDirectory(blocked);
			try
			{
				foreach (var (button, files) in pages)
				{
					// The files are deleted first, so finding them afterwards proves this run
					// wrote them.
					foreach (string file in files)
						File.Delete(Path.Combine(Shop.Site, file));
					string log = admin.Post("Admin/CreateStaticPage.aspx", "txt_1", "1", "txt_2", total, button, "生成");
					Assert.Contains("setPgb('pgbMain', '100')", log);
					foreach (string file in files)
						Assert.True(File.Exists(Path.Combine(Shop.Site, file)), button + " " + file);
					// Only the news run meets the blocked path, and it must log that page as
					// failed while still reaching 100.
					if (button == "btnCreateNewsDetails")
						Assert.Contains("News_" + news + ".html 生成失败", log);
				}
				// The pages are fetched from the shop itself, at http://127.0.0.1/.
				foreach (var (file, shown) in new[] { ("articles/News_" + news2, "静态新闻乙"), ("categories/Category_" + category, "静态分类"), ("products/Product_" + product, "静态商品"),
					("NewProducts", "静态商品"), ("Price", "静态商品"), ("Guest", "静态留言"), ("helps/HelpList", "静态帮助文章"), ("helps/help_" + help, "静态帮助文章"),
					("helps/Help_" + help + "_" + article("静态帮助文章"), "静态帮助正文"), ("bulletin/Bulletin_" + article("静态公告"), "静态公告正文") })
					Assert.Contains(shown, File.ReadAllText(Path.Combine(Shop.Site, file + ".html")));
			}
			finally
			{
				// Directory.Delete without recursion needs the folder empty, and nothing was
				// written into it.
				Directory.Delete(blocked);
			}
		}
		finally
		{
			Shop.Seed("UPDATE Config SET html = ''");
		}
	}
}
