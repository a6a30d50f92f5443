// Replacement for the paid Aspose.Email library (namespace Aspose.Email.Calendar): an appointment read
// from an iCalendar file with Ical.Net.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ical.Net.CalendarComponents;

namespace Aspose.Email.Calendar
{
	public class Appointment
	{
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public string Summary { get; private set; }
		public string Location { get; private set; }
		public MailAddress Organizer { get; private set; }
		public MailAddressCollection Attendees { get; } = new MailAddressCollection ();
		public List<Attachment> Attachments { get; } = new List<Attachment> ();

		// the first event of the iCalendar file
		public static Appointment Load (string path)
		{
			CalendarEvent item = Ical.Net.Calendar.Load (File.ReadAllText (path)).Events.First ();
			var appointment = new Appointment {
				StartDate = item.DtStart.Value,
				EndDate = (item.DtEnd ?? item.DtStart).Value,
				Summary = item.Summary ?? "",
				Location = item.Location ?? "",
			};
			if (item.Organizer?.Value != null)
				appointment.Organizer = new MailAddress (Mailbox (item.Organizer.Value), item.Organizer.CommonName, true);
			foreach (var attendee in item.Attendees.Where (a => a.Value != null))
				appointment.Attendees.Add (new MailAddress (Mailbox (attendee.Value), attendee.CommonName, true));
			foreach (var attachment in item.Attachments.Where (a => a.Uri != null && a.Uri.IsFile))
				appointment.Attachments.Add (new Attachment (attachment.Uri.LocalPath));
			return appointment;
		}

		static string Mailbox (Uri uri) => uri.OriginalString.StartsWith ("mailto:", StringComparison.OrdinalIgnoreCase) ? uri.OriginalString.Substring (7) : uri.OriginalString;

		public AlternateView RequestApointment () => new AlternateView (this);
	}
}
