/*
 * Renders one news category's articles in pages, plus helpers the page markup calls for links,
 * styles, titles and a category menu. Page_Load fills config only on the first request, not on
 * postbacks. BindNewsList reads CatID and Page from the query string and pages the search result
 * through a PagedDataSource. It then builds a numbered page strip and previous/next URLs and
 * writes a summary into lblPagerInfo. The public totalPage field stays "0" until BindNewsList
 * finds rows. GetNavList builds a two-level category menu by opening a child reader for each
 * top-level row.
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
    /// NewsCat 的摘要说明。
    /// </summary>
    public class NewsCat : System.Web.UI.Page
    {
        /// <summary>
        /// Holds default values until Page_Load replaces it with the stored system config on a
        /// first request.
        /// </summary>
        public Utility.ConfigDetails config=new Utility.ConfigDetails();
        public string totalPage="0";
        protected System.Web.UI.WebControls.Label lblTotalPage;
        protected System.Web.UI.WebControls.Label lblCurrentPage;
        protected System.Web.UI.WebControls.HyperLink hplPrev;
        protected System.Web.UI.WebControls.Label lbPage;
        protected System.Web.UI.WebControls.HyperLink hplNext;
        protected System.Web.UI.WebControls.TextBox txtGO;
        protected System.Web.UI.WebControls.Button btnGoPage;
        protected System.Web.UI.WebControls.DataList dlNewsList;
        protected System.Web.UI.WebControls.Label lblPagerInfo;
        private void Page_Load(object sender, System.EventArgs e)
        {
            if(!IsPostBack)
            {
                //加载系统配置信息
                Utility.ConfigDB objConfigDB=new Utility.ConfigDB();
                config=objConfigDB.GetSystemConfig();
            }
        }

		/// <summary>
		/// Looks up display text by resource key through WebUtils.GetString.
		/// </summary>
		public string GetResourceString(string str)
		{
			return WebUtils.GetString( str );
		}
		/// <summary>
		/// A blank or whitespace url falls back to List.aspx for categoryID; url must not be null
		/// because Trim is called on it.
		/// </summary>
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
		/// <summary>
		/// A non-blank picture path becomes an image with the title as alt text; otherwise the
		/// title is shown as text in a span with class tt.
		/// </summary>
		public string GetTitlePic(string picMember,string title)
		{
			string pic;
			if(picMember.Trim()!="")
				pic="<img src="+picMember+" border=0 alt="+title+">";
			else
				pic="<span class=tt>"+title+"</span>";
			return pic;
		}
        public string GetNewsCategoryName()
        {
            Utility.NewsCategoryDB sic=new Utility.NewsCategoryDB();
            // CatID must be present and an integer, since int.Parse throws on a missing or
            // non-numeric value.
            Utility.NewsCategoryDetails sid=sic.GetNewsCategoryDetails(int.Parse(Request.QueryString["CatID"]));
            return "<span class=tt>"+sid.CategoryName+"</span>";
        }
        /// <summary>
        /// pageCount is rows per page and must not be zero, because GetTotalPage divides by it.
        /// </summary>
        public void BindNewsList(int pageCount)
        {
            String sCurPage="0 - 0";
            int iCurPage=1;
            Utility.NewsDB sad=new Utility.NewsDB();
            // Rows come back with IsTop rows first, then by descending ArticleID.
            DataTable myds=sad.SearchNews("",int.Parse(Request.QueryString["CatID"]),0,"Order By IsTop DESC,ArticleID DESC").Tables[0];
            if(myds.Rows.Count!=0)
            {
                PagedDataSource adp=new PagedDataSource();
                adp.DataSource = myds.DefaultView;
                adp.AllowPaging=true;
                adp.PageSize=pageCount;
                // A missing or empty Page keeps page 1, a non-numeric value makes int.Parse throw,
                // and values below 1 are raised to 1 just after.
                if(Request.QueryString["Page"] != null&&Request.QueryString["Page"]!="")
                    iCurPage =int.Parse(Request.QueryString["Page"].Trim());
                if(iCurPage<1) iCurPage=1;
                adp.CurrentPageIndex = iCurPage-1;
                // Builds the shown row range. With pageCount 10 and 25 rows, page 2 gives "11 -
                // 20" because 20 < 25. Page 3 gives "21 - 25" because 30 is not below 25, so the
                // end is capped at the row count.
                if(myds.Rows.Count!=0)
                    if(iCurPage*pageCount<myds.Rows.Count)
				    {  
					    sCurPage=((iCurPage-1)*pageCount+1).ToString()+" - "+(iCurPage*pageCount).ToString();
				    }
				    else
				    {
					    sCurPage=((iCurPage-1)*pageCount+1).ToString()+" - "+myds.Rows.Count;
				    }
                string outStr="";
                int totalPage=GetTotalPage(myds.Rows.Count,pageCount);
				this.totalPage=totalPage.ToString();
                // The current page is bold. From page 5 on, links cover pages current-4 to
                // current+5, so page 7 shows 3 to 12. Below page 5, the first ten pages are
                // linked.
                for(int i=0;i<totalPage;i++)
					if(i+1==iCurPage)
                        outStr+="<b>"+(i+1).ToString()+"</b>  ";
					else if(iCurPage>=5)
					{
						if(i>(iCurPage-6)&&i<(iCurPage+5))
							outStr=outStr+"<a href='/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"NewsCat.aspx?CatID="+Request.QueryString["CatID"]+"&Page="+(i+1).ToString() +"'>"+ (i+1).ToString() +"</a>  ";
					}
					else
					{
						if(i<10)
							outStr=outStr+"<a href='/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"NewsCat.aspx?CatID="+Request.QueryString["CatID"]+"&Page="+(i+1).ToString() +"'>"+ (i+1).ToString() +"</a>  ";
					}
                lbPage.Text = outStr;
                // The first page gets only a Next link, and only when more pages follow; the last
                // page gets only Previous; a middle page gets both. All URLs start with "/" and
                // the ShopFolder setting.
                if (adp.IsFirstPage) 
				{ 
				
					if (! adp.IsLastPage) 
					{
						hplNext.NavigateUrl = "/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"NewsCat.aspx?CatID="+Request.QueryString["CatID"]+"&Page=" + System.Convert.ToString(iCurPage + 1);
					}
				} 
				else 
				{ 
					if (adp.IsLastPage) 
					{ 
						hplPrev.NavigateUrl = "/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"NewsCat.aspx?CatID="+Request.QueryString["CatID"]+"&Page=" + System.Convert.ToString(iCurPage - 1); 
					}
					else if ((! adp.IsFirstPage) && (! adp.IsLastPage)) 
					{ 
						hplPrev.NavigateUrl = "/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"NewsCat.aspx?CatID="+Request.QueryString["CatID"]+"&Page=" + System.Convert.ToString(iCurPage - 1); 
						hplNext.NavigateUrl = "/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"NewsCat.aspx?CatID="+Request.QueryString["CatID"]+"&Page=" + System.Convert.ToString(iCurPage + 1); 
					} 
					else 
					{ 
						hplPrev.NavigateUrl = "/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"NewsCat.aspx?CatID="+Request.QueryString["CatID"]+"&Page=" + System.Convert.ToString(iCurPage - 1); 
					}
				}
                dlNewsList.DataSource=adp;
				dlNewsList.DataBind();

            }
            else
            {
                // With no rows, the empty table is still bound so the list renders empty, and the
                // strip shows a bold 1.
                dlNewsList.DataSource=myds;
                dlNewsList.DataBind();
                lbPage.Text = "<b>1</b> ";
            }
			// Format arguments are current page, total pages, row range and row count; with no
			// rows this gives page 1 of 0 and range "0 - 0".
			lblPagerInfo.Text=string.Format(GetResourceString("NewsPagerFormat"), iCurPage,
				GetTotalPage(myds.Rows.Count,pageCount), 
				sCurPage,
				myds.Rows.Count.ToString());
		}
        /// <summary>
        /// Rounds the page count up: 25 rows at 10 per page give 2 with remainder 5, so 3; 20 rows
        /// give exactly 2; 0 rows give 0.
        /// </summary>
        private int GetTotalPage(int count,int page)
		{
			int      result;
			int        i=count;
			if(i%page==0)
				result=i/page;
			else result=i/page+1;
			return result;
		}
		/// <summary>
		/// The outer reader stays open while each child reader is read and closed, and each
		/// top-level category ends its line with a break.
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
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event before base.OnInit runs.
        /// </summary>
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
