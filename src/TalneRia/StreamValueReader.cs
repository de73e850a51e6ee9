/*
 * Reads values back from a stream in the layout StreamValueWriter produces. Fixed-size numbers are
 * decoded through BitConverter, and byte blocks and strings are preceded by a 4-byte or 1-byte
 * length. Every read passes through AfterRead, which hands the raw bytes to the optional
 * Decrypter, so a reader needs the same cipher as the writer that filled the stream. Reads that
 * hit the end of the stream return null or a sentinel value and set BadRead. Callers check BadRead
 * after each call because the sentinel can also be a real value.
 */
using System;
using System.IO;
using System.Text;
namespace TalneRia
{
	public class StreamValueReader
	{
		protected SelbeNix.IDecrypt myDecrypter=null;
		protected bool bolBadRead=false;
		protected Stream myStream=null;
		/// <summary>
		/// Text decoding defaults to code page 936 unless a constructor or ContentEncoding sets
		/// another; it has to match the encoding the writer used.
		/// </summary>
		protected Encoding myContentEncoding=Encoding.GetEncoding(936);
		public StreamValueReader()
		{
		}
		public StreamValueReader(Stream s)
		{
			myStream=s;
		}
		public StreamValueReader(Stream s,Encoding vContentEncoding)
		{
			myStream=s;
			myContentEncoding=vContentEncoding;

		}
		public SelbeNix.IDecrypt Decrypter
		{
			get{return myDecrypter;}
			set{myDecrypter=value;}
		}
		/// <summary>
		///  获取一个值，指示上次调用 ReadXXX(...) 方法是否成功。
		/// </summary>
		public bool BadRead
		{
			get{return bolBadRead;}
		}

		public Stream Stream
		{
			get{return myStream;}
			set{myStream=value;}
		}
		public System.Text.Encoding ContentEncoding
		{
			get{return myContentEncoding;}
			set{myContentEncoding=value;}
		}

		protected virtual byte AfterRead(byte bt)
		{
			if(myDecrypter!=null)return myDecrypter.Decrypt(bt);
			return bt;
		}
		protected virtual byte[] AfterRead(byte[] bs)
		{
			// The result of Decrypt is not used, so the returned array holds whatever the call
			// leaves in bs.
			if(myDecrypter!=null)myDecrypter.Decrypt(bs);
			return bs;

		}
		/// <summary>
		/// Consumes bs.Length bytes whether or not they match; an empty bs makes ReadBytes return
		/// null, so the result is false.
		/// </summary>
		public bool CompareRead(byte[] bs)
		{
			byte[] bs2=this.ReadBytes(bs.Length);
			if(bs2==null)return false;
			for(int szi=0;szi<bs.Length;szi++)
			{
				if(bs[szi]!=bs2[szi])
				{
					return false;
				}

			}
			return true;
		}

		public byte[] ReadBytes(int Size)
		{
			if(Size==0)return null;
			if(Size<0)throw new System.ArgumentException("参数 Size 必须大于 0 ");
			this.bolBadRead=true;
			byte[] bs=new byte[Size];
			// A single Read call has to deliver all Size bytes; a shorter read returns null and
			// leaves BadRead true.
			int vSize= this.myStream.Read(bs,0,bs.Length);
			if(vSize==bs.Length)
			{
				this.bolBadRead=false;
				bs=this.AfterRead(bs);
				return bs;
			}
			else
			{
				return null;
			}
		}
		public byte[] ReadVarBytes(int MaxLen)
		{
			if(MaxLen==0)return null;
			if(MaxLen<0)throw new System.ArgumentException("参数 MaxLen 必须大于 0 ");
			this.bolBadRead=true;
			byte[] bs=this.ReadAvailable(MaxLen);
			int vSize=bs.Length;
			if(vSize<=0)
			{
				return null;
			}
			else
			{
				this.bolBadRead=false;
				bs=this.AfterRead(bs);
				return bs;

			}
		}

		private byte[] ReadAvailable(int MaxLen)
		{
			MemoryStream ms=new MemoryStream();
			// The buffer is capped at 81920 bytes: with MaxLen 100000 the loop reads up to 81920,
			// then up to the remaining 18080, and stops early when Read returns 0.
			byte[] buf=new byte[Math.Min(MaxLen,81920)];
			while(ms.Length<MaxLen)
			{
				int vCount=this.myStream.Read(buf,0,(int)Math.Min((long)buf.Length,MaxLen-ms.Length));
				if(vCount<=0)break;
				ms.Write(buf,0,vCount);
			}
			return ms.ToArray();
		}
		
		public byte[] ReadSmallVarBinary()
		{
			int sz=this.myStream.ReadByte();
			if(sz==-1)return null;
			// The length byte is decrypted too, matching the writer's InnerWriteByte.
			sz=this.AfterRead((byte)sz);
			return ReadVarBytes(sz);
	
		}
		public byte[] ReadVarBinary()
		{
			byte[] bs=this.ReadBytes(4);
			if(bs==null)return null;
			int sz=  BitConverter.ToInt32(bs,0);
			// Only a stored length of int.MinValue gives null here; zero also gives null, from
			// ReadVarBytes, and other negative lengths throw.
			if(sz==int.MinValue)return null;
			return ReadVarBytes(sz);
		}
		public string ReadSmallString()
		{
			byte[] bs=this.ReadSmallVarBinary();
			if(bs==null)return null;
			return myContentEncoding.GetString(bs);


		}
		public string ReadString()
		{
			byte[] bs=this.ReadVarBinary();
			if(bs==null)return null;
			return myContentEncoding.GetString(bs);

		}

		public byte ReadByte()
		{
			int bt=myStream.ReadByte();
			if(bt==-1)
			{
				bolBadRead=true;
				return 0;
			}
			else
			{
				bt=this.AfterRead((byte)bt);
				bolBadRead=false;
				return (byte)bt;
			}
		}
		
		public short ReadInt16()
		{
			byte[] bs=this.ReadBytes(2);
			if(bs==null)return short.MinValue;
			else return BitConverter.ToInt16(bs,0);

		}
		public int ReadInt32()
		{
			byte[] bs=this.ReadBytes(4);
			if(bs==null)return int.MinValue;
			else return BitConverter.ToInt32(bs,0);
		}
		public int[] ReadInt32s(int ValueCount)
		{
			// ValueCount 3 reads 12 bytes and takes element i from offset i*4; ValueCount 0 yields
			// null.
			byte[] bs=this.ReadBytes(ValueCount*4);
			if(bs==null)return null;
			else 
			{
				int[] bs3=new int[ValueCount];
				for(int szi=0;szi<ValueCount;szi++)
				{
					bs3[szi]=BitConverter.ToInt32(bs,szi*4);
				}
				return bs3;
			
			}
		}
		public Int64 ReadInt64()
		{
			byte[] bs=this.ReadBytes(8);
			if(bs==null)return Int64.MinValue;
			else return BitConverter.ToInt64(bs,0);
		}

		public ushort ReadUInt16()
		{
			byte[] bs=this.ReadBytes(2);
			if(bs==null)return 0;
			else return BitConverter.ToUInt16(bs,0);

		}
		public uint ReadUInt32()
		{
			byte[] bs=this.ReadBytes(4);
			if(bs==null)return 0;
			else return BitConverter.ToUInt32(bs,0);
		}
		public UInt64 ReadUInt64()
		{
			byte[] bs=this.ReadBytes(8);
			if(bs==null)return 0;
			else return BitConverter.ToUInt64(bs,0);
		}


		public float ReadSingle()
		{
			byte[] bs=this.ReadBytes(4);
			if(bs==null)return float.NaN;
			else return BitConverter.ToSingle(bs,0);
		}
		public double ReadDouble()
		{
			byte[] bs=this.ReadBytes(8);
			if(bs==null)return double.NaN;
			else return BitConverter.ToDouble(bs,0);
		}

		public bool ReadBoolean()
		{
			byte[] bs=this.ReadBytes(1);
			if(bs==null)return false;
			else return BitConverter.ToBoolean(bs,0);
		}

		public char ReadChar()
		{
			byte[] bs=this.ReadBytes(2);
			if(bs==null)return '\x0000';
			else return BitConverter.ToChar(bs,0);
		}
		public decimal ReadDecimal()
		{
			// Four ints, 16 bytes, in the order decimal.GetBits gives them, which is how
			// StreamValueWriter writes them.
			int[] bits=this.ReadInt32s(4);
			//scale is bits x00FF0000 
			if(bits==null)return decimal.MinValue;
			return new decimal(bits);
		}

		
		
		public DateTime ReadDateTime()
		{
			byte[] bs=this.ReadBytes(8);
			if(bs==null)return DateTime.MinValue;
			else return new DateTime(BitConverter.ToInt64(bs,0));

		}
		public Guid ReadGuid()
		{
			byte[] bs=this.ReadBytes(16);
			if(bs==null)return Guid.Empty;
			else return new Guid(bs);

		}
		
	}
}
