using System;
using System.Data;
using System.Data.OleDb;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the Template table: the skins under Template/{Folder}.
	/// </summary>
	public class TemplateDB
	{
		/// <summary>
		/// Columns TemplateID, Name, Folder. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetTemplates()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT TemplateID,[Name],Folder FROM Template ORDER BY TemplateID", myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
	}
}
