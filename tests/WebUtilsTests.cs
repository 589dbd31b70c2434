/*
 * Builds a fresh test database before each test and adds articles or a help category through the
 * data classes. It then checks the HTML strings that the WebUtils helpers produce from those rows.
 */
using System;
using quasalin;
using quasalin.Utility;
using Xunit;

// WebUtils' helpers over the data classes, as the pages call them.
public class WebUtilsTests
{
	public WebUtilsTests()
	{
		TestDatabase.Create();
	}

	[Fact]
	public void GetNewsPutsTopFirstAndCutsTitles()
	{
		ArticleDB articles = new ArticleDB();
		// IsTop is not set through AddArticle, so it is set afterwards with a direct update.
		int top = articles.AddArticle("置顶的新闻标题很长", "", 2, DateTime.Now), plain = articles.AddArticle("普通", "", 2, DateTime.Now);
		TestDatabase.Seed("UPDATE Article SET IsTop = 1 WHERE ArticleID = " + top);
		string html = WebUtils.GetNews(2, 5, 4, "dot.gif", "", "", 0);
		Assert.True(html.IndexOf("NewsID=" + top) < html.IndexOf("NewsID=" + plain));
		// The top article is listed before the plain one in red bold, with its title cut to four
		// characters followed by "...".
		Assert.Contains("<font color=red><b>置顶的新...</b></font>", html);
		// Without a picture each row starts plainly.
		Assert.Contains("<table width=100%><tr><td><a href='NewsShow.aspx?NewsID=" + top + "'", WebUtils.GetNews(2, 5, 4, "", "", "", 0));
	}

	[Fact]
	public void GetHelpLinksByTheHtmlSetting()
	{
		new ArticleCategoryDB().AddArticleCategory("购物指南", 4, "", true, "", "", 0, 1);
		object id = new ArticleCategoryDB().GetHelpCategoryIDs().Rows[0]["ArticleCategoryID"];
		// With a single help category the separator never appears in the output.
		Assert.Equal("<a href='HelpList.aspx?id=" + id + "' target=_blank>购物指南</a>", WebUtils.GetHelp(" | "));
		TestDatabase.Seed("UPDATE Config SET html = 'htm'");
		// With html set to "htm" the link points to a static help file named after the category
		// ID.
		Assert.Equal("<a href='helps/help_" + id + ".htm' target=_blank>购物指南</a>", WebUtils.GetHelp(" | "));
	}
}
