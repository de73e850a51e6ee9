/*
 * Builds tree-shaped text with box-drawing characters by appending one line per node to a shared
 * StringBuilder. Callers interleave WriteNode with WriteStartChild and WriteEndChild. Each start
 * raises the depth and stores in LayerChars the prefix character that lines at the new depth draw
 * for that column. WriteNode copies those stored columns before its own branch character, and
 * ToString returns everything appended so far.
 */
namespace TalneRia
{
	using System;
	using System.Text;

	/// <summary>
	/// 生成树状结构文本
	/// </summary>
	public class StringTreeBuilder
	{
		/// <summary>所有文本类</summary>
		protected StringBuilder myStr = new StringBuilder();
		/// <summary>节点前缀文本</summary>
		protected string		 strPreString = null;
		/// <summary>节点后缀文本</summary>
		protected string		 strEndString = null;		
		/// <summary>是否进行行文本输出</summary>
		protected bool			 bolLineMode = true;
		/// <summary>树的深度</summary>
		protected int			 intLayer = 0;
		/// <summary>子节点深度</summary>
		protected int		     intNodeCount = 0;
		/// <summary>树层次数组</summary>
		protected char[]		 LayerChars = new char[100];
		/// <summary>上一同级节点是否是最后节点</summary>
		protected bool			 bolLastLastNode = false;

		/// <summary>节点前缀文本</summary>
		public string PreString
		{
			get{return strPreString;}
			set{strPreString = value;}
		}

		/// <summary>节点后缀文本</summary>
		public string EndString
		{
			get{return strEndString;}
			set{strEndString = value;}
		}

		/// <summary>是否进行行文本输出</summary>
		public bool LineMode
		{
			get{return bolLineMode;}
			set{bolLineMode = value;}
		}

		/// <summary>树的深度</summary>
		public int Layer
		{
			get{return intLayer;}
		}

		/// <summary>子节点深度</summary>
		public int NodeCount
		{
			get{return intNodeCount;}
		}
		
		/// <summary>最大树层次数</summary>
		public int MastLayerCount
		{
			get{return LayerChars.Length;}
		}
		
		/// <summary>写入子节点</summary>
		public void WriteStartChild()
		{
			// With 100 slots, the depth can reach 99 at most; the check throws as soon as intLayer
			// reaches 99.
			if(intLayer >= LayerChars.Length-1)
				throw new NotSupportedException("已超出最大层次");
			// The root column, or a column whose last node was a last sibling, gets a full-width
			// space; otherwise a vertical bar carries the line down to the later siblings.
			if(bolLastLastNode || intLayer == 0)
				LayerChars[intLayer] = '　';
			else
				LayerChars[intLayer] = '│';			
			intNodeCount = 0;
			intLayer ++;
		}

		/// <summary>结束写入子节点</summary>
		public void WriteEndChild()
		{
			// Must pair with an earlier WriteStartChild; the column left here is overwritten by
			// the next WriteStartChild at this depth.
			intLayer --;
		}
		
		/// <summary>写入一个节点</summary>
		/// <param name="txt">内容</param>
		/// <param name="LastNode">是否为最后一个节点</param>
		public void WriteNode(string txt,bool LastNode)
		{
			// In line mode every node, including the first, is preceded by a newline, so the text
			// starts with a line break.
			if(bolLineMode)
				myStr.Append(Environment.NewLine);
			if(strPreString != null)
				myStr.Append(strPreString);
			if(intLayer > 0)
				myStr.Append(LayerChars,0,intLayer);
			if(LastNode)
				myStr.Append('└');
			else
				myStr.Append('├');
			myStr.Append(txt);
			if(strEndString != null)
				myStr.Append(strEndString);
            // Remembered so that the next WriteStartChild knows whether the parent column needs a
            // bar.
            bolLastLastNode = LastNode;
			intNodeCount ++;
		}
		
		/// <summary>获取最终树文本</summary>
		public override string ToString()
		{
			return myStr.ToString();
		}
	}
}
