/*
 * Report flow layout that reads and writes its spacing and alignment properties and, after laying
 * out, resizes its parent to fit the content. On each layout the width and height modes are copied
 * from a DesignReportPanel parent. None leaves the parent alone, AutoSize sets the parent's client
 * size to the content's right and bottom edges, and AutoExtern only enlarges it.
 */
using System.Drawing;
using System.Drawing.Printing;
using TalneRia;
using ZenviVio;
using TalvaRia;
using ContentAlignment = TalneRia.ContentAlignment;

namespace PellaZo.Report
{
		/// <summary>
		/// 报表流动布局对象
		/// </summary>
		public class DesignReportFlowLayout : DesignFlowLayout
		{
		#region Fields
		/// <summary>
		/// 宽度模式
		/// </summary>
		protected ContainerSizeMode intWidthMode = ContainerSizeMode.None;
		/// <summary>
		/// 高度模式
		/// </summary>
		protected ContainerSizeMode intHeightMode = ContainerSizeMode.None;
		#endregion

		#region Methods
		/// <summary>
		/// 构造函数
		/// </summary>
		internal DesignReportFlowLayout()
		{}
		#endregion

		#region Methods - Height
		/// <summary>
		/// 得到宽度模式
		/// </summary>
		public ContainerSizeMode WidthMode
		{
			get
			{
				return intWidthMode;
			}
			set
			{
				intWidthMode = value;
			}
		}
		/// <summary>
		/// 得到高度模式
		/// </summary>
		public ContainerSizeMode HeightMode
		{
			get
			{
				return intHeightMode;
			}
			set
			{
				intHeightMode = value;
			}
		}
		#endregion

		#region Methods - Override
		/// <summary>
		/// 得到自己的XML标记
		/// </summary>
		public override string TagName
		{
			get
			{
				return "reportflowlayout";
			}
		}
		/// <summary>
		/// ****读取设计对象的属性从属性包
		/// </summary>
		/// <param name="Loader"></param>
		/// <returns></returns>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			// Every property is read unconditionally with a default, so missing keys reset them.
			// WidthMode and HeightMode are not part of the package.
			ReadBounds(Loader);
			strID = Loader.GetString("id");
			intSpacing = Loader.GetInteger("objectspacing", 0);
			intLineSpacing = Loader.GetInteger("linespacing", 0);
			intAlign =(ContentAlignment) Loader.GetEnum("align",ContentAlignment.Left);
			intLineAlign=(ContentAlignment)Loader.GetEnum("linealign",ContentAlignment.Left);
			intLineInnerAlign=(ContentAlignment)Loader.GetEnum("lineinneralign",ContentAlignment.Left);
			bolEnable = Loader.GetBoolean("enable", true);
			if (Loader.FromUI)
				Layout();
			return true;
		}
		/// <summary>
		/// ****将对象的属性写入到属性包中
		/// </summary>
		/// <param name="Saver"></param>
		/// <returns></returns>
		public override bool SaveProperties(IPropertyPackage Saver)
		{
			WriteBounds(Saver);
			Saver.SetString("id", strID);
			Saver.SetInteger("objectspacing", intSpacing, 0);
			Saver.SetInteger("linespacing", intLineSpacing, 0);
			Saver.SetEnum("align", intAlign, ContentAlignment.Left);
			Saver.SetEnum("linealign", intLineAlign, ContentAlignment.Left);
			Saver.SetEnum("lineinneralign", intLineInnerAlign, ContentAlignment.Left);
			Saver.SetBoolean("enable", bolEnable, true);
			return true;
		}
		/// <summary>
		/// ****自定义重复绘制对象的轮廓
		/// </summary>
		/// <param name="e"></param>
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			// The icon comes from the owner's GetImageIndex, which gives 5 for this type. The cast
			// requires the owner to be a DesignReportDocument.
			myIcon = myOwnerDocument.ImageList[((DesignReportDocument)myOwnerDocument).GetImageIndex(this)];
			base.CustomDraw(e);
		}

		/// <summary>
		/// 替代方法Layout
		/// </summary>
		public override void Layout()
		{
			// Under a panel parent the panel's modes replace any set here; under other parents the
			// stored modes are used.
			DesignReportPanel vparent = myParent as DesignReportPanel;
			if (vparent!=null)
			{
				intWidthMode=vparent.WidthMode;
				intHeightMode=vparent.HeightMode;
			}
			base.Layout();
			// Content bounds are read after base.Layout so they reflect the new positions. For
			// content ending at x 420 under AutoExtern, a client width of 300 becomes 420 and a
			// width of 500 stays 500; AutoSize sets 420 in both cases.
			Rectangle r = myParent.GetContentBounds(false);
			switch(intWidthMode)
			{
				case ContainerSizeMode.None:
					break;
				case ContainerSizeMode.AutoSize:
					myParent.ClientWidth=r.Right;
					break;
				case ContainerSizeMode.AutoExtern:
					if (myParent.ClientWidth<r.Right)
						myParent.ClientWidth=r.Right;
					break;
			}
			switch(intHeightMode)
			{
				case ContainerSizeMode.None:
					break;
				case ContainerSizeMode.AutoSize:
					myParent.ClientHeight=r.Bottom;
					break;
				case ContainerSizeMode.AutoExtern:
					if (myParent.ClientHeight<r.Bottom)
						myParent.ClientHeight=r.Bottom;
					break;
			}
		}

		#endregion


	}
}
