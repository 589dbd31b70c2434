/*
 * Answers small query-string requests by either writing plain text or doing a side effect. Each
 * recognised key routes to one handler. The keys are checked independently, so a single request
 * can trigger several handlers in turn.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security; // Membership
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using quasalin.Utility;

namespace quasalin
{
	/// <summary>
	/// Ajax 的摘要说明。
	/// </summary>
	public class AJAX : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			BindActive();
		}

		private void BindActive()
		{
			// Each test is a separate if, not an else-if, so a request carrying both parent_id and
			// q runs both handlers in this order. int.Parse throws on a missing or non-numeric
			// number.
			if( Request.QueryString["parent_id"] != null )
				BindChild( int.Parse(Request.QueryString["parent_id"]) );
			
			if( Request.QueryString["product_category_id"] != null )
				BindFieldValues( int.Parse( Request.QueryString["product_category_id"] ) );

			// Only q is tested, but recordID must also be present and numeric or int.Parse throws
			// before the cart is touched.
			if( Request.QueryString["q"] != null )
				BindShoppingCart( int.Parse( Request.QueryString["recordID"] ), int.Parse( Request.QueryString["q"] ) );

			if( Request.QueryString["action"] == "del" )
				DeleteInstall();
		}

		private void BindChild( int parentID )
		{
			string aj = "";
			ShippingAreaDB d = new ShippingAreaDB();
			OleDbDataReader dr = d.GetSubAreas( parentID );
			// Every row is prefixed with a comma, so the output starts with one: rows (5,"A") and
			// (6,"B") give ",5|A,6|B", and no rows give an empty response.
			while( dr.Read() )
				aj = aj + "," + dr[ 0 ].ToString() + "|" + dr[ 1 ].ToString();
			dr.Close ();
			Response.Write( aj );
		}

		private void BindFieldValues( int categoryID )
		{
		}

		private void BindShoppingCart( int recordID, int q )
		{
			ShoppingCartDB db = new ShoppingCartDB();
			db.UpdateItem( recordID, q );
		}

		private void DeleteInstall()
		{
			// 只有管理员可删除安装目录
			if( WebUtils.CurrentUser == null || new AdminDB().GetAdminCount( WebUtils.CurrentUser.MemberID ) == 0 )
				return;
			string instalPath = Server.MapPath( "Install/" ); 
			WebUtils.DeleteFolder( instalPath );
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
