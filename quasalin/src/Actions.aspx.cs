/*
 * Carries out one-shot shop actions chosen by the action query value: switching currency, removing
 * a cart item, emptying the cart, counting a product view, saving a favourite, and sending error
 * and order emails. The cart ID is looked up on every request before the switch, and the cart
 * cases use it. Most cases end in a server redirect. Favorite instead writes a message script
 * followed by a redirect script. A missing or unknown action matches no case and produces an empty
 * response.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security; // Membership
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using quasalin.Utility;
using System.Text;
namespace quasalin
{
	/// <summary>
	/// Actions 的摘要说明。
	/// </summary>
	public class Actions : Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			ShoppingCartDB shoppingCartDB = new ShoppingCartDB();
			string shoppingCartID = shoppingCartDB.GetShoppingCartId();

			// 在此处放置用户代码以初始化页面
			string action = Request.QueryString["action"];
			// A null action becomes an empty string and is trimmed, so padded values still match.
			// No case handles the empty string.
			switch( ( action ?? "" ).Trim() )
			{
				case "Currency":
					if( Request.QueryString["curr"] != null )
					{
						CurrencyDB db = new CurrencyDB();
						// The currency code is turned into its ID and kept in session as text.
						// Without a referrer the user is sent to Default.aspx.
						int curr = db.GetCurrencyIDByCode( Request.QueryString["curr"].ToString() );
						Session["Currency"] = curr.ToString();
						Response.Redirect( Request.UrlReferrer != null ? Request.UrlReferrer.AbsoluteUri : "Default.aspx" ); 
					}
					
					break;
				case "DeleteCartItem":
					// pid must be numeric. items and choice are passed on as raw strings and may
					// be null.
					shoppingCartDB.RemoveItem( shoppingCartID, int.Parse( Request.QueryString["pid"] ), 
						Request.QueryString["items"], Request.QueryString["choice"] );
					Response.Redirect( "ShoppingCart.aspx" );
					break;
				case "EmptyCart":
					shoppingCartDB.ClearCart( shoppingCartID );
					Response.Redirect( "ShoppingCart.aspx" );
					break;
				case "ProductHits":
					// 更新产品被查看的次数
					ProductDB productDB = new ProductDB();
					// Adds one view to the product and writes nothing back.
					productDB.UpdateProductHits( int.Parse( Request.QueryString["productID"] ), 1 );
					break;
				case "Favorite":
					if( WebUtils.CurrentUser == null )
					{
						Response.Write( WebUtils.ShowMsg( GetResourceString("PleaseLogin") ) );
						
					}
					else
					{
						FavoriteDB db = new FavoriteDB();
						// A nonzero count means the member already saved this product, so no
						// second row is added and only a message is shown.
						if( db.GetCount(WebUtils.CurrentUser.MemberID, int.Parse(Request.QueryString["ProductID"])) != 0 )
						{
							Response.Write( WebUtils.ShowMsg( GetResourceString("HadFavourite") ) );
						}
						else
						{
							db.AddFavorite( WebUtils.CurrentUser.MemberID, int.Parse( Request.QueryString["ProductID"] ), System.DateTime.Now );
							Response.Write( WebUtils.ShowMsg( GetResourceString("FavouriteSucc") ) );
						}
					}
					// After the message, the user returns to the referring page. Failing that,
					// ReturnUrl is used only when IsLocalUrl accepts it, otherwise Default.aspx.
					if( Request.UrlReferrer != null )
						Response.Write( WebUtils.Redirect( Request.UrlReferrer.AbsoluteUri ) );
					else
						Response.Write( WebUtils.Redirect( WebUtils.IsLocalUrl( Request.QueryString["ReturnUrl"] ) ? Request.QueryString["ReturnUrl"] : "Default.aspx" ) );
					break;

				case "SendErrorEmail":
					try
					{
						// The report is HTML joined with <br> from query values exactly as sent.
						// Any failure while building or sending it is swallowed, so the request
						// ends without an error page.
						string s = "访问者IP：" + Request.ServerVariables["REMOTE_ADDR"] + "<br>"; 
						s = s + "出错时间：" + System.DateTime.Now.ToString() + "<br>"; 
						s = s + "出错页面：" + Request.QueryString["Page"] + "<br>"; 
						s = s + "错误信息：" + Request.QueryString["ErrorMessage"] + "<br>"; 
						s = s + "出错关键：" + Request.QueryString["ErrorTargetSite"] + "<br><br>"; 
						s = s + "详细信息：<br>" + Request.QueryString["ErrorBody"] + "<br>"; 
			
						WebUtils.SendErrorEMail( s );
					}
					catch{}
					break;

				case "SendOrderEmail":
					// OrderID is required and must be numeric or int.Parse throws. Nothing is sent
					// unless the logged-in member placed the order.
					int orderId = int.Parse( Request.QueryString["OrderID"] );
					
					OrderDB orderDB = new OrderDB();
					OrderDetails o = orderDB.GetOrderDetails( orderId );
					// An order is mailed only to the member who placed it.
					if( WebUtils.CurrentUser == null || o.MemberID != WebUtils.CurrentUser.MemberID )
						break;

					ConfigDB configDB = new ConfigDB();
					ConfigDetails c = configDB.GetSystemConfig();

					// Builds the HTML order summary in a fixed sequence: a header with site name,
					// account and order number, then one table row per item, then price totals,
					// buyer block, receiver block, and finally time and remark.
					StringBuilder sb = new StringBuilder();
					sb.Append( "           " + c.SiteName + 
						"           <br>\r\n"  + GetResourceString("OrderEmail_Account") +  WebUtils.CurrentUser.Name +
						"<br>\r\n" + GetResourceString("OrderEmail_OrderNo") +  orderDB.GetOrderNo( orderId ) + "<br>\r\n" +
						"========================================<br>\r\n" +
						"<table>\r\n" +
						"<tr>\r\n" +
						"<td>" + GetResourceString("OrderEmail_Sort") + " </td>\r\n" +
						"<td>" + GetResourceString("OrderEmail_ProductName") + "     </td>\r\n" +
						"<td>" + GetResourceString("OrderEmail_Quantity") + "     </td>\r\n" +
						"<td>" + GetResourceString("OrderEmail_UnitPrice") + "     </td>\r\n" +
						"<td>" + GetResourceString("OrderEmail_SumPrice") + "</td>\r\n" +
						"</tr>\r\n");
					
					int allQuantity = 0;
					int k = 0;
					OleDbDataReader dr = orderDB.GetOrderItems( orderId );
					while( dr.Read() )
					{
						// k numbers the rows from 1 in the order the reader returns them.
						k++;
						// Option lines from GetItemNames follow the product name in the same cell.
						// Prices are reparsed from their string form and printed in fixed-point
						// format.
						sb.Append( "<tr>" + "<td valign=top>" + k + "</td><td valign=top>" + dr["ProductName"] + 
							GetItemNames( dr["OrderProductID"].ToString() ) + "</td><td align=center valign=top>" + dr["Quantity"] +
							"</td><td valign=top>" + string.Format("{0:f}", decimal.Parse(dr["UnitPrice"].ToString())) +
							"</td><td valign=top>" + string.Format("{0:f}", decimal.Parse(dr["SubPrice"].ToString())) +
							"</td></tr>\r\n"  );

						allQuantity += int.Parse( dr["Quantity"].ToString() );
					}
					dr.Close();
					sb.Append( "</table>" + "----------------------------------------<br>\r\n");
					sb.Append( GetResourceString("OrderEmail_ProductTotalPrice") + string.Format( "{0:f}",o.ProductPrice ) + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_CustomItemPrice") + string.Format( "{0:f}", o.CustomItemPrice ) + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_ShipPrice") + string.Format( "{0:f}", o.ShipPrice ) + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_TotalPrice") + string.Format( "{0:f}", o.TotalPrice ) + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_AdvancePayment") + string.Format( "{0:f}",o.AdvancePayment ) + "<br>\r\n" );
					sb.Append( "<br>----------------------------------------<br>\r\n" );
					// The amount due is total minus advance payment, so a total of 120.00 with
					// 20.00 paid in advance prints 100.00. The same figure fills [Pay] below.
					sb.Append( GetResourceString("OrderEmail_Pay") +  string.Format( "{0:f}",o.TotalPrice - o.AdvancePayment ) + "<br>\r\n" );
					sb.Append( "----------------------------------------<br>\r\n");
					sb.Append( GetResourceString("OrderEmail_BuyerName") + o.BuyerName + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_BuyerAccount") + WebUtils.CurrentUser.Name + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_Phone") + o.BuyerPhone + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_Email") + o.BuyerEmail + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_BuyerAddress") + o.BuyerAddress + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_Postalcode") + o.BuyerPostalcode + "<br>\r\n" );
					sb.Append( "----------------------------------------<br>\r\n");
					sb.Append( GetResourceString("OrderEmail_ReceiverName") + o.ReceiverName + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_Phone") + o.ReceiverPhone + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_Email") + o.ReceiverEmail + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_ReceiverAddress") + o.ReceiverAddress + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_Postalcode") + o.ReceiverPostalcode + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_ShippingTime") + o.ShipTime + "<br>\r\n" );
					sb.Append( "----------------------------------------<br>\r\n");
					sb.Append( GetResourceString("OrderEmail_OrderTime") + o.OrderTime.ToString( "yyyy-MM-dd HH:mm" ) + "<br>\r\n" );
					sb.Append( GetResourceString("OrderEmail_Remark") + o.Remark + "<br>\r\n");

					
					EmailDB emailDB = new EmailDB();
					// The template's Centent text holds [OrderNumber], [Pay] and [Order]
					// placeholders, which are replaced for both sends.
					EmailDetails email = emailDB.GetEmailDetails( 3 );

					try
					{
						// Sent first to the BEmail address from the query, then to the store's
						// configured address. Each send has its own try, so one failing send does
						// not stop the other, and neither failure is reported.
						WebUtils.SendEMail( Request.QueryString["BEmail"], GetResourceString("OrderInfo"),
							email.Centent.Replace( "[OrderNumber]", orderDB.GetOrderNo( orderId ) ).Replace( "[Pay]", string.Format("{0:f}",o.TotalPrice - o.AdvancePayment ) ).
							Replace( "[Order]", sb.ToString() ) );
					}
					catch{}
					try
					{
						WebUtils.SendEMail( c.Email, GetResourceString("OrderInfo"),
							email.Centent.Replace( "[OrderNumber]", orderDB.GetOrderNo( orderId ) ).Replace( "[Pay]", string.Format("{0:f}",o.TotalPrice - o.AdvancePayment ) ).
							Replace( "[Order]", sb.ToString() ) );
					}
					catch{}

					break;
			}
		}

		/// <summary>
		/// Returns HTML listing the chosen options of one order line, taking the name from column 4
		/// and a surcharge from column 5. A 2.5 surcharge gives "Name(&lt;MoreAdd text&gt; 2.5
		/// )&lt;br&gt;". A zero surcharge appends just the name with no break. No rows gives an
		/// empty string.
		/// </summary>
		public string GetItemNames( string orderProductID )
		{
			string itemNames = "";
			OrderDB orderDB = new OrderDB();
			OleDbDataReader dr = orderDB.GetOrderProductItems( int.Parse( orderProductID ) );
			if( dr.HasRows )
			{
				itemNames = "<br><font color=blue>";
				while( dr.Read() )
				{
					itemNames += dr.GetString(4) + ( dr.GetDecimal(5) != 0 ? "(" + GetResourceString("MoreAdd") + " " + dr.GetDecimal(5).ToString()  + " )<br>" : "" );
				}
				itemNames += "</font>";
			}
			dr.Close();

			return itemNames;
		}
		/// <summary>
		/// Resource text lookup shared by this page's messages and the order email.
		/// </summary>
		public string GetResourceString( string str )
		{
			return WebUtils.GetString( str );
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
