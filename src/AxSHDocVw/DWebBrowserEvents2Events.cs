/*
 * Plain data holders for event arguments: each class carries one event's values in public fields,
 * and its constructor copies its parameters into them. No class has other logic or links to the
 * others. The fields are public and not readonly, so a handler can read them and also change them
 * after the object is built.
 */
namespace AxSHDocVw
{
	public class DWebBrowserEvents2_PrivacyImpactedStateChangeEvent
	{
		/// <summary>
		/// Set only from the constructor argument; no default beyond false applies unless the
		/// caller passes one.
		/// </summary>
		public bool bImpacted;
		public DWebBrowserEvents2_PrivacyImpactedStateChangeEvent(bool bImpacted)
		{
			this.bImpacted = bImpacted;
		}
	}

	public class DWebBrowserEvents2_PrintTemplateTeardownEvent
	{
		/// <summary>
		/// Typed as object, so any reference, including null, is stored as given and a consumer
		/// must cast it.
		/// </summary>
		public object pDisp;
		public DWebBrowserEvents2_PrintTemplateTeardownEvent(object pDisp)
		{
			this.pDisp = pDisp;
		}
	}

	public class DWebBrowserEvents2_PrintTemplateInstantiationEvent
	{
		public object pDisp;
		public DWebBrowserEvents2_PrintTemplateInstantiationEvent(object pDisp)
		{
			this.pDisp = pDisp;
		}
	}

	public class DWebBrowserEvents2_FileDownloadEvent
	{
		/// <summary>
		/// Starts with whatever the caller passes; because the field is writable, a handler can
		/// flip it after construction.
		/// </summary>
		public bool cancel;
		public DWebBrowserEvents2_FileDownloadEvent(bool cancel)
		{
			this.cancel = cancel;
		}
	}

	public class DWebBrowserEvents2_SetSecureLockIconEvent
	{
		/// <summary>
		/// Stored as a raw int with no range check.
		/// </summary>
		public int secureLockIcon;
		public DWebBrowserEvents2_SetSecureLockIconEvent(int secureLockIcon)
		{
			this.secureLockIcon = secureLockIcon;
		}
	}

	public class DWebBrowserEvents2_WindowSetHeightEvent
	{
		/// <summary>
		/// Stored unchecked, so zero and negative values pass through unchanged.
		/// </summary>
		public int height;
		public DWebBrowserEvents2_WindowSetHeightEvent(int height)
		{
			this.height = height;
		}
	}

	public class DWebBrowserEvents2_WindowSetWidthEvent
	{
		public int width;
		public DWebBrowserEvents2_WindowSetWidthEvent(int width)
		{
			this.width = width;
		}
	}

	public class DWebBrowserEvents2_WindowSetTopEvent
	{
		public int top;
		public DWebBrowserEvents2_WindowSetTopEvent(int top)
		{
			this.top = top;
		}
	}

	public class DWebBrowserEvents2_WindowSetLeftEvent
	{
		public int left;
		public DWebBrowserEvents2_WindowSetLeftEvent(int left)
		{
			this.left = left;
		}
	}

	public class DWebBrowserEvents2_WindowSetResizableEvent
	{
		public bool resizable;
		public DWebBrowserEvents2_WindowSetResizableEvent(bool resizable)
		{
			this.resizable = resizable;
		}
	}

	public class DWebBrowserEvents2_OnTheaterModeEvent
	{
		public bool theaterMode;
		public DWebBrowserEvents2_OnTheaterModeEvent(bool theaterMode)
		{
			this.theaterMode = theaterMode;
		}
	}

	public class DWebBrowserEvents2_OnFullScreenEvent
	{
		public bool fullScreen;
		public DWebBrowserEvents2_OnFullScreenEvent(bool fullScreen)
		{
			this.fullScreen = fullScreen;
		}
	}

	public class DWebBrowserEvents2_OnStatusBarEvent
	{
		public bool statusBar;
		public DWebBrowserEvents2_OnStatusBarEvent(bool statusBar)
		{
			this.statusBar = statusBar;
		}
	}

	public class DWebBrowserEvents2_OnMenuBarEvent
	{
		public bool menuBar;
		public DWebBrowserEvents2_OnMenuBarEvent(bool menuBar)
		{
			this.menuBar = menuBar;
		}
	}

	public class DWebBrowserEvents2_OnToolBarEvent
	{
		public bool toolBar;
		public DWebBrowserEvents2_OnToolBarEvent(bool toolBar)
		{
			this.toolBar = toolBar;
		}
	}

	public class DWebBrowserEvents2_OnVisibleEvent
	{
		public bool visible;
		public DWebBrowserEvents2_OnVisibleEvent(bool visible)
		{
			this.visible = visible;
		}
	}

	public class DWebBrowserEvents2_PropertyChangeEvent
	{
		/// <summary>
		/// A null or empty string is stored as given; the constructor does no validation.
		/// </summary>
		public string szProperty;
		public DWebBrowserEvents2_PropertyChangeEvent(string szProperty)
		{
			this.szProperty = szProperty;
		}
	}

	public class DWebBrowserEvents2_TitleChangeEvent
	{
		/// <summary>
		/// Holds the text exactly as passed, null included.
		/// </summary>
		public string text;
		public DWebBrowserEvents2_TitleChangeEvent(string text)
		{
			this.text = text;
		}
	}

	public class DWebBrowserEvents2_StatusTextChangeEvent
	{
		public string text;
		public DWebBrowserEvents2_StatusTextChangeEvent(string text)
		{
			this.text = text;
		}
	}
}
