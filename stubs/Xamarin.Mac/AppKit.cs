// Stand-in for Xamarin.Mac's AppKit views and controls: the Mac's AppKit cannot run here, so these
// hold the state MsgViewer sets and reads, and the host (NSApplication.cs) prints them.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
	public enum NSCellStateValue { Off = 0, On = 1 }
	public enum NSWindowButton { CloseButton }
	public enum NSAlertStyle { Warning, Informational, Critical }
	public enum NSImageName { Computer }
	public enum NSButtonType { MomentaryPushIn, Switch }

	public class NSImage : NSObject
	{
		/// <summary>
		/// Any name gives a new, empty image here; AppKit returns the system image of that name.
		/// </summary>
		public static NSImage ImageNamed (NSImageName name) => new NSImage ();
	}

	public class NSView : NSObject
	{
		NSWindow window;
		public NSView () { }
		/// <summary>
		/// The handle is ignored here; in Xamarin.Mac it binds the managed view to an existing
		/// native one.
		/// </summary>
		public NSView (IntPtr handle) { }
		public bool Hidden { get; set; }
		public NSView Superview { get; internal set; }
		public NSWindow Window { get => window ?? Superview?.Window; internal set => window = value; }
		internal bool Shown => !Hidden && (Superview == null || Superview.Shown);
	}

	public class NSTextField : NSView
	{
		string text = "";
		public string StringValue { get => text; set => text = value ?? ""; }
		public string ToolTip { get; set; }
	}

	public class NSButton : NSView
	{
		internal bool IsCheckbox;
		public string Title { get; set; } = "";
		public bool Enabled { get; set; } = true;
		public NSCellStateValue State { get; set; }
		public event EventHandler Activated;

		public void SetButtonType (NSButtonType type) { IsCheckbox = type == NSButtonType.Switch; }

		public void PerformClick (NSObject sender)
		{
			if (!Enabled)
				return;
			if (IsCheckbox)
				State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			Activated?.Invoke (this, EventArgs.Empty);
			NSApplication.SendAction (this);
		}
	}

	public class NSToolbarItem : NSObject
	{
		public string Label { get; set; }
	}

	public class NSProgressIndicator : NSView
	{
		/// <summary>
		/// Only records the indicator for printing and idle checks here; AppKit also spins it on
		/// screen.
		/// </summary>
		public void StartAnimation (NSObject sender) { NSApplication.Animate (this, true); }
		public void StopAnimation (NSObject sender) { NSApplication.Animate (this, false); }
	}

	public class NSTextStorage : NSObject
	{
		public NSMutableString MutableString { get; } = new NSMutableString ();
	}

	public class NSTextView : NSView
	{
		public NSTextStorage TextStorage { get; } = new NSTextStorage ();
	}

	public class NSScrollView : NSView { }
	public class NSBox : NSView { }
	public class NSSplitView : NSView { }
	public class NSTabView : NSView { }

	public class NSTabViewItem : NSObject
	{
		internal NSView Superview;
	}

	public class NSTableColumn : NSObject
	{
		public string Identifier { get; set; }
		public string Title { get; set; } = "";
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount (NSTableView tableView) => 0;
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
	}

	public class NSOutlineViewDataSource : NSObject
	{
		public virtual nint GetChildrenCount (NSOutlineView outlineView, NSObject item) => 0;
		public virtual NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item) => null;
		public virtual bool ItemExpandable (NSOutlineView outlineView, NSObject item) => false;
	}

	public class NSOutlineViewDelegate : NSObject
	{
		public virtual NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item) => null;
	}

	public class NSTableView : NSView
	{
		NSTableViewDataSource dataSource;
		internal readonly List<NSTableColumn> Columns = new List<NSTableColumn> ();
		internal int RowCount;

		public NSTableViewDataSource DataSource { get => dataSource; set { dataSource = value; ReloadData (); } }
		public NSTableViewDelegate Delegate { get; set; }
		public nint ClickedRow { get; internal set; } = -1;

		public NSTableColumn[] TableColumns () => Columns.ToArray ();
		public virtual void ReloadData () { RowCount = dataSource == null ? 0 : (int)dataSource.GetRowCount (this); }
		/// <summary>
		/// Does nothing here; AppKit scrolls the table so the row is visible.
		/// </summary>
		public void ScrollRowToVisible (nint row) { }

		internal virtual IEnumerable<string> RowLines ()
		{
			for (int row = 0; row < RowCount; row++) {
				var cells = new List<string> ();
				foreach (NSTableColumn column in Columns)
					cells.Add (NSApplication.CellText (Delegate?.GetViewForItem (this, column, row)));
				yield return row + " " + string.Join (" | ", cells);
			}
		}
	}

	public class NSOutlineView : NSTableView
	{
		NSOutlineViewDataSource dataSource;
		readonly HashSet<NSObject> expanded = new HashSet<NSObject> ();
		internal readonly List<(NSObject Item, int Level)> Rows = new List<(NSObject, int)> ();

		public new NSOutlineViewDataSource DataSource { get => dataSource; set { dataSource = value; ReloadData (); } }
		public new NSOutlineViewDelegate Delegate { get; set; }

		public override void ReloadData ()
		{
			Rows.Clear ();
			if (dataSource != null)
				AddRows (null, 0);
		}

		void AddRows (NSObject parent, int level)
		{
			nint count = dataSource.GetChildrenCount (this, parent);
			for (nint i = 0; i < count; i++) {
				NSObject item = dataSource.GetChild (this, i, parent);
				Rows.Add ((item, level));
				if (expanded.Contains (item) && dataSource.ItemExpandable (this, item))
					AddRows (item, level + 1);
			}
		}

		/// <summary>
		/// expandChildren is ignored here, so only this item opens; AppKit, given true, also
		/// expands all its descendants.
		/// </summary>
		public void ExpandItem (NSObject item, bool expandChildren)
		{
			if (item == null || dataSource == null || !dataSource.ItemExpandable (this, item))
				return;
			expanded.Add (item);
			ReloadData ();
		}

		public NSObject ItemAtRow (nint row) => row >= 0 && row < Rows.Count ? Rows[(int)row].Item : null;

		internal NSView CellView (int row) => Delegate?.GetView (this, Columns.Count > 0 ? Columns[0] : null, Rows[row].Item);

		internal override IEnumerable<string> RowLines ()
		{
			for (int row = 0; row < Rows.Count; row++) {
				NSView view = CellView (row);
				string box = view is NSButton button && button.IsCheckbox ? (button.State == NSCellStateValue.On ? "[x] " : "[ ] ") : "";
				yield return row + " " + new string (' ', 2 * Rows[row].Level) + box + NSApplication.CellText (view);
			}
		}
	}
}
