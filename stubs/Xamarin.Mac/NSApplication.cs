// Stand-in for Xamarin.Mac's application, windows, controllers, alerts and open panels: the Mac's
// AppKit cannot run here, so the main loop reads one gesture a line from standard input
// (click NAME, click NAME ROW, check ROW, expand ROW, close, wait) and prints the key window.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	public class NSApplication : NSObject
	{
		static readonly Queue<Action> posted = new Queue<Action> ();
		static readonly HashSet<NSProgressIndicator> animating = new HashSet<NSProgressIndicator> ();
		internal static readonly List<NSWindow> Windows = new List<NSWindow> ();
		static bool terminated;

		public static NSApplication SharedApplication { get; } = new NSApplication ();

		/// <summary>
		/// Empty here; Xamarin.Mac's Init sets up the native runtime.
		/// </summary>
		public static void Init () { }

		/// <summary>
		/// AppKit's main loop never returns; this one returns when input ends or Terminate is
		/// called, after clearing static state left by an earlier run.
		/// </summary>
		public static void Main (string[] args)
		{
			lock (posted) {
				posted.Clear ();
				animating.Clear ();
			}
			Windows.Clear ();
			terminated = false;
			string folder = AppContext.BaseDirectory;
			XElement key = XDocument.Load (Path.Combine (folder, "Info.plist")).Descendants ("key").First (k => k.Value == "NSMainStoryboardFile");
			NSStoryboard.MainStoryboard = new NSStoryboard (Path.Combine (folder, ((XElement)key.NextNode).Value + ".storyboard"));
			((NSWindowController)NSStoryboard.MainStoryboard.InstantiateInitialController ()).ShowWindow (null);
			while (!terminated) {
				if (RunPosted ())
					continue;
				string line = Console.In.ReadLine ();
				if (line == null)
					break;
				int waiting;
				lock (posted)
					waiting = posted.Count;
				while (waiting-- > 0 && RunPosted ()) { }
				Gesture (line.Trim ());
			}
			terminated = true;
		}

		/// <summary>
		/// Only sets a flag, so the caller continues and the loop stops after the current gesture;
		/// AppKit's terminate ends the process.
		/// </summary>
		public void Terminate (NSObject sender) { terminated = true; }

		internal static void Post (Action action)
		{
			lock (posted)
				posted.Enqueue (action);
		}

		internal static void Animate (NSProgressIndicator indicator, bool on)
		{
			lock (posted) {
				if (on)
					animating.Add (indicator);
				else
					animating.Remove (indicator);
			}
		}

		static bool RunPosted ()
		{
			Action action;
			lock (posted) {
				if (posted.Count == 0)
					return false;
				action = posted.Dequeue ();
			}
			action ();
			return true;
		}

		internal static string ReadAnswer (string question)
		{
			Console.Out.WriteLine ("-- " + question);
			return Console.In.ReadLine ()?.Trim () ?? "";
		}

		static NSWindow KeyWindow => Windows.LastOrDefault ();

		static void Gesture (string line)
		{
			NSWindow window = KeyWindow;
			string[] words = line.Split (' ');
			bool hasRow = int.TryParse (words.Last (), out int row) && words.Length > 1;
			string name = hasRow ? string.Join (" ", words.Skip (1).Take (words.Length - 2)) : string.Join (" ", words.Skip (1));
			if (line == "wait") {
				WaitIdle ();
				if (KeyWindow != null)
					Print (KeyWindow);
			} else if (line == "close" && window != null) {
				// Only drops the window and calls ViewWillDisappear; AppKit's close also asks the
				// window delegate's windowShouldClose and later calls ViewDidDisappear.
				NSButton close = window.StandardWindowButton (NSWindowButton.CloseButton);
				close.State = NSCellStateValue.On;
				Windows.Remove (window);
				window.ContentViewController?.ViewWillDisappear ();
				close.State = NSCellStateValue.Off;
			} else if ((words[0] == "check" || words[0] == "expand") && hasRow && window?.Find<NSOutlineView> () is NSOutlineView outline && outline.ItemAtRow (row) != null) {
				if (words[0] == "expand")
					outline.ExpandItem (outline.ItemAtRow (row), false);
				else if (outline.CellView (row) is NSButton box)
					box.PerformClick (box);
			} else if (words[0] == "click" && hasRow && window?.Find (name) is NSTableView table) {
				table.ClickedRow = row;
				SendAction (table);
			} else if (words[0] == "click" && window?.Find (name) is NSObject control) {
				if (control is NSButton button)
					button.PerformClick (button);
				else
					SendAction (control);
			} else {
				Console.Out.WriteLine ("-- not understood: " + line);
			}
		}

		// idle: no action posted for half a second, no progress indicator animating, no work waiting for a thread
		static void WaitIdle ()
		{
			var quiet = Stopwatch.StartNew ();
			while (!terminated) {
				if (RunPosted ()) {
					quiet.Restart ();
					continue;
				}
				lock (posted) {
					if (quiet.ElapsedMilliseconds >= 500 && animating.Count == 0 && ThreadPool.PendingWorkItemCount == 0)
						return;
				}
				Thread.Sleep (10);
			}
		}

		// sends a control's action to its target, or else to the key window's content view controller, then its window controller
		internal static void SendAction (NSObject sender)
		{
			// Unlike AppKit's responder chain, views, the window, the application and its delegate
			// are never tried; methods are matched by their Export selector.
			if (sender.ActionSelector == null)
				return;
			NSWindow window = KeyWindow;
			foreach (NSObject target in new NSObject[] { sender.ActionTarget, window?.ContentViewController, window?.WindowController }) {
				MethodInfo method = target?.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault (m => m.GetCustomAttribute<ExportAttribute> ()?.Selector == sender.ActionSelector);
				if (method != null) {
					method.Invoke (target, new object[] { sender });
					return;
				}
			}
		}

		internal static string CellText (NSView view)
		{
			if (view is NSButton button)
				return button.Title;
			return (view as NSTextField)?.StringValue ?? "";
		}

		static void Print (NSWindow window)
		{
			NSViewController controller = window.ContentViewController;
			var named = new HashSet<NSObject> ();
			Console.Out.WriteLine ("== " + controller.GetType ().Name + " ==");
			foreach (PropertyInfo outlet in controller.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where (p => p.GetCustomAttribute<OutletAttribute> () != null).OrderBy (p => p.MetadataToken)) {
				object value = outlet.GetValue (controller);
				named.Add (value as NSObject);
				if (!(value is NSView view) || !view.Shown)
					continue;
				string text = null;
				if (view is NSOutlineView outline)
					text = ":\n" + string.Join ("\n", outline.RowLines ());
				else if (view is NSTableView table)
					text = ": " + string.Join (" | ", table.Columns.Select (c => c.Title)) + string.Concat (table.RowLines ().Select (l => "\n" + l));
				else if (view is NSButton button)
					text = ": " + button.Title + (button.Enabled ? "" : " (disabled)");
				else if (view is NSProgressIndicator && animating.Contains (view))
					text = ": animating";
				else if (view is NSTextField field && field.StringValue.Trim ().Length > 0)
					text = ": " + field.StringValue;
				else if (view is NSTextView textView && textView.TextStorage.MutableString.ToString ().Trim ().Length > 0)
					text = ": " + textView.TextStorage.MutableString;
				if (text != null)
					Console.Out.WriteLine (outlet.Name + text);
			}
			foreach (NSToolbarItem item in window.ToolbarItems)
				Console.Out.WriteLine ("[" + item.Label + "]");
			foreach (NSButton button in controller.Loaded.OfType<NSButton> ().Where (b => b.Shown && !named.Contains (b)))
				Console.Out.WriteLine ("[" + button.Title + "]");
		}
	}

	public class NSWindow : NSObject
	{
		readonly NSButton closeButton = new NSButton ();
		bool viewLoaded;
		internal readonly List<NSToolbarItem> ToolbarItems = new List<NSToolbarItem> ();
		internal NSWindowController WindowController;

		NSViewController contentViewController;

		public NSViewController ContentViewController {
			get => contentViewController;
			internal set {
				contentViewController = value;
				value.View.Window = this;
			}
		}

		public static NSWindow GetWindowWithContentViewController (NSViewController controller) => new NSWindow { ContentViewController = controller };

		public NSButton StandardWindowButton (NSWindowButton button) => closeButton;

		/// <summary>
		/// ViewDidLoad runs at the first show here; AppKit runs it when the view loads, which can
		/// come before the window is shown.
		/// </summary>
		public void MakeKeyAndOrderFront (NSObject sender)
		{
			bool shown = NSApplication.Windows.Remove (this);
			NSApplication.Windows.Add (this);
			if (!viewLoaded) {
				viewLoaded = true;
				ContentViewController?.ViewDidLoad ();
			}
			if (!shown)
				ContentViewController?.ViewWillAppear ();
		}

		// the control NAME: an outlet of the content view controller, or a button's or toolbar item's title
		internal NSObject Find (string name)
		{
			NSViewController controller = ContentViewController;
			PropertyInfo outlet = controller?.GetType ().GetProperty (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (outlet?.GetCustomAttribute<OutletAttribute> () != null)
				return outlet.GetValue (controller) as NSObject;
			return (NSObject)controller?.Loaded.OfType<NSButton> ().FirstOrDefault (b => b.Title == name)
				?? ToolbarItems.FirstOrDefault (t => t.Label == name);
		}

		internal T Find<T> () => ContentViewController == null ? default : ContentViewController.Loaded.OfType<T> ().FirstOrDefault ();
	}

	public class NSWindowController : NSObject
	{
		public NSWindowController (IntPtr handle) { }

		NSWindow window;

		public NSWindowController (NSWindow window) { Window = window; }

		public NSWindow Window {
			get => window;
			internal set {
				window = value;
				value.WindowController = this;
			}
		}

		public void ShowWindow (NSObject sender) { Window.MakeKeyAndOrderFront (sender); }
	}

	public class NSViewController : NSObject
	{
		NSObject representedObject;
		internal readonly List<NSObject> Loaded = new List<NSObject> ();

		public NSViewController () { }
		public NSViewController (IntPtr handle) { }

		public NSView View { get; internal set; }
		public virtual NSObject RepresentedObject { get => representedObject; set => representedObject = value; }

		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear () { }
		public virtual void ViewWillDisappear () { }
	}

	public class NSAlert : NSObject
	{
		readonly List<string> buttons = new List<string> ();
		public NSAlertStyle AlertStyle { get; set; }
		public NSImage Icon { get; set; }
		public string MessageText { get; set; }
		public string InformativeText { get; set; }

		/// <summary>
		/// Returns a fresh button not tied to the alert, so changes to it have no effect; AppKit
		/// returns the alert's own button.
		/// </summary>
		public NSButton AddButton (string title)
		{
			buttons.Add (title);
			return new NSButton { Title = title };
		}

		// prints the alert and reads the title of the button to press (empty: the first)
		public nint RunModal ()
		{
			List<string> titles = buttons.Count > 0 ? buttons : new List<string> { "OK" };
			string answer = NSApplication.ReadAnswer (MessageText + ": " + InformativeText + " [" + string.Join ("/", titles) + "]");
			return 1000 + Math.Max (0, titles.IndexOf (answer));
		}
	}

	public class NSOpenPanel : NSObject
	{
		public static NSOpenPanel OpenPanel => new NSOpenPanel ();
		public bool CanChooseFiles { get; set; }
		public bool CanChooseDirectories { get; set; }
		public bool AllowsMultipleSelection { get; set; }
		public string[] AllowedFileTypes { get; set; }
		public NSUrl[] Urls { get; private set; } = new NSUrl[0];

		// prints what it asks for and reads the chosen paths, separated by ';' (an empty line: Cancel)
		public nint RunModal ()
		{
			// AllowedFileTypes is only printed and CanChooseFiles is not read: any typed path is
			// taken, existing or not, while AppKit's panel allows only matching items.
			string kind = CanChooseDirectories ? "folder" : "file";
			string answer = NSApplication.ReadAnswer ("Open " + kind + (AllowsMultipleSelection ? "(s)" : "") + " [" + string.Join (", ", AllowedFileTypes ?? new string[0]) + "]");
			Urls = answer.Split (';').Where (p => p.Trim ().Length > 0)
				.Select (p => new NSUrl (Path.TrimEndingDirectorySeparator (Path.GetFullPath (p.Trim ())))).ToArray ();
			return Urls.Length > 0 ? 1 : 0;
		}
	}
}
