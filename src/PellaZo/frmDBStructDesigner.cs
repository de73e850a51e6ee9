using System;
using System.Drawing;
using DBStruct;

namespace PellaZo
{
	/// <summary>
	/// The database structure designer window: the designer base with a structure document,
	/// its images, the code templates and the command that reads a live database.
	/// </summary>
	public class frmDBStructDesigner : frmDesignerBase
	{
		/// <summary>
		/// Names the resource pack (appname) and the script file DBStructDesigner.vbs.
		/// </summary>
		protected override string ResAppName
		{
			get{ return "DBStructDesigner"; }
		}

		protected override void InitDesignDocument()
		{
			myDesignDocument = new DesignDBDocument();
		}

		/// <summary>
		/// Images of the create tools, in the order of the toolbar's imageindex values.
		/// </summary>
		protected override void GetToolImageListLoadInfo(ImageListLoadInfo info)
		{
			info.RootPath = "PellaZo.image.";
			info.FileNames = new string[]{"point.bmp","move.bmp","tablegroup.bmp","table.bmp","field.bmp","fieldlink.bmp"};
			info.UseResource = true;
		}

		/// <summary>
		/// Element icons in the order of DesignDBDocument.GetImageIndex.
		/// </summary>
		protected override void GetAppImageListLoadInfo(ImageListLoadInfo info)
		{
			info.RootPath = "PellaZo.image.";
			info.FileNames = new string[]{"document.bmp","tablegroup.bmp","table.bmp","field.bmp","keyfield.bmp","fieldlink.bmp"};
			info.UseResource = true;
		}

		public override void InitForm()
		{
			imgToolbar.TransparentColor = Color.White;
			imgApp.TransparentColor = Color.White;
			base.InitForm();
			myToolbar.RefreshSize();
			myControl.FillTemplateList(cboTemplate,"*.xsl");
		}

		protected override void RegisteActions()
		{
			base.RegisteActions();
			myActions.Add(new DesignerAction("openconnection",new ActionHandler(OpenConnection)));
			myActions.Add(new LabelEditDescAction("labeleditdesc"));
		}

		/// <summary>
		/// Replaces the structure with the tables of a database picked in the connection dialog;
		/// the read structure has no file yet, so Save asks where to save it.
		/// </summary>
		private void OpenConnection()
		{
			if(DesignDBDocument.OpenConnection((DesignDBDocument)myDesignDocument))
			{
				myDesignDocument.FileName=null;
				RefreshView();
			}
		}

		/// <summary>
		/// While pushed, a label edit changes descriptions instead of names.
		/// </summary>
		private class LabelEditDescAction : DesignerAction
		{
			public LabelEditDescAction(string vName)
			{
				strName = vName;
			}
			public override bool Pushed
			{
				get{ return ((DesignDBDocument)myDocument).LabelEditMode==LabelEditMode.ObjectDesc; }
			}
			public override void Execute()
			{
				((DesignDBDocument)myDocument).LabelEditMode = BoolValue ? LabelEditMode.ObjectDesc : LabelEditMode.ObjectName;
			}
		}
	}
}
