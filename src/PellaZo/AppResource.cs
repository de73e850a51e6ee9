/*
 * Loads an XML resource document and answers lookups within one resource pack, chosen by language
 * and application name: strings, toolbars and tree views. The shared Instance reads an embedded
 * manifest resource on first use and then selects the pack. Assigning Language or AppName selects
 * the pack again and rebuilds the cached main string table. Settings live outside any pack.
 * SaveSetting sets the modified flag, and Load or Save clear it.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace PellaZo
{
	public class AppResource
	{
		#region 资源文件操作

		private XmlDocument myDoc=new XmlDocument();	//资源内存
		private XmlElement myRootElement=null;			//资源对应版本
		private bool bolModified=false;					//资源修改标志

		
		public AppResource()
		{
		}

		/// <summary>
		/// Loading selects no pack. Until Language or AppName is assigned, SelectXMLNode and
		/// GetStringTable return null and GetStringRes returns an empty string.
		/// </summary>
		public AppResource(Stream myStream)
		{
			Load(myStream);
		}

		public AppResource(string strURL)
		{
			Load(strURL);
		}

		public void Load(Stream myStream)
		{
			myDoc.Load(myStream);
			bolModified=false;
		}

		public void Load(string strURL)
		{
			myDoc.Load(strURL);
			bolModified=false;
		}



		public void Save(Stream myStream)
		{
			myDoc.Save(myStream);
			bolModified=false;
		}

		public void Save(string strFile)
		{
			myDoc.Save(strFile);
			bolModified=false;
		}

		public bool Modified
		{
			get
			{
				return bolModified;
			}
			set
			{
				bolModified=value;
			}
		}
		#endregion

		#region 语言/应用
		private string strLanguage="simchinese";
		private string strAppName="default";
		public string Language
		{
			get
			{
				return strLanguage;
			}
			set
			{
				strLanguage=value;
				RefreshRootElement();
			}
		}

		public string AppName
		{
			get
			{
				return strAppName ;
			}
			set
			{
				strAppName =value;
				RefreshRootElement();
			}
		}

		private void RefreshRootElement()
		{
			myRootElement = myDoc.SelectSingleNode("appconfig[@version='1.0']/resourcepack[@language='" + strLanguage + "' and @appname='" + strAppName + "']") as XmlElement;
			//默认增加main字符串表
			myMainStringTable = GetStringTable("main");
		}
		#endregion

		#region 资源/资源项
		public XmlNode SelectXMLNode(string strXPath)
		{
			if(myRootElement==null) return null;
			return myRootElement.SelectSingleNode(strXPath);
		}

		public XmlElement GetToolBarsElement(string strName)
		{
			return SelectXMLNode("toolbars[@name='" + strName + "']") as XmlElement;
		}
		#endregion
		
		#region 字符串表

		public static string ResourceFileName="XDesigner.appresource.xml";
		private static AppResource myInstance=null;
		public static AppResource Instance
		{
			get
			{
				if(myInstance==null)
				{
				    Stream myFs=typeof(AppResource).Assembly.GetManifestResourceStream(ResourceFileName);
					myInstance=new AppResource(myFs);
					myFs.Close();
					// This call is needed because the stream constructor only loads the XML and
					// selects no pack.
					myInstance.RefreshRootElement();
				}
				return myInstance;
			}
		}

		private NameValueCollection myMainStringTable=null;		//主字符串表快速缓存
		public NameValueCollection MainStringTable
		{
			get
			{
				return myMainStringTable;
			}
		}

		public string GetStringRes(string strKey)
		{
			if(myMainStringTable!=null)
			{
				string ret=myMainStringTable[strKey];
				//说明：NameValueCollection不返回索引无效异常，仅返回null
				if (ret==null) return "";
				return ret;
			}
			else
				return "";
		}

		/// <summary>
		/// Placeholders are numbered from 1 because args[0] is the key. If key m maps to "Open {1}
		/// in {2}", the call ("m", "a.xml", "view") yields "Open a.xml in view". A call with one
		/// string binds to the other overload instead.
		/// </summary>
		public string GetStringRes(params string[] args)
		{
			if (args==null || args.Length==0) return null;
			string ret=GetStringRes(args[0]);
			if(ret!=null)
			{
				for(int i=1;i<args.Length;i++) 
					ret = ret.Replace("{" + i + "}",args[i]) ;
			}
			return ret;
		}

		public NameValueCollection GetStringTable(string strName)
		{
			if(myRootElement==null) return null;
			NameValueCollection ret=new NameValueCollection();
			XmlNodeList items=myRootElement.SelectNodes("stringtable[@name='" + strName + "']/item");
			// A later item with the same key overwrites an earlier one. An item without a key
			// attribute is stored under the empty string.
			foreach(XmlElement myElement in items)
				ret[myElement.GetAttribute("key")]=myElement.InnerText ;
			return ret;
		}
		#endregion

		#region 树视图

		public void FillTreeView(TreeView tvw,string strName)
		{
			XmlElement myElement=myRootElement.SelectSingleNode("treeview[@name='" + strName + "']") as XmlElement;
			if(myElement!=null) FillTreeNode(tvw.Nodes,myElement);
		}

		/// <summary>
		/// Recurses depth-first, and only children named node become tree nodes. Missing text or
		/// tag attributes give empty strings.
		/// </summary>
		private void FillTreeNode(TreeNodeCollection RootNodes,XmlElement myElement)
		{
			foreach(XmlNode childNode in myElement.ChildNodes)
			{
				if(childNode.Name=="node")
				{
					XmlElement tmpElement=(XmlElement) childNode;
					TreeNode myNode=new TreeNode (tmpElement.GetAttribute("text") );
					myNode.Tag=tmpElement.GetAttribute("tag");
					RootNodes.Add (myNode);

					FillTreeNode(myNode.Nodes,tmpElement);
				}
			}
		}
		#endregion

		#region 应用程序快捷设置值

		public string GetSetting(string strKey)
		{
			XmlElement myElement=myDoc.SelectSingleNode("appconfig/settings/item[@key='" + strKey + "']") as XmlElement;
			if(myElement!=null) return myElement.InnerText ;
			return "";
		}

		/// <summary>
		/// Creates the settings element and the item as needed, then overwrites the item's text.
		/// Nothing reaches disk until Save is called.
		/// </summary>
		public void SaveSetting(string strKey,string strValue)
		{
			XmlElement myParent=myDoc.SelectSingleNode("appconfig/settings") as XmlElement;
			if(myParent==null)
			{
				myParent = myDoc.CreateElement("settings");
				myDoc.DocumentElement.AppendChild(myParent);
			}

			XmlElement myElement=myParent.SelectSingleNode("item[@key='" + strKey + "']") as XmlElement;
			if(myElement==null)
			{
				myElement=myDoc.CreateElement("item");
				myElement.SetAttribute ("key",strKey);
				myParent.AppendChild (myElement);
			}
			myElement.InnerText=strValue;
			bolModified=true;
		}
		#endregion
	}
}
