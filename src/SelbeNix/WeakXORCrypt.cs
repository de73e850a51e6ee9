/*
 * Obscures bytes by rotating their bits by RoundStep and then XOR-ing them with a one-byte key;
 * decryption undoes the two steps in reverse order. With the default step of zero, only the XOR is
 * applied. The array forms rotate the whole array as a single bit string, with bits carried
 * between neighbouring bytes. Data must therefore be decrypted with the same form and the same
 * range it was encrypted with.
 */
namespace SelbeNix
{
	/// <summary>
	/// 弱的异或字符串加密，缺省不进行轮值运算
	/// </summary>
	public class WeakXORCrypt:IEncrypt,IDecrypt
	{
		private int intRoundStep = 0;
		private byte bsKey = 0;

		#region IEncrypt 成员

		public WeakXORCrypt()
		{
		}

		public WeakXORCrypt(byte vKey)
		{
			bsKey = vKey;
		}

		public WeakXORCrypt(byte vKey,int vRoundStep)
		{
			bsKey = vKey;
			// The % operator keeps the sign, so -3 stays -3 and encryption rotates left instead of
			// right. A step of 8 becomes 0, which means no rotation.
			intRoundStep = (vRoundStep % 8);
		}

		public int RoundStep
		{
			get
			{
				return intRoundStep;
			}
			set
			{
				intRoundStep =(value % 8);
			}
		}

		public byte Key
		{
			get
			{
				return bsKey;
			}
			set
			{
				bsKey = value;
			}
		}

		/// <summary>
		/// 进行位轮值（目前BIT只实现了圆弧轮值，即断位续接）
		/// </summary>
		private byte ByteRound(byte vValue,int Step)
		{
			// This is a rotate right: with step 1, 0x01 becomes 0x80. A negative step rotates
			// left, which undoes it.
			if(Step>0)	//向右移，低位溢出
			{
				byte btHeight = (byte) (vValue << (8-Step));	//还原高位
				vValue >>=  Step;	//删除低位
				return  (byte) (btHeight + vValue);	//添加高位
			}
			else	//向左移，高位溢出
			{
				byte btLow = (byte) (vValue >> (8+Step));			//还原低位
				vValue <<=  -Step;	//删除高位
				return (byte) (btLow + vValue);	//添加低位
			}
		}

		/// <summary>
		/// 进行位轮值（目前BIT只实现了圆弧轮值，即断位续接）
		/// </summary>
		private void ByteRound(byte[] bs, int Step)
		{
			// Low bits of byte i move into the top of byte i+1, and the last byte wraps into byte
			// 0. With step 1, [0x01, 0x00] becomes [0x00, 0x80], whereas rotating each byte alone
			// would give [0x80, 0x00].
			if(Step>0)	//向右移，低位溢出
			{
				int Height = (8-Step);
				byte btLow =(byte) (bs[bs.Length-1]<< Height);			//还原低位（数组不需要先保存，一次只用移8-Step位）
				byte tmpLow =0;
				for(int i=0;i<bs.Length;i++)
				{
					byte tmp=bs[i];
					tmpLow = (byte)(tmp << Height);
					tmp >>= Step;	//删除低位
					bs[i] = (byte) (tmp + btLow);		//添加
					btLow = tmpLow;
				}
			}
			else	//向左移，高位溢出
			{
				Step = -Step;
				int Height = (8-Step);
				byte btHeight =(byte) (bs[0]>> Height);			//还原高位
				byte tmpHeight =0;
				for(int i=bs.Length-1;i>=0;i--)
				{
					byte tmp=bs[i];
					tmpHeight = (byte)(tmp >> Height); //还原高位
					tmp <<=  Step;	//删除高位
					bs[i] = (byte) (tmp + btHeight);		//添加
					btHeight = tmpHeight;
				}
			}
		}

		public byte Encrypt(byte bt)
		{
			if(RoundStep!=0) bt = ByteRound(bt,intRoundStep);
			return (byte)(bt ^ bsKey); 
		}

		public void Encrypt(byte[] bs)
		{
			if(bs!=null && bs.Length>0)
			{
				if(RoundStep!=0) ByteRound(bs,intRoundStep);
				for(int i=bs.Length-1;i>=0;i--) bs[i] =(byte) (bs[i] ^ bsKey);
			}
		}

		public void Encrypt(byte[] bs,int StartIndex,int Length)
		{
			// A partial range is copied out before encrypting, so the rotation wraps within that
			// range only.
			if(StartIndex==0 && Length == bs.Length)
			{
				Encrypt(bs);
			}
			else
			{
				byte[] dst = new byte[Length];
				for(int i=0;i<Length;i++) dst[i] = bs[i + StartIndex];

				Encrypt(dst);
				for(int i=0;i<Length;i++) bs[i + StartIndex] = dst[i];
			}
		}
		#endregion

		#region IDecrypt 成员

		public byte Decrypt(byte bt)
		{
			// The XOR is undone first, then the rotation is reversed; with key 0x0F and step 1,
			// 0x8F becomes 0x80 and then 0x01.
			if(RoundStep == 0)
				return (byte)(bt ^ bsKey); 
			else
				return ByteRound((byte)(bt ^ bsKey),-intRoundStep);
		}

		public void Decrypt(byte[] bs)
		{
			if(bs!=null && bs.Length>0)
			{
				for(int i=bs.Length-1;i>=0;i--) bs[i] =(byte) (bs[i] ^ bsKey);
				if(RoundStep!=0) ByteRound(bs,-intRoundStep);
			}
		}

		public void Decrypt(byte[] bs,int StartIndex,int Length)
		{
			if(StartIndex==0 && Length == bs.Length)
			{
				Decrypt(bs);
			}
			else
			{
				byte[] dst = new byte[Length];
				for(int i=0;i<Length;i++) dst[i] = bs[i + StartIndex];

				Decrypt(dst);
				for(int i=0;i<Length;i++) bs[i + StartIndex] = dst[i];
			}
		}

		#endregion
	}
}
