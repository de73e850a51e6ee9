namespace JalroRia
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.IO;
	/// <summary>
	/// Implements ImageList
	/// </summary>
	public class XImageList:IDisposable
	{
		/// <summary>
		/// Add Item to list
		/// </summary>
		public class XImageListItem
		{
			public string Key=null;
			public Image Image=null;
		}
		/// <summary>
		/// Creates an empty list of 16x16 images.
		/// </summary>
		public XImageList()
		{
			InnerList=new ArrayList();
			myImageSize=new Size(16,16);
		}
		#region Property
		/// <summary>
		/// ImageList item collection
		/// </summary>
		protected ArrayList InnerList;
		/// <summary>
		/// Item count
		/// </summary>
		public int Count { get{ return InnerList.Count;}}
		/// <summary>
		/// ImageList Image Size
		/// </summary>
		protected System.Drawing.Size myImageSize;
		/// <summary>
		/// ImageList Image Size
		/// </summary>
		public System.Drawing.Size ImageSize 
		{	
			get 
			{
				return this.myImageSize;
			}
			set
			{
				this.myImageSize=value;
			}
		}
		/// <summary>
		/// Transparent Color
		/// </summary>
		protected Color intTransparentColor=Color.Transparent;
		public Color TransparentColor
		{
			get
			{
				return intTransparentColor;
			}
			set
			{
				intTransparentColor=value;
			}
		}
		#endregion
		#region Indexer
		/// <summary>
		/// Indexer by key
		/// </summary>
		public Image this[string vKey]
		{
			get
			{
				XImageListItem Item=GetItem(vKey);
				if (Item==null)
					return null;
				else
					return Item.Image;
			}
		}
		/// <summary>
		/// Indexer by number
		/// </summary>
		public Image this[int	index]
		{
			get
			{
				// Throws for an index outside the list instead of returning null, unlike the key
				// indexer.
				return ((XImageListItem) InnerList[index]).Image;
			}
		}
		#endregion
		#region Method
		/// <summary>
		/// Get Item by key
		/// </summary>
		public XImageListItem GetItem(string	vKey)
		{
			// Linear search by key comparison; the first match wins and a missing key yields null.
			foreach (XImageListItem Item in InnerList)
			{
				if(Item.Key==vKey)
					return Item;
			}
			return null;
		}
		/// <summary>
		/// Get Item by index
		/// </summary>
		public XImageListItem GetItem(int	index)
		{
			return ((XImageListItem) InnerList[index]);
		}
		/// <summary>
		///Check if an Item exists in the list
		/// </summary>
		public bool Contains(XImageListItem	item)
		{
			return InnerList.Contains(item);
		}
		/// <summary>
		/// check if exists in list by key
		/// </summary>
		public bool Contains(string vKey)
		{
			return (GetItem(vKey)!=null);
		}
		/// <summary>
		/// Check if item exists in list by Image object
		/// </summary>
		public bool Contains(Image img)
		{
			foreach (XImageListItem Item in InnerList)
			{
				if(Item.Image==img)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Add an Item by name
		/// </summary>
		public virtual int Add(string strName)
		{
			// The base list cannot resolve a bare name; subclasses that know where images live
			// override this.
			throw (new NotSupportedException("未实现"));
		}
		/// <summary>
		/// Add an Item to the list
		/// </summary>
		public int Add(string vKey,Image img)
		{
			// Keys are unique: adding an existing key replaces its image in place and returns the
			// old index instead of appending.
			XImageListItem Item=GetItem(vKey);
			if(Item==null)
			{
				Item=new XImageListItem();
				Item.Key=vKey;
				Item.Image=img;//置入Item的Image
				return InnerList.Add(Item);
			}
			else
			{
				Item.Image=img;
				return InnerList.IndexOf(Item);
			}
		}
		/// <summary>
		/// Add an Item from a stream
		/// </summary>
		public int Add(string vKey,Stream myStream)
		{
			if(myStream!=null)
			{
				Image src=Image.FromStream(myStream);//转换Stream对象为Image对象
				// The 32-bit copy no longer needs the stream, and under libgdiplus it takes the
				// transparent colour, which a 24-bit bitmap would leave opaque.
				Image img=new Bitmap(src);
				src.Dispose();
				// Transparency is applied only to bitmaps and only when a colour other than
				// Color.Transparent was set, so the default leaves pixels untouched.
				if(img is Bitmap && intTransparentColor!=Color.Transparent)//如果是位图，则置透明色
				{
					((Bitmap)img).MakeTransparent(intTransparentColor);
				}
				int i=Add(vKey,img);//调用底层生成方法，直接输入img对象		
				// The stream is closed here once the image has been added, so a caller's stream
				// cannot be reused afterwards.
				myStream.Close();//关闭矩阵流
				return i;
			}
			else
				return -1;
		}
		/// <summary>
		///Add an Item to the list
		/// </summary>
		public int Add(string vKey,string strFileName)
		{
			// A missing file adds nothing and returns -1, the same result as a null stream.
			if(File.Exists(strFileName))
			{
				// This stream is handed on and closed by the stream overload; the file is opened
				// read-only.
				FileStream myStream=new FileStream(strFileName,FileMode.Open,FileAccess.Read);//生成一个矩阵流，矩阵由Filename指定，打开，只读权限
				return Add(vKey,myStream);
			}
			else
				return -1;
		}
		/// <summary>
		/// Add an Item to the list
		/// </summary>
		public int Add(Image myImage)
		{
			// Items added without a key get a null key, so GetItem(null) and IndexOf(null) find
			// the first of them.
			XImageListItem Item=new XImageListItem();
			Item.Key=null;
			Item.Image=myImage;
			return InnerList.Add(Item);
		}
		/// <summary>
		/// Get index by key
		/// </summary>
		public int IndexOf(string vKey)
		{
			for(int i=0;i<InnerList.Count;i++)
			{
				if(((XImageListItem)InnerList[i]).Key==vKey)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Remove an Item from the list
		/// </summary>
		public void Remove(string vKey)
		{
			XImageListItem Item=GetItem(vKey);
			if(Item!=null)
			{
				// The image is disposed before the item leaves the list, so any caller still
				// holding it must not draw it afterwards.
				if(Item.Image!=null)
					Item.Image.Dispose();//调用目标对象Dispose方法，释放资源
				InnerList.Remove(Item);//移除指定的Item对象
			}
		}
		public XImageListItem[] ToArray()
		{
			return (XImageListItem[]) InnerList.ToArray(typeof(XImageListItem));
		}
		public Image[] ToImageArray()
		{
			// An empty list gives null, not an empty array.
			if(Count==0)
			{
				return null;
			}
			else
			{
				Image[] imgs=new Image[InnerList.Count];
				for(int i=0;i<Count;i++)
				{
					imgs[i]=(((XImageListItem)InnerList[i]).Image);
				}
				return imgs;
			}
		}
		public ImageList CreateStdImageList()//创建一个标准的.net ImageList
		{
			ImageList imgs=new ImageList();
			foreach(XImageListItem Item in InnerList)
			{
				// Images are added in list order, so indexes in the new ImageList match this list;
				// keys are not carried over.
				imgs.Images.Add(Item.Image);
			}
			return imgs;
		}
		/// <summary>
		/// Clear list
		/// </summary>
		public void Clear()
		{
			// Images are disposed and set to null, but the items and their keys stay in the list,
			// so Count is unchanged.
			foreach (XImageListItem Item in InnerList)
			{
				if(Item.Image!=null)
				{
					Item.Image.Dispose();
					Item.Image=null;
				}
			}
		}
		#endregion
		/// <summary>
		/// 释放底层资源
		/// </summary>
		public void Dispose()
		{
			Clear();
		}
	}
}
