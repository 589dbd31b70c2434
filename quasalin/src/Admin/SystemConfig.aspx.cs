/*
 * Serves the admin page that edits the single system configuration record. Page_Load first stops
 * anyone whose admin Power string lacks SystemConfig, then reloads the config on every request
 * and, on the first visit only, copies each field into the form so postbacks keep the user's
 * edits. btnSave_Click validates the form, rebuilds the pipe-separated Settings string, writes all
 * values with UpdateConfig for record 1, clears cached data, stores optional watermark images and
 * may clear carts and favorites before redirecting. The remaining handlers toggle the option radio
 * buttons and regenerate the safe code.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Configuration;
using System.Web.Caching;

namespace quasalin.Admin
{
 /// <summary>
 /// SystemConfig 的摘要说明。
 /// </summary>
 public class SystemConfig:System.Web.UI.Page
 {
  protected System.Web.UI.WebControls.Button btnSave;
  protected System.Web.UI.WebControls.TextBox txtSiteName;
  protected System.Web.UI.WebControls.TextBox txtSiteUrl;
  protected System.Web.UI.WebControls.TextBox txtLinkman;
  protected System.Web.UI.WebControls.TextBox txtMobile;
  protected System.Web.UI.WebControls.TextBox txtPhone;
  protected System.Web.UI.WebControls.TextBox txtCompanyName;

  protected System.Web.UI.WebControls.TextBox txtEmail;
  protected System.Web.UI.WebControls.TextBox txtAddress;
  protected System.Web.UI.WebControls.TextBox txtPostalcode;
  protected System.Web.UI.WebControls.DropDownList ddlLanguages;
  protected System.Web.UI.WebControls.DropDownList ddlScores;
  protected System.Web.UI.WebControls.DropDownList ddlUseCache;
  protected System.Web.UI.WebControls.DropDownList ddlTemplates;
  protected System.Web.UI.WebControls.TextBox txtCacheTime;
  protected System.Web.UI.WebControls.TextBox txtSmtpServer;
  protected System.Web.UI.WebControls.TextBox txtSmtpAccount;
  protected System.Web.UI.WebControls.TextBox txtSmtpMailbox;
  protected System.Web.UI.WebControls.TextBox txtSmtpPassword;
  protected System.Web.UI.WebControls.TextBox txtSmtpPort;
  protected System.Web.UI.WebControls.DropDownList ddlSmtpValidation;
  protected System.Web.UI.WebControls.TextBox txtLogo;
  protected System.Web.UI.WebControls.DropDownList ddlShopStop;
  protected System.Web.UI.WebControls.TextBox txtShopStopWords;
  protected System.Web.UI.WebControls.TextBox txtProductPageSize;
  protected System.Web.UI.WebControls.DropDownList ddlLinkAllowApply;
  protected System.Web.UI.WebControls.TextBox txtLinkLogoHeight;
  protected System.Web.UI.WebControls.TextBox txtLinkLogoWidth;
  protected System.Web.UI.WebControls.TextBox txtCommendProductSizeInIndex;
  protected System.Web.UI.WebControls.TextBox txtHotProductSizeInIndex;
  protected System.Web.UI.WebControls.TextBox txtNewProductSizeInIndex;
  protected System.Web.UI.WebControls.TextBox txtDiscountProductSizeInIndex;
  protected System.Web.UI.WebControls.TextBox txtDateFormat;
  protected System.Web.UI.WebControls.TextBox txtSiteTitle;
  
  protected System.Web.UI.WebControls.TextBox txtHeadAd;
  protected System.Web.UI.WebControls.TextBox txtMetaDesc;
  protected System.Web.UI.WebControls.TextBox txtMetaKeywords;
 
  protected System.Web.UI.WebControls.TextBox txtMarkUnit;
  protected System.Web.UI.WebControls.TextBox txtBulletinSizeInIndex;
  protected System.Web.UI.WebControls.Button btnCancel;
  protected FreeTextBoxControls.FreeTextBox ftbLogo;
  protected FreeTextBoxControls.FreeTextBox ftbAD;
  protected System.Web.UI.WebControls.RadioButton rb1;
  protected System.Web.UI.WebControls.RadioButton rb2;
  protected System.Web.UI.WebControls.RadioButton rb3;
  protected System.Web.UI.WebControls.CheckBox cbxSendBugs;
  protected System.Web.UI.WebControls.DropDownList ddlReviewPass;
  protected FreeTextBoxControls.FreeTextBox ftbCopyright;
  protected System.Web.UI.WebControls.DropDownList ddlCode;
  protected System.Web.UI.WebControls.DropDownList Dropdownlist1;
  protected System.Web.UI.WebControls.RadioButton RadioButton1;
  protected System.Web.UI.WebControls.RadioButton RadioButton2;
  protected System.Web.UI.WebControls.DropDownList ddlhtml;
  protected System.Web.UI.WebControls.TextBox txtsafecode;
  protected System.Web.UI.WebControls.LinkButton lkb_code;
  protected System.Web.UI.WebControls.TextBox txtMessageUser;
  protected System.Web.UI.WebControls.TextBox txtMessagePW;
  protected System.Web.UI.WebControls.TextBox txtMobileNum;
  protected System.Web.UI.WebControls.CheckBox cbxUKeyEnabled;
  protected System.Web.UI.WebControls.TextBox txtDefaultCategory;
  public string strChallenge;
  public bool uKeyEnabled;
  protected System.Web.UI.HtmlControls.HtmlInputFile File1;
  protected System.Web.UI.WebControls.TextBox txtWatermarkWord;
  protected System.Web.UI.HtmlControls.HtmlInputFile File2;
  protected System.Web.UI.WebControls.DropDownList ddlMemberShowPrice;
  public string strUKeyCode;

  /// <summary>
  /// Shared by Page_Load, btnSave_Click and lkb_code_Click for every read and write of the
  /// configuration.
  /// </summary>
  private Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();

  /// <summary>
  /// Queried on the first visit to fill messageNum from the account stored in PhoneMessage.
  /// </summary>
  meltaro_access.Message.Message messageServer = new meltaro_access.Message.Message();
  /// <summary>
  /// Stays "0" when the PhoneMessage lookup in Page_Load fails.
  /// </summary>
  public string messageNum = "0";
  public Utility.ConfigDetails config = new quasalin.Utility.ConfigDetails();

  #region Web窗体设计器生成的代码

  /// <summary>
  /// InitializeComponent runs before base.OnInit so the Click, SelectedIndexChanged and Load
  /// handlers are attached before those events fire.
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
   this.Dropdownlist1.SelectedIndexChanged += new System.EventHandler(this.Dropdownlist1_SelectedIndexChanged);
   this.lkb_code.Click += new System.EventHandler(this.lkb_code_Click);
   this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
   this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
   this.Load += new System.EventHandler(this.Page_Load);
  }
  #endregion

  /// <summary>
  /// 退出
  /// </summary>
  private void btnCancel_Click(object sender, System.EventArgs e)
  {
   Response.Redirect("Main.aspx");
  }

  private void Page_Load(object sender, System.EventArgs e)
  {
   Utility.AdminDB adminDB = new quasalin.Utility.AdminDB();
   Utility.AdminDetails admin = adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
   // Power is checked by substring, so any entry containing SystemConfig grants access;
   // Response.End stops the request after the alert and redirect scripts are written.
   if (admin.Power.IndexOf("SystemConfig")<0)
   {
    Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
    Response.Write(WebUtils.Redirect("Main.aspx"));
    Response.End();
   }

   // The client-side ShopStop and CacheTime script functions are hooked to these lists on every
   // request.
   ddlShopStop.Attributes.Add("onchange","ShopStop()");
   ddlUseCache.Attributes.Add("onchange","CacheTime()");

   // Reloaded on every request, including postbacks; btnSave_Click relies on this to read the
   // language stored before the save.
   config = configDB.GetSystemConfig();

   ftbCopyright.ToolbarLayout = "FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
   // The gallery path joins the VirtualDir setting, config.Path and upload/uploadfiles, the same
   // for all three editors.
   ftbCopyright.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"upload/uploadfiles";

   ftbAD.ToolbarLayout = "FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
   ftbAD.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"upload/uploadfiles";

   ftbLogo.ToolbarLayout = "FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
   ftbLogo.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"upload/uploadfiles";

   // Form fields are filled only on the first visit; on postback they keep the posted values that
   // btnSave_Click reads.
   if(!IsPostBack)
   {
    Utility.TemplateDB templateDB = new quasalin.Utility.TemplateDB();
    ddlTemplates.Items.Clear();
    OleDbDataReader reader = templateDB.GetTemplates();
    ddlTemplates.DataSource = reader;
    ddlTemplates.DataTextField = "Name";
    ddlTemplates.DataValueField = "Folder";
    ddlTemplates.DataBind();
    // The reader is closed right after DataBind, which has already copied its rows into the list.
    reader.Close();

    // These three values are only set on the first visit; on postbacks they keep their defaults.
    strChallenge = WebUtils.GetUKeyChallengeString();

      uKeyEnabled = this.config.uKeyEnabled;
      strUKeyCode = config.UKeyCode;

    txtSiteName.Text = config.SiteName;
    txtSiteUrl.Text = config.SiteUrl;
    txtCompanyName.Text = config.CompanyName;
    txtLinkman.Text = config.Linkman;
    txtPhone.Text = config.Phone;
    txtMobile.Text = config.Mobile;
    txtEmail.Text = config.Email;
    txtPostalcode.Text = config.Postalcode;
    txtAddress.Text = config.Address;
    ftbCopyright.Text = config.Copyright;
    ddlShopStop.SelectedValue = config.ShopStop?"1":"0";
    txtShopStopWords.Text = config.ShopStopWords;
    ddlScores.SelectedValue = config.MarkUnit.ToString();
    ddlLanguages.SelectedValue = config.Language.Trim();
    // A stored folder missing from the template list makes the assignment throw; the exception is
    // swallowed and the list keeps its default selection.
    try
    {
     ddlTemplates.SelectedValue = config.TemplateFolder.ToString();
    }
    catch {}
    ddlUseCache.SelectedValue = config.UseCache?"1":"0";
    txtCacheTime.Text = config.CacheTime.ToString();
    txtProductPageSize.Text = config.ProductPageSize.ToString();
    ddlLinkAllowApply.SelectedValue = config.LinkAllowApply?"1":"0";
    txtLinkLogoHeight.Text = config.LinkLogoHeight.ToString();
    txtLinkLogoWidth.Text = config.LinkLogoWidth.ToString();
    txtSmtpServer.Text = config.SmtpServer;
    txtSmtpAccount.Text = config.SmtpAccount;
    txtSmtpMailbox.Text = config.SmtpMailbox;
    txtSmtpPassword.Text = config.SmtpPassword;
    txtSmtpPort.Text = config.SmtpPort;
    ddlSmtpValidation.SelectedValue = config.SmtpValidate?"1":"0";
    txtSiteTitle.Text = config.SiteTitle;
    ftbLogo.Text = config.SiteLogo;
    ftbAD.Text = config.DefaultHeadAD;
    txtMetaDesc.Text = config.MetaDescription;
    txtMetaKeywords.Text = config.MetaKeywords;
    txtDefaultCategory.Text = config.ShowSort;
    txtBulletinSizeInIndex.Text = config.BulletinSizeInIndex.ToString();
    txtCommendProductSizeInIndex.Text = config.CommendProductSizeInIndex.ToString();
    txtHotProductSizeInIndex.Text = config.HotProductSizeInIndex.ToString();
    txtNewProductSizeInIndex.Text = config.NewProductSizeInIndex.ToString();
    txtDiscountProductSizeInIndex.Text = config.DiscountProductSizeInIndex.ToString();
    // StorageAlert 1, 2 and 3 select one radio button each; any other value leaves all three
    // unchecked.
    rb1.Checked = config.StorageAlert==1;
    rb2.Checked = config.StorageAlert==2;
    rb3.Checked = config.StorageAlert==3;
    ddlhtml.SelectedValue = config.html;
    txtsafecode.Text=config.SCode;
    cbxUKeyEnabled.Checked = config.uKeyEnabled;
    txtWatermarkWord.Text = config.WatermarkText;
    ddlMemberShowPrice.SelectedValue = config.MemberShowPrice?"1":"0";
    // PhoneMessage holds user|password|mobile. For "abc|def" the user and password boxes are
    // filled, index 2 throws, and the message count lookup is skipped, leaving messageNum at "0".
    try
    {
     txtMessageUser.Text = config.PhoneMessage.Split('|')[0].ToString();
     txtMessagePW.Text = config.PhoneMessage.Split('|')[1].ToString();
     txtMobileNum.Text = config.PhoneMessage.Split('|')[2].ToString();
     messageNum = messageServer.GetMessageCount(config.PhoneMessage.Split('|')[0].ToString(),config.PhoneMessage.Split('|')[1].ToString()).ToString();
    }
    catch{}

    // Settings is pipe-separated: part 0 the review setting, parts 1 and 2 refreshed on save, part
    // 3 the ddlCode choice, part 4 the Dropdownlist1 option. A missing or unknown part 0 falls
    // back to the first list item.
    try
    {
     ddlReviewPass.SelectedValue = config.Settings.Split('|')[0].ToString();
    }
    catch
    {
     ddlReviewPass.SelectedIndex = 0;
    }

    try{ddlCode.SelectedValue = config.Settings.Split('|')[3].ToString();}
    catch{}

    try
    {
     // An empty part 4 means the option is off; "0" checks RadioButton1 and "1" RadioButton2,
     // while any other text shows both buttons with neither checked. A Settings value with fewer
     // than five parts leaves the list untouched.
     if (config.Settings.Split('|')[4].ToString() != "")
     {
      Dropdownlist1.SelectedValue = "1";
      RadioButton1.Visible = true;
      RadioButton2.Visible = true; 
      if (config.Settings.Split('|')[4].ToString()=="0")
       RadioButton1.Checked = true;
      if (config.Settings.Split('|')[4].ToString()=="1")
       RadioButton2.Checked = true; 
     }
     else
      Dropdownlist1.SelectedValue = "0";
    }
    catch{}

   }
  }

  private void btnSave_Click(object sender, System.EventArgs e)
  {
   // config still holds the stored record here, since Page_Load ran before this handler, so this
   // is the language before the save.
   string oldLanguage = config.Language.Trim();
   // Only emptiness is checked; non-numeric text in these fields makes int.Parse in the
   // UpdateConfig call throw.
   if(txtSiteName.Text == "" || txtProductPageSize.Text == "" || txtLinkLogoHeight.Text == "" || txtLinkLogoWidth.Text == "" || txtBulletinSizeInIndex.Text == ""
    || txtCommendProductSizeInIndex.Text == "" || txtHotProductSizeInIndex.Text == "" || txtNewProductSizeInIndex.Text == "" || txtDiscountProductSizeInIndex.Text == "")
   {
    Response.Write(WebUtils.ShowMsg("带*项必须填写"));
    return;
   }
   // Every character must be a digit (codes 48 to 57) or '|' (code 124): "12|7" passes, while
   // "12,7" is rejected at the comma.
   for(int i=0;i<txtDefaultCategory.Text.Trim().Length;i++)
   {
    int c = Convert.ToChar(txtDefaultCategory.Text.ToString().Substring(i,1));
    if((c<48 || c> 57) && (c!=124))
    {
     Response.Write(WebUtils.ShowMsg("填写首页商品类别带有非法字符，请检查"));
     return;
    }
   }
   // Runs before the Settings string of record 1 is read back and split.
   configDB.UpdateSettings();
   string settings = configDB.GetConfigDetails(1).Settings;
   // The stored Settings must split into at least five parts, or the writes to index 4 and the
   // join below throw.
   string[] string_array=settings.Split('|');
   string s = "";

   string_array[0] = ddlReviewPass.SelectedItem.Value;
   try
   {
    // If the lookup throws, the part read from the record is kept; the same holds for parts 2 and
    // 3 below.
    string_array[1] = configDB.GetCopyRight();
   }
   catch{}

   try
   {
    string_array[2] = configDB.GetLicense();
   }
   catch{}

   try
   {
    string_array[3] = ddlCode.SelectedItem.Value;
   }
   catch{}

   // The else belongs to the inner if: option on with RadioButton1 stores "0", otherwise "1"; a
   // list value other than "0" or "1" keeps the stored part 4.
   if(Dropdownlist1.SelectedValue == "1")
    if(RadioButton1.Checked)
     string_array[4] = "0";
    else
     string_array[4] = "1";

   if(Dropdownlist1.SelectedValue == "0")
    string_array[4] = "";
   // Only five parts are joined, so any extra parts of the stored string are dropped; review "1",
   // parts 1 and 2 "a" and "b", code "2" and option off give "1|a|b|2|".
   s = string_array[0] +"|"+string_array[1]+"|"+string_array[2]+"|"+string_array[3]+"|"+string_array[4];
   // Stored in the same user|password|mobile order that Page_Load splits; a '|' typed inside a
   // field would shift the parts.
   string phoneMessage = txtMessageUser.Text.Trim()+"|"+txtMessagePW.Text.Trim()+"|"+txtMobileNum.Text.Trim();
   bool uKeyEnabledFlag = this.cbxUKeyEnabled.Checked;
   // Arguments are positional and must match the parameter order of UpdateConfig; the literal
   // blanks and 0 pass fixed values for slots with no control on this form. A blank cache time
   // becomes 0, and the storage alert is 3 whenever neither rb1 nor rb2 is checked.
   configDB.UpdateConfig(1,
    txtSiteName.Text.Trim(),
    txtSiteUrl.Text.Trim(),
    txtCompanyName.Text.Trim(),
    txtLinkman.Text.Trim(),
    txtPhone.Text.Trim(),
    txtMobile.Text.Trim(),
    txtEmail.Text.Trim(),
    txtPostalcode.Text.Trim(),
    txtAddress.Text.Trim(),
    ftbLogo.Text.Trim(),
    txtSiteTitle.Text.Trim(),
    txtMetaDesc.Text.Trim(),
    txtMetaKeywords.Text.Trim(),
    ftbCopyright.Text.Trim(),
    txtSmtpServer.Text.Trim(),
    txtSmtpAccount.Text.Trim(),
    txtSmtpPassword.Text.Trim(),
    txtSmtpMailbox.Text.Trim(),
    txtSmtpPort.Text.Trim(),
    ddlSmtpValidation.SelectedValue == "1",
    "",
    "",
    int.Parse(ddlScores.SelectedValue),
    ddlShopStop.SelectedValue == "1",
    txtShopStopWords.Text.Trim(),
    ddlUseCache.SelectedValue=="1",
    txtCacheTime.Text.Trim()==""?0:int.Parse(txtCacheTime.Text.Trim()),
    ddlLinkAllowApply.SelectedValue == "1",
    int.Parse(txtLinkLogoWidth.Text.Trim()),
    int.Parse(txtLinkLogoHeight.Text.Trim()),
    "",
    0,
    int.Parse(txtProductPageSize.Text.Trim()),
    int.Parse(txtBulletinSizeInIndex.Text.Trim()),
    int.Parse(txtNewProductSizeInIndex.Text.Trim()),
    int.Parse(txtHotProductSizeInIndex.Text.Trim()),
    int.Parse(txtCommendProductSizeInIndex.Text.Trim()),
    int.Parse(txtDiscountProductSizeInIndex.Text.Trim()),
    ddlLanguages.SelectedValue,
    ddlTemplates.SelectedValue,
    ftbAD.Text,
    rb1.Checked?1:(rb2.Checked?2:3),
    s,
    ddlhtml.SelectedValue,
    txtsafecode.Text.Trim(),
    phoneMessage,  
    uKeyEnabledFlag,
    txtWatermarkWord.Text.Trim(),
    ddlMemberShowPrice.SelectedItem.Value=="1",
    txtDefaultCategory.Text.Trim()
    );
   // Cached entries are cleared after the update so later requests see the new settings.
   RemoveAllCaches();


   // Outside html mode the static Index.html in the parent folder is deleted.
   if (ddlhtml.SelectedValue != "html")
   {
    string indexHtmlPath=Server.MapPath("../Index.html");   
    File.Delete(indexHtmlPath);
   }
   HttpPostedFile myFile1 =File1.PostedFile;
   HttpPostedFile myFile2 =File2.PostedFile;  
   // Watermark images are accepted only with a .gif extension, compared case-insensitively, and
   // saved under fixed names in the Upload folder. A wrong type writes an alert and returns after
   // the configuration is already saved, so the cart clearing and redirect below are skipped.
   if (myFile1.ContentLength>0)  
   {  
    string extension=Path.GetExtension(myFile1.FileName);  
    if (extension.ToLower()==".gif")
    {
     string fileName="waterImage_b.gif";
     File1.PostedFile.SaveAs(Server.MapPath("../"+config.Path+"Upload/")+fileName);  
    }
    else
    {
     Response.Write(WebUtils.ShowMsg("请上传.gif图片"));
     return;
    }
   } 
   if (myFile2.ContentLength>0)
   {
    string extension2=Path.GetExtension(myFile2.FileName);
    if (extension2.ToLower()==".gif")
    {
     string fileName2="waterImage_s.gif";
     File2.PostedFile.SaveAs(Server.MapPath("../"+config.Path+"Upload/")+fileName2);
    }
    else
    {
     Response.Write(WebUtils.ShowMsg("请上传.gif图片"));
     return;
    }  
   }

   // Option 2 calls ShoppingCartDB.RemoveItem; option 3 also calls FavoriteDB.DeleteFavorite;
   // option 1 calls neither.
   if (rb2.Checked)
   {
    Utility.ShoppingCartDB shoppingCartDB = new quasalin.Utility.ShoppingCartDB();
    shoppingCartDB.RemoveItem();
   }
   if (rb3.Checked)
   {
    Utility.ShoppingCartDB shoppingCartDB = new quasalin.Utility.ShoppingCartDB();
    shoppingCartDB.RemoveItem();
    Utility.FavoriteDB favoriteDB = new quasalin.Utility.FavoriteDB();
    favoriteDB.DeleteFavorite();
   }

   // A language change while static pages are in use sends the admin to regenerate them; otherwise
   // the page reloads itself.
   if (ddlLanguages.SelectedValue != oldLanguage && ddlhtml.SelectedValue == "html")
   {
    Response.Write(WebUtils.ShowMsg("前台语言已改变，请重新进行整站静态化！"));
    Response.Write(WebUtils.Redirect("CreateStaticPage.aspx"));
   }
   else
   {
    Response.Write(WebUtils.ShowMsg("修改成功"));
    Response.Write(WebUtils.Redirect("SystemConfig.aspx"));
   }
  }

  /// <summary>
  /// Removes every cache entry whose key passes IncludeInList, ignoring failures per entry, then
  /// writes the current time to allpages.txt under the CachePath setting.
  /// </summary>
  private void RemoveAllCaches()
  {
   IDictionaryEnumerator c = Cache.GetEnumerator();
   while(c.MoveNext())
   {
    try
    {
     if (IncludeInList(c.Key.ToString()))
      Cache.Remove(c.Key.ToString());
    }
    catch{}
   }

   try
   {
    string file=System.AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";
    // OpenOrCreate does not truncate an existing file, and BinaryWriter writes the string with a
    // length prefix; any I/O error here is ignored.
    System.IO.FileStream fs=new System.IO.FileStream(file,FileMode.OpenOrCreate,FileAccess.Write);
    System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);
    w.Write(System.DateTime.Now.ToString());
    w.Close();
    fs.Close();
   }
   catch
   {}
  }
  private bool IncludeInList(string text)
  {
   // Keys starting with ISAPIWo or System, case-insensitively, are kept: string.Compare checks
   // only the first 7 or 6 characters, so "SystemX" returns false and "products" returns true.
   if (string.Compare(text,0,"ISAPIWo",0,7,true)==0) return false;
   if (string.Compare(text,0,"System",0,6,true)==0) return false;
   return true;
  }

  /// <summary>
  /// Shows both radio buttons for value "1" and hides them for "0"; other values leave them as they
  /// are.
  /// </summary>
  private void Dropdownlist1_SelectedIndexChanged(object sender, System.EventArgs e)
  {
   if(Dropdownlist1.SelectedValue == "0")
   {
    RadioButton1.Visible = false;
    RadioButton2.Visible = false;

   }
   if(Dropdownlist1.SelectedValue == "1")
   {
    RadioButton1.Visible = true;
    RadioButton2.Visible = true; 
   }
  }
  /// <summary>
  /// Builds a new code from a 12-character value passed through EncryptionString, stores it with
  /// UpdateSafeCode and shows it in txtsafecode, so a later save writes the same text back.
  /// </summary>
  private void lkb_code_Click(object sender, System.EventArgs e)
  {
   string keyCode = WebUtils.Rndnum(12);
   string safeCode = WebUtils.EncryptionString(keyCode,32);
   configDB.UpdateSafeCode(safeCode);
   txtsafecode.Text = safeCode;
  }

 }
}
