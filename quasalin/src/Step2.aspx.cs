/*
 * Performs the install when requested with type=setup. It refuses to reinstall a shop that already
 * has admins, runs MeltaRo.sql against the SQL Server database named in the query string, then
 * writes the connection settings into web.config. Setup reports its outcome as a single digit and
 * ends the response: 0 for a missing Install folder, 1 for a SQL failure, 2 for a config write
 * failure and 3 for success, so the caller reads that digit rather than a page.
 */
namespace quasalin{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using System.Xml;
	using System.Data.OleDb;
	using System.Data.SqlClient;


	public class Step2 : System.Web.UI.Page{

		private void Page_Load(object sender, System.EventArgs e) {
			// Any other request just renders the page markup; setup does not run.
			if(Request.QueryString["type"]=="setup"){
				//已安装的商店只能由管理员重新安装
				if(Installed() && (!User.Identity.IsAuthenticated || new quasalin.Utility.AdminDB().GetAdminCount(int.Parse(User.Identity.Name)) == 0)){
					Response.Write(WebUtils.ShowMsg("商店已安装，请以管理员身份登录后再安装"));
					// Response.End stops the request here, so Setup never runs for a refused
					// reinstall.
					Response.End();
				}
				// The virtual parameter must be present. Empty means the shop sits at the site
				// root; otherwise a slash is appended, e.g. "shop" becomes "shop/", the form that
				// Setup and the ShopFolder setting expect.
				string virtualDir = Request.QueryString["virtual"].ToString()=="" ? "":Request.QueryString["virtual"].ToString()+"/";
				string server = Request.QueryString["ip"]; 
				string dbname = Request.QueryString["name"];
				string user = Request.QueryString["account"];
				string pwd = Request.QueryString["pass"];

				Setup(virtualDir,server,dbname,user,pwd);
			}
		}

		/// <summary>
		/// 商店的数据库中已有管理员
		/// </summary>
		private bool Installed(){
			try{
				// Any failure, such as a missing Admin table on a fresh database, counts as not
				// installed.
				return Convert.ToInt32(quasalin.Utility.DbHelper.Scalar("SELECT COUNT(*) FROM Admin")) > 0;
			}
			catch{
				return false;
			}
		}

		private string GetSql(string strName){
			try{
				// Encoding.Default is the server's ANSI code page, so the script must be saved in
				// that encoding.
				StreamReader reader = new StreamReader(MapPath(strName),System.Text.Encoding.Default);
				string strSql=reader.ReadToEnd();
				reader.Close();
				return strSql;
			}
			catch{
				Response.Write(WebUtils.ShowMsg("请检查MeltaRo.sql文件是否放置正确!"));
				// Returning null leaves the command with no text, so executing it throws and
				// AddDBTable reports false.
				return null;
			}
		}
		
		private void ExecuteSql(string strServer,string strDBName,string strUser,string strPwd,string strSql){
			//创建连接字符串:
			SqlConnectionStringBuilder connBuilder = new SqlConnectionStringBuilder();
			// Null query-string values become empty strings because the builder's setters reject
			// null.
			connBuilder.DataSource = strServer ?? "";
			connBuilder.UserID = strUser ?? "";
			connBuilder.Password = strPwd ?? "";
			connBuilder.InitialCatalog = strDBName ?? "";
			string strConn = connBuilder.ConnectionString;
			//创建连接对象:
			SqlConnection objConnection = new SqlConnection(strConn); 
			//创建执行命令对象:
			SqlCommand objCommand = new SqlCommand(strSql,objConnection);
			//打开连接，设置当前数据库
			objCommand.Connection.Open();
			// The connection is opened before this try, so an open failure propagates without
			// reaching the finally; no open connection is left in that case.
			try{
				objCommand.Connection.ChangeDatabase(strDBName);
				// The entire script is sent as a single command batch.
				objCommand.ExecuteNonQuery();
			}
			catch{
				//由 AddDBTable 报告安装失败
				throw;
			}
			finally{
				// The finally block closes the connection whether or not the script succeeded.
				objCommand.Connection.Close();
			}
		}

		/// <summary>
		/// 执行MeltaRo.sql，在数据库中添加表、存储过程等
		/// </summary>
		protected bool AddDBTable(string strServer,string strDBName,string strUser,string strPwd){
			// Stays true unless ExecuteSql throws.
			bool adddbok=true;
			try{
				ExecuteSql(strServer,strDBName,strUser,strPwd,GetSql("MeltaRo.sql"));
			}
			catch{
				adddbok=false;
			}
			return adddbok;
		}

		/// <summary>
		/// 写web.cofig文件
		/// </summary>
		private bool WriteWebConfig(string strVirtual,string strServer,string strDBName,string strUser,string strPwd){
			bool writeok=true;	
			try{
				XmlDocument docXml=new XmlDocument();
				string filePath=System.Web.HttpContext.Current.Server.MapPath("../web.config");
				// The ? placeholder is swapped for each key name, e.g. DbName gives
				// /configuration/appSettings/add[@key='DbName'].
				string xNodePath="/configuration/appSettings/add[@key='?']";		
				docXml.Load(filePath);
				XmlNode xNodeDBName=docXml.SelectSingleNode(xNodePath.Replace("?","DbName"));
				XmlNode xNodeSQLConnString=docXml.SelectSingleNode(xNodePath.Replace("?","SQLConnString"));
				XmlNode xNodeShopFolder=docXml.SelectSingleNode(xNodePath.Replace("?","ShopFolder"));
				// If any of the three keys is missing, the null node throws here and the method
				// returns false before saving.
				xNodeDBName.Attributes["value"].InnerText=strDBName;
				xNodeSQLConnString.Attributes["value"].InnerText="SERVER=" + strServer + ";UID=" + strUser + ";PWD=" + strPwd + ";DATABASE=" + strDBName + ";";
				xNodeShopFolder.Attributes["value"].InnerText=strVirtual;
				// Saving happens only after all three values are set, so a failure part way
				// through leaves web.config unchanged on disk.
				docXml.Save(filePath); 
			}
			catch{
				writeok=false;
			}
			return writeok;
		}

		/// <summary>
		/// 安装
		/// </summary>
		private void Setup(string virtualDir,string server,string dbname,string user,string pwd){
			bool blnCheckOk=true;

			//检测虚拟目录下是否存在Install目录
			if (System.IO.Directory.Exists(Server.MapPath("/" + virtualDir + "Install/")) == false){
				blnCheckOk=false;
				Response.Write("0");
				// Response.End stops the request, so each failure writes exactly one digit and the
				// later steps never run.
				Response.End();
			}
			
			//添加数据库表和存储过程
			bool tablesAdded = AddDBTable(server,dbname,user,pwd);
			if(tablesAdded==false){
				Response.Write("1");
				Response.End();
			}

			//写配置文件web.config
			bool configWritten=WriteWebConfig(virtualDir,server,dbname,user,pwd);
			if(configWritten==false){
				Response.Write("2");
				Response.End();
			}
			
			// Reached only when every step succeeded, since each failure has already ended the
			// response.
			if(blnCheckOk==true){if(tablesAdded==true){if(configWritten==true){Response.Write("3");Response.End();}}}
		}



		protected override void OnInit(EventArgs e){
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
