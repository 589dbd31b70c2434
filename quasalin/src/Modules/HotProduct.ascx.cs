/*
 * Renders the hot products list and the per-row helpers its markup calls. Page_Load swaps the
 * default config for the stored system settings, which GetAliPayButton depends on.
 * BindHotProductList fills dlHotProducts from a data reader. getMemberPrice applies the signed-in
 * user's group discount to a product's member price.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using quasalin.Utility;
using System.Data.OleDb;

namespace quasalin.Modules
{
    public partial class HotProduct : System.Web.UI.UserControl
    {
        /// <summary>
        /// Holds a default instance until Page_Load loads the system settings.
        /// </summary>
        public ConfigDetails config=new ConfigDetails();
        protected System.Web.UI.WebControls.DataList dlHotProducts;

        private void Page_Load(object sender, System.EventArgs e)
        {
            ConfigDB configDB=new ConfigDB();
		    config=configDB.GetSystemConfig();
        }

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        /// <summary>
        /// 绑定数据列表
        /// </summary>
        /// <param name="topNum">显示数量</param>
        public void BindHotProductList(int topNum)
        {
            ProductDB productdb=new ProductDB();
            // "Hot" selects the hot list, and topNum caps the number of rows.
            OleDbDataReader dr=productdb.GetTopList("0","Hot",topNum);
            // The finally block closes the reader even if binding throws, and the list becomes
            // visible only after a successful bind.
            try
            {
                dlHotProducts.DataSource=dr;
                dlHotProducts.DataBind();
            }
            finally
            {
                dr.Close();
            }
            dlHotProducts.Visible=true;
        }

        public string GetTitlePic(string picMember,string title)
        {
            // Both arguments must be non-null. A blank picture path falls back to the title in a
            // span with class tt.
            if(picMember.Trim()!="")
                return "<img src="+picMember+" border=0 alt="+title+">";
            else
                return "<span class=tt>"+title+"</span>";
        }

        public string GetFrameCss(string cssMember,string defaultCss)
        {
            // Whitespace-only values count as blank and give defaultCss.
            if(cssMember.Trim()=="")
                return defaultCss;
            else
                return cssMember;
        }

        public string GetAliPayButton(string pid)
        {
            // The link goes to AliPay.aspx with the product id and shows the configured button
            // image; when AliPay is switched off the result is the empty string.
            if(config.AliPayOpen)
            {
                return "<a href='AliPay.aspx?Pid="+pid+"' target=_blank><img src='upload/alipay_buttons/"+config.AliPayButtonImage+"' border=0></a>";
            }
            else
                return "";
        }

        /// <summary>
        /// 获得当前货币标记
        /// </summary>
        public string GetCurrency()
        {
            // Each call goes through a fresh CurrencyDB.
            CurrencyDB currencyDB=new CurrencyDB();
            return currencyDB.GetDefaultCurrencySign();
        }
        /// <summary>
        /// 获取商品的会员价格
        /// </summary>
        /// <param name="productID">商品ID</param>
        public decimal getMemberPrice(string productID)
        {
            ProductDB productDB=new ProductDB();
            ProductDetails productDetails=productDB.GetProductDetails(int.Parse(productID));
            
            // Only flagged products with a signed-in user get the group discount, and group "0"
            // counts as 100.
            if(productDetails.IsDiscount)
                if(WebUtils.CurrentUser!=null)
                {
                    int discount=100;
                    if(WebUtils.CurrentUser.GroupId=="0")
                     discount=100;
                    else
                    {
                        MemberGroupDB memberGroupDB=new MemberGroupDB();
                        MemberGroupDetails memberGroupDetails=memberGroupDB.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
                        discount=int.Parse(memberGroupDetails.Discount);
                    }
                    // For example, a member price of 120 with a discount of 85 gives 120*85/100 =
                    // 102.
                    return productDetails.MemberPrice*discount/100;
                }
                else
                    return productDetails.MemberPrice;
            else
                return productDetails.MemberPrice;
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to Load.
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
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
