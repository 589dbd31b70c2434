/*
 * Gives the currency control's markup the stored system settings through config and localized text
 * through GetResourceString, which passes the key on to WebUtils.GetString.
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

namespace quasalin.Modules
{
    public partial class Currency : System.Web.UI.UserControl
    {
        /// <summary>
        /// Holds a default instance until Page_Load replaces it with the stored system settings.
        /// </summary>
        public ConfigDetails config=new ConfigDetails();

        private void Page_Load(object sender, System.EventArgs e)
        {
            ConfigDB configDB=new ConfigDB();
		    config=configDB.GetSystemConfig();
        }

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Attaching Page_Load here is the only thing that makes the settings load.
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
