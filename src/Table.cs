/*
 * One table row: TableDelegate displays only the six string columns, while the int and the mail
 * message, contact and appointment objects are kept with the row but not shown.
 */
using System;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Calendar;

namespace MsgViewer
{
	public class Table
	{
		public string FirstColumn { get; set; }
		public string SecondColumn { get; set; }
		public string ThirdColumn { get; set; }
		public string ForthColumn { get; set; }
		public string FifthColumn { get; set; }
		public string SixthColumn { get; set; }
		public int SeventhColumn { get; set; }
		public MailMessage EightColumn { get; set; }
		public MapiContact NinthColumn { get; set; }
		public Appointment TenthColumn { get; set; }

		/// <summary>
		/// Arguments fill the properties in order with no checks, so a null is stored as given.
		/// </summary>
		public Table (string firstColumn, string secondColumn, string thirdColumn, string forthColumn, string fifthColumn, string sixthColumn, int seventhColumn, MailMessage eightColumn, MapiContact ninthColumn, Appointment tenthColumn)
		{
			FirstColumn = firstColumn;
			SecondColumn = secondColumn;
			ThirdColumn = thirdColumn;
			ForthColumn = forthColumn;
			FifthColumn = fifthColumn;
			SixthColumn = sixthColumn;
			SeventhColumn = seventhColumn;
			EightColumn = eightColumn;
			NinthColumn = ninthColumn;
			TenthColumn = tenthColumn;
		}
	}
}
