/*
 * Provides in-memory container helpers. ObjectBuffer is a keyed cache guarded by an instance lock.
 * It keeps entries newest first, evicts the oldest when a positive MaxLength is reached, and
 * disposes IDisposable values it evicts, removes or clears; XMLDocumentBuffer adds typed access
 * over it. ObjectMatrix stores grid cells in a flat row-major list built by Init and found by
 * linear scan, and ObjectTreeBuilder collects objects whose parent and child queries only reflect
 * the relation given by IsParentHandler or an IsParent override after Refresh runs. The remaining
 * classes hold a point, split text at a prefix separator, and pack rectangles into a byte buffer
 * at 16 bytes each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace TalneRia
{
    /// <summary>
    /// 对象缓冲器，实现指定数对象的缓冲。
    /// </summary>
    public class ObjectBuffer : IDisposable
    {
        /// <summary>
        /// 检查值(为了增强扩展性)。
        /// </summary>
        /// <param name="vValue">值。</param>
        /// <returns>是否通过。</returns>
        protected bool CheckValue(object vValue)
        {
            // Add calls this before touching the list; a false result makes Add drop the value
            // silently and leaves any existing entry under the key in place.
            return true;
        }

        /// <summary>
        /// 是否忽略字符大小写。
        /// </summary>
        public bool IgnoreCase
        {
            // GetItem reads this on every lookup, so changing it after entries exist can make keys
            // that differ only in case collide or stop matching; the default is true.
            get { return bolIgnoreCase; }
            set { bolIgnoreCase = value; }
        }
        /// <summary>
        /// 最大长度。
        /// </summary>
        public int MaxLength
        {
            // Zero or negative means unbounded, because Add only evicts when this is positive.
            // Lowering it does not trim existing entries: each Add of a new key evicts at most one
            // item.
            get { return intMaxLength; }
            set { intMaxLength = value; }
        }
        /// <summary>
        /// 个数。
        /// </summary>
        public int Count
        {
            get { return myItems.Count; }
        }
        #region Public Functions
        /// <summary>
        /// 清除所有对象。
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                // Every IDisposable value is disposed before the list is emptied, so callers must
                // not keep using an object after Clear or Dispose.
                foreach (ValueItem item in myItems)
                {
                    if (item.Value != null && item.Value is IDisposable)
                    {
                        ((IDisposable)item.Value).Dispose();
                    }
                }
                myItems.Clear();
            }
        }

        /// <summary>
        /// 获取指定关键字标识的项目。
        /// </summary>
        /// <param name="vKey">关键字(用来识别对象的唯一文中标识)。</param>
        protected ValueItem GetItem(string vKey)
        {
            // Linear scan in list order, newest first, without locking; every public caller here
            // already holds the instance lock. Add removes any match before inserting, so under a
            // fixed IgnoreCase setting each key appears once.
            foreach (ValueItem item in myItems)
            {
                // string.Compare with the ignoreCase flag; a null key compares equal only to
                // another null key.
                if (string.Compare(item.Key, vKey, bolIgnoreCase) == 0)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts or refreshes an entry at the front of the list, which therefore stays ordered
        /// from most recently added to least.
        /// </summary>
        public void Add(string strKey, object vValue)
        {
            lock (this)
            {
                if (!CheckValue(vValue)) return;
                ValueItem item = GetItem(strKey);
                if (item != null)//存在关键字，则重新放到前面去。
                {
                    // The old value is not disposed when it is replaced. If vValue is null the
                    // entry is simply dropped, so Add(key, null) acts as a removal that skips
                    // disposal.
                    myItems.Remove(item);
                    if (vValue == null) { return; }
                }
                else
                {
                    // A null value for a new key is ignored, so Add never stores null.
                    if (vValue == null) { return; }
                    item = new ValueItem();
                    // Eviction happens before the insert. Example: with MaxLength 3, adding A, B
                    // and C gives C, B, A; adding D then disposes A through RemoveItem and leaves
                    // D, C, B.
                    if (intMaxLength > 0 && myItems.Count >= intMaxLength)
                    {
                        RemoveItem((ValueItem)myItems[myItems.Count - 1]);
                    }
                }
                // Inserting at index 0 puts the newest entry where GetItem finds it first and
                // keeps the oldest at the end for eviction.
                myItems.Insert(0, item);
                item.Key = strKey;
                item.Value = vValue;
            }
        }

        /// <summary>
        /// 获取指定关键字标识的对象。
        /// </summary>
        /// <param name="vKey">关键字(用来识别对象的唯一文中标识)。</param>
        /// <returns>对象。</returns>
        public object this[string vKey]
        {
            get
            {
                // Reads do not move the item to the front. Only Add refreshes its
                // position.
                lock (this)
                {
                    // Add never stores null, so when only Add fills the list a null result here
                    // means the key is absent.
                    ValueItem item = GetItem(vKey);
                    if (item == null) return null;
                    return item.Value;
                }
            }
        }

        /// <summary>
        /// 移除指定关键字的对象。
        /// </summary>
        /// <param name="vKey">关键字(用来识别对象的唯一文中标识)。</param>
        public void Remove(string vKey)
        {
            lock (this)
            {
                // RemoveItem ignores the null that GetItem returns for an unknown key; otherwise
                // it disposes the value before unlinking it.
                RemoveItem(GetItem(vKey));
            }
        }

        /// <summary>
        /// 判断指定关键字的对象是否存在。
        /// </summary>
        /// <param name="vKey">关键字(用来识别对象的唯一文中标识)。</param>
        /// <returns>真假判断。</returns>
        public bool ContainsKey(string vKey)
        {
            lock (this)
            {
                return (GetItem(vKey) != null);
            }
        }

        /// <summary>
        /// 判断指定值的对象是否存在。
        /// </summary>
        /// <param name="vValue">值。</param>
        /// <returns>真假判断。</returns>
        public bool Contains(object vValue)
        {
            lock (this)
            {
                foreach (ValueItem item in myItems)
                {
                    // Reference comparison on object, so an equal but distinct instance, such as a
                    // second boxed int with the same number, is not found.
                    if (item.Value == vValue)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 枚举所有标识。
        /// </summary>
        /// <returns>字符串数组。</returns>
        public string[] Keys
        {
            get
            {
                lock (this)
                {
                    // An empty buffer yields null, not an empty array, so callers must check for
                    // null. Keys come out newest first, in the same order as Values.
                    if (myItems.Count == 0) return null;
                    string[] strs = new string[myItems.Count];
                    for (int i = 0; i < myItems.Count; i++)
                    {
                        strs[i] = ((ValueItem)myItems[i]).Key;
                    }
                    return strs;
                }
            }
        }

        /// <summary>
        /// 枚举所有值。
        /// </summary>
        /// <returns>对象数组。</returns>
        public object[] Values
        {
            get
            {
                lock (this)
                {
                    if (myItems.Count == 0) return null;
                    object[] objs = new object[myItems.Count];
                    for (int i = 0; i < myItems.Count; i++)
                    {
                        objs[i] = ((ValueItem)myItems[i]).Value;
                    }
                    return objs;
                }
            }
        }
        #endregion

        #region Protected Members / Functions
        /// <summary>
        /// Protected state shared with subclasses: the case flag used by GetItem, the capacity
        /// checked by Add, and the list of ValueItem entries ordered newest first.
        /// </summary>
        protected bool bolIgnoreCase = true;
        protected int intMaxLength = 0;
        protected ArrayList myItems = new ArrayList();
        /// <summary>
        /// Plain key/value pair; the list finds an entry by reference when removing it.
        /// </summary>
        protected class ValueItem
        {
            public string Key;
            public object Value;
        }
        /// <summary>
        /// Shared by Remove and by eviction in Add, whose callers hold the lock. Disposal comes
        /// before removal, so a Dispose that throws leaves the entry in the list.
        /// </summary>
        protected void RemoveItem(ValueItem item)
        {
            if (item == null) return;
            if (item.Value != null && item.Value is IDisposable)
            {
                ((IDisposable)item.Value).Dispose();
            }
            myItems.Remove(item);
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Delegates to Clear, so disposing the buffer disposes every IDisposable value it holds
        /// and leaves it empty but still usable.
        /// </summary>
        public void Dispose()
        {
            this.Clear();
        }

        #endregion
    }

    /// <summary>
    /// XML文档缓存对象。
    /// </summary>
    public class XMLDocumentBuffer : ObjectBuffer
    {
        /// <summary>
        /// 获取XML文档对象。
        /// </summary>
        public XmlDocument this[string vKey]
        {
            // Hides the base object indexer. A value of another type stored through the inherited
            // Add(string, object) makes the cast below throw InvalidCastException.
            get
            {
                lock (this)
                {
                    ValueItem item = GetItem(vKey);
                    if (item == null) return null;
                    return (XmlDocument)item.Value;
                }
            }
        }

        /// <summary>
        /// 加入一个XmlDocument对象。
        /// </summary>
        /// <param name="vKey">关键字。</param>
        /// <param name="doc">要加入的对象。</param>
        public void Add(string vKey, XmlDocument doc)
        {
            // Typed overload that forwards to the base Add, so the same front insertion and
            // eviction rules apply; XmlDocument is not IDisposable, so eviction only unlinks it.
            base.Add(vKey, doc);
        }

        /// <summary>
        /// 检查是否包含的指定的XmlDocument对象。
        /// </summary>
        /// <param name="doc">当前对象。</param>
        /// <returns>真假判断。</returns>
        public bool Contains(XmlDocument doc)
        {
            // Reference comparison through the base Contains.
            return base.Contains(doc);
        }
    }

    /// <summary>
    /// Keeps a grid as a flat list of cells instead of a two-dimensional array, so every lookup
    /// scans the list.
    /// </summary>
    public class ObjectMatrix
    {
        private ArrayList myItems = new ArrayList();


        /// <summary>
        /// A cell whose position is fixed by Init through the internal fields. Callers can set its
        /// span and value; spans default to one cell and the covered flag to false.
        /// </summary>
        public class MatrixItem
        {
            internal int intRowIndex = 0;
            internal int intColIndex = 0;
            internal int intRowSpan = 1;
            internal int intColSpan = 1;
            private object objValue = null;
            internal bool bolCovered = false;

            public int RowIndex
            {
                get { return intRowIndex; }
            }

            public int ColIndex
            {
                get { return intColIndex; }
            }

            public int RowSpan
            {
                get { return intRowSpan; }
                set { intRowSpan = value; }
            }

            public int ColSpan
            {
                get { return intColSpan; }
                set { intColSpan = value; }
            }
            public object Value
            {
                get { return objValue; }
                set { objValue = value; }
            }
        }


        /// <summary>
        /// Exposes the live list, so callers that add or remove items change what GetItem scans.
        /// </summary>
        public ArrayList Items
        {
            get { return myItems; }
        }

        /// <summary>
        /// Rebuilds the grid in row-major order and discards previous cells and values. Example:
        /// Init(2, 3) creates six cells (0,0), (0,1), (0,2), (1,0), (1,1), (1,2); a zero or
        /// negative count creates none.
        /// </summary>
        public void Init(int Rows, int Cols)
        {
            myItems.Clear();
            for (int i = 0; i < Rows; i++)
            {
                for (int j = 0; j < Cols; j++)
                {
                    MatrixItem item = new MatrixItem();
                    item.intRowIndex = i;
                    item.intColIndex = j;
                    myItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns the first cell with that position, or null when the position lies outside the
        /// grid.
        /// </summary>
        public MatrixItem GetItem(int row, int col)
        {
            foreach (MatrixItem item in myItems)
            {
                if (item.intRowIndex == row && item.intColIndex == col)
                {
                    return item;
                }
            }
            return null;
        }

        public object GetValue(int row, int col)
        {
            MatrixItem item = GetItem(row, col);
            if (item == null) return null;
            return item.Value;
        }

        public void SetValue(int row, int col, object vValue)
        {
            MatrixItem item = GetItem(row, col);
            // Positions outside the grid are ignored rather than throwing.
            if (item != null) item.Value = vValue;
        }

    }

    /// <summary>
    /// Holds a flat list of objects and derives a parent for each one through Refresh; the query
    /// methods read the links set by the last Refresh.
    /// </summary>
    public class ObjectTreeBuilder
    {
        public ObjectTreeBuilder() { }
        /// <summary>
        /// A null sequence makes AddRange throw when foreach enumerates it, and a null element
        /// throws ArgumentException from Add.
        /// </summary>
        public ObjectTreeBuilder(IEnumerable objs)
        {
            AddRange(objs);
        }

        protected ArrayList myNodes = new ArrayList();
        /// <summary>
        /// Called as IsParentHandler(candidateParent, child) from IsParent; while it is null no
        /// parent is ever found and every node stays a root.
        /// </summary>
        public IsParentDelegate IsParentHandler = null;

        /// <summary>
        /// 判定方法类型。
        /// </summary>
        /// <param name="obj1">.</param>
        /// <param name="obj2">.</param>
        /// <returns>.</returns>
        public delegate bool IsParentDelegate(object obj1, object obj2);

        /// <summary>
        /// Wraps an added object together with the parent Refresh assigned to it; Parent holds the
        /// parent's value, not its node.
        /// </summary>
        protected class TreeNode
        {
            public object Parent = null;
            public object Value = null;
        }

        #region 数据访问函数
        /// <summary>
        /// 增加一个节点。
        /// </summary>
        /// <param name="obj">节点对象。</param>
        public void Add(object obj)
        {
            // Rejecting null keeps null free to mean "no parent" in Parent, which GetRootObjects
            // and GetParent rely on.
            if (obj == null) throw new ArgumentException("要添加的对象不得为空");
            TreeNode node = new TreeNode();
            node.Value = obj;
            // New nodes have no parent until Refresh runs.
            myNodes.Add(node);
        }

        /// <summary>
        /// 增加一批节点。
        /// </summary>
        /// <param name="objs">节点对象列表。</param>
        public void AddRange(IEnumerable objs)
        {
            foreach (object obj in objs)
            {
                Add(obj);
            }
        }

        /// <summary>
        /// 清除所有节点。
        /// </summary>
        public void Clear()
        {
            myNodes.Clear();
        }

        /// <summary>
        /// 获取节点个数。
        /// </summary>
        public int Count
        {
            get { return myNodes.Count; }
        }

        /// <summary>
        /// 获取指定索引位置的对象。
        /// </summary>
        /// <param name="index">索引。</param>
        /// <returns>对象。</returns>
        public object this[int index]
        {
            get { return ((TreeNode)myNodes[index]).Value; }
            // Replacing a value keeps this node's Parent, but children still point to the old
            // object until Refresh runs again.
            set { ((TreeNode)myNodes[index]).Value = value; }
        }

        /// <summary>
        /// Removing a node does not clear the Parent of its children; Refresh must run again before
        /// the links match the list.
        /// </summary>
        public void RemoveAt(int index)
        {
            myNodes.RemoveAt(index);
        }

        /// <summary>
        /// 移除指定的对象。
        /// </summary>
        /// <param name="obj">对象。</param>
        public void Remove(object obj)
        {
            int idx = IndexOf(obj);
            if (idx >= 0) myNodes.RemoveAt(idx);
        }

        /// <summary>
        /// 获取指定对象的位置。
        /// </summary>
        /// <param name="obj">对象。</param>
        /// <returns>索引。</returns>
        public int IndexOf(object obj)
        {
            for (int i = 0; i < myNodes.Count; i++)
            {
                // Reference comparison, so the result is the first node holding this exact
                // instance.
                if (((TreeNode)myNodes[i]).Value == obj) return i;
            }
            return -1;
        }

        public ArrayList GetAllObjects()
        {
            ArrayList list = new ArrayList();
            foreach (TreeNode node in myNodes)
            {
                list.Add(node.Value);
            }
            // An empty result comes back as null, not an empty list; GetChildObjects does the
            // same.
            if (list.Count == 0) return null;
            return list;
        }

        public ArrayList GetChildObjects(object obj)
        {
            ArrayList list = new ArrayList();
            foreach (TreeNode node in myNodes)
            {
                // Reference comparison against the Parent set by Refresh; when obj is null this
                // matches nodes without a parent.
                if (node.Parent == obj)
                {
                    list.Add(node.Value);
                }
            }
            if (list.Count == 0) return null;
            return list;
        }

        public ArrayList GetRootObjects()
        {
            return GetChildObjects(null);
        }

        public object GetParent(object obj)
        {
            foreach (TreeNode node in myNodes)
            {
                // Returns null both for an unknown object and for a root.
                if (node.Value == obj)
                {
                    return node.Parent;
                }
            }
            return null;
        }
        #endregion

        #region 核心运算函数
        /// <summary>
        /// First clears every link so parents from an earlier run cannot survive. Then it offers
        /// each node, in list order, as a candidate parent to every node still without one.
        /// </summary>
        public void Refresh()
        {
            foreach (TreeNode node in myNodes)
            {
                node.Parent = null;
            }
            //已找到父节点的节点移出临时队列，后续循环不再检查。
            ArrayList tempArray = new ArrayList(myNodes);
            foreach (TreeNode node in myNodes)
            {
                // Walks the temporary list backwards so RemoveAt(i) only shifts entries already
                // checked. Each child keeps the first parent found in myNodes order: with nodes A,
                // B, C where IsParent(A, C) and IsParent(B, C) both hold, C gets A and is removed
                // before B is tried.
                for (int i = tempArray.Count - 1; i >= 0; i--)
                {
                    TreeNode node1 = (TreeNode)tempArray[i];
                    // Skipping the node itself stops an object from becoming its own parent.
                    if (node != node1 && IsParent(node.Value, node1.Value))
                    {
                        node1.Parent = node.Value;
                        tempArray.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses can override this to decide the relation directly. The base version defers to
        /// IsParentHandler and answers false when there is none.
        /// </summary>
        protected virtual bool IsParent(object obj1, object obj2)
        {
            if (IsParentHandler != null)
            {
                return IsParentHandler(obj1, obj2);
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 点类。
    /// </summary>
    public class PointClass
    {
        /// <summary>
        /// 横坐标。
        /// </summary>
        public int X
        {
            get { return intX; }
            set { intX = value; }
        }

        /// <summary>
        /// 纵坐标。
        /// </summary>
        public int Y
        {
            get { return intY; }
            set { intY = value; }
        }

        private int intX = 0;
        private int intY = 0;

        /// <summary>
        /// 无参数构造方法。
        /// </summary>
        public PointClass() { }

        /// <summary>
        /// 带两个参数的构造方法。
        /// </summary>
        /// <param name="x">水平坐标。</param>
        /// <param name="y">垂直坐标。</param>
        public PointClass(int x, int y)
        {
            intX = x;
            intY = y;
        }

        /// <summary>
        /// 从点构造。
        /// </summary>
        /// <param name="p">points.</param>
        public PointClass(System.Drawing.Point p)
        {
            // Point is a struct, so later changes to p do not reach this object.
            intX = p.X;
            intY = p.Y;
        }
    }


    /// <summary>
    /// 处理前缀的对象。
    /// </summary>
    public class PrefixString
    {
        /// <summary>
        /// 不带任何参数的构造方法。
        /// </summary>
        public PrefixString()
        { }

        /// <summary>
        /// 带一个参数的构造方法。
        /// </summary>
        /// <param name="vText">数据。</param>
        public PrefixString(string vText)
        {
            SetString(vText);
        }

        /// <summary>
        /// 带两个参数的构造方法，可以指定前缀分割符。
        /// </summary>
        /// <param name="vText">数据。</param>
        /// <param name="vSpliter">前缀分割符。</param>
        public PrefixString(string vText, char vSpliter)
        {
            // The splitter must be set before SetString, because parsing searches for it.
            chrSpliter = vSpliter;
            SetString(vText);
        }

        /// <summary>
        /// State filled by SetString. strPrefix is null rather than empty whenever there is no
        /// prefix, which lets HasPrefix be a plain null check.
        /// </summary>
        private string strPrefix = null;
        private string strValue = null;
        private char chrSpliter = ':';

        /// <summary>
        /// 前缀分割符。
        /// </summary>
        public char Spliter
        {
            // Changing the splitter does not reparse; it only affects later SetString calls and
            // ToString output.
            get { return chrSpliter; }
            set { chrSpliter = value; }
        }

        /// <summary>
        /// 前缀。
        /// </summary>
        public string Prefix
        {
            get { return strPrefix; }
            set
            {
                // Normalized as in SetString: trimmed, and a blank prefix becomes null.
                strPrefix = value;
                if (strPrefix != null)
                {
                    strPrefix = strPrefix.Trim();
                    if (strPrefix.Length == 0) strPrefix = null;
                }
            }
        }

        /// <summary>
        /// 转小写。
        /// </summary>
        public void LowerPrefix()
        {
            // ToLower and ToUpper follow the current culture's casing rules.
            if (strPrefix != null) strPrefix = strPrefix.ToLower();
        }

        /// <summary>
        /// 转大写。
        /// </summary>
        public void UpperPrefix()
        {
            if (strPrefix != null) strPrefix = strPrefix.ToUpper();
        }

        /// <summary>
        /// 是否包含有前缀。
        /// </summary>
        public bool HasPrefix
        {
            get { return (strPrefix != null); }
        }

        /// <summary>
        /// 数据对象。
        /// </summary>
        public string Value
        {
            get { return strValue; }
            set { strValue = value; }
        }

        /// <summary>
        /// 转换成为字符串。
        /// </summary>
        /// <returns>带有前缀的字符串。</returns>
        public override string ToString()
        {
            // Without a prefix the splitter is omitted, so " :x" parsed by SetString comes back as
            // "x".
            if (strPrefix == null) return strValue;
            else return strPrefix + chrSpliter + strValue;
        }
        /// <summary>
        /// 将字符串分割成前缀及值。
        /// </summary>
        /// <param name="vText">带有前缀的字符串。</param>
        public void SetString(string vText)
        {
            // Both parts are reset first, so a null input leaves prefix and value null.
            strPrefix = null;
            strValue = null;
            if (vText != null)
            {
                // Only the first splitter separates, so "a:b:c" gives prefix "a" and value "b:c".
                // The prefix is trimmed but the value keeps its spaces.
                int intPos = vText.IndexOf(chrSpliter);
                if (intPos >= 0)
                {
                    strPrefix = vText.Substring(0, intPos);
                    strPrefix = strPrefix.Trim();
                    if (strPrefix.Length == 0) strPrefix = null;
                    strValue = vText.Substring(intPos + 1);
                }
                else strValue = vText;
            }
        }

    }


    /// <summary>
    /// Packs rectangles into the ByteBufferBase buffer as four 4-byte integers each, 16 bytes per
    /// rectangle, and reads them back with BitConverter in the same order.
    /// </summary>
    public class RectangleBuffer : ByteBufferBase
    {
        public RectangleBuffer() { }

        public override int Count
        {
            get
            {
                // Shifting right by 4 divides by 16. For example, an intCount of 48 gives 3
                // rectangles, and any partial trailing bytes are dropped.
                return intCount >> 4;
            }
        }

        public void Add(int vLeft, int vTop, int vWidth, int vHeight)
        {
            // The order Left, Top, Width, Height must match the offsets GetRectangle reads;
            // BitConverter uses the machine byte order in both directions.
            base.InnerAdd(BitConverter.GetBytes(vLeft));
            base.InnerAdd(BitConverter.GetBytes(vTop));
            base.InnerAdd(BitConverter.GetBytes(vWidth));
            base.InnerAdd(BitConverter.GetBytes(vHeight));
        }

        public void Add(System.Drawing.Rectangle rect)
        {
            // A Rectangle's Left and Top equal its X and Y, so both overloads store the same
            // layout.
            base.InnerAdd(BitConverter.GetBytes(rect.Left));
            base.InnerAdd(BitConverter.GetBytes(rect.Top));
            base.InnerAdd(BitConverter.GetBytes(rect.Width));
            base.InnerAdd(BitConverter.GetBytes(rect.Height));
        }

        public System.Drawing.Rectangle GetRectangle(int index)
        {
            System.Drawing.Rectangle rect = System.Drawing.Rectangle.Empty;
            // Example: index 2 gives offset 32, so X, Y, Width and Height are read from bytes 32,
            // 36, 40 and 44.
            int offset = index << 4;
            rect.X = BitConverter.ToInt32(bsBuffer, offset);
            rect.Y = BitConverter.ToInt32(bsBuffer, offset + 4);
            rect.Width = BitConverter.ToInt32(bsBuffer, offset + 8);
            rect.Height = BitConverter.ToInt32(bsBuffer, offset + 12);
            return rect;
        }

        public System.Drawing.Rectangle[] ToArray()
        {
            // Returns null, not an empty array, when nothing is stored.
            if (Count == 0) return null;
            System.Drawing.Rectangle[] rects = new System.Drawing.Rectangle[Count];
            for (int i = 0; i < Count; i++)
            {
                rects[i] = GetRectangle(i);
            }
            return rects;
        }
    }

}
