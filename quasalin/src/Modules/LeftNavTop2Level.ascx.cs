/*
 * Two-level category navigation. On the first request Load binds rptTopCategory to the top
 * categories, and the repeater's markup then asks for each category's children. GetStrSubCategory
 * returns those children as a string of links. It picks a dynamic list URL or a static page URL
 * according to config.html, so config must be loaded before it runs. GetSubCategory returns the
 * same children as a reader instead, and GetCategoryHeadAD looks up a category's head ad text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data.OleDb;
using quasalin.Utility;
using quasalin.Utility.Common;
using quasalin.Utility.TagReplace;

namespace quasalin.Modules
{
	public class LeftNavTop2Level : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rptTopCategory;
		protected System.Web.UI.WebControls.DataList dlLeftNav;
		public ConfigDetails config=new ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB dbConfig=new ConfigDB();
			config=dbConfig.GetSystemConfig();

			
			// On postbacks the repeater is not rebound here, but config is still reloaded on every
			// request because the link helpers read it.
			if(!this.IsPostBack)
			BindLeftNavTopCategory();
		}
      
		public string GetCategoryHeadAD(string catID)
		{
			CategoryDB category=new CategoryDB();
			// Returns only the HeadAd member of the category details; a non-numeric catID throws
			// FormatException.
			return category.GetCategoryDetails(int.Parse(catID)).HeadAd;
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetTitlePic(string picMember,string title)
		{
			string strTitle;
			if(picMember.Trim()!="")
			{
				strTitle = "<img src=" + picMember + " border=0 alt=" + title + ">";
			}
			else
			{
				strTitle = "<span class=tt>" + title + "</span>";
			}
			return strTitle;
		}

		public string GetFrameCss(string cssMember,string defaultCss)
		{
			string strCss;
			if(cssMember.Trim()=="")
			{
				strCss = defaultCss;
			}
			else
			{
				strCss = cssMember;
			}
			return strCss;
		}


		public void BindLeftNavTopCategory()
		{
		  CategoryDB myCategory=new CategoryDB();
		  OleDbDataReader dr=myCategory.GetTopCategories();
		  rptTopCategory.DataSource=dr;
		  rptTopCategory.DataBind();
		  dr.Close();
		}

		public OleDbDataReader GetSubCategory(string categoryID)
		{
			CategoryDB category=new CategoryDB();
			return category.GetSubCategoriesOnLeftNav(int.Parse(categoryID));
		}
		public string GetStrSubCategory(string categoryID,string str)
		{
			// Every link is followed by str, so the separator also trails the last link; with no
			// sub-categories the result stays an empty string.
			string subCategoryLinks="";
			CategoryDB category=new CategoryDB();
			OleDbDataReader dr = category.GetSubCategoriesOnLeftNav(int.Parse(categoryID));

				while(dr.Read())
				{	if (config.html=="")
					{
						subCategoryLinks += 
							"<a href='List.aspx?CatID=" 
							+ dr[0]
							+ "' class='subcategory'>"
							+ dr[1].ToString() 
							+ "</a>"
							+str;
					}
					else
					{
						subCategoryLinks += 
							"<a href='categories/Category_" 
							+ dr[0]
							+ "."+config.html+"' class='subcategory'>"
							+ dr[1].ToString() 
							+ "</a>"
							+str;
					}
				}
				// The reader is not returned, so it is closed here once the loop has consumed
				// every row.
				dr.Close();
				return subCategoryLinks;
			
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
