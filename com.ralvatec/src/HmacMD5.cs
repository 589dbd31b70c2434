/*
 * Holds an MD5 hasher for step-by-step use: the constructor calls init to start a new hash, update
 * adds bytes, and finalize closes the hash and returns its 16-byte digest.
 */
namespace com.ralvatec{
	using System.Security.Cryptography;

	/// <summary>
	/// 增量MD5，供Digest.HmacSign使用，计算交给System.Security.Cryptography.MD5。
	/// </summary>
	public class HmacMD5
	{
		private MD5 md5;

		public HmacMD5()
		{
			init();
		}

		public void init()
		{
			md5 = MD5.Create();
		}

		public void update(byte[] input, uint inputLen)
		{
			md5.TransformBlock(input, 0, (int)inputLen, null, 0);
		}

		public byte[] finalize()
		{
			md5.TransformFinalBlock(new byte[0], 0, 0);
			return md5.Hash;
		}
	}
}
