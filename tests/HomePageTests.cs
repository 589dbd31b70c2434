using Xunit;

[Collection("shop")]
public class HomePageTests
{
	// The data classes here write to test.db (App.config), so the shop's rows go in through SQL.
	[Fact]
	public void HomePageShowsSeededProductsBulletinsNewsLinksAndPoll()
	{
		Shop.Seed("INSERT INTO Product ([Name], IsCommend) VALUES ('首页推荐商品', 1);"
			+ "INSERT INTO Article (Title, ArticleCategoryID) VALUES ('首页公告', 1), ('首页新闻', 2);"
			+ "INSERT INTO Link ([Name], Url, Home, Passed) VALUES ('首页链接', 'http://example.com/', 1, 1);"
			+ "INSERT INTO Poll (Title, Items, IsActive) VALUES ('首页调查', '是' || char(13) || '否', 1);");

		string page = new Browser().Get("Default.aspx");

		foreach (string shown in new[] { "首页推荐商品", "首页公告", "首页新闻", "首页链接", "首页调查" })
			Assert.Contains(shown, page);
	}
}
