/*
 * Base and factory for barcode renderers: DrawBarCode stores the graphics, bounds and text, then
 * Draw walks the text, passing each character's RetrievePattern result to DrawPattern, which moves
 * LeftCount right bar by bar. PreferredWidth reruns Draw in measure-only mode.
 */
using System.Drawing;

namespace PeltaRio
{
	/// <summary>
	/// 由所有条码继承的基类及工厂。
	/// </summary>
	abstract public class BarCodeBase
	{
		static public int NarrowBarWidth = 1;
		static public int WideBarWidth = 3;

		/// <summary>
		/// Returns null for any style not listed; the three Code128 cases differ only in Subset 0,
		/// 1 or 2.
		/// </summary>
		static public BarCodeBase Create(BarCodeStyleConst Style){
			BarCodeBase bcgDraw = null;

			switch(Style){
				case BarCodeStyleConst.Code39:
					bcgDraw = new BarCode39();
					break;
				case BarCodeStyleConst.Code93:
					bcgDraw = new BarCode93();
					break;
				case BarCodeStyleConst.CodeCI2of5:
					bcgDraw = new BarCodeCI2of5();
					break;
				case BarCodeStyleConst.CodeRational:
					bcgDraw = new BarCodeRational();
					break;
				case BarCodeStyleConst.Code128A:
					bcgDraw = new BarCode128();
					((BarCode128)bcgDraw).Subset = 0;
					break;
				case BarCodeStyleConst.Code128B:
					bcgDraw = new BarCode128();
					((BarCode128)bcgDraw).Subset = 1;
					break;
				case BarCodeStyleConst.Code128C:
					bcgDraw = new BarCode128();
					((BarCode128)bcgDraw).Subset = 2;
					break;
			}

			return bcgDraw;
		}

		public Graphics Graph = null;//图形设备
		public Rectangle Bounds = Rectangle.Empty;
		public string Text = null;
		/// <summary>
		/// Holds the x of the next bar; after Draw it is the right edge.
		/// </summary>
		protected int LeftCount = 0;//图形处理总宽度
		protected bool CalcuteSize = false;
		public int PreferredWidth{//实际图形宽度
			get{
				// Draw still advances LeftCount without painting; with default widths, patterns
				// "nwn" and "nn" give 1+3+1+1+1 = 7. Text must be set first.
				CalcuteSize = true;
				Draw();
				CalcuteSize = false;
				return LeftCount - Bounds.Left;
			}
		}

		protected BarCodeBase(){
		}

		public virtual bool CheckText(){
			return (Text!=null)&&(Text.Length>0);
		}

		public virtual bool Draw(){
			LeftCount = Bounds.Left;
			for(int i=0; i<Text.Length; i++)
				DrawPattern(RetrievePattern(Text[i]));
			return true;
		}

		public bool DrawBarCode(Graphics g, Rectangle rect, string vText){
			Graph = g;
			Bounds = rect;
			Text = vText;
			return Draw();
		}

		protected virtual void DrawPattern(string vText){
			int width = 0;
			// The base RetrievePattern returns null, so nothing is drawn here.
			if(vText==null) return;
			for(int i=0; i<vText.Length; i++){
				// 'n' is narrow and any other character wide; even positions are black bars, odd
				// ones white spaces.
				width = (vText[i]=='n')?NarrowBarWidth:WideBarWidth;
				if(!CalcuteSize)
					Graph.FillRectangle((i%2==0)?Brushes.Black:Brushes.White, LeftCount, Bounds.Top, width, Bounds.Height);
				LeftCount += width;
			}
		}

		protected virtual string RetrievePattern(char c){
			return null;
		}
	}
}
