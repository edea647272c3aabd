/*
 * Fills the preview pane for a message chosen in the list. Sender, subject and date come from the
 * list header, recipients are grouped by type, attachments are copied to the temp folder and
 * listed with icons, and the body is saved to a fixed temp file. Messages whose class selects one
 * of three branches are converted to MapiContact, MapiCalendar or MapiTask. Those branches build a
 * details file field by field, plus a wrapper page in workFolder that names both the details file
 * and the body file, and show that page. Other messages show the body file directly in
 * previewBrowser.
 */
using System.Runtime.CompilerServices;
using Aspose.Email.Mapi;
using T8XSL0D62PZ58aBEev;

namespace BradeFen
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// A null header does nothing; any failure along the way is shown in a message box by the
		/// catch at the end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowMessagePreview(ExMailHeaderClass header)
		{
		    if (header != null)
		    {
		        try
		        {
		            // szNo must parse as an integer; a non-numeric value throws FormatException
		            // and ends in that catch. It indexes listedMessages when the selected folder
		            // has no MessageList, and that folder's MessageList otherwise.
		            int index = int.Parse(header.szNo);
		            MapiMessage message = null;
		            if (selectedFolder.MessageList == null)
		                message = listedMessages[index];
		            else
		                message = selectedFolder.MessageList[index];
		            if (message != null)
		            {
						// Sender, subject and date are taken from the header rather than from the
						// message, so they match the list row.
						fromTextBox.Text = header.szFrom;
						subjectTextBox.Text = header.szSubject;
						dateTextBox.Text = header.szDate;

		                string toText = "", ccText = "", bccText = "";
		                try
		                {
		                    // Each recipient is appended as display name, the string from
		                    // JJFr62BHTv(10260), the address, then the string from
		                    // JJFr62BHTv(11494). An error part way keeps whatever text was
		                    // gathered before it.
		                    foreach (var recipient in message.Recipients)
		                    {
		                        if (recipient.RecipientType == MapiRecipientType.MAPI_TO)
		                            toText = toText + recipient.DisplayName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(10260) + recipient.EmailAddress + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11494);
		                        if (recipient.RecipientType == MapiRecipientType.MAPI_CC)
		                            ccText = ccText + recipient.DisplayName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(10260) + recipient.EmailAddress + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11494);
		                        if (recipient.RecipientType == MapiRecipientType.MAPI_BCC)
		                            bccText = bccText + recipient.DisplayName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(10260) + recipient.EmailAddress + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11494);
		                    }
		                }
		                catch
		                {
		                }
						toTextBox.Text = toText;
						ccTextBox.Text = ccText;

						// The list is cleared first so a previous message's attachments do not
						// remain.
						attachmentListView.Items.Clear();
		                if (message.Attachments.Count > 0)
		                {
		                    foreach (var attachment in message.Attachments)
		                    {
		                        try
		                        {
		                            // Each attachment is saved under its bare file name directly
		                            // in the temp folder: GetFileName turns "docs\a.pdf" into
		                            // a.pdf. The resolved path must be longer than the temp folder
		                            // and start with it, otherwise the attachment is skipped. An
		                            // empty name resolves to the folder itself and is skipped that
		                            // way. Attachments with the same name write to one file, and
		                            // the last one wins.
		                            string tempFolder = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
		                            string attachmentPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(tempFolder, System.IO.Path.GetFileName(attachment.FileName)));
		                            if (attachmentPath.Length <= tempFolder.Length || !attachmentPath.StartsWith(tempFolder, System.StringComparison.OrdinalIgnoreCase))
		                                continue;
		                            // The entry is listed whatever WriteMessageFile returns, with
		                            // an icon from attachmentIcons for the saved path.
		                            WriteMessageFile(attachmentPath, attachment.BinaryData);
									attachmentListView.Items.Add(attachment.FileName, attachmentIcons.AddFileIcon(attachmentPath));
		                        }
		                        catch (System.Exception ex)
		                        {
		                            System.Windows.Forms.MessageBox.Show(ex.Message);
		                        }
		                    }
		                }
		                // The body goes to one fixed temp file per body kind, so each preview
		                // overwrites the previous one.
		                string bodyPath = System.IO.Path.GetTempPath();
		                // HTML bodies are written as is under the JJFr62BHTv(11502) name.
		                if (message.BodyType == BodyContentType.Html)
		                {
		                    bodyPath += XTpr2qXqDALAeIFfWL.JJFr62BHTv(11502);
		                    System.IO.File.WriteAllText(bodyPath, message.BodyHtml);
		                }
		                else if (message.BodyType == BodyContentType.PlainText)
		                {
		                    // Plain-text bodies get their own name from JJFr62BHTv(11524).
		                    bodyPath += XTpr2qXqDALAeIFfWL.JJFr62BHTv(11524);
		                    System.IO.File.WriteAllText(bodyPath, message.Body);
		                }
		                else
		                {
		                    // Any other body type is treated as RTF, converted to HTML and written
		                    // under the same name as HTML bodies; ConvertRtfToHtml returns "" on
		                    // failure, which gives an empty file.
		                    bodyPath += XTpr2qXqDALAeIFfWL.JJFr62BHTv(11502);
		                    System.IO.File.WriteAllText(bodyPath, ConvertRtfToHtml(message.BodyRtf));
		                }

		                // The lowered message class is tested against three strings in order, and
		                // the first match picks a branch. A class matching none shows only the
		                // body.
		                if (message.MessageClass.ToLower().Contains(XTpr2qXqDALAeIFfWL.JJFr62BHTv(11544)))
		                {
		                    string contactText = "";
		                    // The cast to MapiContact throws if the converted item is of another
		                    // kind, which ends in the outer catch.
		                    MapiContact contact = (MapiContact)message.ToMapiMessageItem();
		                    // Every contact field follows one pattern: a value that is neither
		                    // null nor empty is appended as a label string, the value, and the
		                    // string from JJFr62BHTv(11608). Absent fields leave nothing, and
		                    // entries appear in the order of these checks.
		                    string displayName = contact.NameInfo.DisplayName;
		                    if (!string.IsNullOrEmpty(displayName))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11562) + displayName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // Company, department, manager, office, profession, title and
		                    // assistant are read from ProfessionalInfo; each is added on its own,
		                    // so a contact with only a company gets one entry from this group.
		                    string companyName = contact.ProfessionalInfo.CompanyName;
		                    if (!string.IsNullOrEmpty(companyName))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11620) + companyName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string departmentName = contact.ProfessionalInfo.DepartmentName;
		                    if (!string.IsNullOrEmpty(departmentName))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11666) + departmentName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string managerName = contact.ProfessionalInfo.ManagerName;
		                    if (!string.IsNullOrEmpty(managerName))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11718) + managerName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string officeLocation = contact.ProfessionalInfo.OfficeLocation;
		                    if (!string.IsNullOrEmpty(officeLocation))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11764) + officeLocation + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string profession = contact.ProfessionalInfo.Profession;
		                    if (!string.IsNullOrEmpty(profession))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11816) + profession + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string title = contact.ProfessionalInfo.Title;
		                    if (!string.IsNullOrEmpty(title))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11860) + title + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string assistant = contact.ProfessionalInfo.Assistant;
		                    if (!string.IsNullOrEmpty(assistant))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11894) + assistant + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // The two home pages and the spouse name are read from PersonalInfo.
		                    string personalHomePage = contact.PersonalInfo.PersonalHomePage;
		                    if (!string.IsNullOrEmpty(personalHomePage))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11936) + personalHomePage + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string businessHomePage = contact.PersonalInfo.BusinessHomePage;
		                    if (!string.IsNullOrEmpty(businessHomePage))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11992) + businessHomePage + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string spouseName = contact.PersonalInfo.SpouseName;
		                    if (!string.IsNullOrEmpty(spouseName))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12048) + spouseName + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // HomeAddress gives up to eight entries, from the combined Address
		                    // through Street, each checked separately. A contact with only a city
		                    // and postal code yields just those two.
		                    string homeAddress = contact.PhysicalAddresses.HomeAddress.Address;
		                    if (!string.IsNullOrEmpty(homeAddress))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12092) + homeAddress + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homeCity = contact.PhysicalAddresses.HomeAddress.City;
		                    if (!string.IsNullOrEmpty(homeCity))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12154) + homeCity + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homeCountry = contact.PhysicalAddresses.HomeAddress.Country;
		                    if (!string.IsNullOrEmpty(homeCountry))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12210) + homeCountry + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homeCountryCode = contact.PhysicalAddresses.HomeAddress.CountryCode;
		                    if (!string.IsNullOrEmpty(homeCountryCode))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12272) + homeCountryCode + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homePostalCode = contact.PhysicalAddresses.HomeAddress.PostalCode;
		                    if (!string.IsNullOrEmpty(homePostalCode))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12342) + homePostalCode + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homePostOfficeBox = contact.PhysicalAddresses.HomeAddress.PostOfficeBox;
		                    if (!string.IsNullOrEmpty(homePostOfficeBox))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12410) + homePostOfficeBox + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homeState = contact.PhysicalAddresses.HomeAddress.StateOrProvince;
		                    if (!string.IsNullOrEmpty(homeState))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12484) + homeState + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homeStreet = contact.PhysicalAddresses.HomeAddress.Street;
		                    if (!string.IsNullOrEmpty(homeStreet))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12562) + homeStreet + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // WorkAddress repeats the same eight checks with its own label
		                    // strings, starting at JJFr62BHTv(12622).
		                    string workAddress = contact.PhysicalAddresses.WorkAddress.Address;
		                    if (!string.IsNullOrEmpty(workAddress))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12622) + workAddress + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string workCity = contact.PhysicalAddresses.WorkAddress.City;
		                    if (!string.IsNullOrEmpty(workCity))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12684) + workCity + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string workCountry = contact.PhysicalAddresses.WorkAddress.Country;
		                    if (!string.IsNullOrEmpty(workCountry))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12740) + workCountry + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string workCountryCode = contact.PhysicalAddresses.WorkAddress.CountryCode;
		                    if (!string.IsNullOrEmpty(workCountryCode))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12802) + workCountryCode + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string workPostalCode = contact.PhysicalAddresses.WorkAddress.PostalCode;
		                    if (!string.IsNullOrEmpty(workPostalCode))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12872) + workPostalCode + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string workPostOfficeBox = contact.PhysicalAddresses.WorkAddress.PostOfficeBox;
		                    if (!string.IsNullOrEmpty(workPostOfficeBox))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(12940) + workPostOfficeBox + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string workState = contact.PhysicalAddresses.WorkAddress.StateOrProvince;
		                    if (!string.IsNullOrEmpty(workState))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13014) + workState + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string workStreet = contact.PhysicalAddresses.WorkAddress.Street;
		                    if (!string.IsNullOrEmpty(workStreet))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13092) + workStreet + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // OtherAddress is the third block of eight independent checks, with
		                    // labels starting at JJFr62BHTv(13152).
		                    string otherAddress = contact.PhysicalAddresses.OtherAddress.Address;
		                    if (!string.IsNullOrEmpty(otherAddress))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13152) + otherAddress + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherCity = contact.PhysicalAddresses.OtherAddress.City;
		                    if (!string.IsNullOrEmpty(otherCity))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13216) + otherCity + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherCountry = contact.PhysicalAddresses.OtherAddress.Country;
		                    if (!string.IsNullOrEmpty(otherCountry))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13274) + otherCountry + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherCountryCode = contact.PhysicalAddresses.OtherAddress.CountryCode;
		                    if (!string.IsNullOrEmpty(otherCountryCode))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13338) + otherCountryCode + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherPostalCode = contact.PhysicalAddresses.OtherAddress.PostalCode;
		                    if (!string.IsNullOrEmpty(otherPostalCode))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13410) + otherPostalCode + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherPostOfficeBox = contact.PhysicalAddresses.OtherAddress.PostOfficeBox;
		                    if (!string.IsNullOrEmpty(otherPostOfficeBox))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13480) + otherPostOfficeBox + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherState = contact.PhysicalAddresses.OtherAddress.StateOrProvince;
		                    if (!string.IsNullOrEmpty(otherState))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13556) + otherState + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherStreet = contact.PhysicalAddresses.OtherAddress.Street;
		                    if (!string.IsNullOrEmpty(otherStreet))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13636) + otherStreet + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // Up to three e-mail slots follow, each giving a name entry and an
		                    // address entry; a slot with only an address yields one entry.
		                    string email1Name = contact.ElectronicAddresses.Email1.DisplayName;
		                    if (!string.IsNullOrEmpty(email1Name))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13698) + email1Name + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string email1Address = contact.ElectronicAddresses.Email1.EmailAddress;
		                    if (!string.IsNullOrEmpty(email1Address))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13758) + email1Address + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string email2Name = contact.ElectronicAddresses.Email2.DisplayName;
		                    if (!string.IsNullOrEmpty(email2Name))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13820) + email2Name + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string email2Address = contact.ElectronicAddresses.Email2.EmailAddress;
		                    if (!string.IsNullOrEmpty(email2Address))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13880) + email2Address + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string email3Name = contact.ElectronicAddresses.Email3.DisplayName;
		                    if (!string.IsNullOrEmpty(email3Name))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(13942) + email3Name + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string email3Address = contact.ElectronicAddresses.Email3.EmailAddress;
		                    if (!string.IsNullOrEmpty(email3Address))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14002) + email3Address + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // Phone numbers come from Telephones, but the two fax numbers among
		                    // them come from ElectronicAddresses.HomeFax and BusinessFax.
		                    string assistantPhone = contact.Telephones.AssistantTelephoneNumber;
		                    if (!string.IsNullOrEmpty(assistantPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14064) + assistantPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string business2Phone = contact.Telephones.Business2TelephoneNumber;
		                    if (!string.IsNullOrEmpty(business2Phone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14136) + business2Phone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string businessPhone = contact.Telephones.BusinessTelephoneNumber;
		                    if (!string.IsNullOrEmpty(businessPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14208) + businessPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string callbackPhone = contact.Telephones.CallbackTelephoneNumber;
		                    if (!string.IsNullOrEmpty(callbackPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14278) + callbackPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homeFax = contact.ElectronicAddresses.HomeFax.FaxNumber;
		                    if (!string.IsNullOrEmpty(homeFax))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14348) + homeFax + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string businessFax = contact.ElectronicAddresses.BusinessFax.FaxNumber;
		                    if (!string.IsNullOrEmpty(businessFax))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14406) + businessFax + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string carPhone = contact.Telephones.CarTelephoneNumber;
		                    if (!string.IsNullOrEmpty(carPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14472) + carPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string companyMainPhone = contact.Telephones.CompanyMainTelephoneNumber;
		                    if (!string.IsNullOrEmpty(companyMainPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14532) + companyMainPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string home2Phone = contact.Telephones.Home2TelephoneNumber;
		                    if (!string.IsNullOrEmpty(home2Phone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14608) + home2Phone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string homePhone = contact.Telephones.HomeTelephoneNumber;
		                    if (!string.IsNullOrEmpty(homePhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14672) + homePhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string isdnNumber = contact.Telephones.IsdnNumber;
		                    if (!string.IsNullOrEmpty(isdnNumber))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14734) + isdnNumber + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string mobilePhone = contact.Telephones.MobileTelephoneNumber;
		                    if (!string.IsNullOrEmpty(mobilePhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14778) + mobilePhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string otherPhone = contact.Telephones.OtherTelephoneNumber;
		                    if (!string.IsNullOrEmpty(otherPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14844) + otherPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string pagerPhone = contact.Telephones.PagerTelephoneNumber;
		                    if (!string.IsNullOrEmpty(pagerPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14908) + pagerPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string primaryPhone = contact.Telephones.PrimaryTelephoneNumber;
		                    if (!string.IsNullOrEmpty(primaryPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(14972) + primaryPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string radioPhone = contact.Telephones.RadioTelephoneNumber;
		                    if (!string.IsNullOrEmpty(radioPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15040) + radioPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string telexNumber = contact.Telephones.TelexNumber;
		                    if (!string.IsNullOrEmpty(telexNumber))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15104) + telexNumber + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string ttyTddPhone = contact.Telephones.TtyTddPhoneNumber;
		                    if (!string.IsNullOrEmpty(ttyTddPhone))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15150) + ttyTddPhone + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // Initials and nickname from NameInfo are added last, although the
		                    // display name from the same group opened the text.
		                    string initials = contact.NameInfo.Initials;
		                    if (!string.IsNullOrEmpty(initials))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15208) + initials + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string nickname = contact.NameInfo.Nickname;
		                    if (!string.IsNullOrEmpty(nickname))
		                        contactText = contactText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15248) + nickname + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    // The details text is written as UTF-8 to workFolder plus the
		                    // JJFr62BHTv(15288) name, replacing any earlier copy. The calendar and
		                    // task branches use the same file, so only the latest preview's
		                    // details remain.
		                    string detailsPath = workFolder + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15288);
		                    if (System.IO.File.Exists(detailsPath))
		                        System.IO.File.Delete(detailsPath);
		                    using (var detailsWriter = new System.IO.StreamWriter(detailsPath, false, System.Text.Encoding.UTF8))
		                    {
		                        detailsWriter.Write(contactText);
		                        detailsWriter.Close();
		                    }
		                    string pagePath = "";
		                    // The page is JJFr62BHTv(15310), then the details path and the body
		                    // path, each placed between JJFr62BHTv(15360) and JJFr62BHTv(15388),
		                    // then JJFr62BHTv(15396). It therefore names both files by path and
		                    // does not copy their contents.
		                    string pageHtml = XTpr2qXqDALAeIFfWL.JJFr62BHTv(15310);
		                    pageHtml = pageHtml + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15360) + detailsPath + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15388);
		                    pageHtml = pageHtml + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15360) + bodyPath + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15388);
		                    pageHtml += XTpr2qXqDALAeIFfWL.JJFr62BHTv(15396);
		                    // A failure writing the page is swallowed, so it does not reach the
		                    // outer message box.
		                    try
		                    {
		                        // The page name from JJFr62BHTv(15422) is fixed under workFolder
		                        // and shared by all three branches.
		                        pagePath = workFolder + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15422);
		                        if (System.IO.File.Exists(pagePath))
		                            System.IO.File.Delete(pagePath);
		                        using (var pageWriter = new System.IO.StreamWriter(pagePath, false, System.Text.Encoding.UTF8))
		                        {
		                            pageWriter.Write(pageHtml);
		                            pageWriter.Close();
		                        }
		                    }
		                    catch
		                    {
		                    }
		                    // Navigation happens only if a file exists at pagePath after the write
		                    // attempt.
		                    if (pagePath != "" && System.IO.File.Exists(pagePath))
		                        previewBrowser.Url = new System.Uri(pagePath);

		                }
		                else if (message.MessageClass.ToLower().Contains(XTpr2qXqDALAeIFfWL.JJFr62BHTv(15444)))
		                {
		                    string calendarText = "";
		                    // The calendar branch repeats the contact layout with start, end,
		                    // location and subject. Its cast throws for any other item kind.
		                    MapiCalendar calendar = (MapiCalendar)message.ToMapiMessageItem();
		                    // Dates become text in the current culture's default format before the
		                    // emptiness check.
		                    string startText = calendar.StartDate.ToString();
		                    if (!string.IsNullOrEmpty(startText))
		                        calendarText = calendarText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15470) + startText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string endText = calendar.EndDate.ToString();
		                    if (!string.IsNullOrEmpty(endText))
		                        calendarText = calendarText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15512) + endText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    if (calendar.Location != null)
		                    {
		                        string location = calendar.Location;
		                        if (!string.IsNullOrEmpty(location))
		                            calendarText = calendarText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15550) + location + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    }
		                    // The subject uses the label from JJFr62BHTv(15590), which the task
		                    // branch also uses.
		                    if (calendar.Subject != null)
		                    {
		                        string subject = calendar.Subject;
		                        if (!string.IsNullOrEmpty(subject))
		                            calendarText = calendarText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15590) + subject + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    }
		                    // Same details file, page name and page layout as the contact branch,
		                    // so whichever branch ran last owns these files.
		                    string detailsPath = workFolder + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15288);
		                    if (System.IO.File.Exists(detailsPath))
		                        System.IO.File.Delete(detailsPath);
		                    using (var detailsWriter = new System.IO.StreamWriter(detailsPath, false, System.Text.Encoding.UTF8))
		                    {
		                        detailsWriter.Write(calendarText);
		                        detailsWriter.Close();
		                    }
		                    string pagePath = "";
		                    string pageHtml = XTpr2qXqDALAeIFfWL.JJFr62BHTv(15310);
		                    pageHtml = pageHtml + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15360) + detailsPath + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15388);
		                    pageHtml = pageHtml + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15360) + bodyPath + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15388);
		                    pageHtml += XTpr2qXqDALAeIFfWL.JJFr62BHTv(15396);
		                    try
		                    {
		                        pagePath = workFolder + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15422);
		                        if (System.IO.File.Exists(pagePath))
		                            System.IO.File.Delete(pagePath);
		                        using (var pageWriter = new System.IO.StreamWriter(pagePath, false, System.Text.Encoding.UTF8))
		                        {
		                            pageWriter.Write(pageHtml);
		                            pageWriter.Close();
		                        }
		                    }
		                    catch
		                    {
		                    }
		                    // As in the contact branch, the browser moves only if the page file
		                    // exists.
		                    if (pagePath != "" && System.IO.File.Exists(pagePath))
		                        previewBrowser.Url = new System.Uri(pagePath);

		                }
		                else if (message.MessageClass.ToLower().Contains(XTpr2qXqDALAeIFfWL.JJFr62BHTv(2940)))
		                {
		                    string taskText = "";
		                    // The task branch shows start, due date and subject. Its start label
		                    // is the same JJFr62BHTv(15470) string the calendar branch uses.
		                    MapiTask task = (MapiTask)message.ToMapiMessageItem();
		                    string startText = task.StartDate.ToString();
		                    if (!string.IsNullOrEmpty(startText))
		                        taskText = taskText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15470) + startText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    string dueText = task.DueDate.ToString();
		                    if (!string.IsNullOrEmpty(dueText))
		                        taskText = taskText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15628) + dueText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    if (task.Subject != null)
		                    {
		                        string subject = task.Subject;
		                        if (!string.IsNullOrEmpty(subject))
		                            taskText = taskText + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15590) + subject + XTpr2qXqDALAeIFfWL.JJFr62BHTv(11608);
		                    }
		                    // The task details also overwrite the shared details file before the
		                    // page is rebuilt.
		                    string detailsPath = workFolder + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15288);
		                    if (System.IO.File.Exists(detailsPath))
		                        System.IO.File.Delete(detailsPath);
		                    using (var detailsWriter = new System.IO.StreamWriter(detailsPath, false, System.Text.Encoding.UTF8))
		                    {
		                        detailsWriter.Write(taskText);
		                        detailsWriter.Close();
		                    }
		                    string pagePath = "";
		                    string pageHtml = XTpr2qXqDALAeIFfWL.JJFr62BHTv(15310);
		                    pageHtml = pageHtml + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15360) + detailsPath + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15388);
		                    pageHtml = pageHtml + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15360) + bodyPath + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15388);
		                    pageHtml += XTpr2qXqDALAeIFfWL.JJFr62BHTv(15396);
		                    try
		                    {
		                        pagePath = workFolder + XTpr2qXqDALAeIFfWL.JJFr62BHTv(15422);
		                        if (System.IO.File.Exists(pagePath))
		                            System.IO.File.Delete(pagePath);
		                        using (var pageWriter = new System.IO.StreamWriter(pagePath, false, System.Text.Encoding.UTF8))
		                        {
		                            pageWriter.Write(pageHtml);
		                            pageWriter.Close();
		                        }
		                    }
		                    catch
		                    {
		                    }
		                    if (pagePath != "" && System.IO.File.Exists(pagePath))
		                        previewBrowser.Url = new System.Uri(pagePath);

		                }
		                else
		                {
		                    // Any other message shows the saved body file directly, provided it
		                    // exists.
		                    if (bodyPath != "" && System.IO.File.Exists(bodyPath))
		                        previewBrowser.Url = new System.Uri(bodyPath);
		                }
		            }
		        }
		        catch (System.Exception ex)
		        {
		            // Any failure above, including a bad szNo or a failed cast, is shown here.
		            // Fields already filled keep their new values.
		            System.Windows.Forms.MessageBox.Show(ex.Message);
		        }
		    }
		}
	}
}
