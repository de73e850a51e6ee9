/*
 * Converts between strings and uppercase hexadecimal text and computes MD5 digests as hex.
 * ByteToHex is the shared formatter, and ToHexString and FromHexString pair it with HexToByte over
 * code page 936, so text round-trips through hex in that encoding.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace TalneRia
{
	public sealed class StringHexHelper
	{
		
		/// <summary>
		/// Hashes the UTF-16 little-endian bytes of strData, so the digest differs from one taken
		/// over a single-byte encoding; the result is 32 hex digits.
		/// </summary>
		public static string GetMD5String( string strData) 
		{
			MD5CryptoServiceProvider MD5Provider = new MD5CryptoServiceProvider();
			byte[] bytStr = Encoding.Unicode.GetBytes(strData);
			byte[] bytRe = MD5Provider.ComputeHash(bytStr, 0, bytStr.Length);
			return ByteToHex(bytRe);
		}

		/// <summary>
		/// Writes two uppercase digits per byte, so {0x0A, 0xFF} becomes 0AFF.
		/// </summary>
		public static string ByteToHex (byte[] bytBuf)
		{
			StringBuilder strRe = new StringBuilder(); 
			for (int int1=0; int1 < bytBuf.Length; int1++) 
			{
				strRe.Append(bytBuf[int1].ToString("X2")); 
			}
			return(strRe.ToString());
		}
		
		public static string ToHexString( string strData)
		{
			if (strData != null)
			{
				Encoding encoder = Encoding.GetEncoding(936);
				byte[] bytData = encoder.GetBytes(strData);
				return ByteToHex(bytData);
			}
			else
				return null;
		}
		public static string FromHexString( string strData )
		{
			if (strData != null)
			{
				Decoder decoder	= Encoding.GetEncoding(936).GetDecoder();
						
				byte[] bytData = HexToByte(strData);
				// GetCharCount sizes the buffer exactly before decoding.
				char[] chrBuffer = new char[decoder.GetCharCount(bytData,0,bytData.Length)];
				decoder.GetChars(bytData,0,bytData.Length,chrBuffer,0);
				return new string(chrBuffer);
			}
			else
				return null;
		}
		
		/// <summary>
		/// After upper-casing, skips any character that is not a hex digit, pairs the rest high
		/// nibble first, and drops a trailing odd digit. For "4a-1": 4 then A give 0x4A, '-' is
		/// skipped, and 1 is left unpaired, so the result is {0x4A}.
		/// </summary>
		public static byte[] HexToByte(string strData)
		{
			if (strData != null)
			{
				int iLen = strData.Length;
				byte[] bytData = new byte[iLen];
				int iDecimal;
				int i2;
				int int1 =0;
				int int2 =0;
				int int3 =0;
				// The ASCII bytes share one buffer with the output. Writes go to int1, which never
				// passes the read index int3, so unread input is not overwritten.
				Encoding.ASCII.GetBytes( strData.ToUpper(), 0, strData.Length, bytData, 0 );
				for (int3=0; int3 < iLen; int3 ++)
				{
					iDecimal =  bytData[int3]; //十进制值
					if ( ( (bytData[int3] >= 48) && (bytData[int3] <= 57) ) //0-9
						|| ( (bytData[int3] >= 65) && (bytData[int3] <= 70) ) )//ABCDEF大写
					{
						if (bytData[int3] <= 57)
							iDecimal = bytData[int3]-48; //不是字符
						else
							iDecimal = bytData[int3]-65+10; //是字符

						int2 ++;  //有效位数累计

						if (int2 % 2 == 0 && int2 >0)
						{
							bytData[int1] = Convert.ToByte(bytData[int1] * 16+iDecimal); //十进制值换算成十六进制值
							int1 ++;
						}
						else
							bytData[int1] = Convert.ToByte(iDecimal);
						 
					}
				}
				//实际转换出来的字符
				byte[] bytChar = new byte[int1];
				for (i2 =0; i2 < int1; i2 ++)
					bytChar[i2] = bytData[i2];
				return bytChar;
			}
			else
				return null;
		}

		/// <summary>
		/// The private constructor keeps this static-only class from being instantiated.
		/// </summary>
		private StringHexHelper()
		{
		}
		
	}
}
