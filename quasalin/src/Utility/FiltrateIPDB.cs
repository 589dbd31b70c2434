using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the FiltrateIP table: the IP addresses the shop blocks.
	/// </summary>
	public class FiltrateIPDB
	{
		/// <summary>
		/// Every blocked IP, newest first. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetFiltrateGarvaRen()
		{
			return Reader("SELECT * FROM FiltrateIP ORDER BY FiltrateIPID DESC");
		}

		public void AddFiltrateIP(string ip)
		{
			NonQuery("INSERT INTO FiltrateIP (IP) VALUES (?)", ip);
		}

		public void DeleteFiltrateIP(int id)
		{
			NonQuery("DELETE FROM FiltrateIP WHERE FiltrateIPID = ?", id);
		}
	}
}
