using System;
using System.Data.OleDb;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Favorite table: the products members keep.
	/// </summary>
	public class FavoriteDB
	{
		public int GetCount(int memberID, int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(*) FROM Favorite WHERE MemberID = ? AND ProductID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", memberID);
			myCommand.Parameters.AddWithValue("?", productID);
			myConnection.Open();
			int count = Convert.ToInt32(myCommand.ExecuteScalar());
			myConnection.Close();
			return count;
		}

		public void AddFavorite(int memberID, int productID, DateTime addTime)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("INSERT INTO Favorite (MemberID,ProductID,AddTime) VALUES (?,?,?)", myConnection);
			myCommand.Parameters.AddWithValue("?", memberID);
			myCommand.Parameters.AddWithValue("?", productID);
			myCommand.Parameters.AddWithValue("?", addTime);
			myConnection.Open();
			try
			{
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				myConnection.Close();
			}
		}

		/// <summary>
		/// Removes every favourite whose product is out of stock (Storage of zero or less), as
		/// ShoppingCartDB.RemoveItem() does for carts.
		/// </summary>
		public void DeleteFavorite()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Favorite WHERE ProductID IN (SELECT ProductID FROM Product WHERE Storage <= 0)", myConnection);
			myConnection.Open();
			try
			{
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				myConnection.Close();
			}
		}
	}
}
