/*
 * Runs member, admin, currency, member-group, favourite, review and shipping-area data calls
 * against a test database rebuilt before every test. A helper adds a member and looks up its ID by
 * name. Tests that need rows the data classes cannot create insert them with TestDatabase.Seed and
 * then check how the data class reads or changes them.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using quasalin.Utility;
using Xunit;

public class MemberDataTests
{
	public MemberDataTests()
	{
		TestDatabase.Create();
	}


	static int Member(string name, string password, string groupId)
	{
		MemberDB db = new MemberDB();
		// The add call's result is not used; the new ID comes from a lookup by name afterwards.
		db.AddMemberPassEncrypted(name, password, name + "@x", true, groupId, "", DateTime.Now, "", "", "", "q", "a", true, DateTime.Now, name, DateTime.Now, 1, "nophoto.gif", "", 0, 0, 1);
		return db.GetMemberIDByName(name);
	}

	[Fact]
	public void LoginHashesThePasswordAndRefusesDeletedMembers()
	{
		MemberDB db = new MemberDB();
		// "ADMIN" logs in as seeded member 1, so the name match ignores case. A wrong password
		// returns 0.
		Assert.Equal(new[] { 1, 0 }, new[] { db.MemberLogin("ADMIN", "admin888"), db.MemberLogin("admin", "admin889") });

		int bob = Member("bob", "secret", "0");
		Assert.Equal(bob, db.MemberLogin("bob", "secret"));
		// UpdateMemberForUpi replaces the password, so the old one no longer logs in.
		db.UpdateMemberForUpi("bob", "newpass", "a", "q", "", "", "");
		Assert.Equal(new[] { 0, bob }, new[] { db.MemberLogin("bob", "secret"), db.MemberLogin("bob", "newpass") });
		// Status -1 blocks login even with the correct password.
		db.UpdateMemberStatus(bob, -1);
		Assert.Equal(0, db.MemberLogin("bob", "newpass"));
	}

	[Fact]
	public void SeedAdminHasThePowersAndMembersNone()
	{
		AdminDB db = new AdminDB();
		// GetAdminCount returns 1 for the seeded admin and 0 for an ordinary member.
		Assert.Equal(1, db.GetAdminCount(1));
		string power = db.GetAdminDetailsFromMemberID(1).Power;
		foreach (string page in new[] { "SystemConfig", "Currency", "Email", "IP", "Link", "Help", "HelpCategory" })
			Assert.True(power.IndexOf(page) >= 0, page);
		int bob = Member("bob", "secret", "0");
		Assert.Equal(0, db.GetAdminCount(bob));
		// A non-admin still gets a non-null Power string, just one without the page names.
		Assert.True(db.GetAdminDetailsFromMemberID(bob).Power.IndexOf("Currency") < 0);
	}

	[Fact]
	public void DefaultCurrencyKeepsPricesAndMovesWithSetDefault()
	{
		CurrencyDB db = new CurrencyDB();
		// The default currency ID comes back as a string, so it is parsed before the lookup.
		CurrencyDetails cny = db.GetCurrencyDetails(int.Parse(db.GetDefaultCurrencyCurrencyID()));
		// The seeded default is CNY with Rate 0.
		Assert.Equal(new object[] { "CNY", 0m, true, cny.Sign }, new object[] { cny.Code, cny.Rate, cny.IsDefault, db.GetDefaultCurrencySign() });

		int usd = db.AddCurrency("美元", "USD", "$", 0.5m, true);
		db.SetDefaultCurrency(usd);
		// SetDefaultCurrency moves the flag, so currency 1 loses IsDefault. The lower-case "usd"
		// finds the USD row by code.
		Assert.Equal(new object[] { usd.ToString(), usd, 2, false }, new object[] { db.GetDefaultCurrencyCurrencyID(), db.GetCurrencyIDByCode("usd"), db.GetCurrentyNum(), db.GetCurrencyDetails(1).IsDefault });
		Assert.Equal(0.5m, db.GetCurrencyDetails(usd).Rate);
	}

	[Fact]
	public void MemberGroupGivesItsDiscount()
	{
		// The group is inserted directly. Its Discount of 90 is read back as the string "90".
		TestDatabase.Seed("INSERT INTO MemberGroup (MemberGroupID, [Name], Discount) VALUES (2, 'VIP', 90)");
		MemberDetails vip = new MemberDB().GetMemberDetails(Member("vip", "pw", "2"));
		Assert.Equal("90", new MemberGroupDB().GetMemberGroupDetails(int.Parse(vip.GroupId)).Discount);
	}

	[Fact]
	public void FavouritesAddAndOutOfStockCleanUp()
	{
		// Product 1 has no storage and product 2 has 5.
		TestDatabase.Seed("INSERT INTO Product (ProductID, [Name], Storage) VALUES (1, 'sold out', 0), (2, 'in stock', 5)");
		FavoriteDB db = new FavoriteDB();
		db.AddFavorite(1, 1, DateTime.Now);
		db.AddFavorite(1, 2, DateTime.Now);
		Assert.Equal(new[] { 1, 0 }, new[] { db.GetCount(1, 1), db.GetCount(2, 1) });
		// Without arguments, DeleteFavorite removes the favourite for the out-of-stock product and
		// keeps the one that is in stock.
		db.DeleteFavorite();
		Assert.Equal(new[] { 0, 1 }, new[] { db.GetCount(1, 1), db.GetCount(1, 2) });
	}

	[Fact]
	public void ReviewUpdateShowsOnGuestBookAndBulkDelete()
	{
		// Reviews with ProductID 0 are guestbook entries; review 3 belongs to product 7.
		TestDatabase.Seed("INSERT INTO Review (ReviewID, ProductID, Email, Body) VALUES (1, 0, 'g@x', 'hi'), (2, 0, 'h@x', 'yo'), (3, 7, 'p@x', 'good')");
		ReviewDB db = new ReviewDB();
		// Sets body, reply and status 1 while keeping the stored email.
		db.UpdateReview(1, "hello", "thanks", 1);
		ReviewDetails review = db.GetReviewDetails(1);
		Assert.Equal(new object[] { 1, "g@x", 7 }, new object[] { review.Status, review.Email, db.GetProductIDByReviewID(3) });
		DataTable shown = new DataTable();
		shown.Load(db.GetDefaultReviews(5));
		Assert.Equal(new object[] { 1, "hello", "thanks" }, new[] { shown.Rows[0]["ReviewID"], shown.Rows[0]["Body"], shown.Rows[0]["Reply"] });
		// Only review 1 has status 1, so it is the single row in the default list.
		Assert.Single(shown.Rows);

		foreach (int id in new[] { 1, 2 })
			db.DeleteReview(id);
		// After reviews 1 and 2 are deleted the guestbook is empty, while the product review
		// remains.
		Assert.Empty(db.GetGuest().Rows);
		Assert.Single(db.GetProductReviewsTable().Rows);
	}

	[Fact]
	public void SubAreasInSortOrder()
	{
		// Area 1 has two children with Sort 2 and 1, so 广州 (ID 3) is expected before 深圳 (ID 2).
		// Area 4 is top-level and is not returned.
		TestDatabase.Seed("INSERT INTO ShippingArea (AreaID, [Name], ParentID, Sort) VALUES (1, '广东', 0, 1), (2, '深圳', 1, 2), (3, '广州', 1, 1), (4, '北京', 0, 2)");
		DataTable areas = new DataTable();
		areas.Load(new ShippingAreaDB().GetSubAreas(1));
		Assert.Equal(new object[] { 3, "广州", 2, "深圳" }, new[] { areas.Rows[0][0], areas.Rows[0][1], areas.Rows[1][0], areas.Rows[1][1] });
		Assert.Equal(2, areas.Rows.Count);
	}
}
