/*
 * Builds each table cell as a new text field holding the Table property picked by the column
 * identifier, Col1 to Col6.
 */
using System;
using AppKit;

namespace MsgViewer
{
	public class TableDelegate : NSTableViewDelegate
	{
		TableDataSource dataSource;

		public TableDelegate (TableDataSource dataSource)
		{
			this.dataSource = dataSource;
		}

		public override NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			// row must be below TableList.Count, the value GetRowCount reports.
			Table item = dataSource.TableList[(int)row];
			string text = "";
			// Any other identifier leaves text empty, giving a blank cell.
			switch (tableColumn.Identifier) {
			case "Col1":
				text = item.FirstColumn;
				break;
			case "Col2":
				text = item.SecondColumn;
				break;
			case "Col3":
				text = item.ThirdColumn;
				break;
			case "Col4":
				text = item.ForthColumn;
				break;
			case "Col5":
				text = item.FifthColumn;
				break;
			case "Col6":
				text = item.SixthColumn;
				break;
			}
			return new NSTextField { StringValue = text };
		}
	}
}
