/*
 * Minimal serializable reply holder with only the returned command, code and hmac, exposed
 * read-only exactly as the constructor received them.
 */
namespace com.ralvatec{
	using System;

	[ Serializable ]
	public class BuyDiffluenceResult
	{
		private string r0_Cmd;// 返回命令
		private string r1_Code;// 返回码
		private string hmac;// 签名数据
		public BuyDiffluenceResult(string r0_Cmd, string r1_Code, string hmac) {
			this.r0_Cmd = r0_Cmd;
			this.r1_Code = r1_Code;
			this.hmac = hmac;
		 }

		public string R0_Cmd {
			get{ return r0_Cmd; }
		}
		public string R1_Code {
			get{ return r1_Code; }
		}
		public string Hmac {
			get{ return hmac; }
		}
	}
}
