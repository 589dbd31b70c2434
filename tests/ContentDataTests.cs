/*
 * Calls the data classes of quasalin.Utility directly against a test database that
 * TestDatabase.Create makes fresh in the constructor, so every test starts from the seed rows.
 * Tests add rows either through the classes themselves or with TestDatabase.Seed. They then check
 * DataSet tables, readers and detail objects. Column drains a reader into a list of one column's
 * text and closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using quasalin.Utility;
using Xunit;

public class ContentDataTests
{
	public ContentDataTests()
	{
		TestDatabase.Create();
	}


	/// <summary>
	/// Reads to the end and closes the reader; each value is turned into text with ToString, so ids
	/// and flags compare as strings.
	/// </summary>
	static List<string> Column(IDataReader reader, string name)
	{
		List<string> values = new List<string>();
		while (reader.Read())
			values.Add(reader[name].ToString());
		reader.Close();
		return values;
	}

	// Seed categories: 1 bulletins, 2 news.
	[Fact]
	public void NewsTopFirstWithPictureAndBulletinsApart()
	{
		ArticleDB articles = new ArticleDB();
		// Older gets a fixed date and then, through Seed, IsTop and an image; Newer is added after
		// it and has the larger id.
		int older = articles.AddArticle("Older", "", 2, new DateTime(2024, 1, 2)), newer = articles.AddArticle("Newer", "", 2, DateTime.Now);
		int notice = articles.AddArticle("Notice", "", 1, DateTime.Now);
		TestDatabase.Seed("UPDATE Article SET IsTop = 1, images = 'upload/uploadfiles/a.jpg' WHERE ArticleID = " + older);

		// Sorted by IsTop and then by id descending, the topped Older comes first even though
		// Newer has the higher id. Column 20 holds IsTop, compared as text.
		DataTable news = new NewsDB().SearchNews("", 2, 0, "Order By IsTop DESC,ArticleID DESC").Tables[0];
		Assert.Equal(new object[] { older, "Older", new DateTime(2024, 1, 2), "1", newer }, new object[] { news.Rows[0][0], news.Rows[0][1], DateTime.Parse(news.Rows[0][7].ToString()), news.Rows[0][20].ToString(), news.Rows[1][0] });
		Assert.Equal(2, news.Rows.Count);
		// GetNewsImage gives only the file name of the category's picture news, while
		// GetCategoryFirstImageNews keeps the full path.
		Assert.Equal(new object[] { "a.jpg", older, "upload/uploadfiles/a.jpg" }, new object[] { new NewsDB().GetNewsImage(2), new NewsDB().GetNewsID(2), new NewsDB().GetCategoryFirstImageNews(2).images });
		// No bulletin has a picture, so the result for category 1 has ArticleID 0.
		Assert.Equal(0, new NewsDB().GetCategoryFirstImageNews(1).ArticleID);
		// Starting from Older with desc, GetArticleID gives Newer; GetMaxMinArticleID with asc
		// gives Older.
		Assert.Equal(new[] { newer, older }, new[] { articles.GetArticleID(2, older, "desc"), articles.GetMaxMinArticleID(2, "asc") });

		// GetArticles(5) lists the bulletin alone, while GetNews lists the two news items newest
		// first.
		Assert.Equal(new List<string> { "Notice" }, Column(articles.GetArticles(5), "Title"));
		Assert.Equal(new object[] { notice }, new[] { new NewsDB().GetBulletinIDs().Rows[0]["ArticleID"] });
		Assert.Equal(new List<string> { "Newer", "Older" }, Column(articles.GetNews(0, 5), "Title"));
		Assert.Equal("新闻动态", new NewsCategoryDB().GetNewsCategoryDetails(new NewsDB().GetNewsDetails(newer).CategoryID).CategoryName);
		Assert.Equal(new object[] { 2 }, new[] { new NewsDB().GetNewsCategoryIDs().Rows[0]["CategoryID"] });
	}

	[Fact]
	public void HelpCategoriesWithTheirArticles()
	{
		ArticleCategoryDB categories = new ArticleCategoryDB();
		// The fourth argument is read back as NewWindow, True for Shopping and False for Delivery.
		categories.AddArticleCategory("Shopping", 4, "", true, "", "", 0, 1);
		categories.AddArticleCategory("Delivery", 4, "", false, "", "", 0, 1);
		DataTable help = categories.GetArticleCategorysDS(4, 1).Tables[0];
		Assert.Equal(new object[] { "Shopping", "True", "Delivery" }, new[] { help.Rows[0]["CategoryName"], help.Rows[0]["NewWindow"].ToString(), help.Rows[1]["CategoryName"] });
		int shopping = (int)help.Rows[0]["ArticleCategoryID"], delivery = (int)help.Rows[1]["ArticleCategoryID"];
		// With asc, GetSort gives the first category's id; with desc, the last one's.
		Assert.Equal(new[] { shopping, delivery }, new[] { categories.GetSort(4, "asc"), categories.GetSort(4, "desc") });

		ArticleDB articles = new ArticleDB();
		int pay = articles.AddArticle("How to pay", "<p>pay</p>", shopping, DateTime.Now);
		articles.AddArticle("How to order", "", shopping, DateTime.Now);
		articles.AddArticle("Post", "", delivery, DateTime.Now);
		// The number is set by hand to 2; it is not counted from the article rows.
		categories.UpdateArticleCategoryNumber(shopping, 2);
		Assert.Equal(2, categories.GetArticleCategoryDetails(shopping).Number);
		DataTable shoppingArticles = articles.GetArticlesDS("", shopping, 4, "asc").Tables[0];
		Assert.Equal(new object[] { "How to pay", "How to order" }, new[] { shoppingArticles.Rows[0]["Title"], shoppingArticles.Rows[1]["Title"] });
		// The keyword HOW matches both titles although their case differs, and desc lists the
		// later one first; Post does not hold the keyword.
		Assert.Equal(new List<string> { "How to order", "How to pay" }, Column(articles.GetArticles("HOW", 0, 4, "desc"), "Title"));

		// The update moves the article to Delivery and passes its old AddTime back.
		articles.UpdateArticle(pay, "Paying", "<p>paid</p>", delivery, articles.GetArticleDetails(pay).AddTime);
		Assert.Equal(new object[] { "Paying", "<p>paid</p>", delivery }, new object[] { articles.GetArticleDetails(pay).Title, articles.GetArticleDetails(pay).Content, articles.GetArticleDetails(pay).ArticleCategoryID });
	}

	[Fact]
	public void ClosedAdvertIsLeftOut()
	{
		// Type 2 has one open and one closed advert; type 8 holds one open advert.
		TestDatabase.Seed("INSERT INTO AD (ADID, Type, Content, IsOpen) VALUES (1, 2, 'open', 1), (2, 2, 'closed', 0), (3, 8, 'chat', 1)");
		ADDB db = new ADDB();
		// With true, only the open advert of type 2 is listed, while GetADDetails still reads the
		// closed one.
		Assert.Equal(new List<string> { "open" }, Column(db.GetADs(2, true), "Content"));
		Assert.Equal(new object[] { false, "closed" }, new object[] { db.GetADDetails(2).IsOpen, db.GetADDetails(2).Content });
		IDataReader chat = db.GetADs(8);
		chat.Read();
		// The first column of the type-8 reader is its ADID, 3.
		Assert.Equal(3, chat.GetInt32(0));
		chat.Close();
	}

	[Fact]
	public void FlashImagesAndLinksInOneOrder()
	{
		FlashADDB db = new FlashADDB();
		db.AddFlashAD("a.jpg", "http://a");
		db.AddFlashAD("b.jpg", "http://b");
		DataTable list = db.SearchFlashADs().Tables[0];
		// Swapping the two sort values puts b.jpg first, and each row's image and link must stay
		// together.
		db.UpdateSort((int)list.Rows[0][0], 2);
		db.UpdateSort((int)list.Rows[1][0], 1);
		list = db.SearchFlashADs().Tables[0];
		Assert.Equal(new object[] { "b.jpg", "http://b", "a.jpg", "http://a" }, new[] { list.Rows[0][1], list.Rows[0][2], list.Rows[1][1], list.Rows[1][2] });
	}

	[Fact]
	public void LinksByTypeUnderNameAndLinkName()
	{
		LinkDB db = new LinkDB();
		db.AddLink("Home one", "http://1", "", "", DateTime.Now, true, true);
		db.AddLink("Inner", "http://2", "", "", DateTime.Now, false, true);
		int waiting = db.AddLink("Applied", "http://3", "", "", DateTime.Now, true, false);
		db.AddLink("Home two", "http://4", "", "", DateTime.Now, true, true);

		// Of the four links, three are approved, two of those are on the home page, and one is
		// still waiting.
		Assert.Equal(new List<string> { "Home one", "Home two" }, Column(db.GetLinks("pass", 1), "Name"));
		Assert.Equal(new List<string> { "Home one" }, Column(db.GetLinks("pass", 1, "1"), "LinkName"));
		Assert.Equal(new List<string> { "Applied" }, Column(db.GetLinks("apply"), "Name"));

		LinkDetails details = db.GetLinkDetails(waiting);
		// Updating with true as the last argument moves the waiting link into the approved list,
		// giving 4 approved and 0 waiting.
		db.UpdateLink(waiting, "Applied", details.Url, "", "", details.AddTime, details.Sort, details.Home, true);
		Assert.Equal(new[] { 4, 0 }, new[] { Column(db.GetLinks("pass"), "Name").Count, Column(db.GetLinks("apply"), "Name").Count });
	}

	[Fact]
	public void ActivePollWithItemsAndChoiceKind()
	{
		// Items are separated by carriage returns built with char(13); the poll Old is inactive.
		TestDatabase.Seed("INSERT INTO Poll (PollID, Title, Items, Multiple, IsActive) VALUES (1, 'One', 'a' || char(13) || 'b', 0, 1), (2, 'Many', 'x' || char(13) || 'y' || char(13) || 'z', 1, 1), (3, 'Old', 'q', 0, 0)");
		IDataReader polls = new PollDB().GetPolls(1);
		List<string> read = new List<string>();
		while (polls.Read())
			read.Add(polls[0] + " " + polls[1] + " " + polls[2].ToString().Split('\r').Length + " " + polls[4]);
		polls.Close();
		// Only the two active polls come back, Many first. Splitting on \r gives 3 and 2 items,
		// and the fifth column holds Multiple.
		Assert.Equal(new List<string> { "2 Many 3 1", "1 One 2 0" }, read);
	}

	[Fact]
	public void BlockedIpIsFound()
	{
		FiltrateIPDB db = new FiltrateIPDB();
		db.AddFiltrateIP("10.0.0.1");
		// The id is read from the reader, and the reader is closed before the delete runs.
		IDataReader list = db.GetFiltrateGarvaRen();
		list.Read();
		Assert.Equal("10.0.0.1", list["IP"]);
		int id = (int)list["FiltrateIPID"];
		list.Close();
		db.DeleteFiltrateIP(id);
		Assert.Empty(Column(db.GetFiltrateGarvaRen(), "IP"));
	}

	[Fact]
	public void EmailTemplateReadAndUpdated()
	{
		EmailDB db = new EmailDB();
		Assert.Contains("[OrderNumber]", db.GetEmailDetails(3).Centent);
		Assert.Equal(1, db.GetEmailIDCount(3));
		// The new content keeps the [OrderNumber] placeholder, and reading it back must return it
		// unchanged.
		db.UpdateEmail(3, "Order [OrderNumber]");
		Assert.Equal("Order [OrderNumber]", db.GetEmailDetails(3).Centent);
	}
}
