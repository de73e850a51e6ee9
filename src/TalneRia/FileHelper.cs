using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace TalneRia
{
	/// <summary>
	/// File name and file content helpers. "ANSI" text files are read and written in code page
	/// 936 (GB2312/GBK), whatever the system's default encoding is.
	/// </summary>
	public sealed class FileHelper
	{
		private FileHelper()
		{
		}

		/// <summary>
		/// The extension in upper case without the dot: "a\b.xml" gives "XML". A name without
		/// an extension gives ""; null gives null.
		/// </summary>
		public static string GetExtension(string strFileName)
		{
			if(strFileName == null) return null;
			int dot = strFileName.LastIndexOf('.');
			if(dot < 0 || dot < strFileName.LastIndexOfAny(new char[]{'\\', '/'})) return "";
			return strFileName.Substring(dot + 1).ToUpper(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The text of the file read in code page 936; null when the file does not exist.
		/// </summary>
		public static string LoadAnsiFile(string strFileName)
		{
			if(strFileName == null || !File.Exists(strFileName)) return null;
			using(StreamReader reader = new StreamReader(strFileName, Encoding.GetEncoding(936)))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Writes the text in code page 936, replacing the file; null writes an empty file.
		/// </summary>
		public static void SaveAnsiFile(string strFileName, string strText)
		{
			using(StreamWriter writer = new StreamWriter(strFileName, false, Encoding.GetEncoding(936)))
			{
				if(strText != null) writer.Write(strText);
			}
		}

		public static byte[] LoadBinaryFile(string strFileName)
		{
			return File.ReadAllBytes(strFileName);
		}

		/// <summary>
		/// Writes the bytes, replacing the file; null writes an empty file.
		/// </summary>
		public static void SaveBinaryFile(string strFileName, byte[] bs)
		{
			File.WriteAllBytes(strFileName, bs == null ? new byte[0] : bs);
		}

		/// <summary>
		/// A size for display: "512 B", "1.50 KB", "2.25 MB", "1.00 GB".
		/// </summary>
		public static string FormatFileSize(int Size)
		{
			if(Size < 1024)
				return Size.ToString(CultureInfo.InvariantCulture) + " B";
			if(Size < 1024 * 1024)
				return (Size / 1024.0).ToString("0.00", CultureInfo.InvariantCulture) + " KB";
			if(Size < 1024 * 1024 * 1024)
				return (Size / (1024.0 * 1024)).ToString("0.00", CultureInfo.InvariantCulture) + " MB";
			return (Size / (1024.0 * 1024 * 1024)).ToString("0.00", CultureInfo.InvariantCulture) + " GB";
		}
	}
}
