using System;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Favorite table: the products members keep.
	/// </summary>
	public class FavoriteDB
	{
		public int GetCount(int memberID, int productID)
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Favorite WHERE MemberID = ? AND ProductID = ?", memberID, productID));
		}

		public void AddFavorite(int memberID, int productID, DateTime addTime)
		{
			NonQuery("INSERT INTO Favorite (MemberID,ProductID,AddTime) VALUES (?,?,?)", memberID, productID, addTime);
		}

		/// <summary>
		/// Removes every favourite whose product is out of stock (Storage of zero or less), as
		/// ShoppingCartDB.RemoveItem() does for carts.
		/// </summary>
		public void DeleteFavorite()
		{
			NonQuery("DELETE FROM Favorite WHERE ProductID IN (SELECT ProductID FROM Product WHERE Storage <= 0)");
		}
	}
}
