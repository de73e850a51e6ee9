/*
 * Reads and writes named properties on one wrapped XmlElement. They are stored either as
 * attributes of that element (the default) or as the inner text of child elements named after the
 * property, depending on XMLAttributeMode. Typed getters read text through GetString and convert
 * it with StringConvertHelper and a default. Typed setters convert values to text and, while
 * CompressSave is on, skip values equal to their default and empty strings. Long strings, binary
 * data and value/text lists always use child elements, which GetChildElement finds or creates, and
 * every call needs myElement to be set.
 */
namespace TalvaRia
{
	using System;
    using System.Drawing;
    using System.Xml;	
	using TalneRia;


	/// <summary> XMLPropertyPackage 包装XML属性列，可根据属性名称和预算的缺省值返回属性列的值</summary>
	public class XMLPropertyPackage : IPropertyPackage
	{
        protected bool bolCompressSave = true;
        protected XmlElement myElement = null;
        /// <summary>
        /// True means properties are XML attributes; false means they are child elements whose
        /// inner text holds the value.
        /// </summary>
        protected bool bolXMLAttributeMode = true;
        /// <summary>
        /// 默认构造函数。。。仅仅是为了子类
        /// </summary>
        public XMLPropertyPackage()
		{
        }
        /// <summary>
        /// 构造函数。创建时指定需要包装的XML元素。XML属性读取缺省为属性模式
        /// </summary>
        /// <param name="vElement">需要包装的XML元素</param>
        public XMLPropertyPackage(XmlElement vElement)
        { myElement = vElement; }
        /// <summary>
        /// 构造函数。创建时指定需要包装的XML元素
        /// </summary>
        /// <param name="vElement">需要包装的XML元素</param>
        /// <param name="vAttributeMode">true:以属性模式读取,false:以Element模式读取</param>
        public XMLPropertyPackage(XmlElement vElement, bool vAttributeMode)
        {
            myElement = vElement;
            bolXMLAttributeMode = vAttributeMode;
        }
        /// <summary>
        /// 判断当前类是否由系统前台读取UI属性或填写UI属性
        /// XMLPropertyPackage 不是从UI读取属性但支持紧凑保存
        /// </summary>
        public bool FromUI { get { return false; } }
        public bool HasModified(string vName)
        {
            return true;
        }
        /// <summary>
        /// A read-only shortcut for GetString in the current mode.
        /// </summary>
        public string this[string vName]
        {
            get { return GetString(vName); }
        }
		/// <summary>
		/// 直接读取XML的属性
		/// </summary>
		/// <param name="strName">元素名称</param>
		public string GetString(string strName)
		{
			// Uses the package-wide mode; the two-argument overload reads the other way.
			return GetString(strName,bolXMLAttributeMode);
		}
		public int GetInteger(string vName, int DefaultValue)
		{
			return StringConvertHelper.ToInt32Value(GetString(vName), DefaultValue);
		}

		public double GetDouble(string vName, double DefaultValue)
		{
            return StringConvertHelper.ToDoubleValue(GetString(vName), DefaultValue);
		}

		public bool GetBoolean(string vName, bool DefaultValue)
		{
            return StringConvertHelper.ToBoolValue(GetString(vName), DefaultValue);
		}
		
		public float GetSingle(string vName, float DefaultValue)
		{
            return StringConvertHelper.ToSingleValue(GetString(vName), DefaultValue);
		}
		
		/// <summary>
		/// Uses ToDBDateTime, where the other packages use ToDateTimeValue.
		/// </summary>
		public DateTime GetDateTime(string vName, DateTime DefaultValue)
		{
            return StringConvertHelper.ToDBDateTime(GetString(vName), DefaultValue);
		}

		public Color GetColor(string vName, Color DefaultValue)
		{
            return StringConvertHelper.ToColorValue(GetString(vName), DefaultValue);
		}

		public byte GetByte(string vName, byte DefaultValue)
		{
            return (byte)StringConvertHelper.ToInt32Value(GetString(vName), DefaultValue);
		}

		public Enum GetEnum(string vName, Enum DefaultValue)
		{
			return StringConvertHelper.ToEnumValue(GetString(vName),DefaultValue);
		}

		/// <summary>
		/// Takes only the first character, so "xy" gives 'x'. Null or empty text gives the default.
		/// </summary>
		public char GetChar(string vName, char DefaultValue)
		{
            string sz = GetString(vName);
            if (sz == null || sz.Length == 0) return DefaultValue;
            else return sz[0];
		}

		/// <summary>
		/// Goes through double, so precision is limited to double's. Casting a double outside
		/// decimal's range to decimal throws OverflowException.
		/// </summary>
		public decimal GetDecimal(string vName, decimal DefaultValue)
		{
            return (decimal)StringConvertHelper.ToDoubleValue(GetString(vName), (double)DefaultValue);
		}

		/// <summary>
		/// Reads from a child element in every mode, matching SetBinary, which writes through
		/// SetLongString.
		/// </summary>
		public byte[] GetBinary(string vName)
		{
			return StringConvertHelper.ToBinary(GetLongString(vName));
		}
		/// <summary>
		/// Looks up the child element named vName without creating it. Each direct child named item
		/// adds one entry made of its value attribute and its inner text, and other children are
		/// skipped. For example, &lt;item value="1"&gt;One&lt;/item&gt; adds (1, One), and a
		/// missing element gives an empty collection.
		/// </summary>
		public ValueTextCollection GetValueTextCollection(string vName)
		{
			ValueTextCollection rf = new ValueTextCollection();
			System.Xml.XmlElement cr = GetChildElement(vName,false);
			if (cr != null)
			{
                System.Xml.XmlElement item;
				foreach (System.Xml.XmlNode d in cr.ChildNodes)
					if(d.Name == "item")
				{
					item = (System.Xml.XmlElement)d;
					rf.Add(item.GetAttribute("value"),item.InnerText);
				}
			}
			return rf;
		}

		/// <summary>
		/// Always reads a child element's inner text, never an attribute, so it returns null when
		/// no child has that name.
		/// </summary>
		public string GetLongString(string vName)
		{
			return GetString(vName,false);
		}

        /// <summary>
        /// Reads fontname and fontsize, plus style names bold, italic and underline that differ
        /// from the other packages' names, and it also restores underline. A blank fontname counts
        /// as missing, because in attribute mode GetAttribute returns "" for an absent attribute.
        /// vName is ignored.
        /// </summary>
        public Font GetFont(string vName, Font DefaultValue)
        {
            string fName = GetString("fontname");
            if (StringFormatHelper.IsBlankString(fName)) fName = DefaultValue.Name;
            float fSize = GetSingle("fontsize", DefaultValue.Size);
            FontStyle vStyle = FontStyle.Regular;
            if (GetBoolean("bold", DefaultValue.Bold)) vStyle |= FontStyle.Bold;
            if (GetBoolean("italic", DefaultValue.Italic)) vStyle |= FontStyle.Italic;
            if (GetBoolean("underline", DefaultValue.Underline)) vStyle |= FontStyle.Underline;
            return new Font(fName, fSize, vStyle);
        }

        /// <summary>
        /// With CompressSave on, an empty value is not written, so an existing attribute or child
        /// keeps its old value instead of being cleared.
        /// </summary>
        public void SetString(string strName, string strValue)
		{
            if (!bolCompressSave || !StringFormatHelper.IsEmpty(strValue)) SetString(strName, bolXMLAttributeMode, strValue);
		}

		/// <summary>
		/// Every typed setter ends in this SetString, so it also follows the current mode and the
		/// empty-value check.
		/// </summary>
		public void SetInteger(string vName, int vValue, int DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		public void SetDouble(string vName, double vValue, double DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		public void SetBoolean(string vName, bool vValue, bool DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		public void SetSingle(string vName, float vValue, float DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		public void SetDateTime(string vName, DateTime vValue, DateTime DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		/// <summary>
		/// Compares by ToArgb, so a named colour and an unnamed colour with the same ARGB count as
		/// equal and are skipped.
		/// </summary>
		public void SetColor(string vName, Color vValue, Color DefaultValue)
		{
            if (!bolCompressSave || vValue.ToArgb() != DefaultValue.ToArgb()) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		public void SetByte(string vName, byte vValue, byte DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}
		/// <summary>
		/// Uses Equals, which compares both enum type and value, so a separately boxed default with
		/// the same value is skipped.
		/// </summary>
		public void SetEnum(string vName, Enum vValue, Enum DefaultValue)
		{
            if (!bolCompressSave || !vValue.Equals(DefaultValue)) SetString(vName, StringConvertHelper.ToString(vValue));
		}
		public void SetDecimal(string vName, decimal vValue, decimal DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		public void SetChar(string vName, char vValue, char DefaultValue)
		{
            if (!bolCompressSave || vValue != DefaultValue) SetString(vName, StringConvertHelper.ToString(vValue));
		}

		/// <summary>
		/// Converts the bytes to text and reformats it with GroupFormatString(sz, 8, 8). A
		/// non-empty result gets a leading newline so the data starts on its own line inside the
		/// child element.
		/// </summary>
		public void SetBinary(string vName, byte[] vValue)
		{
            string sz = StringConvertHelper.ToString(vValue);
            sz = StringFormatHelper.GroupFormatString(sz, 8, 8);
            if (sz != null && sz.Length > 0) sz = Environment.NewLine + sz;
            SetLongString(vName, sz);
		}

		/// <summary>
		/// A null collection is ignored. Otherwise the child element is found or created and
		/// cleared with RemoveAll, which also drops its attributes, and one item element per entry
		/// is appended in collection order. An empty collection is written, as an empty element,
		/// only when CompressSave is off.
		/// </summary>
		public void SetValueTextCollection(string vName, ValueTextCollection vValue)
		{
            if (vValue == null) return;
			if (!bolCompressSave || vValue.Count > 0)
			{
				System.Xml.XmlElement coll = GetChildElement(vName,true);
				coll.RemoveAll();
                System.Xml.XmlElement item;

				foreach (ValueTextCollection.ValueTextItem cr in vValue)
				{
					item = myElement.OwnerDocument.CreateElement("item");
					coll.AppendChild(item);
					item.SetAttribute("value", cr.Value);
					item.InnerText = cr.Text;
				}
			}
		}

		/// <summary>
		/// Always uses a child element, whatever the attribute mode, and replaces all its content.
		/// Text containing '&lt;' or '&gt;' is stored in a CDATA section; other text is stored in a
		/// plain text node.
		/// </summary>
		public void SetLongString(string vName, string vValue)
		{
            if (!bolCompressSave || !StringFormatHelper.IsEmpty(vValue))
			{
				System.Xml.XmlElement el = GetChildElement(vName,true);
				el.RemoveAll();
				
				if (vValue != null && (vValue.IndexOf('<') >= 0 || vValue.IndexOf('>') >= 0)) el.AppendChild(myElement.OwnerDocument.CreateCDataSection(vValue));
                else el.AppendChild(myElement.OwnerDocument.CreateTextNode(vValue));
			}
		}

		/// <summary>
		/// fontsize, bold, italic and underline go through the compressing setters under the names
		/// GetFont reads.
		/// </summary>
		public void SetFont(string vName, Font vValue, Font DefaultValue)
		{
            if (!bolCompressSave || vValue.Name != DefaultValue.Name) SetString("fontname", vValue.Name);
            SetSingle("fontsize", vValue.Size, DefaultValue.Size);
            SetBoolean("bold", vValue.Bold, DefaultValue.Bold);
            SetBoolean("italic", vValue.Italic, DefaultValue.Italic);
            SetBoolean("underline", vValue.Underline, DefaultValue.Underline);
		}


		/// <summary>
		/// 设置或返回是否压缩保存。若设置为false时，则保存所有字段；否则只保存修改过的字段
		/// </summary>
		public bool CompressSave
		{
			get
			{
				return bolCompressSave;
			}
			set
			{
				bolCompressSave = value;
			}
		}
        public XmlElement XMLElement
        {
            get { return myElement; }
            set { myElement = value; }
        }
        public bool XMLAttributeMode
        {
            get { return bolXMLAttributeMode; }
            set { bolXMLAttributeMode = value; }
        }


        /// <summary>
        /// In attribute mode this returns "" for a missing attribute; in element mode it returns
        /// the inner text of the first child with that name, or null if there is none. Callers
        /// therefore see either "" or null for a missing value, depending on the mode.
        /// </summary>
        public string GetString(string strName, bool vAttributeMode)
        {
            if (vAttributeMode) return myElement.GetAttribute(strName);
            else
            {
                foreach (System.Xml.XmlNode d in myElement.ChildNodes)
                    if (d.Name == strName) return d.InnerText;
                return null;
            }
        }
        /// <summary>
        /// In element mode the child is created on the first write, and only the first child with
        /// that name is ever updated.
        /// </summary>
        public void SetString(string strName, bool vAttributeMode, string strValue)
        {
            if (vAttributeMode) myElement.SetAttribute(strName, strValue);
            else GetChildElement(strName, true).InnerText = strValue;
        }

        /// <summary>
        /// Returns the first direct child whose Name matches. When there is none and CreateElement
        /// is true, a new empty element from the same OwnerDocument is appended and returned;
        /// otherwise the result is null.
        /// </summary>
        public XmlElement GetChildElement(string strName, bool CreateElement)
        {
            System.Xml.XmlElement sf;
            foreach (System.Xml.XmlNode d in myElement.ChildNodes)
                if (d.Name == strName) return d as XmlElement;
            if (CreateElement)
            {
                sf = myElement.OwnerDocument.CreateElement(strName);
                myElement.AppendChild(sf);
                return sf;
            }
            else return null;
        }
	}
}
