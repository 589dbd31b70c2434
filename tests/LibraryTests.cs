/*
 * Checks three library helpers on their own. The first is HMAC signing against fixed key, data and
 * digest triples. The second pulls one field out of a newline-separated answer and decodes it as
 * GB2312. The third verifies RSA signatures over plain and non-ASCII messages.
 */
using System.Security.Cryptography;
using com.ralvatec;
using Garvaren.net.Security;
using Xunit;

public class LibraryTests
{
	[Theory]
	[InlineData("\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b\x0b", "Hi There", "9294727a3638bb1c13f48ef8158bfc9d")]
	[InlineData("Jefe", "what do ya want for nothing?", "750c783e6ab0b503eaa86e310a5db738")]
	[InlineData("\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c\x0c", "Test With Truncation", "56461ef2342edc00f9bab995690efd4c")]
	public void HmacSignMatchesRfc2202(string key, string data, string digest)
	{
		// HmacSign takes the data before the key and returns lowercase hex.
		Assert.Equal(digest, Digest.HmacSign(data, key));
	}

	[Fact]
	public void FormatQueryStringDecodesGb2312()
	{
		string answer = "r0_Cmd=EposAuth\nr6_Order=%B2%E2%CA%D4\nhmac=ab";
		// The percent-escaped bytes are decoded as GB2312. A field that is absent comes back as an
		// empty string, not null.
		Assert.Equal("测试", FormatQueryString.GetQueryString("r6_Order", answer));
		Assert.Equal("", FormatQueryString.GetQueryString("r1_Code", answer));
	}

	[Fact]
	public void VerifyMessageChecksTheSignature()
	{
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
		string publicKey = Program.PublicKeyPem(rsa.ExportParameters(false));
		GarvarenVerify verify = new GarvarenVerify();
		// VerifyMessage returns 1 when the signature matches the message and 0 when the message
		// differs. The third call shows that Chinese text verifies too.
		Assert.Equal(1, verify.VerifyMessage(publicKey, "order=A1&amount=10.00", Program.Sign(rsa, "order=A1&amount=10.00")));
		Assert.Equal(0, verify.VerifyMessage(publicKey, "order=A1&amount=99.00", Program.Sign(rsa, "order=A1&amount=10.00")));
		Assert.Equal(1, verify.VerifyMessage(publicKey, "订单=A1&金额=10.00", Program.Sign(rsa, "订单=A1&金额=10.00")));
	}
}
