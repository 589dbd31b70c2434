/*
 * Lists flash ads in a paged grid, deletes an ad together with its image file, and saves a new
 * display order. The order comes from posted form fields named by row position. After saving the
 * order, it regenerates the home page HTML when the config's html value is non-empty, then rebinds
 * the grid.
 */
using System;
using System.IO;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using quasalin.Utility;
namespace quasalin.Admin
{
	/// <summary>
	/// FlashADManager 的摘要说明。
	/// </summary>
	public class FlashADManager : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgFlash;
		FlashADDB flashADDB=new FlashADDB();
		protected System.Web.UI.WebControls.Button btnSaveSort;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
				Bind();
		}
		private void Bind()
		{
			// Binds whatever GetFlashADss returns; the grid is bound on first load and after every
			// change.
			dgFlash.DataSource=flashADDB.GetFlashADss();
			dgFlash.DataBind();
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
			this.btnSaveSort.Click += new System.EventHandler(this.btnSaveSort_Click);
			this.dgFlash.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgFlash_PageIndexChanged);
			this.dgFlash.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgFlash_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dgFlash_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dgFlash.CurrentPageIndex=e.NewPageIndex;
			Bind();
		}

		private void dgFlash_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The record is read first so its image name is known; the file is deleted before the
			// database row.
			FlashADDetails flashADDetails=flashADDB.GetFlashADDetails(Int32.Parse(dgFlash.DataKeys[e.Item.ItemIndex].ToString()));
			if(File.Exists(Server.MapPath("../Upload/flashAD/")+flashADDetails.FlashImg))
				File.Delete(Server.MapPath("../Upload/flashAD/")+flashADDetails.FlashImg);
			flashADDB.DeleteFlashAD(Int32.Parse(dgFlash.DataKeys[e.Item.ItemIndex].ToString()));
			Bind();
		}

		private void btnSaveSort_Click(object sender, System.EventArgs e)
		{
			int i=0;
			bool saved=true;
			// Row i reads the form field "sort" + (i+1), so the third row reads "sort3". Each row
			// is parsed on its own, so a non-numeric value marks the save as failed but does not
			// stop the other rows from updating.
			for(;i<dgFlash.Items.Count;i++)
			{
				try
				{
					int id=Int32.Parse(dgFlash.DataKeys[i].ToString());
					int newSort=Int32.Parse(Request.Form["sort"+(i+1).ToString()]);
					flashADDB.UpdateSort(id,newSort);
				}
				catch
				{
					saved=false;
				}
			}
			//产生主页的Html文件
			ConfigDB con = new ConfigDB();
			ConfigDetails conDetails = con.GetSystemConfig();
			// The home page is regenerated the same way as in FlashAD, whether or not every sort
			// value saved.
			if(conDetails.html!="")
			{
				string url="http://"+Request.ServerVariables ["server_name"]+"/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"];
				string urlshow="";
				urlshow = url + "Default.aspx";
				WebUtils.CreateHtml(urlshow,"Index","");
			}
			Response.Write(WebUtils.ShowMsg(saved?"操作成功":"排序必须为数字"));
			// The grid is rebound so it shows the new order.
			Bind();
		}
	}
}
