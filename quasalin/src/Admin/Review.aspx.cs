/*
 * An admin page that lists either product reviews or guest messages in a DataGrid, with paging,
 * inline editing, single-row and bulk deletion. Page_Load reads the system settings and a UKey
 * challenge on every request, but binds the grid only on the first one. Each command handler
 * changes grid state, such as the edit row or page index, and then calls BindReviews to refill it.
 * Saving an edit stores the text and status, can email the reply, and then regenerates a static
 * HTML page for the product or the guest book.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using quasalin.Utility;

namespace quasalin.Admin
{
	/// <summary>
	///	商品评论管理
	/// </summary>
	public class Review : System.Web.UI.Page
	{
		public ConfigDetails config=new ConfigDetails();

		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.Button btnDelete;

        /// <summary>
        /// These three are set in Page_Load on every request, postbacks included.
        /// </summary>
        public string strChallenge;
        public bool uKeyEnabled;
        public string strUKeyCode;


		protected System.Web.UI.WebControls.DataGrid dgReviews;

		private void Page_Load(object sender, System.EventArgs e)
		{		
			ConfigDB myConfig=new ConfigDB();
			config=myConfig.GetSystemConfig();
            
            //验证UKEY
            strChallenge = WebUtils.GetUKeyChallengeString();
            uKeyEnabled = config.uKeyEnabled;
            strUKeyCode = config.UKeyCode;


			// On postbacks the grid is restored from view state, so handlers can still read the
			// clicked row's controls. Rebinding here would replace those rows before the handlers
			// run.
			if(!IsPostBack)
				BindReviews();
		}
		
		private void BindReviews()
		{
			ReviewDB reviewDB=new ReviewDB();

			// Any other value of type, or none, shows guest messages.
			if(Request.QueryString["type"] == "product")
			{
				dgReviews.DataSource=reviewDB.GetProductReviewsTable();
				// This runs after DataSource is set, so the row count is known, and before
				// DataBind, which fails if the page index is out of range.
				KeepPageInRange();
				dgReviews.DataBind();
			}
			else
			{
				dgReviews.DataSource=reviewDB.GetGuest();
				KeepPageInRange();
				dgReviews.DataBind();
				// The second column is hidden in guest-message mode.
				dgReviews.Columns[1].Visible=false;
				lbTitle.Text="留言管理";
			}
			// Items exist only after DataBind, so the hover colours are added here.
			for(int i = 0; i < dgReviews.Items.Count; i++)
			{
				dgReviews.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgReviews.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}

		/// <summary>
		/// 删除后当前页已在末页之后时，改为末页
		/// </summary>
		private void KeepPageInRange()
		{
			int rows=((System.Data.DataTable)dgReviews.DataSource).Rows.Count;
			// With PageSize 10 and page index 2, deleting the 21st row leaves 20 rows. Since
			// 2*10>=20, the index becomes (20-1)/10=1. Page 0 is never changed.
			if(dgReviews.CurrentPageIndex>0 && dgReviews.CurrentPageIndex*dgReviews.PageSize>=rows)
				dgReviews.CurrentPageIndex=Math.Max(0,(rows-1)/dgReviews.PageSize);
		}

		public string GetScore(string score)
		{
			// Guest messages show no score, and a score of "0" is shown as having none.
			if(Request.QueryString["type"] != "product") return "";
			else if(score == "0") return "<br>评分：无";
			else return "<br>评分："+score;
		}

		public string GetProductName(string pId)
		{
			// Any parse or lookup failure gives an empty name.
			try
			{
				int productId=int.Parse(pId);
				ProductDB productDB=new ProductDB();
				return productDB.GetProductName(productId);
			}
			catch
			{
				return "";
			}
		}
		public string GetMemberName(string memberId)
		{
			MemberDB md=new MemberDB();
			// A member ID of "0" gets the anonymous label.
			if(memberId!="0")
				return md.GetMemberNameByMemberID(int.Parse(memberId));
			else
				return "匿名";
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Handlers, Page_Load included, are attached before the base Init runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            btnDelete.Click +=new EventHandler(btnDelete_Click);
            dgReviews.PageIndexChanged +=new DataGridPageChangedEventHandler(dgReviews_PageIndexChanged);
            dgReviews.CancelCommand +=new DataGridCommandEventHandler(dgReviews_CancelCommand);
            dgReviews.EditCommand +=new DataGridCommandEventHandler(dgReviews_EditCommand);
            dgReviews.UpdateCommand +=new DataGridCommandEventHandler(dgReviews_UpdateCommand);
            dgReviews.DeleteCommand +=new DataGridCommandEventHandler(dgReviews_DeleteCommand);
            this.Load += new EventHandler(this.Page_Load);
        }
		#endregion

		private void dgReviews_EditCommand(object source, DataGridCommandEventArgs e)
		{
			dgReviews.EditItemIndex = e.Item.ItemIndex;
			// The edit row only contains cbxActive after this rebind.
			BindReviews();

			CheckBox cbxActive=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxActive");
			ReviewDB myReview=new ReviewDB();
			int reviewID=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			ReviewDetails reviewInfo=myReview.GetReviewDetails(reviewID);
			// Only status 1 ticks the box.
			if(reviewInfo.Status==1)cbxActive.Checked=true;
		}

		private void dgReviews_CancelCommand(object source, DataGridCommandEventArgs e)
		{
			dgReviews.EditItemIndex = -1;
			BindReviews();
		}

		private void dgReviews_UpdateCommand(object source, DataGridCommandEventArgs e)
		{
			// Controls are read before BindReviews below replaces the grid items.
			int reviewID=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			TextBox txtBody=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtBody");
			TextBox txtReply=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtReply");
			CheckBox cbxSendEmail=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxSendEmail");
			CheckBox cbxActive=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxActive");

			ConfigDB myConfig=new ConfigDB();
			ConfigDetails configInfo=myConfig.GetSystemConfig();

			int status=0;
			if(cbxActive.Checked)status=1;

			ReviewDB myReview=new ReviewDB();
			// This is loaded before the update, and only its Email is used below.
			ReviewDetails reviewInfo=myReview.GetReviewDetails(reviewID);
			myReview.UpdateReview(reviewID,txtBody.Text.Trim(),txtReply.Text.Trim(),status);

			if(cbxSendEmail.Checked)
			{
				// A failed send only shows a message, because the review is already saved.
				try
				{
					EmailDB emailDB=new EmailDB();
					EmailDetails emailDetails=emailDB.GetEmailDetails(5);
					// The placeholders [Review] and [Reply] in template 5 are replaced with the
					// saved text.
					WebUtils.SendEMail(reviewInfo.Email,"来自"+configInfo.SiteName+"的留言反馈",
						emailDetails.Centent.Replace("[Review]",txtBody.Text.Trim()).Replace("[Reply]",txtReply.Text.Trim()));
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("回复邮件发送失败"));
				}
			}
			dgReviews.EditItemIndex = -1;
			BindReviews();

			string url="";
			// A product ID of 0 means a guest message. The static page is rebuilt from the live
			// page URL, made from the server name and the ShopFolder setting.
			int productID=myReview.GetProductIDByReviewID(reviewID);
			if(productID!=0)
			{
				url="http://"+Request.ServerVariables["server_name"]+"/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"Show.aspx?PID="+productID;
				WebUtils.CreateHtml(url,"Product_"+productID.ToString(),"products/");
			}
			else
			{
				url="http://"+Request.ServerVariables["server_name"]+"/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"Guest.aspx";
				WebUtils.CreateHtml(url,"Guest","");
			}
		}

		private void dgReviews_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			int reviewID=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			ReviewDB reviewDB=new ReviewDB();
			reviewDB.DeleteReview(reviewID);
			// The rows shift after a delete, so no row stays in edit mode.
			dgReviews.EditItemIndex = -1;
			BindReviews();
		}

		private void dgReviews_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
		{
			dgReviews.CurrentPageIndex = e.NewPageIndex;
			BindReviews();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{                   
			ReviewDB myReview=new ReviewDB();
			int n=0;
			// This checks only the rows on the current page. The grid is rebound only if at least
			// one row was deleted.
			for(int i=0; i<dgReviews.Items.Count;i++)
			{
				CheckBox deletethis=(CheckBox)dgReviews.Items[i].FindControl("deleteCheckbox");
				if(deletethis.Checked)
				{
					n++;
					myReview.DeleteReview(int.Parse(dgReviews.DataKeys[i].ToString()));
				}
			}
			if(n!=0)BindReviews();
			else Response.Write(WebUtils.ShowMsg("请选择留言再进行删除操作"));
		}
	}
}
