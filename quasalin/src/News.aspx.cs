/*
 * Code-behind for an ASP.NET news page that reads the system configuration on every load and, when
 * caching is enabled, marks the response as publicly cacheable. Its public helpers read category
 * and article data through reader-returning data classes and either bind the readers to the two
 * DataLists or concatenate HTML strings from them, encoding database values with
 * HttpUtility.HtmlEncode. BindLeftNav takes its template folder from the config field, so it shows
 * database settings only once Page_Load has replaced that field.
 */
namespace quasalin
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Utility;

    public class News : Page
    {
        public ConfigDetails config = new ConfigDetails();
        public ArticleDetails article = new ArticleDetails();
        protected DataList dlNews;
        protected DataList dlTopNav;

        private void Page_Load(object sender, EventArgs e)
        {
            ConfigDB db = new ConfigDB();
            this.config = db.GetSystemConfig();
            // The expiry is the request time plus CacheTime seconds; for example, a CacheTime of
            // 60 keeps the copy for one minute. Cached copies vary by a custom string of the
            // server name plus "Resource".
            if (this.config.UseCache)
            {
                base.Response.Cache.SetExpires(DateTime.Now.AddSeconds(this.config.CacheTime));
                base.Response.Cache.SetVaryByCustom(base.Request.ServerVariables["SERVER_NAME"] + "Resource");
                base.Response.Cache.SetCacheability(HttpCacheability.Public);
            }
        }

        /// <summary>
        /// Emits one line per type-3 category: a spacer image, a folder icon, a link and the gray
        /// item count. The icon is folderOpen.gif only for the category whose ID text equals the
        /// "id" query value; for example, with id=5, category 5 opens and the others stay closed.
        /// </summary>
        public string BindLeftNav()
        {
            string text = "";
            ArticleCategoryDB db = new ArticleCategoryDB();
            OleDbDataReader reader = db.GetArticleCategorysByType(3);
            while (reader.Read())
            {
                string folderImage;
                if (reader["ArticleCategoryID"].ToString() == base.Request.QueryString["id"])
                {
                    folderImage = "Template/" + this.config.TemplateFolder + "/Images/folderOpen.gif";
                }
                else
                {
                    folderImage = "Template/" + this.config.TemplateFolder + "/Images/folderClose.gif";
                }
                text = text + "<img src='images/empty.gif' width='0' height='1' align='absmiddle'><img src='" + HttpUtility.HtmlEncode(folderImage) + "' align='absmiddle'>";
                // The NewWindow value is compared as text, so only a value whose ToString gives
                // "True" opens a new window.
                string target = (reader["NewWindow"].ToString() == "True") ? "_blank" : "_self";
                // An empty Url links to NewsList.aspx with the category ID; any other value is
                // used as the link as stored.
                if (reader["Url"].ToString() == "")
                {
                    text = text + "<a href='NewsList.aspx?id=" + HttpUtility.HtmlEncode(reader["ArticleCategoryID"].ToString()) + "' target=" + target + ">" + HttpUtility.HtmlEncode(reader["CategoryName"].ToString()) + "</a>";
                }
                else
                {
                    text = text + "<a href='" + HttpUtility.HtmlEncode(reader["Url"].ToString()) + "' target=" + target + ">" + HttpUtility.HtmlEncode(reader["CategoryName"].ToString()) + "</a>";
                }
                text = text + "<span class='gray' style='font-family:arial;font-size:8pt'>(" + HttpUtility.HtmlEncode(reader["Number"].ToString()) + ")</span><br>";
            }
            reader.Close();
            return text;
        }

        /// <summary>
        /// The reader is closed only after DataBind has read it, so the binding must stay before
        /// Close.
        /// </summary>
        public void BindNews()
        {
            ArticleCategoryDB db = new ArticleCategoryDB();
            OleDbDataReader reader = db.GetArticleCategorysByType(3);
            this.dlNews.DataSource = reader;
            this.dlNews.DataBind();
            reader.Close();
        }

        public void BindTopNav()
        {
            CategoryDB db = new CategoryDB();
            OleDbDataReader dataReader = db.GetCategoriesInBar();
            this.dlTopNav.DataSource = dataReader;
            this.dlTopNav.DataBind();
            dataReader.Close();
        }

        /// <summary>
        /// Whitespace-only members count as empty and yield the default; a null member throws on
        /// Trim.
        /// </summary>
        public string GetFrameCss(string cssMember, string defaultCss)
        {
            if (cssMember.Trim() == "")
            {
                return defaultCss;
            }
            return cssMember;
        }

        public string GetNavLink(string categoryID, string categoryName, string url)
        {
            // A blank url falls back to the list page; for example, ID "7" with url "" gives
            // List.aspx?CatID=7.
            if (url.Trim() == "")
            {
                url = "List.aspx?CatID=" + categoryID;
            }
            return ("<a href='" + HttpUtility.HtmlEncode(url) + "' >" + HttpUtility.HtmlEncode(categoryName) + "</a>");
        }

        /// <summary>
        /// Builds two levels: each root category (parent 0) in bold, then " --- ", then its
        /// children separated by spaces, then a line break. Each child reader is opened while the
        /// root reader is still open and is closed before the next root row is read.
        /// </summary>
        public string GetNavList()
        {
            string text = "";
            CategoryDB db = new CategoryDB();
            OleDbDataReader subCategories = db.GetSubCategories(0);
            while (subCategories.Read())
            {
                text = text + "<a href='List.aspx?CatID=" + HttpUtility.HtmlEncode(subCategories["CategoryID"].ToString()) + "'><b>" + HttpUtility.HtmlEncode(subCategories["Name"].ToString()) + "</b></a> --- ";
                // int.Parse throws a FormatException if the CategoryID text is not an integer.
                OleDbDataReader reader = db.GetSubCategories(int.Parse(subCategories["CategoryID"].ToString()));
                while (reader.Read())
                {
                    text = text + "<a href='List.aspx?CatID=" + HttpUtility.HtmlEncode(reader["CategoryID"].ToString()) + "'>" + HttpUtility.HtmlEncode(reader["Name"].ToString()) + "</a> ";
                }
                reader.Close();
                text = text + "<br>";
            }
            subCategories.Close();
            return text;
        }

        public System.Data.DataTable GetNewList(string categoryID, int topnumber)
        {
            ArticleDB adb = new ArticleDB();
            // categoryID must be integer text, or int.Parse throws before the query runs.
            return adb.GetTopArticlesTable("", int.Parse(categoryID), 3, "desc", topnumber);
        }

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        public string GetTitlePic(string picMember, string title)
        {
            string str;
            // A non-blank picture path renders as an image with the title as alt text; otherwise
            // the title renders as text in a span of class tt.
            if (picMember.Trim() != "")
            {
                str = "<img src='" + HttpUtility.HtmlEncode(picMember) + "' border=0 alt='" + HttpUtility.HtmlEncode(title) + "'>";
            }
            else
            {
                str = "<span class=tt>" + HttpUtility.HtmlEncode(title) + "</span>";
            }
            return str;
        }

        protected override void OnInit(EventArgs e)
        {
            // Page_Load is attached here, before base.OnInit, so the handler is in place when the
            // Load event fires.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
