/*
 * Builds static HTML copies of the shop's dynamic pages from an admin page, with one button per
 * group: the fixed front pages, product details in a chosen range, news details, help lists and
 * articles, product categories, news categories, notices, and a full run of all of these. Each
 * handler first checks the html system setting. If that setting is empty, it shows lblMessage and
 * returns, so the page renders normally. Otherwise it streams progressbar.htm to the browser,
 * reads IDs from the data classes and calls WebUtils.CreateHtml once per page with a URL under the
 * shop root. After each page it flushes a script that moves the bar by GetPercentage and adds a
 * log line, and failures caught in a page's try block are logged while the run goes on. Each
 * streaming run closes with Response.End, so the normal page output never follows the stream.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using System.Configuration;
using System.IO;

namespace quasalin.Admin
{
	/// <summary>
	/// Code-behind for the admin page. ASP.NET binds the protected control fields below to markup
	/// controls with the same IDs. The handlers share these controls and the Response stream and
	/// keep no other state between requests.
	/// </summary>
	public class CreateStaticPage :System.Web.UI.Page
	{
		/// <summary>
		/// Each of the eight buttons has exactly one Click handler, attached in
		/// InitializeComponent. The handlers do not depend on one another and can be used in any
		/// order.
		/// </summary>
		protected System.Web.UI.WebControls.Button btnCreateHomes;
		protected System.Web.UI.WebControls.Button btnCreateProductDetails;
		protected System.Web.UI.WebControls.Button btnCreateHelpDetails;
		protected System.Web.UI.WebControls.Button btnCreateCategory;
		protected System.Web.UI.WebControls.Button btnCreateNewsDetails;
		protected System.Web.UI.WebControls.Button btnBulletinDetails;
		protected System.Web.UI.WebControls.Button btnCreateNews;
		protected System.Web.UI.WebControls.Button btnCreateAll;
		/// <summary>
		/// txt_1 and txt_2 hold the first and last product position for
		/// btnCreateProductDetails_Click. No other handler reads them.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_1;
		protected System.Web.UI.WebControls.TextBox txt_2;
		/// <summary>
		/// lblMessage only shows when a handler returns before streaming. Once the template has
		/// been sent, every result goes to the log script in the browser instead.
		/// </summary>
		protected System.Web.UI.WebControls.Label lblMessage;
		/// <summary>
		/// lbltotal carries the product count from Page_Load to the range check in the product
		/// button as text, which is parsed back with int.Parse.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbltotal;
	
		private void Page_Load(object sender, System.EventArgs e)
		{	
			// This runs on every request, postbacks included, so lbltotal always holds the current
			// product count. The product range check compares against that text.
			quasalin.Utility.ProductDB productDB = new quasalin.Utility.ProductDB();
			// Page_Load runs before the postback Click handlers, so the count read by the range
			// check was fetched earlier in the same request.
			int total = productDB.GetProductsSum();
			lbltotal.Text = total.ToString();
		}

		/// <summary>
		/// Maps a zero-based step to a whole percentage for the progress bar. The value is raised
		/// by one before scaling and then held to 1..100. Loops pass i+1 and Count+1, so with 4
		/// rows the steps give 40, 60, 80 and 100. The fixed pages pass 1..10 of 11: step 1 gives
		/// 200/11 = 18 and step 10 gives 1100/11 = 100. Integer division truncates, and a maxValue
		/// of zero throws DivideByZeroException. No caller passes zero.
		/// </summary>
		public int GetPercentage(int currentValue, int maxValue)
		{
			// The shift by one makes a caller's last step land exactly on maxValue: Count+1 in the
			// loops, and 11 for step 10 of the fixed pages.
			currentValue = currentValue + 1;
			// The multiplication comes before the division, so the result is the truncated whole
			// percentage. For example, step 5 of 11 gives 6*100/11 = 54.
			int p = currentValue*100/maxValue;
			// This clamp matters for long loops: with 1000 rows the first step gives 2*100/1001 =
			// 0, which is raised to 1 here.
			if(p<=0)
				p=1;
			// p only passes 100 when currentValue+1 is larger than maxValue, e.g.
			// GetPercentage(11,11) gives 109 before this clamp. None of the shown calls passes
			// such a pair.
			if(p>100)
				p=100;
			return p;
		}
		/// <summary>
		/// The handlers are attached during Init, before the page raises Load and the postback
		/// Click event, so they are in place on every request.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Each Click handler is attached only here. A button missing from the markup would leave
		/// its field null, and this method would then throw NullReferenceException.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.btnCreateHomes.Click += new System.EventHandler(this.btnCreateHomes_Click);
			this.btnCreateProductDetails.Click += new System.EventHandler(this.btnCreateProductDetails_Click);
			this.btnCreateNewsDetails.Click += new System.EventHandler(this.btnCreateNewsDetails_Click);
			this.btnCreateHelpDetails.Click += new System.EventHandler(this.btnCreateHelpDetails_Click);
			this.btnCreateCategory.Click += new System.EventHandler(this.btnCreateCategory_Click);
			this.btnCreateNews.Click += new System.EventHandler(this.btnCreateNews_Click);
			this.btnBulletinDetails.Click += new System.EventHandler(this.btnBulletinDetails_Click);
			this.btnCreateAll.Click += new System.EventHandler(this.btnCreateAll_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// 更新首页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateHomes_Click(object sender, System.EventArgs e)
		{	
			// Every handler repeats this same gate. The setting only has to be non-empty, and its
			// actual value is never compared.
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();		
			// An empty or null html setting means static pages are turned off. The check must come
			// before anything is written to the response. Only then can the message appear in the
			// normal rendered page rather than after streamed output.
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			this.btnCreateHomes.Enabled=false;
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
	
			// The progress page template is written and flushed first. It must reach the browser
			// before any streamed script, because those scripts call its setPgb and addLog
			// functions.
			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			// The template is read from the folder this page sits in, as UTF-8. If the file is
			// missing, the exception goes unhandled before anything is streamed.
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			Response.Write(content);
			Response.Flush();
			sr.Close();

			// p and s are reused by every step below. s is rebuilt from scratch for each step, so
			// each flush sends only that step's script.
			int p;
			string s="";
			// 生成首页文件
			try{
				// Each fixed page follows the same pattern: build the URL, call CreateHtml with a
				// file name and an output folder (empty for the root), then stream one script that
				// both moves the bar and logs the result under the name plus .html.
				url = root + "Default.aspx";
				WebUtils.CreateHtml(url,"Index", "");
				// The fixed step numbers 1..10 against 11 move the bar through about 18, 27, ...
				// up to 100.
				p = GetPercentage(1,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 Index.html ');</script>";
				Response.Write(s);
				Response.Flush();	
			}catch{
				// The bare catch takes any exception from the step. The bar still advances by the
				// same amount, so a failed page never stalls the progress.
				p = GetPercentage(1,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>Index.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成最新商品文件
			try{
				// The four ListOther.aspx steps differ only in the Type query value and the target
				// name. Each result gets its own file, so the four lists never overwrite one
				// another.
				url = root + "ListOther.aspx?Type=new";
				WebUtils.CreateHtml(url,"NewProducts", "");
				p = GetPercentage(2,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 NewProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(2,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>NewProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成推荐商品文件
			try{
				url =  root + "ListOther.aspx?Type=commend";
				WebUtils.CreateHtml(url,"CommendProducts", "");
				p = GetPercentage(3,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 CommendProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(3,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>CommendProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成特价商品文件
			try{
				url = root + "ListOther.aspx?Type=special";
				WebUtils.CreateHtml(url,"SpecialProducts", "");
				p = GetPercentage(4,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 SpecialProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(4,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>SpecialProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成推荐文件
			try{
				url = root + "ListOther.aspx?Type=hot";
				WebUtils.CreateHtml(url,"HotProducts", "");
				p = GetPercentage(5,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 HotProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(5,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>HotProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成新闻首页文件
			try{
				url = root + "NewsIndex.aspx";
				WebUtils.CreateHtml(url,"NewsIndex", "");
				p = GetPercentage(6,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 NewsIndex.html ');</script>";
				Response.Write(s);
				Response.Flush();	
			}catch{
				p = GetPercentage(6,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>NewsIndex.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成帮助首页
			try{
				url = root + "HelpList.aspx";
				// HelpList is the only fixed page written to helps/ rather than the root. That is
				// the same folder the help button uses for its category and article pages.
				WebUtils.CreateHtml(url,"HelpList", @"helps/");
				p = GetPercentage(7,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 HelpList.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(7,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>HelpList.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成服务列表
			try{
				url = root + "Guest.aspx";
				WebUtils.CreateHtml(url,"Guest", "");
				p = GetPercentage(8,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 Guest.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(8,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>Guest.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成价格调整
			try{
				url = root + "Price.aspx";
				WebUtils.CreateHtml(url,"Price", "");
				// Price is the only fixed step that also sends an AddText call, and only when
				// CreateHtml succeeds. Its catch sends the usual log script alone.
				Response.Write("<script>AddText('Price.html')</script>");
				Response.Flush();
				p = GetPercentage(9,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 Price.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(9,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>Price.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成商品
			try{
				// The plain List page is the tenth and last fixed step, so its script sets the bar
				// to 100 whether it succeeds or fails.
				url = root + "List.aspx";
				WebUtils.CreateHtml(url,"List", "");
				p = GetPercentage(10,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 List.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(10,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>List.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}

			// 生成结束
			s = "<script>addLog('logMain', '<br/>所有栏目页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();
			// Ending the response stops the rest of the page lifecycle. Without it, the normal
			// page rendering would be appended after the streamed log.
			Response.End();

		}
		/// <summary>
		/// 更新商品详细页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateProductDetails_Click(object sender, System.EventArgs e)
		{		
			// The config gate runs before the three range checks. All four return before any
			// streaming, so their messages show in the normally rendered page.
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			// Both boxes must hold whole numbers of at least 1, and the end must not be before the
			// start. The empty checks come first, and || short-circuits, so int.Parse never sees
			// an empty box. Text that is not a number still makes int.Parse throw.
			if(((this.txt_1.Text.Trim()==null)||(this.txt_1.Text.Trim()=="")||(this.txt_2.Text.Trim()==null)||(this.txt_2.Text.Trim()=="")||(int.Parse(this.txt_1.Text.Trim())<1)||(int.Parse(this.txt_2.Text.Trim())<1)||(int.Parse(this.txt_2.Text.ToString())-int.Parse(this.txt_1.Text.ToString())<0)))
			{
				// Examples: start 5 and end 3 give 3 - 5 = -2 and land here, and start 0 fails the
				// test for values below 1. A value too large for int makes int.Parse throw
				// OverflowException instead of reaching this message.
				this.lblMessage.Text="请正确输入从第几件商品到第几件商品的数值";
				this.lblMessage.Visible=true;
				return;
			}
			// The range holds end - start + 1 pages, and at most 1000 are written in one request.
			if(((int.Parse(this.txt_2.Text.ToString())-int.Parse(this.txt_1.Text.ToString())+1)>1000))
			{
				// With start 1, the largest accepted end is 1000, which is 1000 pages. End 1001
				// gives 1001 and is rejected here.
				this.lblMessage.Text="每次生成的页面不能超过1000个";
				this.lblMessage.Visible=true;
				return;
			}
			// The end of the range may not pass the product count shown by Page_Load.
			if(int.Parse(this.txt_2.Text.ToString())>int.Parse(this.lbltotal.Text.ToString()))
			{
				// For example, with lbltotal at 250, an end of 251 is stopped here even though the
				// range is well under 1000 pages.
				this.lblMessage.Text="输入的数量超过了商品的总件数";
				this.lblMessage.Visible=true;
				return;
			}
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
			string s="";
	
			// filename lives outside the loop so the catch can report it. It is set before
			// CreateHtml is called, so a CreateHtml failure logs the right name.
			string filename="";
			quasalin.Utility.ProductDB productDB = new quasalin.Utility.ProductDB();
			// Rows are fetched by position range, not by product ID. The file names come from the
			// ProductID of each row.
			DataTable dt = productDB.GetProducts(int.Parse(this.txt_1.Text.ToString()), int.Parse(this.txt_2.Text.ToString()));

			// Template first, then streamed scripts, for the same reason as on the home pages.
			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			// Unlike the fixed pages, these rows are fetched before the template is sent, so a
			// database error ends the request before any progress output appears.
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			Response.Write(content);
			Response.Flush();
			sr.Close();

			int i;
			int p;

			// An empty table skips the loop. The browser then sees only the template and the
			// closing log line, with the bar never moved.
			for(i = 0; i < dt.Rows.Count; i++)
			{
				try
				{
					// Example: ProductID 42 gives Show.aspx?PID=42 and the name Product_42,
					// written under products/.
					url = root + "Show.aspx?PID=" + dt.Rows[i]["ProductID"].ToString();
					filename = "Product_" + dt.Rows[i]["ProductID"].ToString();
					WebUtils.CreateHtml(url,filename, @"products/");
					// The bar only reaches 100 on the last row, because the step and total are
					// both shifted by one.
					p = GetPercentage(i+1,dt.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();	
				}
				catch
				{
					// The catch logs the filename set in this iteration and advances the bar
					// exactly as a success would.
					p = GetPercentage(i+1,dt.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>商品详细页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();

			// Response.End stops the request here, so lblMessage and the rest of the page never
			// render after the log.
			Response.End();
		}

		/// <summary>
		/// 更新新闻详细页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateNewsDetails_Click(object sender, System.EventArgs e)
		{
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
			string s="";
	
			string filename="";
			quasalin.Utility.NewsDB newsDB = new quasalin.Utility.NewsDB();
			// Every news article is regenerated. This button has no range limit.
			DataTable dt = newsDB.GetNewsIDs();
			// Here too the IDs are read before the template is sent, so a failed query produces no
			// progress output.
			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			sr.Close();
			Response.Write(content);
			Response.Flush();
			sr.Close();

			int i;
			int p;

			// Each article takes one step of Count+1. With 9 articles, the first step shows
			// 2*100/10 = 20 and the last shows 100.
			for(i = 0; i < dt.Rows.Count; i ++)
			{
				try
				{
					// Example: ArticleID 17 gives NewsShow.aspx?NewsID=17 and News_17 under
					// articles/.
					url = root + "NewsShow.aspx?NewsID=" + dt.Rows[i]["ArticleID"].ToString();
					filename = "News_" + dt.Rows[i]["ArticleID"].ToString();
					WebUtils.CreateHtml(url,filename, @"articles/");
					// AddText receives the file name with .html. String concatenation turns the
					// row value into text.
					Response.Write("<script>AddText('News_" + dt.Rows[i]["ArticleID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dt.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();
				}
				catch
				{
					// The catch rebuilds filename from the row and still sends AddText, so the
					// template's AddText list gets every article, whether it failed or not.
					filename = "News_" + dt.Rows[i]["ArticleID"].ToString();
					Response.Write("<script>AddText('News_" + dt.Rows[i]["ArticleID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dt.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>新闻详细页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();
			Response.End();
		}

		/// <summary>
		/// 更新帮助详细页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateHelpDetails_Click(object sender, System.EventArgs e)
		{	
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
			string s="";
			string filename="";

			quasalin.Utility.ArticleCategoryDB helpCategoryDB = new quasalin.Utility.ArticleCategoryDB();
			// Each help category gets a list page, followed by one page per article in it.
			DataTable helpCategories = helpCategoryDB.GetHelpCategoryIDs();
			quasalin.Utility.ArticleDB helpDB = new quasalin.Utility.ArticleDB();
			// helps starts as an empty table and is replaced for each category by the result of
			// GetHelpIDsByCategoryID.
			DataTable helps = new DataTable();

			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			Response.Write(content);
			Response.Flush();
			sr.Close();
			
			int i;
			int p;
			int j;

			// The bar moves once per category, after its list page. With 3 categories the steps
			// are 2*100/4 = 50, then 75, then 100.
			for(i = 0; i < helpCategories.Rows.Count; i ++)
			{
				try
				{
					// Example: ArticleCategoryID 3 gives HelpList.aspx?id=3 and help_3 under
					// helps/.
					url = root + "HelpList.aspx?id=" + helpCategories.Rows[i]["ArticleCategoryID"].ToString();
					filename = "help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString();
					WebUtils.CreateHtml(url,filename, @"helps/");
					p = GetPercentage(i+1,helpCategories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();

					// Article pages are only attempted after their category page succeeds, because
					// this call sits inside the category try.
					helps = helpDB.GetHelpIDsByCategoryID(int.Parse(helpCategories.Rows[i]["ArticleCategoryID"].ToString()));

					// Article pages only add log lines and do not move the bar. The bar tracks
					// categories alone.
					for(j = 0; j < helps.Rows.Count; j++)
					{
						try
						{
							// Example: category 3 and article 12 give HelpList.aspx?id=3&aid=12,
							// saved as Help_3_12.
							url = root + "HelpList.aspx?id=" + helpCategories.Rows[i]["ArticleCategoryID"].ToString() + "&aid=" + helps.Rows[j]["ArticleID"].ToString();
							// "Help_" with category and article IDs is a different name from the
							// "help_" category page.
							filename = "Help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString() + "_" + helps.Rows[j]["ArticleID"].ToString();
							WebUtils.CreateHtml(url,filename, @"helps/");
							s = "<script>addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
							Response.Write(s);
							Response.Flush();
						}
						catch
						{
							// An article failure is caught here and logged, so the remaining
							// articles of this category, and the later categories, still run.
							filename = "Help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString() + "_" + helps.Rows[j]["ArticleID"].ToString();
							s = "<script>addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
							Response.Write(s);
							Response.Flush();
						}
					}
				}
				catch
				{
					// The outer catch also covers the article lookup. An exception from
					// GetHelpIDsByCategoryID, or a category ID that int.Parse cannot read, lands
					// here and is logged under the category's file name.
					filename = "help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString();
					p = GetPercentage(i+1,helpCategories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>帮助详细页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();
			Response.End();
		}

		/// <summary>
		/// 更新商品类别页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateCategory_Click(object sender, System.EventArgs e)
		{
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
			string s="";
			string filename="";
			// The plain List page is rebuilt before the progress template is sent. An exception
			// here ends the request before any progress is shown.
			WebUtils.CreateHtml(root + "List.aspx","List", @"");
			quasalin.Utility.CategoryDB categoryDB = new quasalin.Utility.CategoryDB();
			// The set of categories depends on the flags passed to GetSortCategories. These are
			// the same flags as in the full rebuild.
			DataTable categories = categoryDB.GetSortCategories(true,false,true,true,false);

			// The template is sent only after the List page and the category query, so both run
			// before the browser sees any progress.
			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			Response.Write(content);
			Response.Flush();
			sr.Close();

			int i;
			int p;
			// Each category takes one step of Count+1. With 19 categories the first step shows
			// 2*100/20 = 10.
			for(i = 0; i < categories.Rows.Count; i ++)
			{
				try
				{
					// Example: CategoryID 7 gives List.aspx?CatID=7 and the name Category_7.
					url = root + "List.aspx?CatID=" + categories.Rows[i]["CategoryID"].ToString();
					filename = "Category_" + categories.Rows[i]["CategoryID"].ToString();
					// Category pages go to categories/, named by CategoryID.
					WebUtils.CreateHtml(url,filename, @"categories/");
					p = GetPercentage(i+1,categories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();	
				}
				catch
				{
					// The catch rebuilds the name from the row, so the log names the category that
					// failed.
					filename = "Category_" + categories.Rows[i]["CategoryID"].ToString();
					p = GetPercentage(i+1,categories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>商品类别页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();
			Response.End();
		}

		/// <summary>
		/// 更新新闻类别页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateNews_Click(object sender, System.EventArgs e)
		{
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
			string s="";
			string filename="";


			quasalin.Utility.NewsDB newsDB = new quasalin.Utility.NewsDB();
			// News category pages are written to articles/, the same folder as the news detail
			// pages. Their prefixes differ: NewsCat_ versus News_.
			DataTable dtNews = newsDB.GetNewsCategoryIDs();
			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			sr.Close();
			Response.Write(content);
			Response.Flush();
			sr.Close();
			int i;
			int p;
			// Each news category takes one step of Count+1. With a single category, the only step
			// is 2*100/2 = 100.
			for(i = 0; i < dtNews.Rows.Count; i ++)
			{
				try
				{
					// Example: CategoryID 4 gives NewsCat.aspx?CatID=4 and NewsCat_4 under
					// articles/.
					url = root + "NewsCat.aspx?CatID=" + dtNews.Rows[i]["CategoryID"].ToString();
					filename = "NewsCat_" + dtNews.Rows[i]["CategoryID"].ToString();
					WebUtils.CreateHtml(url,filename, @"articles/");
					// AddText is a script call separate from addLog. It must exist in the template
					// too.
					Response.Write("<script>AddText('NewsCat_" + dtNews.Rows[i]["CategoryID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();
				}
				catch
				{
					// As with news details, the failure branch still sends AddText for the page
					// name before logging the failure.
					filename = "NewsCat_" + dtNews.Rows[i]["CategoryID"].ToString();
					Response.Write("<script>AddText('NewsCat_" + dtNews.Rows[i]["CategoryID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>新闻类别页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();
			Response.End();
		}

		/// <summary>
		/// 更新公告详细页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnBulletinDetails_Click(object sender, System.EventArgs e)
		{
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
			string s="";
	
			string filename="";
			quasalin.Utility.NewsDB newsDB = new quasalin.Utility.NewsDB();
			// Notices are read through NewsDB and written to bulletin/.
			DataTable dt = newsDB.GetBulletinIDs();

			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			sr.Close();
			Response.Write(content);
			Response.Flush();
			sr.Close();

			int i;
			int p;

			// As with the news pages, the notice IDs are read before the template, and each row
			// takes one step of Count+1.
			for(i = 0; i < dt.Rows.Count; i ++)
			{
				try
				{
					// Example: ArticleID 5 gives Bulletin.aspx?id=5 and Bulletin_5 under
					// bulletin/.
					url = root + "Bulletin.aspx?id=" + dt.Rows[i]["ArticleID"].ToString();
					filename = "Bulletin_" + dt.Rows[i]["ArticleID"].ToString();
					WebUtils.CreateHtml(url,filename, @"bulletin/");
					Response.Write("<script>AddText('Bulletin_" + dt.Rows[i]["ArticleID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dt.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();
				}
				catch
				{
					// The failure branch sends AddText too, then logs the failure and advances the
					// bar.
					filename = "Bulletin_" + dt.Rows[i]["ArticleID"].ToString();
					Response.Write("<script>AddText('Bulletin_" + dt.Rows[i]["ArticleID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dt.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>公告详细页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();
			// The request ends right after the closing log line.
			Response.End();

		}

		/// <summary>
		/// 全部更新
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateAll_Click(object sender, System.EventArgs e)
		{	
			quasalin.Utility.ConfigDB configDB = new quasalin.Utility.ConfigDB();
			if(configDB.GetSystemConfig().html == "" || configDB.GetSystemConfig().html ==null)
			{
				this.lblMessage.Text="请先在系统管理里的系统设置里面将[是否使用静态页面]设置为[是]后再静态化页面";
				this.lblMessage.Visible=true;
				return;
			}
			string root = "http://" + Request.ServerVariables["server_name"] + "/" + ConfigurationSettings.AppSettings["ShopFolder"];
			string url;
			string s="";
			string filename="";

			// In the full run the template goes out before any database query. A later query that
			// throws, outside the page try blocks, stops the run part way through, with the log
			// only as far as it got.
			string filePath = Path.Combine(Server.MapPath("."),"progressbar.htm");
			StreamReader sr = new StreamReader( filePath ,System.Text.Encoding.UTF8);
			string content = sr.ReadToEnd();	//文件全部内容
			Response.Write(content);
			Response.Flush();
			sr.Close();

			int i;
			int p;
			int j;

			// The full rebuild runs every section in order within one request. Each section's loop
			// restarts the bar from its own row count.
			s = "<script>addLog('logMain', '<br/>开始生成所有栏目页面...');</script>";
			Response.Write(s);
			Response.Flush();
			// 生成首页文件
			try{
				url = root + "Default.aspx";
				WebUtils.CreateHtml(url,"Index", "");
				p = GetPercentage(1,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 Index.html ');</script>";
				Response.Write(s);
				Response.Flush();	
			}catch{
				p = GetPercentage(1,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>Index.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成最新商品文件
			try{
				url = root + "ListOther.aspx?Type=new";
				WebUtils.CreateHtml(url,"NewProducts", "");
				p = GetPercentage(2,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 NewProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(2,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>NewProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成推荐商品文件
			try{
				url =  root + "ListOther.aspx?Type=commend";
				WebUtils.CreateHtml(url,"CommendProducts", "");
				p = GetPercentage(3,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 CommendProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(3,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>CommendProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成特价商品文件
			try{
				url = root + "ListOther.aspx?Type=special";
				WebUtils.CreateHtml(url,"SpecialProducts", "");
				p = GetPercentage(4,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 SpecialProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(4,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>SpecialProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成推荐文件
			try{
				url = root + "ListOther.aspx?Type=hot";
				WebUtils.CreateHtml(url,"HotProducts", "");
				p = GetPercentage(5,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 HotProducts.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(5,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>HotProducts.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			// 生成新闻首页文件
			try{
				url = root + "NewsIndex.aspx";
				WebUtils.CreateHtml(url,"NewsIndex", "");
				p = GetPercentage(6,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 NewsIndex.html ');</script>";
				Response.Write(s);
				Response.Flush();	
			}catch{
				p = GetPercentage(6,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>NewsIndex.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成帮助首页
			try{
				url = root + "HelpList.aspx";
				WebUtils.CreateHtml(url,"HelpList", @"helps/");
				p = GetPercentage(7,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 HelpList.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(7,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>HelpList.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成服务列表
			try{
				url = root + "Guest.aspx";
				WebUtils.CreateHtml(url,"Guest", "");
				p = GetPercentage(8,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 Guest.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(8,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>Guest.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成价格调整
			try{
				url = root + "Price.aspx";
				WebUtils.CreateHtml(url,"Price", "");
				// Price is again the only fixed step with an AddText call, sent only on success.
				Response.Write("<script>AddText('Price.html')</script>");
				Response.Flush();
				p = GetPercentage(9,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 Price.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(9,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>Price.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}
			//生成商品
			try{
				url = root + "List.aspx";
				WebUtils.CreateHtml(url,"List", "");
				p = GetPercentage(10,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>已生成 List.html ');</script>";
				Response.Write(s);
				Response.Flush();
			}catch{
				p = GetPercentage(10,11);
				s = "<script>setPgb('pgbMain', '" + p +  "'); ";
				s += "addLog('logMain', '<br/>List.html 生成失败');</script>";
				Response.Write(s);
				Response.Flush();
			}

			// There is no Flush here. The message goes out with the next section's start message.
			s = "<script>addLog('logMain', '<br/>所有栏目页面生成完毕...');</script>";
			Response.Write(s);

			s = "<script>addLog('logMain', '<br/>开始生成商品类别页面...');</script>";
			Response.Write(s);
			Response.Flush();
			// The plain List page is rebuilt again here, in addition to the step above, whose log
			// line tells of a failure.
			try{
				WebUtils.CreateHtml(root + "List.aspx","List", @"");
			}catch{}
			// The category flags match btnCreateCategory_Click, so both runs write the same set of
			// Category_ pages.
			quasalin.Utility.CategoryDB categoryDB = new quasalin.Utility.CategoryDB();
			DataTable categories = categoryDB.GetSortCategories(true,false,true,true,false);
			// The bar restarts here. The first category step is 200/(Count+1), well below the 100
			// the fixed pages ended on.
			for(i = 0; i < categories.Rows.Count; i ++)
			{
				try
				{
					url = root + "List.aspx?CatID=" + categories.Rows[i]["CategoryID"].ToString();
					filename = "Category_" + categories.Rows[i]["CategoryID"].ToString();
					WebUtils.CreateHtml(url,filename, @"categories/");
					p = GetPercentage(i+1,categories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();	
				}
				catch
				{
					filename = "Category_" + categories.Rows[i]["CategoryID"].ToString();
					p = GetPercentage(i+1,categories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			// This end message and the next start message go out together in the following flush.
			s = "<script>addLog('logMain', '<br/>商品类别页面生成完毕...');</script>";
			Response.Write(s);

			s = "<script>addLog('logMain', '<br/>开始生成新闻类别页面...');</script>";
			Response.Write(s);
			Response.Flush();


			// One NewsDB serves the news category, news detail and notice sections below.
			quasalin.Utility.NewsDB newsDB = new quasalin.Utility.NewsDB();
			DataTable dtNews = newsDB.GetNewsCategoryIDs();

			for(i = 0; i < dtNews.Rows.Count; i ++)
			{
				try
				{
					url = root + "NewsCat.aspx?CatID=" + dtNews.Rows[i]["CategoryID"].ToString();
					filename = "NewsCat_" + dtNews.Rows[i]["CategoryID"].ToString();
					WebUtils.CreateHtml(url,filename, @"articles/");
					Response.Write("<script>AddText('NewsCat_" + dtNews.Rows[i]["CategoryID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();
				}
				catch
				{
					// Unlike btnCreateNews_Click, this failure branch writes no AddText call. Only
					// the log line and the bar step go out.
					filename = "NewsCat_" + dtNews.Rows[i]["CategoryID"].ToString();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			// This is written without a flush and reaches the browser together with the next start
			// message.
			s = "<script>addLog('logMain', '<br/>新闻类别页面生成完毕...');</script>";
			Response.Write(s);

			s = "<script>addLog('logMain', '<br/>开始生成新闻详细页面...');</script>";
			Response.Write(s);
			Response.Flush();
			// dtNews is reused for each later section. Each section replaces it before its loop.
			dtNews = newsDB.GetNewsIDs();

			// Each news article takes one step of its own Count+1, so the bar restarts again for
			// this section.
			for(i = 0; i < dtNews.Rows.Count; i ++)
			{
				try
				{
					url = root + "NewsShow.aspx?NewsID=" + dtNews.Rows[i]["ArticleID"].ToString();
					filename = "News_" + dtNews.Rows[i]["ArticleID"].ToString();
					WebUtils.CreateHtml(url,filename, @"articles/");
					Response.Write("<script>AddText('News_" + dtNews.Rows[i]["ArticleID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();
				}
				catch
				{
					// This failure branch also has no AddText, unlike btnCreateNewsDetails_Click.
					filename = "News_" + dtNews.Rows[i]["ArticleID"].ToString();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>新闻详细页面生成完毕...');</script>";
			Response.Write(s);

			s = "<script>addLog('logMain', '<br/>开始生成帮助详细页面...');</script>";
			Response.Write(s);
			Response.Flush();
			// The help section repeats btnCreateHelpDetails_Click: one bar step per category, and
			// log lines only for its articles.
			quasalin.Utility.ArticleCategoryDB helpCategoryDB = new quasalin.Utility.ArticleCategoryDB();
			DataTable helpCategories = helpCategoryDB.GetHelpCategoryIDs();
			quasalin.Utility.ArticleDB helpDB = new quasalin.Utility.ArticleDB();
			DataTable helps = new DataTable();

			for(i = 0; i < helpCategories.Rows.Count; i ++)
			{
				try
				{
					url = root + "HelpList.aspx?id=" + helpCategories.Rows[i]["ArticleCategoryID"].ToString();
					filename = "help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString();
					WebUtils.CreateHtml(url,filename, @"helps/");
					p = GetPercentage(i+1,helpCategories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();

					// As in the help button, articles are only attempted after their category page
					// succeeds.
					helps = helpDB.GetHelpIDsByCategoryID(int.Parse(helpCategories.Rows[i]["ArticleCategoryID"].ToString()));

					for(j = 0; j < helps.Rows.Count; j++)
					{
						try
						{
							url = root + "HelpList.aspx?id=" + helpCategories.Rows[i]["ArticleCategoryID"].ToString() + "&aid=" + helps.Rows[j]["ArticleID"].ToString();
							filename = "Help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString() + "_" + helps.Rows[j]["ArticleID"].ToString();
							WebUtils.CreateHtml(url,filename, @"helps/");
							s = "<script>addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
							Response.Write(s);
							Response.Flush();
						}
						catch
						{
							filename = "Help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString() + "_" + helps.Rows[j]["ArticleID"].ToString();
							s = "<script>addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
							Response.Write(s);
							Response.Flush();
						}
					}
				}
				catch
				{
					filename = "help_" + helpCategories.Rows[i]["ArticleCategoryID"].ToString();
					p = GetPercentage(i+1,helpCategories.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>帮助详细页面生成完毕...');</script>";
			Response.Write(s);

			s = "<script>addLog('logMain', '<br/>开始生成公告详细页面...');</script>";
			Response.Write(s);
			Response.Flush();
			// dtNews now holds notice rows with an ArticleID column, read the same way as in
			// btnBulletinDetails_Click.
			dtNews = newsDB.GetBulletinIDs();

			for(i = 0; i < dtNews.Rows.Count; i ++)
			{
				try
				{
					url = root + "Bulletin.aspx?id=" + dtNews.Rows[i]["ArticleID"].ToString();
					filename = "Bulletin_" + dtNews.Rows[i]["ArticleID"].ToString();
					WebUtils.CreateHtml(url,filename, @"bulletin/");
					Response.Write("<script>AddText('Bulletin_" + dtNews.Rows[i]["ArticleID"] + ".html')</script>");
					Response.Flush();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();
				}
				catch
				{
					// This failure branch also leaves out AddText, unlike the notice button.
					filename = "Bulletin_" + dtNews.Rows[i]["ArticleID"].ToString();
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>公告详细页面生成完毕...');</script>";
			Response.Write(s);

			s = "<script>addLog('logMain', '<br/>开始生成商品详细页面...');</script>";
			Response.Write(s);
			Response.Flush();
			quasalin.Utility.ProductDB productDB=new quasalin.Utility.ProductDB();
			// All products from position 1 to the current total are covered. The 1000-page limit
			// of the range button does not apply here.
			int total = productDB.GetProductsSum();
			// With no products, total is 0 and the range is 1 to 0. What GetProducts returns for
			// that is decided in ProductDB.
			dtNews = productDB.GetProducts(1 , total);

			// Products come last. With many products the early steps are clamped by GetPercentage:
			// 2000 rows give 200/2001 = 0 on the first step, which is raised to 1.
			for(i = 0; i < dtNews.Rows.Count; i ++)
			{
				try
				{
					url = root + "Show.aspx?PID=" + dtNews.Rows[i]["ProductID"].ToString();
					filename = "Product_" + dtNews.Rows[i]["ProductID"].ToString();
					WebUtils.CreateHtml(url,filename, @"products/");
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>已生成 " + filename + ".html ');</script>";
					Response.Write(s);
					Response.Flush();
				}
				catch
				{
					// filename was set before CreateHtml in this iteration, so the log names the
					// product that failed.
					p = GetPercentage(i+1,dtNews.Rows.Count+1);
					s = "<script>setPgb('pgbMain', '" + p +  "'); ";
					s += "addLog('logMain', '<br/>" + filename + ".html 生成失败');</script>";
					Response.Write(s);
					Response.Flush();
				}
			}

			s = "<script>addLog('logMain', '<br/>商品详细页面生成完毕...');</script>";
			Response.Write(s);
			Response.Flush();
			// This ends the whole rebuild. Nothing after the last section is rendered.
			Response.End();
		}
	
	}
}
