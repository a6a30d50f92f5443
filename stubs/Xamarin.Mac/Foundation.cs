// Stand-in for Xamarin.Mac's Foundation namespace: the Mac's AppKit cannot run here, so this host
// gives MsgViewer only the members it calls (see README, stubs/Xamarin.Mac).
using System;

namespace Foundation
{
	[AttributeUsage (AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage (AttributeTargets.Property)]
	public class OutletAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Method)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute (string selector) { Selector = selector; }
		public string Selector { get; }
	}

	public class ActionAttribute : ExportAttribute
	{
		public ActionAttribute (string selector) : base (selector) { }
	}

	public class NSObject : IDisposable
	{
		// the action a storyboard joined to this control: its selector and target (null: first responder)
		internal string ActionSelector;
		internal NSObject ActionTarget;

		public NSObject () { }
		public NSObject (IntPtr handle) { }

		public virtual void AwakeFromNib () { }

		public void BeginInvokeOnMainThread (Action action)
		{
			AppKit.NSApplication.Post (action);
		}

		public void Dispose () { }
	}

	public class NSString : NSObject
	{
		readonly string value;
		public NSString (string value) { this.value = value; }
		public static explicit operator NSString (string value) => new NSString (value);
		public override string ToString () => value;
	}

	public class NSMutableString : NSString
	{
		string text = "";
		public NSMutableString () : base ("") { }
		public void SetString (NSString value) { text = value?.ToString () ?? ""; }
		public override string ToString () => text;
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string path) { Path = path; }
		public string Path { get; }
	}
}
