/*
 * Holds a tree of data source nodes, each with its own stored settings (name, SQL, XPath, format,
 * record limits, script), and turns that tree into data XML at run time. Settings are saved and
 * loaded through property packages and XML elements, and most getters let the owner document's
 * script engine override the stored value unless the document is in design mode. Execution starts
 * at ToDataXML, which picks either an XmlWriter or an XmlElement as the output target. A node with
 * children then loops over reader rows and emits one record element per row, while a leaf node
 * works out a single Value and writes it as text. The reader is kept open across calls while
 * InteruptReader is set, so grouped output can resume where it stopped, and bolRowPending carries
 * a row that was read but refused.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Text;
using TalvaRia;
using TalneRia;
using ZaldeRex;

namespace DataSourceDom
{
	/// <summary>
	/// 数据源固有的属性列表和特征
	/// </summary>
	public class DataSourceElement : IDisposable,IPropertyable
	{
        /// <summary>
        /// Boolean flags packed under integer masks. InteruptReader uses mask 256.
        /// </summary>
        protected Int32Styles myStyles = new Int32Styles();
        public Int32Styles Styles
        { get { return myStyles; } }

        public void SetStyle(int MaskFlag, bool bolSet)
        {
            myStyles[MaskFlag] = bolSet;
        }
        public bool GetStyle(int MaskFlag)
        {
            return myStyles[MaskFlag];
        }

        /// <summary>
        /// Set when reading stopped at a group boundary, or when a child reported ValueStatus 1.
        /// While it is set, CreateReader hands back the still-open reader instead of opening a new
        /// one. InnerToDataXML clears it before consuming rows and checks it again afterwards to
        /// decide whether to close the reader.
        /// </summary>
        public bool InteruptReader
        {
            get
            {
                return GetStyle(256);
            }
            set
            {
                SetStyle(256, value);
            }
        }

		/// <summary>
		/// 数据集合对象，子数据源（执行时候默认需要保证此记录行与当前设置的一致）
		/// </summary>
        protected DataSourceElementCollection myItems;

        public DataSourceElementCollection Items
        { get { return myItems; } }

        /// <summary>
        /// Creates a child whose name is cleaned by FixDataSourceName so it can serve as an XML
        /// element name. The field name is stored exactly as given, and the new child is returned
        /// so the caller can set further properties.
        /// </summary>
        public DataSourceElement Add(String vName,string vFieldName)
        {
            DataSourceElement newElement = new DataSourceElement();
            newElement.Name = FixDataSourceName(vName);
            newElement.strFieldName = vFieldName;
            myItems.Add(newElement);
            return newElement; 
        }

        /// <summary>
        /// Each string becomes both the name and the field name of a new child of this node. The
        /// returned collection is built with a null owner and only lists the children created here.
        /// </summary>
        public DataSourceElementCollection AddRange(String[] vNames)
        {
            DataSourceElementCollection l = new DataSourceElementCollection(null);
            foreach (string item in vNames)
            {
                l.Add(this.Add(item,item));
            }
            return l;
        }

        /// <summary>
        /// 数据集合对象存在的层次，根节点为0
        /// </summary>
		public int Layer
		{
			// Counts non-null ancestors by walking the parent chain. A node with no parent is 0
			// and a grandchild of a root is 2.
			get
			{
                int i = 0;
                DataSourceElement aParent = Parent;
                while (aParent != null)
                {
                    i++;
                    aParent = aParent.myParent;
                }
                return i;
			}
		}
        
		/// <summary>
		/// 数据源的父节点
		/// </summary>
        protected DataSourceElement myParent = null;
        public DataSourceElement Parent
        {
            get { return myParent; }
        }

        /// <summary>
        /// 父节点的索引号
        /// </summary>
        public int ParentSourceIndex
        {
            get
            {
                // -1 when this node has no parent.
                return myParent == null ? -1 : myParent.SourceIndex;
            }
        }
        /// <summary>
        /// Also pushes the parent's owner document down to this node and every descendant. ds must
        /// not be null, because its owner document is read.
        /// </summary>
        internal void SetParent(DataSourceElement ds)
        {
            myParent = ds;
            SetOwnerDocument(ds.myOwnerDocument);
        }

        /// <summary>
        /// 在同层中的排序
        /// </summary>
        protected int intSourceIndex = 0;
        public int SourceIndex
        {
            get { return intSourceIndex; }
        }
        internal void SetSourceIndex(int index)
        {
            intSourceIndex = index;
        }

        /// <summary>
        /// 所属的文档
        /// </summary>
        protected DataSourceDocument myOwnerDocument = null;
        public DataSourceDocument OwnerDocument
        { get { return myOwnerDocument; } }
        /// <summary>
        /// Recurses, so a whole subtree gets the same document in one call.
        /// </summary>
        internal void SetOwnerDocument(DataSourceDocument doc)
        {
            myOwnerDocument = doc;

            foreach (DataSourceElement item in myItems)
            {
                item.SetOwnerDocument(doc);
            }
        }

        /// <summary>
        /// Builds the path upward from this node. For each ancestor it prepends the owner
        /// document's PathSpliter and then the ancestor's Name, stopping at a null parent or at the
        /// owner document itself. With ancestors A, B, name C and splitter ".", the result is
        /// "A.B.C". This node uses the raw strName, while ancestors go through the script-aware
        /// Name getter.
        /// </summary>
        public virtual string FullPath
        {
            get
            {
                StringBuilder str = new StringBuilder();
                str.Append(strName);
                DataSourceElement aParent = myParent;
                while (aParent != null && (!object.ReferenceEquals(aParent, myOwnerDocument)))
                {
                    str.Insert(0, myOwnerDocument.PathSpliter);
                    str.Insert(0, aParent.Name);
                    aParent = aParent.Parent;
                }
                return str.ToString();
            }
        }


        /// <summary>
        /// 转换列表
        /// </summary>
        protected ValueTextCollection myConvertList = null;
        public ValueTextCollection ConvertList
        { get { return myConvertList; } }
        /// <summary>
        /// Returns the mapped text when the convert list contains the value, and otherwise the
        /// input unchanged. A null list means no translation.
        /// </summary>
        public string TranslateConvert(String vText)
        {
            if (myConvertList!=null && myConvertList.ContainsValue(vText))
                return myConvertList.GetText(vText);
            return vText;
        }

        #region 属性
        /// <summary>
		/// 名称，与脚本中的要保持一致，保证对象命名统一
		/// </summary>	
        protected string strName = null;
        /// <summary>
        /// At run time the getter asks the script for "Get_name" and falls back to the stored
        /// field. The other script-aware properties below follow the same pattern with their own
        /// keys.
        /// </summary>
        [XMLPacketStore("name")]
        public string Name
		{
			get{return GetStringValue("name",strName);}
			set{strName = value;}
        }

        /// <summary>
		/// 是否有效
		/// </summary>	
        protected bool bolEnable = true;
        [XMLPacketStore("enable", true)]
        public bool Enable
		{
			get{return GetBoolValue("enable", bolEnable);}
			set{bolEnable = value;}
        }

        protected string strSQL = null;
        [XMLPacketStore("sql")]
        public string SQL
        {
            get { return GetStringValue("sql", strSQL); }
            set { strSQL = value; }
        }

        protected string strDataBufferName = null;
        [XMLPacketStore("databuffername")]
        public string DataBufferName
        {
            get { return GetStringValue("databuffername", strDataBufferName); }
            set { strDataBufferName = value; }
        }
        /// <summary>
        /// 数据路径表达式
        /// </summary>
        protected string strValueXPath = null;
        [XMLPacketStore("valuexpath")]
        public string ValueXPath
        {
            get { return GetStringValue("valuexpath", strValueXPath); }
            set { strValueXPath = value; }
        }

        /// <summary>
        /// 记录路径表达式
        /// </summary>
        protected string strRecordXPath = null;
        [XMLPacketStore("recordxpath")]
        public string RecordXPath
        {
            get { return GetStringValue("recordxpath", strRecordXPath); }
            set { strRecordXPath = value; }
        }

        /// <summary>
		/// 是否支持空值
		/// </summary>	
        protected bool bolBlank = false;
        [XMLPacketStore("blank", false)]
        public bool Blank
		{
			get{return GetBoolValue("blank",bolBlank);}
			set{bolBlank = value;}
		}

		/// <summary>
		/// 最大数据数
		/// </summary>	
        protected int intMaxRecordCount = 0;
        [XMLPacketStore("maxrecordcount", 0)]
        public int MaxRecordCount
		{
			get{return GetInt32Value("maxrecordcount",intMaxRecordCount);}
			set{intMaxRecordCount = value;}
		}

        /// <summary>
        /// 执行时候数量方式，默认为0（1-添加RecordCount模式，2-循环输出RecordCount模式）
        /// </summary>	
        protected int intRecordCountMode = 0;
        [XMLPacketStore("recordcountmode", 0)]
        public int RecordCountMode
        {
            get { return GetInt32Value("recordcountmode", intRecordCountMode); }
            set { intRecordCountMode = value; }
        }

		/// <summary>
        /// 执行方式（单记录，记录集，统计，删除，导入）
		/// </summary>
        protected string strMethod = null;
        [XMLPacketStore("action")]
        public string Method
        {
            get { return GetStringValue("action", strMethod); }
			set{strMethod = value;}
		}

		/// <summary>
		/// 转换或者格式化输出方式，为空时不进行格式化输出，没有精度的概念，保持和数据库一致
		/// </summary>
        protected string strFormat = null;
        [XMLPacketStore("format")]
        public string Format
        {
            get { return GetStringValue("format", strFormat); }
			set{strFormat = value;}
		}

        /// <summary>
        /// True when this node has a RecordXPath, or when any direct child has a ValueXPath.
        /// CreateReader then builds an XMLDataReader instead of running SQL.
        /// </summary>
        protected bool UseXMLReaer
		{
			get
			{
                if (TalneRia.StringFormatHelper.HasContent(RecordXPath))
                    return true;
				//检查子类字段路径
				foreach(DataSourceElement item in myItems)
				{
					if (TalneRia.StringFormatHelper.HasContent(item.ValueXPath))
						return true;
				}
				return false;
			}
		}

        /// <summary>
        /// 所对应的字段名
        /// </summary>	
        protected string strFieldName = null;
        /// <summary>
        /// Column index of this node in its parent's current reader, assigned by the parent's
        /// CreateReader. A value of -1 means no matching column, so the parent sets Value to null
        /// for each record.
        /// </summary>
        internal int FieldIndex = -1;
        [XMLPacketStore("fieldname")]
        public string FieldName
        {
            // Unlike most properties, this one is not routed through the script engine.
            get { return strFieldName; }
            set { strFieldName = value; }
        }

        /// <summary>
        /// VBA脚本语言
        /// </summary>	
        protected string strVBAScript = null;
        [XMLPacketStore("script")]
        public string VBAScript
        {
            get { return strVBAScript; }
            // The setter marks the owner document modified, so it needs an owner document.
            set
            {
                strVBAScript = value;
                myOwnerDocument.Modified = true;
            }
        }

        /// <summary>
        /// 当前值
        /// </summary>	
        protected string strValue = null;
        public string Value
        {
            get { return strValue; }
            set { strValue = value; }
        }
        /// <summary>
        /// 返回状态0:默认状态，没有更改//1:遇到记录标记结束，暂停读取记录集//2:停止所有处理工作
        /// </summary>
        protected int intValueStatus = 0;
        /// <summary>
        /// Set by a child during execution and read by the parent's ExecuteDataSourceOneRecord. 1
        /// ends the current record and keeps the reader open; 2 discards the current record and
        /// stops the loop.
        /// </summary>
        public int ValueStatus
        {
            get { return intValueStatus; }
            set { intValueStatus = value; }
        }
		#endregion

        /// <summary>
        /// In design mode this returns the stored value. Otherwise the script engine evaluates the
        /// function "Get_" plus the key (for example "Get_sql"), with the stored value as its
        /// default. An owner document must be set before any of these three helpers is called.
        /// </summary>
        protected string GetStringValue(String vName, string DefaultValue)
        {
            if (myOwnerDocument.DesignMode)
                return DefaultValue;
            return myOwnerDocument.VBAEngine.GetScriptStringValue(this, "Get_" + vName, DefaultValue);
        }
        protected Int32 GetInt32Value(String vName, Int32 DefaultValue)
        {
            if (myOwnerDocument.DesignMode)
                return DefaultValue;
            return myOwnerDocument.VBAEngine.GetScriptInt32Value(this, "Get_" + vName, DefaultValue);
        }
        protected bool GetBoolValue(String vName, bool DefaultValue)
        {
            if (myOwnerDocument.DesignMode)
                return DefaultValue;
            return myOwnerDocument.VBAEngine.GetScriptBooleanValue(this, "Get_" + vName, DefaultValue);
        }

		/// <summary>
		/// The child collection is created with this node as its owner.
		/// </summary>
		public DataSourceElement()
		{
			myItems = new DataSourceElementCollection(this);
		}

		#region 输出数据相关...
		public virtual String XMLName
		{
			get{return "datasource";}
		}

        /// <summary>
        /// The name must be a valid XML name because it becomes an element name in the data output;
        /// otherwise this throws. Missing numbers default to 0, "enable" defaults to true and
        /// "blank" to false.
        /// </summary>
        public virtual bool LoadProperties(IPropertyPackage Loader)
        {
            strName = Loader.GetString("name");
            if (!XmlReader.IsName(strName))
                throw new System.Exception("\"" + strName + "\"" + " 不是合法的数据源名称");
            strFieldName = Loader.GetString("fieldname");
            bolEnable = Loader.GetBoolean("enable", true);
            strMethod = Loader.GetString("method");
            strValueXPath = Loader.GetString("valuexpath");
            strRecordXPath = Loader.GetString("recordxpath");
            intMaxRecordCount = Loader.GetInteger("maxrecordcount", 0);
            intRecordCountMode = Loader.GetInteger("recordcountmode", 0);
            strDataBufferName = Loader.GetString("databuffername");
            bolBlank = Loader.GetBoolean("blank", false);
            strFormat = Loader.GetString("format");
            myConvertList = Loader.GetValueTextCollection("convert");
            strSQL = Loader.GetLongString("sql");
            strVBAScript = Loader.GetLongString("script");
            return true;
        }

        /// <summary>
        /// Mirrors LoadProperties key by key, passing the same defaults as the third argument.
        /// </summary>
        public virtual bool SaveProperties(IPropertyPackage Saver)
        {
            Saver.SetString("name",strName);
            Saver.SetString("fieldname",strFieldName);
            Saver.SetBoolean("enable",bolEnable,true);
            Saver.SetString("method",strMethod);
            Saver.SetString("valuexpath",strValueXPath);
            Saver.SetString("recordxpath",strRecordXPath);
            Saver.SetInteger("maxrecordcount",intMaxRecordCount,0);
            Saver.SetInteger("recordcountmode",intRecordCountMode,0);
            Saver.SetString("databuffername",strDataBufferName);
            Saver.SetBoolean("blank",bolBlank,false);
            Saver.SetString("format",strFormat);
            Saver.SetValueTextCollection("convert",myConvertList);
            Saver.SetLongString("sql",strSQL);
            Saver.SetLongString("script",strVBAScript);
            return true;
        }
 


        /// <summary>
        /// Loads this node's properties first, then rebuilds its children from the "Items" element
        /// when one exists. The owner document creates each child from its element name; a null
        /// result means the name is not a known node type, and that node is skipped. Each child is
        /// added to Items before its own FromXML runs.
        /// </summary>
        public virtual bool FromXML(XmlElement RootElement)
        {
            XMLPropertyPackage Loader = new XMLPropertyPackage(RootElement,false);
            LoadProperties(Loader);
            XmlElement ItemsElement = XMLHelper.CreateChildElement(RootElement,"Items",false);
            if (ItemsElement != null)
            {
                DataSourceElement newSubElement;
                foreach (XmlNode item in ItemsElement.ChildNodes)
                {
                    newSubElement = myOwnerDocument.CreateElement(item.Name);
                    if (newSubElement != null)
                    {
                        myItems.Add(newSubElement);
                        newSubElement.FromXML((XmlElement)item);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the "AfterLoad" script on this node before its children, giving a pre-order walk of
        /// the tree.
        /// </summary>
        public virtual void AfterLoad()
        {
            myOwnerDocument.RunScriptMethod(this,"AfterLoad");
            foreach (DataSourceElement item in myItems)
            {
                item.AfterLoad();
            }
        }
        /// <summary>
        /// Each child is written as an element named by its XMLName, which is the name FromXML
        /// later passes to CreateElement to recreate the same type.
        /// </summary>
        public virtual bool ToXML(XmlElement RootElement)
        {
            XMLPropertyPackage Saver = new XMLPropertyPackage(RootElement,false);
            SaveProperties(Saver);
            XmlElement ItemsElement = XMLHelper.CreateChildElement(RootElement,"Items",true);
            XmlElement newSubElement;
            foreach (DataSourceElement item in myItems)
            {
                newSubElement = RootElement.OwnerDocument.CreateElement(item.XMLName);
                ItemsElement.AppendChild(newSubElement);
                item.ToXML(newSubElement);
            }
            return true;
        }

        #region 执行过程
        /// <summary>
        /// 将处理结果输出为数据内容
        /// </summary>
        internal virtual bool ToDataXML(XmlWriter myWriter)
        {
            // Exactly one output target is set per call. InnerToDataXML and
            // ExecuteDataSourceOneRecord choose writer mode whenever myOutputElement is null.
            myOutputElement = null;
            myOutputWriter = myWriter;
            return InnerToDataXML();
        }
        internal virtual bool ToDataXML(XmlElement RootElement)
        {
            myOutputElement = RootElement;
            myOutputWriter = null;
            return InnerToDataXML();
        }

        /// <summary>
        /// Has three modes: record looping for nodes with children, row or XML copying for a leaf
        /// whose method is "import", and a single value for other leaves. Scripts run before
        /// execution and, unless an import path copied nodes, after it.
        /// </summary>
        protected virtual bool InnerToDataXML()
        {
            XmlDocument myOutputDocument = null;
            if (myOutputElement != null)
                myOutputDocument = myOutputElement.OwnerDocument;
            // Becomes false only in the import paths that already copied content. It decides
            // whether AfterExecute runs and whether leaf text is written.
            bool bolWriteANode = true;
            // Trimmed and lowercased so that "import" matches regardless of case or spaces.
            string vMethod = this.Method;
            if (vMethod != null)
                vMethod = vMethod.Trim().ToLower();
            // Runs before any reader is created, so the script can still change properties that
            // CreateReader reads.
            myOwnerDocument.RunScriptMethod(this, "BeforeExecute");
            if (Items.Count > 0)
            {
                #region 普通的多字段抽取模式
                int i = 0;
                bool bolExecuteSQL = false;
                // In blank mode there is no reader. Each pass builds a record whose child values
                // start as null, and ExecuteDataSourceOneRecord returns true only if a child
                // reported ValueStatus 1. So a single record is produced unless a child asks for
                // more, and the padding below does not apply.
                if (Blank)
                {
                    while (true)
                    {
                        if (!ExecuteDataSourceOneRecord(null,ref i))
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // May return the reader left open by an earlier interrupted call.
                    IDataReader myReader = CreateReader();
                    if (myReader != null)
                    {
                        // A resumed reader still holds the row refused at the group boundary.
                        bool bolPending = InteruptReader && bolRowPending;
                        // Both flags are cleared before the loop so that any interruption raised
                        // during this pass can be detected afterwards.
                        bolRowPending = false;
                        InteruptReader = false;
                        // When a row is pending, it is processed without calling Read, so the row
                        // refused at the last boundary is not skipped.
                        while (bolPending || myReader.Read())
                        {
                            bolPending = false;
                            if (ExecuteDataSourceOneRecord(myReader,ref i) == false)
                            {
                                break;
                            }
                        }
                        // If this pass was interrupted again, the reader stays open for the next
                        // call; otherwise it is closed and released.
                        if (InteruptReader == false)
                            CloseInnerReader();
                        // Records that a reader was obtained, which enables the padding below.
                        bolExecuteSQL = true;
                    }
                }

                #region 空白记录
                // Pads the output to a whole group. With RecordCountMode 5 and 7 records written,
                // 7 % 5 = 2, so 5 - 2 = 3 empty records are added, for 10 in total. Each padding
                // record has one empty element per child, including disabled children. i restarts
                // at 0 on every call, so a pass stopped exactly at a boundary needs no padding.
                int vlngMRC = RecordCountMode;
                if (bolExecuteSQL && vlngMRC > 0)
                {
                    int vlngR = (i % vlngMRC);
                    if (vlngR > 0)
                    {
                        vlngR = vlngMRC - vlngR;
                        for (int j = 0; j < vlngR; j++)
                        {
                            if (myOutputElement == null)
                            {
                                myOutputWriter.WriteStartElement(myOwnerDocument.RecordElementName);
                                foreach (DataSourceElement ds in myItems)
                                {
                                    myOutputWriter.WriteElementString(ds.Name, "");
                                }
                                myOutputWriter.WriteEndElement();
                            }
                            else
                            {
                                XmlElement vItemElement = myOutputDocument.CreateElement(myOwnerDocument.RecordElementName);
                                myOutputElement.AppendChild(vItemElement);
                                foreach (DataSourceElement ds in myItems)
                                {
                                    XmlElement vsElement = myOutputDocument.CreateElement(ds.Name);
                                    vItemElement.AppendChild(vsElement);
                                }
                            }
                        }
                    }
                }
                #endregion
                #endregion
            }
            else
            {
                // Import copies whole rows or XML content rather than a single value.
                if (vMethod == "import")
                {
                    #region SQL表达式的结果，不支持Transformat设置
                    String vstrSQL = SQL;
                    bool bolSuccess = false;
                    if (StringFormatHelper.HasBlank(vstrSQL))
                    {
                        vstrSQL = myOwnerDocument.ExecuteVariableString(vstrSQL, strValue, true);
                        IDataReader myReader = CreateReader();
                        if (myReader != null)
                        {
                            while (myReader.Read())
                            {
                                // Each row becomes one record element with one child element per
                                // column, named after that column. DBNull columns are left empty.
                                if (myOutputElement == null)
                                {
                                    myOutputWriter.WriteStartElement(myOwnerDocument.RecordElementName);
                                    for (int i = 0; i < myReader.FieldCount; i++)
                                    {
                                        myOutputWriter.WriteStartElement(myReader.GetName(i));
                                        if (!myReader.IsDBNull(i))
                                            myOutputWriter.WriteString(Convert.ToString(myReader.GetValue(i)));
                                        myOutputWriter.WriteEndElement();
                                    }
                                    myOutputWriter.WriteEndElement();
                                }
                                else
                                {
                                    XmlElement vItemElement = myOutputDocument.CreateElement(myOwnerDocument.RecordElementName);
                                    myOutputElement.AppendChild(vItemElement);
                                    for (int i = 0; i < myReader.FieldCount; i++)
                                    {
                                        XmlElement vsElement = myOutputDocument.CreateElement(myReader.GetName(i));
                                        vItemElement.AppendChild(vsElement);
                                        if (!myReader.IsDBNull(i))
                                            vsElement.InnerText = Convert.ToString(myReader.GetValue(i));
                                    }
                                }
                            }
                            bolSuccess = true;
                            bolWriteANode = false;
                        }
                    }
                    // Falls back to the XML node that the parent's XMLDataReader holds at this
                    // node's column. An element contributes its children; any other node is copied
                    // as is. In element mode nodes are deep-imported into the output document.
                    if (!bolSuccess)
                    {
                        //采用数据库字段输入法，可以不采用VBA脚本
                        XmlNode mySource = myParent.GetDataXMLNode(FieldIndex);
                        if (mySource != null)
                        {
                            if (mySource is XmlElement)
                            {
                                foreach (XmlNode item in mySource.ChildNodes)
                                {
                                    if (myOutputElement == null)
                                        item.WriteTo(myOutputWriter);
                                    else
                                        myOutputElement.AppendChild(myOutputDocument.ImportNode(item, true));
                                }
                            }
                            else
                            {
                                if (myOutputElement == null)
                                    mySource.WriteTo(myOutputWriter);
                                else
                                    myOutputElement.AppendChild(myOutputDocument.ImportNode(mySource, true));
                            }
                            bolWriteANode = false;
                        }
                    }
                    #endregion
                }
                else
                {
                    // A non-import leaf takes the first column of the first row as its value. Byte
                    // arrays become Base64 text passed through GroupFormatString. If there is no
                    // reader or no row, Value keeps whatever the parent assigned from its own row.
                    IDataReader myReader = CreateReader();
                    if (myReader != null)
                    {
                        if (myReader.Read())
                            if (myReader.IsDBNull(0))
                                strValue = null;
                            else
                            {
                                object obj = myReader.GetValue(0);
                                if (obj == null)
                                    strValue = null;
                                else if (obj.GetType().Equals(typeof(Byte[])))
                                {
                                    strValue = System.Convert.ToBase64String((Byte[])obj);
                                    strValue = StringFormatHelper.GroupFormatString(strValue, 8, 8);
                                }
                                else
                                    strValue = System.Convert.ToString(obj);
                            }
                        myReader.Close();
                    }
                }
            }
            // AfterExecute runs once the value is known, so the script can still adjust Value
            // before the final text is built. Only leaves write text here; nodes with children
            // already wrote their records.
            if (bolWriteANode)
            {
                myOwnerDocument.RunScriptMethod(this, "AfterExecute");
                if ((Items.Count == 0))
                {
                    String strText = GetFinallValue();
                    if (myOutputElement == null)
                        this.myOutputWriter.WriteString(strText);
                    else
                        myOutputElement.InnerText = strText;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the convert list first and then Format when it has content. For example, a value
        /// "1" mapped to "Yes" is then passed to the owner document's FormatString together with
        /// this node.
        /// </summary>
        protected virtual string GetFinallValue()
        {
            string strText = strValue;
            strText = this.TranslateConvert(strText);
            string vFMT = Format;
            if (StringFormatHelper.HasContent(vFMT))
                strText = myOwnerDocument.FormatString(vFMT, strText, this);
            return strText;
        }
        #endregion

        #region 执行过程
        /// <param name="myReader">如果为NULL表示空白记录</param>
        protected virtual bool ExecuteDataSourceOneRecord(IDataReader myReader, ref Int32 RecordCount)
        {
            int vlngRecordCountMode = this.RecordCountMode;
            if (vlngRecordCountMode > 0 && RecordCount > 0 && (RecordCount % vlngRecordCountMode) == 0)
            {
                bolRowPending = myReader != null;
                intValueStatus = 1;
                InteruptReader = true;
                return false;
            }
            else
            {
                // 0 means no limit. With a limit of 10, records 0 to 9 are written and the next
                // call returns false without setting InteruptReader, so the caller closes the
                // reader.
                int vlngMaxRecord = MaxRecordCount;
                if (vlngMaxRecord > 0 && RecordCount >= vlngMaxRecord)
                    return false;

                XmlElement vItemElement = null;
                XmlTextWriter myXMLWritor = null;
                StringWriter myStringWritor = null;
                // In writer mode the record is first built in a string buffer. In element mode it
                // is built as a detached element. In both cases a record that a child discards
                // with status 2 never reaches the output.
                if (myOutputElement == null)
                {
                    myStringWritor = new StringWriter();
                    myXMLWritor = new XmlTextWriter(myStringWritor);
                    myXMLWritor.WriteStartDocument();
                    myXMLWritor.WriteStartElement(myOwnerDocument.RecordElementName);
                }
                else
                {
                    vItemElement = myOutputElement.OwnerDocument.CreateElement(myOwnerDocument.RecordElementName);
                }
                bool bolSave = true;
                bool vInteruptReader = false;
                // Disabled children produce no element. Enabled children have their status reset
                // and their Value set from their column; it is null for a blank record, a column
                // index of -1, DBNull or a null value.
                foreach (DataSourceElement ds in myItems)
                {
                    if (ds.Enable)
                    {
                        ds.ValueStatus = 0;
                        if (myReader != null && ds.FieldIndex >= 0)
                            if (myReader.IsDBNull(ds.FieldIndex))
                                ds.Value = null;
                            else
                            {
                                if (myReader.IsDBNull(ds.FieldIndex))
                                    ds.Value = null;
                                else
                                {
                                    Object obj = myReader.GetValue(ds.FieldIndex);
                                    if (obj == null)
                                        ds.Value = null;
                                    else if (obj.GetType().Equals(typeof(Byte[])))
                                    {
                                        String vs = System.Convert.ToBase64String((Byte[])obj);
                                        ds.Value = StringFormatHelper.GroupFormatString(vs, 8, 8);
                                    }
                                    else
                                        ds.Value = System.Convert.ToString(obj);
                                }
                            }
                        else
                            ds.Value = null;

                        // The child writes its own content inside an element named after it, and
                        // it may run its own reader and record loop.
                        XmlElement fItemElement = null;
                        if (myOutputElement == null)
                        {
                            myXMLWritor.WriteStartElement(ds.Name);
                            ds.ToDataXML(myXMLWritor);
                            myXMLWritor.WriteEndElement();
                        }
                        else
                        {
                            fItemElement = myOutputElement.OwnerDocument.CreateElement(ds.Name);
                            vItemElement.AppendChild(fItemElement);
                            ds.ToDataXML(fItemElement);
                        }

                        // The record is still saved, but the remaining children are not filled,
                        // and this node's reader is kept open for the next call.
                        if (ds.ValueStatus == 1)
                        {
                            this.InteruptReader = true;
                            vInteruptReader = true;
                            break;
                        }
                        // The whole record is dropped and the loop stops.
                        if (ds.ValueStatus == 2)
                        {
                            bolSave = false;
                            break;
                        }
                    }
                }
                // Closing the record element and the document makes the buffered string complete.
                if (myOutputElement == null)
                {
                    myXMLWritor.WriteEndElement();
                    myXMLWritor.WriteEndDocument();
                    myXMLWritor.Flush();
                }

                if (bolSave)
                {
                    if (myOutputElement == null)
                    {
                        String vstr = myStringWritor.ToString();
                        // WriteStartDocument added a declaration to the buffer, and it is removed
                        // before the record is written raw into the outer output.
                        vstr = StringXMLHelper.RemoveXMLDeclear(vstr);
                        myOutputWriter.WriteRaw(vstr);
                        myXMLWritor.Close();
                        myStringWritor.Close();
                    }
                    else
                        myOutputElement.AppendChild(vItemElement);
                    // Only saved records count toward the group and maximum checks.
                    RecordCount = RecordCount + 1;
                    if (myReader == null)
                        return vInteruptReader;
                    return true;
                }
                else
                {
                    // Returning false ends the caller's loop. InteruptReader is not set here, so
                    // the caller closes the reader unless it was set earlier.
                    if (myOutputElement == null)
                        myXMLWritor.Close();
                    return false;
                }
            }
        }


        #region 创建数据接口
        /// <summary>
        /// Each call returns a new reader that still needs configuring.
        /// </summary>
        public XMLDataReader CreateXMLDataReader()
        {
            return new XMLDataReader();
        }

        public ZaldeRex.DataTableReader CreateDataTableReader()
        {
            return new ZaldeRex.DataTableReader();
        }
        #endregion

        /// <summary>
        /// 检查并创建记录集
        /// </summary>
        protected virtual IDataReader CreateReader()
        {
            // An interrupted reader is reused as is, keeping its position for the resumed loop.
            if (myInnerReader != null && InteruptReader)
                return myInnerReader;
            if (myInnerReader != null)
                myInnerReader.Close();
            InteruptReader = false;
            //先执行VBA脚本
            myInnerReader = myOwnerDocument.RunScriptMethod(this, "CreateReader") as IDataReader;
            if (myInnerReader != null)
            {
                string[] fieldnames = new string[myInnerReader.FieldCount];
                for (int i = 0; i < myInnerReader.FieldCount; i++)
                    fieldnames[i] = myInnerReader.GetName(i);
                // Each child is matched to a column by FieldName, then by Name if that fails. With
                // columns ["ID", "NAME"] and a FieldName of "NAME", FieldIndex becomes 1.
                foreach (DataSourceElement ds in myItems)
                {
                    ds.FieldIndex = SQLHelper.FieldIndexOf(fieldnames, ds.FieldName);
                    if (ds.FieldIndex == -1)
                        ds.FieldIndex = SQLHelper.FieldIndexOf(fieldnames, ds.Name);
                }
                return myInnerReader;
            }
            String vstrSQL = myOwnerDocument.ExecuteVariableString(this.SQL, strValue, true);
            if (UseXMLReaer)
            {
                #region 字段路径抽取模式
                XmlNode mySource = null;
                // The literal "xmlsource" (compared case-insensitively) or a blank SQL means the
                // XML comes from the parent's current XML node at this node's column. Any other
                // text is run as a database query, and its string result is parsed as XML.
                if (String.Compare(vstrSQL, "xmlsource", true) == 0
                    || StringFormatHelper.IsBlankString(vstrSQL))
                    mySource = myParent.GetDataXMLNode(FieldIndex);
                else
                {
                    //采用数据库SQL查询
                    String vstrNews = myOwnerDocument.GetDBValue(vstrSQL);
                    if (vstrNews != null)
                        mySource = myOwnerDocument.GetXMLDoc(vstrNews);
                }
                if (mySource == null)
                    return null;
                myOwnerDocument.DebugPrint(this, "XMLReader获得XML节点 " + mySource.Name);
                XMLDataReader XReader = new XMLDataReader();
                int i = 0;
                XReader.RecordXPath = myOwnerDocument.ExecuteVariableString(RecordXPath, strValue, true);
                // One column per child, in child order, so FieldIndex equals the child's position.
                foreach (DataSourceElement da in myItems)
                {
                    XReader.AddColumn(da.Name, myOwnerDocument.ExecuteVariableString(da.ValueXPath, null, false));
                    da.FieldIndex = i++;
                }
                // If binding fails, no reader is kept and null is returned.
                if (XReader.BindDataSource(mySource))
                    myInnerReader = XReader;
                else
                {
                    myInnerReader = null;
                    return null;
                }
                #endregion
            }
            else
            {
                // The unexpanded SQL text is passed to ExecuteDBReader together with this node.
                vstrSQL = this.SQL;
                if (StringFormatHelper.HasContent(vstrSQL))
                    myInnerReader = myOwnerDocument.ExecuteDBReader(vstrSQL, this, null);
                if (myInnerReader != null)
                {
                    string[] fieldnames = new string[myInnerReader.FieldCount];
                    for (int i = 0; i < myInnerReader.FieldCount; i++)
                        fieldnames[i] = myInnerReader.GetName(i);
                    foreach (DataSourceElement ds in myItems)
                    {
                        ds.FieldIndex = SQLHelper.FieldIndexOf(fieldnames, ds.FieldName);
                        if (ds.FieldIndex == -1)
                            ds.FieldIndex = SQLHelper.FieldIndexOf(fieldnames, ds.Name);
                    }
                }
            }
            return myInnerReader;
        }

        /// <summary>
        /// Returns a node only when the current reader is an XMLDataReader, and null otherwise.
        /// Children call this on their parent for "xmlsource" and import.
        /// </summary>
        public System.Xml.XmlNode GetDataXMLNode(int FieldIndex)
        {
            XMLDataReader XReader = myInnerReader as XMLDataReader;
            if (XReader != null)
                return XReader.GetXMLNode(FieldIndex);
            return null;
        }
        /// <summary>
        /// Output target for the current ToDataXML call; only one of the two is non-null.
        /// </summary>
        protected XmlElement myOutputElement = null;
        protected XmlWriter myOutputWriter = null;

        /// <summary>
        /// Survives between calls while InteruptReader is set, and is released by CloseInnerReader
        /// or Dispose.
        /// </summary>
        protected IDataReader myInnerReader = null;
        // The reader's current row was read but refused at a group boundary
        protected bool bolRowPending = false;
        #endregion

        #endregion

        /// <summary>
        /// Keeps each character that is valid in an XML name at its position, testing later
        /// characters behind a "_" prefix, and replaces every other character with "_", so the
        /// length is unchanged. For example, "1 a" becomes "__a".
        /// </summary>
        public static string FixDataSourceName(string vName)
        {
            System.Text.StringBuilder vs = new System.Text.StringBuilder();
            char vchr;
            foreach (char item in vName)
            {
                vchr = item;
                if (System.Xml.XmlReader.IsName(vs.Length == 0 ? vchr.ToString() : "_" + vchr.ToString()))
                    vs.Append(vchr);
                else
                    vs.Append("_");
            }
            return vs.ToString();
        }

        /// <summary>
        /// Advances the reader by one row and returns the first column as text. It returns null
        /// when there is no reader, no row, or DBNull.
        /// </summary>
        protected string ReadSingleStringValue(IDataReader myReader)
        {
            if (myReader != null && myReader.Read())
                if (myReader.IsDBNull(0))
                    return null;
                else
                    return System.Convert.ToString(myReader.GetValue(0));
            return null;
        }
        /// <summary>
        /// Releases this node's reader, then recurses through the whole subtree.
        /// </summary>
        public void Dispose()
        {
            this.CloseInnerReader();
            foreach (DataSourceElement item in myItems)
            {
                item.Dispose();
            }
        }
        /// <summary>
        /// Setting the field to null makes the next CreateReader open a fresh reader.
        /// </summary>
        protected void CloseInnerReader()
        {
            if (myInnerReader != null)
            {
                myInnerReader.Close();
                myInnerReader.Dispose();
                myInnerReader = null;
            }
        }
    }
}
