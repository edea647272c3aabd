// Stand-in for the EWS managed API (Microsoft.Exchange.WebServices.Data).
// Exchange is a server that can't be had here: the mailbox is the local folder that
// ExchangeService.Url names. Folders are directories (their class in ".folderclass"),
// a mail with MIME content is saved as <unique>.eml, any other item as <unique>.xml.
namespace Microsoft.Exchange.WebServices.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml.Linq;

    public enum WellKnownFolderName { MsgFolderRoot, Inbox }
    public enum BodyType { Text }
    public enum MapiPropertyType { Integer }
    public enum FileAsMapping { LastCommaFirst }
    public enum PhysicalAddressKey { Home, Business, Other }
    public enum EmailAddressKey { EmailAddress1, EmailAddress2, EmailAddress3 }
    public enum PhoneNumberKey
    {
        AssistantPhone, BusinessFax, BusinessPhone, BusinessPhone2, Callback, CarPhone, CompanyMainPhone, HomeFax,
        HomePhone, HomePhone2, Isdn, MobilePhone, OtherTelephone, Pager, PrimaryPhone, RadioPhone, Telex, TtyTddPhone
    }

    // The local mailbox asks for no sign-in: the user and password are not kept.
    public class WebCredentials
    {
        public WebCredentials(string user, string password)
        {
        }
    }

    public class ExchangeService
    {
        public WebCredentials Credentials { get; set; }
        public Uri Url { get; set; }

        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view)
        {
            FindFoldersResults results = new FindFoldersResults();
            foreach (string dir in Directory.GetDirectories(parentFolderId.UniqueId).OrderBy(d => d).Take(view.PageSize))
                results.Add(new Folder(this, dir));
            return results;
        }
    }

    public class FolderId
    {
        internal FolderId(string path)
        {
            UniqueId = path;
        }

        public string UniqueId { get; private set; }
    }

    public class FolderView
    {
        public FolderView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; private set; }
    }

    public class FindFoldersResults : List<Folder>
    {
    }

    public class Folder
    {
        const string ClassFile = ".folderclass";

        public Folder(ExchangeService service)
        {
        }

        internal Folder(ExchangeService service, string path)
        {
            Id = new FolderId(path);
            DisplayName = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
            string classFile = Path.Combine(path, ClassFile);
            if (File.Exists(classFile))
                FolderClass = File.ReadAllText(classFile);
        }

        public FolderId Id { get; private set; }
        public string DisplayName { get; set; }
        public string FolderClass { get; set; }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            string path = service.Url.LocalPath;
            if (name == WellKnownFolderName.Inbox)
                path = Path.Combine(path, "Inbox");
            Directory.CreateDirectory(path);
            return new Folder(service, path);
        }

        /// <summary>
        /// An existing folder of the same name under the parent is reused here without error,
        /// whereas Exchange refuses a second folder with the same name under one parent.
        /// </summary>
        public void Save(FolderId parentFolderId)
        {
            Id = new FolderId(Path.Combine(parentFolderId.UniqueId, DisplayName));
            Directory.CreateDirectory(Id.UniqueId);
            if (FolderClass != null)
                File.WriteAllText(Path.Combine(Id.UniqueId, ClassFile), FolderClass);
        }
    }

    // Keeps, in order, the properties that were set; writes them as XML elements.
    public class ComplexProperty
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        protected void Set(object value, [CallerMemberName] string name = null)
        {
            values[name] = value;
        }

        internal XElement ToXml(string name)
        {
            XElement element = new XElement(name);
            foreach (KeyValuePair<string, object> p in values)
            {
                IDictionary entries = p.Value as IDictionary;
                if (entries == null)
                    element.Add(ToXml(p.Key, p.Value));
                else
                    foreach (DictionaryEntry e in entries)
                        element.Add(ToXml(p.Key + "." + e.Key, e.Value));
            }
            return element;
        }

        static XElement ToXml(string name, object value)
        {
            if (value == null)
                return null;
            ComplexProperty complex = value as ComplexProperty;
            return complex != null ? complex.ToXml(name) : new XElement(name, value);
        }
    }

    public class MessageBody : ComplexProperty
    {
        public MessageBody(BodyType bodyType, string text)
        {
            BodyType = bodyType;
            Text = text;
        }

        public BodyType BodyType { get { return Get<BodyType>(); } set { Set(value); } }
        public string Text { get { return Get<string>(); } set { Set(value); } }

        public static implicit operator MessageBody(string text)
        {
            return new MessageBody(BodyType.Text, text);
        }
    }

    public class MimeContent
    {
        /// <summary>
        /// characterSet is not kept in this stub, while EWS keeps it in MimeContent.CharacterSet.
        /// </summary>
        public MimeContent(string characterSet, byte[] content)
        {
            Content = content;
        }

        public byte[] Content { get; private set; }
    }

    public class ExtendedPropertyDefinition
    {
        /// <summary>
        /// The MapiPropertyType is dropped in this stub, while EWS keeps it as the definition's
        /// MapiType.
        /// </summary>
        public ExtendedPropertyDefinition(int tag, MapiPropertyType type)
        {
            Tag = tag;
        }

        public int Tag { get; private set; }
    }

    public class AttachmentCollection : List<KeyValuePair<string, byte[]>>
    {
        public void AddFileAttachment(string name, byte[] content)
        {
            Add(new KeyValuePair<string, byte[]>(name, content));
        }
    }

    public class Item : ComplexProperty
    {
        public string Subject { get { return Get<string>(); } set { Set(value); } }
        public MessageBody Body { get { return Get<MessageBody>(); } set { Set(value); } }
        public string ItemClass { get { return Get<string>(); } set { Set(value); } }
        public MimeContent MimeContent { get; set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();

        public void SetExtendedProperty(ExtendedPropertyDefinition definition, object value)
        {
            Set(value, "ExtendedProperty" + definition.Tag.ToString("X4"));
        }

        // One file in the folder's directory: the MIME bytes as .eml, else what was set as .xml.
        public void Save(FolderId parentFolderId)
        {
            string path = Path.Combine(parentFolderId.UniqueId, Guid.NewGuid().ToString("N"));
            if (MimeContent != null)
            {
                File.WriteAllBytes(path + ".eml", MimeContent.Content);
                return;
            }
            XElement root = ToXml(GetType().Name);
            foreach (KeyValuePair<string, byte[]> a in Attachments)
                root.Add(new XElement("FileAttachment", new XElement("Name", a.Key), new XElement("Content", Convert.ToBase64String(a.Value))));
            root.Save(path + ".xml");
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service)
        {
        }
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service)
        {
        }

        public DateTime Start { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime End { get { return Get<DateTime>(); } set { Set(value); } }
        public string Location { get { return Get<string>(); } set { Set(value); } }
    }

    public class Task : Item
    {
        public Task(ExchangeService service)
        {
        }

        public DateTime? StartDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? DueDate { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    public class PhysicalAddressEntry : ComplexProperty
    {
        public string Street { get { return Get<string>(); } set { Set(value); } }
        public string City { get { return Get<string>(); } set { Set(value); } }
        public string State { get { return Get<string>(); } set { Set(value); } }
        public string CountryOrRegion { get { return Get<string>(); } set { Set(value); } }
        public string PostalCode { get { return Get<string>(); } set { Set(value); } }
    }

    public class EmailAddress : ComplexProperty
    {
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string Address { get { return Get<string>(); } set { Set(value); } }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service)
        {
            Set(PhysicalAddresses, "PhysicalAddresses");
            Set(EmailAddresses, "EmailAddresses");
            Set(PhoneNumbers, "PhoneNumbers");
        }

        public Dictionary<PhysicalAddressKey, PhysicalAddressEntry> PhysicalAddresses { get; } = new Dictionary<PhysicalAddressKey, PhysicalAddressEntry>();
        public Dictionary<EmailAddressKey, EmailAddress> EmailAddresses { get; } = new Dictionary<EmailAddressKey, EmailAddress>();
        public Dictionary<PhoneNumberKey, string> PhoneNumbers { get; } = new Dictionary<PhoneNumberKey, string>();
        public string DisplayName { get { return Get<string>(); } set { Set(value); } }
        public string GivenName { get { return Get<string>(); } set { Set(value); } }
        public string MiddleName { get { return Get<string>(); } set { Set(value); } }
        public string Surname { get { return Get<string>(); } set { Set(value); } }
        public FileAsMapping FileAsMapping { get { return Get<FileAsMapping>(); } set { Set(value); } }
        public string CompanyName { get { return Get<string>(); } set { Set(value); } }
        public string Department { get { return Get<string>(); } set { Set(value); } }
        public string Manager { get { return Get<string>(); } set { Set(value); } }
        public string OfficeLocation { get { return Get<string>(); } set { Set(value); } }
        public string Profession { get { return Get<string>(); } set { Set(value); } }
        public string JobTitle { get { return Get<string>(); } set { Set(value); } }
        public string AssistantName { get { return Get<string>(); } set { Set(value); } }
        public string BusinessHomePage { get { return Get<string>(); } set { Set(value); } }
        public string SpouseName { get { return Get<string>(); } set { Set(value); } }
        public string Initials { get { return Get<string>(); } set { Set(value); } }
        public string NickName { get { return Get<string>(); } set { Set(value); } }
    }
}
