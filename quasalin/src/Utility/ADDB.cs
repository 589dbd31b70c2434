using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the AD table. Type is the place an advert shows in (2 the left column, 8 the
	/// online-service code); IsOpen is off for an advert that is closed.
	/// </summary>
	public class ADDB
	{
		/// <summary>
		/// Fields stay unset (IsOpen false) when no advert has this id.
		/// </summary>
		public ADDetails GetADDetails(int adID)
		{
			OleDbDataReader myReader = Reader("SELECT IsOpen,Content FROM AD WHERE ADID = ?", adID);
			ADDetails details = new ADDetails();
			if (myReader.Read())
			{
				details.IsOpen = Convert.ToBoolean(myReader.GetValue(0));
				details.Content = myReader.GetString(1);
			}
			myReader.Close();
			return details;
		}

		/// <summary>
		/// The adverts of the type in Sort order, ADID first. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetADs(int type)
		{
			return Reader("SELECT * FROM AD WHERE Type = ? ORDER BY Sort,ADID", type);
		}

		public OleDbDataReader GetADs(int type, bool isOpen)
		{
			return Reader("SELECT * FROM AD WHERE Type = ? AND IsOpen = ? ORDER BY Sort,ADID", type, isOpen);
		}
	}
}
