/*
 * Read-only result of a split-payment merchant registration. The constructor stores the returned
 * command, code, merchant number, management-fee flag, hmac and an error message, and the
 * properties expose them unchanged. Nothing is validated, and rc_bailAmountRetCode keeps whatever
 * text the caller passed.
 */
namespace com.ralvatec{
	using System;

	/**
	* 注册分账商户结果集
	*/
	[ Serializable ]
	public class BuyDiffluenceRegistMerchantResult
	{
		private string r0_Cmd;//返回命令 
		private string r1_Code;//返回码 
		private string r2_MerId;//商家注册编号 
		private string rc_bailAmountRetCode;//是否计管理费 1-已收取管理费 2- 未收取管理费
		private string hmac;//签名数据 
		/// <summary>
		/// The caller supplies this message; it is not derived from r1_Code as it is in the Epos
		/// result classes.
		/// </summary>
		private string errorMsg;//错误消息
		
		/**
		* 构造函数
		*/
		public BuyDiffluenceRegistMerchantResult(string r0_Cmd,string r1_Code,string r2_MerId,string rc_bailAmountRetCode,string hmac,string errorMsg) {
			this.r0_Cmd=r0_Cmd;
			this.r1_Code=r1_Code;
			this.r2_MerId=r2_MerId;
			this.rc_bailAmountRetCode=rc_bailAmountRetCode;
			this.hmac=hmac;
			this.errorMsg=errorMsg;
		}

		/**
		* 返回命令
		*/
		public string R0_Cmd {//返回命令 
			get{ return r0_Cmd; }
		}

		/**
		* 返回码
		*/
		public string R1_Code {//返回码 
			get{ return r1_Code; }
		}

		/**
		* 商家注册编号
		*/
		public string R2_MerId {//商家注册编号 
			get{ return r2_MerId; }
		}

		/**
		* 是否计管理费 1-已收取管理费 2- 未收取管理费
		*/
		public string Rc_bailAmountRetCode {//是否计管理费 1-已收取管理费 2- 未收取管理费
			get{ return rc_bailAmountRetCode; }
		}

		/**
		* 签名数据
		*/
		public string Hmac
		{
			get{ return hmac; }
		}

		/**
		* 错误消息
		*/
		public string ErrorMsg {//错误消息
			get{ return errorMsg; }
		}
	}
}
