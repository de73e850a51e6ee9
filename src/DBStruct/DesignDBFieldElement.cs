/*
 * Represents one database column as a label inside a table element. It holds the column's name,
 * type, width, key and nullability flags, default value, a boolean mapping and two key/value
 * lists. The name lives in the inherited strID, so FName, FullName, LabelText and the edit-label
 * path all read and write the same value. Properties come in through LoadProperties or FromXML and
 * go out through SaveProperties or ToXML, and both directions use the same key names. Edits made
 * from the UI or in place push width changes up to the parent table, which is then resized and
 * repainted. The Is...Field checks classify the free-text type by substring and feed the extra
 * flags written for XSLT output.
 */
using System;
using System.Data;

using System.Drawing;
using ZenviVio;
using TalneRia;
using TalvaRia;

namespace DBStruct
{
	public class DesignDBFieldElement : DesignLabelElement
	{
		/// <summary>
		/// Marker compared against the strings "new" and "delete" in TextColor. Only a string with
		/// exactly that case changes the colour; any other object leaves the default.
		/// </summary>
		public object Tag = null;
		
		public static SolidBrush BackBrush = new SolidBrush(Color.FromArgb(255,169,210,254));

		/// <summary>
		/// These initial values match the defaults passed to GetBoolean and SetBoolean in
		/// LoadProperties and SaveProperties: nullable is true and the other flags are false.
		/// </summary>
		private bool bolNullable = true;
		private bool bolPrimaryKey = false;
		private bool bolIndexed = false;
		private bool bolHasDefaultValue = false;
		private string strDefaultValue = null;

		/// <summary>
		/// IsBoolean, TrueValue and FalseValue are kept and persisted together; nothing in this
		/// class checks that both values are set when IsBoolean is true.
		/// </summary>
		private bool bolIsBoolean = false;
		private string strTrueValue = null;
		private string strFalseValue = null;

		private string strDesc;
		private string strRemark;
		private string strFType;
		private string strFWidth;
		private string strFFormat;

		/// <summary>
		/// ConvertList is cleared and refilled from "convert" children in FromXML. It also
		/// round-trips as one string through ConvertListString and the "convertlist" key.
		/// </summary>
		public StringValueItemCollection ConvertList = new StringValueItemCollection();
		public StringValueItemCollection CustomProperties = new StringValueItemCollection();
        
		/// <summary>
		/// Fields draw on a single line and left-aligned, overriding the label settings inherited
		/// from the base.
		/// </summary>
		public DesignDBFieldElement()
		{
			this.bolMultiline = false;
			this.intAlign = StringAlignment.Near;
		}

		/// <summary>
		/// Qualifies the name with the parent table's TName when the parent is a table, so table
		/// Orders with field Id gives "Orders.Id". With any other parent, the bare name is
		/// returned.
		/// </summary>
		public string FullName
		{
			get
			{
				DesignDBTableElement vTable = this.myParent as DesignDBTableElement;
				if(vTable == null)
				{
					return strID;
				}
				else
				{
					return vTable.TName + "." + strID;
				}
			}
		}

		/// <summary>
		/// Backed by the inherited strID, so renaming a field also changes FullName and LabelText.
		/// </summary>
		public string FName
		{
			get
			{
				return strID;
			}
			set
			{
				strID = value;
			}
		}

		public string Desc
		{
			get
			{
				return strDesc;
			}
			set
			{
				strDesc = value;
			}
		}

		public string Remark
		{
			get
			{
				return strRemark;
			}
			set
			{
				strRemark = value;
			}
		}

		public string FType
		{
			get
			{
				return strFType;
			}
			set
			{
				strFType = value;
			}
		}

		public string FWidth
		{
			get
			{
				return strFWidth;
			}
			set
			{
				strFWidth = value;
			}
		}


		public string FFormat
		{
			get
			{
				return strFFormat;
			}
			set
			{
				strFFormat = value;
			}
		}


		public bool Nullable
		{
			get
			{
				return bolNullable;
			}
			set
			{
				bolNullable = value;
			}
		}

		public bool PrimaryKey
		{
			get
			{
				return bolPrimaryKey;
			}
			set
			{
				bolPrimaryKey = value;
			}
		}

		public bool Indexed
		{
			get
			{
				return bolIndexed;
			}
			set
			{
				bolIndexed = value;
			}
		}

		public bool HasDefaultValue
		{
			get
			{
				return bolHasDefaultValue;
			}
			set
			{
				bolHasDefaultValue = value;
			}
		}

		public string DefaultValue
		{
			get
			{
				return strDefaultValue;
			}
			set
			{
				strDefaultValue = value;
			}
		}

		public bool IsBoolean
		{
			get
			{
				return bolIsBoolean;
			}
			set
			{
				bolIsBoolean = value;
			}
		}

		public string TrueValue
		{
			get
			{
				return strTrueValue;
			}
			set
			{
				strTrueValue = value;
			}
		}

		public string FalseValue
		{
			get
			{
				return strFalseValue;
			}
			set
			{
				strFalseValue = value;
			}
		}

		/// <summary>
		/// Text form of ConvertList. Setting it reparses the text into the existing collection
		/// instead of replacing the collection.
		/// </summary>
		public string ConvertListString
		{
			get
			{
				return ConvertList.ToString();
			}
			set
			{
				ConvertList.ParseString(value);
			}
		}		

		/// <summary>
		/// Merges structural data from another field: name, type, width, nullability, key and index
		/// flags are overwritten. The description is taken only when this one is blank, so a
		/// description already entered survives. Remark, format, defaults, boolean mapping and both
		/// lists stay as they are, unlike CopyDataFrom.
		/// </summary>
		public void Unite(DesignDBFieldElement vField)
		{
			if(StringFormatHelper.IsBlankString(this.Desc)) this.Desc = vField.Desc;
			this.FName = vField.FName;
			this.FType = vField.FType;
			this.FWidth = vField.FWidth;
			this.Nullable = vField.Nullable;
			this.PrimaryKey = vField.PrimaryKey;
			this.Indexed = vField.Indexed;
		}

		/// <summary>
		/// Each type check upper-cases and trims FType and looks for substrings anywhere in it, so
		/// "nvarchar(50)" is a string field and "bigint" an integer field. A null type answers
		/// false to every check. A type containing LONG counts as both a string and a byte field.
		/// </summary>
		public bool IsStringField()
		{
			if(FType != null)
			{
				string strType = FType.ToUpper().Trim();
				if(strType.IndexOf("CHAR") >= 0 || strType.IndexOf("LONG") >= 0 || strType.IndexOf("TEXT") >= 0)
					return true;
				else
					return false;
			}
			else
				return false;
		}

		public bool IsIntegerField()
		{
			if(FType != null)
			{
				string strType = FType.ToUpper().Trim();
				// NUMERIC counts as integer here. NUMERIC also counts as float below, so
				// these categories can overlap.
				if(strType.IndexOf("NUMBER") >= 0 || strType.IndexOf("INT") >= 0 || strType.IndexOf("NUMERIC") >= 0)
					return true;
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// Example: "smallmoney" matches MONEY and "decimal(10,2)" matches DECIMAL, while
		/// "datetime" or "bit" match none of the four checks.
		/// </summary>
		public bool IsFloatField()
		{
			if(FType != null)
			{
				string strType = FType.ToUpper().Trim();
				if(strType.IndexOf("NUMERIC") >= 0 || strType.IndexOf("REAL") >= 0 || strType.IndexOf("MONEY") >= 0 || strType.IndexOf("DECIMAL") >= 0 || strType.IndexOf("FLOAT") >= 0)
					return true;
				else
					return false;
			}
			else
				return false;
		}

		public bool IsByteField()
		{
			if(FType != null)
			{
				string strType = FType.ToUpper().Trim();
				if(strType.IndexOf("IMAGE") >= 0 || strType.IndexOf("LONG") >= 0)
					return true;
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// LabelEditMode.ObjectDesc edits the description and any other mode edits the name. The setter
		/// casts the parent to a table element. It resizes and repaints the parent only when the
		/// preferred width actually changed.
		/// </summary>
		protected override string EditLabelValue
		{
			get
			{
				if(((DesignDBDocument)this.myOwnerDocument).LabelEditMode == LabelEditMode.ObjectDesc)
					return this.Desc;
				else
					return this.FName;
			}
			set
			{
				if(((DesignDBDocument)this.myOwnerDocument).LabelEditMode == LabelEditMode.ObjectDesc)
					this.Desc = value;
				else
					this.FName = value;
				if(((DesignDBTableElement)this.myParent).RefreshPreferredWidth(this))
				{
					this.myParent.Resize();
					this.myParent.Invalidate();
				}
			}
		}

		/// <summary>
		/// With both description and name shown, the result is the name, a space, then the
		/// description, e.g. "Id" and "Key" give "Id Key". A null description leaves a trailing
		/// space there, and in description-only mode it makes the result null.
		/// </summary>
		public override string LabelText
		{
			get
			{
				DesignDBDocument vDoc = (DesignDBDocument) this.myOwnerDocument;
				if(vDoc.ShowObjectDesc)
				{
					if(vDoc.ShowObjectName)
						return strID + ' '+strDesc;
					else
						return strDesc;
				}
				else
					return strID;
			}
		}

		/// <summary>
		/// Below a scale of 0.1 nothing is drawn, but true is still returned. Otherwise the icon is
		/// refreshed from the document image list and the background is filled, with link highlight
		/// taking priority over the current-row colour. The base label then draws on top.
		/// </summary>
		public override bool RefreshView(DesignPaintEventArgs e)
		{
			if(this.myOwnerDocument.RuntimeScaleRate < 0.1)
				return true;
			int vIndex = this.myOwnerDocument.GetImageIndex(this);
			if(vIndex >= 0)
				base.Icon = this.myOwnerDocument.ImageList[vIndex];

			if(base.LinkHightlight)
				e.FillDrawRects(SystemBrushes.Highlight, e.ViewBounds);
			else if(base.IsCurrent)
				e.FillDrawRects(SystemBrushes.Info, e.ViewBounds);
			base.CustomDraw(e);
			return true;
		}

		/// <summary>
		/// The colour follows state: link highlight comes first, then a Tag of "new" gives blue and
		/// "delete" gives red.
		/// </summary>
		public override Color TextColor
		{
			get
			{
				if(LinkHightlight)
					return SystemColors.HighlightText;
				else if("new".Equals(Tag))
					return Color.Blue;
				else if("delete".Equals(Tag))
					return Color.Red;
				else
					return SystemColors.WindowText;
			}
			set
			{
				base.TextColor = value;
			}
		}

		/// <summary>
		/// Applies only the keys the package reports as modified, so untouched properties keep
		/// their current values. FName is applied last, which is why the parent's KeyField receives
		/// the new name. The FromUI branch requires the parent to be a DesignDBTableElement; it
		/// resizes and repaints the parent only when its preferred width changed, then raises a
		/// change event for this element.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			if(Loader.HasModified("customproperties")) CustomProperties.ParseString(Loader.GetString("customproperties"));
			if(Loader.HasModified("convertlist")) ConvertList.ParseString(Loader.GetString("convertlist"));
			if(Loader.HasModified("falsevalue")) FalseValue = Loader.GetString("falsevalue");
			if(Loader.HasModified("truevalue")) TrueValue = Loader.GetString("truevalue");
			if(Loader.HasModified("isboolean")) IsBoolean = Loader.GetBoolean("isboolean",false);
			if(Loader.HasModified("defaultvalue")) DefaultValue = Loader.GetString("defaultvalue");
			if(Loader.HasModified("hasdefaultvalue")) HasDefaultValue = Loader.GetBoolean("hasdefaultvalue",false);
			if(Loader.HasModified("fformat")) FFormat = Loader.GetString("fformat");
			if(Loader.HasModified("nullable")) Nullable = Loader.GetBoolean("nullable",true);
			if(Loader.HasModified("indexed")) Indexed = Loader.GetBoolean("indexed",false);
			if(Loader.HasModified("key")) PrimaryKey = Loader.GetBoolean("key",false);
			if(Loader.HasModified("fwidth")) FWidth = Loader.GetString("fwidth");
			if(Loader.HasModified("ftype")) FType = Loader.GetString("ftype");
			if(Loader.HasModified("remark")) Remark = Loader.GetString("remark");
			if(Loader.HasModified("desc")) Desc = Loader.GetString("desc");
			if(Loader.HasModified("fname")) FName = Loader.GetString("fname");
			if(Loader.FromUI)
			{
				if(((DesignDBTableElement)this.myParent).RefreshPreferredWidth())
				{
					this.myParent.Resize();
					this.myParent.Invalidate();
				}
				if(this.PrimaryKey) ((DesignDBTableElement)this.myParent).KeyField = this.FName;
				this.myOwnerDocument.RaiseChangeElement(this);
			}
			return true;
		}

		/// <summary>
		/// Writes the same keys LoadProperties reads, with PrimaryKey stored under "key" and the
		/// same boolean defaults, so a save followed by a load restores these values.
		/// </summary>
		public override bool SaveProperties(IPropertyPackage Saver)
		{
			Saver.SetString("convertlist",ConvertList.ToString());
			Saver.SetString("customproperties",CustomProperties.ToString());
			
			Saver.SetString("falsevalue",FalseValue);
			Saver.SetString("truevalue",TrueValue);
			Saver.SetBoolean("isboolean",IsBoolean,false);
			Saver.SetString("defaultvalue",DefaultValue);
			Saver.SetBoolean("hasdefaultvalue",HasDefaultValue,false);
			Saver.SetString("fformat",FFormat);
			Saver.SetBoolean("indexed",Indexed,false);
			Saver.SetBoolean("key",PrimaryKey,false);
			Saver.SetBoolean("nullable",Nullable,true);
			Saver.SetString("fwidth",FWidth);
			Saver.SetString("ftype",FType);
			Saver.SetString("remark",Remark);
			Saver.SetString("desc",Desc);
			Saver.SetString("fname",FName);
			// For XSLT output the derived type flags are written as "1" or "0". The position in
			// the parent's item list is padded so that indexes up to 9 still take two characters:
			// index 3 becomes "3 ", while 12 stays "12".
			if(this.myOwnerDocument.ForXSLTFlag)
			{
				Saver.SetString("isstring",IsStringField() ? "1" : "0");
				Saver.SetString("isinteger",IsIntegerField() ? "1" : "0");
				Saver.SetString("isfloat",IsFloatField() ? "1" : "0");
				Saver.SetString("isbyte",IsByteField() ? "1" : "0");
				int vIndex = this.myParent.Items.IndexOf(this);
				Saver.SetString("fixindex",vIndex > 9 ? vIndex.ToString() : vIndex.ToString() + " ");
			}
			// When saving into a property list for editing, the format and type entries get fixed
			// drop-down choices. Both keys were written above, so the indexer finds them.
			if(Saver is PropertyListItemCollection)
			{
				PropertyListItemCollection vList = (PropertyListItemCollection)Saver;
				((PropertyStringItem)vList["fformat"]).ListItems = new String[]{"String","Integer","Decimal","Double","DateTime","Base64","YYYYMMDDHHMMSS","YYYYMMDDHHMM","YYYYMMDDHH","YYYYMMDD","HHMMSS"};
				((PropertyStringItem)vList["ftype"]).ListItems = new String[]{"image","text","uniqueidentifier","tinyint","smallint","int","smalldatetime","real","money","datetime","float","sql_variant","ntext","bit","decimal","real","numeric","smallmoney","bigint","varbinary","varchar","binary","char","timestamp","nvarchar","nchar","sysname","money"};
			}
			return true;
		}

		#region ISerialXml 成员
		/// <summary>
		/// XML element name for a field; FromXML and ToXML add "property" and "convert" children
		/// beneath it.
		/// </summary>
		public override string TagName
		{
			get
			{
				return "field";
			}
		}

		/// <summary>
		/// Base data is read first. Only ConvertList is cleared, so CustomProperties keeps any
		/// entries it already held and each "property" child is set on top of them. Child nodes
		/// with other names are ignored here.
		/// </summary>
		public override bool FromXML(System.Xml.XmlElement RootElement)
		{
			base.FromXML (RootElement);
			ConvertList.Clear();
			foreach(System.Xml.XmlNode vNode in RootElement.ChildNodes)
			{
				if(vNode.Name == "convert")
				{
					System.Xml.XmlElement vElement = (System.Xml.XmlElement)vNode;
					ConvertList.Set(vElement.GetAttribute("from"),vElement.GetAttribute("to"));
				}
				if(vNode.Name == "property")
				{
					System.Xml.XmlElement vElement = (System.Xml.XmlElement)vNode;
					CustomProperties.Set(vElement.GetAttribute("name"),vElement.GetAttribute("value"));
				}
			}
			return true;
		}

		/// <summary>
		/// Custom properties are written before convert entries, each as a child element carrying
		/// the attribute names that FromXML reads back.
		/// </summary>
		public override bool ToXML(System.Xml.XmlElement RootElement)
		{
			base.ToXML (RootElement);
			for(int i = 0; i < CustomProperties.Count; i++)
			{
				System.Xml.XmlElement vElement = RootElement.OwnerDocument.CreateElement("property");
				RootElement.AppendChild(vElement);
				vElement.SetAttribute("name",CustomProperties.GetKey(i));
				vElement.SetAttribute("value",CustomProperties[i]);
			}
			for(int i = 0; i < ConvertList.Count; i++)
			{
				System.Xml.XmlElement vElement = RootElement.OwnerDocument.CreateElement("convert");
				RootElement.AppendChild(vElement);
				vElement.SetAttribute("from",ConvertList.GetKey(i));
				vElement.SetAttribute("to",ConvertList.Get(i));
			}
			return true;
		}

		#endregion

		#region ICloneable 成员

		/// <summary>
		/// Builds a new field filled by CopyDataFrom, so Tag and anything else outside that
		/// method's list is not carried over.
		/// </summary>
		public override object Clone()
		{
			DesignDBFieldElement vField = new DesignDBFieldElement();
			vField.CopyDataFrom(this);
			return vField;
		}
		#endregion

		/// <summary>
		/// Copies every field-level value, including remark, format, defaults, boolean mapping and
		/// both lists, and overwrites the description unconditionally. The lists are copied into
		/// this instance's own collections, so the two fields do not share list objects. The method
		/// returns true in every case.
		/// </summary>
		public bool CopyDataFrom(DesignDBFieldElement field)
		{
			this.FName = field.FName;
			this.Desc =field.Desc;
			this.Remark = field.Remark;
			this.FType = field.FType;
			this.FWidth = field.FWidth;
			this.FFormat = field.FFormat;
			this.Nullable = field.Nullable;
			this.PrimaryKey = field.PrimaryKey;
			this.Indexed = field.Indexed;

			this.HasDefaultValue = field.HasDefaultValue;
			this.DefaultValue = field.DefaultValue;

			this.IsBoolean = field.IsBoolean;
			this.TrueValue = field.TrueValue;
			this.FalseValue = field.FalseValue;

			this.ConvertList.CopyDataFrom(field.ConvertList);
			this.CustomProperties.CopyDataFrom(field.CustomProperties);

			return true;
		}
	}
}
