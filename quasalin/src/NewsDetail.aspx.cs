/*
 * Shows one article chosen by the nid query value, with helpers the markup calls for navigation.
 * On first requests only, Page_Load loads config, then the article, then its category. The
 * category lookup needs article.ArticleCategoryID, so that order must stay. BindLeftNav,
 * GetNewsCategoryName and PrevNextPage all read the article field that Page_Load fills. GetNavList
 * builds a two-level category menu.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quasalin
{
	/// <summary>
	/// NewsDetails 的摘要说明。
	/// </summary>
	public class NewsDetail : System.Web.UI.Page
	{
		/// <summary>
		/// These start as default objects and are not reloaded on postbacks.
		/// </summary>
		public Utility.ConfigDetails config=new Utility.ConfigDetails();
        public Utility.ArticleDetails article=new Utility.ArticleDetails();
        public Utility.ArticleCategoryDetails category=new Utility.ArticleCategoryDetails();

        private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				//加载系统配置信息
				Utility.ConfigDB objConfigDB=new Utility.ConfigDB();
				config=objConfigDB.GetSystemConfig();

                Utility.ArticleDB objArticleDB=new Utility.ArticleDB();
                // nid must be present and an integer, or int.Parse throws.
                article=objArticleDB.GetArticleDetails(int.Parse(Request.QueryString["nid"]));

                Utility.ArticleCategoryDB objCategoryDB=new Utility.ArticleCategoryDB();
                category=objCategoryDB.GetArticleCategoryDetails(article.ArticleCategoryID);

			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString( str );
		}
		public string GetNavLink(string categoryID,string categoryName,string url)
		{
			if(url.Trim()=="")
				url="List.aspx?CatID="+categoryID; 
			return "<a href='"+url+"' >"+categoryName+"</a>";
		}
		public string GetFrameCss(string cssMember,string defaultCss)
		{
			if(cssMember.Trim()=="")
				return defaultCss;
			else
				return cssMember;
		}
		public string GetTitlePic(string picMember,string title)
		{
			string pic;
			if(picMember.Trim()!="")
				pic="<img src="+picMember+" border=0 alt="+title+">";
			else
				pic="<span class=tt>"+title+"</span>";
			return pic;
		}
        /// <summary>
        /// Lists the categories returned for type 3. The article's own category gets the
        /// open-folder icon from the configured template folder, and the others get the closed one.
        /// </summary>
        public string BindLeftNav()
        {
            string strLeftNav="";
            Utility.ArticleCategoryDB objCategory=new Utility.ArticleCategoryDB();
            Utility.ArticleDB objArticle=new Utility.ArticleDB();
            System.Data.OleDb.OleDbDataReader dr=objCategory.GetArticleCategorysByType(3);
            while(dr.Read()) 
            {
                // 栏目文件夹图片
                string PicFile=dr["ArticleCategoryID"].ToString()==article.ArticleCategoryID.ToString()?("Template/"+config.TemplateFolder+"/Images/folderOpen.gif"):("Template/"+config.TemplateFolder+"/Images/folderClose.gif");
                strLeftNav+="<img src='images/empty.gif' width='0' height='1' align='absmiddle'><img src='"+PicFile+"' align='absmiddle'>";
                //栏目地址链接
                string Target=dr["NewWindow"].ToString()=="True"?"_blank":"_self";
                // A category with no Url links to NewsList.aspx by its id; a NewWindow value of
                // "True" targets a new window, anything else the same one.
                if(dr["Url"].ToString()=="")
                    strLeftNav+="<a href='NewsList.aspx?id="+dr["ArticleCategoryID"].ToString()+"' target="+Target+">"+dr["CategoryName"].ToString()+"</a>";
                else
                    strLeftNav+="<a href='"+dr["Url"]+"' target="+Target+">"+dr["CategoryName"].ToString()+"</a>";
                // Appends the category's Number value in parentheses after its name.
                strLeftNav=strLeftNav+"<span class='gray' style='font-family:arial;font-size:8pt'>("+dr["Number"].ToString()+")</font></span><br>";
            }
            dr.Close();
            return strLeftNav;
        }
        /// <summary>
        /// compart is placed before the category name inside the span.
        /// </summary>
        public string GetNewsCategoryName(string compart)
        {
            Utility.ArticleCategoryDB sic=new Utility.ArticleCategoryDB();
            Utility.ArticleCategoryDetails sid=sic.GetArticleCategoryDetails(article.ArticleCategoryID);
            return "<span class=tt>"+compart+sid.CategoryName+"</span>";
        }
        /// <summary>
        /// The previous link is left out when the current id equals what GetMaxMinArticleID returns
        /// for "desc", and the next link when it equals the "asc" result. Otherwise GetArticleID
        /// supplies the neighbouring id for that direction.
        /// </summary>
        public string PrevNextPage()
        {
            string str="";
            int CategoryID=article.ArticleCategoryID;
            int ArticleID=int.Parse(Request.QueryString["nid"]);
            Utility.ArticleDB objArticleDB=new Utility.ArticleDB();

            if(ArticleID!=objArticleDB.GetMaxMinArticleID(CategoryID,"desc"))
                str+="<a href='NewsDetail.aspx?nid="+objArticleDB.GetArticleID(CategoryID, ArticleID,"desc")+ "'>上一条</a>";
            // A full-width space always separates the two link slots, even when one or both links
            // are left out.
            str+="\u3000";
            if(ArticleID!=objArticleDB.GetMaxMinArticleID(CategoryID,"asc"))
                str+="<a href='NewsDetail.aspx?nid="+objArticleDB.GetArticleID(CategoryID, ArticleID,"asc")+ "'>下一条</a>";
            return str;
        }
        /// <summary>
        /// Top-level categories come from GetSubCategories(0), each followed on the same line by
        /// its children and then a line break.
        /// </summary>
        public string GetNavList()
		{
			string str="";
			Utility.CategoryDB category=new Utility.CategoryDB();
			System.Data.OleDb.OleDbDataReader reader=category.GetSubCategories(0);
			while(reader.Read())
			{
				str+="<a href='List.aspx?CatID="+reader["CategoryID"].ToString()+"'><b>"+reader["Name"].ToString()+"</b></a> --- ";
				System.Data.OleDb.OleDbDataReader reader1=category.GetSubCategories(int.Parse(reader["CategoryID"].ToString()));
				while(reader1.Read())
				{
					str+="<a href='List.aspx?CatID="+reader1["CategoryID"].ToString()+"'>"+reader1["Name"].ToString()+"</a> ";
				} 
				reader1.Close();
				str+="<br>";
			}
			reader.Close();
			return str;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
