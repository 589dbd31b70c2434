/*
 * First installer check page. GetCheckInfo tests whether the site root is writable, whether each
 * content folder (articles, bulletin, categories, helps, products, upload) exists and is writable,
 * and whether MeltaRo.sql sits beside this page. It returns an HTML table with one pass or fail
 * row per check. Any failure disables the Next button, so the user can continue to Step2 only when
 * every check passes. Write is the shared probe: it creates a small file and reports success, and
 * the caller deletes that file afterwards.
 */
namespace quasalin{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;


	public class Step1 : System.Web.UI.Page {
		/// <summary>
		/// Disabled by GetCheckInfo when any check fails; its Click leads to Step2.
		/// </summary>
		protected System.Web.UI.WebControls.Button Next;

		private void Page_Load(object sender, System.EventArgs e) {

		}

		/// <summary>
		/// Each check appends one table row. blnCheckOk starts true and any failing check clears
		/// it, so a single failure is enough to disable Next.
		/// </summary>
		public string GetCheckInfo(){
			bool blnCheckOk=true;
			string checkHtml="<table cellSpacing='0' cellPadding='0' width='90%' align='center' border='0'>";
			try{
				// The relative path resolves against this page's folder, so "../test.txt" lands in
				// the folder above the installer, which is the root being probed.
				string path=Server.MapPath("../test.txt");
				string messStr="MeltaRo";
				// Write catches its own exceptions and returns false, so the catch below mainly
				// covers MapPath or File.Delete throwing.
				bool writeFileResult=Write(messStr,path);
				if (writeFileResult==true){
					// The probe file is deleted as soon as the write succeeds, so a passing check
					// leaves nothing behind; if the delete throws, the catch counts the check as
					// failed.
					File.Delete(path);
					checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%;'>对根目录权限验证通过!</td></tr>";
				}
				else{
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对根目录权限验证失败!</td></tr>";
					blnCheckOk=false;
				}				
			}
			catch(Exception){
					// Shows the same failure row as a false result, so the user cannot tell which
					// step failed.
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对根目录权限验证失败!</td></tr>";
					blnCheckOk=false;
			}

			// Existence and writability are checked separately, so a missing folder yields two
			// failed rows: File.CreateText cannot create a file in a directory that does not
			// exist.
			if (System.IO.Directory.Exists(Server.MapPath("../articles/"))==true)
				checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%'>Articles目录放置正确.</td></tr>";
			else{
				checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>Articles目录放置错误!</td></tr>";
				blnCheckOk=false;
			}

			// Same probe pattern as the root check, repeated below for bulletin, categories,
			// helps, products and upload.
			try{
				string path=Server.MapPath("../articles/test.txt");
				string messStr="MeltaRo";
				bool writeFileResult=Write(messStr,path);
				if (writeFileResult==true){
					File.Delete(path);
					checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%;'>对 Articles 目录权限验证通过!</td></tr>";
				}
				else{
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Articles 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
				}				
			}
			catch(Exception){
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Articles 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
			}


			// Bulletin folder placement check; it does not stop the permission probe that follows.
			if (System.IO.Directory.Exists(Server.MapPath("../bulletin/"))==true)
				checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%'>Bulletin目录放置正确.</td></tr>";
			else{
				checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>Bulletin目录放置错误!</td></tr>";
				blnCheckOk=false;
			}
			
			try{
				string path=Server.MapPath("../bulletin/test.txt");
				string messStr="MeltaRo";
				bool writeFileResult=Write(messStr,path);
				if (writeFileResult==true){
					File.Delete(path);
					checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%;'>对 Bulletin 目录权限验证通过!</td></tr>";
				}
				else{
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Bulletin 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
				}				
			}
			catch(Exception){
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Bulletin 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
			}


			// Categories folder placement check, followed by its write probe.
			if (System.IO.Directory.Exists(Server.MapPath("../categories/"))==true)
				checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%'>Categories目录放置正确.</td></tr>";
			else{
				checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>Categories目录放置错误!</td></tr>";
				blnCheckOk=false;
			}
			
			try{
				string path=Server.MapPath("../categories/test.txt");
				string messStr="MeltaRo";
				bool writeFileResult=Write(messStr,path);
				if (writeFileResult==true){
					File.Delete(path);
					checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%;'>对 Categories 目录权限验证通过!</td></tr>";
				}
				else{
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Categories 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
				}				
			}
			catch(Exception){
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Categories 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
			}


			// Helps folder placement check, followed by its write probe.
			if (System.IO.Directory.Exists(Server.MapPath("../helps/"))==true)
				checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%'>Helps目录放置正确.</td></tr>";
			else{
				checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>Helps目录放置错误!</td></tr>";
				blnCheckOk=false;
			}
			
			try{
				string path=Server.MapPath("../helps/test.txt");
				string messStr="MeltaRo";
				bool writeFileResult=Write(messStr,path);
				if (writeFileResult==true){
					File.Delete(path);
					checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%;'>对 Helps 目录权限验证通过!</td></tr>";
				}
				else{
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Helps 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
				}				
			}
			catch(Exception){
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Helps 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
			}

			// Products folder placement check, followed by its write probe.
			if (System.IO.Directory.Exists(Server.MapPath("../products/"))==true)
				checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%'>Products目录放置正确.</td></tr>";
			else{
				checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>Products目录放置错误!</td></tr>";
				blnCheckOk=false;
			}
			
			try{
				string path=Server.MapPath("../products/test.txt");
				string messStr="MeltaRo";
				bool writeFileResult=Write(messStr,path);
				if (writeFileResult==true){
					File.Delete(path);
					checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%;'>对 Products 目录权限验证通过!</td></tr>";
				}
				else{
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Products 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
				}				
			}
			catch(Exception){
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Products 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
			}
			
			// Upload folder placement check, followed by its write probe.
			if (System.IO.Directory.Exists(Server.MapPath("../upload/"))==true)
				checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%'>Upload目录放置正确.</td></tr>";
			else{
				checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>Upload目录放置错误!</td></tr>";
				blnCheckOk=false;
			}

			try{
				string path=Server.MapPath("../upload/test.txt");
				string messStr="MeltaRo";
				bool writeFileResult=Write(messStr,path);
				if (writeFileResult==true){
					File.Delete(path);
					checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%;'>对 Upload 目录权限验证通过!</td></tr>";
				}
				else{
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Upload 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
				}				
			}
			catch(Exception){
					checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>对 Upload 目录权限验证失败!</td></tr>";
					blnCheckOk=false;
			}
			
			// MeltaRo.sql is looked up in the installer folder itself, not the root; Step2 reads
			// it by the same relative name.
			if (System.IO.File.Exists(Server.MapPath("MeltaRo.sql"))==true)
				checkHtml+="<tr><td style='width:5%;'><img src='images/right.jpg' /></td><td style='width:95%'>MeltaRo.sql文件放置正确.</td></tr>";
			else{
				checkHtml+="<tr><td style='width:5%;'><img src='images/error.jpg' /></td><td style='width:95%;color:red;'>MeltaRo.sql文件放置错误!</td></tr>";
				blnCheckOk=false;
			}
	
			// Fourteen rows precede this: one root permission check, two checks for each of six
			// folders, and the script file check.
			checkHtml+="</table>";

			// This only disables Next; nothing on this page enables it again.
			if(blnCheckOk==false) Next.Enabled=false;
			
			return checkHtml;
		}

		/// <summary>
		/// Writes message as one line to filePath, replacing any existing file, and returns true;
		/// any exception, such as a missing folder or denied access, yields false instead of
		/// propagating.
		/// </summary>
		private bool Write(string message, string filePath)
		{			
			try	
			{				
				StreamWriter writer=null;
				// An existing file is deleted before it is recreated; if the delete fails, for
				// example on a read-only file, the catch returns false.
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
					writer = File.CreateText(filePath);
				}
				else
				{
					writer = File.CreateText(filePath );
				}
				writer.WriteLine(message);
				writer.Close();

				return true;
			}			
			catch(Exception)			
			{
				return false;
			}
		}
				


		protected override void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() {    
			this.Next.Click += new System.EventHandler(this.Next_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Moves on to the database setup page.
		/// </summary>
		private void Next_Click(object sender, System.EventArgs e) {
			Response.Redirect("Step2.aspx");
		}
	}






}
