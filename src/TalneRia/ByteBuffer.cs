using System;
using System.IO;

namespace TalneRia
{
	/// <summary>
	/// Collects bytes into one array.
	/// </summary>
	public class ByteBuffer : ByteBufferBase
	{
		public ByteBuffer()
		{
		}

		public void Add(byte[] bs)
		{
			InnerAdd(bs);
		}

		/// <summary>
		/// Reads the stream to its end; returns the number of bytes read.
		/// </summary>
		public int Fill(Stream s)
		{
			byte[] bs = new byte[4096];
			int total = 0;
			int len = s.Read(bs, 0, bs.Length);
			while (len > 0)
			{
				InnerAdd(bs, 0, len);
				total += len;
				len = s.Read(bs, 0, bs.Length);
			}
			return total;
		}

		public byte[] ToArray()
		{
			byte[] bs = new byte[intCount];
			Array.Copy(bsBuffer, bs, intCount);
			return bs;
		}
	}
}
