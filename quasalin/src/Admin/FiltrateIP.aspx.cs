/*
 * Maintains a paged list of filtered IP entries through FiltrateIPDB. Page_Load loads the config,
 * refuses admins whose Power string lacks "IP", and binds the grid on first load. Adding stores
 * the trimmed text and rebinds. Paging and deleting both rebind, and a delete that leaves the
 * current page out of range steps the page index back and binds again.
 */
using System;
using System.Data.OleDb;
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
	/// FiltrateIP 的摘要说明。
	/// </summary>
	public class FiltrateIP : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtIP;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.DataGrid dgList;
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		public ConfigDetails config = new ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB = new ConfigDB();
			config = configDB.GetSystemConfig();
						
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;

			AdminDB adminDB=new AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("IP")<0)
			{
				Response.Write( WebUtils.ShowMsg("您没有此权限，请向超级管理员申请")); 
				Response.Write( WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!Page.IsPostBack)
				BinddgList();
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
		/// 绑定数据
		/// </summary>
		private void BinddgList()
		{
			FiltrateIPDB filtrateIPDB = new FiltrateIPDB();
			// The reader is copied into a DataTable and closed right away. This gives the grid a
			// source it can page through, since a data reader cannot back the grid's built-in
			// paging.
			OleDbDataReader odr = filtrateIPDB.GetFiltrateGarvaRen();
			System.Data.DataTable table = new System.Data.DataTable();
			table.Load(odr);
			odr.Close();
			dgList.DataSource = table;
			dgList.DataBind();
			for(int i=0;i<dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'") ;
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
					
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.dgList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgList_PageIndexChanged);
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// Blank input is rejected; otherwise the trimmed text is stored and the grid is
			// rebound so the new entry appears.
			if(txtIP.Text.Trim()=="")
				Response.Write(WebUtils.ShowMsg("IP不能为空!"));
			else
			{
				FiltrateIPDB filtrateIPDB = new FiltrateIPDB();
				filtrateIPDB.AddFiltrateIP(txtIP.Text.Trim());
				Response.Write(WebUtils.ShowMsg("添加成功!"));
				BinddgList();
							
			}
		}

		private void dgList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The new page index must be set before rebinding, or the grid would redraw the old
			// page.
			dgList.CurrentPageIndex=e.NewPageIndex;
			BinddgList();
		}

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int id=Int32.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString());
			FiltrateIPDB filtrateIPDB = new FiltrateIPDB();
			filtrateIPDB.DeleteFiltrateIP(id);
			// If the current page no longer exists after the delete, binding throws and the catch
			// retries on an earlier page. For example, index 3 becomes 2, while index 1 or 0
			// becomes 0.
			try
			{
				BinddgList();
			}
			catch
			{
				if(dgList.CurrentPageIndex>1)
					dgList.CurrentPageIndex-=1;
				else dgList.CurrentPageIndex=0 ;
				BinddgList();
			}
		}
	}
}
