using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace TalneRia
{
	/// <summary>
	/// Named, typed values written to and read from a stream: WriteStruct writes the column
	/// names and types once, then each WriteData writes one record of values.
	/// </summary>
	public class StreamValueCollection : CollectionBase
	{
		/// <summary>
		/// One named value of a fixed type.
		/// </summary>
		public class ColumnInfo
		{
			public string Name = null;
			public Type DataType = typeof(string);
			public object Value = null;
			public bool DBNullFlag = false;

			/// <summary>
			/// Whether the value can be stored in this column: null or of DataType.
			/// </summary>
			public bool CheckValueType(object vValue)
			{
				return vValue == null || DataType.IsInstanceOfType(vValue);
			}
		}

		protected Encoding myContentEncoding = Encoding.GetEncoding(936);

		/// <summary>
		/// The encoding of names and text values.
		/// </summary>
		public Encoding ContentEncoding
		{
			get{ return myContentEncoding; }
			set{ myContentEncoding = value; }
		}

		public ColumnInfo this[int index]
		{
			get{ return (ColumnInfo)List[index]; }
		}

		/// <summary>
		/// The column of that name, ignoring case; null when there is none.
		/// </summary>
		public ColumnInfo this[string vName]
		{
			get
			{
				foreach (ColumnInfo info in List)
				{
					if (string.Compare(info.Name, vName, true) == 0)
						return info;
				}
				return null;
			}
		}

		public ColumnInfo Add(string vName, Type vDataType)
		{
			ColumnInfo info = new ColumnInfo();
			info.Name = vName;
			info.DataType = vDataType;
			List.Add(info);
			return info;
		}

		/// <summary>
		/// The value of the column; DBNull.Value when its DBNullFlag is set.
		/// </summary>
		public object GetValue(int index)
		{
			ColumnInfo info = this[index];
			if (info.DBNullFlag)
				return DBNull.Value;
			return info.Value;
		}

		/// <summary>
		/// Writes the number of columns, then the name and type name of each.
		/// </summary>
		public void WriteStruct(Stream s)
		{
			StreamValueWriter writer = new StreamValueWriter(s, myContentEncoding);
			writer.Write(Count);
			foreach (ColumnInfo info in List)
			{
				writer.Write(info.Name);
				writer.Write(info.DataType.AssemblyQualifiedName);
			}
		}

		/// <summary>
		/// Reads what WriteStruct wrote in place of the current columns; false at the end of
		/// the stream or on a type it cannot find.
		/// </summary>
		public bool ReadStruct(Stream s)
		{
			StreamValueReader reader = new StreamValueReader(s, myContentEncoding);
			int count = reader.ReadInt32();
			if (reader.BadRead)
				return false;
			Clear();
			for (int i = 0; i < count; i++)
			{
				string name = reader.ReadString();
				string typeName = reader.ReadString();
				if (reader.BadRead || typeName == null)
					return false;
				Type t = Type.GetType(typeName);
				if (t == null)
					return false;
				Add(name, t);
			}
			return true;
		}

		/// <summary>
		/// Writes one record: per column a null flag byte (1 when DBNullFlag is set or Value is
		/// null) and, if not null, the value as its DataType. Enums and types that are not
		/// primitive, such as Color, are written as the text of their TypeConverter.
		/// </summary>
		public void WriteData(Stream s)
		{
			StreamValueWriter writer = new StreamValueWriter(s, myContentEncoding);
			foreach (ColumnInfo info in List)
			{
				object v = info.Value;
				if (info.DBNullFlag || v == null || v is DBNull)
				{
					writer.Write((byte)1);
					continue;
				}
				writer.Write((byte)0);
				Type t = info.DataType;
				if (t.IsEnum)
				{
					writer.Write(TypeDescriptor.GetConverter(t).ConvertToInvariantString(v));
					continue;
				}
				if (t == typeof(byte[]))
				{
					writer.Write((byte[])v);
					continue;
				}
				if (t == typeof(Guid))
				{
					writer.Write((Guid)v);
					continue;
				}
				switch (Type.GetTypeCode(t))
				{
					case TypeCode.String: writer.Write((string)v); break;
					case TypeCode.Boolean: writer.Write((bool)v); break;
					case TypeCode.Byte: writer.Write((byte)v); break;
					case TypeCode.Char: writer.Write((char)v); break;
					case TypeCode.Int16: writer.Write((short)v); break;
					case TypeCode.Int32: writer.Write((int)v); break;
					case TypeCode.Int64: writer.Write((long)v); break;
					case TypeCode.UInt16: writer.Write((ushort)v); break;
					case TypeCode.UInt32: writer.Write((uint)v); break;
					case TypeCode.UInt64: writer.Write((ulong)v); break;
					case TypeCode.Single: writer.Write((float)v); break;
					case TypeCode.Double: writer.Write((double)v); break;
					case TypeCode.Decimal: writer.Write((decimal)v); break;
					case TypeCode.DateTime: writer.Write((DateTime)v); break;
					default: writer.Write(TypeDescriptor.GetConverter(t).ConvertToInvariantString(v)); break;
				}
			}
		}

		/// <summary>
		/// Reads one record written by WriteData into the columns; false at the end of the
		/// stream.
		/// </summary>
		public bool ReadData(Stream s)
		{
			StreamValueReader reader = new StreamValueReader(s, myContentEncoding);
			foreach (ColumnInfo info in List)
			{
				byte flag = reader.ReadByte();
				if (reader.BadRead)
					return false;
				info.DBNullFlag = (flag == 1);
				info.Value = null;
				if (info.DBNullFlag)
					continue;
				Type t = info.DataType;
				if (t.IsEnum)
					info.Value = ReadText(reader, t);
				else if (t == typeof(byte[]))
					info.Value = reader.ReadVarBinary();
				else if (t == typeof(Guid))
					info.Value = reader.ReadGuid();
				else
				{
					switch (Type.GetTypeCode(t))
					{
						case TypeCode.String:
							// An empty string is written with the length 0, which reads back as null.
							string txt = reader.ReadString();
							info.Value = (txt == null) ? "" : txt;
							break;
						case TypeCode.Boolean: info.Value = reader.ReadBoolean(); break;
						case TypeCode.Byte: info.Value = reader.ReadByte(); break;
						case TypeCode.Char: info.Value = reader.ReadChar(); break;
						case TypeCode.Int16: info.Value = reader.ReadInt16(); break;
						case TypeCode.Int32: info.Value = reader.ReadInt32(); break;
						case TypeCode.Int64: info.Value = reader.ReadInt64(); break;
						case TypeCode.UInt16: info.Value = reader.ReadUInt16(); break;
						case TypeCode.UInt32: info.Value = reader.ReadUInt32(); break;
						case TypeCode.UInt64: info.Value = reader.ReadUInt64(); break;
						case TypeCode.Single: info.Value = reader.ReadSingle(); break;
						case TypeCode.Double: info.Value = reader.ReadDouble(); break;
						case TypeCode.Decimal: info.Value = reader.ReadDecimal(); break;
						case TypeCode.DateTime: info.Value = reader.ReadDateTime(); break;
						default: info.Value = ReadText(reader, t); break;
					}
				}
				if (reader.BadRead)
					return false;
			}
			return true;
		}

		private static object ReadText(StreamValueReader reader, Type t)
		{
			string txt = reader.ReadString();
			return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(txt == null ? "" : txt);
		}
	}
}
