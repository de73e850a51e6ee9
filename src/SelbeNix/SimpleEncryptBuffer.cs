/*
 * Passes byte chunks to the base class's InnerAdd, either as given, XOR-ed with a one-byte key, or
 * after Base64 decoding. ToArray returns InnerToArray's result.
 */
using System;
using TalneRia;

namespace SelbeNix
{
	/// <summary>
	/// 提供一个内存加密缓冲的解决方案。
	/// </summary>
	public class SimpleEncryptBuffer : BlockBufferBase
	{
		#region 构造函数

		public SimpleEncryptBuffer(){}

		#endregion

		#region 公共方法

		public void Add(byte[] bs)
		{
			InnerAdd(bs);
		}

		public void Add(byte[] bs,byte key)
		{
			// This loop XORs the caller's own array in place.
			for(int i=0;i<bs.Length;i++) bs[i] =(byte) (bs[i] ^ key);
			InnerAdd(bs);
		}

		public void Add(string Base64)
		{
			InnerAdd(Convert.FromBase64String(Base64));
		}

		public void Add(string Base64,byte key)
		{
			Add(Convert.FromBase64String(Base64),key);
		}

		public byte[] ToArray()
		{
			return InnerToArray();
		}

		#endregion
	}
}
