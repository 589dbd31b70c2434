using System;
using System.Data;
using System.Data.OleDb;
using static quasalin.Utility.DbHelper;

namespace quasalin.Utility
{
	/// <summary>
	/// Reads orders: the Orders row, its product lines (OrderProduct) and each line's custom items
	/// (OrderProductItems).
	/// </summary>
	public class OrderDB
	{
		/// <summary>
		/// Fields stay unset when no order has this id.
		/// </summary>
		public OrderDetails GetOrderDetails(int orderID)
		{
			OleDbDataReader myReader = Reader("SELECT ProductPrice,CustomItemPrice,ShipPrice,TotalPrice,AdvancePayment,BuyerName,BuyerPhone,BuyerEmail,BuyerAddress,BuyerPostalcode,ReceiverName,ReceiverPhone,ReceiverEmail,ReceiverAddress,ReceiverPostalcode,ShipTime,OrderTime,Remark,MemberID FROM Orders WHERE OrderID = ?", orderID);
			OrderDetails orderDetails = new OrderDetails();
			if (myReader.Read())
			{
				orderDetails.ProductPrice = Convert.ToDecimal(myReader.GetValue(0));
				orderDetails.CustomItemPrice = Convert.ToDecimal(myReader.GetValue(1));
				orderDetails.ShipPrice = Convert.ToDecimal(myReader.GetValue(2));
				orderDetails.TotalPrice = Convert.ToDecimal(myReader.GetValue(3));
				orderDetails.AdvancePayment = Convert.ToDecimal(myReader.GetValue(4));
				orderDetails.BuyerName = myReader.GetString(5);
				orderDetails.BuyerPhone = myReader.GetString(6);
				orderDetails.BuyerEmail = myReader.GetString(7);
				orderDetails.BuyerAddress = myReader.GetString(8);
				orderDetails.BuyerPostalcode = myReader.GetString(9);
				orderDetails.ReceiverName = myReader.GetString(10);
				orderDetails.ReceiverPhone = myReader.GetString(11);
				orderDetails.ReceiverEmail = myReader.GetString(12);
				orderDetails.ReceiverAddress = myReader.GetString(13);
				orderDetails.ReceiverPostalcode = myReader.GetString(14);
				orderDetails.ShipTime = myReader.GetString(15);
				orderDetails.OrderTime = myReader.GetDateTime(16);
				orderDetails.Remark = myReader.GetString(17);
				orderDetails.MemberID = Convert.ToInt32(myReader.GetValue(18));
			}
			myReader.Close();
			return orderDetails;
		}

		public string GetOrderNo(int orderID)
		{
			return Convert.ToString(Scalar("SELECT OrderNo FROM Orders WHERE OrderID = ?", orderID));
		}

		/// <summary>
		/// The order's product lines: OrderProductID, ProductID, ProductName, Quantity, UnitPrice,
		/// SubPrice. The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetOrderItems(int orderID)
		{
			return Reader("SELECT OrderProductID,ProductID,ProductName,Quantity,UnitPrice,SubPrice FROM OrderProduct WHERE OrderID = ? ORDER BY OrderProductID", orderID);
		}

		/// <summary>
		/// A line's custom items: ItemID, OrderProductID, Quantity, FieldItemID, ItemName (ordinal 4),
		/// Price (ordinal 5). The caller closes the reader.
		/// </summary>
		public OleDbDataReader GetOrderProductItems(int orderProductID)
		{
			return Reader("SELECT ItemID,OrderProductID,Quantity,FieldItemID,ItemName,Price FROM OrderProductItems WHERE OrderProductID = ? ORDER BY ItemID", orderProductID);
		}
	}
}
