/*
 * Adds or edits one flash ad: an optional image stored under ../Upload/flashAD/ plus a link. With
 * FlashID in the query string, the page edits that record; without it, it adds a new one. Saving
 * writes any uploaded file first, then updates or inserts the record. When the config's html value
 * is non-empty, it also asks WebUtils.CreateHtml to regenerate the home page.
 */
using System;
using System.IO;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using quasalin.Utility;
namespace quasalin.Admin
{
	/// <summary>
	/// FlashAD 的摘要说明。
	/// </summary>
	public class FlashAD : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSave;
		/// <summary>
		/// Shared by Page_Load and btnSave_Click for all ad reads and writes.
		/// </summary>
		FlashADDB flashADDB=new FlashADDB();
		protected System.Web.UI.WebControls.TextBox txtLink;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.HtmlControls.HtmlInputFile File2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load in edit mode the button is relabeled and the stored link is shown; the
			// image itself is not loaded into the form.
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["FlashID"]!=null)
				{
					FlashADDetails flashADDetails=flashADDB.GetFlashADDetails(Int32.Parse(Request.QueryString["FlashID"]));
					btnSave.Text="修改";
					txtLink.Text=flashADDetails.FlashLink;
				}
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			HttpPostedFile postedFile=File2.PostedFile;
			// The stored name is "flash_" followed by the current time to the second, then "_b"
			// and the upload's own extension.
			string fileName="flash_"+System.DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss");
			// An add without an upload stores "nopic.gif" as the image name.
			string newName="nopic.gif";
			if (postedFile.ContentLength > 0)
			{	
				// The extension check ignores case and accepts only .gif or .jpg; any other file
				// returns before anything is saved.
				if (Path.GetExtension(postedFile.FileName).ToLower()!=".gif"&&Path.GetExtension(postedFile.FileName).ToLower()!=".jpg")
				{
					Response.Write(WebUtils.ShowMsg("图片只支持.gif或者.jpg格式"));
					return;
				}
				newName=fileName+"_b"+Path.GetExtension(postedFile.FileName);
				File2.PostedFile.SaveAs(Server.MapPath("../Upload/flashAD/")+newName);		
			}	
			if(Request.QueryString["FlashID"]!=null)
			{
				FlashADDetails flashADDetails=flashADDB.GetFlashADDetails(Int32.Parse(Request.QueryString["FlashID"]));
				// An edit without a new file keeps the stored image name. With a new file, the old
				// image is deleted if it exists, and the new name replaces it.
				if(postedFile.ContentLength==0)
					newName=flashADDetails.FlashImg;
				else
				{
					if(System.IO.File.Exists(Server.MapPath("../Upload/flashAD/")+flashADDetails.FlashImg))
						System.IO.File.Delete(Server.MapPath("../Upload/flashAD/")+flashADDetails.FlashImg);
				}
				flashADDB.UpdateFlashAD(Int32.Parse(Request.QueryString["FlashID"])
					,newName
					,txtLink.Text.Trim());	
			}	
			else
				flashADDB.AddFlashAD(newName
					,txtLink.Text.Trim());
			//产生主页的Html文件
			ConfigDB con = new ConfigDB();
			ConfigDetails conDetails = con.GetSystemConfig();
			// The shop's Default.aspx URL is built from the request's server name and the
			// ShopFolder setting, then passed to CreateHtml.
			if(conDetails.html!="")
			{
				string url="http://"+Request.ServerVariables ["server_name"]+"/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"];
				string urlshow="";
				urlshow = url + "Default.aspx";
				WebUtils.CreateHtml(urlshow,"Index","");
			}
			Response.Write(WebUtils.ShowMsg("操作成功"));
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel returns an edit to the manager list and an add to an empty add form.
			if(Request.QueryString["FlashID"]!=null)
				Response.Redirect("FlashADManager.aspx");
			else Response.Redirect("FlashAD.aspx");
		}
	}
}
