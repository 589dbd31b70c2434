/*
 * Shows the active ads in the left column. Page_Load loads the system settings and, on the first
 * request only, binds rptLeftADs from a data reader.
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
    /// LeftADs 的摘要说明。
    /// </summary>
    public partial class LeftAD : System.Web.UI.UserControl
    {
        public ConfigDetails config=new ConfigDetails();
        protected System.Web.UI.WebControls.Repeater rptLeftADs;

        private void Page_Load(object sender, System.EventArgs e)
        {
            ConfigDB configDB=new ConfigDB();
		    config=configDB.GetSystemConfig();

            // Postbacks skip this bind, so the repeater is filled here only on the first request.
            if(!Page.IsPostBack)
                BindActiveLeftADs();
        }

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        private void BindActiveLeftADs()
        {
            ADDB adDB=new ADDB();
            OleDbDataReader dr=adDB.GetADs(2, true);
            rptLeftADs.DataSource=dr;
            rptLeftADs.DataBind();
            // The reader is closed right after DataBind, once the repeater has read all rows.
            dr.Close();
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to Load, and Page_Load is where the ads get
        /// bound.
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
