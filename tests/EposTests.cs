/*
 * Drives the payment client against a local stub gateway, plus a listener that receives the
 * gateway's notify callback. The gateway is started once and kept in a static field; a new
 * listener is opened for each test. Each test places an order and reads the callback's query
 * string. It checks that the signature verifiers accept the callback as sent but reject an altered
 * amount or hmac. It then confirms or cancels the authorisation and checks the gateway's result
 * codes. The listener starts in the constructor, before any order is sent, so it is already bound
 * when the gateway calls back.
 */
using System.Collections.Specialized;
using System.Net;
using System.Threading.Tasks;
using com.ralvatec;
using com.ralvatec.stubs;
using Xunit;

public class EposTests : System.IDisposable
{
	/// <summary>
	/// An empty subclass, used only to set NodeAuthorizationURL to the stub's command path.
	/// </summary>
	class Node : Epos
	{
	}

	const string MerId = "10012", Key = "k3yS3cret", Notify = "http://127.0.0.1:18191/notify/";
	static Gateway gateway;
	HttpListener listener = new HttpListener();

	public EposTests()
	{
		// xUnit builds a new instance per test, so the static check starts the gateway only once
		// and later tests reuse it.
		if (gateway == null)
		{
			gateway = new Gateway(18190, MerId, Key);
			gateway.Start();
		}
		new Node().NodeAuthorizationURL = "http://127.0.0.1:18190/app-merchant-proxy/command";
		listener.Prefixes.Add(Notify);
		listener.Start();
	}

	public void Dispose()
	{
		// Closing the listener frees the notify prefix so that the next test's listener can bind
		// to it.
		listener.Close();
	}

	NameValueCollection Callback()
	{
		// Waits up to 10 seconds for one callback and closes the response so the gateway is not
		// left waiting. It decodes the query string as GB2312 so that Chinese values come through
		// intact.
		Task<HttpListenerContext> context = listener.GetContextAsync();
		Assert.True(context.Wait(10000), "no callback");
		string raw = context.Result.Request.RawUrl;
		context.Result.Response.Close();
		return System.Web.HttpUtility.ParseQueryString(raw.Substring(raw.IndexOf('?') + 1), System.Text.Encoding.GetEncoding("gb2312"));
	}

	static EposAuthResult Auth(string order, string amount, string key = Key)
	{
		// key defaults to the merchant's key so the refusal test can pass a wrong one in its
		// place.
		return Epos.EposAuth(MerId, key, order, "CNY", "测试商品", Notify, "", "", "", "13800138000", "张三", "1", "day", "", "", amount, "", "", "", "", "");
	}

	[Fact]
	public void AuthCallbackVerifiesAndConfirmTakesTheAmountOnce()
	{
		EposAuthResult auth = Auth("A1", "10.00");
		Assert.Equal(new[] { "EposAuth", "1", "创建预授权订单成功", "A1" }, new[] { auth.R0_Cmd, auth.R1_Code, auth.ErrMsg, auth.R6_Order });
		NameValueCollection c = Callback();
		Assert.Equal(auth.R2_TrxId, c["rb_TrxId"]);
		Assert.True(Epos.EposAuthVerifyCallback(MerId, Key, c["r0_Cmd"], c["r1_Code"], c["ra_Order"], c["rb_TrxId"], c["rc_Amt"], c["hmac"]));
		// Changing only the amount must fail, because the hmac covers rc_Amt.
		Assert.False(Epos.EposAuthVerifyCallback(MerId, Key, c["r0_Cmd"], c["r1_Code"], c["ra_Order"], c["rb_TrxId"], "99.00", c["hmac"]));
		// Replacing just the first hex digit of the hmac is enough to fail verification.
		Assert.False(Epos.EposAuthVerifyCallback(MerId, Key, c["r0_Cmd"], c["r1_Code"], c["ra_Order"], c["rb_TrxId"], c["rc_Amt"], "0" + c["hmac"].Substring(1)));

		EposConfResult conf = Epos.EposConf(MerId, Key, "10.00", "CNY", auth.R2_TrxId);
		// Code 4 marks a successful confirm. A second confirm then gets 3006 and a cancel gets
		// 3005, because the order has already been taken.
		Assert.Equal(new[] { "4", "确认扣款成功", "A1" }, new[] { conf.R1_Code, conf.ErrMsg, conf.R6_Order });
		Assert.Equal("3006", Epos.EposConf(MerId, Key, "10.00", "CNY", auth.R2_TrxId).R1_Code);
		Assert.Equal("3005", Epos.EposCancel(MerId, Key, auth.R2_TrxId).R1_Code);
	}

	[Fact]
	public void CancelOfAnAuthorisedOrderAndOfNone()
	{
		EposAuthResult auth = Auth("A2", "20.00");
		Callback();
		EposCancelResult cancel = Epos.EposCancel(MerId, Key, auth.R2_TrxId);
		Assert.Equal(new[] { "5", "撤销预授权订单成功" }, new[] { cancel.R1_Code, cancel.ErrMsg });
		// After a cancel, a confirm of the same transaction gets 3006. An unknown transaction ID
		// gets code 3.
		Assert.Equal("3006", Epos.EposConf(MerId, Key, "20.00", "CNY", auth.R2_TrxId).R1_Code);
		cancel = Epos.EposCancel(MerId, Key, "999999");
		Assert.Equal(new[] { "3", "该笔订单不存在" }, new[] { cancel.R1_Code, cancel.ErrMsg });
	}

	[Fact]
	public void SaleCallbackVerifies()
	{
		EposSaleResult sale = Epos.EposSale(MerId, Key, "S1", "5.50", "CNY", "测试商品", Notify, "", "", "", "13800138000", "张三", "", "", "", "", "", "", "");
		Assert.Equal(new[] { "EposSale", "1", "创建消费订单成功" }, new[] { sale.R0_Cmd, sale.R1_Code, sale.ErrMsg });
		NameValueCollection c = Callback();
		Assert.Equal(new[] { "S1", "5.50" }, new[] { c["ra_Order"], c["rc_Amt"] });
		Assert.True(Epos.EposSaleVerifyCallback(MerId, Key, c["r0_Cmd"], c["r1_Code"], c["ra_Order"], c["rb_TrxId"], c["rc_Amt"], c["hmac"]));
		// An upper-cased hmac with an extra digit appended does not verify.
		Assert.False(Epos.EposSaleVerifyCallback(MerId, Key, c["r0_Cmd"], c["r1_Code"], c["ra_Order"], c["rb_TrxId"], c["rc_Amt"], c["hmac"].ToUpper() + "0"));
	}

	[Fact]
	public void GatewayRefusesWrongKeyUnknownMerchantAndSmallAmount()
	{
		// A wrong key returns -100, an unknown merchant 1000, and an amount of 0.00 returns 66.
		Assert.Equal("-100", Auth("A3", "10.00", "wrong").R1_Code);
		EposConfResult conf = Epos.EposConf("99999", Key, "1.00", "CNY", "1");
		Assert.Equal(new[] { "1000", "商户编号不存在" }, new[] { conf.R1_Code, conf.ErrMsg });
		EposAuthResult auth = Auth("A4", "0.00");
		Assert.Equal(new[] { "66", "订单金额过小" }, new[] { auth.R1_Code, auth.ErrMsg });
	}
}
