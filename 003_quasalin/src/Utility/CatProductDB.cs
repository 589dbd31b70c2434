using System;
using System.Data.OleDb;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the CatProduct table, which links products to categories.
	/// </summary>
	public class CatProductDB
	{
		public void AddCatProduct(int categoryID, int productID, int status, DateTime addTime)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("INSERT INTO CatProduct (CategoryID,ProductID,Status,AddTime) VALUES (?,?,?,?)", myConnection);
			myCommand.Parameters.AddWithValue("?", categoryID);
			myCommand.Parameters.AddWithValue("?", productID);
			myCommand.Parameters.AddWithValue("?", status);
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
		/// Removes the product from all its categories.
		/// </summary>
		public void DeleteCatProduct(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM CatProduct WHERE ProductID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", productID);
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

		public bool IsCatProductExist(int categoryID, int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(*) FROM CatProduct WHERE CategoryID = ? AND ProductID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", categoryID);
			myCommand.Parameters.AddWithValue("?", productID);
			myConnection.Open();
			int count = Convert.ToInt32(myCommand.ExecuteScalar());
			myConnection.Close();
			return count > 0;
		}

		/// <summary>
		/// The category the product was linked to first, or 0 when it has none.
		/// </summary>
		public int GetFirstProductCategoryID(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT TOP 1 CategoryID FROM CatProduct WHERE ProductID = ? ORDER BY CatProductID", myConnection);
			myCommand.Parameters.AddWithValue("?", productID);
			myConnection.Open();
			object result = myCommand.ExecuteScalar();
			myConnection.Close();
			return (result == null || result == DBNull.Value) ? 0 : Convert.ToInt32(result);
		}
	}
}
