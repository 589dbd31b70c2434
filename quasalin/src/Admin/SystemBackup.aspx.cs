/*
 * Serves an admin page that backs up or restores the shop database to a file path typed into a
 * text box. Page_Load reads the system configuration and proposes a dated default file name on the
 * first visit. Load runs before postback click events, so the backup and restore handlers see the
 * config it fetched. Backup either runs a stored procedure through OLE DB for SQL Server or copies
 * the Access database file, chosen by the DbType app setting. Restore passes the resolved path to
 * DbOperator.DbRestore.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Configuration;

namespace quasalin.Admin
{
 public class SystemBackup : System.Web.UI.Page
 {
  protected System.Web.UI.WebControls.TextBox txtFilePath;
  protected System.Web.UI.WebControls.Button btnBackupDB;
  protected System.Web.UI.WebControls.Button btnRestoreDB;
  
  protected System.Web.UI.WebControls.Button btnCompress;

  /// <summary>
  /// Replaced on every request by Page_Load; its Path decides how the typed file name is resolved
  /// in both click handlers.
  /// </summary>
  public Utility.ConfigDetails config = new quasalin.Utility.ConfigDetails();

  /// <summary>
  /// Set on every load for the page markup, together with the two fields below.
  /// </summary>
  public string strChallenge;
  public bool uKeyEnabled;
  public string strUKeyCode;

  private void Page_Load(object sender, System.EventArgs e)
  {
   Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
   config = configDB.GetSystemConfig();


   strChallenge = WebUtils.GetUKeyChallengeString();
      uKeyEnabled = this.config.uKeyEnabled;
      strUKeyCode = config.UKeyCode;

   if(!IsPostBack)
   {
    // The name carries the current date as yyyyMMdd; when config.Path is not empty the next line
    // replaces it and drops the db/ folder.
    txtFilePath.Text = config.Path+"db/backup"+System.DateTime.Now.ToString("yyyyMMdd")+".cs";
    if (config.Path != "")
     txtFilePath.Text = config.Path+"backup"+System.DateTime.Now.ToString("yyyyMMdd")+".cs";
   }
  }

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
   this.btnBackupDB.Click += new System.EventHandler(this.btnBackupDB_Click);
   this.btnRestoreDB.Click += new System.EventHandler(this.btnRestoreDB_Click);
   this.Load += new System.EventHandler(this.Page_Load);
  }

  /// <summary>
  /// 备份数据库
  /// </summary>
  private void btnBackupDB_Click(object sender, System.EventArgs e)
  {
   if (txtFilePath.Text == "")
   {
    Response.Write(WebUtils.ShowMsg("备份路径必须填写"));
    return;
   }	
   // With an empty config.Path the file sits under BaseDirectory plus the VirtualDir setting;
   // otherwise BaseDirectory and the typed text are simply joined.
   string filePath = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + txtFilePath.Text; //备份文件名
   if (config.Path != "")
    filePath = AppDomain.CurrentDomain.BaseDirectory + txtFilePath.Text;
   // Refusing an existing file also keeps File.Copy below from throwing on an existing
   // destination.
   if (File.Exists(filePath))
   {
    Response.Write(WebUtils.ShowMsg("该文件已经存在，请输入别的文件名"));
    return;
   }
   // DbType is compared trimmed and lower-cased; any value other than sqlserver or access does
   // nothing and writes no message.
   if (System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim().ToLower() == "sqlserver")
   {
    // The procedure receives a path resolved from the folder above the current request, not the
    // filePath checked above.
    string sPath=System.Web.HttpContext.Current.Server.MapPath("../")+txtFilePath.Text;
    string sDatabase = ConfigurationSettings.AppSettings["DbName"].Trim();  
    OleDbConnection mycon = new OleDbConnection(Utility.ConnectionString.GetConnectionString());
    OleDbCommand CMD = new OleDbCommand("Pr_BackupDataBase", mycon);
    CMD.CommandType = CommandType.StoredProcedure; 
    try 
    {
     OleDbParameter dbNameParam = new OleDbParameter("@dbname",OleDbType.VarChar,255);
     dbNameParam.Value = sDatabase;
     CMD.Parameters.Add(dbNameParam);
     OleDbParameter pathParam = new OleDbParameter("@path",OleDbType.VarChar,255);
     pathParam.Value=sPath;
     CMD.Parameters.Add(pathParam);
     OleDbParameter BaseFlag = new OleDbParameter("@flag",OleDbType.VarChar,20);
     BaseFlag.Direction = ParameterDirection.Output;
     CMD.Parameters.Add(BaseFlag);
     CMD.Connection.Open();
     CMD.ExecuteNonQuery();
     Response.Write("<font color=red>数据库备份成功，请到相应位置下载</font>");

    }
    finally
    {
     // Closes the connection even when the procedure throws; the exception still propagates, so
     // the success text is written only after a clean run.
     CMD.Connection.Close();
    }
   }
   else if (System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim().ToLower() == "access")
   {
    File.Copy(AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["MDBpath"], filePath);
    Response.Write("<font color=red>数据库备份成功，请到相应位置下载</font>");
   }
  }

  /// <summary>
  /// 还原数据库
  /// </summary>
  private void btnRestoreDB_Click(object sender, System.EventArgs e)
  {
   if (txtFilePath.Text == "")
   {
    Response.Write(WebUtils.ShowMsg("备份路径必须填写"));
    return;
   }	
   Utility.DbOperator dbOp = new quasalin.Utility.DbOperator();
   string filePath = AppDomain.CurrentDomain.BaseDirectory  + ConfigurationSettings.AppSettings["VirtualDir"]+ txtFilePath.Text;
   if (config.Path != "")
    filePath = AppDomain.CurrentDomain.BaseDirectory  + txtFilePath.Text;
   // No existence check is made here; the bool returned by DbRestore alone picks the reply text.
   if (dbOp.DbRestore(filePath))
    Response.Write("succ");
   else
    Response.Write("备份数据库出现错误");
  }
 }
}
