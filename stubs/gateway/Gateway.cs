// Stand-in for the payment gateway that com.ralvatec.Epos talks to (it can't be had here).
// An HTTP server on 127.0.0.1 for one merchant id and key: it checks each request's hmac with
// Digest.HmacSign over the fields Epos signs, keeps the orders it is given, answers in the
// gateway's name=value lines with its own hmac, and sends the signed callback to p8_Url.
namespace com.ralvatec.stubs
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Globalization;
	using System.Net;
	using System.Text;
	using System.Threading;
	using System.Web;

	public class Gateway
	{
		class Order { public string Cmd, OrderId, TrxId, State; public decimal Amount; }

		static readonly Encoding gb2312 = Encoding.GetEncoding("gb2312");
		static readonly Dictionary<string, string[]> signedFields = new Dictionary<string, string[]>
		{
			{ "EposAuth", new[] { "p1_MerId", "p2_Order", "p4_Cur", "p5_Pid", "p8_Url", "pa_CredType", "pb_CredCode", "pd_FrpId", "pe_BuyerTel", "pf_BuyerName", "pm_Period", "pn_Unit", "pt_ActId", "pa0_Mode", "pa1_AuthorizeAmount", "pa2_ExpireYear", "pa3_ExpireMonth", "pa4_CVV", "pa5_BankBranch", "pa6_CardType" } },
			{ "EposConf", new[] { "p1_MerId", "p3_Amt", "p4_Cur", "pb_TrxId" } },
			{ "EposCancel", new[] { "p1_MerId", "pb_TrxId" } },
			{ "EposSale", new[] { "p1_MerId", "p2_Order", "p3_Amt", "p4_Cur", "p5_Pid", "p8_Url", "pa_CredType", "pb_CredCode", "pd_FrpId", "pe_BuyerTel", "pf_BuyerName", "pt_ActId", "pa0_Mode", "pa2_ExpireYear", "pa3_ExpireMonth", "pa4_CVV", "pa5_BankBranch", "pa6_CardType" } },
		};

		readonly string merId, key;
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
		int lastTrxId;

		public Gateway(int port, string merId, string key)
		{
			this.merId = merId;
			this.key = key;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(() => { while (listener.IsListening) Serve(listener.GetContext()); }) { IsBackground = true }.Start();
		}

		void Serve(HttpListenerContext context)
		{
			string raw = context.Request.RawUrl;
			NameValueCollection p = HttpUtility.ParseQueryString(raw.IndexOf('?') < 0 ? "" : raw.Substring(raw.IndexOf('?') + 1), gb2312);
			string cmd = p["p0_Cmd"] ?? "";
			Order order = null;
			string code = Handle(cmd, p, ref order);
			string[] answer = { cmd, code, order == null ? "" : order.TrxId, order == null ? p["p2_Order"] : order.OrderId };
			StringBuilder body = new StringBuilder();
			body.Append("r0_Cmd=" + Encode(answer[0]) + "\nr1_Code=" + answer[1] + "\nr2_TrxId=" + answer[2] + "\nr6_Order=" + Encode(answer[3]) + "\n");
			if (cmd == "EposAuth")
				body.Append("ru_Timeout=" + Encode(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss")) + "\n");
			body.Append("hmac=" + Digest.HmacSign(string.Concat(answer), key) + "\n");
			byte[] bytes = gb2312.GetBytes(body.ToString());
			context.Response.ContentType = "text/plain; charset=gb2312";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
			if (code == "1" && !string.IsNullOrEmpty(p["p8_Url"]))
				ThreadPool.QueueUserWorkItem(delegate { Callback(p["p8_Url"], order); });
		}

		string Handle(string cmd, NameValueCollection p, ref Order order)
		{
			if (!signedFields.ContainsKey(cmd))
				return "-100";
			if (p["p1_MerId"] != merId)
				return "1000";
			StringBuilder hmacStr = new StringBuilder(cmd);
			foreach (string name in signedFields[cmd])
				hmacStr.Append(p[name]);
			if (p["hmac"] != Digest.HmacSign(hmacStr.ToString(), key))
				return "-100";
			lock (orders)
			{
				if (cmd == "EposAuth" || cmd == "EposSale")
				{
					decimal amount = Amount(p[cmd == "EposAuth" ? "pa1_AuthorizeAmount" : "p3_Amt"]);
					if (amount < 0.01m)
						return "66";
					order = new Order { Cmd = cmd, OrderId = p["p2_Order"], TrxId = (++lastTrxId).ToString("D12"), Amount = amount, State = cmd == "EposAuth" ? "authorised" : "sold" };
					orders[order.TrxId] = order;
					return "1";
				}
				if (!orders.TryGetValue(p["pb_TrxId"] ?? "", out order) || order.Cmd != "EposAuth")
				{
					order = null;
					return "3";
				}
				if (cmd == "EposCancel")
				{
					if (order.State != "authorised")
						return "3005";
					order.State = "cancelled";
					return "5";
				}
				decimal confirmed = Amount(p["p3_Amt"]);
				if (confirmed < 0.01m)
					return "66";
				if (order.State != "authorised" || confirmed > order.Amount)
					return "3006";
				order.State = "confirmed";
				return "4";
			}
		}

		void Callback(string url, Order order)
		{
			string amount = order.Amount.ToString("0.00", CultureInfo.InvariantCulture);
			string hmac = Digest.HmacSign(merId + order.Cmd + "1" + order.OrderId + order.TrxId + amount, key);
			string query = "r0_Cmd=" + order.Cmd + "&r1_Code=1&ra_Order=" + Encode(order.OrderId) + "&rb_TrxId=" + order.TrxId + "&rc_Amt=" + amount + "&hmac=" + hmac;
			try
			{
				new WebClient().DownloadData(url + (url.IndexOf('?') < 0 ? "?" : "&") + query);
			}
			catch (WebException e)
			{
				Console.Error.WriteLine("callback to " + url + " failed: " + e.Message);
			}
		}

		static decimal Amount(string value)
		{
			decimal amount;
			return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) ? amount : 0;
		}

		static string Encode(string value)
		{
			return HttpUtility.UrlEncode(value ?? "", gb2312);
		}

		// gateway.exe <port> <merchant id> <key>
		static void Main(string[] args)
		{
			new Gateway(int.Parse(args[0]), args[1], args[2]).Start();
			Console.WriteLine("gateway stand-in on http://127.0.0.1:" + args[0] + "/app-merchant-proxy/command for merchant " + args[1]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
