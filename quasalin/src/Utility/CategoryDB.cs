/*
 * Reads and maintains a tree of categories stored in one Category table, mostly through OLE DB,
 * with one paged listing that goes through a SQL Server stored procedure. Each row keeps its
 * ParentID plus derived columns: ParentPath is a comma list of ancestor IDs starting at "0", Depth
 * counts those ancestors, and ChildIDs lists the row's own ID followed by every descendant.
 * Listing methods either hand back an open reader for the caller to close, or fill an
 * eleven-column DataTable by recursing depth-first, one query per node. The Reset methods rebuild
 * the derived columns by following live ParentID links, and some updates also refresh the
 * allpages.txt cache through ConfigDB.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace quasalin.Utility
{
	/// <summary>
	/// The class keeps no fields. Every method opens its own connection, so calls share no state
	/// besides the database and the cache file.
	/// </summary>
	public class CategoryDB
	{
		/// <summary>
		/// ExecuteScalar gives null when no row matches, so an unknown catID makes the ToString
		/// call throw instead of returning a value.
		/// </summary>
		public string GetCategoryNameFromID(int catID)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand sqlc=new OleDbCommand("SELECT [Name] FROM Category WHERE CategoryID = "+catID,myConnection);
			myConnection.Open();
			string ret=sqlc.ExecuteScalar().ToString();
			myConnection.Close();
			return ret;
		}

		/// <summary>
		/// The result holds the direct children that are not deleted, active and shown, in Sort
		/// order. The caller must close the reader. If ExecuteReader fails, the method returns null
		/// and the connection is already closed.
		/// </summary>
		public OleDbDataReader GetSubCategories(int categoryID)
		{
			OleDbDataReader result=null;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Category WHERE ParentID = "+categoryID+" AND IsDeleted = 0 AND IsActive = 1 AND IsShow = 1 ORDER BY Sort",myConnection);
			myConnection.Open();
			try
			{
				// CloseConnection ties the connection's lifetime to the reader, so the caller
				// closing the reader is what releases the connection.
				result=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// This is the same child query as GetSubCategories, except that InNav = 1 replaces the
		/// IsShow filter.
		/// </summary>
		public OleDbDataReader GetSubCategoriesOnLeftNav(int categoryID)
		{
			OleDbDataReader result=null;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Category WHERE ParentID = "+categoryID+" AND IsDeleted = 0 AND InNav = 1 AND IsActive = 1 ORDER BY Sort",myConnection);
			myConnection.Open();
			try
			{
				result=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return result;
		}

		public DataTable GetSortCategories(int categoryID, int CurPage, int PageSize, ref int totalCategories)
		{
			SqlConnection myConnection = new SqlConnection(ConnectionString.GetSQLConnectionString());
			myConnection.Open();
			// Deleted rows are left out only at this level. The recursive subtree call below uses
			// its own filter string.
			string strwhere=" IsDeleted = 0 AND ParentID = "+categoryID+"";
			string strorder=" ORDER BY Sort";
			// 执行 cmpage
			SqlCommand cmpage = new SqlCommand("listpagetext", myConnection);
			cmpage.CommandType = CommandType.StoredProcedure;
			cmpage.Parameters.Add(new SqlParameter("@pagerows",SqlDbType.Int,4));
			cmpage.Parameters[ "@pagerows"].Value=PageSize;
			cmpage.Parameters.Add(new SqlParameter("@pageindex",SqlDbType.Int,4));
			cmpage.Parameters[ "@pageindex"].Value=CurPage;
			cmpage.Parameters.Add(new SqlParameter("@tab",SqlDbType.NVarChar,500));
			cmpage.Parameters[ "@tab"].Value="Category";
			cmpage.Parameters.Add(new SqlParameter("@keyid",SqlDbType.NVarChar,50));
			cmpage.Parameters[ "@keyid"].Value="CategoryID";
			cmpage.Parameters.Add(new SqlParameter("@total",SqlDbType.NVarChar,3000));
			cmpage. Parameters["@total"].Value=strwhere;
			cmpage.Parameters.Add(new SqlParameter("@sort", SqlDbType.NVarChar, 50));
			cmpage.Parameters[ "@sort"].Value=strorder;
			cmpage.Parameters.Add(new SqlParameter("@kid",SqlDbType.NVarChar,200));
			cmpage.Parameters[ "@kid"].Value=" CategoryID,[Name],ProductNum,InNav,InBar,Depth,Sort,ParentID,IsActive,IsDeleted,IsShow ";
			cmpage.Parameters.Add(new SqlParameter("@tt",SqlDbType.NVarChar,50));
			cmpage.Parameters[ "@tt"].Value="*";
			cmpage.Parameters.Add(new SqlParameter("@rows",SqlDbType.Int,4));
			cmpage.Parameters["@rows"].Direction=ParameterDirection.Output;
			DataTable dtCategories = new DataTable();
			dtCategories.Columns.Add(new DataColumn("CategoryID", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
			dtCategories.Columns.Add(new DataColumn("ProductNum", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("InNav", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("InBar", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("Depth", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("Sort", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("ParentID", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("IsActive", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("IsDeleted", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("IsShow", Type.GetType("System.Boolean")));
			// Subtrees are read over separate OLE DB connections, so this SQL Server reader can
			// stay open while they run.
			SqlDataReader myreader=cmpage.ExecuteReader();
			DataRow myRow;
			while(myreader.Read())
			{
				myRow = dtCategories.NewRow();
				myRow[0] = myreader.GetInt32(0);
				myRow[1] = myreader.GetString(1);
				myRow[2] = myreader.GetInt32(2);
				// Only a value whose string form is exactly "1" becomes true. Anything else,
				// including 0, -1 or DBNull (which prints as an empty string), becomes false. The
				// same rule applies to every flag column below.
				myRow[3] = (myreader.GetValue(3).ToString()=="1") ? true : false;
				myRow[4] = (myreader.GetValue(4).ToString()=="1") ? true : false;
				myRow[5] = myreader.GetInt32(5);
				myRow[6] = myreader.GetInt32(6);
				myRow[7] = myreader.GetInt32(7);
				myRow[8] = (myreader.GetValue(8).ToString()=="1") ? true : false;
				myRow[9] = (myreader.GetValue(9).ToString()=="1") ? true : false;
				myRow[10] = (myreader.GetValue(10).ToString()=="1") ? true : false;
				dtCategories.Rows.Add(myRow);
				// Binding Subcategories...
				BindSubCategoriesToDataTable(myreader.GetInt32(0), dtCategories, true, false, false, false, false);
			}
			myreader.Close();
			myConnection.Close();
			// The procedure runs a second time without a reader, and the @rows output is taken
			// after that run.
			myConnection.Open();
			cmpage.ExecuteNonQuery();
			myConnection.Close();
			totalCategories=Convert.ToInt32(cmpage.Parameters["@rows"].Value.ToString());
			return dtCategories;
		}

		/// <summary>
		/// Returns the whole tree from the root, that is, every row whose ancestors trace back to
		/// ParentID 0, in depth-first order under the given filters.
		/// </summary>
		public DataTable GetSortCategories(bool showAll,  bool inBar, bool inNav, bool isActive, bool isShow)
		{
			DataTable dtCategories = new DataTable();
			dtCategories.Columns.Add(new DataColumn("CategoryID", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
			dtCategories.Columns.Add(new DataColumn("ProductNum", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("InNav", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("InBar", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("Depth", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("Sort", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("ParentID", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("IsActive", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("IsDeleted", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("IsShow", Type.GetType("System.Boolean")));
			BindSubCategoriesToDataTable(0,dtCategories,showAll,inBar,inNav,isActive,isShow);
			return dtCategories;
		}

		/// <summary>
		/// Returns the subtree below catID in preorder. The row for catID itself is not included.
		/// </summary>
		public DataTable GetSortCategories(int catID, bool showAll, bool inBar, bool inNav, bool isActive, bool isShow)
		{
			DataTable dtCategories = new DataTable();
			dtCategories.Columns.Add(new DataColumn("CategoryID", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
			dtCategories.Columns.Add(new DataColumn("ProductNum", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("InNav", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("InBar", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("Depth", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("Sort", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("ParentID", Type.GetType("System.Int32")));
			dtCategories.Columns.Add(new DataColumn("IsActive", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("IsDeleted", Type.GetType("System.Boolean")));
			dtCategories.Columns.Add(new DataColumn("IsShow", Type.GetType("System.Boolean")));
			BindSubCategoriesToDataTable(catID,dtCategories,showAll,inBar,inNav,isActive,isShow);
			return dtCategories;
		}

		/// <summary>
		/// Appends every child of parentID that passes the filters, then recurses into each child
		/// before moving to its next sibling. Because recursion only continues from rows that were
		/// returned, a child that fails a filter also hides its whole subtree. The recursion stops
		/// at nodes with no matching children.
		/// </summary>
		private void BindSubCategoriesToDataTable(int parentID, DataTable dtCategories, bool showAll, bool inBar, bool inNav, bool isActive, bool isShow)
		{
			// When showAll is true, no flag filter applies. Otherwise InBar wins over InNav: for
			// example, showAll=false, inBar=true, inNav=true gives "InBar = 1 AND ". With both
			// flags false, no flag filter applies either.
			string strShowAll = (showAll) ? "" : ((inBar) ? "InBar = 1 AND " : ((inNav) ? "InNav = 1 AND " : ""));
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT CategoryID,[Name],ProductNum,InNav,InBar,Depth,Sort,ParentID,IsActive,IsDeleted,IsShow FROM Category WHERE "+ strShowAll + "IsDeleted = 0 " +" AND ParentID = "+parentID+ ((isActive) ? " AND IsActive = 1": "") + ((isShow) ? " AND IsShow = 1": "") + " ORDER BY Sort",myConnection);
			myConnection.Open();
			// This reader and its connection stay open while the children recurse, so a branch N
			// levels deep holds about N+1 connections open at once.
			OleDbDataReader myReader = myCommand.ExecuteReader();
			DataRow myRow;
			while(myReader.Read())
			{
				myRow = dtCategories.NewRow();
				myRow[0] = myReader.GetInt32(0);
				myRow[1] = myReader.GetString(1);
				myRow[2] = myReader.GetInt32(2);
				myRow[3] = (myReader.GetValue(3).ToString()=="1") ? true : false;
				myRow[4] = (myReader.GetValue(4).ToString()=="1") ? true : false;
				myRow[5] = myReader.GetInt32(5);
				myRow[6] = myReader.GetInt32(6);
				myRow[7] = myReader.GetInt32(7);
				myRow[8] = (myReader.GetValue(8).ToString()=="1") ? true : false;
				myRow[9] = (myReader.GetValue(9).ToString()=="1") ? true : false;
				myRow[10] = (myReader.GetValue(10).ToString()=="1") ? true : false;
				dtCategories.Rows.Add(myRow);
				// Binding Subcategories...
				BindSubCategoriesToDataTable(myReader.GetInt32(0), dtCategories, showAll, inBar, inNav, isActive, isShow);
			}
			myReader.Close();
			myConnection.Close();
		}

		/// <summary>
		/// Returns the top-level categories that are in the navigation and active, and not deleted,
		/// in Sort order. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetTopCategories()
		{
			OleDbDataReader result=null;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Category WHERE ParentID = 0 AND InNav = 1 AND IsActive = 1 AND IsDeleted = 0 ORDER BY Sort",myConnection);
			myConnection.Open();
			try
			{
				result=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// Returns every non-deleted row at all depths, sorted only by Sort, so rows from different
		/// levels interleave.
		/// </summary>
		public OleDbDataReader GetCategories()
		{
			OleDbDataReader result=null;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Category WHERE  IsDeleted = 0 ORDER BY Sort",myConnection);
			myConnection.Open();
			try
			{
				result=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// Fill opens and closes the connection itself when it finds it closed. The table holds
		/// CategoryID and Name, and it is empty when no row matches.
		/// </summary>
		public DataTable GetCategories(int CID)
		{
			DataSet ds=new DataSet();
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myCommand=new OleDbDataAdapter("select CategoryID,Name from Category Where CategoryID = "+CID, myConnection);
			myCommand.Fill(ds,"CategoriesName");
			myConnection.Close();
			return ds.Tables[0];
		}

		/// <summary>
		/// Ordering by Depth before Sort places every shallower category ahead of any deeper one.
		/// </summary>
		public OleDbDataReader GetCategoriesInBar()
		{
			OleDbDataReader result=null;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			string strSQL = "SELECT * FROM Category WHERE IsActive = 1 AND IsDeleted = 0 AND InBar = 1 ORDER BY Depth, Sort";
			OleDbCommand myCommand=new OleDbCommand(strSQL, myConnection);
			myConnection.Open();
			try
			{
				result=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// Unlike the other listings, this one includes deleted and inactive rows, and it names the
		/// DataSet table "Categorys".
		/// </summary>
		public DataSet GetCategorys()
		{
			//构建 SQL 查询语句
			String strSQL = "SELECT * FROM Category ORDER BY CategoryID";
			//定义数据库连接对象
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			//将查询结果填充dataset.Table
			OleDbDataAdapter myCommand = new OleDbDataAdapter(strSQL,myConnection);
			DataSet ds = new DataSet();
			myConnection.Open();
			myCommand.Fill(ds,"Categorys");
			myConnection.Close();
			return ds;
		}

		/// <summary>
		/// The returned set holds only the CustomField column of one category, or no row at all.
		/// </summary>
		public DataSet GetCategorys(int categoryID)
		{
			//构建 SQL 查询语句
			String strSQL = "SELECT CustomField FROM Category where CategoryID="+categoryID;
			//定义数据库连接对象
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			//将查询结果填充dataset.Table
			OleDbDataAdapter myCommand = new OleDbDataAdapter(strSQL,myConnection);
			DataSet ds = new DataSet();
			myConnection.Open();
			myCommand.Fill(ds,"Categorys");
			myConnection.Close();
			return ds;
		}

		/// <summary>
		/// When no row matches, an unfilled CategoryDetails is returned. The reader ordinals below
		/// follow the SELECT list, and CategoryID comes from the argument rather than the row.
		/// </summary>
		public CategoryDetails GetCategoryDetails(int categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID,[Name],ParentID,CanAdd,ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate,ParentPath,ChildIDs,Depth,Child,Sort,IsDeleted,CustomField,IsShow FROM Category WHERE CategoryID = " + categoryID , myConnection);
			myConnection.Open();
			OleDbDataReader myReader = myCommand.ExecuteReader();
			CategoryDetails myCategoryDetails = new CategoryDetails();
			if(myReader.HasRows)
			{
				myReader.Read();
				myCategoryDetails.CategoryID = categoryID;
				myCategoryDetails.Name = myReader.GetString(1);
				// The value is cast to int instead of read with GetInt32, so the column's boxed
				// value must already be an Int32.
				myCategoryDetails.ParentID = (int)myReader.GetValue(2);
				myCategoryDetails.CanAdd = (myReader.GetValue(3).ToString()=="1") ? true : false;
				myCategoryDetails.ProductNum = myReader.GetInt32(4);
				myCategoryDetails.ProductPageSize = myReader.GetInt32(5);
				myCategoryDetails.InBar = (myReader.GetValue(6).ToString()=="1") ? true : false;
				myCategoryDetails.InNav = (myReader.GetValue(7).ToString()=="1") ? true : false;
				myCategoryDetails.PicsAndCSS = myReader.GetString(8);
				myCategoryDetails.Logo = myReader.GetString(9);
				myCategoryDetails.ProductAd = myReader.GetString(10);
				myCategoryDetails.HeadAd = myReader.GetString(11);
				myCategoryDetails.LastUpdate = myReader.GetDateTime(12);
				myCategoryDetails.ParentPath = myReader.GetString(13);
				myCategoryDetails.ChildIDs = myReader.GetString(14);
				myCategoryDetails.Depth = myReader.GetInt32(15);
				myCategoryDetails.Child = myReader.GetInt32(16);
				myCategoryDetails.Sort = myReader.GetInt32(17);
				myCategoryDetails.IsDeleted = (myReader.GetValue(18).ToString()=="1") ? true : false;
				// IsShow is read at ordinal 20 before CustomField at ordinal 19. A DBNull in the
				// other string columns makes GetString throw; only CustomField has a fallback.
				myCategoryDetails.IsShow = (myReader.GetValue(20).ToString()=="1") ? true : false;
				try
				{
					myCategoryDetails.CustomField = myReader.GetString(19);
				}
				catch
				{
					// GetString throws on DBNull, so a null CustomField ends up as an empty
					// string.
					myCategoryDetails.CustomField = "";
				}
			}
			myReader.Close();
			myConnection.Close();
			return myCategoryDetails;
		}

		/// <summary>
		/// Inserts a new category and returns its ID, or -1 if the insert fails. Ancestors'
		/// ChildIDs are not updated here. ResetCategoryChildIDs or ResetAllCategory must run to
		/// include the new row in them.
		/// </summary>
		public int AddCategory(string name, string customField, int parentID, bool canAdd, int productNum, int productPageSize, bool inBar, bool inNav, string picsAndCSS, string logo, string productAd, string headAd, DateTime lastUpdate, int child)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(CategoryID) + 1 FROM Category", myConnection);
			string result = myCommand.ExecuteScalar().ToString();
			// On an empty table, Max yields DBNull, whose string form is empty, so the new ID
			// becomes 1. For example, with a largest ID of 41 the new ID is 42.
			int categoryID = int.Parse((result == "") ? "1" : result.ToString());
			// Sort starts equal to the new ID, which is above every earlier ID, so the new row
			// sorts after siblings whose Sort still equals their own ID.
			int sort = categoryID;
			string parentPath = "0";
			int depth = 0;
			if(parentID != 0)
			{
				OleDbCommand myCmd = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID, myConnection);
				// For example, parent 5 with ParentPath "0,2" and Depth 1 gives "0,2,5" and depth
				// 2. A missing parent row makes ExecuteScalar return null, and the ToString call
				// throws.
				parentPath = myCmd.ExecuteScalar().ToString() + "," + parentID.ToString();
				OleDbCommand myCmd2 = new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID, myConnection);
				depth = int.Parse(myCmd2.ExecuteScalar().ToString()) + 1;
			}
			int returnValue = 0;
			// ChildIDs starts as the new ID alone. LastUpdate is placed into the SQL text in the
			// current culture's date format. IsActive, IsDeleted and IsShow are set to 1, 0 and 1.
			string strSQL = "INSERT INTO Category (CategoryID,[Name],CustomField,ParentID,CanAdd,ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate,ParentPath,ChildIDs,Depth,Child,Sort,IsActive,IsDeleted,IsShow) VALUES (" + categoryID + ",?,?," + parentID + "," + (canAdd ? "1" : "0") + "," + productNum + "," + productPageSize + "," + (inBar ? "1" : "0") + "," + (inNav ? "1" : "0") + ",?,?,?,?,'" + lastUpdate + "',?,'" + categoryID + "'," + depth + "," + child + "," + sort + ",1,0,1)";
			OleDbCommand myCommand2 = new OleDbCommand(strSQL, myConnection);
			// OLE DB binds ? markers by position, so these values must stay in the order Name,
			// CustomField, PicsAndCSS, Logo, ProductAd, HeadAd, ParentPath to match the markers in
			// strSQL.
			AddTextParameters(myCommand2, name, customField, picsAndCSS, logo, productAd, headAd, parentPath);
			try
			{
				myCommand2.ExecuteScalar();
				returnValue = categoryID;
			}
			catch
			{
				returnValue = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return returnValue;
		}

		/// <summary>
		/// The caller supplies the ID. Path and depth are not looked up: any nonzero parent gives
		/// ParentPath "0,parentID" and Depth 1, whatever the parent's own depth.
		/// </summary>
		public int AddTestCategory(int categoryID, string name, string customField, int parentID, bool canAdd, int productNum, int productPageSize, bool inBar, bool inNav, string picsAndCSS, string logo, string productAd, string headAd, DateTime lastUpdate, int child)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			int sort = categoryID;
			string parentPath = "0";
			int depth = 0;
			if(parentID != 0)
			{
				depth = 1;
				parentPath = "0,"+parentID.ToString();
			}
			int returnValue = 0;
			string strSQL = "INSERT INTO Category (CategoryID,[Name],CustomField,ParentID,CanAdd,ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate,ParentPath,ChildIDs,Depth,Child,Sort,IsActive,IsDeleted,IsShow) VALUES (" + categoryID + ",?,?," + parentID + "," + (canAdd ? "1" : "0") + "," + productNum + "," + productPageSize + "," + (inBar ? "1" : "0") + "," + (inNav ? "1" : "0") + ",?,?,?,?,'" + lastUpdate + "',?,'" + categoryID + "'," + depth + "," + child + "," + sort + ",1,0,1)";
			OleDbCommand myCommand2 = new OleDbCommand(strSQL, myConnection);
			AddTextParameters(myCommand2, name, customField, picsAndCSS, logo, productAd, headAd, parentPath);
			try
			{
				myCommand2.ExecuteScalar();
				returnValue = categoryID;
			}
			catch
			{
				returnValue = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return returnValue;
		}

		/// <summary>
		/// Swaps the Sort value of catID with its nearest non-deleted sibling above ("U") or below
		/// ("D"). Nothing changes when there is no such sibling.
		/// </summary>
		public void ChangeCatSort(int catID, string type)
		{
			int intCatID = 0;
			int intCatSort = 0;
			int catSort = 0, parentID = 0;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Sort,ParentID FROM Category WHERE CategoryID="+catID,myConnection);
			OleDbDataReader myReader0 = myCommand.ExecuteReader();
			// An unknown catID leaves catSort and parentID at 0, so the search then runs among
			// top-level rows.
			while(myReader0.Read())
			{
				catSort = myReader0.GetInt32(0);
				parentID = myReader0.GetInt32(1);
			}
			myReader0.Close();
			OleDbCommand myCommand1 = new OleDbCommand();
			// Any other type leaves the command without a connection or text, so ExecuteReader
			// throws.
			switch( type )
			{
				case "U":
					myCommand1.Connection = myConnection;
					// With own Sort 30 and siblings at 10 and 20, this returns 30 and then 20. The
					// first row is assumed to be the category itself and is skipped.
					myCommand1.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort <= " + catSort + " ORDER BY Sort DESC";
					break;
				case "D":
					myCommand1.Connection = myConnection;
					myCommand1.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort >= " + catSort + " ORDER BY Sort";
					break;
			}
			OleDbDataReader myReader = myCommand1.ExecuteReader();
			// If a sibling shares the same Sort, the skipped row may be that sibling rather than
			// catID, and catID itself is then taken as the neighbor.
			myReader.Read();
			if(myReader.Read())
			{
				intCatID = myReader.GetInt32(0);
				intCatSort = myReader.GetInt32(1);
			}
			myReader.Close();
			if(intCatID != 0)
			{
				// In the example, catID gets Sort 20 and the neighbor gets 30. The two updates run
				// on their own connections while this one stays open.
				UpdateCatSort(catID,intCatSort);
				UpdateCatSort(intCatID,catSort);
			}
			myConnection.Close();
		}

		/// <summary>
		/// Every call rewrites the allpages.txt cache, so one swap rewrites it twice.
		/// </summary>
		private void UpdateCatSort(int catID, int sort)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET Sort = "+ sort + " WHERE CategoryID="+catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
			ConfigDB cdb = new ConfigDB();
			cdb.UpdateCacheFile("allpages.txt");
		}

		/// <summary>
		/// Runs the same neighbor query as ChangeCatSort and returns "visible" when a move in that
		/// direction would find a sibling, otherwise "hidden".
		/// </summary>
		public string GetCatArrayVisibility(int sort,int parentID,string type)
		{
			string status = "hidden";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand();
			switch( type )
			{
				case "U":
					myCommand.Connection = myConnection;
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort <= " + sort + " ORDER BY Sort DESC";
					break;
				case "D":
					myCommand.Connection = myConnection;
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort >= " + sort + " ORDER BY Sort";
					break;
			}
			OleDbDataReader myReader = myCommand.ExecuteReader();
			myReader.Read();
			if(myReader.Read())
			{
				status = "visible";
			}
			myReader.Close();
			myConnection.Close();
			return status;
		}

		/// <summary>
		/// Sets the InNav flag on this single row only. Descendants keep their own flags. A catID
		/// with no row updates nothing and raises no error.
		/// </summary>
		public void ChangeInNavStatus(int catID, bool newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tInNav = " + ((newStatus == true) ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Same pattern as above, setting InBar for one row.
		/// </summary>
		public void ChangeInBarStatus(int catID, bool newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tInBar = " + ((newStatus == true) ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Same pattern, setting IsShow for one row.
		/// </summary>
		public void ChangeIsShowStatus(int catID, bool newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tIsShow = " + ((newStatus == true) ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Same pattern, setting IsActive for one row. Tree listings that filter on IsActive then
		/// drop this row along with its subtree.
		/// </summary>
		public void ChangeActiveStatus(int catID, bool newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tIsActive = " + ((newStatus == true) ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Recomputes ParentPath and Depth from the new parent, but only for this row. Descendants
		/// keep their old paths until ResetAllCategory runs. ProductNum, ChildIDs and Sort are left
		/// unchanged. The old ancestors' ChildIDs are rebuilt here, as the old path is lost after the
		/// update.
		/// </summary>
		public void UpdateCategory(int categoryID, string name, string customField, int parentID, bool canAdd, string url, string color, int productPageSize, int listStyle, int categoryStyle, int categoryTemplateID, int productTemplateID, bool newWindow, bool inBar, bool inNav, string picsAndCSS, string logo, string productAd, string headAd, DateTime lastUpdate, int child)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string parentPath = "0";
			int depth = 0;
			int parentIDTemp=0;
			if(parentID != 0)
			{
				// For example, a new parent 5 with path "0,2" gives "0,2,5", and depth becomes the
				// parent's Depth plus one.
				OleDbCommand myCmd = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID, myConnection);
				parentPath = myCmd.ExecuteScalar().ToString() + "," + parentID.ToString();
				OleDbCommand myCmd2 = new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID, myConnection);
				depth = int.Parse(myCmd2.ExecuteScalar().ToString()) + 1;
				OleDbCommand myCmd3 = new OleDbCommand("SELECT ParentID FROM Category WHERE CategoryID = " + parentID, myConnection);
				parentIDTemp = int.Parse(myCmd3.ExecuteScalar().ToString());
			}
			string oldParentPath = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + categoryID, myConnection).ExecuteScalar().ToString();
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\t[Name] = ?,CustomField = ?,ParentID = " + parentID + ",CanAdd = " + ((canAdd == true) ? "1" : "0") + ",ProductPageSize = " + productPageSize + ",InBar = " + ((inBar == true) ? "1" : "0") + ",InNav = " + ((inNav == true) ? "1" : "0") + ",PicsAndCSS = ?,Logo = ?,ProductAd = ?,HeadAd = ?,LastUpdate = '" + lastUpdate + "',ParentPath = ?,Depth = " + depth + ",Child = " + child + " WHERE CategoryID = " + categoryID, myConnection);
			// The values bind by position in the order of the ? markers: Name, CustomField,
			// PicsAndCSS, Logo, ProductAd, HeadAd, ParentPath.
			AddTextParameters(myCommand, name, customField, picsAndCSS, logo, productAd, headAd, parentPath);
			myCommand.ExecuteNonQuery();
			myConnection.Close();
			// Each old ancestor's ChildIDs is rebuilt from live ParentID links, so the moved
			// category and its subtree drop out of them. The new parent chain's ChildIDs are not
			// rebuilt here.
			foreach(string ancestor in oldParentPath.Split(','))
				if(ancestor != "0")
					ResetCategoryChildIDs(int.Parse(ancestor));
			ConfigDB cdb = new ConfigDB();
			cdb.UpdateCacheFile("allpages.txt");
		}

		/// <summary>
		/// Rebuilds ChildIDs, ParentPath and Depth for the category's ancestors and for its
		/// recorded descendants. All errors are swallowed, so a failure partway leaves the rows
		/// already processed updated and the rest unchanged.
		/// </summary>
		public void ResetAllCategory(int categoryID)
		{
			try
			{
				OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
				myConnection.Open();
				OleDbCommand myCommand = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + categoryID, myConnection);
				string ParentPath = myCommand.ExecuteScalar().ToString();
				OleDbCommand myCommand2 = new OleDbCommand("SELECT ChildIds FROM Category WHERE CategoryID = " + categoryID, myConnection);
				string childIds = myCommand2.ExecuteScalar().ToString();
				// For example, ParentPath "0,2,5" and ChildIDs "9,12" give the IDs 0,2,5,9,12. The
				// 0 is skipped, and each other ID is rebuilt in that order.
				string allid = ParentPath + "," + childIds;
				string[] allids = allid.Split(',');
				for(int i=0;i<allids.Length;i++)
				{
					// An empty or non-numeric piece makes int.Parse throw outside the inner try,
					// so the outer catch ends the whole loop.
					if(int.Parse(allids[i].ToString())!=0)
					{
						try
						{
							ResetCategoryChildIDs(int.Parse(allids[i].ToString()));
							ResetCategoryParentPath(int.Parse(allids[i].ToString()));
						}
						catch{}
					}
				}
				myConnection.Close();
			}
			catch{}
		}

		/// <summary>
		/// Recomputes ChildIDs as the category's own ID followed by its descendants in preorder,
		/// each level ordered by CategoryID. For example, 2 with children 5 and 7, where 5 has
		/// child 9, gives "2,5,9,7".
		/// </summary>
		public void ResetCategoryChildIDs(int catID)
		{
			string result = catID.ToString();
			result = ResetChildIDs(catID,result);
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET ChildIDs = '" + result + "' WHERE CategoryID = " + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Appends each child and then that child's own descendants before the next sibling.
		/// Deleted rows are included because the child query has no IsDeleted filter.
		/// </summary>
		private string ResetChildIDs(int catID,string result)
		{
			OleDbDataReader myReader = GetSubChildIDs(catID);
			int childID;
			while(myReader.Read())
			{
				childID = myReader.GetInt32(0);
				result = result + "," + childID.ToString();
				result = ResetChildIDs(childID,result);
			}
			myReader.Close();
			return result;
		}

		/// <summary>
		/// The reader closes its connection when ResetChildIDs closes it. Each open level keeps one
		/// connection alive during the recursion.
		/// </summary>
		private OleDbDataReader GetSubChildIDs(int catID)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT CategoryID FROM Category WHERE ParentID = "+catID+" ORDER BY CategoryID",myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// Walks up the ParentID links until it reaches 0. For example, 9 under 5 under 2 builds
		/// "5," and then "2,5,", with depth 2. It then becomes "0,2,5," and the trailing comma is
		/// removed, leaving "0,2,5". A top-level row gets "0" and depth 0.
		/// </summary>
		public void ResetCategoryParentPath(int catID)
		{
			int parentID = GetParentID(catID);
			string result = "";
			int depth = 0;
			while(parentID != 0)
			{
				depth++;
				result =  parentID.ToString() + "," + result;
				parentID = GetParentID(parentID);
			}
			result = "0," + result;
			result =result.Remove(result.Length-1,1);
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET ParentPath = '" + result + "',Depth = " + depth +" WHERE CategoryID = " + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// With no row for catID, ExecuteScalar returns null and the ToString call throws.
		/// </summary>
		private int GetParentID(int catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT ParentID FROM Category WHERE CategoryID = " + catID, myConnection);
			int result = int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return result;
		}

		/// <summary>
		/// Recounts ProductNum for each ancestor in the stored ParentPath, starting at index 1 to
		/// skip the leading "0", and then for the category itself. For example, path "0,2,5"
		/// updates 2, then 5, then catID.
		/// </summary>
		public void ResetCategoryProductNum(int catID)
		{
			CategoryDB cdb = new CategoryDB();
			string parentPath = cdb.GetCategoryDetails(catID).ParentPath;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string [] parentPathString = parentPath.Split(',');
			//更新所有上级分类的产品数
			for(int i=1;i<parentPathString.Length;i++)
			{
				int tempCatID = int.Parse(parentPathString[i]);
				OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET ProductNum = " + GetCategoryProductsNum(tempCatID) + " WHERE CategoryID = " + tempCatID, myConnection);
				myCommand.ExecuteNonQuery();
			}
			OleDbCommand myCommand2 = new OleDbCommand("UPDATE Category SET ProductNum = " + GetCategoryProductsNum(catID) + " WHERE CategoryID = " + catID, myConnection);
			myCommand2.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Counts products with Status above -1 that are linked through CatProduct to the category
		/// or any of its descendants, taken from ChildIDs. DISTINCT counts a product that is linked
		/// to several of those categories only once.
		/// </summary>
		private int GetCategoryProductsNum(int catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string childIDs = "";
			if(catID != 0)
			{
				OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID, myConnection);
				childIDs = myCommand.ExecuteScalar().ToString();
			}
			else
			{
				// For the root, this SQL text replaces the ID list, so the IN clause below becomes
				// a subquery over all categories in the navigation.
				childIDs = "SELECT CategoryID FROM Category WHERE InNav = 1";
			}
			if(childIDs.Trim() == "" )
			{
				// An empty ChildIDs is rebuilt from live links and then read again before
				// counting.
				ResetCategoryChildIDs(catID);
				OleDbCommand childIDsCommand = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID, myConnection);
				childIDs = childIDsCommand.ExecuteScalar().ToString();
			}
			if(catID != 0)
			{
				// Each piece is parsed and printed back, so " 5,07" becomes "5,7". A non-numeric
				// piece throws FormatException before the query runs. The root case is skipped
				// because it holds SQL text rather than IDs.
				childIDs = ToIDList(childIDs);
			}
			OleDbCommand myCommand1 = new OleDbCommand("SELECT COUNT(*) FROM Product WHERE Status > -1 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + childIDs + "))", myConnection);
			int result = (int)myCommand1.ExecuteScalar();
			myConnection.Close();
			return result;
		}

		private static string ToIDList(string ids)
		{
			string[] parts = ids.Split(',');
			for(int i=0;i<parts.Length;i++)
			{
				parts[i] = int.Parse(parts[i]).ToString();
			}
			return string.Join(",", parts);
		}

		/// <summary>
		/// Every parameter is named "?" because OLE DB ignores the names and binds values by their
		/// order.
		/// </summary>
		private static void AddTextParameters(OleDbCommand command, params string[] values)
		{
			foreach(string value in values)
			{
				command.Parameters.AddWithValue("?", value);
			}
		}

		/// <summary>
		/// Physically deletes every ID in the stored ChildIDs, which includes the category itself,
		/// rather than setting IsDeleted. The rows removed depend on ChildIDs being current.
		/// Ancestors' ChildIDs and ProductNum are not updated.
		/// </summary>
		public void DeleteCategory(int categoryID)
		{
			string childIDs = GetCategoryDetails(categoryID).ChildIDs;
			string[] cids = childIDs.Split(',');
			foreach(string cid in cids)
			{
				// An empty or non-numeric piece makes int.Parse throw, which stops the deletions
				// after the rows already removed.
				DeleteOneCategory(int.Parse(cid));
			}
		}

		private void DeleteOneCategory(int categoryID)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Category WHERE CategoryID = " + categoryID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Reads the joyocat table over the second connection string, ordered by dept. Like the
		/// other reader methods, it returns null on failure and the caller must close the result.
		/// </summary>
		public OleDbDataReader GetOtherCategories()
		{
			OleDbDataReader result=null;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString2());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM joyocat order by dept asc",myConnection);
			myConnection.Open();
			try
			{
				result=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// Returns the number of joyocat rows with this catid, or 0 if the query or the parse
		/// fails.
		/// </summary>
		public int GetCategoryCount(int catID)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString2());
			OleDbCommand myCommand=new OleDbCommand("SELECT count(*) FROM joyocat WHERE catid = "+catID,myConnection);
			myConnection.Open();
			int Count = 0;
			try
			{
				Count = int.Parse(myCommand.ExecuteScalar().ToString());
			}
			catch
			{
			}
			finally
			{
				myConnection.Close();
			}
			return Count;
		}

		/// <summary>
		/// Inserts a row in the same way as AddCategory, but always with ParentPath "0" and Depth
		/// 0, even when parentID is nonzero. IsShow is not listed in the insert, so it takes
		/// whatever value the table supplies. It returns the new ID, or -1 on failure.
		/// </summary>
		public int AddJoYoCategory(string name, string customField, int parentID, bool canAdd, int productNum, int productPageSize, bool inBar, bool inNav, string picsAndCSS, string logo, string productAd, string headAd, DateTime lastUpdate, int child)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(CategoryID) + 1 FROM Category", myConnection);
			string result = myCommand.ExecuteScalar().ToString();
			int categoryID = int.Parse((result == "") ? "1" : result.ToString());
			int sort = categoryID;
			string parentPath = "0";
			int depth = 0;
			int returnValue = 0;
			string strSQL = "INSERT INTO Category (CategoryID,[Name],CustomField,ParentID,CanAdd,ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate,ParentPath,ChildIDs,Depth,Child,Sort,IsActive,IsDeleted) VALUES (" + categoryID + ",?,?," + parentID + "," + (canAdd ? "1" : "0") + "," + productNum + "," + productPageSize + "," + (inBar ? "1" : "0") + "," + (inNav ? "1" : "0") + ",?,?,?,?,'" + lastUpdate + "',?,'" + categoryID + "'," + depth + "," + child + "," + sort + ",1,0)";
			OleDbCommand myCommand2 = new OleDbCommand(strSQL, myConnection);
			AddTextParameters(myCommand2, name, customField, picsAndCSS, logo, productAd, headAd, parentPath);
			try
			{
				myCommand2.ExecuteScalar();
				returnValue = categoryID;
			}
			catch
			{
				returnValue = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return returnValue;
		}
	}
}
