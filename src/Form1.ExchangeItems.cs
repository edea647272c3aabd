/*
 * Copies contact, appointment, note and task items, read through Aspose.Email's MAPI types, into a
 * mailbox folder through the EWS managed API, and also sets form state for registered or
 * evaluation mode and for busy or idle display. Each item method builds a new EWS item bound to
 * the shared exchangeService field, fills it from the MapiMessage inside guarded blocks, and then
 * calls Save on the target folder. Errors raised while filling fields are swallowed, while errors
 * from Save, or from steps outside the inner guards, are shown to the user in a message box.
 * fZjwJ0XktF reads the mode string that ABPwcNtgT8 writes, so its alert text follows whichever
 * activation result was stored last. ShowWorking and ShowIdle toggle the same cursor, progress
 * style and tree-enabled state in opposite directions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;

using System.Management;

using BradeFen;
using Aspose.Email.Mapi;
using Microsoft.Exchange.WebServices.Data;

namespace BradeFen
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// NoInlining stops the JIT from folding this handler into its callers, and every method in
        /// this part of the class carries the same attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBuyClick(object sender, EventArgs e)
        {
            // Passes the stored purchase address to Process.Start, which hands it to the shell so
            // that the system's default handler opens it.
            System.Diagnostics.Process.Start(En2ciM83iC.pd_buyurl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBuyLinkClick(object sender, EventArgs e)
        {
            // Opens the same address as OnBuyClick, so the buy button and the buy link act the
            // same way.
            System.Diagnostics.Process.Start(En2ciM83iC.pd_buyurl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHelpClick(object sender, EventArgs e)
        {
            // Opens the stored help address through the shell in the same way as the purchase
            // handlers.
            System.Diagnostics.Process.Start(En2ciM83iC.pd_helpurl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnActivateClick(object sender, EventArgs e)
        {
            // Hands the work to ShowActivationForm. The result of activation is applied to the
            // window by ABPwcNtgT8, not here.
            ShowActivationForm();
        }

        /// <summary>
        /// The body is empty, so moving the splitter runs only the control's built-in behaviour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
        }

        /// <summary>
        /// The body is empty, so the header is drawn only by its default painting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHeaderPaint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Builds an EWS Contact from a MAPI contact and saves it into folderId. Fields are copied
        /// in four independently guarded groups (names, work and addresses, e-mail addresses,
        /// phones and misc), so a throw in one group skips only the rest of that group. Save still
        /// runs afterwards with whatever has been filled in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetContactMBX(FolderId folderId, MapiMessage message)
        {
            try
            {
                // Binding the contact to exchangeService is what lets Save at the end create it on
                // that service's mailbox.
                Microsoft.Exchange.WebServices.Data.Contact newcontact = new Microsoft.Exchange.WebServices.Data.Contact(exchangeService);

                // This cast sits outside every inner guard. If the message does not convert to a
                // MapiContact, the InvalidCastException reaches the outer catch, a message box is
                // shown, and nothing is saved.
                Aspose.Email.Mapi.MapiContact oldcontact = (MapiContact)message.ToMapiMessageItem();
                // The three address entries are created up front and always attached further down,
                // even when no source field filled them.
                Microsoft.Exchange.WebServices.Data.PhysicalAddressEntry pysical = new Microsoft.Exchange.WebServices.Data.PhysicalAddressEntry();
                Microsoft.Exchange.WebServices.Data.PhysicalAddressEntry Homepysical = new Microsoft.Exchange.WebServices.Data.PhysicalAddressEntry();
                Microsoft.Exchange.WebServices.Data.PhysicalAddressEntry Otherpysical = new Microsoft.Exchange.WebServices.Data.PhysicalAddressEntry();

                // The e-mail entries are attached only when a flag later in the method records
                // that a name or an address was found.
                Microsoft.Exchange.WebServices.Data.EmailAddress Email1 = new Microsoft.Exchange.WebServices.Data.EmailAddress();
                Microsoft.Exchange.WebServices.Data.EmailAddress Email2 = new Microsoft.Exchange.WebServices.Data.EmailAddress();
                Microsoft.Exchange.WebServices.Data.EmailAddress Email3 = new Microsoft.Exchange.WebServices.Data.EmailAddress();

                string displayname = oldcontact.NameInfo.DisplayName;
                // An empty display name is skipped, which leaves the contact's default display
                // name in place instead of overwriting it with an empty string.
                if ((!string.IsNullOrEmpty(displayname)))
                {
                    try
                    {
                        newcontact.DisplayName = displayname;

                    }
                    catch{}

                }

                // These name fields are copied without an emptiness check, so null values from the
                // source are assigned as they are. If any assignment throws, the rest of this
                // block is skipped, FileAsMapping included.
                try
                {
                    newcontact.GivenName = oldcontact.NameInfo.GivenName;
                    newcontact.MiddleName = oldcontact.NameInfo.MiddleName;
                    newcontact.Surname = oldcontact.NameInfo.Surname;
                    // LastCommaFirst files the contact under surname, then given name, for example
                    // "Smith, Anna".
                    newcontact.FileAsMapping = Microsoft.Exchange.WebServices.Data.FileAsMapping.LastCommaFirst;
                }catch{}
                //Work
                try
                {
                // One guard covers the work, personal and all three address sections. A throw
                // anywhere in it skips everything after it, including attaching the addresses to
                // the contact.
                string workcompany = oldcontact.ProfessionalInfo.CompanyName;
                if ((!string.IsNullOrEmpty(workcompany)))
                {
                    newcontact.CompanyName = workcompany;

                }
                string workdep = oldcontact.ProfessionalInfo.DepartmentName;
                if ((!string.IsNullOrEmpty(workdep)))
                {
                    newcontact.Department = workdep;

                }
                string workmanager = oldcontact.ProfessionalInfo.ManagerName;
                if ((!string.IsNullOrEmpty(workmanager)))
                {
                    newcontact.Manager = workmanager;

                }
                string workoffice = oldcontact.ProfessionalInfo.OfficeLocation;
                if ((!string.IsNullOrEmpty(workoffice)))
                {
                    newcontact.OfficeLocation = workoffice;

                }
                string workprofess = oldcontact.ProfessionalInfo.Profession;
                if ((!string.IsNullOrEmpty(workprofess)))
                {
                    newcontact.Profession = workprofess;

                }
                string worktitle = oldcontact.ProfessionalInfo.Title;
                if ((!string.IsNullOrEmpty(worktitle)))
                {
                    newcontact.JobTitle = worktitle;

                }
                string workassist = oldcontact.ProfessionalInfo.Assistant;
                if ((!string.IsNullOrEmpty(workassist)))
                {
                    newcontact.AssistantName = workassist;

                }
                string businessHomepage = oldcontact.PersonalInfo.BusinessHomePage;
                if ((!string.IsNullOrEmpty(businessHomepage)))
                {
                    newcontact.BusinessHomePage = businessHomepage;

                }
                string spousename = oldcontact.PersonalInfo.SpouseName;
                if ((!string.IsNullOrEmpty(spousename)))
                {
                    newcontact.SpouseName = spousename;

                }
                //Home
                string homeaadress = oldcontact.PhysicalAddresses.HomeAddress.Address;
                // The free-form Address value goes into Street first, and a non-empty Street value
                // further down overwrites it. For example, Address "1 Main St, Town" and Street "1
                // Main St" give Street "1 Main St".
                if ((!string.IsNullOrEmpty(homeaadress)))
                {
                    Homepysical.Street = homeaadress;

                }
                string homecity = oldcontact.PhysicalAddresses.HomeAddress.City;
                if ((!string.IsNullOrEmpty(homecity)))
                {
                    Homepysical.City = homecity;
                }
                string homecountry = oldcontact.PhysicalAddresses.HomeAddress.Country;
                if ((!string.IsNullOrEmpty(homecountry)))
                {
                    Homepysical.CountryOrRegion = homecountry;
                }
                string homecountrycode = oldcontact.PhysicalAddresses.HomeAddress.CountryCode;
                // The country code is used only when the country name is empty. Appending to the
                // unset CountryOrRegion yields just the code, so Country "" and CountryCode "DE"
                // give "DE".
                if ((!string.IsNullOrEmpty(homecountrycode)) && string.IsNullOrEmpty(homecountry))
                {
                    Homepysical.CountryOrRegion += homecountrycode;
                }
                string homezip = oldcontact.PhysicalAddresses.HomeAddress.PostalCode;
                if ((!string.IsNullOrEmpty(homezip)))
                {
                    Homepysical.PostalCode = homezip;
                }
                string homestate = oldcontact.PhysicalAddresses.HomeAddress.StateOrProvince;
                if ((!string.IsNullOrEmpty(homestate)))
                {
                    Homepysical.State = homestate;

                }
                string homestreet = oldcontact.PhysicalAddresses.HomeAddress.Street;
                if ((!string.IsNullOrEmpty(homestreet)))
                {
                    // Runs after the Address assignment, so when both values exist the dedicated
                    // Street value wins.
                    Homepysical.Street = homestreet;

                }
                //Work
                string businssaddress = oldcontact.PhysicalAddresses.WorkAddress.Address;
                if ((!string.IsNullOrEmpty(businssaddress)))
                {
                    // The business address follows the same Address-then-Street order as the home
                    // address, but it has no country-code fallback.
                    pysical.Street = businssaddress;

                }
                string businescity = oldcontact.PhysicalAddresses.WorkAddress.City;
                if ((!string.IsNullOrEmpty(businescity)))
                {
                    pysical.City = businescity;

                }
                string businescountry = oldcontact.PhysicalAddresses.WorkAddress.Country;
                if ((!string.IsNullOrEmpty(businescountry)))
                {
                    pysical.CountryOrRegion = businescountry;
                }
                string businesszip = oldcontact.PhysicalAddresses.WorkAddress.PostalCode;
                if ((!string.IsNullOrEmpty(businesszip)))
                {
                    pysical.PostalCode = businesszip;
                }
                string businesstate = oldcontact.PhysicalAddresses.WorkAddress.StateOrProvince;
                if ((!string.IsNullOrEmpty(businesstate)))
                {
                    pysical.State = businesstate;

                }
                string businesstreet = oldcontact.PhysicalAddresses.WorkAddress.Street;
                if ((!string.IsNullOrEmpty(businesstreet)))
                {
                    // Overrides any value placed in Street from the free-form business Address.
                    pysical.Street = businesstreet;

                }
                //Other
                string otheraddress = oldcontact.PhysicalAddresses.OtherAddress.Address;
                if ((!string.IsNullOrEmpty(otheraddress)))
                {
                    // The other address uses the same Address-then-Street order, and it also has
                    // no country-code fallback.
                    Otherpysical.Street = otheraddress;

                }
                string othercity = oldcontact.PhysicalAddresses.OtherAddress.City;
                if ((!string.IsNullOrEmpty(othercity)))
                {
                    Otherpysical.City = othercity;
                }
                string othercountry = oldcontact.PhysicalAddresses.OtherAddress.Country;
                if ((!string.IsNullOrEmpty(othercountry)))
                {
                    Otherpysical.CountryOrRegion = othercountry;
                }
                string otherzip = oldcontact.PhysicalAddresses.OtherAddress.PostalCode;
                if ((!string.IsNullOrEmpty(otherzip)))
                {
                    Otherpysical.PostalCode = otherzip;
                }
                string otherstate = oldcontact.PhysicalAddresses.OtherAddress.StateOrProvince;
                if ((!string.IsNullOrEmpty(otherstate)))
                {
                    Otherpysical.State = otherstate;
                }
                string otherstreet = oldcontact.PhysicalAddresses.OtherAddress.Street;
                if ((!string.IsNullOrEmpty(otherstreet)))
                {
                    Otherpysical.Street = otherstreet;
                }

                // All three slots are written on every pass through this block. An entry with no
                // fields set is still assigned to its key.
                newcontact.PhysicalAddresses[Microsoft.Exchange.WebServices.Data.PhysicalAddressKey.Home] = Homepysical;
                newcontact.PhysicalAddresses[Microsoft.Exchange.WebServices.Data.PhysicalAddressKey.Business] = pysical;
                newcontact.PhysicalAddresses[Microsoft.Exchange.WebServices.Data.PhysicalAddressKey.Other] = Otherpysical;
                }catch{}
                try
                {
                // Each flag turns true when either the display name or the address is present.
                // Email2 with only an address, for example, is still attached, with its Name left
                // unset.
                bool hasEmail1 = false;
                string email1displayname = oldcontact.ElectronicAddresses.Email1.DisplayName;
                if ((!string.IsNullOrEmpty(email1displayname)))
                {
                    Email1.Name = email1displayname;
                    hasEmail1 = true;
                }
                string email1address = oldcontact.ElectronicAddresses.Email1.EmailAddress;
                if ((!string.IsNullOrEmpty(email1address)))
                {
                    Email1.Address = email1address;
                    hasEmail1 = true;
                }
                bool hasEmail2 = false;
                string email2displayname = oldcontact.ElectronicAddresses.Email2.DisplayName;
                if ((!string.IsNullOrEmpty(email2displayname)))
                {
                    Email2.Name = email2displayname;
                    hasEmail2 = true;
                }
                string email2address = oldcontact.ElectronicAddresses.Email2.EmailAddress;
                if ((!string.IsNullOrEmpty(email2address)))
                {
                    Email2.Address = email2address;
                    hasEmail2 = true;
                }
                bool hasEmail3 = false;
                string email3displayname = oldcontact.ElectronicAddresses.Email3.DisplayName;
                if ((!string.IsNullOrEmpty(email3displayname)))
                {
                    Email3.Name = email3displayname;
                    hasEmail3 = true;
                }
                string email3address = oldcontact.ElectronicAddresses.Email3.EmailAddress;
                if ((!string.IsNullOrEmpty(email3address)))
                {
                    Email3.Address = email3address;
                    hasEmail3 = true;
                }
                // Only flagged entries are written, so an empty source slot adds no e-mail entry
                // to the contact.
                if (hasEmail1)
                {
                    newcontact.EmailAddresses[Microsoft.Exchange.WebServices.Data.EmailAddressKey.EmailAddress1] = Email1;
                }
                if (hasEmail2)
                {
                    newcontact.EmailAddresses[Microsoft.Exchange.WebServices.Data.EmailAddressKey.EmailAddress2] = Email2;
                }
                if (hasEmail3)
                {
                    newcontact.EmailAddresses[Microsoft.Exchange.WebServices.Data.EmailAddressKey.EmailAddress3] = Email3;
                }
                }catch{}
                // Every phone number is set only when it is non-empty. The two fax numbers come
                // from ElectronicAddresses rather than Telephones. A throw here also skips
                // initials, nickname and body, because they share this guard.
                try
                {
                string telassistant = oldcontact.Telephones.AssistantTelephoneNumber;
                if ((!string.IsNullOrEmpty(telassistant)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.AssistantPhone] = telassistant;
                }
                string telbusiness2 = oldcontact.Telephones.Business2TelephoneNumber;
                if ((!string.IsNullOrEmpty(telbusiness2)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.BusinessPhone2] = telbusiness2;
                }
                string telbusiness = oldcontact.Telephones.BusinessTelephoneNumber;
                if ((!string.IsNullOrEmpty(telbusiness)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.BusinessPhone] = telbusiness;
                }
                string telcallback = oldcontact.Telephones.CallbackTelephoneNumber;
                if ((!string.IsNullOrEmpty(telcallback)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.Callback] = telcallback;
                }
                // Home fax is read from the source's electronic addresses but stored among the EWS
                // phone numbers, since EWS keeps faxes under PhoneNumberKey.
                string telhomefax = oldcontact.ElectronicAddresses.HomeFax.FaxNumber;
                if ((!string.IsNullOrEmpty(telhomefax)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.HomeFax] = telhomefax;
                }
                string telbusinessfax = oldcontact.ElectronicAddresses.BusinessFax.FaxNumber;
                if ((!string.IsNullOrEmpty(telbusinessfax)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.BusinessFax] = telbusinessfax;
                }
                string telcar = oldcontact.Telephones.CarTelephoneNumber;
                if ((!string.IsNullOrEmpty(telcar)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.CarPhone] = telcar;
                }
                string telcompany = oldcontact.Telephones.CompanyMainTelephoneNumber;
                if ((!string.IsNullOrEmpty(telcompany)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.CompanyMainPhone] = telcompany;
                }
                string telhome2 = oldcontact.Telephones.Home2TelephoneNumber;
                if ((!string.IsNullOrEmpty(telhome2)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.HomePhone2] = telhome2;
                }
                string telhome = oldcontact.Telephones.HomeTelephoneNumber;
                if ((!string.IsNullOrEmpty(telhome)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.HomePhone] = telhome;
                }
                string telisdn = oldcontact.Telephones.IsdnNumber;
                if ((!string.IsNullOrEmpty(telisdn)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.Isdn] = telisdn;
                }
                string telmobile = oldcontact.Telephones.MobileTelephoneNumber;
                if ((!string.IsNullOrEmpty(telmobile)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.MobilePhone] = telmobile;
                }
                string telother = oldcontact.Telephones.OtherTelephoneNumber;
                if ((!string.IsNullOrEmpty(telother)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.OtherTelephone] = telother;
                }
                string telpager = oldcontact.Telephones.PagerTelephoneNumber;
                if ((!string.IsNullOrEmpty(telpager)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.Pager] = telpager;
                }
                string telprimary = oldcontact.Telephones.PrimaryTelephoneNumber;
                if ((!string.IsNullOrEmpty(telprimary)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.PrimaryPhone] = telprimary;
                }
                string telradio = oldcontact.Telephones.RadioTelephoneNumber;
                if ((!string.IsNullOrEmpty(telradio)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.RadioPhone] = telradio;
                }
                string teltelex = oldcontact.Telephones.TelexNumber;
                if ((!string.IsNullOrEmpty(teltelex)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.Telex] = teltelex;
                }
                string telttytdd = oldcontact.Telephones.TtyTddPhoneNumber;
                if ((!string.IsNullOrEmpty(telttytdd)))
                {
                    newcontact.PhoneNumbers[Microsoft.Exchange.WebServices.Data.PhoneNumberKey.TtyTddPhone] = telttytdd;
                }
                string initials = oldcontact.NameInfo.Initials;
                if ((!string.IsNullOrEmpty(initials)))
                {
                    newcontact.Initials = initials;
                }
                string nickname = oldcontact.NameInfo.Nickname;
                if ((!string.IsNullOrEmpty(nickname)))
                {
                    newcontact.NickName = nickname;
                }
                // The MAPI body text is assigned directly, and the string converts implicitly into
                // an EWS message body.
                string body = oldcontact.Body;
                if ((!string.IsNullOrEmpty(body)))
                {
                    newcontact.Body = body;
                }
                }catch{}
                try
                {
                // Save sends the new contact to the server into folderId. A failure is shown to
                // the user, and the method then returns normally with no retry.
                newcontact.Save(folderId);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }

            catch (Exception ex)
            {
                // This catch handles failures outside the inner guards, mainly constructing the
                // contact and the cast to MapiContact.
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Creates an EWS Appointment from a MAPI calendar item and saves it into folderId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAppointmentMBX(FolderId folderId, MapiMessage message)
        {
            try
            {
                Microsoft.Exchange.WebServices.Data.Appointment newAppointment = new Microsoft.Exchange.WebServices.Data.Appointment(exchangeService);

                try
                {

                    // Unlike the contact and task methods, the cast is inside the swallowing
                    // guard. A message that is not a calendar item leaves the appointment empty,
                    // and the empty appointment is still saved below.
                    Aspose.Email.Mapi.MapiCalendar mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();


                    newAppointment.Body = mapiCalendar.Body;
                    // Each attachment has its own guard, so an attachment that fails to add is
                    // dropped while the others are still copied.
                    if (mapiCalendar.Attachments.Count > 0)
                    {
                        foreach (Aspose.Email.Mapi.MapiAttachment attachment in mapiCalendar.Attachments)
                        {
                            try
                            {
                                newAppointment.Attachments.AddFileAttachment(attachment.FileName, attachment.BinaryData);
                            }
                            catch { }
                        }
                    }
                    // Start, Subject, Location and End share a guard with the body and
                    // attachments. A throw at any of them leaves the later fields unset, but the
                    // appointment is still saved.
                    newAppointment.Start = mapiCalendar.StartDate;
                    newAppointment.Subject = mapiCalendar.Subject;
                    newAppointment.Location = mapiCalendar.Location;
                    newAppointment.End = mapiCalendar.EndDate;
                   
                }
                catch { }
                try
                {

                    // The appointment is saved whether or not the fields above were filled. Server
                    // errors are reported in a message box.
                    newAppointment.Save(folderId);


                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Stores a message as an EWS EmailMessage in folderId, using the source subject and a
        /// plain-text body, with its item class set from MarkupConverter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setNotes(FolderId folderId, MapiMessage message)
        {
            try
            {

                Microsoft.Exchange.WebServices.Data.EmailMessage newMessage = new Microsoft.Exchange.WebServices.Data.EmailMessage(exchangeService);



                try
                {
                    // The body is always marked as plain text, so any formatting in the source is
                    // not kept.
                    newMessage.Body = new Microsoft.Exchange.WebServices.Data.MessageBody(Microsoft.Exchange.WebServices.Data.BodyType.Text, message.Body);
                    // The string returned by CheckConvert for this fixed argument becomes the item
                    // class, and the item class decides how the mailbox treats the saved item.
                    newMessage.ItemClass = MarkupConverter.MarkupConverter.CheckConvert(4110);

                    newMessage.Subject = message.Subject;

                }
                catch { }
                try
                {

                    // Save on an EmailMessage stores it in the folder without sending it. If the
                    // body, item class or subject step threw above, the item is saved without
                    // those values.
                    newMessage.Save(folderId);


                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Creates an EWS Task from a MAPI task and saves it into folderId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTaskMBX(FolderId folderId, MapiMessage message)
        {
            try
            {
                Microsoft.Exchange.WebServices.Data.Task newTask = new Microsoft.Exchange.WebServices.Data.Task(exchangeService);

                // The cast is outside the inner guard. A non-task message goes to the outer catch,
                // which shows the error, and nothing is saved.
                Aspose.Email.Mapi.MapiTask mapiTask = (MapiTask)message.ToMapiMessageItem();
                try
                {
                    newTask.Body = mapiTask.Body;

                    // Each attachment is added under its own guard, so one failure does not stop
                    // the rest from being copied.
                    if (mapiTask.Attachments.Count > 0)
                    {
                        foreach (Aspose.Email.Mapi.MapiAttachment attachment in mapiTask.Attachments)
                        {
                            try
                            {
                                newTask.Attachments.AddFileAttachment(attachment.FileName, attachment.BinaryData);
                            }
                            catch { }
                        }
                    }

                    // The dates are copied after the body and attachments in the same guard. A
                    // throw before them leaves the dates unset on the saved task.
                    newTask.StartDate = mapiTask.StartDate;
                    newTask.Subject = mapiTask.Subject;
                    newTask.DueDate = mapiTask.DueDate;
                }
                catch { }
                try
                {

                    // Saves the task into folderId, and any server error is shown in a message
                    // box.
                    newTask.Save(folderId);


                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Performs the same steps as SetTaskMBX: cast outside the guard, body, individually
        /// guarded attachments, start date, subject, due date, then save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TeyO1mkpA(FolderId folderId, MapiMessage message)
        {
            try
            {
                Microsoft.Exchange.WebServices.Data.Task newTask = new Microsoft.Exchange.WebServices.Data.Task(exchangeService);

                Aspose.Email.Mapi.MapiTask mapiTask = (MapiTask)message.ToMapiMessageItem();
                try
                {
                    newTask.Body = mapiTask.Body;

                    if (mapiTask.Attachments.Count > 0)
                    {
                        foreach (Aspose.Email.Mapi.MapiAttachment attachment in mapiTask.Attachments)
                        {
                            try
                            {
                                newTask.Attachments.AddFileAttachment(attachment.FileName, attachment.BinaryData);
                            }
                            catch { }
                        }
                    }

                    newTask.StartDate = mapiTask.StartDate;
                    newTask.Subject = mapiTask.Subject;
                    newTask.DueDate = mapiTask.DueDate;
                }
                catch { }
                try
                {

                    newTask.Save(folderId);


                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies the result of software_activation to the window. It stores the mode string, adds
        /// a suffix to the title, and shows four controls in evaluation mode or hides them once
        /// registered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ABPwcNtgT8()
        {
            if (!software_activation())
            {
                // fZjwJ0XktF compares against this exact literal, so the two spellings must stay
                // identical or the evaluation message is never chosen.
                yFDc6BNgcx = "evaluvation";
                Text = En2ciM83iC.pd_title + " (Trail Version)";
                DkUw1LrEL3.Visible = true;
                FdqwKDK9T2.Visible = true;
                mZCwjoM5GZ.Visible = true;
                O7ewTakImm.Visible = true;
            }
            else
            {
                // Any value other than the evaluation literal makes fZjwJ0XktF clear the alert's
                // trial message.
                yFDc6BNgcx = "full";
                Text = En2ciM83iC.pd_title + " (Registered Version)";
                DkUw1LrEL3.Visible = false;
                FdqwKDK9T2.Visible = false;
                mZCwjoM5GZ.Visible = false;
                O7ewTakImm.Visible = false;
            }
        }
        

        /// <summary>
        /// Chooses the alert form's trial message from the stored mode and disables the folder
        /// tree. ShowIdle is the method here that enables the tree again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fZjwJ0XktF()
        {
            // A plain string comparison against the literal written by ABPwcNtgT8. An unset mode
            // falls into the else branch and clears the message.
            if (yFDc6BNgcx == "evaluvation")
                alertForm.trailMessage1 = "It is a trail version and it converts only 15 percentage only";
            else
                alertForm.trailMessage1 = "";

            folderTreeView.Enabled = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnCheckUpdateClosed(object sender, FormClosedEventArgs e)
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnAboutClosed(object sender, FormClosedEventArgs e)
        {

        }
        /// <summary>
        /// Puts the alert's progress bar into marquee mode, which animates without showing an
        /// amount completed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sMqw2AiTt1()
        {
            alertForm.ProgressStyle = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Sets the same marquee style as sMqw2AiTt1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void lWNwrmN9Kw()
        {
            alertForm.ProgressStyle = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Enters the busy state. It shows the wait cursor, switches the progress bar to blocks so
        /// it can show a position, and disables the folder tree so no new selection can start
        /// during the work.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWorking()
        {
            this.Cursor = Cursors.WaitCursor;
            alertForm.ProgressStyle = ProgressBarStyle.Blocks;
       
            folderTreeView.Enabled = false;
            
        }
        /// <summary>
        /// Reverses ShowWorking. It enables the tree, restores the default cursor, and returns the
        /// progress bar to marquee.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowIdle()
        {
            folderTreeView.Enabled = true; 
            this.Cursor = Cursors.Default;
            alertForm.ProgressStyle = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Switches to blocks without touching the cursor or the tree, unlike ShowWorking.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBlocksProgressStyle()
        {
            alertForm.ProgressStyle = ProgressBarStyle.Blocks;
        }
        
        /// <summary>
        /// Sets marquee style only, leaving the cursor and the tree as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void yE3wwwH2Wt()
        {
            alertForm.ProgressStyle = ProgressBarStyle.Marquee;
        }
    }
}
