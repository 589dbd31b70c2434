using System;
using System.Configuration;

namespace quasalin.Utility
{
	/// <summary>
	/// Connection strings from web.config's appSettings: DbType "access" opens the file MDBpath,
	/// otherwise SQLConnString (SERVER=...;DATABASE=...) names the database.
	/// </summary>
	public class ConnectionString
	{
		public static string GetConnectionString()
		{
			if (ConfigurationSettings.AppSettings["DbType"].Trim().ToLower() == "access")
				return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + ConfigurationSettings.AppSettings["MDBpath"];
			return "Provider=SQLOLEDB;" + GetSQLConnectionString();
		}

		public static string GetSQLConnectionString()
		{
			return ConfigurationSettings.AppSettings["SQLConnString"];
		}

		/// <summary>
		/// The database that holds the joyocat table: no setting names another, so it is the shop's own.
		/// </summary>
		public static string GetConnectionString2()
		{
			return GetConnectionString();
		}
	}
}
