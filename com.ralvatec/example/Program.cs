// Example: runs the Epos calls against the gateway stand-in (stubs/gateway), started beforehand.
// epos-example.exe <gateway port> <merchant id> <key> <callback port>
using System;
using System.Collections.Specialized;
using System.Net;
using com.ralvatec;

/// <summary>
/// Node adds nothing to Epos; it only gives the example an instance through which
/// NodeAuthorizationURL can be assigned.
/// </summary>
class Node : Epos
{
}

class Program
{
	/// <summary>
	/// Query values of the latest notification; Receive overwrites them, so each verify call must
	/// follow its own Receive.
	/// </summary>
	static NameValueCollection callback;

	static void Main(string[] args)
	{
		string merId = args[1], key = args[2], notify = "http://127.0.0.1:" + args[3] + "/notify/";
		// The gateway command URL is built from the first argument and assigned before any Epos
		// call is made.
		new Node().NodeAuthorizationURL = "http://127.0.0.1:" + args[0] + "/app-merchant-proxy/command";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(notify);
		listener.Start();

		EposAuthResult auth = Epos.EposAuth(merId, key, "A1001", "CNY", "测试商品", notify, "", "", "", "13800138000", "张三", "1", "day", "", "", "10.00", "", "", "", "", "");
		Console.WriteLine("EposAuth: " + auth.R1_Code + " " + auth.ErrMsg);
		// Blocks until one request reaches the notify prefix, so the gateway must call back before
		// the program continues.
		Receive(listener);
		Console.WriteLine("  callback verified: " + Epos.EposAuthVerifyCallback(merId, key, callback["r0_Cmd"], callback["r1_Code"], callback["ra_Order"], callback["rb_TrxId"], callback["rc_Amt"], callback["hmac"]));

		// Confirms the first authorization by its R2_TrxId, using the same 10.00 amount.
		EposConfResult conf = Epos.EposConf(merId, key, "10.00", "CNY", auth.R2_TrxId);
		Console.WriteLine("EposConf: " + conf.R1_Code + " " + conf.ErrMsg);

		// An empty notify URL is passed here, so no notification is awaited before this second
		// authorization is cancelled.
		EposAuthResult other = Epos.EposAuth(merId, key, "A1002", "CNY", "测试商品", "", "", "", "", "13800138000", "张三", "1", "day", "", "", "20.00", "", "", "", "", "");
		EposCancelResult cancel = Epos.EposCancel(merId, key, other.R2_TrxId);
		Console.WriteLine("EposCancel: " + cancel.R1_Code + " " + cancel.ErrMsg);

		EposSaleResult sale = Epos.EposSale(merId, key, "S2001", "5.50", "CNY", "测试商品", notify, "", "", "", "13800138000", "张三", "", "", "", "", "", "", "");
		Console.WriteLine("EposSale: " + sale.R1_Code + " " + sale.ErrMsg);
		Receive(listener);
		Console.WriteLine("  callback verified: " + Epos.EposSaleVerifyCallback(merId, key, callback["r0_Cmd"], callback["r1_Code"], callback["ra_Order"], callback["rb_TrxId"], callback["rc_Amt"], callback["hmac"]));
	}

	static void Receive(HttpListener listener)
	{
		HttpListenerContext context = listener.GetContext();
		string raw = context.Request.RawUrl;
		// Parses everything after the first '?' as gb2312; if there is no '?', IndexOf gives -1
		// and the whole raw URL is parsed.
		callback = System.Web.HttpUtility.ParseQueryString(raw.Substring(raw.IndexOf('?') + 1), System.Text.Encoding.GetEncoding("gb2312"));
		context.Response.Close();
	}
}
