/*
 * Shows product lists for category slots configured in the site settings and supplies the values
 * that each list's markup asks for. config.ShowSort is a '|'-separated list of category IDs.
 * BindCustomProductList and getCategoryName both map a slot number No to one entry of that list,
 * so a list and its heading refer to the same category. Page_Load must load the settings before
 * either method is called; otherwise ShowSort comes from a default object. The price, currency and
 * name-shortening helpers are called per row from the markup.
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
    /// <summary>
    /// CustomProducts 的摘要说明。
    /// </summary>
    public partial class CustomProducts : System.Web.UI.UserControl
    {
        public ConfigDetails config=new ConfigDetails();
        protected System.Web.UI.WebControls.DataList dlCustomProductts;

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
        /// <param name="No">自增类别的顺序ID</param>
        /// <param name="topNum">显示数量</param>
        /// <param name="controlName">控件名称</param>
        /// <param name="sort">排序类型</param>
        public void BindCustomProductList(int No,int topNum,string controlName,string sort)
        {
            // Example: ShowSort "3|7||12" gives category 7 for slot 1, while slot 2 (empty) and
            // slot 5 (past the end) both give -1. No must be non-negative, because a negative
            // index throws.
            string showSort=config.ShowSort.ToString();
            string[] ShowSorts=showSort.Split('|');
            int getCatID=-1;
            if(No<ShowSorts.Length && ShowSorts[No]!="")
                getCatID=int.Parse(ShowSorts[No]);
            
            DataList displayControl;
            // controlName names the DataList to fill, so one method can serve several lists in the
            // control.
            displayControl=(DataList)FindControl(controlName);
            ProductDB productdb=new ProductDB();
            CategoryDB categoryDB=new CategoryDB();

            // Any exception while loading or binding is swallowed, including the one caused by a
            // controlName that finds no DataList; the list then keeps its previous contents and
            // visibility.
            OleDbDataReader dr=null;
            try
            {
                // This overload takes the category ID as an int; sort chooses the ordering and
                // topNum caps the rows.
                dr=productdb.GetTopList(getCatID, sort, topNum);
                displayControl.DataSource=dr;
                displayControl.DataBind();
                dr.Close();
                displayControl.Visible=true;
            }
            catch
            {
            }
            finally
            {
                // The null check covers the case where GetTopList throws before the reader is
                // assigned.
                if(dr!=null) dr.Close();
            }
        }

        /// <summary>
        /// 获得当前货币标记
        /// </summary>
        public string GetCurrency()
        {
            CurrencyDB currencyDB=new CurrencyDB();
            return currencyDB.GetDefaultCurrencySign();
        }

        public string GetProductName(string name, int nameLength)
        {
            // Cuts the name to nameLength characters and appends "...", so "Keyboard" with
            // nameLength 3 becomes "Key...". Names that are not longer than nameLength are
            // returned unchanged, and a negative nameLength makes Remove throw.
            if (name.Length > nameLength)
            {
                name = name.Remove(nameLength, name.Length - nameLength) + "...";
            }
            return name;
        }
        /// <summary>
        /// 获取商品的会员价格
        /// </summary>
        /// <param name="productID">商品ID</param>
        public decimal getMemberPrice(string productID)
        {
            ProductDB productDB = new ProductDB();
            ProductDetails productDetails = productDB.GetProductDetails(int.Parse(productID));

            // Same rule as the other lists: 100 for anonymous users or group "0", otherwise the
            // group's Discount percentage. For example, 50 at 60 gives 30.
            if (productDetails.IsDiscount)
                if (WebUtils.CurrentUser != null)
                {
                    int discount = 100;
                    if (WebUtils.CurrentUser.GroupId == "0")
                        discount = 100;
                    else
                    {
                        MemberGroupDB memberGroupDB = new MemberGroupDB();
                        MemberGroupDetails memberGroupDetails = memberGroupDB.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
                        discount = int.Parse(memberGroupDetails.Discount);
                    }
                    return productDetails.MemberPrice * discount / 100;
                }
                else
                    return productDetails.MemberPrice;
            else
                return productDetails.MemberPrice;
        }

        /// <summary>
        /// 根据自增类别的顺序ID获取分类名称
        /// </summary>
        /// <param name="No">类别顺序ID</param>
        /// <param name="sort">获取名称类型1前台分类名称, 2后台分类名称</param>
        public string getCategoryName(int No, int sort)
        {
            string returnValue="";
            string showSort=config.ShowSort.ToString();
            string[] ShowSorts=showSort.Split('|');
            int getCatID=-1;
            // Uses the same slot lookup as BindCustomProductList; an empty or out-of-range slot
            // returns the empty string.
            if(No<ShowSorts.Length && ShowSorts[No]!="")
            {
                getCatID=int.Parse(ShowSorts[No]);
                CategoryDB categoryDB=new CategoryDB();
                DataTable categoryTable=categoryDB.GetCategories(getCatID);
                // Column 1 of the first row is returned whatever the value of sort, and a table
                // with no rows gives the empty string.
                if(categoryTable.Rows.Count!=0)
                    if(sort==1)
                        returnValue = categoryTable.Rows[0][1].ToString();
                    else
                        returnValue = categoryTable.Rows[0][1].ToString();
            }
            return returnValue;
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
