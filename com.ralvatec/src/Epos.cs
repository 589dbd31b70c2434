/*
 * Builds signed requests for the platform's POS pre-authorization, capture, cancellation and sale
 * commands, sends them, and turns the newline-separated name=value reply into result objects. Each
 * call joins the command name and its parameters in a fixed order, signs the result with
 * Digest.HmacSign using the merchant key, and appends the hex signature as hmac. It then sends the
 * request through HttpUtils.SendRequest to the shared endpoint. Reply fields are read one by one
 * with FormatQueryString.GetQueryString. The two VerifyCallback methods recompute the signature
 * over callback fields and compare it using HmacEquals.
 */
namespace com.ralvatec
{
	using System;
	/// <summary>
	/// POS接口工具类。
	/// </summary>
	public abstract class Epos
	{
		/// <summary>
		/// Endpoint that every request in this class goes to; it is also the prefix of each
		/// result's RequestUrl.
		/// </summary>
		private static string nodeAuthorizationURL = "https://www.ralvatec.com/app-merchant-proxy/command";

		public Epos()
		{
		}

		/**
		* POS预授权
		*/
		public static EposAuthResult EposAuth(string p1_MerId,string keyValue,string p2_Order,string p4_Cur,string p5_Pid,string p8_Url,string pa_CredType,string pb_CredCode,string pd_FrpId,string pe_BuyerTel,string pf_BuyerName,string pm_Period,string pn_Unit,string pt_ActId,string pa0_Mode,string pa1_AuthorizeAmount,string pa2_ExpireYear,string pa3_ExpireMonth,string pa4_CVV,string pa5_BankBranch,string pa6_CardType)
		{
			// The signature input is the raw, unencoded values joined with no separator, in
			// exactly this order and starting with the command name. The platform must rebuild the
			// same string, so adding, dropping or reordering a field breaks verification. A null
			// parameter appends nothing, so null and "" sign the same way.
			string hmacStr = "";
			hmacStr+="EposAuth";
			hmacStr+=p1_MerId;
			hmacStr+=p2_Order;
			hmacStr+=p4_Cur;
			hmacStr+=p5_Pid;
			hmacStr+=p8_Url;
			hmacStr+=pa_CredType;
			hmacStr+=pb_CredCode;
			hmacStr+=pd_FrpId;
			hmacStr+=pe_BuyerTel;
			hmacStr+=pf_BuyerName;
			hmacStr+=pm_Period;
			hmacStr+=pn_Unit;
			hmacStr+=pt_ActId;
			hmacStr+=pa0_Mode;
			hmacStr+=pa1_AuthorizeAmount;
			hmacStr+=pa2_ExpireYear;
			hmacStr+=pa3_ExpireMonth;
			hmacStr+=pa4_CVV;
			hmacStr+=pa5_BankBranch;
			hmacStr+=pa6_CardType;
			// Only p5_Pid, p8_Url, pf_BuyerName and pa5_BankBranch are URL-encoded, as gb2312. The
			// rest are appended as given, so they must not contain '&', '=' or other characters
			// that have meaning in a query.
			string nodeAuthorizationQueryString = "?p0_Cmd=EposAuth";
			nodeAuthorizationQueryString += "&p1_MerId="+p1_MerId;
			nodeAuthorizationQueryString += "&p2_Order="+p2_Order;
			nodeAuthorizationQueryString += "&p4_Cur="+p4_Cur;
			nodeAuthorizationQueryString += "&p5_Pid="+System.Web.HttpUtility.UrlEncode(p5_Pid,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString += "&p8_Url="+System.Web.HttpUtility.UrlEncode(p8_Url,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString += "&pa_CredType="+pa_CredType;
			nodeAuthorizationQueryString += "&pb_CredCode="+pb_CredCode;
			nodeAuthorizationQueryString += "&pd_FrpId="+pd_FrpId;
			nodeAuthorizationQueryString += "&pe_BuyerTel="+pe_BuyerTel;
			nodeAuthorizationQueryString += "&pf_BuyerName="+System.Web.HttpUtility.UrlEncode(pf_BuyerName,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString += "&pm_Period="+pm_Period;
			nodeAuthorizationQueryString += "&pn_Unit="+pn_Unit;
			nodeAuthorizationQueryString += "&pt_ActId="+pt_ActId;
			nodeAuthorizationQueryString += "&pa0_Mode="+pa0_Mode;
			nodeAuthorizationQueryString += "&pa1_AuthorizeAmount="+pa1_AuthorizeAmount;
			nodeAuthorizationQueryString += "&pa2_ExpireYear="+pa2_ExpireYear;
			nodeAuthorizationQueryString += "&pa3_ExpireMonth="+pa3_ExpireMonth;
			nodeAuthorizationQueryString += "&pa4_CVV="+pa4_CVV;
			nodeAuthorizationQueryString += "&pa5_BankBranch="+System.Web.HttpUtility.UrlEncode(pa5_BankBranch,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString += "&pa6_CardType="+pa6_CardType;
			// The hmac goes last and covers only the values, not the parameter names; for example,
			// with p1_MerId "A" and p2_Order "B" the signed text begins "EposAuthAB".
			nodeAuthorizationQueryString += "&hmac="+Digest.HmacSign(hmacStr,keyValue);

			//调用发送主程序
			string response = HttpUtils.SendRequest(nodeAuthorizationURL,nodeAuthorizationQueryString);

			//格式化返回回来的数据（按gb2312解码）
			string r0_Cmd = FormatQueryString.GetQueryString("r0_Cmd",response);
			// Each lookup scans the reply lines for one that starts with the given name; a missing
			// field yields "", not null.
			string r1_Code = FormatQueryString.GetQueryString("r1_Code",response);
			string r2_TrxId = FormatQueryString.GetQueryString("r2_TrxId",response);
			string r6_Order = FormatQueryString.GetQueryString("r6_Order",response);
			string ru_Timeout = FormatQueryString.GetQueryString("ru_Timeout",response);
			// The reply's hmac is copied into the result as received; nothing in this method
			// compares it with a signature computed from keyValue.
			string hmac = FormatQueryString.GetQueryString("hmac",response);
				
			// Unlike the other three requests, this method passes an empty r1_Code on unchanged.
			// EposAuthResult has no message for "", so its ErrMsg stays null.
			return new EposAuthResult(r0_Cmd,r1_Code,r2_TrxId,r6_Order,ru_Timeout,hmac,nodeAuthorizationURL+nodeAuthorizationQueryString);
		}

		/**
		* POS预授权回调数据检查
		*/
		public static bool EposAuthVerifyCallback(string p1_MerId,string keyValue,string r0_Cmd,string r1_Code,string ra_Order,string rb_TrxId,string rc_Amt,string hmac)
		{
			// Unlike request signing, no command name is prefixed and the caller's p1_MerId leads.
			// The callback values must be passed exactly as received, because any difference in
			// decoding changes the digest.
			string hmacStr = "";
			hmacStr +=p1_MerId;
			hmacStr +=r0_Cmd;
			hmacStr +=r1_Code;
			hmacStr +=ra_Order;
			hmacStr +=rb_TrxId;
			hmacStr +=rc_Amt;
			
			// Returns true only when the recomputed hex digest matches the received hmac character
			// for character. Case counts, so an uppercase hex hmac fails against the lowercase
			// output of Digest.toHex.
			return HmacEquals(hmac,Digest.HmacSign(hmacStr,keyValue));
		}

		/**
		* POS预授权确认扣款
		*/
		public static EposConfResult EposConf(string p1_MerId,string keyValue,string p3_Amt,string p4_Cur,string pb_TrxId)
		{
			// The capture signature covers "EposConf", the merchant ID, the amount, the currency
			// and the platform transaction number pb_TrxId; no merchant order number takes part.
			string hmacStr = "";
			hmacStr+="EposConf";
			hmacStr+=p1_MerId;
			hmacStr+=p3_Amt;
			hmacStr+=p4_Cur;
			hmacStr+=pb_TrxId;
			string nodeAuthorizationQueryString = "?p0_Cmd=EposConf";
			nodeAuthorizationQueryString+="&p1_MerId="+p1_MerId;
			nodeAuthorizationQueryString+="&p3_Amt="+p3_Amt;
			nodeAuthorizationQueryString+="&p4_Cur="+p4_Cur;
			nodeAuthorizationQueryString+="&pb_TrxId="+pb_TrxId;
			nodeAuthorizationQueryString+="&hmac="+Digest.HmacSign(hmacStr,keyValue);

			//调用发送主程序
			string response = HttpUtils.SendRequest(nodeAuthorizationURL,nodeAuthorizationQueryString);

			//格式化返回回来的数据（按gb2312解码）
			string r0_Cmd = FormatQueryString.GetQueryString("r0_Cmd",response);
			string r1_Code = FormatQueryString.GetQueryString("r1_Code",response);
			string r2_TrxId = FormatQueryString.GetQueryString("r2_TrxId",response);
			string r6_Order = FormatQueryString.GetQueryString("r6_Order",response);
			string hmac = FormatQueryString.GetQueryString("hmac",response);
			
			// An empty or missing r1_Code, for example when the reply has no r1_Code line, becomes
			// "-0". EposConfResult then reports "错误异常" instead of leaving ErrMsg null.
			if (r1_Code==""||r1_Code==null)
			{
				r1_Code="-0";
			}
			
			return new EposConfResult(r0_Cmd,r1_Code,r2_TrxId,r6_Order,hmac,nodeAuthorizationURL+nodeAuthorizationQueryString);
		}
		
		/**
		* POS预授权撤销
		*/
		public static EposCancelResult EposCancel(string p1_MerId,string keyValue,string pb_TrxId)
		{
			// Cancellation signs only the command name, the merchant ID and pb_TrxId.
			string hmacStr = "";
			hmacStr+="EposCancel";
			hmacStr+=p1_MerId;
			hmacStr+=pb_TrxId;
			string nodeAuthorizationQueryString = "?p0_Cmd=EposCancel";
			nodeAuthorizationQueryString+="&p1_MerId="+p1_MerId;
			nodeAuthorizationQueryString+="&pb_TrxId="+pb_TrxId;
			nodeAuthorizationQueryString+="&hmac="+Digest.HmacSign(hmacStr,keyValue);

			//调用发送主程序
			string response = HttpUtils.SendRequest(nodeAuthorizationURL,nodeAuthorizationQueryString);

			//格式化返回回来的数据（按gb2312解码）
			string r1_Code = FormatQueryString.GetQueryString("r1_Code",response);
			string r0_Cmd = FormatQueryString.GetQueryString("r0_Cmd",response);
			string r2_TrxId = FormatQueryString.GetQueryString("r2_TrxId",response);
			string r6_Order = FormatQueryString.GetQueryString("r6_Order",response);
			string hmac = FormatQueryString.GetQueryString("hmac",response);
			
			// Same "-0" substitution as in EposConf; EposCancelResult maps that value to its error
			// message.
			if (r1_Code==""||r1_Code==null)
			{
				r1_Code="-0";
			}
			
			return new EposCancelResult(r0_Cmd,r1_Code,r2_TrxId,r6_Order,hmac,nodeAuthorizationURL+nodeAuthorizationQueryString);
		}
		
		/**
		* POS消费
		*/
		public static EposSaleResult EposSale(string p1_MerId,string keyValue,string p2_Order,string p3_Amt,string p4_Cur,string p5_Pid,string p8_Url,string pa_CredType,string pb_CredCode,string pd_FrpId,string pe_BuyerTel,string pf_BuyerName,string pt_ActId,string pa0_Mode,string pa2_ExpireYear,string pa3_ExpireMonth,string pa4_CVV,string pa5_BankBranch,string pa6_CardType)
		{	
			//用于生产hmac的字符串
			string hmacStr = "";
			// Same scheme as EposAuth, except the amount is p3_Amt placed after p2_Order, and the
			// period, unit and authorize-amount fields are absent.
			hmacStr+="EposSale";
			hmacStr+=p1_MerId;
			hmacStr+=p2_Order;
			hmacStr+=p3_Amt;
			hmacStr+=p4_Cur;
			hmacStr+=p5_Pid;
			hmacStr+=p8_Url;
			hmacStr+=pa_CredType;
			hmacStr+=pb_CredCode;
			hmacStr+=pd_FrpId;
			hmacStr+=pe_BuyerTel;
			hmacStr+=pf_BuyerName;
			hmacStr+=pt_ActId;
			hmacStr+=pa0_Mode;
			hmacStr+=pa2_ExpireYear;
			hmacStr+=pa3_ExpireMonth;
			hmacStr+=pa4_CVV;
			hmacStr+=pa5_BankBranch;
			hmacStr+=pa6_CardType;
			
			// As in EposAuth, only the four free-text fields are gb2312-encoded.
			string nodeAuthorizationQueryString = "?p0_Cmd=EposSale";
			nodeAuthorizationQueryString+="&p1_MerId="+p1_MerId;
			nodeAuthorizationQueryString+="&p2_Order="+p2_Order;
			nodeAuthorizationQueryString+="&p3_Amt="+p3_Amt;
			nodeAuthorizationQueryString+="&p4_Cur="+p4_Cur;
			nodeAuthorizationQueryString+="&p5_Pid="+System.Web.HttpUtility.UrlEncode(p5_Pid,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString+="&p8_Url="+System.Web.HttpUtility.UrlEncode(p8_Url,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString+="&pa_CredType="+pa_CredType;
			nodeAuthorizationQueryString+="&pb_CredCode="+pb_CredCode;
			nodeAuthorizationQueryString+="&pd_FrpId="+pd_FrpId;
			nodeAuthorizationQueryString+="&pe_BuyerTel="+pe_BuyerTel;
			nodeAuthorizationQueryString+="&pf_BuyerName="+System.Web.HttpUtility.UrlEncode(pf_BuyerName,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString+="&pt_ActId="+pt_ActId;
			nodeAuthorizationQueryString+="&pa0_Mode="+pa0_Mode;
			nodeAuthorizationQueryString+="&pa2_ExpireYear="+pa2_ExpireYear;
			nodeAuthorizationQueryString+="&pa3_ExpireMonth="+pa3_ExpireMonth;
			nodeAuthorizationQueryString+="&pa4_CVV="+pa4_CVV;
			nodeAuthorizationQueryString+="&pa5_BankBranch="+System.Web.HttpUtility.UrlEncode(pa5_BankBranch,System.Text.Encoding.GetEncoding("gb2312"));
			nodeAuthorizationQueryString+="&pa6_CardType="+pa6_CardType;
			nodeAuthorizationQueryString+="&hmac="+Digest.HmacSign(hmacStr,keyValue);

			//调用发送主程序
			string response = HttpUtils.SendRequest(nodeAuthorizationURL,nodeAuthorizationQueryString);

			//格式化返回回来的数据（按gb2312解码）
			string r1_Code = FormatQueryString.GetQueryString("r1_Code",response);
			string r0_Cmd = FormatQueryString.GetQueryString("r0_Cmd",response);
			string r2_TrxId = FormatQueryString.GetQueryString("r2_TrxId",response);
			string r6_Order = FormatQueryString.GetQueryString("r6_Order",response);
			string hmac = FormatQueryString.GetQueryString("hmac",response);
			
			// An empty code becomes "-0", which EposSaleResult maps to "错误异常".
			if (r1_Code==""||r1_Code==null)
			{
				r1_Code="-0";
			}
			
			return new EposSaleResult(r0_Cmd,r1_Code,r2_TrxId,r6_Order,hmac,nodeAuthorizationURL+nodeAuthorizationQueryString);
		}

		/**
		* POS消费回调数据检查
		*/
		public static bool EposSaleVerifyCallback(string p1_MerId,string keyValue,string r0_Cmd,string r1_Code,string ra_Order,string rb_TrxId,string rc_Amt,string hmac)
		{
			// The field order is identical to EposAuthVerifyCallback, so the same inputs give the
			// same answer in both methods. Only the r0_Cmd value inside the signed text separates
			// a sale callback from a pre-authorization one.
			string hmacStr = "";
			hmacStr +=p1_MerId;
			hmacStr +=r0_Cmd;
			hmacStr +=r1_Code;
			hmacStr +=ra_Order;
			hmacStr +=rb_TrxId;
			hmacStr +=rc_Amt;
			
			return HmacEquals(hmac,Digest.HmacSign(hmacStr,keyValue));
		}

		/// <summary>
		/// Running time depends only on the length, not on where the first mismatch lies: every
		/// character pair is XORed into diff, and the loop never exits early. Two nulls count as
		/// equal; one null counts as unequal.
		/// </summary>
		private static bool HmacEquals(string a, string b)
		{
			if (a==null||b==null)
			{
				return a==b;
			}
			// Different lengths return false at once, so a truncated hmac is rejected here.
			if (a.Length!=b.Length)
			{
				return false;
			}
			int diff = 0;
			for (int i=0;i<a.Length;i++)
			{
				// For example, 'a' (0x61) against 'b' (0x62) gives 0x03; that bit stays set in
				// diff, so the result is false.
				diff |= a[i]^b[i];
			}
			return diff==0;
		}

		/// <summary>
		/// An instance property over the static field: setting it through any instance changes the
		/// URL used by every later static call in the process.
		/// </summary>
		public string NodeAuthorizationURL
		{
			set{nodeAuthorizationURL = value;}
			get{return nodeAuthorizationURL;}
		}
	}
	
	/// <summary>
	/// POS预授权结果。
	/// </summary>
	[Serializable]
	public class EposAuthResult
	{
		private string r0_Cmd;//返回命令
		private string r1_Code;//返回码
		private string r2_TrxId;//平台交易号
		private string r6_Order;//商户订单号
		/// <summary>
		/// Kept as the raw reply text; it is not parsed into a time here.
		/// </summary>
		private string ru_TimeOut;//订单请求有效期。在有效期内，此订单在POS终端有效。
		private string hmac;//签名数据
		private string errMsg;//返回码含义
		/// <summary>
		/// The endpoint plus the full query string as sent, hmac included.
		/// </summary>
		private string requestUrl;//请求的URL
		
		/// <summary>
		/// Stores the reply fields as given and fills errMsg from r1_Code. Codes not listed below,
		/// including "" and "-0", leave ErrMsg null.
		/// </summary>
		public EposAuthResult(string r0_Cmd, string r1_Code, string r2_TrxId, string r6_Order, string ru_TimeOut, string hmac, string requestUrl )
		{
			this.r0_Cmd	= r0_Cmd;
			this.r1_Code = r1_Code;
			this.r2_TrxId = r2_TrxId;
			this.r6_Order = r6_Order;
			this.ru_TimeOut = ru_TimeOut;
			this.hmac = hmac;
			this.requestUrl = requestUrl;
			
			// "1" means the pre-authorization order was created; every other listed code is a
			// failure.
			if (r1_Code=="1")
			{
				errMsg =  "创建预授权订单成功";
			}
			else if(r1_Code=="66")
			{
				errMsg =  "订单金额过小";
			}
			else if(r1_Code=="1000")
			{
				errMsg =  "商户编号不存在";
			}
			else if(r1_Code=="3001")
			{
				errMsg =  "手机号格式错误";
			}
			else if(r1_Code=="3002")
			{
				errMsg =  "创建订单异常";
			}
			else if(r1_Code=="3003")
			{
				errMsg =  "创建交易异常";
			}
			else if(r1_Code=="3004")
			{
				errMsg =  "生成人工事件异常";
			}
			else if(r1_Code=="-100")
			{
				errMsg =  "未知错误";
			}
		}

		/// <summary>
		/// There are no setters, so after construction ErrMsg always reflects the r1_Code given to
		/// the constructor.
		/// </summary>
		public string R0_Cmd{get{return r0_Cmd;}}
		public string R1_Code{get{return r1_Code;}}
		public string R2_TrxId{get{return r2_TrxId;}}
		public string R6_Order{get{return r6_Order;}}
		public string Ru_TimeOut{get{return ru_TimeOut;}}
		public string Hmac{get{return hmac;}}
		public string ErrMsg{get{return errMsg;}}
		public string RequestUrl{get{return requestUrl;}}
	}

	/// <summary>
	/// POS预授权撤销结果，查询无结果时，r1_Code返回“-0”。
	/// </summary>
	[Serializable]
	public class EposCancelResult
	{
		private string r0_Cmd;//返回命令
		private string r1_Code;//返回码
		private string r2_TrxId;//平台交易号
		private string r6_Order;//商户订单号
		private string hmac;//签名数据
		private string errMsg;//返回码含义
		private string requestUrl;//请求的URL
			
		public EposCancelResult(string r0_Cmd, string r1_Code, string r2_TrxId, string r6_Order, string  hmac, string requestUrl)
		{
			this.r0_Cmd	= r0_Cmd;
			this.r1_Code = r1_Code;
			this.r2_TrxId = r2_TrxId;
			this.r6_Order = r6_Order;
			this.hmac = hmac;
			this.requestUrl = requestUrl;

			// Success here is "5", not "1". Each result class has its own code table, so the same
			// number need not mean the same thing across classes.
			if (r1_Code=="3")
			{
				errMsg =  "该笔订单不存在";
			}
			else if(r1_Code=="5")
			{
				errMsg =  "撤销预授权订单成功";
			}
			else if(r1_Code=="1000")
			{
				errMsg =  "商户编号不存在";
			}
			else if(r1_Code=="3005")
			{
				errMsg =  "撤销预授权异常";
			}
			else if(r1_Code=="-0")
			{
				errMsg =  "错误异常";
			}
		}

		public string R0_Cmd{get{return r0_Cmd;}}
		public string R1_Code{get{return r1_Code;}}
		public string R2_TrxId{get{return r2_TrxId;}}
		public string R6_Order{get{return r6_Order;}}
		public string Hmac{get{return hmac;}}
		public string ErrMsg{get{return errMsg;}}
		public string RequestUrl{get{return requestUrl;}}
	}

	/// <summary>
	/// POS预授权确认扣款结果，查询无结果时，r1_Code返回“-0”。
	/// </summary>
	[Serializable]
	public class EposConfResult
	{
		private string r0_Cmd;//返回命令
		private string r1_Code;//返回码
		private string r2_TrxId;//平台交易号
		private string r6_Order;//商户订单号
		private string hmac;//签名数据
		private string errMsg;//返回码含义
		private string requestUrl;//请求的URL
		
		public EposConfResult(string r0_Cmd, string r1_Code, string r2_TrxId, string r6_Order, string hmac, string requestUrl)
		{
			this.r0_Cmd	= r0_Cmd;
			this.r1_Code = r1_Code;
			this.r2_TrxId = r2_TrxId;
			this.r6_Order = r6_Order;
			this.hmac = hmac;
			this.requestUrl = requestUrl;

			// Capture success is "4". "3" and "-0" are shared with EposCancelResult, and "-0" is
			// the value Epos.EposConf substitutes for an empty code.
			if (r1_Code=="3")
			{
				errMsg =  "该笔订单不存在";
			}
			else if(r1_Code=="4")
			{
				errMsg =  "确认扣款成功";
			}
			else if(r1_Code=="66")
			{
				errMsg =  "订单金额过小";
			}
			else if(r1_Code=="1000")
			{
				errMsg =  "商户编号不存在";
			}
			else if(r1_Code=="3006")
			{
				errMsg =  "确认扣款异常";
			}
			else if(r1_Code=="-0")
			{
				errMsg =  "错误异常";
			}
		}

		public string R0_Cmd{get{return r0_Cmd;}}
		public string R1_Code{get{return r1_Code;}}
		public string R2_TrxId{get{return r2_TrxId;}}
		public string R6_Order{get{return r6_Order;}}
		public string Hmac{get{return hmac;}}
		public string ErrMsg{get{return errMsg;}}
		public string RequestUrl{get{return requestUrl;}}
	}

	/// <summary>
	/// POS消费结果，查询无结果时，r1_Code返回“-0”。
	/// </summary>
	[Serializable]
	public class EposSaleResult
	{
		private string r0_Cmd;//返回命令
		private string r1_Code;//返回码
		private string r2_TrxId;//平台交易号
		private string r6_Order;//商户订单号
		private string hmac;//签名数据
		private string errMsg;//反馈码含义
		private string requestUrl;//请求地址
		
		public EposSaleResult(string r0_Cmd, string r1_Code, string r2_TrxId, string r6_Order, string  hmac, string requestUrl)
		{
			this.r0_Cmd	= r0_Cmd;
			this.r1_Code = r1_Code;
			this.r2_TrxId = r2_TrxId;
			this.r6_Order = r6_Order;
			this.hmac = hmac;
			this.requestUrl = requestUrl;

			// Like EposAuthResult, sale uses "1" for success; it adds "-0", which Epos.EposSale
			// sets when the reply carries no code.
			if (r1_Code=="1")
			{
				errMsg =  "创建消费订单成功";
			}
			else if(r1_Code=="66")
			{
				errMsg =  "订单金额过小";
			}
			else if(r1_Code=="1000")
			{
				errMsg =  "商户编号不存在";
			}
			else if(r1_Code=="3001")
			{
				errMsg =  "手机格式错误";
			}
			else if(r1_Code=="3002")
			{
				errMsg =  "创建订单异常";
			}
			else if(r1_Code=="3003")
			{
				errMsg =  "创建交易异常";
			}
			else if(r1_Code=="-100")
			{
				errMsg =  "未知错误";
			}
			else if(r1_Code=="-0")
			{
				errMsg =  "错误异常";
			}
		}

		public string R0_Cmd{get{return r0_Cmd;}}
		public string R1_Code{get{return r1_Code;}}
		public string R2_TrxId{get{return r2_TrxId;}}
		public string R6_Order{get{return r6_Order;}}
		public string Hmac{get{return hmac;}}
		public string ErrMsg{get{return errMsg;}}
		public string RequestUrl{get{return requestUrl;}}
	}
}
