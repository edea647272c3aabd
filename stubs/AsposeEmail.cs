// Stand-in for Aspose.Email (Aspose.Email, .Mapi, .Storage.Pst, .Storage.Mbox), whose paid licence makes it
// unusable here. The store is a plain XML file that this stand-in writes and reads back (not a real PST);
// EML and mboxrd are written for real through MimeKit. License.SetLicense refuses every key.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using MimeKit;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(Stream licenseStream)
        {
            throw new InvalidOperationException("The licence was refused.");
        }
    }

    public class MailConversionOptions
    {
    }

    public class SaveOptions
    {
        public static readonly SaveOptions DefaultEml = new SaveOptions();
    }

    public class MailMessage
    {
        public MimeMessage Message;
    }
}

namespace Aspose.Email.Mapi
{
    public enum BodyContentType { PlainText, Html, Rtf }

    public enum MapiRecipientType { MAPI_TO, MAPI_CC, MAPI_BCC }

    public class MapiRecipient
    {
        public string DisplayName, EmailAddress;
        public MapiRecipientType RecipientType;
    }

    public class MapiAttachment
    {
        public string FileName;
        public byte[] BinaryData;
    }

    public class MapiMessageItemBase
    {
        public string Subject, Body;
        public List<MapiAttachment> Attachments = new List<MapiAttachment>();
    }

    public class MapiCalendar : MapiMessageItemBase
    {
        public string Location;
        public DateTime StartDate, EndDate;
    }

    public class MapiTask : MapiMessageItemBase
    {
        public DateTime StartDate, DueDate;
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName, GivenName, MiddleName, Surname, Initials, Nickname;
    }

    public class MapiContactProfessionalPropertySet
    {
        public string CompanyName, DepartmentName, ManagerName, OfficeLocation, Profession, Title, Assistant;
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string PersonalHomePage, BusinessHomePage, SpouseName;
    }

    public class MapiContactPhysicalAddress
    {
        public string Address, City, Country, CountryCode, PostalCode, PostOfficeBox, StateOrProvince, Street;
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress WorkAddress = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress OtherAddress = new MapiContactPhysicalAddress();
    }

    public class MapiContactElectronicAddress
    {
        public string DisplayName, EmailAddress, FaxNumber;
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress HomeFax = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress BusinessFax = new MapiContactElectronicAddress();
    }

    public class MapiContactTelephonePropertySet
    {
        public string AssistantTelephoneNumber, Business2TelephoneNumber, BusinessTelephoneNumber, CallbackTelephoneNumber,
            CarTelephoneNumber, CompanyMainTelephoneNumber, Home2TelephoneNumber, HomeTelephoneNumber, IsdnNumber,
            MobileTelephoneNumber, OtherTelephoneNumber, PagerTelephoneNumber, PrimaryTelephoneNumber,
            RadioTelephoneNumber, TelexNumber, TtyTddPhoneNumber;
    }

    public class MapiContact : MapiMessageItemBase
    {
        public MapiContactNamePropertySet NameInfo = new MapiContactNamePropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo = new MapiContactProfessionalPropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo = new MapiContactPersonalInfoPropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses = new MapiContactPhysicalAddressPropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses = new MapiContactElectronicAddressPropertySet();
        public MapiContactTelephonePropertySet Telephones = new MapiContactTelephonePropertySet();
    }

    public class MapiMessage
    {
        public string MessageClass = "IPM.Note", Subject, SenderName, SenderEmailAddress, Body, BodyHtml, BodyRtf;
        public BodyContentType BodyType;
        public DateTime DeliveryTime;
        public List<MapiRecipient> Recipients = new List<MapiRecipient>();
        public List<MapiAttachment> Attachments = new List<MapiAttachment>();
        [XmlElement(typeof(MapiContact)), XmlElement(typeof(MapiCalendar)), XmlElement(typeof(MapiTask))]
        public MapiMessageItemBase Item;

        public MapiMessageItemBase ToMapiMessageItem()
        {
            return Item;
        }

        /// <summary>
        /// options is ignored in this stub, unlike Aspose.Email, where MailConversionOptions steer
        /// the conversion.
        /// </summary>
        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            var mime = new MimeMessage();
            mime.From.Add(new MailboxAddress(SenderName ?? "", SenderEmailAddress ?? ""));
            foreach (MapiRecipient r in Recipients)
            {
                var list = r.RecipientType == MapiRecipientType.MAPI_TO ? mime.To : r.RecipientType == MapiRecipientType.MAPI_CC ? mime.Cc : mime.Bcc;
                list.Add(new MailboxAddress(r.DisplayName ?? "", r.EmailAddress ?? ""));
            }
            mime.Subject = Subject ?? "";
            mime.Date = DeliveryTime;
            var builder = new BodyBuilder { TextBody = Body };
            builder.HtmlBody = BodyType == BodyContentType.Html ? BodyHtml : BodyType == BodyContentType.Rtf ? RtfPipe.Rtf.ToHtml(BodyRtf) : null;
            foreach (MapiAttachment a in Attachments)
                builder.Attachments.Add(a.FileName, a.BinaryData);
            mime.Body = builder.ToMessageBody();
            return new MailMessage { Message = mime };
        }

        public void Save(string fileName, SaveOptions options)
        {
            ToMailMessage(new MailConversionOptions()).Message.WriteTo(fileName);
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    using Aspose.Email.Mapi;

    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Contacts, Calendar, Tasks, DeletedItems, SentItems, Outbox, Journal }

    public class FolderInfoCollection : Collection<FolderInfo>
    {
        public FolderInfoCollection(IList<FolderInfo> list) : base(list) { }
    }

    public class MessageInfoCollection : Collection<MessageInfo>
    {
        public MessageInfoCollection(IList<MessageInfo> list) : base(list) { }
    }

    public class MessageInfo
    {
        internal MapiMessage Message;
    }

    public class FolderInfo
    {
        [XmlAttribute] public string DisplayName, ContainerClass, EntryId;
        [XmlElement("Folder")] public List<FolderInfo> Folders = new List<FolderInfo>();
        [XmlElement("Message")] public List<MapiMessage> Messages = new List<MapiMessage>();
        internal FolderInfo Parent;
        internal PersonalStorage Storage;

        public int ContentCount { get { return Messages.Count; } }

        public FolderInfoCollection GetSubFolders()
        {
            return new FolderInfoCollection(Folders.ToList());
        }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return Folders.ToList();
        }

        public string RetrieveFullPath()
        {
            return Parent == null ? DisplayName : Parent.RetrieveFullPath() + Path.DirectorySeparatorChar + DisplayName;
        }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            var folder = new FolderInfo { DisplayName = name, ContainerClass = containerClass, EntryId = Storage.NewId() };
            Folders.Add(folder);
            Storage.Attach(folder, this);
            return folder;
        }

        public MessageInfoCollection GetContents()
        {
            return new MessageInfoCollection(Messages.Select(m => new MessageInfo { Message = m }).ToList());
        }

        public void AddMessage(MapiMessage message)
        {
            Messages.Add(message);
            Storage.changed = true;
        }

        public void AddMapiMessageItem(MapiMessageItemBase item)
        {
            string kind = item is MapiContact ? "IPM.Contact" : item is MapiCalendar ? "IPM.Appointment" : "IPM.Task";
            string subject = item is MapiContact ? ((MapiContact)item).NameInfo.DisplayName : item.Subject;
            AddMessage(new MapiMessage { MessageClass = kind, Subject = subject, Body = item.Body, Item = item });
        }
    }

    public class StoreInfo
    {
        internal PersonalStorage Storage;

        public void ChangeDisplayName(string name)
        {
            Storage.Data.DisplayName = name;
            Storage.changed = true;
        }
    }

    [XmlRoot("PersonalStorage")]
    public class StoreData
    {
        [XmlAttribute] public string DisplayName;
        [XmlAttribute] public int LastId;
        public FolderInfo Root;
    }

    public class PersonalStorage : IDisposable
    {
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(StoreData));
        internal StoreData Data;
        internal bool changed;
        readonly string path;

        PersonalStorage(string path, StoreData data)
        {
            this.path = path;
            Data = data;
            Attach(data.Root, null);
        }

        public FolderInfo RootFolder { get { return Data.Root; } }

        public StoreInfo Store { get { return new StoreInfo { Storage = this }; } }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            var store = new PersonalStorage(path, new StoreData { Root = new FolderInfo { DisplayName = "ROOT_FOLDER", ContainerClass = "", EntryId = "0" } });
            store.changed = true;
            store.Dispose();
            store.changed = false;
            return store;
        }

        public static PersonalStorage FromFile(string path)
        {
            return FromFile(path, false);
        }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            using (var stream = File.OpenRead(path))
                return new PersonalStorage(path, (StoreData)serializer.Deserialize(stream));
        }

        internal string NewId()
        {
            changed = true;
            return (++Data.LastId).ToString();
        }

        internal void Attach(FolderInfo folder, FolderInfo parent)
        {
            folder.Parent = parent;
            folder.Storage = this;
            foreach (FolderInfo child in folder.Folders)
                Attach(child, folder);
        }

        public FolderInfo GetFolderById(string entryId)
        {
            return Find(Data.Root, entryId);
        }

        static FolderInfo Find(FolderInfo folder, string entryId)
        {
            if (folder.EntryId == entryId)
                return folder;
            return folder.Folders.Select(f => Find(f, entryId)).FirstOrDefault(f => f != null);
        }

        public MapiMessage ExtractMessage(MessageInfo info)
        {
            // Returns the very object held in the store, so repeated calls give the same instance,
            // and edits to it go to the file on a later save. Aspose.Email instead reads the
            // message out of the PST file.
            return info.Message;
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder type)
        {
            string[] classes = { "IPF.Contact", "IPF.Appointment", "IPF.Task", "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Journal" };
            return Data.Root.AddSubFolder(name, classes[(int)type]);
        }

        public void Dispose()
        {
            if (!changed)
                return;
            using (var stream = File.Create(path))
                serializer.Serialize(stream, Data);
            changed = false;
        }
    }
}

namespace Aspose.Email.Storage.Mbox
{
    public class MboxrdStorageWriter : IDisposable
    {
        readonly StreamWriter writer;

        public MboxrdStorageWriter(string path, bool leaveOpen)
        {
            writer = new StreamWriter(path, false, new UTF8Encoding(false)) { NewLine = "\n" };
        }

        public void WriteMessage(MailMessage message)
        {
            var stream = new MemoryStream();
            message.Message.WriteTo(new MimeKit.FormatOptions { NewLineFormat = MimeKit.NewLineFormat.Unix }, stream);
            string text = Encoding.UTF8.GetString(stream.ToArray());
            writer.WriteLine("From MAILER-DAEMON " + message.Message.Date.UtcDateTime.ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteLine(Regex.Replace(text.TrimEnd('\n'), "^(>*From )", ">$1", RegexOptions.Multiline));
            writer.WriteLine();
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }
}
