/*
 * Builds each outline row: a label, or when checkBox is 1 a checkbox checked only if State is 2.
 */
using System;
using Foundation;
using AppKit;

namespace MsgViewer
{
	public class TreeDelegate : NSOutlineViewDelegate
	{
		public TreeDelegate (TreeDataSource dataSource)
		{
		}

		public override NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
		{
			Node node = (Node)item;
			if(node.checkBox != 1){
				return new NSTextField { StringValue = node.Name };
			}
			NSButton button = new NSButton { Title = node.Name };
			button.SetButtonType (NSButtonType.Switch);
			button.State = node.State == 2 ? NSCellStateValue.On : NSCellStateValue.Off;
			button.Activated += (sender, e) => {
				// Checked stores 2 and unchecked 1, so a clicked node never returns to its
				// starting 0.
				node.State = button.State == NSCellStateValue.On ? 2 : 1;
			};
			return button;
		}
	}
}
