/*
 * Renders a two-level category navigation. BindNavList binds the top-level categories to
 * dlNavList, and as each row is bound, the ItemDataBound handler fills that row's nested dlChild
 * list with its subcategories. The nested binds run inside the outer DataBind, so the outer reader
 * stays open while each child reader is opened and closed.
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
    public partial class DefaultCat : System.Web.UI.UserControl
    {
        public ConfigDetails config=new ConfigDetails();
        protected System.Web.UI.WebControls.DataList dlNavList;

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
        public void BindNavList()
        {
            CategoryDB categoryDB=new CategoryDB();
            // Parent ID 0 selects the top-level categories.
            OleDbDataReader dr=categoryDB.GetSubCategories(0);
            dlNavList.DataSource=dr;
            dlNavList.DataBind();
            // The reader is closed only after DataBind returns, which is after every row's child
            // list has been bound.
            dr.Close();
        }

        public string GetTitlePic(string picMember,string title)
        {
            // Returns an image with the title as alt text when a picture path is set, and
            // otherwise the title in a span.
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
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.dlNavList.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dlNavList_ItemDataBound);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Runs once for each bound row. It takes the row's category ID from dlNavList.DataKeys at
        /// the row's index, so the DataList needs its key field set, and each item must contain a
        /// DataList named dlChild.
        /// </summary>
        private void dlNavList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            DataList dlChild = (DataList)e.Item.FindControl("dlChild");
            CategoryDB categoryDB=new CategoryDB();
            // int.Parse throws if the key is not numeric.
            OleDbDataReader dr=categoryDB.GetSubCategories(int.Parse(dlNavList.DataKeys[e.Item.ItemIndex].ToString()));
            dlChild.DataSource=dr;
            dlChild.DataBind();
            dr.Close();
        }
    }
}
