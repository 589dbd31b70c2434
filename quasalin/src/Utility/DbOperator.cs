using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace quasalin.Utility
{
	/// <summary>
	/// Database maintenance for Admin/SystemBackup.aspx.
	/// </summary>
	public class DbOperator
	{
		/// <summary>
		/// Restores the database named by DbName from the backup file at path. Returns false when
		/// the restore fails.
		/// </summary>
		public bool DbRestore(string path)
		{
			SqlConnection myConnection = new SqlConnection(ConnectionString.GetSQLConnectionString());
			SqlCommand myCommand = new SqlCommand("RESTORE DATABASE @dbname FROM DISK = @path WITH REPLACE", myConnection);
			myCommand.Parameters.Add(new SqlParameter("@dbname", SqlDbType.NVarChar, 255));
			myCommand.Parameters["@dbname"].Value = ConfigurationSettings.AppSettings["DbName"];
			myCommand.Parameters.Add(new SqlParameter("@path", SqlDbType.NVarChar, 255));
			myCommand.Parameters["@path"].Value = path;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				myConnection.Close();
			}
		}
	}
}
