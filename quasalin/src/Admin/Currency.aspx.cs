/*
 * Admin page that lists, adds, edits and deletes currency records through CurrencyDB. Every
 * request loads the system config, fills the key fields, and stops unless the admin's Power string
 * contains "Currency". On first load, the Action query value picks the mode: Manage binds the
 * grid, Add shows an empty form, and Modify loads the record named by CID. Saving reads the same
 * Action value to choose between AddCurrency and UpdateCurrency. Picking a preset in ddlName fills
 * in the code and sign fields.
 */
using System;
using System.Data;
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
	/// Currency 的摘要说明。
	/// </summary>
	public class Currency : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSave;
		 
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.TextBox txtSign;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.DataGrid dgCurrency;
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.TextBox txtRate;
		protected System.Web.UI.WebControls.DropDownList ddlName;
		/// <summary>
		/// These three fields are refilled on every request in Page_Load before the permission
		/// check; nothing else in this class reads them.
		/// </summary>
		public string strChallenge;
		public bool uKeyEnabled;
		public string strUKeyCode;
		private CurrencyDB currencyDB = new CurrencyDB();
		public ConfigDetails config = new ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB = new ConfigDB();
			config = configDB.GetSystemConfig();
						
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;
			
			AdminDB adminDB=new AdminDB();
			// The permission test is a substring search on Power, so any Power text containing
			// "Currency" passes. Response.End stops the request, so the Action switch below never
			// runs for a refused admin.
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Currency")<0)
			{
				Response.Write( WebUtils.ShowMsg("您没有此权限，请向超级管理员申请")); 
				Response.Write( WebUtils.Redirect("Main.aspx")); 
				Response.End();
			}
			// The form is filled only on the first load; on postback the controls keep what the
			// user typed, so the Modify values are not reloaded over their edits.
			if (!IsPostBack)
			{
				if(Request.QueryString["Action"]!=null)
				{
					switch(Request.QueryString["Action"].Trim())
					{
						case "Manage":
							lblAction.Text="货币管理";
							BindCurrencies();
							break;
						case "Add":
							lblAction.Text="货币添加";
							break;
						case "Modify":
							lblAction.Text="货币修改";
							// CID must hold an integer, because Int32.Parse throws on a missing or
							// non-numeric value.
							CurrencyDetails currencyDetails=currencyDB.GetCurrencyDetails(Int32.Parse(Request.QueryString["CID"].Trim()));
							//不在列表中的代码为自定义货币
							ddlName.SelectedValue=ddlName.Items.FindByValue(currencyDetails.Code)!=null?currencyDetails.Code:"0";
							txtCode.Text=currencyDetails.Code;
							txtSign.Text=currencyDetails.Sign;
							txtRate.Text=currencyDetails.Rate.ToString();
							cbxDefault.Checked=currencyDetails.IsDefault;
							break;
						default:
							lblAction.Text="<font color=red>非法操作</font>";
							break;
					}
				}
			}
		}
		/// <summary>
		/// 绑定货币列表.
		/// </summary>
		private void BindCurrencies()
		{
			// The reader is bound directly and closed only after the row attributes are added; by
			// then DataBind has already built every grid item.
			OleDbDataReader odr=currencyDB.GetCurrencies();
			dgCurrency.DataSource=odr;
			dgCurrency.DataBind();
			for(int i=0; i<dgCurrency.Items.Count; i++)
			{
				dgCurrency.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'") ;
				dgCurrency.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			odr.Close();		
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Wires all handlers, including Page_Load, before base.OnInit runs; without this call none
		/// of the page's events would reach this class.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.dgCurrency.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCurrency_DeleteCommand);
			this.ddlName.SelectedIndexChanged += new System.EventHandler(this.ddlName_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Currency.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["Action"]!=null)
			{
				// Fields are checked in order, so only the first blank one is reported and nothing
				// is saved.
				if(txtCode.Text.Trim()=="")
					Response.Write(WebUtils.ShowMsg("货币代码必须提供"));
				else if(txtSign.Text.Trim()=="")
					Response.Write(WebUtils.ShowMsg("货币符号必须填写"));
				else if(txtRate.Text.Trim()=="")
					Response.Write(WebUtils.ShowMsg("当前汇率必须填写"));
				else 
				{
					// A rate that does not parse as a number shows a message and returns before
					// any database write.
					try
					{
						float floatRate=float.Parse(txtRate.Text.Trim());
					}
					catch
					{
						Response.Write(WebUtils.ShowMsg("汇率必须为合法数值"));
						return;
					}
					int num = 0;
					int currencyID=0;
					// An Action other than Add or Modify leaves num at 0, so nothing is saved and
					// no message appears.
					switch(Request.QueryString["Action"].Trim())
					{
						case "Add":
							// AddCurrency's return value serves both as the success test and as
							// the new record's ID for SetDefaultCurrency. The stored name is the
							// dropdown item's display text, including when the custom "0" entry is
							// selected.
							num=currencyDB.AddCurrency(ddlName.SelectedItem.Text.Trim(),txtCode.Text.Trim(),txtSign.Text.Trim(),decimal.Parse(txtRate.Text.Trim()),cbxDefault.Checked);
							currencyID=num;
							break;
						case "Modify":
							num=currencyDB.UpdateCurrency(int.Parse(Request.QueryString["CID"].Trim()),ddlName.SelectedItem.Text.Trim(),txtCode.Text.Trim(),txtSign.Text.Trim(),decimal.Parse(txtRate.Text.Trim()),cbxDefault.Checked);
							currencyID=int.Parse(Request.QueryString["CID"].Trim());
							break;
					}
					// The default flag is applied only after a save that returned a positive
					// number, using the ID chosen in the switch above.
					if(num>0)
					{
						if(cbxDefault.Checked)
							currencyDB.SetDefaultCurrency(currencyID);
						Response.Write(WebUtils.ShowMsg("成功保存货币信息"));
						Response.Write(WebUtils.Redirect("Currency.aspx?Action=Manage"));
					}
				}
			}
		}

		private void dgCurrency_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// DataKeys maps the clicked row's index to its currency ID.
			int id=Int32.Parse(dgCurrency.DataKeys[e.Item.ItemIndex].ToString());
			CurrencyDetails currencyDetails=currencyDB.GetCurrencyDetails(id);
			// The default currency can never be deleted, and neither can the last remaining one
			// (GetCurrentyNum returning 1); both messages come from resource strings.
			if(currencyDetails.IsDefault)
				Response.Write(WebUtils.ShowMsg(GetResourceString("AdminCurrency_DeleteDefaultCurrencyNotAllow")));
			else if(currencyDB.GetCurrentyNum()==1)
				Response.Write(WebUtils.ShowMsg(GetResourceString("AdminCurrency_DeleteNotAllow")));
			else
			{
				currencyDB.DeleteCurrency(id);
				BindCurrencies();
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgYourRequestHasBeenCompleted")));				
			}			
		}

		/// <summary>
		/// A preset code fills in both the code and the sign. "0" clears both for a custom
		/// currency, and any other value leaves the fields as they are. For example, KRW sets an
		/// empty sign, so btnSave_Click rejects the form until a sign is typed.
		/// </summary>
		private void ddlName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(ddlName.SelectedValue)
			{
				case "0":
					//自定义货币
					txtCode.Text="";
					txtSign.Text="";
                    break;
				case "CNY":
					txtCode.Text="CNY";
					txtSign.Text="RMB￥";
					break;
				case "HKD":
					txtCode.Text="HKD";
					txtSign.Text="HK＄";
					break;
				case "TWD":
					txtCode.Text="TWD";
					txtSign.Text="TW＄";
					break;
				case "USD":
					txtCode.Text="USD";
					txtSign.Text="U.S.＄";
					break;
				case "EUR":
					txtCode.Text="EUR";
					txtSign.Text="EUR";
					break;
				case "GBP":
					txtCode.Text="GBP";
					txtSign.Text="￡";
					break;
				case "CAD":
					txtCode.Text="CAD";
					txtSign.Text="Can.＄";
					break;
				case "AUD":
					txtCode.Text="AUD";
					txtSign.Text="＄A.";
					break;
				case "KRW":
					txtCode.Text="KRW";
					txtSign.Text="";
					break;
				case "SGD":
					txtCode.Text="SGD";
					txtSign.Text="S.＄";
					break;
				case "JPY":
					txtCode.Text="JPY";
					txtSign.Text="J.￥";
					break;
			}
		}
	}
}
