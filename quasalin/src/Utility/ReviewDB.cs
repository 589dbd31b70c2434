using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Review table: product reviews and, with ProductID 0, guest-book
	/// entries. Status 1 marks an approved entry.
	/// </summary>
	public class ReviewDB
	{
		/// <summary>
		/// The newest top approved guest-book entries. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetDefaultReviews(int top)
		{
			return Reader("SELECT TOP " + top + " * FROM Review WHERE ProductID = 0 AND Status = 1 ORDER BY ReviewID DESC");
		}

		/// <summary>
		/// Every product review, newest first.
		/// </summary>
		public DataTable GetProductReviewsTable()
		{
			return Table("SELECT * FROM Review WHERE ProductID <> 0 ORDER BY ReviewID DESC");
		}

		/// <summary>
		/// Every guest-book entry, newest first.
		/// </summary>
		public DataTable GetGuest()
		{
			return Table("SELECT * FROM Review WHERE ProductID = 0 ORDER BY ReviewID DESC");
		}

		/// <summary>
		/// Fields stay unset when no entry has this id.
		/// </summary>
		public ReviewDetails GetReviewDetails(int reviewID)
		{
			OleDbDataReader myReader = Reader("SELECT Status,Email FROM Review WHERE ReviewID = ?", reviewID);
			ReviewDetails reviewDetails = new ReviewDetails();
			if (myReader.Read())
			{
				reviewDetails.Status = myReader.GetInt32(0);
				reviewDetails.Email = myReader.GetString(1);
			}
			myReader.Close();
			return reviewDetails;
		}

		public void UpdateReview(int reviewID, string body, string reply, int status)
		{
			NonQuery("UPDATE Review SET Body = ?,Reply = ?,Status = ? WHERE ReviewID = ?", body, reply, status, reviewID);
		}

		/// <summary>
		/// 0 for a guest-book entry (or no entry).
		/// </summary>
		public int GetProductIDByReviewID(int reviewID)
		{
			return Convert.ToInt32(Scalar("SELECT ProductID FROM Review WHERE ReviewID = ?", reviewID));
		}

		public void DeleteReview(int reviewID)
		{
			NonQuery("DELETE FROM Review WHERE ReviewID = ?", reviewID);
		}
	}
}
