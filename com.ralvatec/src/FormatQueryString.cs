/*
 * Pulls one named value out of a delimited name=value string and URL-decodes it as gb2312; the
 * two-argument overload splits on newlines, which is how Epos reads replies.
 */
namespace com.ralvatec
{
	using System;

	/// <summary>
	/// 把Url传递过来的参数格式化的工具类
	/// </summary>
	public abstract class FormatQueryString
	{
		public FormatQueryString()
		{
		}
		
		/// <summary>
		/// 格式化方法，返回URL中某个参数并按gb2312解码
		/// </summary>
		///<param name="strUrl">你传递过来的整个参数字符串</param>
		///<param name="strParaName">参数名称</param>
		///<param name="strSplitChar">分割参数字符串的字符</param>
		///<returns>string</returns>
		public static string GetQueryString(string strParaName,string strUrl,char strSplitChar)
		{
			string strResult="";
			string[] pairs=strUrl.Split(strSplitChar);
			int i;
			for(i=0;i<pairs.Length;i++)
			{
				// This is a prefix match, not an exact one: asking for "r1" would hit
				// "r1_Code=...", and the first matching segment wins.
				if(pairs[i].IndexOf(strParaName)==0)//此处应该为0
				{
					// Only the text between the first and second '=' is kept; a matching segment
					// with no '=' throws IndexOutOfRangeException.
					strResult = System.Web.HttpUtility.UrlDecode((pairs[i].Split('='))[1],System.Text.Encoding.GetEncoding("gb2312"));
					break;
				}
			}
			return strResult;
		}
		
		/// <summary>
		/// 格式化方法，返回URL中某个参数并按gb2312解码，参数以换行符分割
		/// </summary>
		///<param name="strUrl">你传递过来的整个参数字符串</param>
		///<param name="strParaName">参数名称</param>
		///<returns>string</returns>
		public static string GetQueryString(string strParaName,string strUrl)
		{
			return GetQueryString(strParaName,strUrl,'\n');
		}
	}
}
