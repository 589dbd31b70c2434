using System;
using System.Configuration;
using System.Data.OleDb;
using System.IO;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Data access for the single Config row (ConfigID = 1).
	/// </summary>
	public class ConfigDB
	{
		/// <summary>
		/// The most products an unlicensed (free) shop may hold.
		/// </summary>
		private const int FreeProductNum = 50;

		public ConfigDetails GetSystemConfig()
		{
			return GetConfigDetails(1);
		}

		/// <summary>
		/// Returns an empty ConfigDetails when no row matches. Columns are read by ordinal and must
		/// match the SELECT list.
		/// </summary>
		public ConfigDetails GetConfigDetails(int configID)
		{
			OleDbDataReader myReader = Reader("SELECT SiteName,SiteUrl,CompanyName,Linkman,Phone,Mobile,Email,Postalcode,Address,SiteLogo,SiteTitle,MetaDescription,MetaKeywords,Copyright,SmtpServer,SmtpAccount,SmtpPassword,SmtpMailbox,SmtpPort,SmtpValidate,MarkUnit,ShopStop,ShopStopWords,UseCache,CacheTime,LinkAllowApply,LinkLogoWidth,LinkLogoHeight,ProductPageSize,BulletinSizeInIndex,NewProductSizeInIndex,HotProductSizeInIndex,CommendProductSizeInIndex,DiscountProductSizeInIndex,Language,TemplateFolder,DefaultHeadAD,StorageAlert,Settings,html,SCode,PhoneMessage,uKeyEnabled,WatermarkText,MemberShowPrice,ShowSort,UKeyCode,Path,AliPayOpen,AliPayButtonImage FROM Config WHERE ConfigID = ?", configID);
			ConfigDetails myConfigDetails = new ConfigDetails();
			if(myReader.Read())
			{
				myConfigDetails.SiteName = myReader.GetString(0);
				myConfigDetails.SiteUrl = myReader.GetString(1);
				myConfigDetails.CompanyName = myReader.GetString(2);
				myConfigDetails.Linkman = myReader.GetString(3);
				myConfigDetails.Phone = myReader.GetString(4);
				myConfigDetails.Mobile = myReader.GetString(5);
				myConfigDetails.Email = myReader.GetString(6);
				myConfigDetails.Postalcode = myReader.GetString(7);
				myConfigDetails.Address = myReader.GetString(8);
				myConfigDetails.SiteLogo = myReader.GetString(9);
				myConfigDetails.SiteTitle = myReader.GetString(10);
				myConfigDetails.MetaDescription = myReader.GetString(11);
				myConfigDetails.MetaKeywords = myReader.GetString(12);
				myConfigDetails.Copyright = myReader.GetString(13);
				myConfigDetails.SmtpServer = myReader.GetString(14);
				myConfigDetails.SmtpAccount = myReader.GetString(15);
				myConfigDetails.SmtpPassword = myReader.GetString(16);
				myConfigDetails.SmtpMailbox = myReader.GetString(17);
				myConfigDetails.SmtpPort = myReader.GetString(18);
				myConfigDetails.SmtpValidate = Convert.ToBoolean(myReader.GetValue(19));
				myConfigDetails.MarkUnit = myReader.GetInt32(20);
				myConfigDetails.ShopStop = Convert.ToBoolean(myReader.GetValue(21));
				myConfigDetails.ShopStopWords = myReader.GetString(22);
				myConfigDetails.UseCache = Convert.ToBoolean(myReader.GetValue(23));
				myConfigDetails.CacheTime = myReader.GetInt32(24);
				myConfigDetails.LinkAllowApply = Convert.ToBoolean(myReader.GetValue(25));
				myConfigDetails.LinkLogoWidth = myReader.GetInt32(26);
				myConfigDetails.LinkLogoHeight = myReader.GetInt32(27);
				myConfigDetails.ProductPageSize = myReader.GetInt32(28);
				myConfigDetails.BulletinSizeInIndex = myReader.GetInt32(29);
				myConfigDetails.NewProductSizeInIndex = myReader.GetInt32(30);
				myConfigDetails.HotProductSizeInIndex = myReader.GetInt32(31);
				myConfigDetails.CommendProductSizeInIndex = myReader.GetInt32(32);
				myConfigDetails.DiscountProductSizeInIndex = myReader.GetInt32(33);
				myConfigDetails.Language = myReader.GetString(34);
				myConfigDetails.TemplateFolder = myReader.GetString(35);
				myConfigDetails.DefaultHeadAD = myReader.GetString(36);
				myConfigDetails.StorageAlert = myReader.GetInt32(37);
				myConfigDetails.Settings = myReader.GetString(38);
				myConfigDetails.html = myReader.GetString(39);
				myConfigDetails.SCode = myReader.GetString(40);
				myConfigDetails.PhoneMessage = myReader.GetString(41);
				myConfigDetails.uKeyEnabled = Convert.ToBoolean(myReader.GetValue(42));
				myConfigDetails.WatermarkText = myReader.GetString(43);
				myConfigDetails.MemberShowPrice = Convert.ToBoolean(myReader.GetValue(44));
				myConfigDetails.ShowSort = myReader.GetString(45);
				myConfigDetails.UKeyCode = myReader.GetString(46);
				myConfigDetails.Path = myReader.GetString(47);
				myConfigDetails.AliPayOpen = Convert.ToBoolean(myReader.GetValue(48));
				myConfigDetails.AliPayButtonImage = myReader.GetString(49);
			}
			myReader.Close();
			return myConfigDetails;
		}

		public string GetDefaultLanguage()
		{
			return GetSystemConfig().Language;
		}

		public bool GetMemberShowPrice()
		{
			return GetSystemConfig().MemberShowPrice;
		}

		/// <summary>
		/// Returns the number of rows changed, or -1 when the update fails. The unnamed arguments
		/// arg22, arg23, arg32 and arg33 have no column and are ignored.
		/// </summary>
		public int UpdateConfig(int configID, string siteName, string siteUrl, string companyName, string linkman, string phone, string mobile, string email, string postalcode, string address, string siteLogo, string siteTitle, string metaDescription, string metaKeywords, string copyright, string smtpServer, string smtpAccount, string smtpPassword, string smtpMailbox, string smtpPort, bool smtpValidate, string arg22, string arg23, int markUnit, bool shopStop, string shopStopWords, bool useCache, int cacheTime, bool linkAllowApply, int linkLogoWidth, int linkLogoHeight, string arg32, int arg33, int productPageSize, int bulletinSizeInIndex, int newProductSizeInIndex, int hotProductSizeInIndex, int commendProductSizeInIndex, int discountProductSizeInIndex, string language, string templateFolder, string defaultHeadAD, int storageAlert, string settings, string html, string sCode, string phoneMessage, bool uKeyEnabled, string watermarkText, bool memberShowPrice, string showSort)
		{
			// The ? placeholders are positional: the values must follow the SET list. Null becomes an
			// empty string, because the text columns are NOT NULL.
			object[] values = { siteName, siteUrl, companyName, linkman, phone, mobile, email, postalcode, address, siteLogo, siteTitle, metaDescription, metaKeywords, copyright, smtpServer, smtpAccount, smtpPassword, smtpMailbox, smtpPort, smtpValidate ? 1 : 0, markUnit, shopStop ? 1 : 0, shopStopWords, useCache ? 1 : 0, cacheTime, linkAllowApply ? 1 : 0, linkLogoWidth, linkLogoHeight, productPageSize, bulletinSizeInIndex, newProductSizeInIndex, hotProductSizeInIndex, commendProductSizeInIndex, discountProductSizeInIndex, language, templateFolder, defaultHeadAD, storageAlert, settings, html, sCode, phoneMessage, uKeyEnabled ? 1 : 0, watermarkText, memberShowPrice ? 1 : 0, showSort, configID };
			try
			{
				return NonQuery("UPDATE Config SET SiteName = ?,SiteUrl = ?,CompanyName = ?,Linkman = ?,Phone = ?,Mobile = ?,Email = ?,Postalcode = ?,Address = ?,SiteLogo = ?,SiteTitle = ?,MetaDescription = ?,MetaKeywords = ?,Copyright = ?,SmtpServer = ?,SmtpAccount = ?,SmtpPassword = ?,SmtpMailbox = ?,SmtpPort = ?,SmtpValidate = ?,MarkUnit = ?,ShopStop = ?,ShopStopWords = ?,UseCache = ?,CacheTime = ?,LinkAllowApply = ?,LinkLogoWidth = ?,LinkLogoHeight = ?,ProductPageSize = ?,BulletinSizeInIndex = ?,NewProductSizeInIndex = ?,HotProductSizeInIndex = ?,CommendProductSizeInIndex = ?,DiscountProductSizeInIndex = ?,Language = ?,TemplateFolder = ?,DefaultHeadAD = ?,StorageAlert = ?,Settings = ?,html = ?,SCode = ?,PhoneMessage = ?,uKeyEnabled = ?,WatermarkText = ?,MemberShowPrice = ?,ShowSort = ? WHERE ConfigID = ?", Array.ConvertAll(values, value => value ?? ""));
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Pads Settings with '|' to at least five parts, so callers can index parts 0 to 4.
		/// </summary>
		public void UpdateSettings()
		{
			string settings = GetSystemConfig().Settings;
			if(settings == null)
				settings = "";
			int parts = settings.Split('|').Length;
			if(parts >= 5)
				return;
			for(int i = parts; i < 5; i++)
				settings += "|";
			UpdateColumn("Settings", settings);
		}

		/// <summary>
		/// The copyright kept in Settings part 1; "" when there is none.
		/// </summary>
		public string GetCopyRight()
		{
			return GetSettingsPart(1);
		}

		/// <summary>
		/// The licence text kept in Settings part 2; "" for a shop without a licence.
		/// </summary>
		public string GetLicense()
		{
			return GetSettingsPart(2);
		}

		/// <summary>
		/// No licence can be verified here: there is no key check and no licence server. So every
		/// shop is unlicensed and may hold at most FreeProductNum products. The url is not used.
		/// </summary>
		public LicxDetails ValidateLicense(string url)
		{
			LicxDetails licx = new LicxDetails();
			licx.Licensed = false;
			licx.ProductNum = FreeProductNum;
			return licx;
		}

		public void UpdateSafeCode(string safeCode)
		{
			UpdateColumn("SCode", safeCode);
		}

		/// <summary>
		/// Writes the current time into AppSettings["CachePath"] + fileName, which tells the
		/// cached pages that the data has changed. Failures are ignored.
		/// </summary>
		public void UpdateCacheFile(string fileName)
		{
			try
			{
				string file = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["CachePath"] + fileName;
				FileStream fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write);
				BinaryWriter w = new BinaryWriter(fs);
				w.Write(DateTime.Now.ToString());
				w.Close();
				fs.Close();
			}
			catch
			{
			}
		}

		private string GetSettingsPart(int index)
		{
			string settings = GetSystemConfig().Settings;
			if(settings == null)
				return "";
			string[] parts = settings.Split('|');
			return (index < parts.Length) ? parts[index] : "";
		}

		/// <summary>
		/// column is one of this class's own column names, never caller input.
		/// </summary>
		private void UpdateColumn(string column, string value)
		{
			NonQuery("UPDATE Config SET " + column + " = ? WHERE ConfigID = 1", value == null ? "" : value);
		}
	}
}
