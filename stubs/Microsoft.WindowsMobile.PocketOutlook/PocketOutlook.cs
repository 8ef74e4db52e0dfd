// Stand-in for the phone's Microsoft.WindowsMobile.PocketOutlook (the phone is a device, not
// rebuilt here): the SMS compose form says on standard output which number it was opened for;
// the address book is read from stubs/contacts.txt, one contact a line:
// name;mobile number;work number;home number (an empty field: no such number).
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class SmsMessage
    {
        public string To;
        public string Body;

        public SmsMessage(string to, string body)
        {
            To = to;
            Body = body;
        }
    }

    public static class MessagingApplication
    {
        public static void DisplayComposeForm(SmsMessage message)
        {
            Console.WriteLine("MessagingApplication.DisplayComposeForm: SMS to " + message.To);
        }
    }

    public class Contact
    {
        public string FileAs = "";
        public string MobileTelephoneNumber = "";
        public string BusinessTelephoneNumber = "";
        public string HomeTelephoneNumber = "";
    }

    public class ContactCollection : Collection<Contact> { }

    public class ContactFolder
    {
        public ContactCollection Items = new ContactCollection();
    }

    public class OutlookSession : IDisposable
    {
        public ContactFolder Contacts = new ContactFolder();

        public OutlookSession()
        {
            string book = Path.Combine(Path.GetDirectoryName(typeof(OutlookSession).Assembly.Location), "../contacts.txt");
            foreach (string line in File.ReadAllLines(book))
            {
                string[] field = line.Split(';');
                if (field.Length < 4)
                    continue;
                Contact contact = new Contact();
                contact.FileAs = field[0];
                contact.MobileTelephoneNumber = field[1];
                contact.BusinessTelephoneNumber = field[2];
                contact.HomeTelephoneNumber = field[3];
                Contacts.Items.Add(contact);
            }
        }

        public void Dispose() { }
    }
}
