/*
 * These helpers drive the program end to end for xUnit tests and build the .olm archives they
 * read. Each App gets a fresh folder and points TMPDIR at it, so the program's temp files land
 * there too. Run calls the program's entry point on a background task, with Console.In replaced by
 * a Script and Console.Out captured in one StringWriter. Script reads that same writer when Main
 * asks for a line, so a placeholder resolves against the output printed up to that moment.
 * Message, Contacts and Appointments return XML text that Olm writes into the zip. Console and
 * TMPDIR are process-wide, which is why test parallelization is turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace MsgViewer.Tests
{
	// Runs the program's own Main on gestures, one a line, in a fresh temp folder; returns what it printed.
	// "{Text}" in a line becomes the number of the row last printed with a cell that reads Text.
	public class App : IDisposable
	{
		/// <summary>
		/// This static initializer runs before the first App constructor changes TMPDIR. It
		/// therefore holds the machine's own temp path, which Dispose puts back.
		/// </summary>
		static readonly string baseTemp = Path.GetTempPath ();
		public readonly string Dir;

		public App ()
		{
			// The "N" format gives 32 hex digits with no hyphens, so every test gets a new,
			// distinct folder name.
			Dir = Directory.CreateDirectory (Path.Combine (baseTemp, "msgviewer-test-" + Guid.NewGuid ().ToString ("N"))).FullName;
			// On Unix, Path.GetTempPath reads TMPDIR. The program's extracted files then land
			// under Dir, where tests can look for them and Dispose deletes them.
			Environment.SetEnvironmentVariable ("TMPDIR", Dir);
		}

		public void Dispose ()
		{
			// TMPDIR is restored before the delete, so a later test never points at a folder that
			// is gone. The recursive delete also removes everything the program wrote there.
			Environment.SetEnvironmentVariable ("TMPDIR", baseTemp);
			Directory.Delete (Dir, true);
		}

		public string Run (params string[] lines)
		{
			var output = new StringWriter ();
			TextReader oldIn = Console.In;
			TextWriter oldOut = Console.Out;
			// The Script shares the writer given to Console.Out, so it can search what the program
			// has printed so far.
			Console.SetIn (new Script (lines, output));
			Console.SetOut (output);
			try {
				// EntryPoint is Main of the assembly holding ViewController, called with no
				// arguments. LongRunning gives it its own thread for a run that may block on
				// input. An exception from Main surfaces through Wait and fails the test.
				Task main = Task.Factory.StartNew (() => typeof (ViewController).Assembly.EntryPoint.Invoke (null, new object[] { new string[0] }), TaskCreationOptions.LongRunning);
				// After 120 seconds the test fails, and the message includes everything printed so
				// far.
				Assert.True (main.Wait (TimeSpan.FromSeconds (120)), "Main did not end:\n" + output);
			} finally {
				Console.SetIn (oldIn);
				Console.SetOut (oldOut);
			}
			return output.ToString ();
		}

		// the last window that the output prints
		public static string Last (string output) => output.Substring (output.LastIndexOf ("== ", StringComparison.Ordinal));

		// writes an .olm: a zip whose folder entries come before their files; a name ending in / is a folder;
		// each character of a text is written as one byte
		public string Olm (string name, params (string Name, string Text)[] files)
		{
			string path = Path.Combine (Dir, name);
			// The parent is created first, so names such as "folder/sub/y.olm" can be written.
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			// Each file name yields every folder prefix.
			// "Inbox/com.microsoft.__Attachments/notes.txt" gives "Inbox/" and
			// "Inbox/com.microsoft.__Attachments/". "Sent Items/" splits into "Sent Items" and "",
			// so it yields "Sent Items/" alone.
			var folders = files.SelectMany (f => f.Name.Split ('/').SkipLast (1).Select ((_, i) => string.Join ("/", f.Name.Split ('/').Take (i + 1)) + "/"));
			using (ZipArchive zip = ZipFile.Open (path, ZipArchiveMode.Create)) {
				// Distinct drops the prefixes shared by several files. The sort puts "Inbox/"
				// ahead of "Inbox/com.microsoft.__Attachments/", because a prefix sorts first.
				foreach (string folder in folders.Distinct ().OrderBy (f => f))
					zip.CreateEntry (folder);
				// Names ending in "/" were already written as folder entries above.
				foreach (var file in files.Where (f => !f.Name.EndsWith ("/")))
					using (var writer = new StreamWriter (zip.CreateEntry (file.Name).Open (), System.Text.Encoding.Latin1))
						writer.Write (file.Text);
			}
			return path;
		}

		const string Head = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";

		static string Addresses (string tag, string addresses) =>
			"    <OPFMessageCopy" + tag + "Addresses>" + string.Concat (addresses.Split (';').Select (a => a.Split ('|')).Select (a =>
				"<emailAddress OPFContactEmailAddressAddress=\"" + a[0] + "\" OPFContactEmailAddressName=\"" + a[1] + "\" OPFContactEmailAddressType=\"0\"/>"))
			+ "</OPFMessageCopy" + tag + "Addresses>\n";

		// addresses as "address|name;address|name"; html given: the message has an HTML body
		public static string Message (string subject, string from, string to, string sent, string body, string html = null, string cc = null, string attachment = null)
		{
			// Only the HTML body is escaped. Subject, addresses, body and the attachment name must
			// already be valid XML text. The one sent value fills sent, received and modified
			// times. The attachment URL always points into Inbox/com.microsoft.__Attachments.
			return Head + "<emails>\n  <email>\n    <OPFMessageCopySubject>" + subject + "</OPFMessageCopySubject>\n"
				+ Addresses ("From", from) + Addresses ("To", to) + (cc == null ? "" : Addresses ("CC", cc))
				+ "    <OPFMessageCopySentTime>" + sent + "</OPFMessageCopySentTime>\n    <OPFMessageCopyReceivedTime>" + sent + "</OPFMessageCopyReceivedTime>\n"
				+ "    <OPFMessageCopyModDate>" + sent + "</OPFMessageCopyModDate>\n    <OPFMessageGetHasHTML>" + (html == null ? 0 : 1) + "</OPFMessageGetHasHTML>\n"
				+ "    <OPFMessageCopyBody>" + body + "</OPFMessageCopyBody>\n"
				+ (html == null ? "" : "    <OPFMessageCopyHTMLBody>" + System.Security.SecurityElement.Escape (html) + "</OPFMessageCopyHTMLBody>\n")
				+ (attachment == null ? "" : "    <OPFMessageCopyAttachmentList><messageAttachment OPFAttachmentContentID=\"\" OPFAttachmentContentType=\"text/plain\" OPFAttachmentName=\""
					+ attachment + "\" OPFAttachmentURL=\"Inbox/com.microsoft.__Attachments/" + attachment + "\"></messageAttachment></OPFMessageCopyAttachmentList>\n")
				+ "  </email>\n</emails>\n";
		}

		// each contact: its OPFContactCopy elements as "Tag=value", the e-mail last
		public static string Contacts (params string[][] contacts)
		{
			// Fields are split at "=" and only the part before a second "=" is kept. "Email"
			// fields are left out of the element list, and the last field's value becomes the
			// default address.
			return Head + "<contacts>\n" + string.Concat (contacts.Select (c => "  <contact>\n"
				+ string.Concat (c.Select (f => f.Split ('=')).Where (f => f[0] != "Email").Select (f => "    <OPFContactCopy" + f[0] + ">" + f[1] + "</OPFContactCopy" + f[0] + ">\n"))
				+ "    <OPFContactCopyDefaultEmailAddress><contactEmailAddress OPFContactEmailAddressAddress=\"" + c.Last ().Split ('=')[1]
				+ "\" OPFContactEmailAddressType=\"0\"/></OPFContactCopyDefaultEmailAddress>\n  </contact>\n")) + "</contacts>\n";
		}

		public static string Appointments (params (string Summary, string Start, string End)[] events)
		{
			// Summary, start and end go in as given, unescaped and unconverted.
			return Head + "<appointments>\n" + string.Concat (events.Select (e => "  <appointment>\n    <OPFCalendarEventCopySummary>" + e.Summary
				+ "</OPFCalendarEventCopySummary>\n    <OPFCalendarEventCopyStartTime>" + e.Start + "</OPFCalendarEventCopyStartTime>\n    <OPFCalendarEventCopyEndTime>"
				+ e.End + "</OPFCalendarEventCopyEndTime>\n  </appointment>\n")) + "</appointments>\n";
		}

		/// <summary>
		/// Only ReadLine is overridden. The program therefore gets its scripted lines only through
		/// ReadLine, since the other TextReader reads fall back to the base class.
		/// </summary>
		class Script : TextReader
		{
			readonly Queue<string> lines;
			readonly StringWriter output;

			public Script (IEnumerable<string> lines, StringWriter output)
			{
				this.lines = new Queue<string> (lines);
				this.output = output;
			}

			public override string ReadLine ()
			{
				// Returning null tells the reader the input has ended, as Console.ReadLine does at
				// end of stream.
				if (lines.Count == 0)
					return null;
				// The lazy "+?" treats "{a} {b}" as two placeholders. The substitution runs at
				// read time, so "expand {sub}" becomes "expand 4" only if row 4 was printed by
				// then.
				return Regex.Replace (lines.Dequeue (), @"\{(.+?)\}", m => RowOf (m.Groups[1].Value));
			}

			string RowOf (string text)
			{
				// Scanning from the end finds the most recently printed row that holds the text.
				foreach (string line in output.ToString ().Split ('\n').Reverse ()) {
					// The pattern accepts "7     Archive" with text "Archive", "1   [x] /p/a.olm"
					// with text "/p/a.olm", and table rows whose text holds cells split by " | ".
					Match row = Regex.Match (line, @"^(\d+) +(?:\[[ x]\] )?(.*)$");
					if (row.Success && row.Groups[2].Value.Split (" | ").Any (cell => cell.Trim () == text))
						return row.Groups[1].Value;
				}
				// An unmatched placeholder becomes "-1", which is passed to the program as it
				// stands.
				return "-1";
			}
		}
	}
}
