using System;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the CatProduct table, which links products to categories.
	/// </summary>
	public class CatProductDB
	{
		public void AddCatProduct(int categoryID, int productID, int status, DateTime addTime)
		{
			NonQuery("INSERT INTO CatProduct (CategoryID,ProductID,Status,AddTime) VALUES (?,?,?,?)", categoryID, productID, status, addTime);
		}

		/// <summary>
		/// Removes the product from all its categories.
		/// </summary>
		public void DeleteCatProduct(int productID)
		{
			NonQuery("DELETE FROM CatProduct WHERE ProductID = ?", productID);
		}

		public bool IsCatProductExist(int categoryID, int productID)
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CatProduct WHERE CategoryID = ? AND ProductID = ?", categoryID, productID)) > 0;
		}

		/// <summary>
		/// The category the product was linked to first, or 0 when it has none.
		/// </summary>
		public int GetFirstProductCategoryID(int productID)
		{
			object result = Scalar("SELECT TOP 1 CategoryID FROM CatProduct WHERE ProductID = ? ORDER BY CatProductID", productID);
			return (result == null || result == DBNull.Value) ? 0 : Convert.ToInt32(result);
		}
	}
}
