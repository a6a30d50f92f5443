// Replacement for the paid Aspose.Email library (namespace Aspose.Email): messages, addresses and
// attachments as MsgViewer uses them. No licence is accepted here: License.SetLicense always refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Aspose.Email.Calendar;

namespace Aspose.Email
{
	public class License
	{
		public void SetLicense (Stream stream)
		{
			throw new InvalidOperationException ("No licence is accepted by this replacement.");
		}
	}

	public class MailAddress
	{
		public MailAddress (string address, string displayName, bool ignoreSmtpCheck)
		{
			Address = ignoreSmtpCheck ? address.Trim () : new System.Net.Mail.MailAddress (address.Trim ()).Address;
			DisplayName = displayName ?? "";
		}

		public string Address { get; }
		public string DisplayName { get; }

		// "Name <address>" or "address"; a string without an address throws FormatException
		public static implicit operator MailAddress (string text)
		{
			if (string.IsNullOrWhiteSpace (text))
				throw new FormatException ("No e-mail address in \"" + text + "\".");
			var parsed = new System.Net.Mail.MailAddress (text.Trim ());
			return new MailAddress (parsed.Address, parsed.DisplayName, true);
		}

		public override string ToString () => DisplayName.Length > 0 ? DisplayName + " <" + Address + ">" : Address;
	}

	public class MailAddressCollection : List<MailAddress>
	{
		// addresses separated by ';' or ','
		public static implicit operator MailAddressCollection (string text)
		{
			var collection = new MailAddressCollection ();
			foreach (string part in (text ?? "").Split (';', ','))
				if (part.Trim ().Length > 0)
					collection.Add (part);
			return collection;
		}

		public override string ToString () => string.Join ("; ", this);
	}

	public class Attachment
	{
		public Attachment (string path)
		{
			Content = File.ReadAllBytes (path);
			Name = Path.GetFileName (path);
		}

		public string Name { get; }
		internal byte[] Content { get; }
	}

	public class AlternateView
	{
		internal AlternateView (Appointment appointment) { Appointment = appointment; }
		internal Appointment Appointment { get; }
	}

	public class MailMessage
	{
		string body;
		internal readonly List<AlternateView> AlternateViews = new List<AlternateView> ();

		public MailAddress From { get; set; }
		public MailAddressCollection To { get; set; } = new MailAddressCollection ();
		public MailAddressCollection CC { get; set; } = new MailAddressCollection ();
		public MailAddressCollection Bcc { get; set; } = new MailAddressCollection ();
		public string Subject { get; set; } = "";
		public string HtmlBody { get; set; }
		public DateTime Date { get; set; }
		public bool IsDraft { get; set; }
		public List<Attachment> Attachments { get; } = new List<Attachment> ();

		// a message given only an HTML body has that HTML's text as its body
		public string Body {
			get => body ?? WebUtility.HtmlDecode (Regex.Replace (HtmlBody ?? "", "<[^>]*>", "")).Trim ();
			set => body = value;
		}

		public void AddAlternateView (AlternateView view) { AlternateViews.Add (view); }
	}

	/// <summary>
	/// Only the Unicode MSG type exists here; Aspose's enum also has other formats, such as EML.
	/// </summary>
	public enum MailMessageSaveType { OutlookMessageFormatUnicode }

	public class MsgSaveOptions
	{
		/// <summary>
		/// The save type argument is ignored.
		/// </summary>
		public MsgSaveOptions (MailMessageSaveType saveType) { }
		public bool PreserveOriginalDates { get; set; }
	}
}
