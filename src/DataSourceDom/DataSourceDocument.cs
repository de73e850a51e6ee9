/*
 * Serves as the root of a tree of data source elements, creating child elements with increasing
 * source indexes and finding them by separator-delimited name path or by index. It expands
 * `[%name%]` placeholders from a shared variable collection and formats values by a `type:setting`
 * prefix. It loads and caches XML documents, code lists and query result tables, and turns SQL
 * text with placeholders into parameterised commands on an `IDbConnection`. It reads and writes
 * its own definition and a data XML of its element tree. `ExecuteVariableString` briefly binds the
 * variable `value` and always removes it again, `ClearBuffer` drops every cache, and
 * `RefreshFunctions` must run after `ExtensionObjects` is filled before `GetFunction` can find
 * anything.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text;
using System.Reflection;
using System.Data;
using TalneRia;
using TalvaRia;


namespace DataSourceDom
{
	//数据源文档
	//一个数据源文档由多个数据源节点组成
	

	public class DataSourceDocument : DataSourceElement
	{
        /// <summary>
        /// Named counters shared with the `count:` case of `FormatString`. `SetCounter` and
        /// `CounterCount` forward to it, and `Clear` resets it.
        /// </summary>
        protected Int32Counter myInt32Counter = new Int32Counter();
		public 	void SetCounter(string vName,int vValue,int vStep)
		{
			myInt32Counter.SetCounter(vName ,vValue,vStep);
		}
		public 	int CounterCount(string vName)
		{
			return myInt32Counter.Count(vName);
		}


        /// <summary>
        /// Public delegate field, not an event. `SetStatusText` invokes it with the status text as
        /// the sender argument and null event data, so handlers must cast the sender to string.
        /// </summary>
        public EventHandler StatusTextChanged = null;
		public virtual void SetStatusText(string txt)
		{
			if (StatusTextChanged != null)
				StatusTextChanged(txt,null);
		}

        //数据源名称
        //当数据源包装后，此字段指定数据源集合
        protected DataSourceElement myDataSource = null;
		public DataSourceElement DataSource
		{
			get{return myDataSource;}
			set
			{
				myDataSource = value;
			}
		}


        /// <summary>
        /// Returns a helper already bound to this document, so its `Format` and `FixVar` can call
        /// back into `FormatString` and `ExecuteVariableString`.
        /// </summary>
        public virtual object CreateXSLTExtension()
        {
            DataSourceDomXSLTExtention rt = new DataSourceDomXSLTExtention();
			rt.OwnerDocument = this;
			return rt;
        }


        /// <summary>
        /// Object handed to an XSLT processor. Every call forwards to `OwnerDocument`, which must
        /// be set first, as `CreateXSLTExtension` does, or the calls fail with a null reference.
        /// </summary>
        public class DataSourceDomXSLTExtention
        {
			protected DataSourceDocument myOwnerDocument = null;
			public DataSourceDocument OwnerDocument
			{
				get{return myOwnerDocument;}
				set{myOwnerDocument = value;}
            }
			public virtual string Format(string strFormat,string strValue)
			{
                // Passes no element, so a `CustomFormatString` override receives null for `ds`
                // when called from XSLT.
                return myOwnerDocument.FormatString(strFormat,strValue,null);
            }
            public virtual string FixVar(string strValue)
            {
                return myOwnerDocument.ExecuteVariableString(strValue);
            }
			public virtual string XSLTPrefix
			{
				get{return "dsdom";}
			}
        }
        
		//是否开启调试模式
		//只有在调试模式中才会激活Debug事件
		protected bool bolDebugMode = true;
		/// <summary>
		/// Defaults to true. It gates `DebugPrint` and the SQL and parameter logging in
		/// `ExecuteDBReader` and `GetDBValue`.
		/// </summary>
		public bool DebugMode
		{
			get{return bolDebugMode;}
			set{bolDebugMode = value;}
		}

		//是否需要数据库连接
		protected bool bolNeedConnection = true;
		public bool NeedConnection
		{
			get{return bolNeedConnection;}
			set
			{
				bolNeedConnection = value;
			}
		}

		//文档标题
		protected string strTitle = "";
		public string Title
		{
			get{return strTitle;}
			set{strTitle = value;}
		}
		

		//是否开启数据读取器模式
		protected bool bolDataReaderMode = false;
		/// <summary>
		/// When true, `ExecuteDBReader` hands back the provider's live reader instead of copying
		/// rows into a table, unless the element asks for its result to be buffered.
		/// </summary>
		public bool DataReaderMode
		{
			get{return bolDataReaderMode;}
			set{bolDataReaderMode = value;}
        }
		

		//路径分隔符
		protected char chrPathSpliter = '/';
		/// <summary>
		/// Separator used by every path helper here and by `TranslateToXPath` when it splits paths.
		/// </summary>
		public char PathSpliter
		{
			get{return chrPathSpliter;}
			set{chrPathSpliter = value;}
		}



		//是否开启设计模式
		protected bool bolDesignMode = true;
		/// <summary>
		/// Defaults to true. While it is set, `RunScriptMethod` returns null and `FromXML` does not
		/// compile the script.
		/// </summary>
		public bool DesignMode
		{
			get{return bolDesignMode;}
			set{bolDesignMode = value;}
		}

		//是否开启脚本支持
		protected DataSourceVBAEngine myVBAEngine = new DataSourceVBAEngine();
		/// <summary>
		/// Stored on the script engine itself, not on the document.
		/// </summary>
		public bool EnableScript
		{
			get{return myVBAEngine.Enable;}
			set{myVBAEngine.Enable = value;}
        }
        public DataSourceVBAEngine VBAEngine
        {
            get { return myVBAEngine; }
        }
        /// <summary>
        /// Having no script counts as success, so callers can treat false as a compile or run
        /// failure only.
        /// </summary>
        public bool StartScript()
        {
            if (myVBAEngine.HasScript)
                return myVBAEngine.CompileAndRun();
            else
                return true;
        }

		/// <summary>
		/// Returns null both in design mode and when the engine is not running, so a null result
		/// does not tell these cases apart from a script method that returned null.
		/// </summary>
		public object RunScriptMethod(DataSourceElement ds,string strMethodName)
		{
			if (bolDesignMode || (!myVBAEngine.IsRunning ))
				return null;
			else
				return myVBAEngine.RunScriptMethod( ds , strMethodName );
		}

		/// <summary>
		/// Element name inserted between path steps by `TranslateToXPath` and appended by
		/// `TranslateToLongXPath`.
		/// </summary>
		protected string strRecordElementName = "record";
		public string RecordElementName
		{
			get{return strRecordElementName;}
			set{strRecordElementName = value;}
		}

        /// <summary>
        /// Next source index handed out by `CreateElement`. It starts at 0 and grows by one per
        /// created element.
        /// </summary>
        protected int intSourceIndexCount = 0;
        /// <summary>
        /// Code lists by type. `GetCode` stores whatever the loader returned, null included, so a
        /// type that fails to load is not retried until `ClearBuffer`.
        /// </summary>
        protected Hashtable myCodeLists = new Hashtable();
        protected XMLDocumentBuffer myXMLDocBuffer = new XMLDocumentBuffer();
        protected XHttpClient myHttpClient = new XHttpClient();
        protected IDbConnection myDBConnection = null;

        /// <summary>
        /// Result tables. `ExecuteDBReader` looks entries up by SQL text and stores them under the
        /// element's `DataBufferName`.
        /// </summary>
        protected ObjectBuffer myBufferDataTables = new ObjectBuffer();


        /// <summary>
        /// Name/text pairs that fill `[%name%]` placeholders. The name `value` is set and removed
        /// by `ExecuteVariableString` on every call.
        /// </summary>
        protected ValueTextCollection myVariables = new ValueTextCollection();
        /// <summary>
        /// Each key becomes the prefix of the function names that `RefreshFunctions` builds from
        /// that object's methods.
        /// </summary>
        public Hashtable myExtensionObjects = new Hashtable();
        protected ArrayList myFunctions = new ArrayList();


        /// <summary>
        /// The document is its own owner, so `myOwnerDocument` calls inside `FormatString` resolve
        /// to this instance. The script engine gets a back-reference here.
        /// </summary>
        public DataSourceDocument()
        {
            intSourceIndex = 0;
            myVBAEngine.OwnerDocument = this;
            myOwnerDocument = this;
        }


        /// <summary>
        /// Joins two paths with the document's separator.
        /// </summary>
        public string Combine(string path1, string path2)
        {
            return StringPathHelper.CombinePathString(path1, path2, chrPathSpliter, true);
        }
        public string CombinePath(ArrayList myList)
        {
            return StringPathHelper.CombinePathString(myList, chrPathSpliter, true);
        }
        /// <summary>
        /// Relative path from `element1` to `element2`. A null element contributes a null path.
        /// </summary>
        public string GetPath(DataSourceElement element1, DataSourceElement element2)
        {
            string p1 = null;
            if (element1 != null)
                p1 = element1.FullPath;
            string p2 = null;
            if (element2 != null)
                p2 = element2.FullPath;
            return StringPathHelper.GetRelPathString(p1, p2, chrPathSpliter, false);
        }

        /// <summary>
        /// Builds an XPath from a data source path by placing a record step between names. With
        /// separator `/` and record name `record`, `a/b/c` becomes `a/record/b/record/c` and `../x`
        /// becomes `../../x`. An `xsl:` prefix means the rest is already XPath and is returned
        /// unchanged. A path that splits into nothing gives an empty string.
        /// </summary>
        internal string TranslateToXPath(string strPath)
        {
            if (strPath != null && strPath.StartsWith("xsl:"))
                return strPath.Substring(4);
            else
            {

                string[] s = StringPathHelper.SplitPath(strPath, chrPathSpliter);
                if (s != null && s.Length > 0)
                {
                    StringBuilder xpath = new StringBuilder();
                    bool bolFirst = true;
                    foreach (string s1 in s)
                    {
                        if (s1 == "..")
                            xpath.Append("../../");
                        else
                        {
                            // The record step is skipped when the text so far already ends with a
                            // slash, as it does right after a `..` step.
                            if (!bolFirst && !xpath.ToString().EndsWith("/"))
                                xpath.Append("/" + strRecordElementName + "/");

                            xpath.Append(s1);
                        }
                        bolFirst = false;
                    }
                    return xpath.ToString();
                }
                else
                    return "";
            }
        }
        /// <summary>
        /// Same as `TranslateToXPath` but always ending at the record element. For example, `a/b`
        /// becomes `a/record/b/record`, and an empty path becomes `/record`.
        /// </summary>
        internal string TranslateToLongXPath(string strPath)
        {
            if (strPath != null && strPath.StartsWith("xsl:"))
                return strPath.Substring(4);
            else
            {
                string r = TranslateToXPath(strPath);
                if (!r.EndsWith("/" + strRecordElementName))
                    r = r + "/" + strRecordElementName;
                return r;
            }
        }
        /// <summary>
        /// Helper bound to this document's separator with parent steps turned off.
        /// </summary>
        public StringPathHelper CreatePathHelper()
        {
            StringPathHelper ph = new StringPathHelper(chrPathSpliter);
            ph.SupprotParent = false;
            return ph;
        }

        /// <summary>
        /// Only the XML name `datasource` is recognised here, and any other name returns null.
        /// Every element made here gets this document as owner and the next source index.
        /// </summary>
        public virtual DataSourceElement CreateElement(string strXMLName)
        {
            DataSourceElement newElement = null;
            if (strXMLName == "datasource")
                newElement = new DataSourceElement();

            if (newElement != null)
            {
                newElement.SetOwnerDocument(this);
                newElement.SetSourceIndex(intSourceIndexCount++);
            }
            return newElement;
        }


        /// <summary>
        /// `RootElement` must not be null. Its full path is joined with `RelPath` and the result is
        /// resolved from the document root.
        /// </summary>
        public DataSourceElement GetElementByPath(DataSourceElement RootElement, string RelPath)
        {
            string fullpath = StringPathHelper.CombinePathString(RootElement.FullPath, RelPath, chrPathSpliter, true);
            return GetElementByFullPath(fullpath);
        }
        /// <summary>
        /// A null split result gives null.
        /// </summary>
        public DataSourceElement GetElementByFullPath(string vFullPath)
        {
            string[] pathItem = StringAnalyseHelper.SaftSplit(vFullPath, chrPathSpliter);

            if (pathItem == null)
                return null;

            return InnerGetElementByFullPath(this, pathItem, 0);
        }
        /// <summary>
        /// Depth-first match of one path item per level. When several children share a name, each
        /// is tried in order, and the search backs up if the deeper items are not found under one
        /// of them. An empty item array returns null.
        /// </summary>
        DataSourceElement InnerGetElementByFullPath(DataSourceElement ds, string[] PathItem, int index)
        {
            if (index >= PathItem.Length)
                return null;

            foreach (DataSourceElement d1 in ds.Items)
            {

                if (d1.Name == PathItem[index])
                {
                    if (index == PathItem.Length - 1)
                        return d1;
                    else
                    {
                        DataSourceElement d2 = InnerGetElementByFullPath(d1, PathItem, index + 1);
                        if (d2 != null)
                            return d2;
                    }

                }
            }
            return null;

        }

        /// <summary>
        /// Pre-order search that tests the document itself first, then each subtree in item order,
        /// returning the first match.
        /// </summary>
        public DataSourceElement GetElementBySourceIndex(int index)
        {
            return InnerGetElementBySourceIndex(this, index);
        }
        DataSourceElement InnerGetElementBySourceIndex(DataSourceElement ds, int index)
        {
            if (ds.SourceIndex == index)
                return ds;

            foreach (DataSourceElement d1 in ds.Items)
            {
                DataSourceElement d2 = InnerGetElementBySourceIndex(d1, index);
                if (d2 != null)
                    return d2;
            }
            return null;
        }


        /// <summary>
        /// The root contributes an empty path, so paths combined from it start at the first child
        /// level.
        /// </summary>
        public override string FullPath
        {
            get
            {
                return "";
            }
        }


        /// <summary>
        /// Builds a new pre-order list of every descendant on each access. The document itself is
        /// not included.
        /// </summary>
        public ArrayList AllElements
        {
            get
            {
                ArrayList al = new ArrayList();
                foreach (DataSourceElement ds in myItems)
                    AddDataSource(al, ds);
                return al;
            }
        }
        void AddDataSource(ArrayList myList, DataSourceElement ds)
        {
            myList.Add(ds);

            foreach (DataSourceElement ds1 in ds.Items)
                AddDataSource(myList, ds1);
        }

        /// <summary>
        /// Loads a code list the first time its type is asked for. A missing list gives an empty
        /// string rather than null.
        /// </summary>
        public string GetCode(string strType, string strCode)
        {
            CodeTextList cl = null;
            
            if (!myCodeLists.ContainsKey(strType))
                myCodeLists[strType] = InnerLoadCodeTextList(strType);

            cl = myCodeLists[strType] as CodeTextList;

            if (cl == null)
                return "";

            return cl.GetText(strCode);
        }
        /// <summary>
        /// Returns no list, so `GetCode` gives an empty string unless a subclass overrides this
        /// loader.
        /// </summary>
        protected virtual CodeTextList InnerLoadCodeTextList(string strKey)
        {
            return null;
        }



        /// <summary>
        /// The format text is first expanded with `value` bound to `vValue`. It is then split at
        /// the colon into a type, trimmed and lower-cased, and a setting. For example, `int:000`
        /// with value `7` gives `007`. A blank format after expansion returns the value untouched.
        /// </summary>
        public virtual string FormatString(string vFormat, string vValue, DataSourceElement ds)
        {
            vFormat = myOwnerDocument.ExecuteVariableString(vFormat, vValue, true);

            if (StringFormatHelper.IsBlankString(vFormat))
                return vValue;

            string strFormatType = StringAnalyseHelper.GetPreString(vFormat, ":");
            string strFormatSet = StringAnalyseHelper.GetAfterString(vFormat, ":");


            string strResult = vValue;
            strFormatType = strFormatType.Trim().ToLower();
            switch (strFormatType)
            {
                case "trim":
                    if (vValue == null)
                        strResult = "";
                    else
                        strResult = vValue.Trim();
                    break;
                case "normalizespace":
                    if (vValue == null)
                        strResult = "";
                    else
                        strResult = StringFormatHelper.NormalizeSpace(vValue);
                    break;
                case "htmltext":
                    // Parses the value as HTML and keeps only its text content.
                    EllaZo.HTMLDocument doc = new EllaZo.HTMLDocument();
                    doc.LoadHTML(vValue);
                    strResult = doc.InnerText;
                    break;
                case "date":
                    // `MinValue` is the parse-failure marker, so an unparseable value, or one that
                    // really is `MinValue`, formats as an empty string.
                    DateTime d1 = StringConvertHelper.ToDateTimeValue(vValue, DateTime.MinValue);
                    if (d1 == DateTime.MinValue)
                        strResult = "";
                    else
                        strResult = d1.ToString(strFormatSet);
                    break;
                case "yyyymmddhhmmss":
                    DateTime d2 = StringConvertHelper.ToDBDateTime(vValue, DateTime.MinValue);
                    if (d2 == DateTime.MinValue)
                        strResult = "";
                    else
                        strResult = d2.ToString(strFormatSet);
                    break;

                case "int":
                    // `Int32.MinValue` marks failure, so the value -2147483648 itself also comes
                    // out empty.
                    int i1 = StringConvertHelper.ToInt32Value(vValue, Int32.MinValue);
                    if (i1 == Int32.MinValue)
                        strResult = "";
                    else
                        strResult = i1.ToString(strFormatSet);
                    break;
                case "double":
                    // NaN marks failure, and the result is empty in that case.
                    double d3 = StringConvertHelper.ToDoubleValue(vValue, Double.NaN);
                    if (Double.IsNaN(d3))
                        strResult = "";
                    else
                        strResult = d3.ToString(strFormatSet);
                    break;
                case "syscode":
                    strResult = GetCode(strFormatSet, vValue);
                    break;
                // Both `var` and `getvalue` read a document variable by the name given in the
                // setting and ignore the incoming value.
                case "var":
                    strResult = GetValue(strFormatSet);
                    break;

                case "getvalue":
                    strResult = GetValue(strFormatSet);
                    break;

                case "getdbvalue":
                    strResult = GetDBValue(strFormatSet);
                    break;

                // Wraps the value in square brackets, the same form `StaticExecuteVariableString`
                // uses for unknown names.
                case "txt":
                    strResult = "[" + vValue + "]";
                    break;
                // Reads the named counter, the same one `CounterCount` reads.
                case "count":
                    strResult = myInt32Counter.Count(strFormatSet).ToString();
                    break;
                default:
                    // Any unrecognised type, including an empty one when the format has no colon
                    // part before it, goes to the overridable hook.
                    strResult = CustomFormatString(strFormatType, strFormatSet, vValue, ds);
                    break;

            }
            return strResult;

        }
        /// <summary>
        /// Default hook returns the value unchanged.
        /// </summary>
        virtual protected string CustomFormatString(string vFormatType, string vFormatSet, string vValue, DataSourceElement ds)
        {
            return vValue;
        }



		/// <summary>
		/// Drops cached XML documents, code lists and buffered tables so the next lookups load them
		/// again.
		/// </summary>
		public void ClearBuffer()
		{
			myXMLDocBuffer.Clear();
            myCodeLists.Clear();
            myBufferDataTables.Clear();
		}

		/// <summary>
		/// Also removes every child element and resets the counters. Variables, the connection and
		/// the source index counter are left as they are.
		/// </summary>
		public void Clear()
		{
			myItems.Clear();
			ClearBuffer();			
			myInt32Counter.Clear();
		}


		public XHttpClient HttpClient
		{
			get{return myHttpClient;}
		}


		/// <summary>
		/// Text containing `&lt;/` after its first character is parsed as inline XML every time and
		/// not cached. Anything else is a key into the document cache, loaded once through
		/// `InnerLoadXMLDocument`, and whatever it returned, null included, is what gets stored.
		/// </summary>
		public XmlDocument GetXMLDoc(string strKey)
		{
			if (strKey != null && strKey.IndexOf("</")>0)
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, no external DTDs or entities are fetched while parsing inline
				// text.
				doc.XmlResolver = null;
				doc.LoadXml(strKey);
				// Only the first 512 characters go to the debug log.
				this.DebugPrint(this,"加载XML文本 " + StringCommon.SafeSubstring(strKey,0,512));
				return doc;
			}


			if (!myXMLDocBuffer.ContainsKey(strKey))
			{
				this.DebugPrint(this,"加载XML文档 " + strKey);
				myXMLDocBuffer.Add(strKey , InnerLoadXMLDocument(strKey)	);		
			}
			return myXMLDocBuffer[strKey];
		}
		/// <summary>
		/// Loads from one of three sources. An `xhtml:` prefix loads HTML from a URL or file and
		/// re-serialises it as XML. A URL goes through the HTTP client. Anything else is treated as
		/// a file path. Any exception is logged and gives null, and the status text is only cleared
		/// on success.
		/// </summary>
		protected virtual XmlDocument InnerLoadXMLDocument(string strKey)
		{
            try
            {
                SetStatusText("正在获得XML文档 " + strKey + " ...");

                XmlDocument doc = new XmlDocument();
                if (strKey.StartsWith("xhtml:"))
                {
                    string strFile = strKey.Substring(6);

                    EllaZo.HTMLDocument f = new EllaZo.HTMLDocument();
                    if (this.myHttpClient.IsURL(strFile))
                    {
                        byte[] btBuf = this.myHttpClient.Get(strFile);
                        f.LoadBinary(btBuf);
                    }
                    else
                    {
                        f.Load(strFile);
                    }

                    // The writer must be closed before the buffer is read back, or the reader
                    // would see incomplete XML.
                    XMLStringBuffer s = new XMLStringBuffer();
                    XmlTextWriter w = s.CreateWriter();
                    w.WriteStartDocument();
                    f.Write(w);
                    w.WriteEndDocument();
                    w.Close();

                    XmlTextReader r = s.CreateReader();
                    doc.Load(r);
                    r.Close();
                }
                else if (myHttpClient.IsURL(strKey))
                    doc = myHttpClient.GetXMLDocument(strKey);
                else
                    doc.Load(strKey);

                SetStatusText("");
                return doc;
            }
            catch (Exception err)
            {
                DebugPrint(this, "加载XML文档 " + strKey + " 失败:" + err.ToString());
                return null;
            }
		}


		public IDbConnection DBConnection
		{
			get{return myDBConnection;}
			set{myDBConnection = value;}
		}
		/// <summary>
		/// Closes, disposes and forgets the connection. A second call finds the field null and does
		/// nothing.
		/// </summary>
		public void CloseDBConnectioin()
		{
			if (myDBConnection != null)
			{
				myDBConnection.Close();
				myDBConnection.Dispose();
				myDBConnection = null;
			}
		}

		/// <summary>
		/// Checks in order: a buffered table keyed by this exact SQL text, then an `xmlfile:`
		/// source, then a query on the given connection or the document's. It returns null when no
		/// connection is available or the SQL is blank after substitution.
		/// </summary>
		virtual public IDataReader ExecuteDBReader(string strSQL,DataSourceElement ds,IDbConnection conn)
		{
            if (this.myBufferDataTables.ContainsKey(strSQL))
            {
                ZaldeRex.DataTableReader dtr = new ZaldeRex.DataTableReader((DataTable)myBufferDataTables[strSQL]);
                // The buffered table must outlive this reader so later calls can read it again.
                dtr.DisposeDataTable = false;
                return dtr;
            }


			if (strSQL.StartsWith("xmlfile:"))
			{//指定xmlfile载入XML统计文档
				// Variables are expanded before the 8-character prefix is removed, so the file
				// name itself may contain placeholders.
				strSQL = ExecuteVariableString(strSQL);

				strSQL = strSQL.Substring(8);
				
				this.SetStatusText( "正在获取文档 " + strSQL);
				this.DebugPrint(this,"获取文档 " + strSQL);

                ZaldeRex.XMLDataReader dt1 = new ZaldeRex.XMLDataReader();
				dt1.Load(strSQL);
                return dt1;
            }


			if (conn == null )
				conn = myDBConnection;

			if (conn == null )
				return null;
			

			// Created before the `try` so the `finally` below disposes it on every exit path,
			// including the early null return for blank SQL.
			IDbCommand cmd = conn.CreateCommand();
			
			
			try
			{
                //处理[%value%]获取当前数据源值
                string[] strItems = StringAnalyseHelper.AnalyseVariableString(strSQL, "[%", "%]");
                // Even items are literal SQL and odd items are placeholder names. `value` and
                // `@value` become parameters holding the element's value, which needs a non-null
                // `ds`. A known variable name is pasted into the SQL text as is. `@name` of a
                // known variable becomes a parameter holding its text. Any other name is written
                // back as `[name]`.
                if (strItems != null)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < strItems.Length; i++)
                    {

                        if (i % 2 == 0)
                            sb.Append(strItems[i]);
                        else
                        {
                            string strName = strItems[i];
                            // [%value%] is passed as a parameter, as [%@value%] is.
                            if (string.Compare(strName, "value", true) == 0 || string.Compare(strName, "@value", true) == 0)
                            {
                                // For Npgsql the marker uses the parameter count before this one
                                // is added, so the first value becomes `@p0`, matching the name
                                // `NameDBParameter` gives it. Other providers get a positional
                                // `?`.
                                sb.Append(conn is Npgsql.NpgsqlConnection ? " @p" + cmd.Parameters.Count + " " : " ? ");

                                IDbDataParameter dp1 = cmd.CreateParameter();
                                // Named before it is added, so `Parameters.Count` still equals
                                // this parameter's zero-based position.
                                NameDBParameter(conn, dp1, cmd.Parameters.Count);
                                cmd.Parameters.Add(dp1); ;
                                dp1.Value = ds.Value;
                            }
                            else if (myVariables.ContainsValue(strName))
                                sb.Append(myVariables[strName].Text);
                            else if (strName.StartsWith("@"))
                            {
                                strName = strName.Substring(1);
                                if (myVariables.ContainsValue(strName))
                                {
                                    IDbDataParameter dp1 = cmd.CreateParameter();
                                    NameDBParameter(conn, dp1, cmd.Parameters.Count);
                                    cmd.Parameters.Add(dp1); ;
                                    dp1.Value = myVariables[strName].Text;
                                    // The marker is written after the parameter was named, so it
                                    // repeats that name, for example `@p1` for the second
                                    // parameter.
                                    sb.Append(conn is Npgsql.NpgsqlConnection ? " @" + dp1.ParameterName + " " : " ? ");
                                }
                                else
                                    sb.Append("[" + strName + "]");
                            }
                            else
                                sb.Append("[" + strName + "]");

                        }
                    }

                    strSQL = sb.ToString();
                }
                if (StringFormatHelper.IsBlankString(strSQL))
                    return null;

				// In debug mode each parameter value is logged with its zero-based position.
				if (this.bolDebugMode)
				{
					this.DebugPrint(this,"执行SQL语句:" + strSQL);
					if (cmd.Parameters.Count>0)
					{
						int i1 = 0;
						foreach (IDbDataParameter p1 in cmd.Parameters)
						{
							this.DebugPrint(this,"参数" + i1 + ":" + System.Convert.ToString(p1.Value));
							i1 = i1 + 1;
						}
					}
				}
                cmd.CommandText = strSQL;
                IDataReader r = cmd.ExecuteReader();
				
				// Only a reader from the live command can be returned this way. Once rows are
				// buffered, the table copy replaces the raw reader, which is closed right after
				// copying.
				if (bolDataReaderMode && (ds == null || !StringFormatHelper.HasContent(ds.DataBufferName)))
                    return r;

                ZaldeRex.DataTableReader dt = new ZaldeRex.DataTableReader(r);
				r.Close();
				// A buffered table is kept alive after its reader is disposed and stays until
				// `ClearBuffer`.
				if (ds != null && StringFormatHelper.HasContent(ds.DataBufferName))
				{
					dt.DisposeDataTable = false;
					myBufferDataTables.Add(ds.DataBufferName , dt.InnerDataTable);
				}
				return dt;
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
			
		}
		// Npgsql takes no '?': its parameters are named p0, p1 ... and sent untyped, so the
		// server infers their types as it does for a literal.
		private static void NameDBParameter(IDbConnection conn, IDbDataParameter dp, int index)
		{
			// Other providers leave the parameter unnamed, so it binds by position to the `?`
			// markers.
			if (conn is Npgsql.NpgsqlConnection)
			{
				dp.ParameterName = "p" + index;
				((Npgsql.NpgsqlParameter)dp).NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
			}
		}
		/// <summary>
		/// After expanding variables, a `var` prefix reads a document variable and a `return`
		/// prefix returns its text directly. Anything else runs as a scalar query on the document's
		/// own connection with no parameters. A null or `DBNull` result gives null.
		/// </summary>
		virtual public string GetDBValue(string strSQL)
		{
            strSQL = this.ExecuteVariableString(strSQL);
            if (this.bolDebugMode)
                this.DebugPrint(this, "GetDBValue 执行SQL语句:" + strSQL);
            PrefixString ps = new PrefixString(strSQL);
            ps.LowerPrefix();
            if (ps.Prefix == "var")
                return this.GetValue(ps.Value);
            else if (ps.Prefix == "return")
                return ps.Value;
            
            if (StringFormatHelper.IsBlankString(ps.Value))
                return null;

            if (myDBConnection == null)
                return null;

            IDbCommand cmd = myDBConnection.CreateCommand();
			try
			{
                cmd.CommandText = ps.Value;
                
                object obj = cmd.ExecuteScalar();
                if (System.DBNull.Value.Equals(obj) || obj == null)
                    return null;
                return obj.ToString();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
			
		}

		public ValueTextCollection Variables
		{
			get
			{
				return myVariables;
			}
			set
			{
				myVariables = value;
			}
		}
		/// <summary>
		/// Returns null for an unknown name, so callers can tell a missing variable from an empty
		/// one.
		/// </summary>
		virtual public string GetValue(string vName)
		{
			if (myVariables.ContainsValue(vName))
				return myVariables.GetText(vName);
			else
				return null;
		}
		/// <summary>
		/// A null value removes the variable instead of storing null.
		/// </summary>
		virtual public void SetValue(string vName,string vValue)
		{
			if (vValue == null)
				myVariables.Remove(vName);
			else
				myVariables.Set(vName,vValue );
		}
		public string ExecuteVariableString(string strText)
        {
            return ExecuteVariableString(strText,null,false);
        }
        virtual public bool ContainsVariable(string vName)
        {
            return myVariables.ContainsValue(vName);
        }
		/// <summary>
		/// Binds `value` only when `HandleOwnerValue` is true and removes it afterwards in every
		/// case. A variable named `value` stored with `SetValue` is therefore gone after any call.
		/// </summary>
		public string ExecuteVariableString(string strText,string strOwnerValue,bool HandleOwnerValue)
		{
            if (HandleOwnerValue)
                myVariables.Set("value", strOwnerValue);
            else
                myVariables.Remove("value");
		    
            string strResult = StaticExecuteVariableString(strText,myVariables);

            myVariables.Remove("value");
            return strResult;

		}

        /// <summary>
        /// Replaces each `[%name%]` with that variable's text. With `x` set to `5`, `id=[%x%]`
        /// gives `id=5`, while an unknown name is written back as `[x]`. Null input gives null, and
        /// an empty string comes back when the analyser returns nothing.
        /// </summary>
        public static string StaticExecuteVariableString(string strText, ValueTextCollection myValues)
        {
            if (strText == null)
                return null;

            string[] strItems = StringAnalyseHelper.AnalyseVariableString(strText, "[%", "%]");
            if (strItems != null)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < strItems.Length; i++)
                {

                    if (i % 2 == 0)
                        sb.Append(strItems[i]);
                    else
                    {
                        string strName = strItems[i];
                        if (myValues.ContainsValue(strName))
                            sb.Append(myValues.GetText(strName));
                        else
                            sb.Append("[" + strName + "]");
                    }
                }
                return sb.ToString();
            }
            else
                return "";
        }

        public Hashtable ExtensionObjects
        {
            get { return myExtensionObjects; }
        }


        /// <summary>
        /// Case-insensitive lookup of a `key.Method` name that returns the first match. The list is
        /// empty until `RefreshFunctions` has run.
        /// </summary>
        public DataSourceFunction GetFunction(string strName)
        {
            foreach (DataSourceFunction f1 in myFunctions)
                if (string.Compare(strName, f1.Name, true) == 0)
                    return f1;

            return null;

        }
        /// <summary>
        /// Rebuilds the function list from every public instance method of each extension object
        /// whose first parameter is a `DataSourceElement`. The delegate type is made from the
        /// parameter types plus the return type, so `string M(DataSourceElement, string)` becomes
        /// `Func&lt;DataSourceElement, string, string&gt;` and a void method an `Action` type.
        /// </summary>
        protected void RefreshFunctions()
        {
            this.myFunctions.Clear();
            foreach (string key1 in myExtensionObjects.Keys)
            {
                object o1 = myExtensionObjects[key1];
                Type t1 = o1.GetType();
                MethodInfo[] ma = t1.GetMethods(BindingFlags.Public | BindingFlags.Instance);
                foreach (MethodInfo m1 in ma)
                {
                    ParameterInfo[] ps = m1.GetParameters();
                    if (ps.Length >= 1 && ps[0].ParameterType.Equals(typeof(DataSourceElement)))
                    {
                        DataSourceExtFunction ff = new DataSourceExtFunction();

                        // The delegate type is built from the method's own parameter and return types.
                        Type[] ts = new Type[ps.Length + 1];
                        for (int i = 0; i < ps.Length; i++)
                            ts[i] = ps[i].ParameterType;
                        ts[ps.Length] = m1.ReturnType;
                        ff.Invoker = Delegate.CreateDelegate(System.Linq.Expressions.Expression.GetDelegateType(ts), o1, m1);
                        ff.MethodInfo = m1;
                        ff.Name = key1 + "." + m1.Name;
                        ff.OwnerDocument = this;

                        this.myFunctions.Add(ff);
                    }
                }
            }
        }


		//文档修改模式
		protected bool bolModified = false;
		/// <summary>
		/// Cleared by a successful `FromXML` or `ToXML`. Other code must set it when something
		/// changes.
		/// </summary>
		public bool Modified
		{
			get{return bolModified;}
			set{bolModified = value;}
		}
       


		/// <summary>
		/// A missing variable collection is replaced by an empty one, and `needconnection` defaults
		/// to true.
		/// </summary>
		public override bool LoadProperties(TalvaRia.IPropertyPackage Loader)
		{
			strTitle = Loader.GetString("title");
			strName = Loader.GetString("name");
			myVariables = Loader.GetValueTextCollection("variable");
            bolNeedConnection = Loader.GetBoolean("needconnection", true);
    		if (myVariables == null)
				myVariables = new ValueTextCollection();
			return true;
		}
		public override bool SaveProperties(TalvaRia.IPropertyPackage Saver)
		{
			Saver.SetString("title",strTitle);
			Saver.SetValueTextCollection("variable",myVariables);
			Saver.SetString("name",strName);
            Saver.SetBoolean("needconnection", bolNeedConnection, true);
            return true;
		}
        public override string XMLName
        {
            get
            {
                return "datasourcedocument";
            }
        }
        /// <summary>
        /// After the base load it compiles and runs the script outside design mode, then calls
        /// `AfterLoad`, and only then clears the modified flag.
        /// </summary>
        public override bool FromXML(XmlElement RootElement)
        {
            if (base.FromXML(RootElement))
            {
                if (!bolDesignMode)
                    myVBAEngine.CompileAndRun();

                AfterLoad();
               
                this.bolModified = false;
                return true;
            }
            return false;
        }

        public override bool ToXML(XmlElement RootElement)
        {
            if (base.ToXML(RootElement))
            {
                this.bolModified = false;
                return true;
            }
            return false;
        }
		/// <summary>
		/// Calls the base loader directly, so this class's script start, `AfterLoad` and `Modified`
		/// reset in `FromXML` do not happen on this path.
		/// </summary>
		public bool FromXMLDocument(XmlDocument doc)
		{
			if (doc == null || doc.DocumentElement == null)
				return false;
			
			return base.FromXML(doc.DocumentElement);
		}
		/// <summary>
		/// Any existing root element is replaced by a fresh one named after `XMLName` before saving
		/// into it.
		/// </summary>
		public bool ToXMLDocument(XmlDocument doc)
		{
			
			if (doc.DocumentElement != null)
				doc.RemoveChild(doc.DocumentElement);

            doc.AppendChild(doc.CreateElement(XMLName));

			return ToXML(doc.DocumentElement);

		}
		/// <summary>
		/// Errors from reading or parsing the file propagate to the caller as exceptions.
		/// </summary>
		public bool FromXMLFile(string strFileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(strFileName);

			return FromXMLDocument(doc);
		}
		public bool ToXMLFile(string strFileName)
		{
			XmlDocument doc = new XmlDocument();
			if (ToXMLDocument(doc))
			{
				doc.Save(strFileName);
				return true;
			}
			else
				return false;
		}

		public bool Load(string strFileName)
		{
			return FromXMLFile(strFileName);
		}
		public bool Save(string strFileName)
		{
			return ToXMLFile(strFileName);
		}
   
        /// <summary>
        /// Writes the document properties as attributes or children of the root, then one child
        /// element per item named after that item. Item names must therefore be valid XML names.
        /// </summary>
        internal override bool ToDataXML(XmlElement RootElement)
        {
            XmlDocument doc = RootElement.OwnerDocument;
            XMLPropertyPackage p = new XMLPropertyPackage(RootElement, true);
            this.SaveProperties(p);

            foreach (DataSourceElement d1 in myItems)
            {
                XmlElement n1 = doc.CreateElement(d1.Name);
                RootElement.AppendChild(n1);
                d1.ToDataXML(n1);
            }
            return true;

        }
        /// <summary>
        /// Properties are first saved into a scratch element whose content alone is copied to the
        /// writer, so the scratch name never appears in the output. This method opens and closes
        /// its own `XMLName` element around properties and items.
        /// </summary>
        internal override bool ToDataXML(XmlWriter myWriter)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("aaaaa"));
            XMLPropertyPackage p = new XMLPropertyPackage(doc.DocumentElement, true);
            this.SaveProperties(p);

            myWriter.WriteStartElement(XMLName);

            doc.DocumentElement.WriteContentTo(myWriter);

            foreach (DataSourceElement d1 in myItems)
            {
                myWriter.WriteStartElement(d1.Name);
                d1.ToDataXML(myWriter);
                myWriter.WriteEndElement();
            }

            myWriter.WriteEndElement();
            return true;
        }
        /// <summary>
        /// Replaces any existing root element before writing the data XML into the document.
        /// </summary>
        internal bool OutputDataXML(XmlDocument doc)
        {
            if (doc.DocumentElement != null)
                doc.RemoveChild(doc.DocumentElement);

            doc.AppendChild(doc.CreateElement(XMLName));

            return ToDataXML(doc.DocumentElement);
        }
        internal bool OutputDataXML(string strFileName)
        {
            // Writes with code page 936 and 4-space indentation. The writer is closed at the end,
            // which also closes the file.
            StreamWriter fs = new StreamWriter(strFileName, false, Encoding.GetEncoding(936));
            XmlTextWriter writer = new XmlTextWriter(fs);
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 4;
            writer.IndentChar = ' ';
            writer.WriteStartDocument();

            writer.WriteStartElement(XMLName);
            bool bolResult = ToDataXML(writer);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            return bolResult;
        }
        /// <summary>
        /// The writer is not closed, so the caller keeps ownership of the stream.
        /// </summary>
        internal bool OutputDataXML(Stream myStream, System.Text.Encoding Encoding)
        {
            XmlTextWriter writer = new XmlTextWriter(myStream, Encoding);

            writer.WriteStartDocument();

            writer.WriteStartElement(XMLName);
            bool bolResult = ToDataXML(writer);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            return bolResult;
        }


   
	
		//事件：调试
		public event DebugEventHandler Debug = null;
		/// <summary>
		/// Does nothing unless debug mode is on and a handler is attached.
		/// </summary>
		public virtual void DebugPrint(DataSourceElement element,string txt)
		{
			if (this.bolDebugMode)
				if (Debug != null)
					Debug(element,txt);
		}


    }





}
