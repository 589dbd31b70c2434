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
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT TOP " + top + " * FROM Review WHERE ProductID = 0 AND Status = 1 ORDER BY ReviewID DESC", myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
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
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT Status,Email FROM Review WHERE ReviewID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", reviewID);
			myConnection.Open();
			OleDbDataReader myReader = myCommand.ExecuteReader();
			ReviewDetails reviewDetails = new ReviewDetails();
			if (myReader.Read())
			{
				reviewDetails.Status = myReader.GetInt32(0);
				reviewDetails.Email = myReader.GetString(1);
			}
			myReader.Close();
			myConnection.Close();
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
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT ProductID FROM Review WHERE ReviewID = ?", myConnection);
			myCommand.Parameters.AddWithValue("?", reviewID);
			myConnection.Open();
			int productID = Convert.ToInt32(myCommand.ExecuteScalar());
			myConnection.Close();
			return productID;
		}

		public void DeleteReview(int reviewID)
		{
			NonQuery("DELETE FROM Review WHERE ReviewID = ?", reviewID);
		}
	}
}
