/*
 * After the base List page loads, fills dlProducts with ProductDB's product table for category 0
 * and binds it.
 */
using System;
using quasalin.Utility;

namespace quasalin
{
	/// <summary>
	/// 报价大全：在售的全部商品，价格与 List 的显示相同。
	/// </summary>
	public class Price : List
	{
		override protected void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			dlProducts.DataSource = new ProductDB().GetCategoryProductsTable(0);
			dlProducts.DataBind();
		}
	}
}
