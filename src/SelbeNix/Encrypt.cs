/*
 * Pairs byte-level encryption and decryption contracts, each working on one byte, on a whole array
 * in place, or on an array slice.
 */
using System.Security;

namespace SelbeNix
{
	/// <summary>
	/// 加密接口定义
	/// </summary>
	public interface IEncrypt
	{
		byte Encrypt(byte bt);
		void Encrypt(byte[] bs);
		/// <summary>
		/// Works on Length bytes starting at StartIndex.
		/// </summary>
		void Encrypt(byte[] bs, int StartIndex, int Length);
	}

	/// <summary>
	/// 解密接口定义
	/// </summary>
	public interface IDecrypt
	{
		byte Decrypt(byte bt);
		void Decrypt(byte[] bs);
		void Decrypt(byte[] bs, int StartIndex, int Length);
	}
}
