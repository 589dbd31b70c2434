/*
 * Lists up to 100 products from one of four preset groups, chosen by the Type query value
 * (commend, hot, new or special, in any case). Page_Load loads the site configuration and, when
 * caching is on, lets the response be cached. GetCurrentPosition and BindProductList read the same
 * Type value; one turns it into breadcrumb text, the other into the group name passed to
 * GetTopList.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using quasalin.Utility;

namespace quasalin
{
	/// <summary>
	/// ListOther 的摘要说明。
	/// </summary>
	public class ListOther : System.Web.UI.Page
	{
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.DataList dlProducts;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//设置配置信息
			//缓存

			ConfigDB configdb = new ConfigDB();
			config = configdb.GetSystemConfig();
			// The cached copy expires after CacheTime seconds, is kept per Type value and per a
			// custom string built from the server name, and may be held by shared caches.
			if(config.UseCache)
			{
				Response.Cache.SetExpires(System.DateTime.Now.AddSeconds(config.CacheTime));
				Response.Cache.VaryByParams["Type"] = true;
				Response.Cache.SetVaryByCustom(Request.ServerVariables["SERVER_NAME"] + "Resource");
				Response.Cache.SetCacheability(HttpCacheability.Public);
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetFrameCss(string cssMember, string defaultCss)
		{
			if(cssMember.Trim() == "")
				return defaultCss;
			else
				return cssMember;
		}

		public string GetTitlePic(string picMember, string title)
		{
			if(picMember.Trim() != "")
				return "<img src=" + picMember + " border=0 alt=" + title + ">";
			else
				return "<span class=tt>" + title + "</span>";
		}

		public string GetCurrentPosition()
		{
			// Links to a static Default.html; a missing or unknown Type adds nothing after Home.
			string curPosition = "<a href=Default.html>首页</a>";

			if(Request.QueryString["Type"] != null)
			{
				switch(Request.QueryString["Type"].ToLower())
				{
					case "commend":
						curPosition += " → 推荐商品";
						break;
					case "hot":
						curPosition += " → 热卖商品";
						break;
					case "new":
						curPosition += " → 最新商品";
						break;
					case "special":
						curPosition += " → 特价商品";
						break;
				}
			}

			return curPosition;
		}

		public void BindProductList()
		{
			// A missing or unknown Type leaves the group name empty, and that empty name is still
			// passed to GetTopList with category "0".
			string strType = "";
			if(Request.QueryString["Type"] != null)
			{
				switch(Request.QueryString["Type"].ToLower())
				{
					case "commend":
						strType = "Commend";
						break;
					case "hot":
						strType = "Hot";
						break;
					case "new":
						strType = "New";
						break;
					case "special":
						strType = "SpecialOffer";
						break;
				}
			}

			ProductDB objProduct = new ProductDB();
			OleDbDataReader productDataReader = objProduct.GetTopList("0",strType,100);
			// The reader is closed even if binding throws.
			try
			{
				dlProducts.DataSource = productDataReader;
				dlProducts.DataBind();
			}
			finally
			{
				productDataReader.Close();
			}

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
