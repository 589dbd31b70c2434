/*
 * Shows a list of reviews. Bind fills dgList from a data reader over the default reviews, and
 * Page_Load loads the system settings for the markup.
 */
using System;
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
    public partial class Guest : System.Web.UI.UserControl
    {
        public ConfigDetails config=new ConfigDetails();
        protected System.Web.UI.WebControls.DataList dgList;

        private void Page_Load(object sender, System.EventArgs e)
        {
            ConfigDB configDB=new ConfigDB();
            config=configDB.GetSystemConfig();
        }

        /// <summary>
        /// Bind the review list
        /// </summary>
        public void Bind(int number)
        {
            ReviewDB reviewDB=new ReviewDB();
            // number is passed straight to GetDefaultReviews, and the reader is closed once
            // DataBind has read the rows.
            OleDbDataReader dr=reviewDB.GetDefaultReviews(number);
            dgList.DataSource=dr;
            dgList.DataBind();
            dr.Close();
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
