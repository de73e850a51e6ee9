/*
 * Writes values to a stream in the layout StreamValueReader reads. Numbers are written as
 * BitConverter bytes, and byte blocks and strings are prefixed with a 4-byte length or, for the
 * small forms, a 1-byte length. Every byte goes through InnerWrite or InnerWriteByte, which pass
 * it through the optional Encrypter first.
 */
using System;
using System.IO;
using System.Text;

namespace TalneRia
{
	public class StreamValueWriter
	{
		protected SelbeNix.IEncrypt myEncrypter=null;
		protected Stream myStream=null;
		protected Encoding myContentEncoding=Encoding.GetEncoding(936);
		public StreamValueWriter()
		{
		}
		public StreamValueWriter(Stream s)
		{
			myStream=s;
		}
		public StreamValueWriter(Stream s,Encoding vContentEncoding)
		{
			myStream=s;
			myContentEncoding=vContentEncoding;

		}
		public SelbeNix.IEncrypt Encrypter
		{
			get{return myEncrypter;}
			set{myEncrypter=value;}
		}

		public System.IO.Stream Stream
		{
			get{return myStream;}
			set{myStream=value;}
		}
		public System.Text.Encoding ContentEncoding
		{
			get{return myContentEncoding;}
			set{myContentEncoding=value;}
		}

		protected virtual void InnerWriteByte(byte bt)
		{
			if(myEncrypter==null)myStream.WriteByte(bt);
			else myStream.WriteByte(myEncrypter.Encrypt(bt));
		}
		protected virtual void InnerWrite(byte[] bs)
		{
			if(bs==null || bs.Length==0)return;
			// Clone first so any in-place encryption leaves the caller's array unchanged.
			if(myEncrypter!=null){bs=(byte[])bs.Clone();myEncrypter.Encrypt(bs);}
			this.myStream.Write(bs,0,bs.Length);
		}

		public void DirectWrite(byte[] bs)
		{
			InnerWrite(bs);
		}


		
		
		public void WriteSmallVarBinary(byte[] bs)
		{
			// The length has to fit one byte, so at most 255 bytes are allowed; null throws the
			// same exception.
			if(bs==null || bs.Length>255)throw new System.ArgumentException("最多只能填写255个字节");
			InnerWriteByte((byte)bs.Length);
			InnerWrite(bs);
		}
		public void WriteVarBinary(byte[] bs)
		{
			if(bs==null || bs.Length==0)
			{
				// Null and empty both write a zero length, which ReadVarBinary turns back into
				// null.
				InnerWrite(BitConverter.GetBytes(0));
			}
			else
			{
				//最大字节数 2GB
				//长度
				InnerWrite(BitConverter.GetBytes(bs.Length));
				InnerWrite(bs);
			}
		
		}


		public void WriteSmallString(string txt)
		{	
			// The byte count is checked before encoding, so oversized text fails without writing
			// anything; a null txt makes GetByteCount throw.
			int len=myContentEncoding.GetByteCount(txt);
			if(len>255)throw new System.ArgumentException("最多只能填写255个字节");
			byte[] bs=myContentEncoding.GetBytes(txt);
			WriteSmallVarBinary( bs);

		}

		public void Write(int[] values)
		{
			// Collects all values, 4 bytes each, and writes them in one InnerWrite call, so the
			// whole block is encrypted together.
			ByteBuffer bb=new ByteBuffer();
			for(int szi=0;szi<values.Length;szi++)
			{
				bb.Add(BitConverter.GetBytes(values[szi]));
			}
			InnerWrite(bb.ToArray());
		}
		public void Write(string txt)
		{
			// Both null and an empty string come back from ReadString as null.
			if(txt==null)WriteVarBinary(null);
			else WriteVarBinary(myContentEncoding.GetBytes(txt));

		}
		public void Write(byte[] bs)
		{
			WriteVarBinary(bs);
		}
		public void Write(byte vValue)
		{
			InnerWriteByte(vValue);
		}
		public void Write(Int16 vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(Int32 vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(Int64 vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(UInt16 vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(UInt32 vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(UInt64 vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(float vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(double vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(bool vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(char vValue)
		{
			InnerWrite(BitConverter.GetBytes(vValue));
		}
		public void Write(decimal vValue)
		{
			// Writes the four ints from GetBits, 16 bytes in all, which ReadDecimal reads back.
			int[] bits=decimal.GetBits(vValue);
			//scale is bits x00FF0000 ;
			Write(bits);
		}
		public void Write(System.DateTime vValue)
		{
			// Only the ticks are stored, so the DateTimeKind is not kept.
			InnerWrite(BitConverter.GetBytes(vValue.Ticks));
		}
		public void Write(Guid vValue)
		{
			InnerWrite(vValue.ToByteArray());
		}

	}
}
