/*
 * A report check box. It defaults to single-line, a white background and float style, and it
 * paints its background and border through myBorder. It loads and saves the text, auto-size,
 * checked state, box side, box size and a check-box-style flag. The flag is set only in
 * LoadProperties or its initializer, and CheckBoxStyle exposes it read-only.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenviVio;
using ZenviVio.ControlBase;
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
namespace PellaZo.Report
{
	/// <summary>
	/// checkbox
	/// </summary>
	public class DesignReportCheckBox:DesignCheckBoxBase
	{
		internal DesignReportCheckBox()
		{
			bolMultiline=false;
			// myBorder is not created here, so it must already exist when this runs, or this line
			// throws.
			myBorder.BackColor=Color.White;
			this.bolFloatStyle=true;
		}


		#region	property


		/// <summary>
		/// Check box style
		/// </summary>
		protected bool bolCheckBoxStyle=true;

		#endregion

		#region	Method

		public override bool InitDesignProperty()
		{
			strID="checkbox"+myParent.GetElementsCount(this.GetType());
			// The caption uses the same count suffix as the id, so the id and caption of a new
			// check box end in the same number.
			strText="新增复选框"+myParent.GetElementsCount(this.GetType());
			return true;
		}


		protected override void DrawBackGround(ZenviVio.DesignPaintEventArgs e)
		{
			myBorder.Fill(e);
		}

		
		protected override void DrawBorder(ZenviVio.DesignPaintEventArgs e)
		{
			myBorder.Draw(e);
		}

		public override bool LoadProperties(TalvaRia.IPropertyPackage Loader)
		{
			ReportUtil.LoadCommonProperties(Loader,this);
			strText=Loader.GetLongString("text");
			bolAutoSize=Loader.GetBoolean("autosize",false);
			bolChecked=Loader.GetBoolean("checked",true);
			bolLeftBox=Loader.GetBoolean("leftbox",true);
			// The default box size is the system menu check-mark width, the same default
			// SaveProperties passes, so both sides treat that width as unset.
			intBoxSize=Loader.GetInteger("boxsize",SystemInformation.MenuCheckSize.Width);
			bolCheckBoxStyle=Loader.GetBoolean("checkboxstyle",true);
			// Records the height reached after the common properties load as the design height.
			intDesignHeight=this.Height;
			return true;
		}


		
		public override bool SaveProperties(TalvaRia.IPropertyPackage Saver)
		{
			ReportUtil.SaveCommonProperties(Saver,this);
			Saver.SetLongString("text",strText);
			Saver.SetBoolean("autosize",bolAutoSize,false);
			Saver.SetInteger("boxsize",intBoxSize,SystemInformation.MenuCheckSize.Width);
			Saver.SetBoolean("checked",bolChecked,true);
			Saver.SetBoolean("leftbox",bolLeftBox,true);
			Saver.SetBoolean("checkboxstyle",bolCheckBoxStyle,true);
			return true;
		}

		#endregion

		#region	property

		/// <summary>
		/// Get report label type
		/// </summary>
		public override string TagName
		{
			get{return "reportcheckbox";}
		}	
		/// <summary>
		/// Read-only here; the value comes from the field that LoadProperties fills, which defaults
		/// to true.
		/// </summary>
		public override bool CheckBoxStyle
		{
			get{return bolCheckBoxStyle;}
		}
		#endregion

	}
}
