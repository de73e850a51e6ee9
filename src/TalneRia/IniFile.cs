/*
 * Keeps an INI-style configuration in memory as one ordered list and reads and writes it in code
 * page 936. The list holds comment lines as strings and key/value entries as IniItem records.
 * Append parses text into that list, placing each entry after the entries already in its section
 * so that sections stay contiguous. Section headers are not stored; Write regenerates one wherever
 * the section changes between consecutive entries. Edits go by section and name, while the indexer
 * and the typed getters use CurrentSection.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

/*
ini配置文件格式：
; 注释
[Section1]
key1=value1
key2=value2
...
keyn=valuen

[Section2]
key1=value1
key2=value2
...
keyn=valuen
*/
namespace TalneRia
{
	/// <summary>
	/// Ini配置文件
	/// </summary>
	public class IniFile
	{
		/// <summary>
		/// Ini配置文件
		/// </summary>
		public IniFile()
		{
		}
		public IniFile( string vFileName )
		{
			this.Read( vFileName );
		}

		public IniFile( Stream myStream )
		{
			this.Read( myStream );
		}

		public IniFile( TextReader myReader )
		{
			this.Read( myReader );
		}
		
		//所有数据
		protected ArrayList myItems = new ArrayList();
		
		//修改标志
		protected bool bolModified = false ;

		//修改过？
		public bool Modified
		{
			get
			{
				return bolModified ;
			}
			set
			{
				this.bolModified = value ;
			}
		}

		//当前区段
		protected string strCurrentSection = "";

		//当前区段
		public string CurrentSection
		{
			// Defaults to the empty string, but entries parsed before any header have a null
			// section, so the indexer does not reach them unless this is set to null.
			get
			{
				return this.strCurrentSection ;
			}
			set
			{
				this.strCurrentSection = value ;
			}
		}

		/// <summary>
		/// Matches section and name exactly and case-sensitively and returns the first hit. When
		/// nothing matches and CreateItem is true, the new entry is inserted at the index of the
		/// last entry of that section, just before it, so it stays inside the section's run. For a
		/// section with no entries the index stays 0 and the entry goes to the front of the list.
		/// </summary>
		protected IniItem GetItem( string strSection , string strName , bool CreateItem )
		{
			int intIndex = 0 ;

			int index = 0;
			IniItem myItem ;
			foreach( object myObject in myItems )
			{
				if ( myObject is IniItem )
				{
					myItem = (IniItem)myObject ;

					if ( myItem.Section == strSection )
					{
						intIndex = index ;
					
						if ( myItem.Name == strName )
						{
							return myItem ;
						}
					}
				}
				index ++ ;
			}

			if ( CreateItem )
			{
				IniItem myNewItem = new IniItem();
				myNewItem.Section = strSection ;
				myNewItem.Name = strName ;
				myItems.Insert( intIndex , myNewItem ) ;
				return myNewItem ;
			}
			else
			{
				return null ;
			}
		}

		//获取指定区段的名称列表
		protected IniItem[] GetItems( string strSection )
		{
			ArrayList myList = new ArrayList() ;
			foreach( object obj in myItems )
			{
				if ( obj is IniItem && ((IniItem)obj).Section == strSection )
				{
					myList.Add( obj );
				}
			}

			return (IniItem[])myList.ToArray( typeof(IniItem) );
		}

		//返回该区段下的所有Key和Value，形成一个字符串数组，其中，Key和Value交互出现
		public string[] ToArray( string strSection )
		{
			ArrayList myList = new ArrayList() ;
			foreach( object obj in myItems )
			{
				if ( obj is IniItem )
				{
					IniItem myItem = (IniItem)obj ;
					if ( myItem.Section == strSection )
					{
						myList.Add( myItem.Name );
						myList.Add( myItem.Value ) ;
					}
				}
			}
			// A section with no entries gives null here, while GetValues returns an empty array;
			// entries a=1 and b=2 give {"a","1","b","2"}.
			if ( myList.Count > 0 )
				return (string[])myList.ToArray( typeof( string ) ) ;
			else
				return null;
		}

		//获取指定区段的Key值列表或者Value列表
		public string[] GetValues( string strSection , bool GetNames )
		{
			IniItem[] a = this.GetItems( strSection );
			string[] bs = new string[a.Length];

			for( int i = 0 ; i < a.Length ; i ++ )
			{
				bs[i] = GetNames? a[i].Name : a[i].Value ;
			}

			return bs ;
		}

		//获取指定区段下指定Name的Value
		public string GetValue( string strSection , string strName )
		{
			// A missing entry gives "" rather than null, so it reads the same as an empty value.
			IniItem vItem = this.GetItem( strSection , strName , false );
			if ( vItem == null )
				return "" ;
			else
				return vItem.Value ;
		}

		//设置指定区段下指定Name的值
		public void SetValue( string strSection , string strName , string strValue )
		{
			// Creates the entry when it is absent and sets Modified even if the value is
			// unchanged.
			IniItem vItem = this.GetItem( strSection , strName , true );
			vItem.Value = strValue;
			bolModified = true ;
		}

		//删除指定区段下指定Name
		public void Remove( string strSection , string strName )
		{
			IniItem vItem = this.GetItem( strSection , strName , false );
			if( vItem != null )
			{
				myItems.Remove( vItem );
				bolModified = true ;
			}
		}

		//删除当前区段下的项目
		public void Remove( string strName )
		{
			this.Remove( strCurrentSection , strName );
		}

		//关于区段(当前区段)成员项的服务
		public string this[string strName]
		{
			get
			{// 获取
				return GetValue( strCurrentSection , strName );
			}
			set
			{// 设定
				SetValue( strCurrentSection , strName , value );
			}
		}

		public int GetInteger( string strName )
		{
			return StringConvertHelper.ToInt32Value( GetValue( strCurrentSection , strName ) , 0 );
		}

		public double GetDouble( string strName )
		{
			return StringConvertHelper.ToDoubleValue( GetValue( strCurrentSection , strName ) , 0 );
		}

		public bool GetBoolean( string strName )
		{
			return StringConvertHelper.ToBoolValue( GetValue( strCurrentSection , strName ), false );
		}

		public override string ToString()
		{
			System.IO.StringWriter myStringWriter = new System.IO.StringWriter();
			this.Write( myStringWriter );
			string str1 = myStringWriter.ToString();
			myStringWriter.Close();
			return str1 ;
		}

		protected string strFileName = null ;
		public string FileName
		{
			get
			{
				return this.strFileName ;
			}
			set
			{
				this.strFileName = value ;
			}
		}

		public void Write( TextWriter myWriter )
		{
			string section = null;
			IniItem myItem ;
			foreach( object obj in myItems )
			{
				if ( obj is string )
				{
					myWriter.WriteLine( (string)obj );
				}
				else
				{
					myItem = (IniItem)obj ;
					// A header is written each time the section differs from the previous entry's.
					// Comment strings don't reset the tracking, and entries with a null section at
					// the start get no header, because null equals the initial value.
					if ( myItem.Section != section )
					{
						section = myItem.Section ;
						myWriter.WriteLine( "[" + section + "]" ) ;
					}
					myWriter.WriteLine( myItem.Name + "=" + myItem.Value );
				}
			}
		}


		public void Write( Stream myStream )
		{
			// Clears Modified after writing; Write(string) and Write(TextWriter) leave the flag as
			// it is.
			byte[] bs = System.Text.Encoding.GetEncoding(936).GetBytes( ToString() );
			myStream.Write( bs , 0 , bs.Length );
			
			this.bolModified = false ;
		}

		public void Write( string vFileName )
		{
			using( StreamWriter myStreamWriter = new StreamWriter( vFileName , false , System.Text.Encoding.GetEncoding(936) ) )
			{
				this.Write( myStreamWriter );

				//记住文件名
				this.strFileName = vFileName ;
			}
		}

		public void Append( TextReader myReader )
		{
			string strSection = null;
			string buffer ;
			while( true )
			{
				buffer = myReader.ReadLine() ;
				if ( buffer == null )
				{
					//文件结束
					break ;
				}

				buffer = buffer.Trim();
				if ( buffer.Length == 0 )
				{
					//空行
				}
				else if ( buffer.StartsWith( ";" ) )
				{
					//注释
					this.myItems.Add( buffer );
				}
				else if( buffer.StartsWith("[") && buffer.EndsWith("]") )
				{
					//区段
					strSection = buffer.Substring( 1 , buffer.Length-2 );

					//以防读取文件的时候区段中间有空格的情况
					strSection = strSection.Trim();
				}
				else
				{
					//项目
					int vIndexOfEqualChar = buffer.IndexOf( '=' );

					IniItem myIniItem = new IniItem();

					myIniItem.Section = strSection ;
					// Only an '=' after at least one character splits the line; with no '=' or a
					// leading one, the whole line becomes the name with an empty value, e.g. "=x"
					// gives the name "=x".
					if ( vIndexOfEqualChar > 0 )
					{
						myIniItem.Name = buffer.Substring( 0 , vIndexOfEqualChar ).Trim();
						myIniItem.Value = buffer.Substring( vIndexOfEqualChar + 1 ).Trim();
					}
					else
					{
						myIniItem.Name = buffer ;
						myIniItem.Value = "" ;
					}

					// Puts the entry right after the last entry of its section, even when a header
					// repeats; e.g. "[A] a=1 [B] b=1 [A] c=1" yields the order a, c, b. A new
					// section, or the list's last section, is appended at the end. Duplicate names
					// are kept, and GetItem finds the first.
					bool Inserted = false;
					bool ssd = false;
					for( int i = 0 ; i < myItems.Count ; i ++ )
					{
						IniItem myItem = myItems[i] as IniItem ;
						if ( myItem != null )
						{
							if ( myItem.Section == strSection )
							{
								ssd = true ;
							}
							else if ( ssd )
							{
								this.myItems.Insert( i , myIniItem );
								Inserted = true ;
								break ;
							}
						}
					}

					if( ! Inserted )
					{
						this.myItems.Add( myIniItem );
					}
				}
			}
			// Even an empty reader marks the data modified; Read clears the flag again afterwards.
			this.bolModified = true ;
		}

		public void Read( TextReader myReader )
		{
			this.myItems.Clear() ;
			this.Append( myReader );
			this.bolModified = false ;
		}

		public void Read( Stream myStream )
		{
			using( StreamReader myStreamReader = new StreamReader( myStream , System.Text.Encoding.GetEncoding(936) ) )
			{
				this.Read( myStreamReader );
			}
		}

		public void Read( string vFileName )
		{
			// A missing file leaves the current entries untouched but still records the name in
			// FileName.
			if ( File.Exists( vFileName ) )
			{
				using( StreamReader myStreamReader = new StreamReader( vFileName , System.Text.Encoding.GetEncoding(936) ) )
				{
					this.Read( myStreamReader ) ;
				}
			}
			this.strFileName = vFileName ;
		}

		public void ReadString( string txt )
		{
			using( StringReader myStringReader = new StringReader( txt ) )
			{
				this.Read( myStringReader ) ;
			}
		}
		
		protected class IniItem
		{
			public string Section ;
			public string Name ;
			public string Value ;
		}
	}
}
