/*
 * Serves a Node tree to the outline view: the top level holds just the root node, and each node's
 * children are its leaf list.
 */
using System;
using Foundation;
using AppKit;

namespace MsgViewer
{
	public class TreeDataSource : NSOutlineViewDataSource
	{
		Node rootNode;

		public TreeDataSource (Node root)
		{
			rootNode = root;
		}

		public override nint GetChildrenCount (NSOutlineView outlineView, NSObject item)
		{
			// A null item is the outline's top level.
			if(item == null){
				return 1;
			}
			return ((Node)item).leaf.Count;
		}

		public override NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item)
		{
			if(item == null){
				return rootNode;
			}
			return ((Node)item).leaf[(int)childIndex];
		}

		public override bool ItemExpandable (NSOutlineView outlineView, NSObject item)
		{
			return ((Node)item).HasChildren;
		}
	}
}
