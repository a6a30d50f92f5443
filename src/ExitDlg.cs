/*
 * View controller whose exit button action ends the application through the shared NSApplication.
 */
using System;
using Foundation;
using AppKit;

namespace MsgViewer
{
	public partial class ExitDlg : NSViewController
	{
		public ExitDlg (IntPtr handle) : base (handle)
		{
		}

		partial void ExitButtonClick (NSObject sender)
		{
			NSApplication.SharedApplication.Terminate (this);
		}
	}
}
