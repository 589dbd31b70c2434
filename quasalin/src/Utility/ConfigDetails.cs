using System;

namespace quasalin.Utility
{
    /// <summary>
    /// The site configuration, one row of the Config table (ConfigID = 1).
    /// </summary>
    public class ConfigDetails
    {
        public string SiteName;

        public string SiteUrl;

        public string CompanyName;

        public string Linkman;

        public string Phone;

        public string Mobile;

        public string Email;

        public string Postalcode;

        public string Address;

        public string SiteLogo;

        public string SiteTitle;

        public string MetaDescription;

        public string MetaKeywords;

        public string Copyright;

        public string SmtpServer;

        public string SmtpAccount;

        public string SmtpPassword;

        public string SmtpMailbox;

        public string SmtpPort;

        public bool SmtpValidate;

        public int MarkUnit;

        public bool ShopStop;

        public string ShopStopWords;

        public bool UseCache;

        public int CacheTime;

        public bool LinkAllowApply;

        public int LinkLogoWidth;

        public int LinkLogoHeight;

        public int ProductPageSize;

        public int BulletinSizeInIndex;

        public int NewProductSizeInIndex;

        public int HotProductSizeInIndex;

        public int CommendProductSizeInIndex;

        public int DiscountProductSizeInIndex;

        public string Language;

        public string TemplateFolder;

        public string DefaultHeadAD;

        /// <summary>
        /// 1, 2 or 3; 3 hides products that are out of stock.
        /// </summary>
        public int StorageAlert;

        /// <summary>
        /// "reviewPass|copyright|licence|loginCode|x".
        /// </summary>
        public string Settings;

        /// <summary>
        /// "" for dynamic pages, otherwise the extension of the static pages.
        /// </summary>
        public string html;

        public string SCode;

        /// <summary>
        /// "user|password|mobile".
        /// </summary>
        public string PhoneMessage;

        public bool uKeyEnabled;

        public string WatermarkText;

        public bool MemberShowPrice;

        /// <summary>
        /// Category IDs separated by '|'.
        /// </summary>
        public string ShowSort;

        public string UKeyCode;

        public string Path;

        public bool AliPayOpen;

        public string AliPayButtonImage;
    }
}
