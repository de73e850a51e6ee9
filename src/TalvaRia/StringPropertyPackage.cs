/*
 * Holds properties as string name/value pairs in a NameValueCollection that Parse fills from text
 * of the form name:value;name:value and ToString writes back. Typed getters convert the stored
 * string with StringConvertHelper and the caller's default. Typed setters convert the value to a
 * string, but while CompressSave is true they skip writing a value equal to its default. A value
 * set back to its default therefore keeps whatever was stored before. Strings, long strings and
 * binary data are always written, and dictionaries are rejected in both directions.
 */
namespace TalvaRia
{
	using System;
    using System.Collections.Specialized;
    using System.Drawing;
    using TalneRia;
	/// <summary>
	/// StringPropertyPackage 包装字符串属性列，可根据属性名称和预算的缺省值返回属性列的值
	/// 字符串存储格式为：PropertyName1:vValue;PropertyName2:vValue...
	/// </summary>
	public class StringPropertyPackage
	{
        /// <summary>
        /// Parse replaces this collection as a whole, and it is never left null.
        /// </summary>
        protected NameValueCollection myValues = new NameValueCollection();
        /// <summary>
        /// True by default, so setters drop values equal to their defaults unless CompressSave is
        /// turned off.
        /// </summary>
        protected bool bolCompressSave = true;

        public StringPropertyPackage()
		{
        }
        public StringPropertyPackage(string strValue)
        { Parse(strValue); }
        /// <summary>
        /// Discards all current values and replaces them with the pairs parsed from strValue, using
        /// ';' between entries and ':' inside each. If the helper returns null, the package becomes
        /// empty rather than null.
        /// </summary>
        public void Parse(string strValue)
        {
            myValues = StringAnalyseHelper.AnalyseNameValueList(strValue, ';', ':', true);
            if (myValues == null) myValues = new NameValueCollection();
        }
        /// <summary>
        /// Uses the same separators as Parse, so its output has the shape that Parse and the string
        /// constructor read.
        /// </summary>
        public override string ToString()
        {
            return StringArrayHelper.Concat(myValues, ';', ':');
        }
        /// <summary>
        /// 设置或返回是否紧凑保存。若设置为false时，则保存所有字段，否则只保存修改过的值
        /// </summary>
        public bool CompressSave
        {
            get { return bolCompressSave; }
            set { bolCompressSave = value; }
        }
        #region IPropertyPackage 成员
        /// <summary>
        /// 判断当前类是否由系统前台读取UI属性或填写UI属性
        /// StringPropertyPackage 不是从UI读取属性但支持紧凑保存
        /// </summary>
        public bool FromUI { get { return false; } }
        public bool HasModified(string vName)
		{
            return true;
		}
		/// <summary>
		/// Getters read the raw stored string, which is null when the name is absent, and leave
		/// conversion and defaulting to StringConvertHelper.
		/// </summary>
		public byte GetByte(string vName, byte DefaultValue)
		{
            return StringConvertHelper.ToByteValue(myValues[vName], DefaultValue);
		}
		public char GetChar(string vName, char DefaultValue)
		{
            return StringConvertHelper.ToCharValue(myValues[vName], DefaultValue);
		}
		public bool GetBoolean(string vName, bool DefaultValue)
		{
            return StringConvertHelper.ToBoolValue(myValues[vName], DefaultValue);
		}
		/// <summary>
		/// Returns the stored text without conversion, or null if the name is absent.
		/// </summary>
		public string GetString(string vName)
		{
            return myValues[vName];
		}
		public int GetInteger(string vName, int DefaultValue)
		{
            return StringConvertHelper.ToInt32Value(myValues[vName], DefaultValue);
		}
		public float GetSingle(string vName, float DefaultValue)
		{
            return StringConvertHelper.ToSingleValue(myValues[vName], DefaultValue);
		}
		public double GetDouble(string vName, double DefaultValue)
		{
            return StringConvertHelper.ToDoubleValue(myValues[vName], DefaultValue);
		}
		public decimal GetDecimal(string vName, decimal DefaultValue)
		{
            return StringConvertHelper.ToDecimalValue(myValues[vName], DefaultValue);
		}
		public DateTime GetDateTime(string vName, DateTime DefaultValue)
		{
            return StringConvertHelper.ToDateTimeValue(myValues[vName], DefaultValue);
		}
		public Color GetColor(string vName, Color DefaultValue)
		{
            return StringConvertHelper.ToColorValue(myValues[vName], DefaultValue);
		}
		public byte[] GetBinary(string vName)
		{
            return StringConvertHelper.ToBinary(myValues[vName]);
		}
		public StringDictionary GetDictionary(string vName)
		{
			//不支持的属性类型：
			throw new NotSupportedException("不支持 GetDictionary 成员");
		}
		public string GetLongString(string vName)
		{
            return myValues[vName];
		}
		public Enum GetEnum(string vName, Enum DefaultValue)
		{
            return StringConvertHelper.ToEnumValue(myValues[vName], DefaultValue);
		}
		/// <summary>
		/// Uses the same fixed names as the stream package. vName is ignored, and DefaultValue
		/// supplies any missing part.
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
        /// With CompressSave on, SetByte("x", 0, 0) writes nothing, leaving x absent or unchanged.
        /// With CompressSave off, the value is always written.
        /// </summary>
        public void SetByte(string vName, byte vValue, byte DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetChar(string vName, char vValue, char DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetBoolean(string vName, bool vValue, bool DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        /// <summary>
        /// Always written, even with CompressSave on, because there is no default to compare
        /// against.
        /// </summary>
        public void SetString(string vName, string vValue)
        {
            myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetInteger(string vName, int vValue, int DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        /// <summary>
        /// Because NaN != NaN is true, a NaN value is written even when the default is also NaN.
        /// </summary>
        public void SetSingle(string vName, float vValue, float DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetDouble(string vName, double vValue, double DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetDecimal(string vName, decimal vValue, decimal DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetDateTime(string vName, DateTime vValue, DateTime DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        /// <summary>
        /// Color's != compares more than the ARGB value, so a named colour and an unnamed colour
        /// with the same ARGB count as different and are written. The XML package compares ToArgb
        /// instead.
        /// </summary>
        public void SetColor(string vName, Color vValue, Color DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetBinary(string vName, byte[] vValue)
        {
            myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        public void SetDictionary(string vName, StringDictionary vValue)
        {
			//不支持的属性类型：
			throw new NotSupportedException("对象不支持 SetDictionary 成员");
        }
        /// <summary>
        /// Stores vValue directly, without passing it through StringConvertHelper.ToString as
        /// SetString does.
        /// </summary>
        public void SetLongString(string vName, string vValue)
        {
            myValues[vName] = vValue;
        }
        public void SetEnum(string vName, Enum vValue, Enum DefaultValue)
        {
            if (!bolCompressSave || vValue != DefaultValue)
                myValues[vName] = StringConvertHelper.ToString(vValue);
        }
        /// <summary>
        /// fontsize, fontbold and fontitalic go through the compressing setters, so each is dropped
        /// when it equals the matching part of DefaultValue while CompressSave is on.
        /// </summary>
        public void SetFont(string vName, Font vValue, Font DefaultValue)
        {
            if (bolCompressSave || vValue.Name != DefaultValue.Name)
                SetString("fontname", vValue.Name);
            SetSingle("fontsize", vValue.Size, DefaultValue.Size);
            SetBoolean("fontbold", vValue.Bold, DefaultValue.Bold);
            SetBoolean("fontitalic", vValue.Italic, DefaultValue.Italic);
        }

        #endregion
    }
}
