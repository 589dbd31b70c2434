/*
 * Stores and reads shopping-cart lines in an OLE DB database, keyed by a cart ID string that is
 * kept in a browser cookie. Most public methods open their own connection from
 * ConnectionString.GetConnectionString(), run one or more statements and close it. The two methods
 * that return a reader instead leave closing to the caller through
 * CommandBehavior.CloseConnection. A cart line is a ShoppingCart row (RecordID, CartID, ProductID,
 * Quantity, Items, ProductSpecs), and each custom item listed in Items also gets a
 * ShoppingCartProductItems row pointing back at that RecordID. New RecordID and ItemID values are
 * computed in code as MAX+1 over the whole table.
 */
using System;
using System.Web;
using System.Data.OleDb;

namespace quasalin.Utility
{
    /// <summary>
    /// Summary description for ShoppingCartDB.
    /// </summary>
    public class ShoppingCartDB
    {
        /// <summary>
        /// OLE DB binds "?" placeholders by position, so callers must add parameters in the same
        /// order the "?" marks appear in the SQL. A null value is sent as "", so a line stored with
        /// no custom items (Items = '') still matches when null is passed.
        /// </summary>
        private static void AddTextParameter(OleDbCommand command, string value)
        {
            command.Parameters.AddWithValue("?", value == null ? "" : value);
        }

        /// <summary>
        /// Keeps only the comma-separated pieces that parse as integers, so the result can be
        /// placed inside an IN(...) clause. For example, " 3, x,7 " becomes "3,7", and "" gives "".
        /// Null input throws on Split.
        /// </summary>
        private static string ToIdList(string ids)
        {
            string result = "";
            foreach (string id in ids.Split(','))
            {
                int value;
                if (int.TryParse(id.Trim(), out value))
                    result += (result.Length > 0 ? "," : "") + value;
            }
            return result;
        }

        /// <summary>
        /// Runs the given SQL text unchanged and returns an open reader; the connection closes only
        /// when the caller closes that reader.
        /// </summary>
        public OleDbDataReader TestSql(string sql)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand(sql,myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
        }

        public OleDbDataReader GetItems(string cartID)
        {
            string strSQL;
			strSQL  = "SELECT Product.ProductID,Product.Name,Product.ProductNo,Product.Brand,Product.ShortDesc,";
            strSQL += "Product.Unit,Product.Weight,Product.MarketPrice,Product.MemberPrice,Product.Score,Product.ThumbnailImg,";
            strSQL += "Product.ProductImg,Product.Description,Product.Storage,Product.MiniNum,Product.IsForSale,Product.IsCommend,";
            strSQL += "Product.IsHot,Product.IsSpecialOffer,Product.AddTime,Product.Status,Product.Sort,Product.IsVirtual,";
            strSQL += "Product.CanReview,Product.IsDiscount,";
            strSQL += "ShoppingCart.Quantity,ShoppingCart.Items,ShoppingCart.RecordID,ShoppingCart.ProductSpecs, Product.MemberPrice as Price ";
            strSQL += "FROM Product,ShoppingCart ";
            // Ordering by RecordID returns lines in the order they were added, because new
            // RecordIDs are always MAX+1. The caller must close the reader to release the
            // connection.
            strSQL += "WHERE Product.ProductID = ShoppingCart.ProductID AND ShoppingCart.CartID = ? ";
            strSQL += "Order By ShoppingCart.RecordID";

            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            AddTextParameter(myCommand, cartID);
			myConnection.Open();
			return myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Either adds quantity to an existing identical line or inserts a new line with its custom
        /// item rows. It returns 1 on every path that does not throw.
        /// </summary>
        public int AddCartProduct(string cartID, int quantity,int productID,string items,DateTime addTime,string productSpecs)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            myConnection.Open();

			string itemIDs = "";
			if(items.Length > 0)
			{
				// Keeps only IDs that exist in CustomFieldItem and sorts them ascending, so
				// "7,3,99" with no item 99 becomes "3,7". This canonical form lets the same
				// choices given in another order match an existing line.
				OleDbCommand myCommand = new OleDbCommand("SELECT CustomFieldItemID AS ItemID FROM CustomFieldItem WHERE CustomFieldItemID IN(" + ToIdList(items) + ") Order By CustomFieldItemID",myConnection);
                OleDbDataReader dr = myCommand.ExecuteReader();
                while (dr.Read())
                {
                    itemIDs = itemIDs + dr.GetInt32(0) + ",";
                }
                dr.Close();
                // Drops the trailing comma left by the loop above; if no ID matched, itemIDs stays
                // "".
                itemIDs = (itemIDs.Length > 0) ? itemIDs.Remove(itemIDs.Length - 1, 1) : "";
			}

            // A line counts as the same only when product, cart, Items and ProductSpecs all match.
            // The int values are concatenated into the SQL, while the strings are bound in the
            // order cartID, itemIDs, productSpecs.
            OleDbCommand checkCommand = new OleDbCommand("SELECT COUNT(RecordID) FROM ShoppingCart WHERE ProductID = " + productID + " AND CartID = ? AND Items = ? AND ProductSpecs = ?",myConnection);
            AddTextParameter(checkCommand, cartID);
            AddTextParameter(checkCommand, itemIDs);
            AddTextParameter(checkCommand, productSpecs);
            if (int.Parse(checkCommand.ExecuteScalar().ToString()) > 0)
            {
                // Adds to the stored amount, so adding 2 to a line holding 3 leaves 5. The line's
                // ShoppingCartProductItems rows are not touched here.
                OleDbCommand updateCommand = new OleDbCommand("UPDATE ShoppingCart SET Quantity = (" + quantity + " + ShoppingCart.Quantity) WHERE ProductID = " + productID + " AND CartID = ? AND Items = ? AND ProductSpecs = ?",myConnection);
                AddTextParameter(updateCommand, cartID);
                AddTextParameter(updateCommand, itemIDs);
                AddTextParameter(updateCommand, productSpecs);
                updateCommand.ExecuteNonQuery();
            }
            else
            {
                OleDbCommand myCommand = new OleDbCommand("SELECT Max(RecordID) + 1 FROM ShoppingCart",myConnection);
                string strTemp = myCommand.ExecuteScalar().ToString();
                // On an empty table MAX(...)+1 yields DBNull, whose ToString is "", so the first
                // RecordID is 1.
                int maxID = int.Parse(strTemp == "" ? "1" : strTemp.ToString());

				// addTime is written as a quoted literal using DateTime.ToString in the current
				// culture.
				string insertSql = "INSERT INTO ShoppingCart (RecordID,CartID,Quantity,ProductID,Items,AddTime,ProductSpecs) VALUES (" + maxID + ",?," + quantity + "," + productID + ",?,'" + addTime + "',?)";
				OleDbCommand insertCommand = new OleDbCommand(insertSql,myConnection);
                AddTextParameter(insertCommand, cartID);
                AddTextParameter(insertCommand, itemIDs);
                AddTextParameter(insertCommand, productSpecs);
				insertCommand.ExecuteScalar();

                if (itemIDs.Length > 0)
                {
                    // Writes one item row with quantity 1 per custom item ID. Each call to
                    // AddCartProductItem opens a second connection while this one is still open.
                    foreach (string item in itemIDs.Split(','))
                    {
                        int itemID = int.Parse(item);
						AddCartProductItem(maxID,1,itemID);
                    }
                }

            }
            myConnection.Close();
			
			return 1;
			
        }

		/// <summary>
		/// Uses the same MAX+1 scheme on ItemID, with 1 on an empty table, and stamps the row with
		/// DateTime.Now.
		/// </summary>
		public void AddCartProductItem(int recordID,int quantity,int fieldItemID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			OleDbCommand myCommand = new OleDbCommand("SELECT Max(ItemID) + 1 FROM ShoppingCartProductItems",myConnection);
            string strTemp = myCommand.ExecuteScalar().ToString();
            int maxID = int.Parse(strTemp == "" ? "1" : strTemp.ToString());
			OleDbCommand itemCommand = new OleDbCommand("INSERT INTO ShoppingCartProductItems (ItemID,RecordID,Quantity,FieldItemID,AddTime) VALUES (" + maxID + "," + recordID + "," + quantity + "," + fieldItemID + ",'" + DateTime.Now.ToString() + "')",myConnection);
			itemCommand.ExecuteNonQuery();

			myConnection.Close();
		}

        /// <summary>
        /// Zero is rejected as well as negatives. It returns the number of rows changed, which is 0
        /// for an unknown RecordID, or -1 on any database error. Custom item rows keep their own
        /// quantities.
        /// </summary>
        public int UpdateItem(int recordID, int quantity)
        {
            if (quantity <= 0)
                throw new Exception("Quantity cannot be a negative number");

            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("UPDATE ShoppingCart SET\tQuantity = " + quantity + " WHERE RecordID = " + recordID, myConnection);
           
            int ret = 0;

            try
            {
                myConnection.Open();
                ret = myCommand.ExecuteNonQuery();
            }
            catch
            {
                ret = -1;
            }
            finally
            {
                myConnection.Close();
            }

            return ret;
        }

        public int RemoveItem(string cartID, int productID,string items,string choice)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// The "= (SELECT ...)" form needs the subquery to find at most one RecordID. items
			// must be in the same sorted form that AddCartProduct stored, such as "3,7", and
			// choice is compared with ProductSpecs.
			OleDbCommand itemCommand = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID = (SELECT RecordID FROM ShoppingCart WHERE CartID = ? AND ProductID = " + productID + " AND Items = ? AND ProductSpecs = ?)",myConnection);
            AddTextParameter(itemCommand, cartID);
            AddTextParameter(itemCommand, items);
            AddTextParameter(itemCommand, choice);
            OleDbCommand myCommand = new OleDbCommand("DELETE FROM ShoppingCart WHERE CartID = ? AND ProductID = " + productID + " AND Items = ? AND ProductSpecs = ?",myConnection);
            AddTextParameter(myCommand, cartID);
            AddTextParameter(myCommand, items);
            AddTextParameter(myCommand, choice);

            int ret = 0;
            try
            {
                myConnection.Open();
				// Item rows go first because their subquery finds the RecordID through the
				// ShoppingCart row, which must still exist. The method returns the ShoppingCart
				// rows deleted, or -1 if either statement fails.
				itemCommand.ExecuteNonQuery();
                ret = myCommand.ExecuteNonQuery();
            }
            catch
            {
                ret = -1;
            }
            finally
            {
                myConnection.Close();
            }
			return ret;
        }

		/// <summary>
		/// Deletes every cart line, in any cart, that contains custom item itemID, and then deletes
		/// that item's rows. The parent delete runs first here because its subquery reads the item
		/// table.
		/// </summary>
		public void RemoveProductItem(int itemID)
		{
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			OleDbCommand recordCommand = new OleDbCommand("DELETE FROM ShoppingCart WHERE RecordID IN (SELECT RecordID FROM ShoppingCartProductItems WHERE FieldItemID = "+itemID+")",myConnection);
			OleDbCommand itemCommand = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE FieldItemID = "+itemID+"",myConnection);
			
			recordCommand.ExecuteNonQuery();
			itemCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Removes the product from every cart, deleting item rows before their lines. It returns
		/// the lines deleted, or -1 on error.
		/// </summary>
		public int RemoveItem(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand itemCommand = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID IN (SELECT RecordID FROM ShoppingCart WHERE ProductID = " + productID + ")",myConnection);
			OleDbCommand recordCommand = new OleDbCommand("DELETE FROM ShoppingCart WHERE ProductID = " + productID,myConnection);

			int ret = 0;
			try
			{
				myConnection.Open();
				itemCommand.ExecuteNonQuery();
				ret = recordCommand.ExecuteNonQuery();
			}
			catch
			{
				ret = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return ret;
		}

		/// <summary>
		/// Runs the same two deletes as RemoveItem(int), in the same item-first order even though
		/// the commands are built the other way round. Errors propagate instead of returning -1.
		/// </summary>
		public void ClearProductInCart(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand recordCommand = new OleDbCommand("DELETE FROM ShoppingCart WHERE ProductID = " + productID,myConnection);
			OleDbCommand itemCommand = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID IN (SELECT RecordID FROM ShoppingCart WHERE ProductID = " + productID + ")",myConnection);
			myConnection.Open();
			itemCommand.ExecuteNonQuery();
			recordCommand.ExecuteNonQuery();
			myConnection.Close();
		}


        /// <summary>
        /// Deletes lines in all carts whose product has Storage &lt;= 0. It returns the count
        /// deleted, or -1 on error.
        /// </summary>
        public int RemoveItem()
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("DELETE FROM ShoppingCart WHERE ProductID in (select ProductID from Product where Storage<=0)",myConnection);
        	
            int ret = 0;
            try
            {
                myConnection.Open();
                ret = myCommand.ExecuteNonQuery();
            }
            catch
            {
                ret = -1;
            }
            finally
            {
                myConnection.Close();
            }
			return ret;

        }

		public int GetProductID(int recordID)
		{
			int productID = 0;
			
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("select ProductID from  ShoppingCart  WHERE RecordID = " + recordID,myConnection);
			myConnection.Open();

			try
			{
				// If no line has this RecordID, ExecuteScalar returns null and ToString throws;
				// the finally block still closes the connection.
				productID = int.Parse(myCommand.ExecuteScalar().ToString());
			}
			finally
			{
				myConnection.Close();
			}
			return productID;
		}

        public int GetTempID()
        {
            // Takes the second dash-separated group of the cart ID and parses it as hexadecimal.
            // For a GUID in the default format that group has four digits, giving 0 to 65535, and
            // a group of "00ff" gives 255. A cookie value with no dash throws.
            return System.Convert.ToInt32("0x" + this.GetShoppingCartId().Split('-')[1].Trim(), 16);
        }

        /// <summary>
        /// Needs an active HttpContext. If the cookie is missing, a new GUID is set on the
        /// response, with no expiry set here, and returned for this request.
        /// </summary>
        public string GetShoppingCartId()
        {
            HttpContext context = HttpContext.Current;
            if (context.Request.Cookies["MeltaRo_CartID"] != null)
                return context.Request.Cookies["MeltaRo_CartID"].Value;
            else
            {
                Guid guidTemp = Guid.NewGuid();
                context.Response.Cookies["MeltaRo_CartID"].Value = guidTemp.ToString();
                return guidTemp.ToString();
            }                
        }

        public void ClearCart(string cartID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Deletes only the ShoppingCart rows of this cart.
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM ShoppingCart WHERE CartID = ?",myConnection);
            AddTextParameter(myCommand, cartID);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
        }

        public int GetTotalQuantity(string cartID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Quantity) FROM ShoppingCart WHERE CartID = ?", myConnection);
            AddTextParameter(myCommand, cartID);
            
            int ret = 0;
            
            try
            {
                myConnection.Open();
                // SUM over an empty cart gives DBNull, which becomes "" and fails int.Parse. The
                // empty catch turns that case, like any other error, into 0.
                ret = int.Parse(myCommand.ExecuteScalar().ToString());
            }
            catch { }
            finally
            {
                myConnection.Close();
            }
        
            return ret;
        }

        public int GetCartScore(string cartID, int markUnit)
        {
            int totalScore = 0;
            // Only markUnit 1 computes a score; -1, 0 and every other value give 0.
            switch (markUnit)
            {
                case -1:
                    totalScore = 0;
                    break;
                case 1:
                    OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
                    // Score is weighted by quantity, so two units of a product scored 5 plus one
                    // unit scored 3 give 13. An empty cart yields "", which becomes 0.
                    OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.Score * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID", myConnection);
                    AddTextParameter(myCommand, cartID);
                    myConnection.Open();
                    string strTemp = myCommand.ExecuteScalar().ToString();
                    myConnection.Close();
                    if (strTemp != "")
                        totalScore = int.Parse(strTemp);
                    else
                        totalScore = 0;
                    break;
                case 0: // no mark
                default:
                    totalScore = 0;
                    break;
            }
            return totalScore;
        }
        /// <summary>
        /// 返回购物车中商品的总重量
        /// </summary>
        public decimal GetTotalWeight(string cartID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.Weight * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID", myConnection);
            AddTextParameter(myCommand, cartID);
            myConnection.Open();
            try
            {
                // Divides the summed weights by 1000, so two units of weight 750 give 1.5. An
                // empty cart or any error returns 0.
                decimal totalWeight = decimal.Parse(myCommand.ExecuteScalar().ToString()) / 1000;
                myConnection.Close();
                return totalWeight;
            }
            catch
            {
                myConnection.Close();
                return 0;
            }
        }

        public decimal GetTotalPrice(string cartID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.MemberPrice * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID", myConnection);
            AddTextParameter(myCommand, cartID);
            myConnection.Open();
			string strTemp=myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			// Adds custom item prices only when the base sum is non-empty, so an empty cart
			// returns 0 without querying items.
			if(strTemp!="")
				return decimal.Parse(strTemp) + GetCustomItemsTotalPrice(cartID); 
			else 
				return 0;
        }

		public decimal GetCustomItemsTotalPrice(string cartID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
            decimal totalPrice = 0;

			OleDbCommand myCommand = new OleDbCommand("SELECT Items,Quantity FROM ShoppingCart WHERE CartID = ?",myConnection);
            AddTextParameter(myCommand, cartID);
			OleDbDataReader dr = myCommand.ExecuteReader();
			while(dr.Read())
			{
				// Each line adds the price of its custom items times its quantity, so items priced
				// 2 and 5 on a line of 4 add 28.
				totalPrice += (GetRecordItemPrice(dr.GetString(0)) * dr.GetInt32(1));
			}
			dr.Close();
			myConnection.Close();
			return totalPrice;
		}
        //返回是订货价的商品价格
        public decimal GetDiscountTotalPrice(string cartID,float discount)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            // The discount is inserted as text and read as a percentage, so 85 gives 85% of
            // MemberPrice times quantity. It covers only IsDiscount = 1 products and leaves out
            // custom item prices.
            OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.MemberPrice * ShoppingCart.Quantity*"+discount+"/100) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID AND Product.IsDiscount = 1", myConnection);
            AddTextParameter(myCommand, cartID);
            myConnection.Open();
            string strTemp = myCommand.ExecuteScalar().ToString();
            myConnection.Close();
            if (strTemp != "")
                return decimal.Parse(strTemp);
            else
                return 0;     
        }
        //返回不是订货价的商品价格
        public decimal GetDiscountTotalPrice(string cartID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            // Full MemberPrice for IsDiscount = 0 products only, without custom item prices.
            OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.MemberPrice * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID AND Product.IsDiscount = 0", myConnection);
            AddTextParameter(myCommand, cartID);
            myConnection.Open();
            string strTemp = myCommand.ExecuteScalar().ToString();
            myConnection.Close();
            if(strTemp!="")
               return decimal.Parse(strTemp);
            else
               return 0;        
        }
        public int GetItemCount(string cartID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            // Counts lines, not units, so one product in two different specs counts 2.
            OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(ProductID) FROM ShoppingCart WHERE CartID = ?", myConnection);
            AddTextParameter(myCommand, cartID);
            myConnection.Open();
			string strTemp=myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			if(strTemp!="")
				return int.Parse(strTemp);
			else
				return 0;
        }

        /// <summary>
        /// An empty string returns 0 without a query. Otherwise it sums the price of each listed ID
        /// that exists, counting a repeated ID once. If none exist, the DBNull result fails
        /// decimal.Parse and the exception reaches the caller after the connection closes.
        /// </summary>
        public decimal GetRecordItemPrice(string items)
        {
            if (items.Length > 0)
            {
				OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
				OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Price) FROM CustomFieldItem WHERE CustomFieldItemID IN (" + ToIdList(items) + ")",myConnection);
				myConnection.Open();
				try
				{
					return decimal.Parse(myCommand.ExecuteScalar().ToString());
				}
				finally
				{
					myConnection.Close();
				}
            }
            else
                return 0;
        }
    }
}
