using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Email table: the mail templates, whose EmailID is the template's type
	/// (1 registration, 2 forgotten password, 3 order, 4 stock alert, 5 guest-book reply).
	/// </summary>
	public class EmailDB
	{
		/// <summary>
		/// Centent stays null when there is no such template.
		/// </summary>
		public EmailDetails GetEmailDetails(int emailID)
		{
			OleDbDataReader myReader = Reader("SELECT Content FROM Email WHERE EmailID = ?", emailID);
			EmailDetails details = new EmailDetails();
			if (myReader.Read())
				details.Centent = myReader.GetString(0);
			myReader.Close();
			return details;
		}

		/// <summary>
		/// 1 when the template is stored, otherwise 0.
		/// </summary>
		public int GetEmailIDCount(int emailID)
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Email WHERE EmailID = ?", emailID));
		}

		public void AddEmail(int emailID, string content)
		{
			NonQuery("INSERT INTO Email (EmailID,Content) VALUES (?,?)", emailID, content);
		}

		public void UpdateEmail(int emailID, string content)
		{
			NonQuery("UPDATE Email SET Content = ? WHERE EmailID = ?", content, emailID);
		}
	}
}
