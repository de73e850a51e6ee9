using System;
using System.IO;
using System.Text;
using System.Data;
using System.Xml;
using System.Collections;

namespace TalneRia
{
	// XMLDataOutputer 类用于动态生成生成 XML 数据文档
	public class XMLDataOutputer
	{
		//////////////////////
		// 管理数据输出流
		//////////////////////
		#region 管理数据输出流
		private class Outputer
		{
			// 对象可以是 XMLDocument ， XMLWriter ， XMLElement
			public object Obj = null;
			// 对象所属的 XMLDocument
			public XmlDocument XMLDoc = null;

			// 记录节点
			public XmlElement RecordElement = null;
			// XML 文档流
			public XmlWriter XMLWriter = null;

			public Outputer(object vObj)
			{
				Obj = vObj;
			}
		}

		// 列出所有的对象
		private ArrayList myOutputer = new ArrayList();

		// 清除所有的输出对象
		public void ClearOutputer()
		{
			myOutputer.Clear();
		}

		// 增加一个输出对象
		public void AddOutputer(XmlWriter myWriter)
		{
			myOutputer.Add(new Outputer(myWriter));
		}

		// 增加一个输出对象
		public void AddOutputer(XmlElement myElement)
		{
			myOutputer.Add(new Outputer(myElement));
		}

		// 增加一个输出对象
		public void AddOutputer(XmlDocument myDoc)
		{
			myOutputer.Add(new Outputer(myDoc));
		}

		//增加一个输出对象
		public void AddOutputer(string strFileName, string RootName, bool Indent)
		{
			// Code page 936 sets the file encoding, and the declaration is written as standalone.
			XmlTextWriter vWriter = new XmlTextWriter(strFileName, Encoding.GetEncoding(936));
			if (Indent)
			{
				vWriter.IndentChar = ' ';
				vWriter.Indentation = 4;
				vWriter.Formatting = Formatting.Indented;
			}
			// The root element stays open across records. CloseOutputer's WriteEndDocument closes
			// it.
			vWriter.WriteStartDocument(true);
			//输出根结点开始标签
			vWriter.WriteStartElement(RootName);
			myOutputer.Add(new Outputer(vWriter));
		}

		//输出到一个数据流
		public void AddOutputer(Stream myStream, string RootName, bool Indent)
		{
			XmlTextWriter vWriter = new XmlTextWriter(myStream, Encoding.GetEncoding(936));
			if (Indent)
			{
				vWriter.IndentChar = ' ';
				vWriter.Indentation = 4;
				vWriter.Formatting = Formatting.Indented;
			}
			vWriter.WriteStartDocument(true);
			//输出根结点开始标签
			vWriter.WriteStartElement(RootName);
			myOutputer.Add(new Outputer(vWriter));
		}

		// 删除一个输出对象
		public void RemoveOutput(object obj)
		{
			for (int i=0;i<myOutputer.Count;i++)
				// 已经找到匹配的对象
				if (((Outputer)myOutputer[i]).Obj == obj)
				{
					// Matching is by reference, and only the first match is removed.
					myOutputer.RemoveAt(i);
					break;
				}
		}

		// 对 XML Writer 进行 Close 操作
		public void CloseOutputer()
		{
			foreach (Outputer vOutputer in myOutputer)
				if (vOutputer.Obj is XmlWriter)
				{
					XmlWriter vWriter = (XmlWriter) vOutputer.Obj;
					// Every writer output is ended and closed, including writers passed in by the
					// caller.
					vWriter.WriteEndDocument();
					vWriter.Close();
				}
		}

		#endregion

		//////////////////////
		// 使用说明
		//////////////////////
		#region 使用

		// 使用DataReader的方法：

		//1： XMLDataOutputer class 的构造函数

		//XMLDataOutputer()

		//XMLDataOutputer(IDataReader vReader)
		//vReader: 数据源，输出其所有栏目，栏目作为子元素输出

		//XMLDataOutputer(IDataReader vReader,bool AttributeMode)
		//栏目，是作为字段属性输出的

		//2： XMLDataOutputer class 的属性

		//DataReader
		//RecordName ： 记录名称

		//3：增加输出流的方法：

		//AddOutputer(XmlDocument myDoc)
		//AddOutputer(XmlWriter myWriter)
		//AddOutputer(XmlElement myElement)

		//4：输出方式

		//Output() ： 输出所有的记录
		//Output(int RecordCount) ： 输出 RecordCount 记录；
		//Output(int StartIndex, int RecordCount) : 从 StartInex 开始输出 RecordCount 条记录
		//分页模式 OutPage(int PageIndex, int PageSize) ： 
		//从 PageIndex * PageSize 开始输出 PageSize 条记录
		//真个过程中，必须 DataReader 处于打开状态

		//5：关闭输出流：

		//CloseOutputer()
		#endregion

		/////////////////////////
		// 核心类
		/////////////////////////
		#region 

		// 输出时，当输出时所有字段的值都用空显示；
		// 这个值用于生成输出为空的XML文档
		private bool bolFillBlankValue = false;

		// 输出单元的定义
		private class OutputColumn
		{
			// 数据源中列的名称
			public string FieldName = null;
			// 在数据源中列的索引，初始化值为 -1 ；这个值在运行前由 Reset 来初始化
			public int FieldIndex = -1;
			// 输出名称，在设计期定义
			public string OutputName = null;
			// 输出状态，默认为输出
			public bool Enable = true;

			// 实际用于输出的名称，由 OutputName 转换而来， 在 Reset 时处理
			internal string RuntimeOutputName = null;
			// 输出类型，在 Reset 时处理 ， 0 为属性输出， 1 为元素输出
			internal int OutputStyle = 0;

			// 重置状态
			internal void Reset(IDataReader myReader)
			{
				// The index is cleared on every reset, so a column whose name is missing from the
				// current reader stays at -1 and is skipped during output.
				FieldIndex = -1;
				// 根据列明，找到index
				if (myReader != null)
					for (int i=0;i<myReader.FieldCount;i++)
						if (String.Compare(myReader.GetName(i), FieldName, true) == 0)
						{
							FieldIndex = i;
							break;
						}

				// 取出实际输出的栏目名称
				if (OutputName.StartsWith("@"))
				{
					RuntimeOutputName = OutputName.Substring(1);
					OutputStyle = 0;
				}
				else
				{
					RuntimeOutputName = OutputName;
					OutputStyle = 1;
				}

				// Trimming happens after the "@" prefix is removed, so "@ Name" becomes the
				// attribute "Name". An invalid XML name throws ArgumentException before any record
				// is written.
				RuntimeOutputName = RuntimeOutputName.Trim();
				if (!XmlReader.IsName(RuntimeOutputName))
					throw new ArgumentException("\"" + OutputName + "\" 不是合法的输出栏目名称");
			}
		}

		// 列出所有输出的栏目
		private ArrayList myColumns = new ArrayList();

		// 数据输入源
		protected IDataReader myDataReader = null;
		// 输出记录名称
		protected string strRecordName = "record";	// 记录名称
		// 在输出过程中，当 DataRecord.IsNull == true 时，以什么名称来表达 Null 值
		protected string strDBNullText = "[NULL]";	
		#endregion


		#region 各种构造函数
		public XMLDataOutputer()
		{
		}

		// 从 DataReader 完成构造
		public XMLDataOutputer(IDataReader vReader)
		{
			myDataReader = vReader;
			// Columns are built once from this reader's schema. Assigning DataReader later does
			// not rebuild them.
			FillColumn(false);
		}

		public XMLDataOutputer(IDataReader vReader, bool AttributeMode)
		{
			myDataReader = vReader;
			FillColumn(AttributeMode);
		}

		// 以DataReader的描述信息，构造
		private void FillColumn(bool AttributeMode)
		{
			if (myDataReader == null) return;

			// 初始化栏目，输出所有栏目
			for (int i=0;i<myDataReader.FieldCount;i++)
			{
				OutputColumn myColumn = new OutputColumn();
				myColumn.FieldName = myDataReader.GetName(i);
				// The "@" prefix marks the column for attribute output when Reset runs.
				if (AttributeMode)
					myColumn.OutputName = "@" + myDataReader.GetName(i);
				else
					myColumn.OutputName = myDataReader.GetName(i);
				myColumn.Enable = true;

				myColumns.Add(myColumn);
			}
		}
		#endregion


		// 栏目的数目
		public int ColumnCount
		{
			get {return myColumns.Count;}
		}

		// 设置所有栏目的输出名称
		public void SetAllColumnName(string vName)
		{
			foreach (OutputColumn myColumn in myColumns)
				myColumn.OutputName = vName;
		}

		// 获得已经激活的对象的数目
		public int EnableColumnCount
		{
			get
			{
				int count = 0;
				foreach (OutputColumn myColumn in myColumns)
					if (myColumn.Enable) count ++;
				return count;
			}
		}
		

		// 输出
		public int Output()
		{
			// A limit of 0 means every remaining row.
			return Output(0);
		}

		// 输出所有的记录
		public int Output(int MaxRecordCount)
		{
			// 记录输出的记录数目
			int RecordCount=0;
			// 如果还没有绑定到数据源，则直接退出
			if (myDataReader == null) return 0;

			// 重置所有栏目的状态
			PrepareOutput();

			// 一行一行地，从DataReader 读数据，
			// 将每行记录生成一个 XML 结点

			while (myDataReader.Read()) 
			{
				// 根据选中的栏目，生成新的记录节点
				OutputOneRecord();
				RecordCount ++;

				// Zero or negative means no limit. The check runs after a record is written, so a
				// limit of 5 stops without reading a sixth row.
				if (MaxRecordCount > 0)
					if (RecordCount >= MaxRecordCount)
					{
						break;
					}
			}
			return RecordCount;
		}

		// 将DataReader 向前移动 iStep 步
		// iStep ： 输出步长， iStep = PageIndex * PageSize
		private bool MoveNext() 
		{
			if (myDataReader == null) return false;
			return myDataReader.Read();
		}
		private bool MoveStep(int iStep)
		{
			if (myDataReader == null) return false;
			// A non-positive step reads nothing. Otherwise exactly iStep rows are consumed, so the
			// next Read in Output lands on row iStep. For example, StartIndex 3 skips rows 0 to 2
			// and output begins at row 3. Returns false if the reader runs out first.
			if (iStep <= 0) return true;

			int count = 0;
			while (myDataReader.Read()) 
			{
				count ++;
				if (count == iStep) return true;
			}

			return false;
		}

		// 从 StartIndex 开始 ， 最多只输出 MaxRecordCount 个记录
		public int Output(int StartIndex, int MaxRecordCount)
		{
			// 将 DataReader 对象向下移动
			// 调用 Output 方法输出结果
			if (MoveStep(StartIndex))
				return Output(MaxRecordCount);
			else
				return 0;
		}

		// 分页
		public int OutPage(int PageIndex, int PageSize)
		{
			// 将 DataReader 对象向下移动
			// 调用 Output 方法输出结果
			if (MoveStep(PageIndex * PageSize))
				return Output(PageSize);
			else
				return 0;
		}
		
		// 输出空白的数据记录
		public void OutputBlank(int RecordCount)
		{
			lock(this)
			{
				// 保存状态：是否填充空的记录
				bool oldbolFillBlankValue = bolFillBlankValue;

				// 生成在“空白输出XML”过程中，不要执行数据的填充操作
				bolFillBlankValue = true;

				// 重置栏目的状态
				PrepareOutput();

				// Only columns matched against the current reader appear, each with an empty
				// value.
				for (int i=0;i<RecordCount;i++)
					OutputOneRecord();

				// 恢复状态
				bolFillBlankValue = oldbolFillBlankValue;
			}
		}

		// 重置栏目的状态，以便计算按照动态的栏目设置进行输出
		private void PrepareOutput()
		{
			for (int i=0;i<myColumns.Count;i++)
			{
				OutputColumn myColumn = (OutputColumn) myColumns[i];
				myColumn.Reset(myDataReader);
			}
		}

		// 将数据输出当前行
		private void OutputOneRecord()
		{
			// With no outputs the rows are still read and counted by Output.
			if (myOutputer.Count == 0) return;

			//////////////////////////////
			// 输出一条新的记录节点
			//////////////////////////////
			foreach (Outputer vOutputer in myOutputer)
			{
				if (vOutputer.Obj is XmlWriter)
				{
					XmlWriter vWriter = (XmlWriter) vOutputer.Obj;
					// This element stays open until the final loop closes it, after all field
					// values for the row have been written.
					vWriter.WriteStartElement(strRecordName);

					vOutputer.RecordElement = null;
					vOutputer.XMLWriter = vWriter;
				}
				else if (vOutputer.Obj is XmlDocument)
				{
					// 生成结点数
					vOutputer.XMLDoc = (XmlDocument) vOutputer.Obj;
					vOutputer.RecordElement = vOutputer.XMLDoc.CreateElement(strRecordName);
					// An empty document first gets a root, so the records stay siblings.
					if (vOutputer.XMLDoc.DocumentElement == null)
						vOutputer.XMLDoc.AppendChild(vOutputer.XMLDoc.CreateElement("root"));
					vOutputer.XMLDoc.DocumentElement.AppendChild(vOutputer.RecordElement);
					vOutputer.XMLWriter = null;
				}
				else if (vOutputer.Obj is XmlElement)
				{
					XmlElement vElement = (XmlElement) vOutputer.Obj;
					vOutputer.XMLDoc = vElement.OwnerDocument;

					// The child is created from the owner document because a node can only be
					// appended within the document that created it.
					vOutputer.RecordElement = vOutputer.XMLDoc.CreateElement(strRecordName);
					vElement.AppendChild(vOutputer.RecordElement);
					vOutputer.XMLWriter = null;
				}
			}
			
			/////////////////////////
			// 填充字段的信息
			/////////////////////////
			foreach (OutputColumn myColumn in myColumns)
			{
				// 如果该列被选中输出
				if (!myColumn.Enable) continue;
				
				// 如果栏目没有匹配
				if (myColumn.FieldIndex <0) continue;

				// 取得对应的字段值
				string strValue = GetValueString(myColumn.FieldIndex);

				// 向每个数据流进行输出
				foreach (Outputer vOutputer in myOutputer)
					if (vOutputer.XMLWriter != null) 
					{
						// For writer outputs, attribute columns must come before element columns
						// in column order, because XmlWriter accepts attributes only before
						// element content.
						if (myColumn.OutputStyle == 0)
							vOutputer.XMLWriter.WriteAttributeString(myColumn.RuntimeOutputName, strValue);
						else
							vOutputer.XMLWriter.WriteElementString(myColumn.RuntimeOutputName, strValue);
					}
					else if (vOutputer.RecordElement != null) 
					{
						if (myColumn.OutputStyle == 0)
							vOutputer.RecordElement.SetAttribute(myColumn.RuntimeOutputName, strValue);
						else
						{
							// 增加新的节点
							XmlElement newNode = vOutputer.XMLDoc.CreateElement(myColumn.RuntimeOutputName);
							vOutputer.RecordElement.AppendChild(newNode);
							// InnerText escapes markup characters in the value.
							newNode.InnerText = strValue;
						}
					}
			}

			//////////////////////////////
			// 向所有流提交本行数据
			//////////////////////////////
			foreach (Outputer vOutputer in myOutputer)
				if (vOutputer.XMLWriter != null) vOutputer.XMLWriter.WriteEndElement();
		}

		#region 关联属性
		public IDataReader DataReader
		{
			get {return myDataReader;}
			set	{myDataReader = value;	}
		}

		// 输出的记录名称
		public string RecordName
		{
			get {return strRecordName;}
			set {strRecordName = value;}
		}

		// 当数据记录为 DBNull 时，使用什么字符串来替换
		public string DBNullText
		{
			get {return strDBNullText;}
			set {strDBNullText = value;}
		}
		#endregion

		/////////////////////////
		// 格式化输出
		/////////////////////////
		#region 格式化输出
		// 获得第 FieldIndex 个字段的输出形式
		private string GetValueString(int FieldIndex)
		{
			// Blank mode returns before touching the reader, so no current row is needed.
			if (bolFillBlankValue) return "";

			// 首先判断该字段是否为空
			if (myDataReader.IsDBNull(FieldIndex))
				return strDBNullText;
			else
			{
				object vObject = myDataReader.GetValue(FieldIndex);
				if (vObject == null) return "";

				// 如果是 Image 类型的字段，则将其转换为 Base64 字符串
				if (vObject is byte[])
					return Convert.ToBase64String((byte[]) vObject);

				else  if (vObject is String)		// 如果是 字符串
					return (string) vObject;

				else		// 默认的调用 Object.ToString 方法转换
					return vObject.ToString();
			}
		}
		#endregion

	}
}
