using System;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the ProductField table: the custom fields that Category.CustomField lists by ID.
	/// FieldType 0 is an attribute with a value, 1 is a choice with options.
	/// </summary>
	public class ProductFieldDB
	{
		/// <summary>
		/// Returns "" when the field does not exist.
		/// </summary>
		public string GetProductFieldName(int fieldID)
		{
			object result = Scalar("SELECT FieldName FROM ProductField WHERE ProductFieldID = ?", fieldID);
			return result == null ? "" : result.ToString();
		}

		public bool IsProductFieldExist(int fieldID, int fieldType)
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM ProductField WHERE ProductFieldID = ? AND FieldType = ?", fieldID, fieldType)) > 0;
		}

		/// <summary>
		/// When no row matches, the returned details are left unset.
		/// </summary>
		public ProductFieldDetails GetProductFieldDetails(int fieldID, int fieldType)
		{
			ProductFieldDetails details = new ProductFieldDetails();
			OleDbDataReader myReader = Reader("SELECT ProductFieldID,FieldName,FieldValues FROM ProductField WHERE ProductFieldID = ? AND FieldType = ?", fieldID, fieldType);
			if(myReader.Read())
			{
				details.ProductFieldID = myReader.GetInt32(0);
				details.FieldName = myReader.GetValue(1).ToString();
				details.FieldValues = myReader.GetValue(2).ToString();
			}
			myReader.Close();
			return details;
		}

		/// <summary>
		/// The comma-separated allowed values, or "" when the field does not exist.
		/// </summary>
		public string GetProductFieldValues(int fieldID)
		{
			object result = Scalar("SELECT FieldValues FROM ProductField WHERE ProductFieldID = ?", fieldID);
			return result == null ? "" : result.ToString();
		}
	}
}
