/*
 * Sibling-category list. Load works out which top-level category the visitor is in and binds
 * rptNextCategory to that category's sub-categories. The category comes from CatID in the query
 * string or, failing that, from the first category of the product named by PID. Its Depth decides
 * how far to climb: 0 stays put, 1 goes to the parent, 2 to the grandparent. The control binds on
 * every request and shows nothing when neither parameter is present or the depth is outside 0 to
 * 2.
 */
namespace quasalin.Modules {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using System.Data.OleDb;
	using quasalin.Utility;
	using quasalin.Utility.Common;

	public class NextCat : System.Web.UI.UserControl {
		protected System.Web.UI.WebControls.Repeater rptNextCategory;
		public ConfigDetails config = new ConfigDetails();
      
		private void Page_Load(object sender,System.EventArgs e) {
			CategoryDB myCategory = new CategoryDB();
			ConfigDB dbconfig = new ConfigDB();

			config = dbconfig.GetSystemConfig();

			// An empty CatID counts as absent and falls through to the PID branch; a non-numeric
			// one throws FormatException.
			if(Request.QueryString["CatID"] != null && Request.QueryString["CatID"] != "") {
				int catID = int.Parse(Request.QueryString["CatID"]);
				CategoryDetails mycat = myCategory.GetCategoryDetails(catID);
				// The depth tests are separate ifs, but only one can hold for a given Depth, so at
				// most one bind happens.
				if(mycat.Depth == 0) {
					OleDbDataReader dr = myCategory.GetSubCategories(catID);
					
					this.rptNextCategory.DataSource = dr;
					this.rptNextCategory.DataBind();
					dr.Close();
				}
				// The parent's children are this category's siblings, so the list stays the same
				// anywhere on that level.
				if(mycat.Depth == 1) {
					catID = mycat.ParentID;
					OleDbDataReader dr1 = myCategory.GetSubCategories(catID);

					this.rptNextCategory.DataSource = dr1;
					this.rptNextCategory.DataBind();
					dr1.Close();

				}
				// Climbs two levels with an extra lookup, e.g. category 30 whose parent is 12,
				// whose parent is 3, binds the children of 3.
				if(mycat.Depth == 2) {
					catID = mycat.ParentID;
					CategoryDetails parentcat = myCategory.GetCategoryDetails(catID);
					catID=parentcat.ParentID;
				
					OleDbDataReader dr2 = myCategory.GetSubCategories(catID);

					this.rptNextCategory.DataSource = dr2;
					this.rptNextCategory.DataBind();
					dr2.Close();
				}
			}
			else if(Request.QueryString["PID"] != null) {
              CatProductDB pc = new CatProductDB();
			  int pid = int.Parse(Request.QueryString["PID"]);
			  // Only the product's first category is used, so a product filed under several
			  // categories always shows that one category's siblings.
			  int strCatID = pc.GetFirstProductCategoryID(pid);

			  CategoryDetails mycat = myCategory.GetCategoryDetails(strCatID);
			  // Same depth handling as the CatID branch, applied to the product's category.
			  if(mycat.Depth == 0) {
			    OleDbDataReader dr = myCategory.GetSubCategories(strCatID);
					
			    this.rptNextCategory.DataSource = dr;
			    this.rptNextCategory.DataBind();
			    dr.Close();
			  }
			  if(mycat.Depth == 1) {
			    strCatID = mycat.ParentID;
			    OleDbDataReader dr1 = myCategory.GetSubCategories(strCatID);

			    this.rptNextCategory.DataSource = dr1;
			    this.rptNextCategory.DataBind();
			    dr1.Close();
			  }
			  if(mycat.Depth == 2) {
			    strCatID = mycat.ParentID;
			    CategoryDetails parentcat = myCategory.GetCategoryDetails(strCatID);
			    strCatID=parentcat.ParentID;
				
			    OleDbDataReader dr2 = myCategory.GetSubCategories(strCatID);

			    this.rptNextCategory.DataSource = dr2;
			    this.rptNextCategory.DataBind();
			    dr2.Close();
			  }
 
			}
		
		}

		public string GetResourceString(string str) {
			return WebUtils.GetString(str);
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
