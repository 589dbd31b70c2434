/*
 * Prepares the page header. Page_Load may first turn away anonymous visitors, then picks a logo,
 * header ad and title from the category in the query string or from a product's first category.
 * GetCategorys renders the indented category tree as HTML links. canvisit checks the visitor's
 * IPv4 address against the ranges in a list file. The fields logo, headAd and name stay null when
 * neither CatID nor PID applies.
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
using System.Data.OleDb;
using System.IO;
using System.Text;

namespace quasalin.Modules
{
    public partial class Header : System.Web.UI.UserControl
    {
        public ConfigDetails config=new ConfigDetails();
        public string logo;
        public string headAd;
        public string name;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // canvisit runs only when the visit setting is "0" and no one is signed in, because &&
            // stops at the first false test. A visitor inside a listed range is sent to
            // login.aspx, where Response.Redirect ends the response.
            if (System.Configuration.ConfigurationSettings.AppSettings["visit"]!=null && System.Configuration.ConfigurationSettings.AppSettings["visit"]=="0" && WebUtils.CurrentUser == null && !canvisit())
            {
                Response.Redirect("login.aspx");
            }

            ConfigDB configDB=new ConfigDB();
		    config=configDB.GetSystemConfig();
            // A CatID of "0" or an empty CatID is treated as no category.
            if(Request.QueryString["CatID"]!=null && Request.QueryString["CatID"]!="0" && Request.QueryString["CatID"]!="")
            {
                CategoryDB categoryDB=new CategoryDB();
                CategoryDetails category=categoryDB.GetCategoryDetails(int.Parse(Request.QueryString["CatID"]));
                headAd=category.HeadAd;
                logo=category.Logo;
                // The title format is "Category---SiteTitle".
                name=category.Name+"---"+config.SiteTitle;
            }
            // PID is handled after CatID, so when both are present the product's category
            // overrides. An empty or non-numeric PID makes int.Parse throw.
            if(Request.QueryString["PID"]!=null)
            {
                int pid=int.Parse(Request.QueryString["PID"].Trim());
                ProductDB productDB=new ProductDB();
                CatProductDB catProductDB=new CatProductDB();
                CategoryDB categoryDB=new CategoryDB();
                int catID=catProductDB.GetFirstProductCategoryID(int.Parse(Request.QueryString["PID"].Trim()));
                // A result of 0 leaves the header values as they were.
                if(catID!=0)
                {
                    CategoryDetails categoryDetails=categoryDB.GetCategoryDetails(catID);
                    headAd=categoryDetails.HeadAd;
                    logo=categoryDetails.Logo;
                    // The title format here is "Category---Product---SiteTitle".
                    name=categoryDetails.Name+"---"+productDB.GetProductName(pid)+"---"+config.SiteTitle;
                }
            }
        }

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        public string GetCategorys()
        {
            string str="";
            CategoryDB categoryDB=new CategoryDB();
            // Each returned row must carry Depth, CategoryID and Name columns.
            DataTable dataTable=categoryDB.GetSortCategories(false,false,true,true,false);
            for(int i=0;i<dataTable.Rows.Count;i++)
            {
                // The indent is a spacer 15 pixels wide per depth level, so Depth 2 gives width
                // 30. Each entry links to List.aspx with its category ID.
                str=str+"<img src='images/empty.gif' width='"+(15*int.Parse(dataTable.Rows[i]["Depth"].ToString())).ToString()+"' height=1 align=absmiddle border=0><img src=images/nav_ic01.gif border=0><a href='List.aspx?CatID="+dataTable.Rows[i]["CategoryID"].ToString()+"'>"+dataTable.Rows[i]["Name"].ToString()+"</a><br>";
            }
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

        /// <summary>
        /// Returns false when the address falls inside any range tagged "cn" in the list file, and
        /// true otherwise.
        /// </summary>
        public bool canvisit()
        {
            string s=this.Request.UserHostAddress;
            // The list holds IPv4 ranges alone, so any other address may visit.
            if(s.Split('.').Length!=4)
                return true;
            int pos1=int.Parse(s.Split('.')[0].ToString());
            int pos2=int.Parse(s.Split('.')[1].ToString());
            int pos3=int.Parse(s.Split('.')[2].ToString());
            int pos4=int.Parse(s.Split('.')[3].ToString());
            bool allowed=true;
            // The whole file is read on every call, from a path relative to the control's folder,
            // using the system's default encoding.
            StreamReader sr=new StreamReader(MapPath("../country-ipv4.lst"),Encoding.Default);
            string file=sr.ReadToEnd();
            sr.Close();
            // Both CRLF and LF line endings become '!', so each entry splits out as one element;
            // blank elements fail the field-count test below.
            file=file.Replace("\r\n","!").Replace("\n","!");
            string[] tips=file.Split('!');
            foreach(string tip in tips)
            {
                // An entry needs at least three ':'-separated fields: the range "a.b.c.d-e.f.g.h"
                // comes first and the tag third.
                if(tip.Split(':').Length>2)
                {
                    if(tip.Split(':')[2].ToString().Trim()=="cn")
                    {
                        string tag1=tip.Split(':')[0].ToString().Trim().Split('-')[0].ToString().Trim();
                        string tag2=tip.Split(':')[0].ToString().Trim().Split('-')[1].ToString().Trim();
                        string[] tags1=tag1.Split('.');
                        string[] tags2=tag2.Split('.');
                        int tg1_pos1=int.Parse(tags1[0].ToString());
                        int tg1_pos2=int.Parse(tags1[1].ToString());
                        int tg1_pos3=int.Parse(tags1[2].ToString());
                        int tg1_pos4=int.Parse(tags1[3].ToString());
                        int tg2_pos1=int.Parse(tags2[0].ToString());
                        int tg2_pos2=int.Parse(tags2[1].ToString());
                        int tg2_pos3=int.Parse(tags2[2].ToString());
                        int tg2_pos4=int.Parse(tags2[3].ToString());
                        // The address and the range's ends are compared as whole 32-bit numbers.
                        long ip=((long)pos1<<24)+(pos2<<16)+(pos3<<8)+pos4;
                        if(ip>=((long)tg1_pos1<<24)+(tg1_pos2<<16)+(tg1_pos3<<8)+tg1_pos4 && ip<=((long)tg2_pos1<<24)+(tg2_pos2<<16)+(tg2_pos3<<8)+tg2_pos4)
                        {
                            allowed= false;
                            break;
                        }
                    }
                }
            }
            return allowed;
        }
    }
}
