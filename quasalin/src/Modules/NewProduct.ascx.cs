/*
 * New-product list control. Load reads the system settings, and BindNewProductList fills
 * dlNewProducts with products fetched from ProductDB. For each item the markup can call
 * GetAliPayButton, GetCurrency and getMemberPrice. The price helper scales the member price by the
 * logged-in member's group discount.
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
	public class NewProduct : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlNewProducts;
		public ConfigDetails config=new ConfigDetails();
      
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB dbConfig=new ConfigDB();
			config=dbConfig.GetSystemConfig();	
			
		}


		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public void BindNewProductList(int topNum)
		{
			ProductDB product = new ProductDB();

			OleDbDataReader dr;

			// topNum caps the number of rows; "0" and "New" go to ProductDB unchanged.
			dr = product.GetTopList("0","New",topNum);
			
			// The finally closes the reader even when DataBind throws, and Visible is set only
			// after a bind that succeeds.
			try
			{
				dlNewProducts.DataSource = dr;
				dlNewProducts.DataBind();
			}
			finally
			{
				dr.Close();
			}
			dlNewProducts.Visible = true;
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
      
		public string GetAliPayButton(string pid)
		{
			// The button appears only when AliPay is switched on in config, so this must run after
			// Page_Load; otherwise the empty string leaves the spot blank.
			if(config.AliPayOpen==true)
				return "<a href='AliPay.aspx?Pid="+pid+"' target=_blank><img src='upload/alipay_buttons/"+config.AliPayButtonImage+"' border=0></a>";
			else
				return "";
		}

		public string GetCurrency()
		{
			// Creates a new CurrencyDB and queries it on every call, so calling it once per item
			// repeats the lookup.
			CurrencyDB c=new CurrencyDB();
			return c.GetDefaultCurrencySign();
		}

		public decimal getMemberPrice(string productID)
		{
			ProductDB pro=new ProductDB();
			ProductDetails pd=pro.GetProductDetails(int.Parse(productID));

			// Discount is a percentage: group "0" keeps 100 and other groups use their Discount
			// value, so a MemberPrice of 200 with discount 85 yields 170. Products not flagged
			// IsDiscount, and anonymous visitors, get the unscaled MemberPrice.
			if(pd.IsDiscount==true)
				if(WebUtils.CurrentUser!=null)
				{
					//有当前用户
					int discount=100;
					if(WebUtils.CurrentUser.GroupId=="0")
						discount=100;
					else
					{
						MemberGroupDB m=new MemberGroupDB();
						MemberGroupDetails mgd=m.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
						// int.Parse throws FormatException on a non-numeric GroupId or Discount.
						discount=int.Parse(mgd.Discount);

					}
					// Decimal arithmetic with no rounding, e.g. 99.90 * 85 / 100 gives 84.915.
					return pd.MemberPrice*discount/100;				
				}
				else
					return pd.MemberPrice;
			else
				return pd.MemberPrice;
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
