/*
 * Appends a timestamp line and then the message to a fixed log file in gb2312, but only if that
 * file already exists; any write failure is swallowed.
 */
namespace com.ralvatec
{
	using System;
	using System.Text;
	using System.IO;

	/// <summary>
	/// 日志操作类
	/// </summary>
	public abstract class ErrLog
	{
		
		private static string logFilePath="G:\\支付接口开发项目\\com.ralvatec\\ErrLog.txt";
		
		///<summary>
		/// 向文件写入错误日志
		///</summary>
		///<param name="strLog">日志信息</param>
		public static void Write(string strLog)
		{
			if (File.Exists(logFilePath)) 
			{
				try
				{
					StreamWriter sw = new StreamWriter(logFilePath,true,Encoding.GetEncoding("gb2312"));
					sw.WriteLine(DateTime.Now.ToString());
					sw.WriteLine(strLog);
					sw.Flush();
					sw.Close();
				}
				catch
				{
				}
			}
		}
	}
	}
