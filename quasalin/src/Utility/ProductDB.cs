/*
 * Reads and writes shop products in the Product table, their category links, and their custom
 * option fields in ProductCustomField and CustomFieldItem. Most methods use OleDb, but the paged
 * listing and search methods switch to a SqlClient connection and the stored procedure
 * listpagetext. That procedure receives the table, key column, WHERE text and ORDER BY text as
 * parameters and returns one page plus a total count in @rows. Every method opens its own
 * connection and builds SQL by string concatenation, with text passed through SqlEscape and ID
 * lists through SqlIdList. Category filters expand a category through its stored ChildIDs text.
 * Methods returning OleDbDataReader leave the connection open until the caller closes the reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace quasalin.Utility
{
/// <summary>
/// Holds no fields, so an instance carries no state between calls, and each method gets its
/// connection string from ConnectionString at call time.
/// </summary>
public class ProductDB
{
	/// <summary>
	/// 转义SQL字符串中的单引号
	/// </summary>
	private static string SqlEscape(string value)
	{
		// Doubling each single quote lets the value sit inside a '...' SQL literal; for example,
		// O'Brien becomes O''Brien. Null becomes an empty string, so callers need no null check.
		return value == null ? "" : value.Replace("'","''");
	}

	/// <summary>
	/// 将逗号分隔的ID列表规范为整数列表
	/// </summary>
	private static string SqlIdList(string ids)
	{
		List<string> list = new List<string>();
		// Null is treated as an empty string. Empty pieces, such as the ones produced by "1,,2" or
		// a trailing comma, are skipped rather than rejected.
		foreach(string part in (ids ?? "").Split(','))
		{
			string id = part.Trim();
			if(id == "")
				continue;
			// int.Parse throws FormatException on any non-numeric piece and OverflowException
			// outside Int32 range, so only integers reach the list. Reprinting also normalises the
			// text, for example " 07" becomes "7".
			list.Add(int.Parse(id).ToString());
		}
		// Example: " 3, 5,,9 " yields "3,5,9". Null or all-empty input yields an empty string.
		return string.Join(",", list);
	}

	/// <summary>
	/// 获得产品的自定义字段
	/// </summary>
	/// <param name="productID"></param>
	/// <returns></returns>
	public string GetProductFields(int productID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// The integer ID is concatenated directly into the query text; the raw CustomFieldValues
		// text is returned unparsed.
		OleDbCommand myCommand = new OleDbCommand( "SELECT CustomFieldValues FROM Product WHERE ProductID = " + productID , myConnection );
		myConnection.Open();
		// ExecuteScalar returns null when no row matches, so ToString throws
		// NullReferenceException for an unknown productID. A DBNull column value becomes an empty
		// string.
		string fields = myCommand.ExecuteScalar().ToString();
		myConnection.Close();
		return fields;
	}

	/// <summary>
	/// 更改产品是否是虚拟产品
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="isVirtual"></param>
	public void ChangeProductVirtual(int productID,int isVirtual)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// The value is written exactly as given. GetProductDetails later reads this flag as true
		// only when its text form is "1".
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET IsVirtual = " + isVirtual + " WHERE ProductID = " + productID , myConnection );
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 更改产品是否是热点产品
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="isHot"></param>
	public void ChangeProductHot(int productID,int isHot)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Same pattern as the other flag setters: one UPDATE on a fresh connection, with no check
		// of how many rows were affected.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET IsHot = " + isHot + " WHERE ProductID = " + productID , myConnection );
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 更改产品是否是特价产品
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="isSpecial"></param>
	public void ChangeProductSpecial(int productID,int isSpecial)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// IsSpecialOffer is the flag that GetTopList and the advanced searches filter on for the
		// SpecialOffer product type.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET IsSpecialOffer = " + isSpecial + " WHERE ProductID = " + productID , myConnection );
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 更改产品是否推荐
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="commend"></param>
	public void ChangeProductCommend(int productID,int commend) 
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// IsCommend also drives ordering: category listings and the non-paged searches sort by
		// IsCommend DESC first, so recommended products come before the rest.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET IsCommend = " + commend + " WHERE ProductID = " + productID , myConnection );
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 更改产品状态
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="status"></param>
	public void ChangeProductStatus(int productID,int status)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Listing, search and count queries in this class treat Status > -1 (or Status >= 0) as
		// visible, so a negative status hides the product from all of them.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET Status = " + status + " WHERE ProductID = " + productID , myConnection );
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 改变产品是否可以销售(如果不销售则清除销售表中有此产品的购物车)
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="isForSale"></param>
	public void ChangeProductIsForSale(int productID,int isForSale)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET IsForSale = " + isForSale + " WHERE ProductID = " + productID , myConnection );
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
		// Carts are cleared only when the product is switched to 0 (not for sale). The product row
		// is already updated and its connection closed before ShoppingCartDB.ClearProductInCart
		// runs on its own connection.
		if(isForSale == 0)
		{
			ShoppingCartDB myShoppingCart = new ShoppingCartDB();
			myShoppingCart.ClearProductInCart(productID);
		}
	}


	/// <summary>
	/// 获取指定分类下的产品
	/// </summary>
	/// <param name="catID"></param>
	/// <returns></returns>
	public OleDbDataReader GetCategoryProducts(int catID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString(  ) );
		// Opened up front because the same connection serves both the ChildIDs lookup and the
		// reader that is returned.
		myConnection.Open();
        string categoryIds = "";
		if(catID != 0)
		{
			OleDbCommand cmdCategory = new OleDbCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + catID , myConnection );
			// ChildIDs is read as text and placed directly inside IN (...), so it must be a
			// comma-separated list of category IDs. An unknown catID makes ExecuteScalar return
			// null, and ToString then throws.
			categoryIds = cmdCategory.ExecuteScalar().ToString();
		}
		else
		{
			// With catID 0 the same concatenation produces IN (SELECT CategoryID ... InNav = 1),
			// so every navigation category is included.
			categoryIds = "SELECT CategoryID FROM Category WHERE InNav = 1";
		}
		// DISTINCT collapses products linked to several of the chosen categories. Unlike the
		// DataTable overloads, this query applies no status, sale or stock filter.
		OleDbCommand myCommand = new OleDbCommand( "SELECT * FROM Product WHERE ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + categoryIds + "))" , myConnection );
		// CloseConnection ties the connection to the reader, so the caller must close the reader
		// to release it.
		return myCommand.ExecuteReader( CommandBehavior.CloseConnection );
	}

	/// <summary>
	/// 获取指定分类产品(分页方式)
	/// </summary>
	/// <returns></returns>
	public DataTable GetCategoryProductsTable(int catID,int CurPage,int PageSize,out int Products)
	{
		// This paged overload talks to SQL Server through a separate connection string, because
		// listpagetext is a stored procedure there.
		System.Data.SqlClient.SqlConnection sysConn = new System.Data.SqlClient.SqlConnection( ConnectionString.GetSQLConnectionString() );
		sysConn.Open();
		string categoryIds = "";
		string SqlTotal = "";
		string SqlSort = "";

		if(catID != 0)
		{
			System.Data.SqlClient.SqlCommand cmdCategory = new System.Data.SqlClient.SqlCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + catID , sysConn );
			categoryIds = cmdCategory.ExecuteScalar().ToString();
		}
		else
		{
			categoryIds = "SELECT CategoryID FROM Category WHERE InNav = 1";
		}
		// SqlTotal is the body of a WHERE clause without the keyword. Products must be visible
		// (Status > -1) and for sale, as well as linked to one of the categories.
		SqlTotal = "ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + categoryIds + ")) and Status > -1 and IsForSale = 1";
		ConfigDB configDB = new ConfigDB();
		ConfigDetails config = configDB.GetSystemConfig();
		// Only when the system config's StorageAlert equals 3 are products with Storage of zero or
		// less excluded; any other value leaves stock unfiltered.
		if(config.StorageAlert == 3)
			SqlTotal = SqlTotal + " and Storage > 0";
		// Recommended products come first, then those with higher Sort. This text goes to @sort,
		// which is declared as 50 characters.
		SqlSort = " ORDER BY IsCommend DESC,Sort DESC";

		
		// listpagetext receives the query in pieces: @tab is the table, @keyid the key column,
		// @total the WHERE text, @sort the ORDER BY text, and @pagerows and @pageindex select the
		// page; @kid and @tt are both set to *. The matching row count comes back in the output
		// parameter @rows.
		SqlCommand myCommand = new SqlCommand("listpagetext", sysConn);
		myCommand.CommandType = CommandType.StoredProcedure;

		myCommand.Parameters.Add(new SqlParameter("@pagerows",SqlDbType.Int));
		myCommand.Parameters["@pagerows"].Value = PageSize;
		myCommand.Parameters.Add(new SqlParameter("@pageindex",SqlDbType.Int));
		myCommand.Parameters["@pageindex"].Value = CurPage;
		myCommand.Parameters.Add(new SqlParameter("@tab",SqlDbType.NVarChar,500));
		myCommand.Parameters["@tab"].Value = "Product";
		myCommand.Parameters.Add(new SqlParameter("@keyid",SqlDbType.NVarChar,50));
		myCommand.Parameters["@keyid"].Value = "ProductID";
		// @total is declared at 3000 characters, so the whole WHERE text, including the pasted
		// ChildIDs list, has to fit within that size.
		myCommand.Parameters.Add(new SqlParameter("@total",SqlDbType.NVarChar,3000));
		myCommand.Parameters["@total"].Value = SqlTotal;
		myCommand.Parameters.Add(new SqlParameter("@sort",SqlDbType.NVarChar,50));
		myCommand.Parameters["@sort"].Value = SqlSort;
		myCommand.Parameters.Add(new SqlParameter("@kid",SqlDbType.NVarChar,200));
		myCommand.Parameters["@kid"].Value = "*";
		myCommand.Parameters.Add(new SqlParameter("@tt",SqlDbType.NVarChar,50));
		myCommand.Parameters["@tt"].Value = "*";
		myCommand.Parameters.Add(new SqlParameter("@rows",SqlDbType.Int));
		myCommand.Parameters["@rows"].Direction = ParameterDirection.Output;

		// The procedure runs here and runs again when the adapter below fills from the same
		// command; the @rows value read afterwards comes from that second, filling execution.
		myCommand.ExecuteNonQuery();

		SqlDataAdapter myAdapter = new SqlDataAdapter();
		myAdapter.SelectCommand = myCommand;
		DataSet myDataSet = new DataSet();
		myAdapter.Fill(myDataSet,"Products");

		// An output parameter is only populated after its result set has been consumed, which Fill
		// has done at this point. The count is handed back through the out parameter Products.
		Products = Convert.ToInt32(myCommand.Parameters["@rows"].Value.ToString());
		sysConn.Close();
		// Only the Products table is returned; the DataSet that holds it is discarded.
		return myDataSet.Tables["Products"];
	}

	/// <summary>
	/// 获取指定分类产品
	/// </summary>
	/// <param name="catID"></param>
	/// <returns></returns>
	public DataTable GetCategoryProductsTable(int catID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Opened early so it can be reused for the ChildIDs lookup and for the adapter fill.
		myConnection.Open();
        string categoryIds = "";
		if(catID != 0)
		{
			OleDbCommand cmdCategory = new OleDbCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + catID , myConnection );
			categoryIds = cmdCategory.ExecuteScalar().ToString();
		}
		else
		{
			categoryIds = "SELECT CategoryID FROM Category WHERE InNav = 1";
		}
        // Applies the same visibility rules as the paged overload, Status > -1 and IsForSale = 1,
        // but returns every matching row instead of one page.
        string SqlString = "SELECT * FROM Product WHERE ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + categoryIds + ")) and Status > -1 and IsForSale = 1";
		ConfigDB configDB = new ConfigDB();
		ConfigDetails config = configDB.GetSystemConfig();
		if(config.StorageAlert == 3)
			SqlString = SqlString + " and Storage > 0";
		// ORDER BY is appended last, after the optional stock condition, so that all conditions
		// stay inside the WHERE clause.
		SqlString = SqlString + " ORDER BY IsCommend DESC,Sort DESC";

		OleDbDataAdapter myAdapter = new OleDbDataAdapter(SqlString , myConnection );
		DataSet myDataSet = new DataSet();
		myAdapter.Fill(myDataSet,"Products");
		// Fill leaves an already-open connection open, and this one was opened for the ChildIDs
		// lookup, so it has to be closed explicitly.
		myConnection.Close();
		return myDataSet.Tables["Products"];
	}

	/// <summary>
	/// 获取商店首页所需排行榜的产品
	/// </summary>
	public OleDbDataReader GetTopList(string cIDs,string type,int topNum)
	{
		string sqlType = "";
		// TOP n comes straight from topNum. The WHERE clause starts with the visibility filter so
		// that every later piece can begin with and.
		string sqlString = "SELECT TOP " + topNum + " * FROM Product Where Status > -1 and IsForSale = 1";
		ConfigDB configDB = new ConfigDB();
		ConfigDetails config = configDB.GetSystemConfig();
		if(config.StorageAlert == 3)
			sqlString = sqlString + " and Storage > 0";
		// A cIDs value of "0" after trimming means no category filter. Otherwise cIDs is a comma
		// list passed through SqlIdList and used as given, without ChildIDs expansion, so
		// subcategories count only when they are listed.
		if(cIDs.Trim() != "0")
			sqlString = sqlString + " and ProductID in (SELECT Distinct(ProductID) FROM CatProduct WHERE CategoryID in (" + SqlIdList(cIDs) + ")) ";
		else
			sqlString = sqlString + "";

		// Matching is case-sensitive on the trimmed text. The flag types append their condition
		// and ORDER BY together because the condition has to come before ORDER BY, while New and
		// Hits only set an ordering in sqlType. Any other type adds neither a filter nor an
		// ordering.
		switch(type.Trim())
		{
			case "Commend":
				sqlString = sqlString + " and IsCommend = 1 Order By Sort desc";
				break;
			case "Hot":
				sqlString = sqlString + " and IsHot = 1 Order By Sort desc";
				break;
			case "SpecialOffer":
				sqlString = sqlString + " and IsSpecialOffer = 1  Order By Sort desc";
				break;
			case "New":
				sqlType = " Order By ProductID DESC";
				break;
			case "Hits":
				sqlType = " Order By Hits DESC";
				break;
		}
		// sqlType is still empty for the flag types, so their ORDER BY is never added twice.
		sqlString = sqlString + sqlType;
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );		
		OleDbCommand myCommand = new OleDbCommand( sqlString , myConnection );  
		myConnection.Open();        
		// The caller must close the returned reader, and closing it releases the connection.
		return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
	}


	/// <summary>
	/// 获取商店首页所需排行榜的产品
	/// </summary>
	public OleDbDataReader GetTopList(int catID,string type,int topNum)
	{
		string sqlType = "";
		string sqlString = "SELECT TOP " + topNum + " * FROM Product Where Status > -1 and IsForSale = 1";
		ConfigDB configDB = new ConfigDB();
		ConfigDetails config = configDB.GetSystemConfig();
		if(config.StorageAlert == 3)
			sqlString = sqlString + " and Storage > 0";
		if(catID != 0)
		{
			CategoryDB myCategory = new CategoryDB();
			// Unlike the string overload, this one expands catID through
			// CategoryDB.GetCategoryDetails(catID).ChildIDs, so products in the category's
			// children are included.
			sqlString = sqlString + " and ProductID in (SELECT Distinct(ProductID) FROM CatProduct WHERE CategoryID IN (" + myCategory.GetCategoryDetails(catID).ChildIDs + ")) ";
		}
		else
			sqlString = sqlString + "";

		switch(type.Trim())
		{
			case "Commend":
				sqlString = sqlString + " and IsCommend = 1 Order By Sort desc";
				break;
			case "Hot":
				sqlString = sqlString + " and IsHot = 1 Order By Sort desc";
				break;
			case "SpecialOffer":
				sqlString = sqlString + " and IsSpecialOffer = 1 ";
				break;
			case "New":
				sqlType = " Order By ProductID DESC";
				break;
			case "Hits":
				sqlType = " Order By Hits DESC";
				break;
		}
		sqlString = sqlString + sqlType;
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );		
		OleDbCommand myCommand = new OleDbCommand( sqlString , myConnection );  
		myConnection.Open();        
		return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
	}

	/// <summary>
	/// 获取产品名称
	/// </summary>
	/// <param name="productID"></param>
	/// <returns></returns>
	public string GetProductName(int productID)
	{
		OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
		OleDbCommand myCommand = new OleDbCommand("SELECT [Name] FROM Product WHERE ProductID = " + productID , myConnection);
		myConnection.Open();
		// An unknown productID throws here, because ExecuteScalar returns null and ToString is
		// called on it.
		string productName = myCommand.ExecuteScalar().ToString();
		myConnection.Close();
		return productName;
	}

	/// <summary>
	///ajax产品模糊搜索
	/// </summary>
	/// <returns></returns>
	public string GetProductNameByAjax(string productName)
	{
		OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
		// Only the user's text is escaped. The surrounding % makes this a contains match, and a %
		// or _ typed by the user keeps its LIKE meaning. At most 15 names are returned, highest
		// Sort first.
		OleDbDataAdapter myAdapter = new OleDbDataAdapter("SELECT Top 15 [Name] FROM Product WHERE [Name] Like '%" + SqlEscape(productName) + "%' ORDER BY Sort DESC",myConnection);
		DataSet myDataSet = new DataSet();
		myConnection.Open();
		myAdapter.Fill(myDataSet,"ProductName");
		myConnection.Close();
		// GetXml serialises the DataSet under its default root NewDataSet, with one ProductName
		// element per row, each holding a Name child.
		return myDataSet.GetXml();
	}


	/// <summary>
	/// 获取产品价格
	/// </summary>
	/// <param name="productID"></param>
	/// <returns></returns>
	public decimal GetProductPrice(int productID)
	{
		OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
		// Returns MemberPrice, not MarketPrice.
		OleDbCommand myCommand = new OleDbCommand("SELECT MemberPrice FROM Product WHERE ProductID = " + productID , myConnection);
		myConnection.Open();
		// The value makes a round trip through text in the current culture. An unknown productID
		// throws on the null scalar, and a DBNull price makes decimal.Parse throw on the empty
		// string.
		decimal productPrice = decimal.Parse(myCommand.ExecuteScalar().ToString());
		myConnection.Close();
		return productPrice;
	}


	/// <summary>
	/// 搜索产品
	/// </summary>
	public DataSet SearchProducts(string keyword,int catID ,int CurPage,int PageSize,out int Products)
	{
		System.Data.SqlClient.SqlConnection sysConn = new System.Data.SqlClient.SqlConnection( ConnectionString.GetSQLConnectionString() );
		sysConn.Open();
		string sqlChildCategoryIDs = "";
		string SqlTotal = " ";
		string SqlSort = " ";
		// The keyword is escaped once and reused in both LIKE patterns.
		string safeKeyword = SqlEscape(keyword);
		
		if(catID != 0)
		{
			System.Data.SqlClient.SqlCommand cmdCategory = new System.Data.SqlClient.SqlCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + catID , sysConn );
			sqlChildCategoryIDs = cmdCategory.ExecuteScalar().ToString();
			// Search uses Status >= 0 and does not check IsForSale, so products not for sale are
			// included, unlike the category listings.
			SqlTotal = " Status >= 0 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + sqlChildCategoryIDs + ")) AND ([Name] Like '%" + safeKeyword + "%' or ProductNo Like '%" + safeKeyword + "%') ";
		}
		else
		{
			// The keyword is matched against Name or ProductNo. An empty keyword gives LIKE '%%',
			// which matches every non-null value.
			SqlTotal = " Status >= 0 AND ([Name] Like '%" + safeKeyword + "%' or ProductNo Like '%" + safeKeyword + "%') ";
		}
		// Results are ordered by Sort only; the non-paged overload also puts recommended products
		// first.
		SqlSort = " ORDER BY Sort DESC";
		
		SqlCommand myCommand = new SqlCommand("listpagetext", sysConn);
		myCommand.CommandType = CommandType.StoredProcedure;

		myCommand.Parameters.Add(new SqlParameter("@pagerows",SqlDbType.Int));
		myCommand.Parameters["@pagerows"].Value = PageSize;
		myCommand.Parameters.Add(new SqlParameter("@pageindex",SqlDbType.Int));
		myCommand.Parameters["@pageindex"].Value = CurPage;
		myCommand.Parameters.Add(new SqlParameter("@tab",SqlDbType.NVarChar,500));
		myCommand.Parameters["@tab"].Value = "Product";
		myCommand.Parameters.Add(new SqlParameter("@keyid",SqlDbType.NVarChar,50));
		myCommand.Parameters["@keyid"].Value = "ProductID";
		myCommand.Parameters.Add(new SqlParameter("@total",SqlDbType.NVarChar,3000));
		myCommand.Parameters["@total"].Value = SqlTotal;
		myCommand.Parameters.Add(new SqlParameter("@sort",SqlDbType.NVarChar,50));
		myCommand.Parameters["@sort"].Value = SqlSort;
		myCommand.Parameters.Add(new SqlParameter("@kid",SqlDbType.NVarChar,200));
		myCommand.Parameters["@kid"].Value = "*";
		myCommand.Parameters.Add(new SqlParameter("@tt",SqlDbType.NVarChar,50));
		myCommand.Parameters["@tt"].Value = "*";
		myCommand.Parameters.Add(new SqlParameter("@rows",SqlDbType.Int));
		myCommand.Parameters["@rows"].Direction = ParameterDirection.Output;

		myCommand.ExecuteNonQuery();

		SqlDataAdapter myAdapter = new SqlDataAdapter();
		myAdapter.SelectCommand = myCommand;
		DataSet myDataSet = new DataSet();
		myAdapter.Fill(myDataSet,"Products");

		// Products receives the total match count reported by the procedure through @rows.
		Products = Convert.ToInt32(myCommand.Parameters["@rows"].Value.ToString());
		sysConn.Close();
		// The whole DataSet is returned, with the page held in its Products table.
		return myDataSet;
	}

	/// <summary>
    /// 搜索产品
    /// </summary>
	public DataSet SearchProducts(string keyword,int catID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		string sqlString = "";
		// Escaped once and reused in both LIKE patterns in whichever branch runs.
		string safeKeyword = SqlEscape(keyword);
		if(catID != 0)
		{
			OleDbCommand cmdCategory = new OleDbCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + catID , myConnection );         
			string childIDs = cmdCategory.ExecuteScalar().ToString();
			// Uses the same filter as the paged search (Status >= 0, no IsForSale check), but
			// orders by IsCommend DESC before Sort DESC.
			sqlString = "SELECT * FROM Product WHERE Status >= 0 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + childIDs + ")) AND ([Name] Like '%" + safeKeyword + "%' or ProductNo Like '%" + safeKeyword + "%') ORDER BY IsCommend DESC,Sort DESC";
		}
		else
		{
			sqlString = "SELECT * FROM Product WHERE Status >= 0 AND ([Name] Like '%" + safeKeyword + "%' or ProductNo Like '%" + safeKeyword + "%') ORDER BY IsCommend DESC,Sort DESC";
		}
		OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqlString,myConnection);
		DataSet myDataSet = new DataSet();
		myAdapter.Fill(myDataSet,"Products");
		myConnection.Close();
		return myDataSet;
	}

	/// <summary>
	/// 获取所有产品
	/// </summary>
	/// <returns></returns>
	public DataSet GetProducts()
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Returns every product regardless of Status or IsForSale, ordered by ID.
		OleDbDataAdapter myAdapter = new OleDbDataAdapter("SELECT * FROM Product ORDER BY ProductID", myConnection );
		DataSet myDataSet = new DataSet();
		myConnection.Open();
		myAdapter.Fill(myDataSet,"Products");

		myConnection.Close();
		return myDataSet;
	}
	/// <summary>
	/// 获取所有产品的数量
	/// </summary>
	/// <returns></returns>
	public int GetProductsSum()
	{
		OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
		// Counts only visible, for-sale products, which is the same set that GetProducts(startID,
		// endID) pages through.
		string sqlString = "SELECT count(*) FROM Product where Status > -1 and IsForSale = 1";
		OleDbCommand myCommand = new OleDbCommand(sqlString, myConnection);
		myConnection.Open();
		int sum = int.Parse(myCommand.ExecuteScalar().ToString());
		myConnection.Close();
		return sum;

	}
	/// <summary>
	/// 获取所有产品
	/// </summary>
	/// <returns></returns>
	public DataTable GetProducts(int startID ,int endID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		string sqlString = "";
		// startID and endID are 1-based, inclusive positions in ProductID order, not product IDs.
		// Starting at position 1 needs no skip, so a plain TOP endID is used.
		if(startID == 1)
		 sqlString = "select top " + endID + " ProductID from Product where Status > -1 and IsForSale = 1 order by ProductID";
		else
		{
			int first = startID-1;
			int count = endID-startID+1;
			// Example: startID 11 and endID 20 give first = 10 and count = 10. The query skips the
			// first 10 visible IDs through NOT IN (SELECT TOP 10 ...) and takes the next 10, which
			// are positions 11 to 20.
			sqlString = "select top "+ count +" ProductID from Product where Status > -1 and IsForSale = 1 and ProductID not in (select top " + first +" ProductID from Product where Status > -1 and IsForSale = 1 order by ProductID) order by ProductID";
		}
		OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqlString, myConnection );
		DataSet myDataSet = new DataSet();
		myConnection.Open();
		myAdapter.Fill(myDataSet,"Products");

		myConnection.Close();
		// The table holds only the ProductID column.
		return myDataSet.Tables[0];
	}

	/// <summary>
	/// 获取产品数量
	/// </summary>
	/// <returns></returns>
	public int GetProductNum()
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Checks only Status > -1 and not IsForSale, so this count can be larger than
		// GetProductsSum.
		OleDbCommand myCommand = new OleDbCommand( "SELECT COUNT(ProductID) FROM Product WHERE Status > -1" , myConnection );
		myConnection.Open();
		int num = int.Parse(myCommand.ExecuteScalar().ToString());
		myConnection.Close();
		return num;
	}

	/// <summary>
	/// 获取某个产品的详细信息
	/// </summary>
	/// <param name="productID"></param>
	/// <returns></returns>
	public ProductDetails GetProductDetails(int productID)
	{
		// When no row matches, the method returns this empty object instead of throwing.
		ProductDetails productDetails = new ProductDetails();
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// The reader below reads columns by position, so this list and the GetXxx indexes must
		// change together. For example, [Name] is 1, CustomFieldValues is 26, Hits is 28, Min is
		// 29 and CustomChoice is 30.
		OleDbCommand myCommand = new OleDbCommand("SELECT " 
			+ "ProductID,"
			+ "[Name],"
			+ "ProductNo,"
			+ "Brand,"
			+ "ShortDesc,"
			+ "Unit,"
			+ "Weight," 
			+ "MarketPrice," 
			+ "MemberPrice," 
			+ "Score,"
			+ "ThumbnailImg,"
			+ "ProductImg,"
			+ "Description,"
			+ "Storage,"
			+ "MiniNum,"
			+ "IsForSale,"
			+ "IsCommend,"
			+ "IsHot,"
			+ "IsSpecialOffer,"
			+ "AddTime,"
			+ "Status,"
			+ "Sort,"
			+ "IsVirtual,"
			+ "CanReview,"
			+ "IsDiscount,"
			+ "RelatedProductIDs,"
			+ "CustomFieldValues,"
			+ "RelatedImgs,"
			+ "Hits,"
			+ "Min,"
			+ "CustomChoice " 
			+ "FROM Product WHERE\tProductID =" + productID , myConnection );
		myConnection.Open();
		OleDbDataReader myReader = myCommand.ExecuteReader();
		if( myReader.HasRows )
		{
			myReader.Read();
			productDetails.ProductID = productID;
			// GetString, GetDecimal, GetInt32 and GetDateTime throw on DBNull, so these columns
			// must hold values for the product to load.
			productDetails.Name = myReader.GetString(1);
			productDetails.ProductNo = myReader.GetString(2);
			productDetails.Brand = myReader.GetString(3);
			productDetails.ShortDesc = myReader.GetString(4);
			productDetails.Unit = myReader.GetString(5);
			productDetails.Weight = myReader.GetDecimal(6);
			productDetails.MarketPrice = myReader.GetDecimal(7);
			productDetails.MemberPrice = myReader.GetDecimal(8);
			productDetails.Score = myReader.GetInt32(9);
			productDetails.ThumbnailImg = myReader.GetString(10);
			productDetails.ProductImg = myReader.GetString(11); 
			productDetails.Description = myReader.GetString(12);
			productDetails.Storage = myReader.GetInt32(13);
			productDetails.MiniNum = myReader.GetInt32(14);
			// Flags are compared by their text form against "1". Any other value, including
			// DBNull, reads as false.
			productDetails.IsForSale = myReader.GetValue(15).ToString() == "1" ? true : false;
			productDetails.IsCommend = myReader.GetValue(16).ToString() == "1" ? true : false;
			productDetails.IsHot = myReader.GetValue(17).ToString() == "1" ? true : false;
			productDetails.IsSpecialOffer = myReader.GetValue(18).ToString() == "1" ? true : false;
			productDetails.AddTime = myReader.GetDateTime(19);
			productDetails.Status = myReader.GetInt32(20);
			productDetails.Sort = myReader.GetInt32(21);
			productDetails.IsVirtual = myReader.GetValue(22).ToString() == "1" ? true : false;
			productDetails.CanReview = myReader.GetValue(23).ToString() == "1" ? true : false;
			productDetails.IsDiscount = myReader.GetValue(24).ToString() == "1" ? true:false;
			// Defaults are set before the guarded reads below, so a failed read leaves empty
			// strings and 0 instead of nulls.
			productDetails.RelatedProductIDs = "";
			productDetails.RelatedImgs = "";
			productDetails.Hits = 0;
			productDetails.Min = myReader.GetInt32(29);
			try
			{
				// The reads run in order and share one try. GetValue().ToString() turns DBNull
				// into an empty string, so GetInt32 on a null Hits is the read that can fail, and
				// the related values read before it are kept.
				productDetails.RelatedProductIDs = myReader.GetValue(25).ToString();
				productDetails.RelatedImgs = myReader.GetValue(27).ToString();
				productDetails.Hits = myReader.GetInt32(28);
			}
			catch{}
			try
			{
				// A DBNull in either column makes GetString throw, and then both tables are set to
				// null, even if CustomFieldValues had already been parsed.
				productDetails.CustomFieldValues = GetProductFieldValues(myReader.GetString(26));
				productDetails.CustomChoice = GetProductCustomChoice(myReader.GetString(30));
			}
			catch
			{
				productDetails.CustomFieldValues = null;
				productDetails.CustomChoice = null;
			}
		}
		myConnection.Close();
		return productDetails;
	}
	/// <summary>
	/// 获取产品自定义选项
	/// </summary>
	/// <param name="strCustomChoice"></param>
	/// <returns></returns>
	private DataTable GetProductCustomChoice(string strCustomChoice)
	{
		DataTable table = new DataTable();
		ProductFieldDB productFieldDB = new ProductFieldDB();
		int k=0;
		// Entries are separated by | and the first piece is ignored; each remaining entry is
		// fieldID^value. Example: "|3^Red|5^XL" gives rows (3, name of field 3, Red, 0) and (5,
		// name of field 5, XL, 1).
		string[] strCusChoice = strCustomChoice.Split('|');
		// Text without any | yields a single piece, and the table is returned with no columns.
		if(strCusChoice.Length > 1)
		{
			table.Columns.Add(new DataColumn("FieldID",typeof(int) ));
			table.Columns.Add(new DataColumn("FieldName",typeof(string) ));
			table.Columns.Add(new DataColumn("FieldValue",typeof(string) ));
			table.Columns.Add(new DataColumn("CustomIndex",typeof(int)));
			//从1开始，过滤自定义字段中的第一个空值
			for(int i = 1; i < strCusChoice.Length; i++)
			{
				if(strCusChoice[i]!=null && strCusChoice[i] != "")
				{
					try
					{
						// An entry without ^, or one with a non-numeric ID, throws. The empty
						// catch skips it, so it never takes up a CustomIndex.
						int fieldid = int.Parse(strCusChoice[i].ToString().Split('^')[0]);
						string strFieldName = productFieldDB.GetProductFieldName(fieldid);
						string strFieldValue = strCusChoice[i].ToString().Split('^')[1];
						DataRow row = table.NewRow();
						row[0] = fieldid;
						row[1] = strFieldName;
						row[2] = strFieldValue;
						// k counts only rows that were actually added, so CustomIndex runs
						// contiguously from 0.
						row[3] = k;
						table.Rows.Add(row);
						k++;
					}
					catch{}
				}
			}
			return table;
		}
		else
			return table;
	}

	public string GetAlreadyCustomChoice(int pID)
	{
		string res = "";
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Returns the raw CustomChoice text. An unknown pID throws because ToString is called on a
		// null scalar.
		OleDbCommand myCommand = new OleDbCommand("SELECT CustomChoice FROM Product WHERE ProductID =" + pID , myConnection );
		myConnection.Open();
		res = myCommand.ExecuteScalar().ToString();
		myConnection.Close();
		return res;
	}
		


	/// <summary>
	/// 获取产品自定义字段及字段值
	/// </summary>
	private DataTable GetProductFieldValues(string strFieldValues)
	{
		DataTable table = new DataTable();
		ProductFieldDB productFieldDB = new ProductFieldDB();
		// The first piece is ignored, and after it IDs and values alternate. Example:
		// "|3|Red|5|XL" gives (3, name of field 3, Red) and (5, name of field 5, XL).
		string[] strFieldValue = strFieldValues.Split('|');
		// At least three pieces, meaning one ID/value pair, are needed; otherwise the table is
		// returned with no columns.
		if(strFieldValue.Length > 2)
		{
			table.Columns.Add(new DataColumn("FieldID",typeof(int) ));
			table.Columns.Add(new DataColumn("FieldName",typeof(string) ));
			table.Columns.Add(new DataColumn("FieldValue",typeof(string) ));
			// i steps over the ID positions only. If the last ID has no value after it,
			// strFieldValue[i+1] throws IndexOutOfRangeException and the catch drops that pair.
			for(int i = 1; i < strFieldValue.Length; i+=2)
			{
				try
				{
					// A non-numeric ID throws before any row is built, and that pair is skipped.
					int fieldid = int.Parse(strFieldValue[i].ToString());
					string strFieldName = productFieldDB.GetProductFieldName(int.Parse(strFieldValue[i].ToString()));
					DataRow row = table.NewRow();
					row[0] = fieldid;
					row[1] = strFieldName;
					row[2] = strFieldValue[i+1].ToString();
					table.Rows.Add(row);
				}
				catch{}
			}
			return table;
		}
		else
			return table;
	}

	/// <summary>
	/// 增加产品
	/// </summary>
	public int AddProduct(string name,string categoryIDs,string productNo,string brand,
		string customFieldValues,string shortDesc,string unit,decimal weight,
		decimal marketPrice,decimal memberPrice,int score,string thumbnailImg,
		string productImg,string description,int storage,int miniNum, bool isForSale,bool isCommend,bool isHot,
		bool isSpecialOffer,DateTime addTime,int status,bool isVirtual,bool canReview,bool isDiscount,
		string relatedProductIDs,string relatedImgs,int min,string customChoice)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		// The next ID is Max(ProductID)+1, read on the same connection just before the insert. On
		// an empty table, Max is NULL, the sum is NULL and its text is empty, which the next line
		// turns into 1.
		OleDbCommand cmdMax = new OleDbCommand("SELECT Max(ProductID) + 1 FROM Product", myConnection);
		string maxProductID = cmdMax.ExecuteScalar().ToString();
		int intid = int.Parse(maxProductID == "" ? "1" : maxProductID.ToString());
		int sort = intid;   //增加产品时同时指定的sort值等于ID
		// Values are spliced in as text. Strings have their quotes doubled, booleans become 1 or
		// 0, Hits starts at 0, and decimals and addTime use their current-culture ToString form.
		OleDbCommand myCommand = new OleDbCommand(
			"INSERT INTO Product ("
			+ "ProductID,"
			+ "[Name],"
			+ "ProductNo,"
			+ "Brand,"
			+ "CustomFieldValues,"
			+ "ShortDesc,"
			+ "Unit,"
			+ "Weight,"
			+ "MarketPrice,"
			+ "MemberPrice,"
			+ "Score,"
			+ "ThumbnailImg,"
			+ "ProductImg,"
			+ "Description,"
			+ "Storage,"
			+ "MiniNum,"
			+ "IsForSale,"
			+ "IsCommend,"
			+ "IsHot,"
			+ "IsSpecialOffer,"
			+ "AddTime,"
			+ "Status,"
			+ "Sort,"
			+ "IsVirtual,"
			+ "CanReview,"
			+ "IsDiscount,"
			+ "RelatedProductIDs,"
			+ "RelatedImgs,"
			+ "Hits,"
			+ "[Min],"
			+ "CustomChoice) "
			+ "VALUES (" 
			+ intid + ",'"
			+ name.Replace("'","''") + "','"
			+ productNo.Replace("'","''") + "','"
			+ brand.Replace("'","''") + "','"
			+ customFieldValues.Replace("'","''") + "','"
			+ shortDesc.Replace("'","''") + "','" 
			+ unit.Replace("'","''") + "'," 
			+ weight + "," 
			+ marketPrice + ","
			+ memberPrice + "," 
			+ score + ",'"
			+ thumbnailImg.Replace("'","''") + "','"
			+ productImg.Replace("'","''") + "','" 
			+ description.Replace("'","''") + "'," 
			+ storage + "," 
			+ miniNum + "," 
			+ (isForSale ? "1" : "0") + "," 
			+ (isCommend ? "1" : "0") + ","
			+ (isHot ? "1" : "0") + "," 
			+ (isSpecialOffer ? "1" : "0") + ",'" 
			+ addTime + "'," 
			+ status + ","
			+ sort +","
			+ (isVirtual ? "1" : "0") + ","
			+ (canReview ? "1" : "0") + "," 
			+ (isDiscount ? "1" : "0") + ",'"
			+ SqlEscape(relatedProductIDs) + "','"
			+ SqlEscape(relatedImgs) + "',0,"
			+ min + ",'"
			+ SqlEscape(customChoice) + "')"
			, myConnection );

		// The insert and the category links share one try, so -1 is returned on any failure here,
		// including failures after the product row has already been inserted.
		try
		{
			myCommand.ExecuteNonQuery();
			//将此产品增加入所选分类
			string[] arr = categoryIDs.Split(',');
			CatProductDB catProductDB = new CatProductDB();
			for(int i=0; i<arr.Length; i++)
			{
				// Each trimmed piece of categoryIDs must parse as an integer. The product is
				// linked through CatProductDB.AddCatProduct with the new ID, the value 1 and the
				// current time.
				catProductDB.AddCatProduct(int.Parse(arr[i].Trim()),intid,1,DateTime.Now);
			}
		}
		catch
		{
			intid = -1;
		}
		finally
		{
			myConnection.Close();
		}
		// Returns the new product ID, or -1.
		return intid;
	}

	/// <summary>
	/// Inserts with a product ID chosen by the caller instead of Max+1, sets Sort to that same ID,
	/// writes no CustomChoice, and links exactly one category.
	/// </summary>
	public int AddTestProduct(int productID,string name,string categoryIDs,string productNo,string brand,
		string customFieldValues,string shortDesc,string unit,decimal weight,
		decimal marketPrice,decimal memberPrice,int score,string thumbnailImg,
		string productImg,string description,int storage,int miniNum, bool isForSale,bool isCommend,bool isHot,
		bool isSpecialOffer,DateTime addTime,int status,bool isVirtual,bool canReview,bool isDiscount,
		string relatedProductIDs,string relatedImgs,int min)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		int sort = productID;   
		OleDbCommand myCommand = new OleDbCommand(
			"INSERT INTO Product ("
			+ "ProductID,"
			+ "[Name],"
			+ "ProductNo,"
			+ "Brand,"
			+ "CustomFieldValues,"
			+ "ShortDesc,"
			+ "Unit,"
			+ "Weight,"
			+ "MarketPrice,"
			+ "MemberPrice,"
			+ "Score,"
			+ "ThumbnailImg,"
			+ "ProductImg,"
			+ "Description,"
			+ "Storage,"
			+ "MiniNum,"
			+ "IsForSale,"
			+ "IsCommend,"
			+ "IsHot,"
			+ "IsSpecialOffer,"
			+ "AddTime,"
			+ "Status,"
			+ "Sort,"
			+ "IsVirtual,"
			+ "CanReview,"
			+ "IsDiscount,"
			+ "RelatedProductIDs,"
			+ "RelatedImgs,"
			+ "Hits,"
			+ "[Min]) "
			+ "VALUES (" 
			+ productID + ",'"
			+ name.Replace("'","''") + "','"
			+ productNo.Replace("'","''") + "','"
			+ brand.Replace("'","''") + "','"
			+ customFieldValues.Replace("'","''") + "','"
			+ shortDesc.Replace("'","''") + "','" 
			+ unit.Replace("'","''") + "'," 
			+ weight + "," 
			+ marketPrice + ","
			+ memberPrice + "," 
			+ score + ",'"
			+ thumbnailImg.Replace("'","''") + "','"
			+ productImg.Replace("'","''") + "','" 
			+ description.Replace("'","''") + "'," 
			+ storage + "," 
			+ miniNum + "," 
			+ (isForSale ? "1" : "0") + "," 
			+ (isCommend ? "1" : "0") + ","
			+ (isHot ? "1" : "0") + "," 
			+ (isSpecialOffer ? "1" : "0") + ",'" 
			+ addTime + "'," 
			+ status + ","
			+ sort +","
			+ (isVirtual ? "1" : "0") + ","
			+ (canReview ? "1" : "0") + "," 
			+ (isDiscount ? "1" : "0") + ",'"
			+ SqlEscape(relatedProductIDs) + "','"
			+ SqlEscape(relatedImgs) + "',0,"
			+ min + ")"
			, myConnection );

		try
		{
			myCommand.ExecuteNonQuery();
			//将此产品增加入所选分类
			CatProductDB catProductDB = new CatProductDB();
			// categoryIDs must be a single integer here; a comma list fails to parse and makes the
			// method return -1.
			catProductDB.AddCatProduct(int.Parse(categoryIDs),productID,1,DateTime.Now);
		}
		catch
		{
			productID = -1;
		}
		finally
		{
			myConnection.Close();
		}
		return productID;
	}

	/// <summary>
	/// 编辑产品
	/// </summary>
	public int UpdateProduct(int productID,string categories,string name,string productNo,string brand,
		string customFieldValues,string shortDesc,string unit,decimal weight,
		decimal marketPrice,decimal memberPrice,int score,string thumbnailImg,
		string productImg,string description,int storage,int miniNum,
		bool isForSale,bool isCommend,bool isHot,bool isSpecialOffer,DateTime addTime,int status,bool isVirtual,bool canReview,bool isDiscount,
		string relatedProductIDs,string relatedImgs,int min,string customChoice)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );

		// Every listed column is overwritten except Storage, which is increased by storage:
		// passing 5 adds 5 and passing 0 leaves stock unchanged. ProductID, Sort and Hits are not
		// changed.
		OleDbCommand myCommand = new OleDbCommand(
			"UPDATE Product SET"
			+ "\t[Name] = '" + name.Replace("'","''") + "',"
			+ "ProductNo = '" + productNo.Replace("'","''") + "',"
			+ "Brand = '" + brand.Replace("'","''") + "',"
			+ "CustomFieldValues = '" + customFieldValues.Replace("'","''") + "',"
			+ "ShortDesc = '" + shortDesc.Replace("'","''") + "'," 
			+ "Unit = '" + unit.Replace("'","''") + "'," 
			+ "Weight = " + weight + ","
			+ "MarketPrice = " + marketPrice + "," 
			+ "MemberPrice = " + memberPrice + "," 
			+ "Score = "+ score + ","
			+ "ThumbnailImg = '" + thumbnailImg.Replace("'","''") + "'," 
			+ "ProductImg = '" + productImg.Replace("'","''") + "'," 
			+ "Description = '" + description.Replace("'","''") + "'," 
			+ "Storage = Storage + " + storage + "," 
			+ "MiniNum = " + miniNum + ","
			+ "IsForSale = " + (isForSale ? "1" : "0") + "," 
			+ "IsCommend = " + (isCommend ? "1" : "0") + "," 
			+ "IsHot = " + (isHot ? "1" : "0") + ","
			+ "IsSpecialOffer = " + (isSpecialOffer ? "1" : "0")  + ","
			+ "AddTime = '" + addTime + "'," 
			+ "Status = " + status + "," 
			+ "IsVirtual = " + (isVirtual ? "1" : "0") + ","
			+ "CanReview = " + (canReview ? "1" : "0") + "," 
			+ "IsDiscount = " + (isDiscount ? "1" : "0") + ","
			+ "RelatedProductIDs = '" + SqlEscape(relatedProductIDs) + "'," 
			+ "RelatedImgs = '" + SqlEscape(relatedImgs) + "'," 
			+ "[Min]=" + min + ","
			+ "CustomChoice='" + SqlEscape(customChoice) + "'"
			+ " WHERE ProductID = " + productID
			, myConnection );

		int result = 0;
		try
		{
			myConnection.Open();

			// result is the number of rows the UPDATE affected, so it is 0 for an unknown
			// productID.
			result = myCommand.ExecuteNonQuery();
		
			//先清除该产品的分类，然后添加新的分类
			string[] arr = categories.Split(',');
			CatProductDB catProductDB = new CatProductDB();
			// The category links are replaced: all existing links are deleted, then each ID in
			// categories is added again. An ID that fails to parse stops the loop, keeping only
			// the links added before it, and the method returns -1.
			catProductDB.DeleteCatProduct(productID);
			for(int i=0; i<arr.Length; i++)
			{
				catProductDB.AddCatProduct(int.Parse(arr[i].Trim()),productID,1,DateTime.Now);
			}
		}
		catch
		{
			result = -1;
		}
		finally
		{
			myConnection.Close();
		}
		// The cached entry "Product"+productID is removed even when the update failed. This needs
		// HttpContext.Current, which exists only during a web request.
		System.Web.HttpContext.Current.Cache.Remove("Product" + productID);
		return result;
	}

	/// <summary>
	/// 删除产品
	/// </summary>
	public int DeleteProduct(int productID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Only the Product row is deleted; CatProduct links and custom fields are not touched
		// here.
		OleDbCommand myCommand = new OleDbCommand( "DELETE FROM Product WHERE ProductID = " + productID , myConnection );

		int result = 0 ;
		try
		{
			myConnection.Open();
			result = myCommand.ExecuteNonQuery();
		}
		catch
		{
			result = -1;
		}
		finally
		{
			myConnection.Close();
		}
		// Returns the number of rows deleted, so 0 when no product matched, or -1 on an error.
		return result;
	}
    /// <summary>
    /// 高级搜索
    /// </summary>
    public DataSet GetProducts(string keyword,string highprice,string lowprice,
        string categoryID,string productType,string strFieldValues,int CurPage,int PageSize,out int Products)
    {
        System.Data.SqlClient.SqlConnection sysConn = new System.Data.SqlClient.SqlConnection( ConnectionString.GetSQLConnectionString() );
        sysConn.Open();
        string categoryIDs = "";
        string SqlTotal = "";
        string SqlSort = " ";
        string safeKeyword = SqlEscape(keyword);

        // strFieldValues is appended exactly as given after the base conditions, so it has to be
        // SQL condition text that begins with and, or be empty.
        SqlTotal = "([Name] Like '%" + safeKeyword + "%' or ProductNo Like '%" + safeKeyword + "%') and Status > -1 and IsForSale = 1 " + strFieldValues;
        // categoryID is text. "0" means all categories; anything else goes through int.Parse,
        // which throws on non-numeric input.
        if(categoryID != "0")
        {
            System.Data.SqlClient.SqlCommand cmdCategory = new System.Data.SqlClient.SqlCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + int.Parse(categoryID) , sysConn );
            categoryIDs = cmdCategory.ExecuteScalar().ToString();
            SqlTotal = SqlTotal + " and ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + categoryIDs + "))";
        }
        // Both price bounds are inclusive and apply to MemberPrice. An empty string skips a bound,
        // and decimal.Parse throws on non-numeric text.
        if(highprice != "")
            SqlTotal = SqlTotal + " and MemberPrice <= " + decimal.Parse(highprice);
        if(lowprice != "")
            SqlTotal = SqlTotal + " and MemberPrice >= " + decimal.Parse(lowprice);
	
        // Type matching ignores case here. The ordering goes into SqlSort for @sort while the
        // filter stays in SqlTotal for @total. Unknown types leave SqlSort as a single space.
        switch(productType.Trim().ToLower())
        {
            case "commend":
                SqlTotal = SqlTotal + " and IsCommend = 1 ";
			    SqlSort = SqlSort + "  Order By Sort desc ";
                break;
            case "hot":
                SqlTotal = SqlTotal + " and IsHot = 1 ";
			    SqlSort = SqlSort + "  Order By Sort desc ";
                break;
            case "specialoffer":
                SqlTotal = SqlTotal + " and IsSpecialOffer = 1 ";
			    SqlSort = SqlSort + "  Order By Sort desc ";
                break;
            case "new":                
			    SqlSort = SqlSort + "  Order By ProductID desc ";
                break;
            case "hits":            
			    SqlSort = SqlSort + "  Order By Hits desc ";		
                break;
        }
		
        SqlCommand myCommand = new SqlCommand("listpagetext", sysConn);
		myCommand.CommandType = CommandType.StoredProcedure;

		myCommand.Parameters.Add(new SqlParameter("@pagerows",SqlDbType.Int));
		myCommand.Parameters["@pagerows"].Value = PageSize;
		myCommand.Parameters.Add(new SqlParameter("@pageindex",SqlDbType.Int));
		myCommand.Parameters["@pageindex"].Value = CurPage;
		myCommand.Parameters.Add(new SqlParameter("@tab",SqlDbType.NVarChar,500));
		myCommand.Parameters["@tab"].Value = "Product";
		myCommand.Parameters.Add(new SqlParameter("@keyid",SqlDbType.NVarChar,50));
		myCommand.Parameters["@keyid"].Value = "ProductID";
		myCommand.Parameters.Add(new SqlParameter("@total",SqlDbType.NVarChar,3000));
		myCommand.Parameters["@total"].Value = SqlTotal;
		myCommand.Parameters.Add(new SqlParameter("@sort",SqlDbType.NVarChar,50));
		myCommand.Parameters["@sort"].Value = SqlSort;
		myCommand.Parameters.Add(new SqlParameter("@kid",SqlDbType.NVarChar,200));
		myCommand.Parameters["@kid"].Value = "*";
		myCommand.Parameters.Add(new SqlParameter("@tt",SqlDbType.NVarChar,50));
		myCommand.Parameters["@tt"].Value = "*";
		myCommand.Parameters.Add(new SqlParameter("@rows",SqlDbType.Int));
		myCommand.Parameters["@rows"].Direction = ParameterDirection.Output;

		myCommand.ExecuteNonQuery();

		SqlDataAdapter myAdapter = new SqlDataAdapter();
		myAdapter.SelectCommand = myCommand;
		DataSet myDataSet = new DataSet();
		myAdapter.Fill(myDataSet,"Products");
	
		// The total number of matches, for working out page counts, comes back through Products.
		Products = Convert.ToInt32(myCommand.Parameters["@rows"].Value.ToString());
		sysConn.Close();
		return myDataSet;
    }

    /// <summary>
    /// 高级搜索
    /// </summary>
    public DataSet GetProducts(string keyword,string highprice,string lowprice,
        string categoryID,string productType,string strFieldValues)
    {
        OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
        myConnection.Open();
        string strSort = "";
        string categoryIDs = "";
        string safeKeyword = SqlEscape(keyword);

        // This non-paged overload filters the same way but builds one complete SELECT, so the
        // ORDER BY is appended inside the switch below.
        string sqlString = "SELECT * FROM Product where ([Name] Like '%" + safeKeyword + "%' or ProductNo Like '%" + safeKeyword + "%') and Status > -1 and IsForSale = 1 " + strFieldValues;
        if(categoryID != "0")
        {
            OleDbCommand cmdCategory = new OleDbCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + int.Parse(categoryID) , myConnection );         
            categoryIDs = cmdCategory.ExecuteScalar().ToString();           
            sqlString = sqlString + " and ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + categoryIDs + "))";
        }
        if(highprice != "")
            sqlString = sqlString + " and MemberPrice <= " + decimal.Parse(highprice);
        if(lowprice != "")
            sqlString = sqlString + " and MemberPrice >= " + decimal.Parse(lowprice);
	
        // The flag types add their condition and ORDER BY together, while New and Hits only set
        // strSort, so no query ever gets two ORDER BY clauses.
        switch(productType.Trim().ToLower())
        {
            case "commend":
                sqlString = sqlString + " and IsCommend = 1 Order By Sort desc";
                break;
            case "hot":
                sqlString = sqlString + " and IsHot = 1 Order By Sort desc";
                break;
            case "specialoffer":
                sqlString = sqlString + " and IsSpecialOffer = 1 Order By Sort desc";
                break;
            case "new":                
                strSort = " Order By ProductID DESC";
                break;
            case "hits":
                strSort = " Order By Hits DESC";                    
                break;
        }
        sqlString = sqlString + strSort;

        OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqlString,myConnection);
        DataSet myDataSet = new DataSet();
        myAdapter.Fill(myDataSet,"Products");
        myConnection.Close();
        // The caller receives every match in the Products table, with no paging.
        return myDataSet;
    }

	/// <summary>
	/// 获取某个产品的排序
	/// </summary>
	public int GetSort(string keyword,int catID,string sort)
	{
		// Returns the lowest Sort (or the highest, when sort is DESC) among visible, for-sale
		// products whose Name contains keyword, optionally within catID's ChildIDs.
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		string sqlString = "";
		if(catID != 0)
		{
			OleDbCommand cmdCategory = new OleDbCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + catID , myConnection );         
			string childIDs = cmdCategory.ExecuteScalar().ToString();
			sqlString = "SELECT TOP 1 Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + childIDs + ")) AND [Name] Like '%" + SqlEscape(keyword) + "%'";
		}
		else
		{
			sqlString = "SELECT TOP 1 Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND [Name] Like '%" + SqlEscape(keyword) + "%'";
		}
		// Any value other than DESC, ignoring case and surrounding spaces, sorts ascending; this
		// includes null.
		sqlString = sqlString + " ORDER BY Sort " + ((sort != null && sort.Trim().ToUpper() == "DESC") ? "DESC" : "ASC");

		OleDbCommand myCommand = new OleDbCommand( sqlString, myConnection );
		int sortReturn = 0;
		try
		{
			Object sortObj = myCommand.ExecuteScalar();
			// With no match, sortObj is null and ToString throws. The catch turns that, like a
			// DBNull or a parse failure, into a result of 0.
			sortReturn = int.Parse(sortObj.ToString());
		}
		catch
		{
			sortReturn = 0;
		}
		finally
		{
			myConnection.Close();
		}
		return sortReturn;
	}

	/// <summary>
	/// 改变排序
	/// </summary>
	public void ChangeSort(int productID,string type,string keyword,int catID)
	{
		int lngBrotherID = 0;
		int lngBrotherSort = 0;
		int lngCurrentSort = 0;
		
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		// If the product does not exist the loop never runs, and lngCurrentSort stays 0.
		OleDbCommand cmdCurrent = new OleDbCommand(  "SELECT Sort FROM Product WHERE ProductID=" + productID , myConnection );         
		OleDbDataReader currentReader = cmdCurrent.ExecuteReader();
		while(currentReader.Read())
			lngCurrentSort = currentReader.GetInt32(0);
		currentReader.Close();

		string sqlString = "";
		if(catID != 0)
		{
			OleDbCommand cmdCategory = new OleDbCommand(  "SELECT ChildIDs FROM Category WHERE CategoryID = " + catID , myConnection );         
			string childIDs = cmdCategory.ExecuteScalar().ToString();
			sqlString = "SELECT TOP 2 ProductID,Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + childIDs + ")) AND [Name] Like '%" + SqlEscape(keyword) + "%'";
		}
		else
		{
			sqlString = "SELECT TOP 2 ProductID,Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND [Name] Like '%" + SqlEscape(keyword) + "%'";
		}
		OleDbCommand cmdBrother = new OleDbCommand();

		// U searches for rows with Sort at or above the current product's, in ascending order; D
		// searches at or below, in descending order. Any other type leaves cmdBrother with no
		// connection or text, and ExecuteReader throws.
		switch(type)
		{
			case "U":
				cmdBrother.Connection = myConnection;
				cmdBrother.CommandText = sqlString + " and Sort >= " + lngCurrentSort + " ORDER BY Sort";
				break;
			case "D":
				cmdBrother.Connection = myConnection;
				cmdBrother.CommandText = sqlString + " and Sort <= " + lngCurrentSort + " ORDER BY Sort DESC";
				break;
		}

		OleDbDataReader readerBrother = cmdBrother.ExecuteReader();
		// The first row is the closest Sort in the chosen direction, normally the product itself,
		// and is skipped; the second row, if there is one, is the neighbour. Example: with sorts
		// 10, 20 and 30, current 20 and U, the rows are 20 then 30, so the neighbour is the
		// product at 30.
		readerBrother.Read();
		if(readerBrother.Read())
		{
			lngBrotherID = readerBrother.GetInt32(0);
			lngBrotherSort = readerBrother.GetInt32(1);
		}
		readerBrother.Close();
		
		//如果lngBrotherID不为空，将兄弟排序调整为当前产品排序
		if(lngBrotherID != 0)
		{
			// The two Sort values are swapped, each through UpdateSort on its own connection. In
			// the example above, the product ends at 30 and the neighbour at 20.
			UpdateSort(productID,lngBrotherSort);
			UpdateSort(lngBrotherID,lngCurrentSort);
		}

		myConnection.Close();
	}

	/// <summary>
	/// 更新产品排序
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="sort"></param>
	public void UpdateSort(int productID,int sort)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Sets Sort to an absolute value, unlike the relative updates to Storage and Hits.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET Sort = " + sort +" WHERE ProductID=" + productID, myConnection );

		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();

	}
	
    public void UpdatePrice(int productID,decimal marketPrice,decimal memberPrice)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString()  );

		// Both prices are written as absolute values in their current-culture text form.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET MarketPrice = " + marketPrice + ",MemberPrice = " + memberPrice +" WHERE ProductID=" + productID, myConnection );

		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();

	}

    public void UpdateStorage(int productID,int number)
    {
        OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// number is a change in stock, so a negative value reduces it; no lower bound is checked
		// here.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET Storage = Storage + " + number +" WHERE ProductID=" + productID, myConnection );

		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
    }
	/// <summary>
    /// 获取关联商品
    /// </summary>
    /// <returns></returns>
    public DataSet GetRelatedProducts(string relatedProductIDs)
    {
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// The ID list goes through SqlIdList. There is no status or sale filter, so hidden
		// products are returned as well.
		OleDbDataAdapter myAdapter = new OleDbDataAdapter("SELECT * FROM Product where ProductID in (" + SqlIdList(relatedProductIDs) + ")", myConnection );
		DataSet myDataSet = new DataSet();
		myConnection.Open();
		myAdapter.Fill(myDataSet,"Products");
		myConnection.Close();
		return myDataSet;
    }
    /// <summary>
    /// 更新关联商品图片
    /// </summary>
    /// <param name="productID"></param>
    /// <param name="imgs"></param>
    public void UpdateRelatedImgs(int productID,string imgs)
    {
       OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
        // Replaces the whole RelatedImgs text; the value is escaped for the quoted literal.
        OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET RelatedImgs = '" + SqlEscape(imgs) + "' WHERE ProductID=" + productID, myConnection);
        myConnection.Open();
        myCommand.ExecuteNonQuery();
        myConnection.Close();
    }

	/// <summary>
	/// 更新产品点击数
	/// </summary>
	/// <param name="productID"></param>
	/// <param name="hits"></param>
	/// <returns></returns>
	public int UpdateProductHits(int productID,int hits)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// hits is added to the running count. Returns the number of rows affected, so 0 for an
		// unknown ID, or -1 on an error.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE Product SET\tHits = Hits + " + hits + " WHERE ProductID = " + productID , myConnection );
		
		int result = 0 ;
		try
		{
			myConnection.Open();
			result = myCommand.ExecuteNonQuery();
		}
		catch
		{
			result = -1;
		}
		finally
		{
			myConnection.Close();
		}
		return result;
	}
    /// <summary>
    /// 根据产品id获取产品信息
    /// </summary>
    public DataSet GetProductByProductIDs(string productsIDs)
    {
        DataSet ds = new DataSet();
        string sql = "SELECT * From Product Where Status >= 0 and IsForSale = 1 and (";
        // Each comma piece is trimmed and must parse as an integer; an empty piece, such as one
        // after a trailing comma, makes int.Parse throw.
        for (int i = 0; i < productsIDs.Split(',').Length; i++)
        {
            sql = sql + " ProductID = " + int.Parse(productsIDs.Split(',')[i].Trim()) + " or";
        }
        // Removes the trailing "or" left by the loop. Example: "4, 9" becomes ( ProductID = 4 or
        // ProductID = 9 ).
        sql = sql.Remove(sql.Length - 2, 2);
        sql = sql + ")";
        OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
        OleDbDataAdapter myAdapter = new OleDbDataAdapter(sql, myConnection);
        myConnection.Open();
        // Fill without a table name stores the rows in a table called Table.
        myAdapter.Fill(ds);
        myConnection.Close();
        return ds;
    }

	/// <summary>
	/// 判断产品自定义字段是否多选
	/// </summary>
	/// <returns></returns>
	public bool IsFieldMultiple(int fieldID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		OleDbCommand myCommand = new OleDbCommand( "SELECT Multiple FROM ProductCustomField WHERE ProductCustomFieldID = " + fieldID , myConnection );
		myConnection.Open();
		string fields = myCommand.ExecuteScalar().ToString();
		myConnection.Close();
		// The Multiple column is compared by its text against "1". An unknown fieldID throws
		// because ToString is called on a null scalar.
		return fields == "1" ? true : false;
	}

	/// <summary>
	/// 获得产品自定义字段项目(依项目IDs)
	/// </summary>
	/// <param name="items"></param>
	public OleDbDataReader GetProductFieldItems(string items)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// The item IDs go through SqlIdList. The caller must close the returned reader to release
		// the connection.
		OleDbCommand myCommand = new OleDbCommand( "SELECT * FROM CustomFieldItem WHERE CustomFieldItemID IN (" + SqlIdList(items) + ") ORDER BY CustomFieldItemID" , myConnection );
		myConnection.Open();
		return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
	}

	/// <summary>
	/// 获得产品自定义字段
	/// </summary>
	/// <param name="productID"></param>
	/// <returns></returns>
	public OleDbDataReader GetProductCustomFields(string productID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// ProductID is a text column in ProductCustomField, so the same lookup finds fields stored
		// under a real product ID or under a temporary ID.
		OleDbCommand myCommand = new OleDbCommand( "SELECT * FROM ProductCustomField WHERE ProductID = '" + SqlEscape(productID) + "' ORDER BY ProductCustomFieldID" , myConnection );
		myConnection.Open();
		return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
	}

	/// <summary>
	/// 获得数据库中已经存在的自定义字段项
	/// </summary>
	/// <returns></returns>
	public DataTable GetExistFieldItems()
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Returns the distinct name and price pairs used across all products.
		OleDbDataAdapter myAdapter = new OleDbDataAdapter("select DISTINCT ItemName,Price FROM CustomFieldItem", myConnection );
		DataSet myDataSet = new DataSet();
		myConnection.Open();
		myAdapter.Fill(myDataSet,"ExistFieldItems");
		myConnection.Close();
		return myDataSet.Tables[0];
	}

	/// <summary>
	/// 获得产品自定义字段项目
	/// </summary>
	/// <param name="fieldID"></param>
	public DataTable GetFieldItems(int fieldID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		OleDbDataAdapter myAdapter = new OleDbDataAdapter("SELECT * FROM CustomFieldItem WHERE FieldID = " + fieldID + " ORDER BY CustomFieldItemID", myConnection );
		DataSet myDataSet = new DataSet();
		myConnection.Open();
		myAdapter.Fill(myDataSet,"FieldItems");
		myConnection.Close();
		return myDataSet.Tables[0];
	}

	/// <summary>
	/// 更新商品附属表信息
	/// </summary>
	/// <param name="productID"></param>
	public void AddProductFields(int productID)
	{
		ShoppingCartDB shopingCartDB = new ShoppingCartDB();
		// Fields created before a product exists are stored under a temporary ProductID. Here that
		// temporary key is the value GetShoppingCartId returns now.
		string tempID = shopingCartDB.GetShoppingCartId();

		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Both tables are re-pointed from the temporary key to the real ID, which is written as a
		// quoted string because ProductID is text in these tables.
		OleDbCommand myCommandFromProductCustomField = new OleDbCommand( "UPDATE ProductCustomField SET\tProductID = '" + productID + "' WHERE ProductID = '" + SqlEscape(tempID) + "'" , myConnection );
		OleDbCommand myCommandFromCustomFieldItem = new OleDbCommand( "UPDATE CustomFieldItem SET\tProductID = '" + productID + "' WHERE ProductID = '" + SqlEscape(tempID) + "'" , myConnection );
		myConnection.Open();
		myCommandFromProductCustomField.ExecuteNonQuery();
		myCommandFromCustomFieldItem.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 增加产品自定义字段
	/// </summary>
	public int AddProductCustomField(string productID,string fieldName,bool multiple,bool countable,int itemNum ,int shopProductID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		// Works out the next field ID as Max+1, with 1 for an empty table, just as AddProduct
		// does.
		OleDbCommand cmdMax = new OleDbCommand( "SELECT Max(ProductCustomFieldID) + 1 FROM ProductCustomField" , myConnection );
		string maxKeyID = cmdMax.ExecuteScalar().ToString();
		int inID = int.Parse(maxKeyID == "" ? "1" : maxKeyID.ToString());
		OleDbCommand myCommand = new OleDbCommand("INSERT INTO ProductCustomField (ProductCustomFieldID,ProductID,FieldName,Multiple,Countable,ItemNum) VALUES (" + inID + ",'" + productID.Replace("'","''") + "','" + fieldName.Replace("'","''") + "'," + (multiple ? "1" : "0") + "," + (countable ? "1" : "0") + "," + itemNum + ")", myConnection );

		try
		{
			myCommand.ExecuteNonQuery();
		}
		catch
		{
			inID = -1;
		}
		finally
		{
			myConnection.Close();
		}
		// Returns the new field ID, or -1 when the insert failed.
		return inID;
	}

	/// <summary>
	/// 增加产品自定义字段[模板标签方式]
	/// </summary>
	public int AddProductCustomField(string productID, string fieldName, bool multiple, bool countable, int itemNum, int shopProductID, string itemName, decimal price, bool selected)
	{
		OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
		myConnection.Open();
		OleDbCommand cmdMax = new OleDbCommand("SELECT Max(ProductCustomFieldID) + 1 FROM ProductCustomField", myConnection);
		string maxKeyID = cmdMax.ExecuteScalar().ToString();
		int inID = int.Parse(maxKeyID == "" ? "1" : maxKeyID.ToString());
		OleDbCommand myCommand = new OleDbCommand("INSERT INTO ProductCustomField (ProductCustomFieldID,ProductID,FieldName,Multiple,Countable,ItemNum) VALUES (" + inID + ",'" + productID.Replace("'", "''") + "','" + fieldName.Replace("'", "''") + "'," + (multiple ? "1" : "0") + "," + (countable ? "1" : "0") + "," + itemNum + ")", myConnection);

		try
		{
			myCommand.ExecuteNonQuery();
			// The field row is inserted and then its first item is added. The ID returned by
			// AddCustomFieldItem is not used; this method returns the field ID.
			AddCustomFieldItem(shopProductID, productID, inID, itemName, price, selected);
		}
		catch
		{
			inID = -1;
		}
		finally
		{
			myConnection.Close();
		}
		return inID;
	}

	/// <summary>
	/// 增加自定义字段项目 -- 增加字段时自动增加一个
	/// </summary>
	/// <param name="fieldID"></param>
	/// <param name="itemName"></param>
	public int AddCustomFieldItem(int shopProductID,string productID,int fieldID,string itemName,decimal price,bool selected)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		OleDbCommand cmdMax = new OleDbCommand( "SELECT Max(CustomFieldItemID) + 1 FROM CustomFieldItem" , myConnection );
		string maxItemID = cmdMax.ExecuteScalar().ToString();
		// An empty Max result, from an empty table, becomes 1; otherwise the next item ID is
		// Max+1.
		int inID = int.Parse(maxItemID == ""  ? "1" : maxItemID.ToString());
		OleDbCommand myCommand = new OleDbCommand("INSERT INTO CustomFieldItem (CustomFieldItemID,ShopProductID,ProductID,FieldID,ItemName,Price,Selected) VALUES (" + inID + "," + shopProductID + ",'" + productID.Replace("'","''") + "'," + fieldID + ",'" + itemName.Replace("'","''") + "'," + price + "," + (selected ? "1" : "0") + ")", myConnection );

		try
		{
			myCommand.ExecuteNonQuery();
			// After the insert, UpdateFieldNum recounts the items so that
			// ProductCustomField.ItemNum matches the actual number of items.
			UpdateFieldNum(fieldID);
		}
		catch
		{
			inID = -1;
		}
		finally
		{
			myConnection.Close();
		}
		return inID;
	}

	/// <summary>
	/// 自增加自定义字段时修改
	/// </summary>
	/// <param name="fieldID"></param>
	private void UpdateFieldNum(int fieldID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		myConnection.Open();
		OleDbCommand cmdNum = new OleDbCommand( "SELECT COUNT(CustomFieldItemID) FROM CustomFieldItem WHERE FieldID = " + fieldID , myConnection );
		// The count is recomputed instead of incremented, so ItemNum ends up equal to the current
		// row count whatever it held before.
		int num = int.Parse(cmdNum.ExecuteScalar().ToString());
		OleDbCommand myCommand = new OleDbCommand( "UPDATE ProductCustomField SET ItemNum = " + num + " WHERE ProductCustomFieldID = " + fieldID , myConnection );
		myCommand.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 修改自定义字段项目
	/// </summary>
	/// <param name="fieldID"></param>
	/// <param name="itemName"></param>
	public int UpdateCustomFieldItem(int customFieldItemID,int shopProductID,string productID,int fieldID,string itemName,decimal price,bool selected)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Overwrites every column of the item. Moving the item to a different FieldID here does
		// not recount ItemNum for either field.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE CustomFieldItem SET\tShopProductID = " + shopProductID + ",ProductID = '" + productID.Replace("'","''") +"',FieldID = " + fieldID + ",ItemName = '" + itemName.Replace("'","''") + "',Price = " + price + ",Selected = " + (selected ? "1" : "0") + " WHERE CustomFieldItemID = " + customFieldItemID , myConnection );

		int result = 0;
		try
		{
			myConnection.Open();
			result = myCommand.ExecuteNonQuery();
		}
		catch
		{
			result = -1;
		}
		finally
		{
			myConnection.Close();
		}
		return result;
	}

	/// <summary>
	/// 删除自定义字段项目
	/// </summary>
	public int DeleteCustomFieldItem(int customFieldItemID)
	{
		// Cart lines that chose this item are removed before the item itself is deleted.
		RemoveCartProductAndFieldItems(customFieldItemID);
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		OleDbCommand myCommand = new OleDbCommand("DELETE FROM CustomFieldItem WHERE CustomFieldItemID = " + customFieldItemID, myConnection );

		int result = 0 ;
		try
		{
			myConnection.Open();
			result = myCommand.ExecuteNonQuery();
		}
		catch
		{
			result = -1;
		}
		finally
		{
			myConnection.Close();
		}
		return result;
	}

	/// <summary>
	/// 修改产品自定义字段
	/// </summary>
	/// <param name="productCustomFieldID"></param>
	/// <param name="fieldName"></param>
	public int UpdateProductCustomField(int productCustomFieldID,string fieldName,bool multiple,bool countable)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		// Updates only the name and the two flags; ProductID and ItemNum are left unchanged.
		OleDbCommand myCommand = new OleDbCommand( "UPDATE ProductCustomField SET FieldName = '" + fieldName.Replace("'","''") + "',Multiple = " + (multiple ? "1" : "0") + ",Countable = " + (countable ? "1" : "0") + " WHERE ProductCustomFieldID = " + productCustomFieldID , myConnection );

		int result = 0;
		try
		{
			myConnection.Open();
			result = myCommand.ExecuteNonQuery();
		}
		catch
		{
			result = -1;
		}
		finally
		{
			myConnection.Close();
		}
		return result;
	}

	/// <summary>
	/// 清除临时ID的自定义字段
	/// </summary>
	public void ClearTempCustomField(string tempID)
	{
		// Reads the fields stored under the temporary ID and deletes each one by the first column
		// of its row. Each delete uses its own connection while this reader keeps another one
		// open.
		OleDbDataReader myReader=GetProductCustomFields(tempID);
	
		while(myReader.Read())
			DeleteProductCustomField(myReader.GetInt32(0));

		myReader.Close();
	}

	/// <summary>
	/// 删除产品自定义字段
	/// </summary>
	public void DeleteProductCustomField(int productCustomFieldID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );

		// The item list is read before anything is deleted, because the item IDs are needed to
		// find the cart lines that use them.
		DataTable fieldItems = GetFieldItems(productCustomFieldID);
		for(int i = 0; i< fieldItems.Rows.Count; i++)
			RemoveCartProductAndFieldItems(int.Parse(fieldItems.Rows[i]["CustomFieldItemID"].ToString()));
		// Removes all items of the field first, then the field row itself.
		OleDbCommand myCommand = new OleDbCommand("DELETE FROM CustomFieldItem WHERE FieldID = " + productCustomFieldID + "", myConnection );
		OleDbCommand myCommandFromProductCustomField = new OleDbCommand("DELETE FROM ProductCustomField WHERE ProductCustomFieldID = " + productCustomFieldID + "", myConnection );
		
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myCommandFromProductCustomField.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 清除购物车中含有产品自定义字段 -- 删除产品自定义字段项目时执行
	/// </summary>
	/// <param name="fieldItemID"></param>
	private void RemoveCartProductAndFieldItems(int fieldItemID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );

		// Order matters: both statements find RecordIDs through ShoppingCartProductItems, so the
		// ShoppingCart rows must be deleted before the option rows that identify them are removed.
		OleDbCommand myCommandFromShoppingCart = new OleDbCommand("DELETE FROM ShoppingCart WHERE RecordID IN (SELECT RecordID FROM ShoppingCartProductItems WHERE FieldItemID = " + fieldItemID + ")", myConnection );
		// Removes every option row of each affected cart record, not only the row for this item.
		OleDbCommand myCommandFromShoppingCartProductFields = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID  IN (SELECT RecordID FROM ShoppingCartProductItems WHERE FieldItemID = " + fieldItemID + ")", myConnection );
		
		myConnection.Open();
		myCommandFromShoppingCart.ExecuteNonQuery();
		myCommandFromShoppingCartProductFields.ExecuteNonQuery();
		myConnection.Close();
	}

	/// <summary>
	/// 获取自定义字段项详细
	/// </summary>
	/// <param name="customFieldItemID"></param>
	/// <returns></returns>
	public CustomFieldItemDetails GetCustomFieldItemDetails(int customFieldItemID)
	{
		OleDbConnection myConnection = new OleDbConnection( ConnectionString.GetConnectionString() );
		OleDbCommand myCommand = new OleDbCommand( "SELECT CustomFieldItemID,ShopProductID,ProductID,FieldID,ItemName,Price,Selected FROM CustomFieldItem WHERE\tCustomFieldItemID = " + customFieldItemID, myConnection );

		myConnection.Open();
		OleDbDataReader myReader=myCommand.ExecuteReader();
        
		CustomFieldItemDetails customFieldItemDetails = new CustomFieldItemDetails();
		// When no row matches, the method returns an empty details object.
		if(myReader.HasRows)
		{
			myReader.Read();
			customFieldItemDetails.CustomFieldItemID = customFieldItemID;
			customFieldItemDetails.ShopProductID = myReader.GetInt32(1);
			// ProductID is read as a string because this table keys items by text IDs, which may
			// be temporary.
			customFieldItemDetails.ProductID = myReader.GetString(2);                
			customFieldItemDetails.FieldID = myReader.GetInt32(3);
			customFieldItemDetails.ItemName = myReader.GetString(4);                
			customFieldItemDetails.Price = myReader.GetDecimal(5);                
			customFieldItemDetails.Selected = myReader.GetValue(6).ToString() == "1" ? true : false;
		}
		myConnection.Close();
        
		return customFieldItemDetails;
	}
	}
}
