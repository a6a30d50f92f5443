/*
 * Holds the table's rows; the view's row count is TableList's current length, read on each reload.
 */
using System;
using System.Collections.Generic;
using AppKit;

namespace MsgViewer
{
	public class TableDataSource : NSTableViewDataSource
	{
		public List<Table> TableList = new List<Table>();

		public override nint GetRowCount (NSTableView tableView)
		{
			return TableList.Count;
		}
	}
}
