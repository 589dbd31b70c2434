/*
 * Fetches the product for the PID query value before the base List loading runs; a missing or
 * non-numeric PID makes int.Parse throw.
 */
using System;
using quasalin.Utility;

namespace quasalin
{
	/// <summary>
	/// 商品详细页：Show.aspx?PID=，价格与 List 的显示相同。
	/// </summary>
	public class Show : List
	{
		public ProductDetails product = new ProductDetails();

		override protected void OnLoad(EventArgs e)
		{
			product = new ProductDB().GetProductDetails(int.Parse(Request.QueryString["PID"]));
			base.OnLoad(e);
		}
	}
}
