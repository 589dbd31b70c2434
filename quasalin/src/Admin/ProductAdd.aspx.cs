/*
 * Admin page that creates a product, or edits one when the ProductID query value is present.
 * Page_Load loads the system config and, for an edit, the stored product; on the first request it
 * fills the form, the category list and the custom-field lists, and clears temporary thumbnail
 * files. Changing the category selection rebinds the field lists. btnSave_Click validates the
 * input and gathers field values, categories, related products, related images and choice values
 * into delimited strings. It then saves uploaded pictures (plain, watermarked or thumbnailed) and
 * calls ProductDB to add or update, regenerates static pages when configured, and clears the
 * cache. The product field and the ProductID query value are the shared state that most methods
 * branch on.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;

using quasalin.Utility;


namespace quasalin.Admin
{
	/// <summary>
	/// ProductAdd 的摘要说明。
	/// </summary>
	public class ProductAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the stored product when ProductID is present, and an empty ProductDetails
		/// otherwise; Page_Load fills it before the binding methods and btnSave_Click read it.
		/// </summary>
		private ProductDetails product = new ProductDetails();
		/// <summary>
		/// Replaced on every Page_Load; config.Path is the prefix of every Upload folder path built
		/// below.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.Repeater rptCustomField;
		protected System.Web.UI.WebControls.TextBox Textbox6;
		protected System.Web.UI.WebControls.Label lblTitleInfo;
		protected System.Web.UI.WebControls.Button Button1;
		
		/// <summary>
		/// Set on every Page_Load from WebUtils together with uKeyEnabled and strUKeyCode; nothing
		/// in this class reads these three fields afterwards.
		/// </summary>
		public string strChallenge;
		public bool uKeyEnabled = false;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.ListBox lbxCategories;
		protected System.Web.UI.WebControls.TextBox txtProductNo;
		protected System.Web.UI.WebControls.TextBox txtBrand;
		protected System.Web.UI.WebControls.TextBox txtShortDesc;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.TextBox txtWeight;
		protected System.Web.UI.WebControls.TextBox txtScore;
		protected System.Web.UI.WebControls.TextBox txtMarketPrice;
		protected System.Web.UI.WebControls.TextBox txtMemberPrice;
		protected System.Web.UI.WebControls.TextBox txtMin;
		protected System.Web.UI.WebControls.DataList dlProductFields;
		protected System.Web.UI.WebControls.DataList dlChoice;
		protected System.Web.UI.WebControls.Label lblCustomField;
		protected System.Web.UI.WebControls.CheckBox cbxFromBigPic;
		protected System.Web.UI.WebControls.TextBox txtPicWidth;
		protected System.Web.UI.WebControls.DataGrid dgRelatedImgs;
		protected System.Web.UI.WebControls.CheckBox cbxNeedAlert;
		protected System.Web.UI.WebControls.TextBox txtStorage;
		protected System.Web.UI.WebControls.Label lblStorage;
		protected System.Web.UI.WebControls.TextBox txtMininum;
		protected System.Web.UI.WebControls.CheckBox cbxForSale;
		protected System.Web.UI.WebControls.CheckBox cbxIsCard;
		protected System.Web.UI.WebControls.CheckBox cbxCommend;
		protected System.Web.UI.WebControls.CheckBox cbxSpecialOffer;
		protected System.Web.UI.WebControls.CheckBox cbxHot;
		protected System.Web.UI.WebControls.CheckBox cbxCanReview;
		protected System.Web.UI.WebControls.CheckBox cbxDiscount;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.DataGrid dgAbout;
		protected System.Web.UI.WebControls.TextBox txtAboutKey;
		protected System.Web.UI.WebControls.Button btnAbout;
		protected System.Web.UI.WebControls.DataGrid dgProductList;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.HtmlControls.HtmlInputFile File2;
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.WebControls.RadioButton rbFontWatermark;
		protected System.Web.UI.WebControls.RadioButton rbPicWatermark;
		protected System.Web.UI.WebControls.RadioButton rbNoWatermark;
		public string strUKeyCode;

		/// <summary>
		/// Runs on every request, postbacks included: the config, the product and the storage label
		/// are refreshed each time, and the form fields are filled only on the first request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	//Put user code to initialize the page here
			ConfigDB confi = new ConfigDB();
			config = confi.GetSystemConfig();
			strChallenge = WebUtils.GetUKeyChallengeString();
			uKeyEnabled = config.uKeyEnabled;
			strUKeyCode = config.UKeyCode;
            ftbContent.ImageGalleryPath = ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"upload/uploadfiles";

			// The default attachment link passes "0" as its id; for an edit it is rebuilt with the
			// ProductID value.
			lblCustomField.Text = "<a href='#' onclick='ManageCustomFields(\"0\");'>附件管理</a>";
			if (Request.QueryString["ProductID"] != null)
			{
				// The stored product is loaded here, before anything below reads product;
				// int.Parse throws if ProductID is not a number.
				lblCustomField.Text = "<a href='#' onclick='ManageCustomFields(\"" + Request.QueryString["ProductID"] + "\");'>附件管理</a>";
				ProductDB p = new ProductDB();
				product = p.GetProductDetails(int.Parse(Request.QueryString["ProductID"].Trim()));
			}
			// Binds the plain fields of that one category on every request. On the first request,
			// the BindFieldValues() call further down rebinds dlProductFields from the selected
			// list items and replaces this result.
			if (Request.QueryString["product_category_id"] != null)
				BindFieldValues(int.Parse(Request.QueryString["product_category_id"]));
			// Shows the stock currently stored for the product, refreshed on every request while
			// editing.
			if (Request.QueryString["ProductID"] != null)
				lblStorage.Text = product.Storage.ToString();
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["ProductID"] != null)
				{
					lblTitleInfo.Text = "商品修改";
					txtName.Text = product.Name;
					txtProductNo.Text = product.ProductNo;
					txtBrand.Text = product.Brand;
					txtShortDesc.Text = product.ShortDesc;
					txtUnit.Text = product.Unit;
					txtWeight.Text = product.Weight.ToString();
					txtMarketPrice.Text = product.MarketPrice.ToString();
					txtMemberPrice.Text = product.MemberPrice.ToString();
					txtScore.Text = product.Score.ToString();
					// A stored MiniNum of -1 means no stock alert, so the box is left unticked and
					// the threshold shows 0; btnSave_Click writes -1 back when the box is
					// unticked.
					cbxNeedAlert.Checked = product.MiniNum==-1?false:true;
					txtMininum.Text = product.MiniNum==-1?"0":product.MiniNum.ToString();
					cbxIsCard.Checked = product.IsVirtual;
					cbxForSale.Checked = product.IsForSale;
					cbxCommend.Checked = product.IsCommend;
					cbxSpecialOffer.Checked = product.IsSpecialOffer;
					cbxHot.Checked = product.IsHot;
					cbxCanReview.Checked = product.CanReview;
					ftbContent.Text = product.Description;
					cbxDiscount.Checked = product.IsDiscount;
					txtMin.Text = product.Min.ToString();
					BindRelatedImgs(product.RelatedImgs);

					//关联产品绑定
					ProductDB p = new ProductDB();
					// Every related product already stored is bound with its row ticked, so saving
					// keeps it unless the user unticks it; any failure here leaves the grid
					// unbound without an error.
					try
					{
						dgAbout.DataSource = p.GetRelatedProducts(product.RelatedProductIDs);
						dgAbout.DataBind();
						for (int i=0;i<dgAbout.Items.Count;i++)
						{
							CheckBox  cb = (CheckBox)dgAbout.Items[i].FindControl("chkItem1");
							cb.Checked = true;
						}
					}
					catch{}					
				}
				else
				{	
					//删除自定义属性临时数据
					ProductDB  pdb= new ProductDB();
                    // For a new product, temporary custom-field data is cleared under the current
                    // shopping cart id so that data left from an earlier session does not carry
                    // over.
                    ShoppingCartDB cdb = new ShoppingCartDB();
					pdb.ClearTempCustomField(cdb.GetShoppingCartId());
				}
				
				// Categories must be bound and preselected first, because BindFieldValues builds
				// both field lists from the list items that are selected.
				BindParentCategory();
				BindFieldValues();
				cbxFromBigPic.Attributes.Add("onClick","SetThumbnail()");
				cbxNeedAlert.Attributes.Add("onClick","CheckAlert()");

                //清除所有图片的缓存
                string[] tbGifs = Directory.GetFiles(Server.MapPath("../" +config.Path + "Upload/"),"*_tb.gif");
                // Deletes the *_tb.gif temporary copies that the watermark path of btnSave_Click
                // leaves in the Upload folder; the loop stops at the first file that cannot be
                // deleted and leaves the rest.
                int tbGifCount =tbGifs.Length;
                for(int i=0;i<tbGifCount;i++)
                {
                    try
                    {
                        File.Delete(tbGifs[i].ToString());
                    }
                    catch
                    {
                        break;
                    }
                }
                
                // Does the same for *_tb.jpg copies, again stopping at the first failed delete.
                string[] tbjpgs = Directory.GetFiles(Server.MapPath("../" + config.Path + "Upload/"), "*_tb.jpg");
                int tbjpgcount = tbjpgs.Length;
                for (int i = 0; i < tbjpgcount; i++)
                {
                    try
                    {
                        File.Delete(tbjpgs[i].ToString());
                    }
                    catch
                    {
                        break;
                    }
                }
			}
		}

		/// <summary>
		/// Builds the choice fields (type 1) of all selected categories. Each category's
		/// CustomField is split on '|'. An id already in the table is skipped, and ChoiceIndex
		/// counts only the rows added. Example: categories "3|5" and "5|7", with all three fields
		/// existing, give rows 3, 5 and 7 with indexes 0, 1 and 2. An exception, such as int.Parse
		/// on an empty segment, drops the rest of that category's fields but keeps the rows already
		/// added.
		/// </summary>
		private DataTable GetChoiceTable()
		{	
			CategoryDB categoryDB = new CategoryDB();
			DataTable   dtResult = new DataTable();
			ProductFieldDB pfdb = new ProductFieldDB();

			dtResult.Columns.Add(new DataColumn("FieldID", typeof(Int32)));
			dtResult.Columns.Add(new DataColumn("FieldName", typeof(String)));
			dtResult.Columns.Add(new DataColumn("FieldValues", typeof(String)));
			dtResult.Columns.Add(new DataColumn("ChoiceIndex", typeof(Int32)));

			int index = 0;
			foreach (ListItem item in lbxCategories.Items)
			{
				if (item.Selected)
				{
					try
					{
						string[]    fields = categoryDB.GetCategoryDetails(int.Parse(item.Value)).CustomField.Split('|');
						foreach (String    field in fields)
						{
							bool alreadyAdded = false;
							foreach (DataRow dr in dtResult.Rows)
								if (dr["FieldID"].ToString() == field)
									alreadyAdded = true;
							if (!alreadyAdded && pfdb.IsProductFieldExist(int.Parse(field),1))
							{
								ProductFieldDetails details = pfdb.GetProductFieldDetails(int.Parse(field),1);
								DataRow dr = dtResult.NewRow();
								dr[0]      = details.ProductFieldID;
								dr[1]      = details.FieldName;
								dr[2]      = details.FieldValues;
								dr[3]      = index;
								index      ++;
								dtResult.Rows.Add(dr);
							}
						}
					}
					catch{}
				}
			}
			return dtResult;
		}

		/// <summary>
		/// Wraps both strings with WebUtils.LeeAddSign and passes the IndexOf result to
		/// WebUtils.CheckIndexOf; it returns the checked attribute text, or an empty string.
		/// </summary>
		private string GetChecked(string pro,string subPro)
		{
			string result = "";
			if(WebUtils.CheckIndexOf(WebUtils.LeeAddSign(pro).IndexOf(WebUtils.LeeAddSign(subPro))))
				result = "checked='checked'";
			return result;
		}


		/// <summary>
		/// Rebuilds the whole choice table on each call, so i must be below its row count for the
		/// current selection. Every option becomes a checkbox named checkbox_{FieldID} with the
		/// value {FieldID}_{option}. Example: field 5 with "Red,Blue" gives ids checkbox_5_1 and
		/// checkbox_5_2 with values 5_Red and 5_Blue, which btnSave_Click reads back under the
		/// single name checkbox_5.
		/// </summary>
		public string GetCustomChoice(int i)
		{
			string result = "";
			DataTable dt = GetChoiceTable();
			string[] options = dt.Rows[i][2].ToString().Split(',');
			for (int j=0;j<options.Length;j++)
			{
				if (dt.Rows[i][0] != null && options[j] != null)
				{
					result += "<input id='checkbox_"+dt.Rows[i][0]+"_"+(j+1)+"' type='checkbox' name='checkbox_"+dt.Rows[i][0]+"' value='"+dt.Rows[i][0]+"_"+options[j]+"' "+ GetChecked(GetAlreadyCustomChoice(int.Parse(dt.Rows[i][0].ToString())),options[j]) +" />"+ options[j]+ " " ;
				}
			}
			result += "<br />";
			return result;
		}

		/// <summary>
		/// Reads the format that btnSave_Click writes as customReply: "|id^values|id^values".
		/// Element 0 is the empty text before the leading '|', so the loop starts at 1. Example:
		/// "|5^Red,Blue|7^L" with fieldID 5 gives "Red,Blue,". The product is read from the
		/// database on every call, and the result is empty when ProductID is absent or empty.
		/// </summary>
		private string GetAlreadyCustomChoice(int fieldID)
		{
			string result = "";
			if (Request.QueryString["ProductID"] != null && Request.QueryString["ProductID"] != "")
			{
				ProductDB p = new ProductDB();
				string customReply = p.GetAlreadyCustomChoice(int.Parse(Request.QueryString["ProductID"].Trim()));
				if (customReply != null && customReply != "") 
				{
					string[]  choices = customReply.Split('|');
					for (int i=1;i<choices.Length;i++)
					{
						//只取该字段的选项
						if (choices[i].ToString().Split('^')[0] == fieldID.ToString())
							result +=  choices[i].ToString().Split('^')[1].ToString() + ",";
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Fills dlProductFields with the plain fields (type 0) of every selected category,
		/// removing duplicates in the same way as GetChoiceTable, then binds dlChoice from
		/// GetChoiceTable.
		/// </summary>
		private void BindFieldValues()
		{	
			CategoryDB categoryDB = new CategoryDB();
			DataTable  dtFields = new DataTable();
			ProductFieldDB pfdb = new ProductFieldDB();

			dtFields.Columns.Add(new DataColumn("FieldID", typeof(Int32)));
			dtFields.Columns.Add(new DataColumn("FieldName",typeof(String)));
			dtFields.Columns.Add(new DataColumn("FieldValues",typeof(String)));

			foreach (ListItem item in lbxCategories.Items)
			{
				if (item.Selected)
				{
					try
					{
						string[]    fields = categoryDB.GetCategoryDetails(int.Parse(item.Value)).CustomField.Split('|');
						foreach (String field in fields)
						{
							bool alreadyAdded = false;
							foreach (DataRow dr in dtFields.Rows)
								if (dr["FieldID"].ToString() == field)
									alreadyAdded = true;
							if (!alreadyAdded && pfdb.IsProductFieldExist(int.Parse(field),0))
							{
								ProductFieldDetails details = pfdb.GetProductFieldDetails(int.Parse(field),0);
								DataRow             dr      = dtFields.NewRow();
								dr[0]                       = details.ProductFieldID;
								dr[1]                       = details.FieldName;
								dr[2]                       = details.FieldValues;
								dtFields.Rows.Add(dr);
							}
						}
					}
					catch{}
				}
			}
			
			dlProductFields.DataSource = dtFields.DefaultView;
			dlProductFields.DataBind();

			dlChoice.DataSource = GetChoiceTable().DefaultView;
			dlChoice.DataBind();

			// Each row's data key is parsed as its field id. The dropdown's onchange passes the
			// row index i to the client-side SelectFieldValue.
			for (int i=0;i<dlProductFields.Items.Count;i++)
			{
				int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				ddlFieldValues.Attributes.Add("onchange","SelectFieldValue("+i.ToString()+")");
				TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
				
				string fieldValue = "";
				if (Request.QueryString["ProductID"] != null)
				{
					fieldValue = GetFieldValue(product.CustomFieldValues,fieldID);
					txtFieldValue.Text = fieldValue;
				}
				// The "0" item is the marker that btnSave_Click reads as "take the text box value
				// instead".
				ListItem otherItem = new ListItem("使用其它值==>","0"); 

				ddlFieldValues.Items.Add(otherItem);
				// Stored values are split on ','. When editing, the item whose text equals the
				// product's current value exactly is preselected; a value not in the list shows
				// only in the text box.
				string[] fieldValues  = pfdb.GetProductFieldValues(fieldID).Split(',');
				foreach (String  value in fieldValues)
				{
					ListItem valueItem = new ListItem(value); 
					ddlFieldValues.Items.Add(valueItem);
					if (fieldValue == value)
						valueItem.Selected = true;
				}
			}
		}

		/// <summary>
		/// Returns the FieldValue of the first row whose FieldID matches. It returns an empty
		/// string when no row matches, and also when the table is null or lacks those columns,
		/// because the exception is caught.
		/// </summary>
		private string GetFieldValue(DataTable dtFieldValues,int fieldID)
		{
			try
			{
				foreach (DataRow dr in dtFieldValues.Rows)
				if (dr["FieldID"].ToString() == fieldID.ToString())
					return dr["FieldValue"].ToString();
				return "";
			}
			catch
			{
				return "";
			}
		}

		private void BindParentCategory()
		{
			// The list is cleared first so that repeated calls do not duplicate entries.
			lbxCategories.Items.Clear();
			
			CategoryDB p = new CategoryDB();
			DataTable dt = p.GetSortCategories(true,false,false,false,false);
			for (int i=0;i<dt.Rows.Count;i++)
			{
				string space = "";
				// Indents each name by one full-width space per Depth level before the tree mark;
				// for example, Depth 2 gives two spaces.
				for (int j=0;j<(int)dt.Rows[i]["Depth"];j++)
					space += "　";
				ListItem item = new ListItem(space+"├"+dt.Rows[i]["Name"].ToString(),dt.Rows[i]["CategoryID"].ToString());
				
				lbxCategories.Items.Add(item);

				// When editing, each category already linked to the product through CatProductDB
				// is preselected; this costs one lookup per category.
				if (Request.QueryString["ProductID"] != null)
				{
					CatProductDB cp = new CatProductDB();
					if (cp.IsCatProductExist(int.Parse(dt.Rows[i]["CategoryID"].ToString()),product.ProductID))
						item.Selected = true;
				}
			}
			dt.Clear();
		}

		/// <summary>
		/// Binds a comma-separated list as one-column "img" rows, skipping blank entries; for
		/// example, "a.jpg,,b.jpg" gives two rows. Split always returns at least one element, so
		/// the grid is rebound whenever relatedImgs is not null; a null value throws, and the
		/// exception is caught.
		/// </summary>
		public void BindRelatedImgs(string relatedImgs)
		{
			try
			{
				string[]	imgs = relatedImgs.Split(',');
				DataTable	dt = new DataTable();
				dt.Columns.Add(new DataColumn("img", typeof(string)));
				for (int i=0;i<imgs.Length;i++)
					if (imgs[i].Trim()!="")
					{
						DataRow dr = dt.NewRow();
						dr[0] = imgs[i].Trim();
						dt.Rows.Add(dr);
					}
				if (imgs.Length > 0)
				{
					dgRelatedImgs.DataSource = dt;
					dgRelatedImgs.DataBind();
				}
			}
			catch{}
		}

		/// <summary>
		/// Same as BindFieldValues() but for one category id and without rebinding dlChoice; a
		/// failed lookup leaves dlProductFields bound to an empty table.
		/// </summary>
		private void BindFieldValues(int categoryID)
		{	
			CategoryDB categoryDB = new CategoryDB();
			DataTable  dtFields = new DataTable();
			ProductFieldDB pfdb = new ProductFieldDB();

			dtFields.Columns.Add(new DataColumn("FieldID", typeof(Int32)));
			dtFields.Columns.Add(new DataColumn("FieldName",typeof(String)));
			dtFields.Columns.Add(new DataColumn("FieldValues",typeof(String)));

			
				try
				{
					string[]    fields = categoryDB.GetCategoryDetails(categoryID).CustomField.Split('|');
					foreach (String field in fields)
					{
						bool alreadyAdded = false;
						foreach (DataRow dr in dtFields.Rows)
							if (dr["FieldID"].ToString() == field)
								alreadyAdded = true;
						if (!alreadyAdded && pfdb.IsProductFieldExist(int.Parse(field),0))
						{
							ProductFieldDetails details = pfdb.GetProductFieldDetails(int.Parse(field),0);
							DataRow             dr      = dtFields.NewRow();
							dr[0]                       = details.ProductFieldID;
							dr[1]                       = details.FieldName;
							dr[2]                       = details.FieldValues;
							dtFields.Rows.Add(dr);
						}
					}
				}
				catch{}

			
			dlProductFields.DataSource = dtFields.DefaultView;
			dlProductFields.DataBind();

			for (int i=0;i<dlProductFields.Items.Count;i++)
			{
				int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				ddlFieldValues.Attributes.Add("onchange","SelectFieldValue("+i.ToString()+")");
				TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
				
				string fieldValue = "";
				if (Request.QueryString["ProductID"] != null)
				{
					fieldValue = GetFieldValue(product.CustomFieldValues,fieldID);
					txtFieldValue.Text = fieldValue;
				}
				ListItem otherItem = new ListItem("使用其它值==>","0"); 

				ddlFieldValues.Items.Add(otherItem);
				string[] fieldValues  = pfdb.GetProductFieldValues(fieldID).Split(',');
				foreach (String  value in fieldValues)
				{
					ListItem valueItem = new ListItem(value); 
					ddlFieldValues.Items.Add(valueItem);
					if (fieldValue == value)
						valueItem.Selected = true;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the handlers, including Page_Load on Load, before the base
		/// class runs its Init work.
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
			this.lbxCategories.SelectedIndexChanged += new System.EventHandler(this.lbxCategories_SelectedIndexChanged);
			this.dgRelatedImgs.DeleteCommand += new DataGridCommandEventHandler(this.dgRelatedImgs_DeleteCommand);
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.dgProductList.PreRender += new System.EventHandler(this.dgProductList_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Each check writes a message and stops before any file or database work. The checks run
		/// in order: required text, number formats, category selection, and thumbnail width; only
		/// then are files saved and the product added or updated.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			int productID = 0;
			if (txtName.Text == "")
				Response.Write(WebUtils.ShowMsg("商品名称必须填写"));
			else if (txtUnit.Text == "")
				Response.Write(WebUtils.ShowMsg("商品单位必须填写"));
			else if (txtMarketPrice.Text == "")
				Response.Write(WebUtils.ShowMsg("市场价格必须填写"));
			else if (txtMemberPrice.Text == "")
				Response.Write(WebUtils.ShowMsg("会员价格必须填写"));
			else
			{
				// Both prices only have to parse as float here; the parsed values are discarded,
				// and the later add or update calls parse the text again as decimal.
				try
				{
					float price=float.Parse(txtMarketPrice.Text.Trim());
					price=float.Parse(txtMemberPrice.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("价格填写不正确"));
					return;
				}

				// Weight, score, storage, alert threshold and minimum purchase each get their own
				// message; the add or update call parses the text again.
				decimal weight;
				try
				{
					weight = decimal.Parse(txtWeight.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("单位重量填写不正确"));
					return;
				}

				int score;
				try
				{
					score = int.Parse(txtScore.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("积分填写不正确"));
					return;
				}

				int storage;
				try
				{
					storage = int.Parse(txtStorage.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("最新入库数量数量填写不正确"));
					return;
				}

				int mininum;
				try
				{
					mininum = int.Parse(txtMininum.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("库存警告数量填写不正确"));
					return;
				}

				int min;
				try
				{
					min = int.Parse(txtMin.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("最低购买量填写不正确"));
					return;
				}
				
				// Builds "|id|value" for each row; for example, field 3 = "Red" and field 7 typed
				// as "A|B" give "|3|Red|7|A.B". A '|' inside a value becomes '.', so it cannot
				// split the pairs.
				string productFields = "";
				//得到产品的动态属性信息
				for (int i=0;i<dlProductFields.Items.Count;i++)
				{
					int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
					DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
					TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
					string fieldValue = "";
					// When the "0" item is selected, the value comes from the text box; otherwise
					// the selected list value is used.
					if (ddlFieldValues.SelectedValue == "0")
						fieldValue = txtFieldValue.Text;
					else
						fieldValue = ddlFieldValues.SelectedValue;

					productFields += "|" + fieldID.ToString() + "|" + fieldValue.Replace("|",".");
				}
				
				//产品类别
				string categories = "";
				// Collects the selected category ids as "4,9,", and the trailing comma is removed
				// once at least one is found.
				bool haveSelected = false;
				foreach(ListItem item in lbxCategories.Items)
				{
					if (item.Selected)
					{
						categories = categories + item.Value + ",";
						haveSelected = true;
					}
				}
				
				if (!haveSelected)
					Response.Write(WebUtils.ShowMsg("请至少选择一个分类"));
				else
				{
					categories = categories.Remove(categories.Length - 1, 1);

					// The base name is "product_" followed by the time to the second. The suffixes
					// are _b for the final big picture, _tb for its temporary copy, _s for the
					// thumbnail and _ts for the thumbnail's temporary copy. Any image not uploaded
					// keeps the name "nopic.gif".
					string fileName = "product_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss");
					//图片文件名
					string productImg =   "nopic.gif";
					string tempBImg =   "nopic.gif";
					string thumbnailImg = "nopic.gif";
					// Next, when the thumbnail is to be made from the big picture, the width must
					// match ^[1-9]*[1-9][0-9]*$. This accepts whole numbers with no leading zero,
					// such as 220, and rejects 0 or 080.
					string tempSImg = "nopic.gif";

                    //检测缩略图宽度
                    if (cbxFromBigPic.Checked && !SimplexRegex.IsMatch(txtPicWidth.Text.Trim(),"^[1-9]*[1-9][0-9]*$"))
                        Response.Write(WebUtils.ShowMsg("缩略图宽度不正确"));
                    else
					{
						//得到产品的图片信息
						HttpPostedFile file1 = File1.PostedFile;
						// File2 carries the big picture and File1 the thumbnail; ContentLength 0
						// means nothing was chosen.
						HttpPostedFile file2 = File2.PostedFile;
				
						// New product: the files are only written, because there are no old names
						// to delete.
						if (Request.QueryString["ProductID"] == null)
						{
							if (file2.ContentLength>0)
							{
								// Only the extension is checked, case-insensitively, against .gif
								// and .jpg.
								if (Path.GetExtension(file2.FileName).ToLower()!=".gif"&&Path.GetExtension(file2.FileName).ToLower()!=".jpg")
								{            
									Response.Write(WebUtils.ShowMsg("产品图片只支持.gif或者.jpg格式"));
									return;
								}		
                                productImg = fileName + "_b" + Path.GetExtension(file2.FileName).ToLower();
                                tempBImg = fileName + "_tb" + Path.GetExtension(file2.FileName).ToLower();
                            
                                //加水印并保存大图
                                if (rbNoWatermark.Checked)
                                    File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + productImg);
                                else 
                                {
                                    // With a watermark, the upload is saved as the _tb copy, and
                                    // the watermarked result is written to the _b name. The
                                    // picture watermark uses type 1 (big). The _tb copy stays
                                    // until the next first load of Page_Load deletes it.
                                    File2.PostedFile.SaveAs(Server.MapPath("../"+config.Path + "Upload/") + tempBImg);
                                    if (rbPicWatermark.Checked)
                                        AddPicWatermark(Server.MapPath("../" +config.Path + "Upload/") + tempBImg, Server.MapPath("../" +config.Path + "Upload/") + productImg, 1);
                                    else
                                        AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg);
                                }

								//有大图时自动生成缩略图覆盖上传的缩略图
								if (cbxFromBigPic.Checked)
								{
									// The thumbnail is cut from the final _b file, so it carries
									// the big picture's watermark; any File1 upload is ignored in
									// this case.
									int thumbnailWidth = int.Parse(txtPicWidth.Text.Trim());
									thumbnailImg = fileName + "_s" + Path.GetExtension(file2.FileName).ToLower();
									GetThumbnailImage(thumbnailWidth,Server.MapPath("../" +config.Path + "Upload/")+ productImg, Server.MapPath("../" +config.Path + "Upload/") + thumbnailImg);
								}
								else if (file1.ContentLength>0)
								{
                                    // Thumbnail upload only: the same save and watermark steps,
                                    // using _ts and _s and picture watermark type 2.
                                    if (Path.GetExtension(file1.FileName).ToLower() != ".gif" && Path.GetExtension(file1.FileName).ToLower() != ".jpg")
                                    {
                                        Response.Write(WebUtils.ShowMsg("产品图片只支持.gif或者.jpg格式"));
                                        return;
                                    }
                                    thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                                    tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                                    if (rbNoWatermark.Checked)
                                        File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                    else 
                                    {
                                        File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                                        if (rbPicWatermark.Checked)
                                            AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                                        else
                                            AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                    }
								}
							}
							else if (file1.ContentLength>0)
							{
                                // Only a thumbnail was uploaded for a new product, so productImg
                                // stays "nopic.gif".
                                if (Path.GetExtension(file1.FileName).ToLower() != ".gif" && Path.GetExtension(file1.FileName).ToLower() != ".jpg")
                                {
                                    Response.Write(WebUtils.ShowMsg("产品图片只支持.gif或者.jpg格式"));
                                    return;
                                }
                                thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                                tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                                if (rbNoWatermark.Checked)
                                    File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                else
                                {
                                    File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                                    if (rbPicWatermark.Checked)
                                        AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                                    else
                                        AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                }
							}
						}
						else
						{
							// Edit: the old big picture is deleted before the new one is saved,
							// unless it is "nopic.gif"; a failed delete is ignored.
							if (file2.ContentLength>0)
							{
								if (Path.GetExtension(file2.FileName).ToLower()!=".gif"&&Path.GetExtension(file2.FileName).ToLower()!=".jpg")
								{            
									Response.Write(WebUtils.ShowMsg("产品图片只支持.gif或者.jpg格式"));
									return;
								}	
								
								//删除原大图
								if (product.ProductImg != "nopic.gif")
								{
									try
									{
					                    File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ProductImg));
					                }
									catch{}
								}

								productImg = fileName + "_b" + Path.GetExtension(file2.FileName).ToLower();
								tempBImg = fileName + "_tb" + Path.GetExtension(file2.FileName).ToLower();
								if (rbNoWatermark.Checked)
									File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + productImg);
								else
								{
									File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempBImg);
									if (rbPicWatermark.Checked)
										AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg, 1);
									else
										AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg);
								}

								//有大图时自动生成缩略图覆盖上传的缩略图
								if (cbxFromBigPic.Checked)
								{
									int thumbnailWidth = int.Parse(txtPicWidth.Text.Trim());
									thumbnailImg = fileName + "_s" + Path.GetExtension(file2.FileName).ToLower();
									GetThumbnailImage(thumbnailWidth,Server.MapPath("../" + config.Path + "Upload/")+ productImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
								}
								else if (file1.ContentLength>0)
								{
                                    if (Path.GetExtension(file1.FileName).ToLower() != ".gif" && Path.GetExtension(file1.FileName).ToLower() != ".jpg")
                                    {
                                        Response.Write(WebUtils.ShowMsg("产品图片只支持.gif或者.jpg格式"));
                                        return;
                                    }
                                    // A newly uploaded thumbnail replaces the old file, which is
                                    // deleted first unless it is "nopic.gif".
                                    if (product.ThumbnailImg != "nopic.gif")
                                    {
                                        try
                                        {
                                            File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ThumbnailImg));
                                        }
                                        catch { }
                                    }
                                    thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                                    tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                                    if (rbNoWatermark.Checked)
                                        File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                    else
                                    {
                                        File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                                        if (rbPicWatermark.Checked)
                                            AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                                        else
                                            AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                    }
								}
                                else
                                    thumbnailImg = product.ThumbnailImg;
							}
							else
							{
								// No new big picture was uploaded, so the stored name is kept; the
								// thumbnail is replaced only when File1 has content.
								productImg = product.ProductImg;
								if (file1.ContentLength>0)
								{
                                    if (Path.GetExtension(file1.FileName).ToLower() != ".gif" && Path.GetExtension(file1.FileName).ToLower() != ".jpg")
                                    {
                                        Response.Write(WebUtils.ShowMsg("产品图片只支持.gif或者.jpg格式"));
                                        return;
                                    }
                                    if (product.ThumbnailImg != "nopic.gif")
                                    {
                                        try
                                        {
                                            File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ThumbnailImg));
                                        }
                                        catch { }
                                    }
                                    thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                                    tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                                    if (rbNoWatermark.Checked)
                                        File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                    else 
                                    {
                                        File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                                        if (rbPicWatermark.Checked)
                                            AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                                        else
                                            AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                                    }
								}
								else
                                    thumbnailImg = product.ThumbnailImg;
							}
						}
						
						ConfigDB  confi = new ConfigDB();
						ProductDB    p = new ProductDB();

						//得到“关联商品”信息
						string aboutProducts = "";
						// Related product ids come from the ticked rows of both the search grid
						// and the existing list; an id ticked in both is added twice. Example:
						// rows 12 and 15 ticked give "12,15,".
						for (int i=0;i<dgProductList.Items.Count;i++)
						{
							CheckBox  cb = (CheckBox)dgProductList.Items[i].FindControl("chkItem");
							if (cb.Checked)
								aboutProducts = aboutProducts + dgProductList.DataKeys[i].ToString() + ",";
						}
						for (int i=0;i<dgAbout.Items.Count;i++)
						{
							CheckBox  cb = (CheckBox)dgAbout.Items[i].FindControl("chkItem1");
							if (cb.Checked)
								aboutProducts = aboutProducts + dgAbout.DataKeys[i].ToString() + ",";
						}
						// Remove(0, Length - 1) leaves only the last character, so one trailing
						// comma is dropped; for example, "12,15," becomes "12,15".
						if (aboutProducts!="" && aboutProducts.Remove(0, aboutProducts.Length - 1) == ",") aboutProducts = aboutProducts.Remove(aboutProducts.Length - 1, 1);
					

						//得到相关图片
						string relatedImgs = "";
						HttpFileCollection files = HttpContext.Current.Request.Files;
						// Skips the first two entries of the request's file collection; every
						// later gif or jpg with content is saved to Upload/relatedImgs, and any
						// other file is skipped without a message.
						for (int i=2;i<files.Count;i++)
						{
							HttpPostedFile postfile = files[i];
							if (files[i].ContentLength>0)
								if (Path.GetExtension(postfile.FileName).ToLower()==".gif" || Path.GetExtension(postfile.FileName).ToLower()==".jpg")
								{
									// The name ends with i - 1, so the entry at i = 2 gets _1.
									// Files saved within the same second get different names only
									// through this index.
									string fn = "relatedImgs_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss") +"_" +(i-1) + Path.GetExtension(postfile.FileName).ToLower();
									relatedImgs = relatedImgs + fn + ",";
									postfile.SaveAs(Server.MapPath("../"+ config.Path + "Upload/relatedImgs/") + fn);										
								}
						}
						if (relatedImgs.Length > 0)
							relatedImgs = relatedImgs.Remove(relatedImgs.Length - 1, 1);

						string customReply = "";
						string choiceFieldID = "";
						string chosenValues = "";
						// For every choice field, the checkbox values posted under checkbox_{id}
						// arrive comma-joined. Example: "5_Red,5_Blue" for id 5 has its "5_"
						// prefixes removed and becomes "|5^Red,Blue", which is the format
						// GetAlreadyCustomChoice reads.
						for (int i=0;i<dlChoice.Items.Count;i++)
						{
							choiceFieldID = dlChoice.DataKeys[i].ToString();
							chosenValues = Request.Form["checkbox_" + choiceFieldID];
							if ((chosenValues != null) && (chosenValues != "") && (chosenValues.IndexOf(choiceFieldID + "_") >= 0))
							{
								chosenValues = chosenValues.Replace(choiceFieldID + "_", "");
								customReply += "|" + choiceFieldID + "^" + chosenValues;
							}
						}

						//判断增加产品是否超过限制，若超过，则提示		
						if (Request.QueryString["ProductID"] == null)
						{	
							// Applies to new products only: without a valid license, adding stops
							// once the stored product count reaches ldetails.ProductNum.
							LicxDetails ldetails = confi.ValidateLicense(Request.Url.ToString());
							if (!ldetails.Licensed)
							{
								int productNum = p.GetProductNum();
								if (productNum >= ldetails.ProductNum)
								{
									Response.Write(WebUtils.ShowMsg("您使用的是免费版本，最多只能添加"+ldetails.ProductNum.ToString()+"个产品！如需添加更多的产品,请与我们联系！"));
									return;
								}
							}
						}

						
						if (Request.QueryString["ProductID"] == null)
						{
							// The numbers are parsed again from the text boxes. The stock alert is
							// stored as -1 when its box is unticked, matching Page_Load. The
							// returned id is then passed to AddProductFields.
							int productId = p.AddProduct(txtName.Text.Trim(),categories,txtProductNo.Text.Trim(),txtBrand.Text.Trim(),productFields,txtShortDesc.Text.Trim(),txtUnit.Text.Trim(),decimal.Parse(txtWeight.Text.Trim()),decimal.Parse(txtMarketPrice.Text.Trim()),decimal.Parse(txtMemberPrice.Text.Trim()),int.Parse(txtScore.Text.Trim()),thumbnailImg,productImg,ftbContent.Text.Trim(),int.Parse(txtStorage.Text.Trim()),cbxNeedAlert.Checked?int.Parse(txtMininum.Text.Trim()):-1,cbxForSale.Checked,cbxCommend.Checked,cbxHot.Checked,cbxSpecialOffer.Checked,DateTime.Now,1,cbxIsCard.Checked,cbxCanReview.Checked,cbxDiscount.Checked,aboutProducts,relatedImgs,int.Parse(txtMin.Text.Trim()),customReply);
							productID = productId;
							p.AddProductFields(productId);
							Response.Write("<div align=center><font color=red>成功添加商品</font></div>");
						}
						else
						{
							// New related images are appended to the stored list; for example,
							// stored "a.jpg" and new "b.jpg" give "a.jpg,b.jpg", and the grid is
							// rebound from that combined list.
							productID = int.Parse(Request.QueryString["ProductID"].Trim());

							string tempImgs = relatedImgs;
							if (product.RelatedImgs.Length > 0)
								tempImgs = relatedImgs.Length > 0 ? product.RelatedImgs + "," + relatedImgs : product.RelatedImgs;

							p.UpdateProduct(productID,categories,txtName.Text.Trim(),txtProductNo.Text.Trim(),txtBrand.Text.Trim(),productFields,txtShortDesc.Text.Trim(),txtUnit.Text.Trim(),decimal.Parse(txtWeight.Text.Trim()),decimal.Parse(txtMarketPrice.Text.Trim()),decimal.Parse(txtMemberPrice.Text.Trim()),int.Parse(txtScore.Text.Trim()),thumbnailImg,productImg,ftbContent.Text.Trim(),int.Parse(txtStorage.Text.Trim()),cbxNeedAlert.Checked?int.Parse(txtMininum.Text.Trim()):-1,cbxForSale.Checked,cbxCommend.Checked,cbxHot.Checked,cbxSpecialOffer.Checked,DateTime.Now,1,cbxIsCard.Checked,cbxCanReview.Checked,cbxDiscount.Checked,aboutProducts,tempImgs,int.Parse(txtMin.Text.Trim()),customReply);
							// After an update the storage entry is reset to 0.
							txtStorage.Text = "0";
							Response.Write("<div align=center><font color=red>成功修改商品</font></div>");
							BindRelatedImgs(tempImgs);
						}
						
						//更新相关 html
						if (config.html != "")
						{
							// When config.html is set, static copies are created from pages on
							// this server built from server_name and ShopFolder. The product page
							// and the price page are not wrapped in try, so a failure there
							// escapes before the cache is cleared; each later page has its own
							// catch.
							string url = "http://"+Request.ServerVariables["server_name"]+"/" + ConfigurationSettings.AppSettings["ShopFolder"]
								+ "Show.aspx?PID="+productID.ToString();
							string productHtml = "Product_"+productID.ToString();
							WebUtils.CreateHtml(url , productHtml , "products/");
							
							url = "http://"+Request.ServerVariables["server_name"]+"/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Price.aspx";
							WebUtils.CreateHtml(url , "Price" , "");

							string shopPath="http://"+Request.ServerVariables["server_name"]+"/" + ConfigurationSettings.AppSettings["ShopFolder"];
							try{
								url = shopPath + "Default.aspx";
								WebUtils.CreateHtml(url , "Index" , "");}catch{}

							try{
								url = shopPath + "ListOther.aspx?Type=new";
								WebUtils.CreateHtml(url , "NewProducts" , "");}catch{}

							// The commend, special and hot list pages are rebuilt only when the
							// product has that flag ticked.
							if (cbxCommend.Checked)
							{						
								try{
									url = shopPath + "ListOther.aspx?Type=commend";
									WebUtils.CreateHtml(url , "CommendProducts" , "");}catch{}
							}
											
							if (cbxSpecialOffer.Checked)
							{
								try{
									url = shopPath + "ListOther.aspx?Type=special";
									WebUtils.CreateHtml(url , "SpecialProducts" , "");}catch{}
							}
							if (cbxHot.Checked)
							{
								try{
									url = shopPath + "ListOther.aspx?Type=hot";
									WebUtils.CreateHtml(url , "HotProducts" , "");}catch{}
							}
							try{
								url = shopPath + "List.aspx";
								WebUtils.CreateHtml(url , "List" , "");}catch{}
						}
				
						// Clearing the cache comes last, after the data and static pages have
						// changed.
						RemoveAllCaches();
					}
				}
			}
		}

		/// <summary>
		/// 清除所有缓存
		/// </summary>
		private void RemoveAllCaches()
		{
			//清除缓存
			IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
			// Removes every cache entry except those that IncludeInList rejects; a failure on one
			// key is ignored and the loop continues.
			while (CacheEnum.MoveNext())
			{
				try
				{
					if (IncludeInList(CacheEnum.Key.ToString()))
						Cache.Remove(CacheEnum.Key.ToString());
				}
				catch{}
			}
			try
			{
				//将更新状态写到日志
				string path=AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";
				// Writes the current time to allpages.txt as a length-prefixed string through
				// BinaryWriter; any file error is ignored.
				FileStream fs=new FileStream(path,FileMode.OpenOrCreate,FileAccess.Write);
				//创建写入器 
				BinaryWriter w=new BinaryWriter(fs); 
				w.Write(DateTime.Now.ToString()); 
				w.Close();
				fs.Close();
			}
			catch{}
		}

		/// <summary>
		/// Case-insensitive prefix tests: keys starting with "ISAPIWo" or "System" give false and
		/// are kept, and all other keys give true. For example, "SystemConfig" is kept and
		/// "ProductList" is removed.
		/// </summary>
		private bool IncludeInList(string text)
		{
			if (string.Compare(text,0,"ISAPIWo",0,7,true)==0)
				return false;
			if (string.Compare(text,0,"System",0,6,true)==0)
				return false;
			return true;
		}
		
		/// <summary>
		/// 缩小图片到指定宽度
		/// </summary>
		/// <param name="width"></param>
		/// <param name="originalFilename"></param>
		/// <param name="thumbnailFilename"></param>
		private void GetThumbnailImage(int width,string originalFilename, string thumbnailFilename)
		{
			// Height keeps the aspect ratio with integer division; for example, 800x600 at width
			// 220 gives 600*220/800 = 165, so the result is 220x165.
			System.Drawing.Image img = System.Drawing.Image.FromFile(originalFilename);
			int originalH = img.Height;
			int originalW = img.Width;

			int htTotal = 0;
			int wdTotal = 0;
     
			htTotal = (originalH*width)/originalW;
			wdTotal = width;
			Size ts = new Size(wdTotal, htTotal);

			System.Drawing.Image dImg = new Bitmap(ts.Width, ts.Height);
			Graphics g = System.Drawing.Graphics.FromImage(dImg);
			g.InterpolationMode =System.Drawing.Drawing2D.InterpolationMode.High;
			g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			// The canvas is filled with white first, so transparent areas of the source come out
			// white in the JPEG that is written whatever the target extension.
			g.Clear(Color.White);

			g.DrawImage(img, new Rectangle(0, 0, dImg.Width, dImg.Height), new Rectangle(0, 0, img.Width, img.Height), System.Drawing.GraphicsUnit.Pixel);
			dImg.Save(thumbnailFilename, ImageFormat.Jpeg);
			g.Dispose();
		}

		/// <summary>
		/// Repeats the image steps of btnSave_Click, with the same naming, watermark choice and
		/// deletes, but without the extension checks.
		/// </summary>
		public void UploadProductPic(string fileName,string productImg,string thumbnailImg,string tempBImg,string tempSImg)
		{
			//检测缩略图宽度
			if (cbxFromBigPic.Checked && !SimplexRegex.IsMatch(txtPicWidth.Text.Trim(),"^[1-9]*[1-9][0-9]*$"))
				Response.Write(WebUtils.ShowMsg("缩略图宽度不正确"));
			else
			{
				//得到产品的图片信息
				HttpPostedFile file1 = File1.PostedFile;
				HttpPostedFile file2 = File2.PostedFile;
				
				// The branch depends on ProductID in the same way as btnSave_Click: new products
				// only write files, while edits delete the replaced ones.
				if (Request.QueryString["ProductID"] == null)
				{
					if (file2.ContentLength>0)
					{
                        productImg = fileName + "_b" + Path.GetExtension(file2.FileName).ToLower();
                        tempBImg = fileName + "_tb" + Path.GetExtension(file2.FileName).ToLower();

                        //加水印并保存大图
                        if (rbNoWatermark.Checked)
                            File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + productImg);
                        else
                        {
                            File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempBImg);
                            if (rbPicWatermark.Checked)
                                AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg, 1);
                            else
                                AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg);
                        }

						//有大图时自动生成缩略图覆盖上传的缩略图
						if (cbxFromBigPic.Checked)
						{
							int thumbnailWidth = int.Parse(txtPicWidth.Text.Trim());
							thumbnailImg = fileName + "_s" + Path.GetExtension(file2.FileName).ToLower();
							GetThumbnailImage(thumbnailWidth,Server.MapPath("../" + config.Path + "Upload/")+ productImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
						}
						else if (file1.ContentLength>0)
						{
                            thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                            tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                            if (rbNoWatermark.Checked)
                                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                            else
                            {
                                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                                if (rbPicWatermark.Checked)
                                    AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                                else
                                    AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                            }
						}
					}
					else if (file1.ContentLength>0)
					{
                        thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                        tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                        if (rbNoWatermark.Checked)
                            File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                        else
                        {
                            File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                            if (rbPicWatermark.Checked)
                                AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                            else
                                AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                        }
					}
				}
				else
				{
					if (file2.ContentLength>0)
					{
						//删除原大图
						if (product.ProductImg != "nopic.gif")
						{
							try
							{
								File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ProductImg));
							}
							catch{}
						}

                        productImg = fileName + "_b" + Path.GetExtension(file2.FileName).ToLower();
                        tempBImg = fileName + "_tb" + Path.GetExtension(file2.FileName).ToLower();
                        if (rbNoWatermark.Checked)
                            File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + productImg);
                        else
                        {
                            File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempBImg);
                            if (rbPicWatermark.Checked)
                                AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg, 1);
                            else
                                AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg);
                        }

						//有大图时自动生成缩略图覆盖上传的缩略图
						if (cbxFromBigPic.Checked)
						{
							int thumbnailWidth = int.Parse(txtPicWidth.Text.Trim());
							thumbnailImg = fileName + "_s" + Path.GetExtension(file2.FileName).ToLower();
							GetThumbnailImage(thumbnailWidth,Server.MapPath("../" + config.Path + "Upload/")+ productImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
						}
						else if (file1.ContentLength>0)
						{
							//删除原缩略图
							if (product.ThumbnailImg != "nopic.gif")
							{
								try
								{
									File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ThumbnailImg));
								}
								catch{}
							}
                            thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                            tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                            if (rbNoWatermark.Checked)
                                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                            else
                            {
                                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                                if (rbPicWatermark.Checked)
                                    AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                                else
                                    AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                            }
						}
                        else
                            thumbnailImg = product.ThumbnailImg;

					}
					else
					{
						// Without a new big picture, the stored name is kept and only the
						// thumbnail can change.
						productImg = product.ProductImg;
						if (file1.ContentLength>0)
						{
							//删除原缩略图
							if (product.ThumbnailImg != "nopic.gif")
							{
								try
								{
									File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ThumbnailImg));
								}
								catch{}
							}
							thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
                            tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
                            if (rbNoWatermark.Checked)
                                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                            else
                            {
                                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                                if (rbPicWatermark.Checked)
                                    AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                                else
                                    AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
                            }
						}
						else
                            thumbnailImg = product.ThumbnailImg;
					}
				}
			}
		}

        /// <summary>
        /// The file2 argument only supplies the extension; the bytes saved always come from the
        /// File2 control.
        /// </summary>
        public void UploadProductImg(string fileName, string productImg, string tempBImg, HttpPostedFile file2)
        {
            productImg = fileName + "_b" + Path.GetExtension(file2.FileName).ToLower();
            tempBImg = fileName + "_tb" + Path.GetExtension(file2.FileName).ToLower();
            if (rbNoWatermark.Checked)
                File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + productImg);
            else
            {
                File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempBImg);
                if (rbPicWatermark.Checked)
                    AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg, 1);
                else
                    AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempBImg, Server.MapPath("../" + config.Path + "Upload/") + productImg);
            }
        }

        /// <summary>
        /// The file1 argument only supplies the extension; the bytes saved come from the File1
        /// control, and picture watermark type 2 is used.
        /// </summary>
        public void UploadThumbnailImg(string fileName, string thumbnailImg,string tempSImg,HttpPostedFile file1)
        {
            thumbnailImg = fileName + "_s" + Path.GetExtension(file1.FileName).ToLower();
            tempSImg = fileName + "_ts" + Path.GetExtension(file1.FileName).ToLower();
            if (rbNoWatermark.Checked)
                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
            else
            {
                File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + tempSImg);
                if (rbPicWatermark.Checked)
                    AddPicWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg, 2);
                else
                    AddFontWatermark(Server.MapPath("../" + config.Path + "Upload/") + tempSImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
            }
        }

        /// <summary>
        /// Resizes the saved big picture to the width in txtPicWidth, which the caller must already
        /// have checked, and writes it under the _s name.
        /// </summary>
        public void CreatThumbnailImg(string fileName, string thumbnailImg, string productImg, HttpPostedFile file2)
        {
            int thumbnailWidth = int.Parse(txtPicWidth.Text.Trim());
            thumbnailImg = fileName + "_s" + Path.GetExtension(file2.FileName).ToLower();
            GetThumbnailImage(thumbnailWidth, Server.MapPath("../" + config.Path + "Upload/") + productImg, Server.MapPath("../" + config.Path + "Upload/") + thumbnailImg);
        }

        /// <summary>
        /// Type 1 selects the big watermark image and any other value the small one. These paths
        /// are built from ../Upload without config.Path, and the result is always saved as JPEG.
        /// </summary>
        public void AddPicWatermark(string sourcePicPath, string targetPath,int picType)
        {            
            string watermarkFilename;
            if(picType==1)
                watermarkFilename = Server.MapPath("../Upload/waterImage_b.gif");
            else
                watermarkFilename = Server.MapPath("../Upload/waterImage_s.gif");

            MarkSpace.WaterMark wm = new MarkSpace.WaterMark(watermarkFilename, 0.2f, 100, 100);//创建watermark对象
            System.Drawing.Image waterImage = wm.Mark(System.Drawing.Image.FromFile(sourcePicPath), wm.WaterImage, 0, 0, 0.5f);
            waterImage.Save(targetPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            waterImage.Dispose();            
        }

        public void AddFontWatermark(string sourcePicPath, string targetPath)
        {
            // Takes the text from the last '.', case-sensitively; callers pass lowercased
            // extensions. A gif is copied unchanged, overwriting the target.
            string postFix = sourcePicPath.Substring(sourcePicPath.LastIndexOf('.'));
            if (postFix.Equals(".gif"))
            {
                File.Copy(sourcePicPath, targetPath, true);
                return;
            }
            
            System.Drawing.Bitmap bp;
            bp = new System.Drawing.Bitmap(sourcePicPath);

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bp);
            // The text of config 1 is drawn in red 15-point sans serif onto a transparent 1000x500
            // layer, so text beyond that size is cut off.
            System.Drawing.Bitmap waterMarkBmp = new Bitmap(1000, 500);
            System.Drawing.Graphics waterMarkGh = System.Drawing.Graphics.FromImage(waterMarkBmp);
            System.Drawing.Brush fBrush =new System.Drawing.SolidBrush(System.Drawing.Color.Red);
            System.Drawing.Font    font = new Font(FontFamily.GenericSansSerif.Name, 15f);

            ConfigDB confi = new ConfigDB();
            string watermarkText = confi.GetConfigDetails(1).WatermarkText;

            waterMarkGh.DrawString(watermarkText, font, fBrush, new System.Drawing.PointF(0,0));
            
            System.Drawing.Imaging.ColorMatrix cm = new System.Drawing.Imaging.ColorMatrix(); 
            // Matrix33 scales alpha to 0.3, so the layer is drawn onto the top-left of the picture
            // at 30 percent opacity.
            cm.Matrix33 = 0.3f;  
            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();  
            ia.SetColorMatrix(cm, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);  
            g.DrawImage(waterMarkBmp, new Rectangle(new Point(0, 0), new Size(waterMarkBmp.Width, waterMarkBmp.Height)), 0, 0, waterMarkBmp.Width, waterMarkBmp.Height, GraphicsUnit.Pixel, ia);

            bp.Save(targetPath);
            
            fBrush.Dispose();
            g.Dispose();            
        }

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Product.aspx");
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
            GetThumbnailImage(220, "D:\\Inetpub\\wwwroot\\MeltaRo1x\\MeltaRo_WebUI\\Upload\\product_2005-07-12-12-03-52_b.jpg", "D:\\Inetpub\\wwwroot\\MeltaRo1x\\MeltaRo_WebUI\\Upload\\product_2005-07-12-12-03-52_bb.jpg");
		}

		/// <summary>
		/// Keyword search with sort type 0; the results fill dgProductList, whose ticked rows
		/// btnSave_Click adds as related products.
		/// </summary>
		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			string key = txtAboutKey.Text.Trim();
			int sortType = 0;

			ProductDB helper = new ProductDB();
			DataTable dt = helper.SearchProducts(key,sortType).Tables[0];
			dgProductList.DataSource = dt;
			dgProductList.DataBind();
		}

		private void dgProductList_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				// Controls[0] holds the grid's rows; only the header row is used, and the loop
				// returns after it. Any failure, such as a missing chkAll, is ignored.
				foreach (DataGridItem di in dgProductList.Controls[0].Controls)
				{
					if (di.ItemType == ListItemType.Header )
					{
						CheckBox cbHead = (CheckBox) di.FindControl("chkAll");
						StringBuilder sd = new StringBuilder("<script language='javascript'> \n");
						sd.Append("    function checkStatus() { \n");
						sd.Append("        var bAll = true; \n");
						// The generated checkStatus() copies the header box's state to every row's
						// chkItem through document.all; the script is registered once per page.
						sd.Append("        bAll = document.all('" + cbHead.ClientID + "').checked; \n");
						for(int index=0; index < dgProductList.Items.Count; index ++)
							sd.Append("        document.all('" + dgProductList.Items[index].Cells[0].FindControl("chkItem").ClientID + "').checked = bAll; \n");
						sd.Append("    } \n");
						sd.Append("</script> \n");
						if (!this.Page.IsClientScriptBlockRegistered("checkStatus"))
							this.Page.RegisterClientScriptBlock("checkStatus",sd.ToString());
						cbHead.Attributes.Add("onclick","checkStatus()");
						return;
					}
				}	
			}
			catch
			{}
		}

		/// <summary>
		/// Same as dgProductList_PreRender for dgAbout, using the names checkStatus1, chkAll1 and
		/// chkItem1 so both scripts can exist on one page.
		/// </summary>
		private void dgAbout_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				foreach (DataGridItem di in dgAbout.Controls[0].Controls)
				{
					if (di.ItemType == ListItemType.Header )
					{
						CheckBox cbHead = (CheckBox) di.FindControl("chkAll1");
						StringBuilder sd = new StringBuilder("<script language='javascript'> \n");
						sd.Append("    function checkStatus1() { \n");
						sd.Append("        var bAll = true; \n");
						sd.Append("        bAll = document.all('" + cbHead.ClientID + "').checked; \n");
						for(int index=0; index < dgAbout.Items.Count; index ++)
							sd.Append("        document.all('" + dgAbout.Items[index].Cells[0].FindControl("chkItem1").ClientID + "').checked = bAll; \n");
						sd.Append("    } \n");
						sd.Append("</script> \n");
						if (!this.Page.IsClientScriptBlockRegistered("checkStatus1"))
							this.Page.RegisterClientScriptBlock("checkStatus1",sd.ToString());
						cbHead.Attributes.Add("onclick","checkStatus1()");
						return;
					}
				}	
			}
			catch
			{}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Write(dlProductFields.Items.Count.ToString() + "<br>");
			string productFields = " ";
			for (int i=0;i<dlProductFields.Items.Count;i++)
			{
				int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
				string fieldValue = "";
				if (ddlFieldValues.SelectedValue == "0")
					fieldValue = txtFieldValue.Text;
				else
					fieldValue = ddlFieldValues.SelectedValue;

				// Unlike btnSave_Click, each pair ends with ','; for example, " |3|Red,|7|L," is
				// written as " |3|Red,|7|L".
				productFields += "|" + fieldID + "|" + fieldValue+",";

			}
			Response.Write(productFields.Remove(productFields.Length-1,1));
		}

		/// <summary>
		/// A changed category selection rebinds both the plain-field and the choice-field lists.
		/// </summary>
		private void lbxCategories_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindFieldValues();
		}

		private void dgRelatedImgs_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			//根据索引找出是哪个相关图片
			ProductDB p = new ProductDB();
			// Needs ProductID, because int.Parse throws without it. The list is read again from
			// the database, not from the grid.
			ProductDetails details = p.GetProductDetails(int.Parse(Request.QueryString["ProductID"]));
			string imgs = details.RelatedImgs;
			int imgsCount = imgs.Split(',').Length;
			string[] arrayImgs = imgs.Split(',');
			string newImgs = "";
			// Keeps every entry except the one at the clicked row index, skipping blanks; for
			// example, "a.jpg,b.jpg,c.jpg" with index 1 gives "a.jpg,c.jpg".
			for (int i=0;i<imgsCount;i++)
			{
				if (e.Item.ItemIndex != i)
					if (arrayImgs[i].ToString().Trim() != "")
						newImgs = newImgs + arrayImgs[i].ToString() + ",";
			}
			if (newImgs.Length > 0)
				newImgs = newImgs.Remove(newImgs.Length - 1, 1);

			//删除相关文件
			File.Delete(Server.MapPath("../" +config.Path + "Upload/relatedImgs/"+dgRelatedImgs.DataKeys[e.Item.ItemIndex].ToString()));
			p.UpdateRelatedImgs(int.Parse(Request.QueryString["ProductID"]),newImgs);
			BindRelatedImgs(newImgs);
		}

		/// <summary>
		/// Holds a cache key, a type and a count stored as text; the two-argument constructor sets
		/// the count to "0", and Count has no setter.
		/// </summary>
		public class CachedItem
		{
			private string _cacheKey;
			private string _cacheType;
			private string _count;

			public CachedItem()
			{
			}
			public CachedItem(string key,string type,int count)
			{
				this.CacheKey = key;
				this.CacheType = type;
				this._count = count.ToString();
			}
			public CachedItem(string key,string type)
			{
				this.CacheKey = key;
				this.CacheType = type;
				this._count = "0";
			}
			public string CacheKey
			{
				get{return _cacheKey;}
				set{_cacheKey = value;}
			}
			public string CacheType
			{
				get{return _cacheType;}
				set{_cacheType = value;}
			}
			public string Count
			{
				get{return _count;}
			}
		}
	}
}
