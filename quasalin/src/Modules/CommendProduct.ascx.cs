/*
 * Renders the list of recommended products and supplies the values that each row of the list's
 * markup asks for. Page_Load replaces the default config with the stored system settings, and
 * GetAliPayButton reads those settings. BindCommendProductList fills the DataList from a data
 * reader. The price helpers apply the signed-in user's group discount to a product's member price.
 * Each helper creates its own database object on every call.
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
    public partial class CommendProduct : System.Web.UI.UserControl
    {
        /// <summary>
        /// Starts as a default settings object and is replaced in Page_Load, so anything that reads
        /// it before Load sees only defaults.
        /// </summary>
        public ConfigDetails config=new ConfigDetails();
        protected System.Web.UI.WebControls.DataList dlCommendProductts;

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
        public void BindCommendProductList(int topNum)
        {
            ProductDB productdb=new ProductDB();
            // "Commend" picks the recommended list, and topNum caps the number of rows.
            OleDbDataReader dr=productdb.GetTopList("0","Commend",topNum);
            // The finally block closes the reader even when binding throws, and the list is made
            // visible only after a bind that succeeded.
            try
            {
                dlCommendProductts.DataSource=dr;
                dlCommendProductts.DataBind();
            }
            finally
            {
                dr.Close();
            }
            dlCommendProductts.Visible=true;
        }

        public string GetTitlePic(string picMember,string title)
        {
            // A non-blank picture path gives an image tag with the title as alt text; a blank one
            // gives the title in a span with class tt. picMember must be non-null because Trim is
            // called on it.
            if(picMember.Trim()!="")
                return "<img src="+picMember+" border=0 alt="+title+">";
            else
                return "<span class=tt>"+title+"</span>";
        }

        public string GetFrameCss(string cssMember,string defaultCss)
        {
            // A blank or whitespace-only cssMember falls back to defaultCss.
            if(cssMember.Trim()=="")
                return defaultCss;
            else
                return cssMember;
        }

        public string GetAliPayButton(string pid)
        {
            // When AliPay is switched off the empty string leaves nothing in the page; otherwise
            // the link carries the product id and the configured button image.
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
            CurrencyDB currencyDB=new CurrencyDB();
            return currencyDB.GetDefaultCurrencySign();
        }

        /// <summary>
        /// 获得会员的折扣值
        /// </summary>
        public int Discount()
        {
            MemberGroupDB memberGroupDB=new MemberGroupDB();
            // Returns a percentage where 100 means full price: anonymous users and group "0" get
            // 100, and any other group gets its stored Discount. That value is parsed as an
            // integer, so a non-numeric GroupId or Discount throws.
            if(WebUtils.CurrentUser!=null)
                if(WebUtils.CurrentUser.GroupId != "0")
                {
                    MemberGroupDetails memberGroupDetails = memberGroupDB.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
                    return int.Parse(memberGroupDetails.Discount);
                }
                else
                    return 100;
            else
                return 100;
        }

        /// <summary>
        /// 获取商品的会员价格
        /// </summary>
        /// <param name="productID">商品ID</param>
        public decimal getMemberPrice(string productID)
        {
            ProductDB productDB=new ProductDB();
            ProductDetails productDetails=productDB.GetProductDetails(int.Parse(productID));
            
            // The discount applies only to flagged products with a signed-in user; in every other
            // case the plain member price is returned.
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
                    // For example, a member price of 80 with a group discount of 90 gives
                    // 80*90/100 = 72.
                    return productDetails.MemberPrice*discount/100;
                }
                else
                    return productDetails.MemberPrice;
            else
                return productDetails.MemberPrice;
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to Load; without it the settings would never be
        /// loaded.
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
