/*
 * Shows the product list for one category, picked by the CatID query value, or for all products
 * when CatID is missing, empty or "0". Page_Load loads the site configuration into config, which
 * the helpers later read for the page size, the Alipay switch and the static-page extension, so it
 * must run before them. BindSubCatList, GetCurrentPosition and BindProductList each read CatID
 * from the query string again rather than using the catid field. BindProductList pages the
 * category's product table and builds numbered, previous and next links that keep the other query
 * values. Smaller helpers build HTML for cart totals, navigation, news, image sizes and member
 * prices.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using quasalin.Utility;

namespace quasalin
{
	/// <summary>
	/// List 的摘要说明。
	/// </summary>
	public class List : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList dlNavList;
		protected System.Web.UI.WebControls.DataList dlSubCatList;
		protected System.Web.UI.WebControls.DataList dlProducts;
		protected System.Web.UI.WebControls.HyperLink hplPrev;
		protected System.Web.UI.WebControls.Label lbPage;
		protected System.Web.UI.WebControls.HyperLink hplNext;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.Label lblPagerInfo;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.TextBox txtGOPage;
		protected System.Web.UI.WebControls.Button btnGo;
		/// <summary>
		/// Starts as a new ConfigDetails and is replaced in Page_Load, so any helper that reads it
		/// relies on the load step having run first.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();
        public CategoryDetails category = new CategoryDetails();
        /// <summary>
        /// Stays "0" unless BindProductList finds at least one product row.
        /// </summary>
        public string totalpage = "0";
        /// <summary>
        /// Set, together with categoryname, only on a first request with a nonzero CatID; a
        /// non-numeric CatID or a failed name lookup resets them to "0" and "".
        /// </summary>
        public string catid = "0";
        public string categoryname = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
			//设置配置信息
			ConfigDB configdb = new ConfigDB();
			config = configdb.GetSystemConfig();
            if (!IsPostBack && Request.QueryString["CatID"] != null && Request.QueryString["CatID"] != "" && Request.QueryString["CatID"] != "0")
            {
                int intcatid = 0;
                try
                {
                    catid = Request.QueryString["CatID"];
                    intcatid = int.Parse(catid);
                    CategoryDB oCategoryDB = new CategoryDB();
                    categoryname = oCategoryDB.GetCategoryNameFromID(intcatid);
                }
                catch
                {
                    catid = "0";
                    categoryname = "";
                }
            }
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetFrameCss(string cssMember, string defaultCss)
		{
			// A value that is only whitespace counts as empty and falls back to defaultCss.
			if(cssMember.Trim() == "")
				return defaultCss;
			else
				return cssMember;
		}

		public string GetTitlePic(string picMember, string title)
		{
			// A non-blank picture path gives an image with the title as its alt text; otherwise
			// the title is shown as text in a span with class tt.
			if(picMember.Trim() != "")
				return "<img src=" + picMember + " border=0 alt=" + title + ">";
			else
				return "<span class=tt>" + title + "</span>";
		}
        public string GetAliPayButton(string pid)
        {
            if (config.AliPayOpen)
            {
                // Both paths are built as "/" plus ShopFolder, so a ShopFolder of "shop/" gives
                // "/shop/AliPay.aspx?Pid=…".
                return "<a href='/" + ConfigurationSettings.AppSettings["ShopFolder"] + "AliPay.aspx?Pid=" + pid + "' target=_blank><img src='/" + ConfigurationSettings.AppSettings["ShopFolder"] + "upload/alipay_buttons/" + config.AliPayButtonImage + "' border=0></a>";
            }
            else
            {
                return "";
            }
        }
		public void BindSubCatList()
		{
			int catID = 0;
			// Category 0 stands for the top level, so with no CatID the top-level categories are
			// listed.
			if(Request.QueryString["CatID"] != null && Request.QueryString["CatID"] != "0" && Request.QueryString["CatID"] != "")
				catID = int.Parse(Request.QueryString["CatID"].Trim());

			CategoryDB objSubCat = new CategoryDB();
			OleDbDataReader subCategories = objSubCat.GetSubCategories(catID);
			if(subCategories.HasRows)
			{
				dlSubCatList.DataSource = subCategories;
				dlSubCatList.DataBind();
			}
			else
			{	
				// A category with no children shows its parent's children instead, so a leaf
				// category still lists itself and its siblings.
				catID = objSubCat.GetCategoryDetails(catID).ParentID;
				OleDbDataReader dataReader = objSubCat.GetSubCategories(catID);
				if(dataReader.HasRows)
				{
					dlSubCatList.DataSource = dataReader;
					dlSubCatList.DataBind();
				}
				dataReader.Close();
			}
			// The first reader stays open through the fallback query and is closed only here.
			subCategories.Close();
		}

		public string GetCurrentPosition()
		{
			// Builds the breadcrumb from Home through every ancestor in ParentPath to the current
			// category, or Home → all products when no category is chosen.
			string curPosition = "<a href=\"/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx\">" + GetResourceString("Home") + "</a>";
			int catID = 0;
			if(Request.QueryString["CatID"] != null && Request.QueryString["CatID"] != "0" && Request.QueryString["CatID"] != "")
			{
				catID = int.Parse(Request.QueryString["CatID"].Trim());
				CategoryDB catDB = new CategoryDB();
				string parentPath = catDB.GetCategoryDetails(catID).ParentPath;
				// ParentPath is comma-separated and entry 0 is skipped; with "0,3,7" only
				// categories 3 and 7 get links before the current one.
				string [] pp = parentPath.Split(',');
				for(int i = 1; i < pp.Length; i ++)
					if(config.html=="")
					{
					curPosition += " → <a href=\"/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx?CatID=" + pp[i] + "\">" + catDB.GetCategoryNameFromID(int.Parse(pp[i])) + "</a>";
					}
					else
					{
						curPosition += " → <a href=\"/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Categories/Category_" + pp[i] + "."+config.html+"\">" + catDB.GetCategoryNameFromID(int.Parse(pp[i])) + "</a>";
					}

				if(config.html=="")
				{
				curPosition += " → <a href=\"/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx?CatID=" + catID + "\">" + catDB.GetCategoryNameFromID(catID) + "</a>";
				}
				else
				{
					curPosition += " → <a href=\"/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Categories/Category_" + catID + "."+config.html+"\">" + catDB.GetCategoryNameFromID(catID) + "</a>";
				}
			}
			else
				curPosition += " → " + GetResourceString("AllProducts");


			return curPosition;
		}

		public void BindProductList()
		{
			// The site-wide page size is used only when no category is chosen.
			int PageSize = config.ProductPageSize;
			int catID = 0;
			string strDisplay = "0 - 0";
			int pageindex = 1;

			if(Request.QueryString["CatID"] != null && Request.QueryString["CatID"] != "0" && Request.QueryString["CatID"] != "")
			{
				catID = int.Parse(Request.QueryString["CatID"].Trim());
				CategoryDB catDB = new CategoryDB();
				// The category's own page size replaces the site-wide one whenever a category is
				// chosen.
				PageSize = catDB.GetCategoryDetails(catID).ProductPageSize;
			}
			ProductDB objProduct = new ProductDB();
			DataTable dt = objProduct.GetCategoryProductsTable(catID);

			if(dt.Rows.Count != 0)
			{
				//分页处理
				PagedDataSource pds = new PagedDataSource();
				pds.DataSource = dt.DefaultView;
				pds.AllowPaging = true;
				pds.PageSize = PageSize;
				// totalpage holds the page count for the markup; the Page query value defaults to
				// 1 and is made zero-based for PagedDataSource.
				totalpage = GetTotalPage(dt.Rows.Count,PageSize).ToString();

				if(Request.QueryString["Page"] != null)
					pageindex = int.Parse(Request.QueryString["Page"].Trim());

				pds.CurrentPageIndex = pageindex - 1;
						
				if(dt.Rows.Count != 0)
				{
					// With PageSize 10 and 25 rows, page 2 shows "11 - 20" and page 3, where 30 ≥
					// 25, shows "21 - 25".
					if(pageindex * PageSize < dt.Rows.Count)
						strDisplay = ((pageindex - 1) * PageSize + 1).ToString() + " - " + (pageindex * PageSize).ToString();
					else
						strDisplay = ((pageindex - 1) * PageSize + 1).ToString() + " - " + (dt.Rows.Count);
				}

				// Removes "&page=<current>" from the lower-cased query and appends a new Page
				// value, so "CatID=5&Page=3" becomes "catid=5&Page=4"; without CatID the separator
				// is empty and the result is "?Page=4".
				string segPage = Request.QueryString["CatID"] == null ? "" : "&";
				string strPageinfo = "" ;
				// The current page is bold and not linked; from page 5 on, links cover pages
				// pageindex-4 to pageindex+5 (page 7 shows 3 to 12), before that the first ten.
				for(int i = 0; i < GetTotalPage(dt.Rows.Count,PageSize); i ++)
					if( i + 1 == pageindex )
						strPageinfo += "<b>" + (i + 1).ToString() + "</b>  ";
					else if(pageindex >= 5)
					{
						if(i > pageindex - 6 && i < pageindex + 5)
							strPageinfo += "<a href=\"" + HttpUtility.HtmlAttributeEncode(Request.Path +"?" + Request.QueryString.ToString().ToLower().Replace(segPage + "page=" + Request.QueryString["Page"],"") + segPage + "Page=" + (i + 1).ToString()) + "\">" + (i + 1).ToString() + "</a>  ";
					}
					else
					{
						if (i < 10)
							strPageinfo += "<a href=\"" + HttpUtility.HtmlAttributeEncode(Request.Path +"?" + Request.QueryString.ToString().ToLower().Replace(segPage + "page=" + Request.QueryString["Page"],"") + segPage + "Page=" + (i + 1).ToString()) + "\">" + (i + 1).ToString() + "</a>  ";
					}

				lbPage.Text = strPageinfo;

				// The first page gets only a Next link when more pages follow, middle pages get
				// both, and the last page gets only Prev; links not set here keep their markup
				// values.
				if(pds.IsFirstPage)
				{
					if(!pds.IsLastPage)
					{
                        hplNext.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(segPage + "page=" + Request.QueryString["Page"],"") + segPage + "Page=" + Convert.ToString(pageindex + 1);
					}
				}
				else
				{
					if (!pds.IsFirstPage && !pds.IsLastPage)
					{
                        hplPrev.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(segPage + "page=" + Request.QueryString["Page"],"") + segPage + "Page=" + Convert.ToString(pageindex - 1);
                        hplNext.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(segPage + "page=" + Request.QueryString["Page"],"") + segPage + "Page=" + Convert.ToString(pageindex + 1);
					}
					else
					{
                        hplPrev.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(segPage + "page=" + Request.QueryString["Page"],"") + segPage + "Page=" + Convert.ToString(pageindex - 1);
					}
				}
				
				dlProducts.DataSource = pds;
				dlProducts.DataBind();
			}
			else
			{
				// With no rows the empty table is bound directly and the pager shows a lone bold
				// 1.
				dlProducts.DataSource = dt;
				dlProducts.DataBind();
				lbPage.Text = "<b>1</b> ";
			}
			// Format arguments are page, total pages, shown range and row count; with no rows that
			// is 1, 0, "0 - 0" and 0.
			lblPagerInfo.Text = string.Format(GetResourceString("ProductPagerFormat"),pageindex,GetTotalPage(dt.Rows.Count,PageSize),strDisplay,dt.Rows.Count.ToString());
		}
		/// <summary>
		/// Rounds up: 25 rows at 10 per page give 3 pages, 20 rows give 2; page is the divisor and
		/// must be nonzero.
		/// </summary>
		private int GetTotalPage(int count, int page)
		{
			int pageInt;
			int countInt = count;
			if(countInt % page == 0)
				pageInt = countInt / page;
			else
				pageInt = countInt / page + 1;
			return pageInt;
		}
		public string GetTotalQuantity()
		{
			ShoppingCartDB shoppingCart = new ShoppingCartDB();
			string cartID = shoppingCart.GetShoppingCartId();
			return shoppingCart.GetTotalQuantity(cartID).ToString();
		}
		public string GetTotal()
		{
			ShoppingCartDB shoppingCart = new ShoppingCartDB();
			string cartID = shoppingCart.GetShoppingCartId();
			// Formats with two decimals, so 12.5 becomes "12.50".
			return string.Format("{0:f2}",shoppingCart.GetTotalPrice(cartID));
		}

		public string GetNavList()
		{
			// Each top-level category goes on its own line in bold, followed by "---" and links to
			// its direct children; a child reader is opened and closed for each parent while the
			// outer reader stays open.
			string strJs = "";
			CategoryDB categoryDB = new CategoryDB();
			OleDbDataReader topCategories = categoryDB.GetSubCategories(0);
			while (topCategories.Read())
			{
				strJs += "<a href='List.aspx?CatID=" + topCategories["CategoryID"].ToString() + "'><b>" + topCategories["Name"].ToString() + "</b></a> --- ";
				OleDbDataReader dataReader = categoryDB.GetSubCategories(int.Parse(topCategories["CategoryID"].ToString()));
				while (dataReader.Read())
				{
					strJs += "<a href='List.aspx?CatID=" + dataReader["CategoryID"].ToString() + "'>" + dataReader["Name"].ToString() + "</a> ";
				}
				dataReader.Close();
				strJs += "<br>";
			}
			topCategories.Close();
			return strJs;
		}
		public string GetNews(int categoryID,int topNumber,string picUrl,int titleNumber)
		{
			string strJs = "";
			ArticleDB art = new ArticleDB();
			OleDbDataReader dataReader = art.GetNews(categoryID,topNumber);
			while (dataReader.Read())
			{
				// A title longer than titleNumber is cut to that many characters plus "...", for
				// example "Spring Sale" with 5 becomes "Sprin...", while the full title stays in
				// the title attribute.
				strJs += " <img src='" + picUrl + "' border=0><a href='NewsDetail.aspx?nid=" + dataReader["ArticleID"].ToString() + "' title='" + dataReader["Title"].ToString() + "'>" + (dataReader["Title"].ToString().Length > titleNumber ? dataReader["Title"].ToString().Remove(titleNumber,dataReader["Title"].ToString().Length - titleNumber) + "..." : dataReader["Title"].ToString()) + "</a><br>";
			}
			dataReader.Close();
			return strJs;
		}
		public string GetCurrency()
		{
			CurrencyDB c = new CurrencyDB();
			return c.GetDefaultCurrencySign();
		}

		/// <summary>
		/// Fits an image from upload/ inside width × height, keeping its aspect ratio, and returns
		/// the width when type is 1, otherwise the height; if the image cannot be read the
		/// requested size is returned.
		/// </summary>
		public string GetStyle(string pic,int type,int width,int height)
		{
			string p = "";
			int ih = height;
			int wh = width;
			try
			{
				string strBasePath = "upload/";
				System.Drawing.Image image = System.Drawing.Image.FromFile(Server.MapPath(strBasePath)+pic);
				int ihh = image.Height;
				int whh = image.Width;
				image.Dispose();
				// An 800×600 image in a 200×200 box gives 200×150; a 300×900 image first gives
				// height 600, which is too tall, so it becomes 66×200.
				if (whh > width)
				{
					ih = ihh*width/whh;
					wh = width; 
				}
				else
				{ 
					wh = whh;
					ih = ihh;
				}
				if (ih > height)
				{
					wh = whh*height/ihh;
					ih = height;
				}
			}
			catch
			{}
			if (type==1) 
				p = wh.ToString(); 
			else
				p = ih.ToString();

			return p;
		}
		/// <summary>
		/// A logged-in member in a group other than "0" pays MemberPrice times the group's Discount
		/// percent, so 80 at discount "90" gives 72; every other case returns MemberPrice
		/// unchanged.
		/// </summary>
		public decimal getMemberPrice(string productID)
		{
			ProductDB PD = new ProductDB();
			ProductDetails product = PD.GetProductDetails(int.Parse(productID));

			if(product.IsDiscount)		//是否可以使用会员折扣
			{
				if(WebUtils.CurrentUser != null)	//已经登录的会员
				{
					int d = 100;
					if(WebUtils.CurrentUser.GroupId == "0")	//默认会员组(默认折扣为100%)
						d = 100;
					else		//非默认会员组
					{
						MemberGroupDB mgdb = new MemberGroupDB();
						MemberGroupDetails mgd = mgdb.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
						d = int.Parse(mgd.Discount);
					}
					return product.MemberPrice * d / 100;
				}
				else	//未登录的会员按照会员价格计算
					return product.MemberPrice;
			}
			else		//商品禁止折扣
				return product.MemberPrice;
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Page_Load is attached before base.OnInit, so it is in place when the Load event fires.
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
