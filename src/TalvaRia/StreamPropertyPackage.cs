/*
 * Exposes the named columns of the inherited StreamValueCollection through typed getters and
 * setters. Getters look up the ColumnInfo for a name and pass its Value, with the caller's
 * default, to a StringConvertHelper conversion. Setters store the value unconverted: the first
 * value seen for a name creates a column typed after it, and later values must match that column's
 * type. Dictionaries are stored as one ';'/'='-separated string. Fonts are spread over the fixed
 * names fontname, fontsize, fontbold and fontitalic, whatever vName is passed.
 */
namespace TalvaRia
{
	using System;
    using System.Collections.Specialized;
    using System.Drawing;
	using TalneRia;

	/// <summary>
	/// StreamPropertyPackage 包装从对象流读取的属性列集合，可根据属性名称和预算的缺省值返回属性列的值。
	/// </summary>
	public class StreamPropertyPackage : StreamValueCollection
	{
        public StreamPropertyPackage()
		{
        }

        /// <summary>
        /// Returns null both for an unknown name and for a column whose Value is null. In either
        /// case the getters hand null on to the converter.
        /// </summary>
        protected object InnerGetValue(string vName)
        {
            ColumnInfo info = this[vName];
            if (info == null) return null;
            return info.Value;
        }
        /// <summary>
        /// A null value for a name not yet present is ignored, because no column type can be taken
        /// from it. Otherwise the new column's type is vValue.GetType(), for example Int32 after a
        /// first SetInteger. Later values must pass that column's CheckValueType, or a
        /// FormatException naming the expected DataType is thrown.
        /// </summary>
        protected void InnerSetValue(string vName, object vValue)
        {
            ColumnInfo info = this[vName];
            if (info == null)
            {
                if (vValue == null) return;
                info = Add(vName, vValue.GetType());
            }
            else if (!info.CheckValueType(vValue)) throw new System.FormatException("数据类型错误,应当为 " + info.DataType.ToString());
            info.Value = vValue;
        }

        #region IPropertyPackage 成员
        /// <summary>
        /// 判断当前类是否由系统前台读取UI属性或填写UI属性
        /// StreamPropertyPackage 不是从UI读取属性
        /// </summary>
        public bool FromUI { get { return false; } }
        /// <summary>
        /// Always reports true, because no change tracking is kept.
        /// </summary>
        public bool HasModified(string vName)
		{
            return true;
		}
		public byte GetByte(string vName, byte DefaultValue)
		{
            return StringConvertHelper.ToByteValue(InnerGetValue(vName), DefaultValue);
		}
		public char GetChar(string vName, char DefaultValue)
		{
            return StringConvertHelper.ToCharValue(InnerGetValue(vName), DefaultValue);
		}
		public bool GetBoolean(string vName, bool DefaultValue)
		{
            return StringConvertHelper.ToBoolValue(InnerGetValue(vName), DefaultValue);
		}
		/// <summary>
		/// There is no default parameter here, so null is passed as the converter's default.
		/// </summary>
		public string GetString(string vName)
		{
            return StringConvertHelper.ToStringValue(InnerGetValue(vName), null);
		}
		public int GetInteger(string vName, int DefaultValue)
		{
            return StringConvertHelper.ToInt32Value(InnerGetValue(vName), DefaultValue);
		}
		public float GetSingle(string vName, float DefaultValue)
		{
            return StringConvertHelper.ToSingleValue(InnerGetValue(vName), DefaultValue);
		}
		public double GetDouble(string vName, double DefaultValue)
		{
            return StringConvertHelper.ToDoubleValue(InnerGetValue(vName), DefaultValue);
		}
		public decimal GetDecimal(string vName, decimal DefaultValue)
		{
            return StringConvertHelper.ToDecimalValue(InnerGetValue(vName), DefaultValue);
		}
		public DateTime GetDateTime(string vName, DateTime DefaultValue)
		{
            return StringConvertHelper.ToDateTimeValue(InnerGetValue(vName), DefaultValue);
		}
		public Color GetColor(string vName, Color DefaultValue)
		{
            return StringConvertHelper.ToColorValue(InnerGetValue(vName), DefaultValue);
		}
		public byte[] GetBinary(string vName)
		{
            return StringConvertHelper.ToBinary(InnerGetValue(vName));
		}
		/// <summary>
		/// Reads the stored text and parses 'name=value' entries separated by ';' into a new
		/// dictionary, the same format SetDictionary writes. A new dictionary object is created on
		/// every call, even when the name is missing.
		/// </summary>
		public StringDictionary GetDictionary(string vName)
		{
            string sz = StringConvertHelper.ToStringValue(InnerGetValue(vName), null);
            StringDictionary rf = new StringDictionary();
            TalneRia.StringAnalyseHelper.AnalyseNameValueDictionary(rf, sz, ';', '=', false);
            return rf;
		}
		public string GetLongString(string vName)
		{
            return StringConvertHelper.ToStringValue(InnerGetValue(vName), null);
		}
		public Enum GetEnum(string vName, Enum DefaultValue)
		{
            return StringConvertHelper.ToEnumValue(InnerGetValue(vName), DefaultValue);
		}
		/// <summary>
		/// vName is not used; the font is always read from fontname, fontsize, fontbold and
		/// fontitalic, so one package holds at most one font. Missing parts come from DefaultValue,
		/// which must not be null. Only bold and italic are restored as styles.
		/// </summary>
		public Font GetFont(string vName, Font DefaultValue)
		{
            string fName = GetString("fontname");
            if (fName == null) fName = DefaultValue.Name;
            float fSize = GetSingle("fontsize", DefaultValue.Size);
            FontStyle vStyle = FontStyle.Regular;
            if (GetBoolean("fontbold", DefaultValue.Bold)) vStyle |= FontStyle.Bold;
            if (GetBoolean("fontitalic", DefaultValue.Italic)) vStyle |= FontStyle.Italic;
            return new Font(fName, fSize, vStyle);
		}
        /// <summary>
        /// The setters here ignore DefaultValue and always store the value, unlike the string and
        /// XML packages, which skip values equal to their defaults.
        /// </summary>
        public void SetByte(string vName, byte vValue, byte DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetChar(string vName, char vValue, char DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetBoolean(string vName, bool vValue, bool DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetString(string vName, string vValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetInteger(string vName, int vValue, int DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetSingle(string vName, float vValue, float DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetDouble(string vName, double vValue, double DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetDecimal(string vName, decimal vValue, decimal DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetDateTime(string vName, DateTime vValue, DateTime DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetColor(string vName, Color vValue, Color DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetBinary(string vName, byte[] vValue)
        {
            InnerSetValue(vName, vValue);
        }
        /// <summary>
        /// Joins the entries with ';' between pairs and '=' inside each, the format GetDictionary
        /// parses. It stores the result as a string, so a column created here has string type.
        /// </summary>
        public void SetDictionary(string vName, StringDictionary vValue)
        {
            string sz = StringArrayHelper.Concat(vValue, ';', '=');
            InnerSetValue(vName, sz);
        }
        public void SetLongString(string vName, string vValue)
        {
            InnerSetValue(vName, vValue);
        }
        public void SetEnum(string vName, Enum vValue, Enum DefaultValue)
        {
            InnerSetValue(vName, vValue);
        }
        /// <summary>
        /// Writes the same four fixed names that GetFont reads, ignoring vName. vValue and
        /// DefaultValue must not be null, and because these setters ignore defaults, all four names
        /// are written every time.
        /// </summary>
        public void SetFont(string vName, Font vValue, Font DefaultValue)
        {
            SetString("fontname", vValue.Name);
            SetSingle("fontsize", vValue.Size, DefaultValue.Size);
            SetBoolean("fontbold", vValue.Bold, DefaultValue.Bold);
            SetBoolean("fontitalic", vValue.Italic, DefaultValue.Italic);
        }

        #endregion
    }
}
