// Replacement for the paid Aspose.Email library (namespace Aspose.Email.Mapi): a contact read from a
// vCard with FolkerKinzel.VCards, and the calendar item made from a message that holds an appointment.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using FolkerKinzel.VCards;
using FolkerKinzel.VCards.Enums;
using FolkerKinzel.VCards.Extensions;
using FolkerKinzel.VCards.Models;
using FolkerKinzel.VCards.Models.Properties;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
	public class MapiContact
	{
		public MapiContactNameInfo NameInfo { get; } = new MapiContactNameInfo ();
		public MapiContactElectronicAddresses ElectronicAddresses { get; } = new MapiContactElectronicAddresses ();
		public MapiContactProfessionalInfo ProfessionalInfo { get; } = new MapiContactProfessionalInfo ();
		public MapiContactPersonalInfo PersonalInfo { get; } = new MapiContactPersonalInfo ();
		public MapiContactPhysicalAddresses PhysicalAddresses { get; } = new MapiContactPhysicalAddresses ();
		public MapiContactTelephones Telephones { get; } = new MapiContactTelephones ();
		public List<MapiAttachment> Attachments { get; } = new List<MapiAttachment> ();

		// the first vCard of the file
		public static MapiContact FromVCard (string path, Encoding encoding)
		{
			VCard card = Vcf.Load (path, encoding)[0];
			var contact = new MapiContact ();
			contact.NameInfo.DisplayName = Regex.Replace (card.DisplayNames?.FirstOrDefault (n => n != null)?.Value ?? "", @"\s+", " ").Trim ();
			contact.ElectronicAddresses.Email1.EmailAddress = card.EMails?.Where (e => e != null).OrderBy (e => e.Parameters.Preference).FirstOrDefault ()?.Value;
			contact.ProfessionalInfo.CompanyName = card.Organizations?.FirstOrDefault (o => o != null)?.Value.Name;
			contact.ProfessionalInfo.Title = card.Titles?.FirstOrDefault (t => t != null)?.Value;
			contact.PersonalInfo.BusinessHomePage = card.Urls?.FirstOrDefault (u => u != null && u.Parameters.PropertyClass.IsSet (PCl.Work))?.Value;
			foreach (TextProperty phone in card.Phones?.Where (p => p != null) ?? Enumerable.Empty<TextProperty> ()) {
				Tel? type = phone.Parameters.PhoneType;
				bool work = phone.Parameters.PropertyClass.IsSet (PCl.Work);
				if (type.IsSet (Tel.Cell))
					contact.Telephones.MobileTelephoneNumber = phone.Value;
				else if (type.IsSet (Tel.Fax) && work)
					contact.ElectronicAddresses.BusinessFax.FaxNumber = phone.Value;
				else if (!type.IsSet (Tel.Fax) && work)
					contact.Telephones.BusinessTelephoneNumber = phone.Value;
				else if (!type.IsSet (Tel.Fax) && phone.Parameters.PropertyClass.IsSet (PCl.Home))
					contact.Telephones.HomeTelephoneNumber = phone.Value;
			}
			foreach (AddressProperty address in card.Addresses?.Where (a => a != null) ?? Enumerable.Empty<AddressProperty> ()) {
				Address value = address.Value;
				string line = string.Join (", ", new[] { value.POBox, value.Extended, value.Street, value.Locality, value.Region, value.PostalCode, value.Country }.SelectMany (part => part).Where (part => part.Length > 0));
				if (address.Parameters.PropertyClass.IsSet (PCl.Home))
					contact.PhysicalAddresses.HomeAddress.Address = line;
				else if (address.Parameters.PropertyClass.IsSet (PCl.Work))
					contact.PhysicalAddresses.WorkAddress.Address = line;
			}
			return contact;
		}
	}

	/// <summary>
	/// These classes hold only the fields MsgViewer reads, with internal setters; Aspose's have
	/// many more, such as given name and surname, with public setters.
	/// </summary>
	public class MapiContactNameInfo { public string DisplayName { get; internal set; } }
	public class MapiContactElectronicAddress { public string EmailAddress { get; internal set; } public string FaxNumber { get; internal set; } }
	public class MapiContactElectronicAddresses { public MapiContactElectronicAddress Email1 { get; } = new MapiContactElectronicAddress (); public MapiContactElectronicAddress BusinessFax { get; } = new MapiContactElectronicAddress (); }
	public class MapiContactProfessionalInfo { public string CompanyName { get; internal set; } public string Title { get; internal set; } }
	public class MapiContactPersonalInfo { public string BusinessHomePage { get; internal set; } }
	public class MapiContactPhysicalAddress { public string Address { get; internal set; } }
	public class MapiContactPhysicalAddresses { public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress (); public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress (); }
	public class MapiContactTelephones { public string BusinessTelephoneNumber { get; internal set; } public string HomeTelephoneNumber { get; internal set; } public string MobileTelephoneNumber { get; internal set; } }
	public class MapiAttachment { public string LongFileName { get; internal set; } public string DisplayName { get; internal set; } public string FileName { get; internal set; } }

	/// <summary>
	/// Only MAPI_TO is defined here; Aspose's enum also has CC and BCC types.
	/// </summary>
	public enum MapiRecipientType { MAPI_TO }

	public class MapiRecipientCollection : List<(string Address, string DisplayName, MapiRecipientType Type)>
	{
		public void Add (string address, string displayName, MapiRecipientType type) { Add ((address, displayName, type)); }
	}

	public class MapiCalendarAttendees
	{
		public MapiRecipientCollection AppointmentRecipients { get; set; }
		public bool ResponseRequested { get; set; }
	}

	public class MapiCalendar
	{
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public MapiCalendarAttendees Attendees { get; set; }
	}

	public class MapiMessage
	{
		Appointment appointment;

		/// <summary>
		/// Keeps only the first appointment among the message's views; ToMapiMessageItem then fills
		/// just StartDate and EndDate and leaves Attendees null, whereas Aspose's MapiCalendar also
		/// carries subject, location and attendees.
		/// </summary>
		public static MapiMessage FromMailMessage (MailMessage message) =>
			new MapiMessage { appointment = message.AlternateViews.Select (v => v.Appointment).FirstOrDefault (a => a != null) };

		// a calendar item when the message holds an appointment, else the message itself
		public object ToMapiMessageItem () =>
			appointment == null ? (object)this : new MapiCalendar { StartDate = appointment.StartDate, EndDate = appointment.EndDate };
	}
}
