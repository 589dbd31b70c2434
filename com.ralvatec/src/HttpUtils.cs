/*
 * Builds the request by appending the query string straight onto the gateway URL and downloads the
 * reply with a new WebClient. Only a WebException is caught: it is logged and turned into an empty
 * string, and any other exception reaches the caller.
 */
namespace com.ralvatec
{
	using System;
	using System.Net;

	/// <summary>
	/// 向支付网关发送请求的工具类。
	/// </summary>
	public abstract class HttpUtils
	{
		/// <summary>
		/// 发送请求，返回网关应答的文本（按gb2312解码）；请求失败时写错误日志并返回空串
		/// </summary>
		///<param name="url">网关地址</param>
		///<param name="queryString">以?开头的参数字符串</param>
		///<returns>string</returns>
		public static string SendRequest(string url, string queryString)
		{
			try
			{
				WebClient client = new WebClient();
				return System.Text.Encoding.GetEncoding("gb2312").GetString(client.DownloadData(url + queryString));
			}
			catch (WebException e)
			{
				ErrLog.Write(url + queryString + "\n" + e.Message);
				return "";
			}
		}
	}
}
