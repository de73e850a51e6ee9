/*
 * Wraps another stream and transforms its data one byte at a time. Bytes written pass through the
 * encrypter before they reach the base stream, and bytes read pass through the decrypter after
 * they leave it. Position, length, seeking, flushing and closing go straight to the base stream,
 * so offsets are the same for plain and encoded data. If a transformer is null, bytes pass through
 * unchanged in that direction, and either one can be replaced at any time through its property.
 */
namespace SelbeNix
{
	using System.IO;

	/// <summary>
	/// SecurityStream 用于实现加密解密的流操作
	/// 为读/写加密提供统一的方法。配置好加密方法和解密方法后，可以实现流写入和读出的操作
	/// </summary>
	public class SecurityStream : Stream
	{
		private IEncrypt myEncrypter = null;
		private IDecrypt myDecrypter = null;
		private Stream myBaseStream = null;
        public SecurityStream(Stream s) 
		{ myBaseStream = s; }
        public SecurityStream(Stream s, IEncrypt vEncrypter, IDecrypt vDecrypter)
        { myBaseStream = s; myEncrypter = vEncrypter; myDecrypter = vDecrypter; }
        /// <summary>
        /// Opens or creates the file with no sharing, so no other handle can open it while this
        /// stream holds it.
        /// </summary>
        public SecurityStream(string fileName)
        { myBaseStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
        public SecurityStream(string fileName, IEncrypt vEncrypter, IDecrypt vDecrypter)
        {
            myBaseStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            myEncrypter = vEncrypter; myDecrypter = vDecrypter;
        }

        public IEncrypt Encrypter
        {
            get { return myEncrypter; }
            set { myEncrypter = value; }
        }
        public IDecrypt Decrypter
        {
            get { return myDecrypter; }
            set { myDecrypter = value; }
        }
        public Stream BaseStream { get { return myBaseStream; } }

        public override bool CanRead { get { return myBaseStream.CanRead; } }
        public override bool CanSeek { get { return myBaseStream.CanSeek; } }
        public override bool CanWrite { get { return myBaseStream.CanWrite; } }
        /// <summary>
        /// Closing this stream also closes the base stream, including one the caller passed in.
        /// </summary>
        public override void Close() { myBaseStream.Close(); }
        public override void Flush() { myBaseStream.Flush(); }
        public override long Length { get { return myBaseStream.Length; } }
        public override void SetLength(long vValue) { myBaseStream.SetLength(vValue); }
        public override long Seek(long offset, SeekOrigin origin)
        {
            return myBaseStream.Seek(offset, origin);
        }
        public override long Position 
        {
            get { return myBaseStream.Position; }
            set { myBaseStream.Position = value; }
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            int k=myBaseStream.Read(buffer, offset, count);
            // Each byte is decrypted alone, as ReadByte does, so the result does not depend on how
            // the data is split into reads.
            if(k > 0 && myDecrypter != null)
                for (int i = offset; i < offset + k; i++) buffer[i] = myDecrypter.Decrypt(buffer[i]);
            return k;
        }
        public override int ReadByte()
        {
            int k=myBaseStream.ReadByte();
            // The value -1 marks the end of the stream and must be returned before the cast to
            // byte, or it would be decrypted as if it were 255.
            if (k == -1) return k;
            else if (myDecrypter != null) return myDecrypter.Decrypt((byte)k);
            else return k;
        }
        public override void Write(byte[] buffer, int offset, int count) 
        {
            if (myEncrypter != null)
            {
                // The copy is offset + count long so the same offset can be passed to the base
                // write, and the caller's buffer stays unchanged. For example, offset 4 and count
                // 3 give a 7-byte array with encrypted bytes at indexes 4 to 6.
                byte[] copy = new byte[offset + count];
                System.Array.Copy(buffer, offset, copy, offset, count);
                for (int i = offset; i < offset + count; i++) copy[i] = myEncrypter.Encrypt(copy[i]);
                myBaseStream.Write(copy, offset, count);
                return;
            }
            myBaseStream.Write(buffer, offset, count);
        }
        public override void WriteByte(byte Value) 
        {
            // Encrypts one byte in the same per-byte way as Write, so single-byte and block writes
            // can be mixed.
            if (myEncrypter != null) Value =  myEncrypter.Encrypt(Value);
            myBaseStream.WriteByte(Value);
        }
	}
}
