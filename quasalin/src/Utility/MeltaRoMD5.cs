/*
 * Provides two unrelated services: MD5Encrypt returns a hex MD5 digest, while the other public
 * methods encrypt or decrypt Base64 text with DES, using the key and IV stored in this class. The
 * DES methods share the mCSP field, so each public one first recreates it through SetEnc and loads
 * the key and IV, and only then calls EncryptString or DecryptString. The private helpers depend
 * on that setup and fail on a fresh instance.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace quasalin.Utility
{
	public class MeltaRoMD5
	{
		/// <summary>
		/// Null until a public DES method runs. Each call replaces it, so concurrent calls on one
		/// instance overwrite each other's provider.
		/// </summary>
		private SymmetricAlgorithm mCSP;

		public MeltaRoMD5()
		{
		}

		/// <summary>
		/// Text is encoded with the server's default code page before hashing; each of the 16
		/// digest bytes becomes two lowercase hex digits, giving 32 characters.
		/// </summary>
		public string MD5Encrypt(string txtEncrypt,int number)//md5加密
		{
			byte[] convertedBytes;
			convertedBytes = System.Text.Encoding.Default.GetBytes(txtEncrypt);

			MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

			convertedBytes = md5Hasher.ComputeHash(convertedBytes);

			string md5Encrypt = "";
			for(int i =0; i < convertedBytes.Length; i++)
				md5Encrypt += convertedBytes[i].ToString("x").PadLeft(2, '0');

			// number 16 returns the middle 16 hex digits, characters 8 through 23; any other value
			// returns all 32.
			if(number == 16)
				return md5Encrypt.Substring(8,16);
			else
				return md5Encrypt;
		}

		/// <summary>
		/// Decrypts Base64 DES output back to UTF-8 text, reversing MD5EncryptWithoutKeys and
		/// LicxEncrypt.
		/// </summary>
		public string MD5Decrypt2(string txtOriginal)//解密
		{
			btnKeyGen();
			btnIVGen();
			return DecryptString(txtOriginal);
		}

		public string LicxDecrypt(string txtOriginal)//license通信解密
		{			
			mCSP = SetEnc();
			// DES requires an 8-byte key and IV; assigning any other length throws.
			byte[] tmpEncKey = Convert.FromBase64String("S0VZS0VZMDE=");
			mCSP.Key = tmpEncKey;

			byte[] tmpEncIV = Convert.FromBase64String("SVZJVklWMDE=");
			mCSP.IV = tmpEncIV;
			return DecryptString(txtOriginal);
		}

		public string LicxEncrypt(string txtOriginal)//license通信加密
		{
			mCSP = SetEnc();

			byte[] tmpEncKey = Convert.FromBase64String("S0VZS0VZMDE=");
			mCSP.Key = tmpEncKey;

			byte[] tmpEncIV = Convert.FromBase64String("SVZJVklWMDE=");
			mCSP.IV = tmpEncIV;

			return EncryptString(txtOriginal);
		}

		/// <summary>
		/// Encrypts UTF-8 text with DES and returns Base64; the result matches LicxEncrypt for the
		/// same input because both load the same key and IV.
		/// </summary>
		public string MD5EncryptWithoutKeys(string source)//加密
		{
			btnKeyGen();
			btnIVGen();
			ICryptoTransform ct = mCSP.CreateEncryptor();
			byte[] bytIn = System.Text.UTF8Encoding.UTF8.GetBytes(source);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
			cs.Write(bytIn, 0, bytIn.Length);
			// FlushFinalBlock writes the padded last block; without it the output would be cut
			// short.
			cs.FlushFinalBlock();
			cs.Close();
			return Convert.ToBase64String(ms.ToArray());
		}

		/// <summary>
		/// Must run before btnIVGen, because this creates the provider that btnIVGen configures.
		/// </summary>
		private void btnKeyGen()//设置密钥
		{
			mCSP = SetEnc();
			byte[] tmpEncKey = Convert.FromBase64String("S0VZS0VZMDE=");
			mCSP.Key = tmpEncKey;
		}

		private void btnIVGen()//设置向量
		{
			byte[] tmpEncIV = Convert.FromBase64String("SVZJVklWMDE=");
			mCSP.IV = tmpEncIV;
		}

		private string EncryptString(string Value)//加密
		{
			ICryptoTransform ct = mCSP.CreateEncryptor(mCSP.Key, mCSP.IV);
			byte[] byt = System.Text.UTF8Encoding.UTF8.GetBytes(Value);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
			cs.Write(byt, 0, byt.Length);
			cs.FlushFinalBlock();
			cs.Close();
			return Convert.ToBase64String(ms.ToArray());
		}

		private string DecryptString(string Value)//解密
		{
			ICryptoTransform ct = mCSP.CreateDecryptor(mCSP.Key, mCSP.IV);
			// Invalid Base64 throws a FormatException here, and a wrong key or damaged data throws
			// a CryptographicException on the padding at FlushFinalBlock; neither is caught.
			byte[] byt = Convert.FromBase64String(Value);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
			cs.Write(byt, 0, byt.Length);
			cs.FlushFinalBlock();
			cs.Close();
			return System.Text.UTF8Encoding.UTF8.GetString(ms.ToArray());
		}

		private SymmetricAlgorithm SetEnc()
		{
			// A new provider uses the DES defaults, CBC mode with PKCS7 padding, which both
			// directions rely on.
			return new DESCryptoServiceProvider();
		}
	}
}
