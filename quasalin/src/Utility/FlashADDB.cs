using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the FlashAD table: the images of the home page's slideshow, each with its
	/// link, shown in Sort order.
	/// </summary>
	public class FlashADDB
	{
		/// <summary>
		/// Every image in Sort order, in Tables[0]: 0 FlashID, 1 FlashImg, 2 FlashLink, 3 Sort.
		/// </summary>
		public DataSet SearchFlashADs()
		{
			return DataSet("SELECT FlashID,FlashImg,FlashLink,Sort FROM FlashAD ORDER BY Sort,FlashID");
		}

		/// <summary>
		/// The admin grid's list, the one the slideshow shows.
		/// </summary>
		public DataSet GetFlashADss()
		{
			return SearchFlashADs();
		}

		/// <summary>
		/// Fields stay unset when no image has this id.
		/// </summary>
		public FlashADDetails GetFlashADDetails(int flashID)
		{
			OleDbDataReader myReader = Reader("SELECT FlashImg,FlashLink FROM FlashAD WHERE FlashID = ?", flashID);
			FlashADDetails details = new FlashADDetails();
			if (myReader.Read())
			{
				details.FlashImg = myReader.GetString(0);
				details.FlashLink = myReader.GetString(1);
			}
			myReader.Close();
			return details;
		}

		/// <summary>
		/// A new image takes Sort 0, the table's default, until the admin sorts it.
		/// </summary>
		public void AddFlashAD(string flashImg, string flashLink)
		{
			NonQuery("INSERT INTO FlashAD (FlashImg,FlashLink) VALUES (?,?)", flashImg, flashLink);
		}

		public void UpdateFlashAD(int flashID, string flashImg, string flashLink)
		{
			NonQuery("UPDATE FlashAD SET FlashImg = ?,FlashLink = ? WHERE FlashID = ?", flashImg, flashLink, flashID);
		}

		public void UpdateSort(int flashID, int sort)
		{
			NonQuery("UPDATE FlashAD SET Sort = ? WHERE FlashID = ?", sort, flashID);
		}

		public void DeleteFlashAD(int flashID)
		{
			NonQuery("DELETE FROM FlashAD WHERE FlashID = ?", flashID);
		}
	}
}
