using System;
using System.Data.OleDb;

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
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT FieldName FROM ProductField WHERE ProductFieldID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", fieldID);
			myConnection.Open();
			object result = myCommand.ExecuteScalar();
			myConnection.Close();
			return result == null ? "" : result.ToString();
		}

		public bool IsProductFieldExist(int fieldID, int fieldType)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(*) FROM ProductField WHERE ProductFieldID = ? AND FieldType = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", fieldID);
			myCommand.Parameters.AddWithValue("?", fieldType);
			myConnection.Open();
			int count = Convert.ToInt32(myCommand.ExecuteScalar());
			myConnection.Close();
			return count > 0;
		}

		/// <summary>
		/// When no row matches, the returned details are left unset.
		/// </summary>
		public ProductFieldDetails GetProductFieldDetails(int fieldID, int fieldType)
		{
			ProductFieldDetails details = new ProductFieldDetails();
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT ProductFieldID,FieldName,FieldValues FROM ProductField WHERE ProductFieldID = ? AND FieldType = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", fieldID);
			myCommand.Parameters.AddWithValue("?", fieldType);
			myConnection.Open();
			OleDbDataReader myReader = myCommand.ExecuteReader();
			if(myReader.Read())
			{
				details.ProductFieldID = myReader.GetInt32(0);
				details.FieldName = myReader.GetValue(1).ToString();
				details.FieldValues = myReader.GetValue(2).ToString();
			}
			myReader.Close();
			myConnection.Close();
			return details;
		}

		/// <summary>
		/// The comma-separated allowed values, or "" when the field does not exist.
		/// </summary>
		public string GetProductFieldValues(int fieldID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT FieldValues FROM ProductField WHERE ProductFieldID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", fieldID);
			myConnection.Open();
			object result = myCommand.ExecuteScalar();
			myConnection.Close();
			return result == null ? "" : result.ToString();
		}
	}
}
