/*
 * A tree item for the outline view: children sit in leaf, exposed by NodeList and HasChildren.
 */
using System;
using System.Collections.Generic;
using Foundation;

namespace MsgViewer
{
	public class Node : NSObject
	{
		public string Name;
		public string FullName;
		public string root;
		/// <summary>
		/// State starts at 0; TreeDelegate treats 2 as checked and any other value as unchecked.
		/// </summary>
		public int State;
		public int itemFlag;
		public int checkBox;
		public Node Parent;
		public List<Node> leaf = new List<Node>();

		public Node (string name, string fullName, string x, int itemFlag, int checkBox)
		{
			Name = name;
			FullName = fullName;
			this.itemFlag = itemFlag;
			this.checkBox = checkBox;
		}

		public List<Node> NodeList {
			get {
				return leaf;
			}
		}

		public bool HasChildren {
			get {
				return leaf.Count > 0;
			}
		}
	}
}
