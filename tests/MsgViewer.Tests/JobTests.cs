/*
 * These end-to-end tests script the program through App.Run and check what it prints. Each test
 * builds its .olm archives in its own folder and sends gestures such as "click", "expand" and
 * "check". Prompts are answered with lines such as a path, "Yes", "No" or an empty line. Most
 * tests split the output on "== ViewController ==", so windows[n] is the nth main window printed
 * and windows[0] is the text before the first. Placeholders such as "{Inbox}" become row numbers
 * when the line is read.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MsgViewer.Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterwards. Inheriting App
	/// therefore gives every test its own folder and TMPDIR.
	/// </summary>
	public class JobTests : App
	{
		// an archive with a message folder (the first message with an HTML body and an attachment, the third with no dates)
		// and a binary file among its attachments, an empty folder, contacts (a first name with a slash) and a calendar
		string Mail () => Olm ("mail.olm",
			("Inbox/message_00000.xml", Message ("Quarterly report", "alice@example.com|Alice Adams", "bob@example.com|Bob;carol@example.com|Carol",
				"2024-01-15T10:30:00", "", html: "<p>Hello Bob, the report &amp; notes.</p>", cc: "dan@example.com|Dan Dunn", attachment: "notes.txt")),
			("Inbox/message_00001.xml", Message ("Lunch on Friday?", "erin@example.com|Erin", "alice@example.com|Alice", "2024-01-16T12:00:00", "Shall we meet at noon?")),
			("Inbox/message_00002.xml", Message ("Undated", "erin@example.com|Erin", "alice@example.com|Alice", "", "No dates here")),
			("Inbox/com.microsoft.__Attachments/notes.txt", "the notes\n"),
			("Inbox/com.microsoft.__Attachments/photo.jpg", Photo),
			("Sent Items/", ""),
			("Address Book/Contacts.xml", Contacts (
				new[] { "FirstName=John", "LastName=Smith", "BusinessCompany=Acme", "BusinessTitle=Engineer", "BusinessPhone=555-0101", "HomePhone=555-0102",
					"CellPhone=555-0103", "BusinessFax=555-0104", "BusinessStreetAddress=1 Main St", "BusinessCity=Springfield", "HomeCity=Shelbyville", "Email=john@acme.example" },
				new[] { "FirstName=Mary", "LastName=Major", "BusinessCompany=Globex", "Email=mary@globex.example" },
				new[] { "FirstName=AC/DC", "LastName=Fan", "Email=fan@example.com" })),
			("Calendar/Calendar.xml", Appointments (("Team sync", "2024-01-15T10:00:00", "2024-01-15T11:00:00"), ("Dentist", "2024-02-01T09:30:00", "2024-02-01T10:00:00"))));

		/// <summary>
		/// There are 100000 characters of value i*7%251, all from 0 to 250. For example, i = 40
		/// gives 280 % 251 = 29. Written as Latin1, each becomes one byte, so the archive holds
		/// non-text bytes that the extraction check compares exactly.
		/// </summary>
		static readonly string Photo = new string (Enumerable.Range (0, 100000).Select (i => (char)(i * 7 % 251)).ToArray ());

		string Small (string name) => Olm (name, ("Archive/message_00000.xml", Message ("In " + name, "zoe@example.com|Zoe", "alice@example.com|", "2024-03-01T08:00:00", "Hi")));

		[Fact]
		public void Start_ShowsTheDesktopRowWithStopDisabledAndNoContactOrCalendarField ()
		{
			string output = Run ("wait");

			Assert.Contains ("== ViewController ==\n", output);
			// On start the tree holds only the Desktop row, numbered 0, followed by the three
			// buttons.
			Assert.Contains ("TreeOutlineView:\n0 [ ] Desktop\n[Add File(s)]\n[Add Folder]\n[Remove]", output);
			Assert.Contains ("StopButton: Stop (disabled)", output);
			Assert.DoesNotContain ("ConName1", output);
			Assert.DoesNotContain ("CalStartTime", output);
		}

		[Fact]
		public void AddFiles_ShowsEachArchiveWithItsFoldersAndCancelChangesNothing ()
		{
			string mail = Mail (), second = Small ("second.olm");

			// Two paths go in one answer, joined with ";". The second open prompt is answered with
			// an empty line, which cancels it.
			string output = Run ("click Add File(s)", mail + ";" + second, "wait", "click Add File(s)", "", "wait");

			string[] windows = output.Split ("== ViewController ==");
			// Rows 2 to 5 hold the mail archive's four folders in any order. The small archive
			// follows at row 6 with its folder at row 7.
			Assert.Matches ("1   \\[ \\] " + Regex.Escape (mail) + "\n(\\d+     (Inbox|Sent Items|Address Book|Calendar)\n){4}6   \\[ \\] " + Regex.Escape (second) + "\n7     Archive\n", windows[1]);
			// The window after the cancelled open must match the one before it, except for the
			// prompt line that the earlier window's text contains.
			Assert.Equal (windows[1].Replace ("-- Open file(s) [olm]\n", ""), windows[2]);
			// The program extracts the archive under TMPDIR, which is Dir. The copied photo must
			// equal the Latin1 bytes Olm wrote.
			Assert.Equal (System.Text.Encoding.Latin1.GetBytes (Photo), File.ReadAllBytes (Path.Combine (Dir, "TalsaTix/OLMViewer/mail.olm/Inbox/com.microsoft.__Attachments/photo.jpg")));
		}

		[Fact]
		public void AddFiles_TheSameFileAgain_AlertsAlreadyExistsAndAddsNoRow ()
		{
			string second = Small ("second.olm");

			// The same file is added twice, and the empty line after the second path answers the
			// alert.
			string output = Run ("click Add File(s)", second, "wait", "click Add File(s)", second, "", "wait");

			Assert.Contains ("-- Already Exists: Selected file(s) already exists.", output);
			// The path must appear exactly once in the last window, so no second row was added.
			Assert.Single (Regex.Matches (App.Last (output), Regex.Escape (second)));
		}

		[Fact]
		public void AddFolder_ShowsEveryArchiveBelowTheFolderUnderItsSubFolder ()
		{
			Small ("folder/x.olm");
			Small ("folder/sub/y.olm");
			// "other" holds its only archive one level down, in "sub".
			Small ("other/sub/z.olm");
			string folder = Path.Combine (Dir, "folder"), other = Path.Combine (Dir, "other");

			// "expand 8" names the row directly. In the expected listing, row 8 is the "sub"
			// folder below "other".
			string output = Run ("click Add Folder", folder, "wait", "expand {x.olm}", "wait", "expand {sub}", "wait", "expand {y.olm}", "wait",
				"click Add Folder", other, "wait", "expand 8", "wait");

			Assert.Contains ("1   [ ] " + folder + "\n2     [ ] x.olm\n3       Archive\n4     [ ] sub\n5       [ ] y.olm\n6         Archive\n7   [ ] " + other + "\n8     [ ] sub\n9       [ ] z.olm\n", App.Last (output));
		}

		[Fact]
		public void FolderItems_ListsMessagesContactsAndAppointmentsWithTheirCount ()
		{
			// The three folder rows are clicked in turn, so windows[2], [3] and [4] show Inbox,
			// Address Book and Calendar.
			string output = Run ("click Add File(s)", Mail (), "wait", "click TreeOutlineView {Inbox}", "wait",
				"click TreeOutlineView {Address Book}", "wait", "click TreeOutlineView {Calendar}", "wait");

			string[] windows = output.Split ("== ViewController ==");
			Assert.Contains ("FooterLabelText: Items: 3", windows[2]);
			// The first cell is the Attachment column. Only the first message has an attachment,
			// so only it reads true.
			Assert.Contains (" true | Alice Adams <alice@example.com> | Bob <bob@example.com>; Carol <carol@example.com> | Quarterly report | ", windows[2]);
			Assert.Contains (" false | Erin <erin@example.com> | Alice <alice@example.com> | Lunch on Friday? | ", windows[2]);
			// A message with empty dates must still be listed.
			Assert.Contains (" false | Erin <erin@example.com> | Alice <alice@example.com> | Undated | ", windows[2]);
			Assert.Contains ("RPaneTable: Attachment | Contact Name | Email | Subject", windows[3]);
			Assert.Contains (" false | John Smith | john@acme.example | ", windows[3]);
			Assert.Contains (" false | Mary Major | mary@globex.example | ", windows[3]);
			Assert.Contains (" false | AC/DC Fan | fan@example.com | ", windows[3]);
			Assert.Contains ("RPaneTable: Attachment | Sender | To | Subject", windows[4]);
			// The alternation accepts the two appointments in either order.
			Assert.Matches ("\\| Team sync \\|(.|\n)*\\| Dentist \\||\\| Dentist \\|(.|\n)*\\| Team sync \\|", windows[4]);
			Assert.Contains ("FooterLabelText: Items: 2", windows[4]);
		}

		[Fact]
		public void FolderItems_AnEmptyFolder_CountsNoItems ()
		{
			string output = Run ("click Add File(s)", Mail (), "wait", "click TreeOutlineView {Sent Items}", "wait");

			// The header line is directly followed by StopButton, so no item row is printed for
			// the empty folder.
			Assert.Contains ("FooterLabelText: Items: 0\nRPaneTable: Attachment | From | To | Subject | Sent | Received\nStopButton", App.Last (output));
		}

		[Fact]
		public void FolderItems_CancellingALoadThatCountedNoItem_LetsTheNextFolderLoad ()
		{
			// There are 3000 empty, unparsable message files, named message_00000 to message_02999
			// by "D5", plus one real message in Archive.
			var files = new (string, string)[3001];
			for (int i = 0; i < 3000; i++)
				files[i] = ("Unreadable/message_" + i.ToString ("D5") + ".xml", "");
			files[3000] = ("Archive/message_00000.xml", Message ("Hello", "zoe@example.com|Zoe", "alice@example.com|", "2024-03-01T08:00:00", "Hi"));

			// Archive is clicked without a "wait", while Unreadable is still loading. "Yes"
			// answers the cancel prompt.
			string output = Run ("click Add File(s)", Olm ("cancel.olm", files), "wait", "click TreeOutlineView {Unreadable}", "click TreeOutlineView {Archive}", "Yes", "wait");

			Assert.Contains ("-- In Progress: Messages are still being loaded for previously selected folder. Do you want to cancel it? [Yes/No]", output);
			// After the cancel, the Archive folder must load and count its one message.
			Assert.Contains ("FooterLabelText: Items: 1\n", App.Last (output));
		}

		[Fact]
		public void ItemDetails_ShowTheClickedMessageContactAndAppointment ()
		{
			string output = Run ("click Add File(s)", Mail (), "wait", "click TreeOutlineView {Inbox}", "wait", "click RPaneTable {Quarterly report}", "wait",
				"click TreeOutlineView {Address Book}", "wait", "click RPaneTable {John Smith}", "wait",
				"click TreeOutlineView {Calendar}", "wait", "click RPaneTable {Team sync}", "wait");

			string[] windows = output.Split ("== ViewController ==");
			// The message's sent time "2024-01-15T10:30:00" is expected as that time taken as UTC
			// and converted to local time, in the current culture's format.
			string date = TimeZoneInfo.ConvertTimeFromUtc (new DateTime (2024, 1, 15, 10, 30, 0), TimeZoneInfo.Local).ToString ();
			// The HTML body's "&amp;" arrives as text through the XML escaping and must be shown
			// as "&".
			Assert.Contains ("MailBodyTextView: Hello Bob, the report & notes.\n", windows[3]);
			// Each attachment name is followed by "; ", including the last.
			Assert.Contains ("Tab1Att: notes.txt; \n", windows[3]);
			Assert.Contains ("Tab1Cc: Dan Dunn <dan@example.com>\nTab1Date: " + date + "\nTab1From: Alice Adams <alice@example.com>\nTab1Sub: Quarterly report\nTab1To: Bob <bob@example.com>; Carol <carol@example.com>\n", windows[3]);
			// The business address joins street and city with ", ". The home address holds only
			// the city.
			foreach (string field in new[] { "ConBAdd2: 1 Main St, Springfield", "ConBFax2: 555-0104", "ConBPh2: 555-0101", "ConCom2: Acme", "ConEmail2: john@acme.example",
				"ConHAdd2: Shelbyville", "ConHPh2: 555-0102", "ConJobT2: Engineer", "ConMPh2: 555-0103", "ConName2: John Smith" })
				Assert.Contains (field + "\n", windows[5]);
			Assert.DoesNotContain ("MailBodyTextView", windows[5]);
			// Appointment times are expected as given, with no time zone conversion, formatted by
			// DateTime.ToString in the current culture.
			Assert.Contains ("CalEndTime2: " + new DateTime (2024, 1, 15, 11, 0, 0) + "\n", windows[7]);
			Assert.Contains ("CalStartTime2: " + new DateTime (2024, 1, 15, 10, 0, 0) + "\n", windows[7]);
			Assert.Contains ("Tab1Sub: Team sync\n", windows[7]);
			// The appointment view shows no contact fields.
			Assert.DoesNotContain ("ConName", windows[7]);
		}

		[Fact]
		public void Remove_TakesTheTickedFileOutAfterYesAndItCanBeAddedAgain ()
		{
			string first = Small ("first.olm"), second = Small ("second.olm");

			// "check {path}" ticks the second archive's row. The first Remove is answered "No" and
			// the second "Yes", then the file is added again.
			string output = Run ("click Add File(s)", first + ";" + second, "wait", "check {" + second + "}", "click Remove", "No", "wait",
				"click Remove", "Yes", "wait", "click Add File(s)", second, "wait");

			string[] windows = output.Split ("== ViewController ==");
			Assert.Contains ("[x] " + second + "\n", windows[2]);
			// The lazy match takes the tree from row 0 up to the first button, so after removal
			// only the first archive and its folder remain.
			Assert.Equal ("\n0 [ ] Desktop\n1   [ ] " + first + "\n2     Archive\n[Add File(s)]", Regex.Match (windows[3], "\n0 (.|\n)*?\\[Add File\\(s\\)\\]").Value);
			Assert.DoesNotContain ("Already Exists", output);
			// The re-added archive comes after the first archive's rows, as rows 3 and 4.
			Assert.Contains ("3   [ ] " + second + "\n4     Archive\n", windows[4]);
		}

		[Fact]
		public void Remove_NothingTicked_AlertsNoSelection ()
		{
			// The empty line answers the No Selection alert.
			string output = Run ("click Add File(s)", Small ("first.olm"), "wait", "click Remove", "", "wait");

			Assert.Contains ("-- No Selection: ", output);
			Assert.DoesNotContain ("Remove Confirmation", output);
			Assert.Contains ("first.olm\n2     Archive\n", App.Last (output));
		}

		[Fact]
		public void Stop_EndsTheLoadingOfABigArchiveAndTheProgramGoesOn ()
		{
			var files = new (string, string)[3000];
			for (int i = 0; i < files.Length; i++)
				files[i] = ("Bulk/message_" + i.ToString ("D5") + ".xml", Message ("Bulk " + i, "bulk@example.com|Bulk", "alice@example.com|", "2024-04-01T08:00:00", "x"));
			string big = Olm ("big.olm", files), second = Small ("second.olm");

			// Stop is clicked with no "wait" after the add, while the 3000-message archive is
			// still loading. "Yes" confirms the stop.
			string output = Run ("click Add File(s)", big, "click StopButton", "Yes", "wait", "click Add File(s)", second, "wait");

			string[] windows = output.Split ("== ViewController ==");
			Assert.Contains ("-- Stop: Are you sure, you want to stop the operation? [Yes/No]", output);
			Assert.Contains ("StopButton: Stop (disabled)", windows[1]);
			// The stopped archive shows no folder rows: its row is followed directly by the first
			// button.
			Assert.Contains ("1   [ ] " + big + "\n[Add File(s)]", windows[1]);
			// A new archive can still be added after the stop, and it appears at row 2.
			Assert.Contains ("1   [ ] " + big + "\n2   [ ] " + second + "\n3     Archive\n", windows[2]);
		}

		[Fact]
		public void Exit_ClosingTheWindowShowsTheExitDialogWhoseExitEndsTheProgram ()
		{
			string output = Run ("close", "wait", "click Exit", "wait");

			// The whole output must be just the exit dialog, so no main window is printed during
			// this run.
			Assert.Equal ("== ExitDlg ==\n[Exit]\n", output);
		}
	}
}
