/*
 * Builds the help section as one HTML string: a single-row table with one column per article
 * category. Each column is headed by a link to the category and followed by links to its articles.
 * Links point either at dynamic pages or at static files, depending on whether config.html is set,
 * so Page_Load must load the settings first. The five colour arguments go straight into bgcolor
 * and font color attributes.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using quasalin.Utility;

namespace quasalin.Modules
{
    public partial class Helper : System.Web.UI.UserControl
    {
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
        public string GetHelp(string bgcolor1,string bgcolor2,string bgcolor3,string bgcolor4,string bgcolor5)
        {
            // A missing ShopFolder setting leaves just "/", and a setting of "shop/" gives
            // "/shop/".
            string ShopFolder="/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"];
            ArticleDB articleDB=new ArticleDB();
            ArticleCategoryDB articleCategoryDB=new ArticleCategoryDB();
            // Each returned row needs ArticleCategoryID, CategoryName, Url and NewWindow columns.
            DataTable dataTable=articleCategoryDB.GetArticleCategorysDS(4,1).Tables[0];
            string str="<table border=0 cellpadding=0 cellspacing=1 bgcolor="+bgcolor1+" width=100%><tr>";
            for(int i=0;i<dataTable.Rows.Count;i++)
            {
                str=str+"<td align=center valign=top bgcolor="+bgcolor2+"><table border=0 cellpadding=0 cellspacing=0 width=100%><tr><td align=center bgcolor="+bgcolor3+" height=20><font color="+bgcolor4+">◇</font> ";
                // Only the exact text "True" opens the links in a new window.
                string strNewWindow=dataTable.Rows[i]["NewWindow"].ToString()=="True" ? "_blank" : "_self";
                // A category with its own Url links there directly. Otherwise an empty config.html
                // links to HelpList.aspx, and a set one links to a static page; for example,
                // category 5 with html "htm" gives "/shop/helps/help_5.htm".
                if(dataTable.Rows[i]["Url"].ToString()=="")
                    if(config.html=="")
                        str=str+"<a href='"+ShopFolder+"HelpList.aspx?id="+dataTable.Rows[i]["ArticleCategoryID"].ToString()+"' target="+strNewWindow+"><font color="+bgcolor4+">"+dataTable.Rows[i]["CategoryName"].ToString()+"</font></a></td></tr>";
                    else
                        str=str+"<a href='"+ShopFolder+"helps/help_"+dataTable.Rows[i]["ArticleCategoryID"].ToString()+"."+config.html+"' target="+strNewWindow+"><font color="+bgcolor4+">"+dataTable.Rows[i]["CategoryName"].ToString()+"</font></a></td></tr>";
                else
                    str=str+"<a href='"+dataTable.Rows[i]["Url"]+"' target="+strNewWindow+"><font color="+bgcolor4+">"+dataTable.Rows[i]["CategoryName"].ToString()+"</font></a></td></tr>";

                string articleTarget="_self";
                if(dataTable.Rows[i]["NewWindow"].ToString()=="True")
                    articleTarget="_blank";
                    
                // The articles are queried once per category and returned in ascending order.
                DataTable articles=articleDB.GetArticlesDS("",int.Parse(dataTable.Rows[i]["ArticleCategoryID"].ToString()),4,"asc").Tables[0];
                for(int j=0;j<articles.Rows.Count;j++)
                {
                    // Dynamic article links carry both the category id and the article id and are
                    // relative, with no ShopFolder prefix. Static links follow the pattern
                    // helps/Help_5_12.htm.
                    if(config.html=="")
                        str=str+"<tr><td align=center height=20  bgcolor=#FFFFFF>·<a href='HelpList.aspx?id="+dataTable.Rows[i]["ArticleCategoryID"].ToString()+"&aid="+articles.Rows[j]["ArticleID"].ToString()+"' target='"+articleTarget+"'><font color="+bgcolor5+">"+articles.Rows[j]["Title"].ToString()+"</font></a></td></tr>";
                    else
                        str=str+"<tr><td align=center height=20  bgcolor=#FFFFFF>·<a href='"+ShopFolder+"helps/Help_"+dataTable.Rows[i]["ArticleCategoryID"].ToString()+"_"+articles.Rows[j]["ArticleID"].ToString()+"."+config.html+"' target='"+articleTarget+"'><font color="+bgcolor5+">"+articles.Rows[j]["Title"].ToString()+"</font></a></td></tr>";
                }
                // Closes the inner table and this category's cell. The outer row and table close
                // after the loop, so no categories gives an empty row.
                str=str+"</table></td>";
            }

            str=str+"</tr></table>";

            return str;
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
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
