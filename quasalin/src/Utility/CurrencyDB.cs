using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Currency table. One currency is the default (IsDefault); prices are shown
	/// in the chosen currency as price * Rate + price.
	/// </summary>
	public class CurrencyDB
	{
		/// <summary>
		/// The default currency's id as text, or "" when none is default.
		/// </summary>
		public string GetDefaultCurrencyCurrencyID()
		{
			return Convert.ToString(Scalar("SELECT TOP 1 CurrencyID FROM Currency WHERE IsDefault = 1 ORDER BY CurrencyID"));
		}

		public string GetDefaultCurrencySign()
		{
			return Convert.ToString(Scalar("SELECT TOP 1 Sign FROM Currency WHERE IsDefault = 1 ORDER BY CurrencyID"));
		}

		/// <summary>
		/// Fields stay unset (Rate 0) when no currency has this id.
		/// </summary>
		public CurrencyDetails GetCurrencyDetails(int currencyID)
		{
			OleDbDataReader myReader = Reader("SELECT Code,Sign,Rate,IsDefault FROM Currency WHERE CurrencyID = ?", currencyID);
			CurrencyDetails currencyDetails = new CurrencyDetails();
			if (myReader.Read())
			{
				currencyDetails.Code = myReader.GetString(0);
				currencyDetails.Sign = myReader.GetString(1);
				currencyDetails.Rate = Convert.ToDecimal(myReader.GetValue(2));
				currencyDetails.IsDefault = Convert.ToBoolean(myReader.GetValue(3));
			}
			myReader.Close();
			return currencyDetails;
		}

		/// <summary>
		/// Columns CurrencyID, Name, Code (ordinal 2), Sign, Rate, IsDefault. The caller closes the
		/// reader.
		/// </summary>
		public OleDbDataReader GetCurrencies()
		{
			return Reader("SELECT CurrencyID,[Name],Code,Sign,Rate,IsDefault FROM Currency ORDER BY CurrencyID");
		}

		/// <summary>
		/// 0 when no currency has this code.
		/// </summary>
		public int GetCurrencyIDByCode(string code)
		{
			return Convert.ToInt32(Scalar("SELECT CurrencyID FROM Currency WHERE Code = ?", code));
		}

		/// <summary>
		/// Returns the new currency's id (Max + 1). Making it the only default is SetDefaultCurrency's job.
		/// </summary>
		public int AddCurrency(string name, string code, string sign, decimal rate, bool isDefault)
		{
			string result = Convert.ToString(Scalar("SELECT Max(CurrencyID) + 1 FROM Currency"));
			int currencyID = int.Parse(result == "" ? "1" : result);
			NonQuery("INSERT INTO Currency (CurrencyID,[Name],Code,Sign,Rate,IsDefault) VALUES (?,?,?,?,?,?)", currencyID, name, code, sign, rate, isDefault);
			return currencyID;
		}

		/// <summary>
		/// Returns the number of rows changed.
		/// </summary>
		public int UpdateCurrency(int currencyID, string name, string code, string sign, decimal rate, bool isDefault)
		{
			return NonQuery("UPDATE Currency SET [Name] = ?,Code = ?,Sign = ?,Rate = ?,IsDefault = ? WHERE CurrencyID = ?", name, code, sign, rate, isDefault, currencyID);
		}

		/// <summary>
		/// Makes this currency the only default one.
		/// </summary>
		public void SetDefaultCurrency(int currencyID)
		{
			NonQuery("UPDATE Currency SET IsDefault = 0");
			NonQuery("UPDATE Currency SET IsDefault = 1 WHERE CurrencyID = ?", currencyID);
		}

		public int GetCurrentyNum()
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Currency"));
		}

		public void DeleteCurrency(int currencyID)
		{
			NonQuery("DELETE FROM Currency WHERE CurrencyID = ?", currencyID);
		}
	}
}
