using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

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
			return Reader("SELECT TemplateID,[Name],Folder FROM Template ORDER BY TemplateID");
		}
	}
}
