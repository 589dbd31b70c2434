using System;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Member table. Passwords are stored as WebUtils.EncryptionString(password, 32)
	/// gives them: the methods here take the password in clear and hash it themselves.
	/// </summary>
	public class MemberDB
	{
		private static string Encrypt(string password)
		{
			return WebUtils.EncryptionString(password, 32);
		}

		/// <summary>
		/// The member's id, or 0 when the name and password do not match or the member was
		/// deleted (Status -1).
		/// </summary>
		public int MemberLogin(string name, string password)
		{
			return Convert.ToInt32(Scalar("SELECT MemberID FROM Member WHERE [Name] = ? AND Password = ? AND Status > -1", name, Encrypt(password)));
		}

		/// <summary>
		/// Fields stay unset when no member has this id.
		/// </summary>
		public MemberDetails GetMemberDetails(int memberID)
		{
			OleDbDataReader myReader = Reader("SELECT MemberID,[Name],GroupId,ICQ,MSN,QQ FROM Member WHERE MemberID = ?", memberID);
			MemberDetails memberDetails = new MemberDetails();
			if (myReader.Read())
			{
				memberDetails.MemberID = myReader.GetInt32(0);
				memberDetails.Name = myReader.GetString(1);
				memberDetails.GroupId = myReader.GetValue(2).ToString();
				memberDetails.ICQ = myReader.GetString(3);
				memberDetails.MSN = myReader.GetString(4);
				memberDetails.QQ = myReader.GetString(5);
			}
			myReader.Close();
			return memberDetails;
		}

		/// <summary>
		/// 0 when no member has this name.
		/// </summary>
		public int GetMemberIDByName(string name)
		{
			return Convert.ToInt32(Scalar("SELECT MemberID FROM Member WHERE [Name] = ?", name));
		}

		public bool MemberNameExist(string name)
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Member WHERE [Name] = ?", name)) > 0;
		}

		public string GetMemberNameByMemberID(int memberID)
		{
			return Convert.ToString(Scalar("SELECT [Name] FROM Member WHERE MemberID = ?", memberID));
		}

		/// <summary>
		/// Adds a member (the forum passport's new user); the password is stored encrypted. The
		/// arguments follow the Member columns after MemberID.
		/// </summary>
		public void AddMemberPassEncrypted(string name, string password, string email, bool isActive, string groupId, string trueName, DateTime regTime, string icq, string msn, string qq, string question, string answer, bool sex, DateTime lastLoginTime, string nickName, DateTime lastVisit, int loginTimes, string photo, string introduction, int score, int money, int status)
		{
			NonQuery("INSERT INTO Member ([Name],Password,Email,IsActive,GroupId,TrueName,RegTime,ICQ,MSN,QQ,Question,Answer,Sex,LastLoginTime,NickName,LastVisit,LoginTimes,Photo,Introduction,Score,Money,Status) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
				name, Encrypt(password), email, isActive, groupId, trueName, regTime, icq, msn, qq, question, answer, sex, lastLoginTime, nickName, lastVisit, loginTimes, photo, introduction, score, money, status);
		}

		/// <summary>
		/// Sets a new password (stored encrypted), question, answer and contacts for the member of
		/// this name.
		/// </summary>
		public void UpdateMemberForUpi(string name, string password, string answer, string question, string icq, string msn, string qq)
		{
			NonQuery("UPDATE Member SET Password = ?,Answer = ?,Question = ?,ICQ = ?,MSN = ?,QQ = ? WHERE [Name] = ?", Encrypt(password), answer, question, icq, msn, qq, name);
		}

		public void UpdateMember(int memberID, string answer, string question, string icq, string msn, string qq, string email)
		{
			NonQuery("UPDATE Member SET Answer = ?,Question = ?,ICQ = ?,MSN = ?,QQ = ?,Email = ? WHERE MemberID = ?", answer, question, icq, msn, qq, email, memberID);
		}

		/// <summary>
		/// Status -1 marks a deleted member, who can no longer log in.
		/// </summary>
		public void UpdateMemberStatus(int memberID, int status)
		{
			NonQuery("UPDATE Member SET Status = ? WHERE MemberID = ?", status, memberID);
		}
	}
}
