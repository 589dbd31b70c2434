/*
 * Immutable holder for the reply to a split-payment order query, with every field kept as the raw
 * string from the reply. The constructor takes all twelve values in r0…ra order, and the read-only
 * properties return them unchanged. Amounts, refund figures and the hmac are neither parsed nor
 * checked here. The class is marked Serializable, so all its private fields take part in
 * serialization.
 */
namespace com.ralvatec{
	using System;

	/**
	* 分账订单查询结果集
	*/
	[ Serializable ]
	public class BuyDiffluenceQueryOrderResult
	{
		private string r0_Cmd; // 返回命令 
		private string r1_Code; // 返回码 
		private string r2_TrxId; // 平台交易号
		private string r3_Amt; // 订单金额
		private string r4_Cur; // 交易币种：CNY
		private string r5_Pid; // 商品名称
		private string r6_Order; // 商户订单号
		private string r7_Details; // 收款方明细（静态分账结果）只有当查询的是静态分账订单时此返回字段才有值，格式：分账id&分账块id&分账块金额&是否为出资方&是否为费用收款方&,分账id &分账块id&分账块金额&是否为出资方&是否为费用收款方。
		private string r8_MP; // 商户扩展信息
		/// <summary>
		/// Refund count and refunded total stay strings, like r3_Amt, so callers must parse them
		/// before doing arithmetic.
		/// </summary>
		private string r9_refCount; // 退款次数
		private string ra_refAmount; // 已退款总金额
		private string hmac; // 签名数据 

		/**
		*  构造函数
		*/
		public BuyDiffluenceQueryOrderResult( string r0_Cmd, string r1_Code, string r2_TrxId, string r3_Amt, string r4_Cur, string r5_Pid, string r6_Order, string r7_Details, string r8_MP, string r9_refCount, string ra_refAmount, string hmac )
		{
			// Nothing is validated or defaulted: null or empty arguments are stored as they are,
			// and the getters return them the same way.
			this.r0_Cmd=r0_Cmd;
			this.r1_Code=r1_Code;
			this.r2_TrxId=r2_TrxId;
			this.r3_Amt=r3_Amt;
			this.r4_Cur=r4_Cur;
			this.r5_Pid=r5_Pid;
			this.r6_Order=r6_Order;
			this.r7_Details=r7_Details;
			this.r8_MP=r8_MP;
			this.r9_refCount=r9_refCount;
			this.ra_refAmount=ra_refAmount;
			this.hmac=hmac;
		 }

		/**
		* 返回命令
		*/
		public string R0_Cmd {
			get{ return r0_Cmd; }
		}
			
		/**
		*  返回码
		*/
		public string R1_Code {
			get{ return r1_Code; }
		}

		/**
		*  平台交易号
		*/
		public string R2_TrxId {
			get{ return r2_TrxId; }
		}

		/**
		* 订单金额
		*/
		public string R3_Amt {
			get{ return r3_Amt; }
		}

		/**
		* 交易币种：CNY
		*/
		public string R4_Cur {
			get{ return r4_Cur; }
		}

		/**
		* 商品名称
		*/
		public string R5_Pid {
			get{ return r5_Pid; }
		}

		/**
		*  商户订单号
		*/
		public string R6_Order {
			get{ return r6_Order; }
		}

		/**
		*  收款方明细（静态分账结果）只有当查询的是静态分账订单时此返回字段才有值，格式：
		*  分账id&分账块id&分账块金额&是否为出资方&是否为费用收款方&,分账id &分账块id &分账块金额&是否为出资方&是否为费用收款方。
		*/
		public string R7_Details {
			get{ return r7_Details; }
		}

		/**
		*  商户扩展信息
		*/
		public string R8_MP {
			get{ return r8_MP; }
		}

		/**
		*  退款次数
		*/
		public string R9_refCount {
			get{ return r9_refCount; }
		}

		/**
		*  已退款总金额
		*/
		public string Ra_refAmount {
			get{ return ra_refAmount; }
		}

		/**
		*  签名数据
		*/
		public string Hmac {
			get{ return hmac; }
		}
	}
	}
