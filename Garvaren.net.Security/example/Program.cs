// Example: makes a key pair, signs messages and checks them with GarvarenVerify.VerifyMessage
// (through the native stand-in stubs/libopenssl, found on LD_LIBRARY_PATH).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Garvaren.net.Security;

public class Program
{
	static void Main()
	{
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
		string publicKey = PublicKeyPem(rsa.ExportParameters(false));
		GarvarenVerify verify = new GarvarenVerify();
		foreach (string message in new[] { "order=A1001&amount=10.00", "订单=A1001&金额=10.00" })
		{
			string signature = Sign(rsa, message);
			Console.WriteLine(message + ": good signature " + verify.VerifyMessage(publicKey, message, signature)
				+ ", changed message " + verify.VerifyMessage(publicKey, message + "0", signature));
		}
	}

	/// <summary>Base64 SHA-1 PKCS#1 v1.5 signature over the message's bytes in the default encoding.</summary>
	public static string Sign(RSACryptoServiceProvider rsa, string message)
	{
		return Convert.ToBase64String(rsa.SignData(Encoding.Default.GetBytes(message), new SHA1CryptoServiceProvider()));
	}

	/// <summary>The public key as PEM SubjectPublicKeyInfo, which net48 can't export itself.</summary>
	public static string PublicKeyPem(RSAParameters key)
	{
		byte[] rsaKey = Der(0x30, Der(0x02, Unsigned(key.Modulus)), Der(0x02, Unsigned(key.Exponent)));
		byte[] algorithm = Der(0x30, new byte[] { 0x06, 0x09, 0x2a, 0x86, 0x48, 0x86, 0xf7, 0x0d, 0x01, 0x01, 0x01, 0x05, 0x00 });
		byte[] info = Der(0x30, algorithm, Der(0x03, new byte[] { 0 }, rsaKey));
		return "-----BEGIN PUBLIC KEY-----\n" + Convert.ToBase64String(info, Base64FormattingOptions.InsertLineBreaks) + "\n-----END PUBLIC KEY-----\n";
	}

	static byte[] Unsigned(byte[] value)
	{
		return value[0] < 0x80 ? value : Der(-1, new byte[] { 0 }, value);
	}

	// tag -1 only joins the parts
	static byte[] Der(int tag, params byte[][] parts)
	{
		List<byte> content = new List<byte>();
		foreach (byte[] part in parts)
			content.AddRange(part);
		if (tag < 0)
			return content.ToArray();
		List<byte> result = new List<byte> { (byte)tag };
		int n = content.Count;
		if (n < 0x80)
			result.Add((byte)n);
		else
		{
			byte[] length = BitConverter.GetBytes(n);
			Array.Reverse(length);
			int skip = Array.FindIndex(length, b => b != 0);
			result.Add((byte)(0x80 | (4 - skip)));
			for (int i = skip; i < 4; i++)
				result.Add(length[i]);
		}
		result.AddRange(content);
		return result.ToArray();
	}
}
