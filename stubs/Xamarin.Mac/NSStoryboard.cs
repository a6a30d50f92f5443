// Stand-in for Xamarin.Mac's NSStoryboard: the Mac's AppKit cannot run here, so this reads the
// storyboard's XML itself: it makes a view for each element, takes titles, hidden="YES", column
// identifiers and header titles, sets the outlets, joins the actions, then sends AwakeFromNib.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	public class NSStoryboard : NSObject
	{
		readonly XDocument document;

		internal NSStoryboard (string path) { document = XDocument.Load (path); }

		public static NSStoryboard MainStoryboard { get; internal set; }

		/// <summary>
		/// A missing identifier makes First throw InvalidOperationException in this stub. AppKit
		/// raises its own exception instead, so a test expecting that case gets a different
		/// exception type.
		/// </summary>
		public NSObject InstantiateControllerWithIdentifier (string identifier) =>
			Instantiate (document.Descendants ().First (e => (string)e.Attribute ("storyboardIdentifier") == identifier));

		internal NSObject InstantiateInitialController () =>
			Instantiate (ById ((string)document.Root.Attribute ("initialViewController")));

		XElement ById (string id) => document.Descendants ().First (e => (string)e.Attribute ("id") == id);

		NSObject Instantiate (XElement scene)
		{
			var made = new Dictionary<XElement, NSObject> ();
			NSObject controller = Make (scene, null, made);
			var byId = made.Where (m => m.Key.Attribute ("id") != null).ToDictionary (m => (string)m.Key.Attribute ("id"), m => m.Value);
			foreach (var pair in made) {
				foreach (XElement connection in pair.Key.Elements ("connections").Elements ()) {
					byId.TryGetValue ((string)connection.Attribute ("destination") ?? (string)connection.Attribute ("target") ?? "", out NSObject other);
					if (connection.Name == "outlet")
						pair.Value.GetType ().GetProperty ((string)connection.Attribute ("property"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue (pair.Value, other);
					else if (connection.Name == "action") {
						pair.Value.ActionSelector = (string)connection.Attribute ("selector");
						pair.Value.ActionTarget = other;
					} else if (connection.Name == "segue" && (string)connection.Attribute ("relationship") == "window.shadowedContentViewController") {
						((NSWindowController)controller).Window.ContentViewController = (NSViewController)Instantiate (ById ((string)connection.Attribute ("destination")));
					}
				}
			}
			if (controller is NSViewController viewController)
				viewController.Loaded.AddRange (made.Values);
			foreach (NSObject obj in made.Values)
				obj.AwakeFromNib ();
			return controller;
		}

		NSObject Make (XElement element, NSObject holder, Dictionary<XElement, NSObject> made)
		{
			string title = (string)element.Attribute ("title") ?? (string)element.Elements ().FirstOrDefault (c => (string)c.Attribute ("key") == "cell")?.Attribute ("title");
			NSObject obj = null;
			switch (element.Name.LocalName) {
			case "windowController":
			case "viewController":
				obj = (NSObject)Activator.CreateInstance (ClassNamed ((string)element.Attribute ("customClass"), element.Name.LocalName), new object[] { IntPtr.Zero });
				break;
			case "window":
				obj = ((NSWindowController)holder).Window = new NSWindow ();
				break;
			case "toolbarItem":
				if (element.Attribute ("reference") == null) {
					var item = new NSToolbarItem { Label = (string)element.Attribute ("label") };
					((NSWindow)holder).ToolbarItems.Add (item);
					obj = item;
				}
				break;
			case "view": obj = new NSView (); break;
			case "textField": obj = new NSTextField { StringValue = title }; break;
			case "button":
				var button = new NSButton { Title = title ?? "" };
				button.SetButtonType ((string)element.Element ("buttonCell")?.Attribute ("type") == "check" ? NSButtonType.Switch : NSButtonType.MomentaryPushIn);
				obj = button;
				break;
			case "scrollView": obj = new NSScrollView (); break;
			case "textView": obj = new NSTextView (); break;
			case "tableView": obj = new NSTableView (); break;
			case "outlineView": obj = new NSOutlineView (); break;
			case "tableColumn":
				var column = new NSTableColumn { Identifier = (string)element.Attribute ("identifier"), Title = (string)element.Element ("tableHeaderCell")?.Attribute ("title") ?? "" };
				((NSTableView)holder).Columns.Add (column);
				obj = column;
				break;
			case "progressIndicator": obj = new NSProgressIndicator (); break;
			case "box": obj = new NSBox (); break;
			case "splitView": obj = new NSSplitView (); break;
			case "tabView": obj = new NSTabView (); break;
			case "tabViewItem": obj = new NSTabViewItem (); break;
			}
			if (obj is NSView view) {
				view.Hidden = (string)element.Attribute ("hidden") == "YES";
				view.Superview = holder as NSView ?? (holder as NSTabViewItem)?.Superview;
				if (holder is NSViewController owner && (string)element.Attribute ("key") == "view")
					owner.View = view;
			}
			if (obj is NSTabViewItem tab)
				tab.Superview = holder as NSView;
			if (obj != null)
				made[element] = obj;
			foreach (XElement child in element.Elements ()) {
				// a relationship segue's controller is made by its own scene
				if (child.Name != "connections")
					Make (child, obj ?? holder, made);
			}
			return obj;
		}

		static Type ClassNamed (string name, string kind)
		{
			if (name == null)
				return kind == "windowController" ? typeof (NSWindowController) : typeof (NSViewController);
			return AppDomain.CurrentDomain.GetAssemblies ().Where (a => a.GetReferencedAssemblies ().Any (r => r.Name == "Xamarin.Mac")).SelectMany (a => a.GetTypes ())
				.First (t => t.GetCustomAttribute<RegisterAttribute> (false)?.Name == name || t.Name == name);
		}
	}
}
