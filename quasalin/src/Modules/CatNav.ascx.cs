/*
 * Builds a two-level category menu: BindNavList binds the top-level categories to dlNavList, and
 * as each row is bound, the ItemDataBound handler fills that row's nested dlChild list with its
 * subcategories. GetTitlePic and GetFrameCss are template helpers that choose between an image or
 * a text title and between a stored or a default CSS class.
 */
namespace quasalin.Modules {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using quasalin.Utility;

	public class CatNav : System.Web.UI.UserControl{
		public ConfigDetails config=new ConfigDetails();
		protected System.Web.UI.WebControls.DataList dlNavList;

		private void Page_Load(object sender, System.EventArgs e) {
			ConfigDB cdb = new ConfigDB();
			config=cdb.GetSystemConfig();
		}

		public string GetResourceString(string str){
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 绑定导航栏
		/// </summary>
		public void BindNavList(){
			CategoryDB cb=new CategoryDB();
			// Parent id 0 selects the top level of the category tree.
			OleDbDataReader opr=cb.GetSubCategories(0);
			dlNavList.DataSource=opr;
			dlNavList.DataBind();
			opr.Close();
		}

		public string GetTitlePic(string picMember,string title){
			string titleHtml;
			// A path that is blank or only whitespace falls back to a text title styled with class
			// tt.
			if (picMember.Trim()!="")
				titleHtml="<img src=" + picMember + " border=0 alt=" + title + ">";
			else
				titleHtml="<span class=tt>" + title + "</span>";			
			return titleHtml;
		}

		public string GetFrameCss(string cssMember,string defaultCss){
			// Whitespace-only values count as empty and yield the default class.
			if(cssMember.Trim()=="")
				return defaultCss;
			else
				return cssMember;
		}

		protected override void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() {    
			this.dlNavList.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dlNavList_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void dlNavList_ItemDataBound(object sender, DataListItemEventArgs e){
			// The item template must contain a DataList with id dlChild; if it does not, the cast
			// yields null and the DataSource assignment below throws.
			DataList dlChild=(DataList)e.Item.FindControl("dlChild");
			CategoryDB cdb = new CategoryDB();
			// DataKeys holds each row's key by item index and must parse as an integer category
			// id; one database query runs for every top-level row.
			OleDbDataReader odr=cdb.GetSubCategories(int.Parse(dlNavList.DataKeys[e.Item.ItemIndex].ToString()));
			dlChild.DataSource=odr;
			dlChild.DataBind();		
			odr.Close();		
		}
	}
}
