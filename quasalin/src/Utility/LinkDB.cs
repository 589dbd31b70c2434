using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Link table (friend links). A link's type is "pass" once it is approved;
	/// any other type names the links that wait for approval.
	/// </summary>
	public class LinkDB
	{
		/// <summary>
		/// The links of the type in Sort order, the first ones only with top ("TOP n"). LinkName
		/// repeats Name, as Modules/Link reads the one or the other.
		/// </summary>
		private static OleDbDataReader Links(string top, string condition, params object[] values)
		{
			return Reader("SELECT " + top + " *,[Name] AS LinkName FROM Link WHERE Passed = ?" + condition + " ORDER BY Sort", values);
		}

		/// <summary>
		/// The links of the type. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetLinks(string type)
		{
			return Links("", "", type == "pass");
		}

		/// <summary>
		/// The links of the type shown on the home page (home 1) or not (home 0).
		/// </summary>
		public OleDbDataReader GetLinks(string type, int home)
		{
			return Links("", " AND Home = ?", type == "pass", home);
		}

		/// <summary>
		/// The first top (a number) of those.
		/// </summary>
		public OleDbDataReader GetLinks(string type, int home, string top)
		{
			return Links("TOP " + int.Parse(top), " AND Home = ?", type == "pass", home);
		}

		/// <summary>
		/// The smallest ("asc") or largest ("desc") Sort among the links of the type.
		/// </summary>
		public int GetSort(string type, string order)
		{
			OleDbDataReader myReader = Reader("SELECT TOP 1 Sort FROM Link WHERE Passed = ? ORDER BY Sort " + order, type == "pass");
			myReader.Read();
			int sort = myReader.GetInt32(0);
			myReader.Close();
			return sort;
		}

		/// <summary>
		/// Fields stay unset when no link has this id.
		/// </summary>
		public LinkDetails GetLinkDetails(int linkID)
		{
			OleDbDataReader myReader = Reader("SELECT [Name],Url,Remark,Logo,Home,Passed,AddTime,Sort FROM Link WHERE LinkID = ?", linkID);
			LinkDetails details = new LinkDetails();
			if (myReader.Read())
			{
				details.Name = myReader.GetString(0);
				details.Url = myReader.GetString(1);
				details.Remark = myReader.GetString(2);
				details.Logo = myReader.GetString(3);
				details.Home = Convert.ToBoolean(myReader.GetValue(4));
				details.Passed = Convert.ToBoolean(myReader.GetValue(5));
				details.AddTime = myReader.GetDateTime(6);
				details.Sort = myReader.GetInt32(7);
			}
			myReader.Close();
			return details;
		}

		/// <summary>
		/// Returns the new id, Max(LinkID) + 1; Sort is set to it, so a new link sorts last.
		/// </summary>
		public int AddLink(string name, string url, string remark, string logo, DateTime addTime, bool home, bool passed)
		{
			OleDbDataReader myReader = Reader("SELECT Max(LinkID) FROM Link");
			myReader.Read();
			int linkID = (myReader.IsDBNull(0) ? 0 : myReader.GetInt32(0)) + 1;
			myReader.Close();
			NonQuery("INSERT INTO Link (LinkID,[Name],Url,Remark,Logo,AddTime,Sort,Home,Passed) VALUES (?,?,?,?,?,?,?,?,?)", linkID, name, url, remark, logo, addTime, linkID, home, passed);
			return linkID;
		}

		/// <summary>
		/// Returns the number of links changed.
		/// </summary>
		public int UpdateLink(int linkID, string name, string url, string remark, string logo, DateTime addTime, int sort, bool home, bool passed)
		{
			return NonQuery("UPDATE Link SET [Name] = ?,Url = ?,Remark = ?,Logo = ?,AddTime = ?,Sort = ?,Home = ?,Passed = ? WHERE LinkID = ?", name, url, remark, logo, addTime, sort, home, passed, linkID);
		}

		public void DeleteLink(int linkID)
		{
			NonQuery("DELETE FROM Link WHERE LinkID = ?", linkID);
		}
	}
}
