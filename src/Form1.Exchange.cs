/*
 * Copies the checked folders of a PST file into an Exchange mailbox through EWS. loadPst runs as
 * the DoWork handler of a BackgroundWorker. For each checked folder it rebuilds the folder path
 * under the root of the mailbox's message folders with createFolderFromPath and
 * findOrCreateFolder, and stores the result in the shared exchangeFolder field. It then extracts
 * each message and hands it to moveMapiFilestoExchangeBox, which routes it by message class.
 * Progress goes to alertForm, marshalled through Invoke whenever the call comes from a worker
 * thread.
 */
namespace BradeFen
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using Aspose.Email.Mapi;
    using Aspose.Email.Storage.Pst;
    using Microsoft.Exchange.WebServices.Data;
    using BrightIdeasSoftware;
    using System.Management;
    using System.Security.Principal;
    using System.Reflection;
    using System.Globalization;
    using System.Runtime.InteropServices;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Walks folderPath one segment at a time from the root of the message folders. At each
        /// step it descends into an existing child with the same display name or creates one. It
        /// returns the deepest folder reached, or null if binding the root throws. E.g.
        /// "Inbox\Work" finds or creates Inbox, then Work beneath it.
        /// </summary>
        Folder findOrCreateFolder(string folderPath, string folderClass)
        {
            try
            {
                string[] folderNames = folderPath.Split(new char[] { Path.DirectorySeparatorChar });

                // The PST container class is reduced to one of six classes, and any class not
                // listed becomes IPF.Note. Every folder created along the path gets this one
                // class.
                if (folderClass == "IPF.Appointment" || folderClass == "IPF.Appointment.Birthday")
                    folderClass = "IPF.Appointment";
                else if (folderClass == "IPF.Journal" || folderClass == "IPF.Activity")
                    folderClass = "IPF.Journal";
                else if (folderClass == "IPF.Task" || folderClass == "IPF.Task.Assignment")
                    folderClass = "IPF.Task";
                else if (folderClass == "Notes" || folderClass == "IPF.StickyNote")
                    folderClass = "IPF.StickyNote";
                else if (folderClass == "IPF.Contact" || folderClass == "IPF.Contact.MOC.QuickContacts")
                    folderClass = "IPF.Contact";
                else
                    folderClass = "IPF.Note";

                Folder parentFolder = Folder.Bind(exchangeService, WellKnownFolderName.MsgFolderRoot);

                foreach (string folderName in folderNames)
                {
                    // Empty segments, such as those from a leading or doubled separator, are
                    // skipped.
                    if (!string.IsNullOrEmpty(folderName) && exchangeService != null)
                    {
                        try
                        {
                            // The view is sized int.MaxValue so that one call lists the children.
                            FindFoldersResults childFolders = exchangeService.FindFolders(parentFolder.Id, new FolderView(int.MaxValue));
                            bool folderFound = false;
                            foreach (Folder childFolder in childFolders)
                            {
                                // There is no break, so when several children share the name, the
                                // last one matched becomes the parent.
                                if (childFolder.DisplayName == folderName)
                                {
                                    folderFound = true;
                                    parentFolder = childFolder;
                                }
                            }

                            if (!folderFound)
                            {
                                if (folderClass == "")
                                {
                                    if (folderName == "Inbox")
                                        folderClass = "IPF.Note";
                                    else if (folderName == "Contacts")
                                        folderClass = "IPF.Contact";
                                    else if (folderName == "Calendar")
                                        folderClass = "IPF.Appointment";
                                    else if (folderName == "Journal")
                                        folderClass = "IPF.Journal";
                                    else if (folderName == "Notes")
                                        folderClass = "IPF.StickyNote";
                                    else if (folderName == "Tasks")
                                        folderClass = "IPF.Task";
                                    else
                                        folderClass = "IPF.Note";
                                }

                                // The new folder is saved under the current parent and becomes the
                                // parent for the next segment.
                                Folder newFolder = new Folder(exchangeService);
                                newFolder.DisplayName = folderName;
                                newFolder.FolderClass = folderClass;
                                newFolder.Save(parentFolder.Id);
                                parentFolder = newFolder;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one segment is reported and the walk goes on from the
                            // current parent, so that level is dropped from the path.
                            MessageBox.Show(ex.Message);
                        }
                    }
                }

                return parentFolder;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        Folder createFolderFromPath(string folderPath, string folderClass)
        {
            try
            {
                // findOrCreateFolder may return null. Only a thrown exception falls back to the
                // Inbox.
                return findOrCreateFolder(folderPath, folderClass);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return Folder.Bind(exchangeService, WellKnownFolderName.Inbox);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so each update to alertForm or a control goes through Invoke
        /// when InvokeRequired. It returns without doing anything when exchangeService is null or
        /// the PST file does not exist.
        /// </summary>
        void loadPst(object sender, DoWorkEventArgs e)
        {

            if (exchangeService == null)
                return;

            if (File.Exists(pstFilePath))
            {
                String folderPath;
                try
                {
                    if (folderTreeView.InvokeRequired)
                    {
                        folderTreeView.Invoke((MethodInvoker)(() => alertForm.ProgressStyle = ProgressBarStyle.Marquee));
                    }
                    else
                    {
                        alertForm.ProgressStyle = ProgressBarStyle.Marquee;
                    }

                    // sourcePst is a field and is disposed when this block ends, so the PST can be
                    // read only during the export.
                    using (sourcePst = PersonalStorage.FromFile(pstFilePath))
                    {
                        //since the list is generated and this iterator is the only one which performs processing, 
                        //we don't lock the below list
                        foreach (clsFolderList clsFolder in this.folders)
                        {
                            if (folderTreeView.InvokeRequired)
                            {
                                folderTreeView.Invoke((MethodInvoker)(() => alertForm.ProgressStyle = ProgressBarStyle.Marquee));
                            }
                            else
                            {
                                alertForm.ProgressStyle = ProgressBarStyle.Marquee;
                            }

                            // Only folders whose tree node is checked are exported.
                            if (clsFolder.TreeNode.Checked)
                            {
                                // The folder is looked up again by EntryId in the PST opened here.
                                FolderInfo folderInfo = sourcePst.GetFolderById(clsFolder.folderInfo.EntryId);
                                folderPath = folderInfo.RetrieveFullPath();
                                // Strips the root's name from the path, e.g.
                                // "ROOT_FOLDER\Inbox\Work" becomes "Inbox\Work".
                                folderPath = folderPath.Replace("ROOT_FOLDER\\", "");
                                folderPath = folderPath.Replace("ROOT_FOLDER/", "");


                                // exchangeFolder is shared with moveMapiFilestoExchangeBox and
                                // must be set before this folder's messages are sent. A null
                                // result turns every message of the folder into a no-op.
                                exchangeFolder = createFolderFromPath(folderPath, folderInfo.ContainerClass);
                                try
                                {
                                    if (ccTextBox.InvokeRequired)
                                    {
                                        ccTextBox.Invoke((MethodInvoker)(() => alertForm.prStatus = " Reading " + folderInfo.RetrieveFullPath() + " folder contents. Please wait..."));
                                    }
                                    else
                                    {
                                        alertForm.prStatus = " Reading " + folderInfo.RetrieveFullPath() + " folder contents. Please wait...";
                                    }

                                    Collection<MessageInfo> messageInfoCollection = folderInfo.GetContents();

                                    if (ccTextBox.InvokeRequired)
                                    {
                                        ccTextBox.Invoke((MethodInvoker)(() =>
                                        {
                                            alertForm.ProgressStyle = ProgressBarStyle.Blocks;
                                            // The maximum is one above the count, so
                                            // ProgressValue, which reaches at most the count,
                                            // stays in range.
                                            alertForm.ProgressMaximumValue = messageInfoCollection.Count + 1;
                                        }));
                                    }
                                    else
                                    {
                                        alertForm.ProgressStyle = ProgressBarStyle.Blocks;
                                        alertForm.ProgressMaximumValue = messageInfoCollection.Count + 1;
                                    }


                                    if (messageInfoCollection.Count > 0)
                                    {
                                        int i = 0;
                                        int counter = messageInfoCollection.Count;

                                        foreach (MessageInfo messageInfo in messageInfoCollection)
                                        {
                                            // When yFDc6BNgcx equals sLicense, the loop stops once
                                            // i passes 30. Because i is checked before each
                                            // message, values 0 to 30 pass and the break comes at
                                            // i = 31, after 31 counted messages.
                                            if ((yFDc6BNgcx == sLicense) && (i > 30)) // for limistaion
                                            {
                                                break;
                                            }
                                            // An exception from extraction or from the class check
                                            // is shown and skips the i increment, so that message
                                            // counts toward neither the limit nor the bar.
                                            try
                                            {
                                                MapiMessage message = sourcePst.ExtractMessage(messageInfo);

                                                // Any class containing "meeting", in any letter
                                                // case, is skipped but still counted in i.
                                                if (!message.MessageClass.ToLower().Contains("meeting"))
                                                {
                                                    moveMapiFilestoExchangeBox(message.MessageClass, message);
                                                }



                                                // Increment the counter var to maxvalue
                                                i++;
                                                // Control.Invoke waits for the delegate to run, so
                                                // the captured i and message are read with their
                                                // current values.
                                                if (ccTextBox.InvokeRequired)
                                                {
                                                    ccTextBox.Invoke((MethodInvoker)(() =>
                                                    {
                                                        alertForm.ProgressValue = i;
                                                        if (message.Subject != null)
                                                            alertForm.prStatus = "Mail: " + i + "/" + counter + " Microsoft office exchange 365:  " + message.Subject + "\n";
                                                    }));
                                                }
                                                else
                                                {
                                                    alertForm.ProgressValue = i;
                                                    if (message.Subject != null)
                                                        alertForm.prStatus = "Mail: " + i + "/" + counter + " Microsoft office exchange 365:  " + message.Subject + "\n";
                                                }
                                            }
                                            catch (Exception ex) { MessageBox.Show(ex.Message); }

                                        }
                                    }
                                }
                                catch
                                {
                                }

                            }

                        }
                    }


                    // After the export, the preview is pointed at an empty UTF-8 page in
                    // workFolder and the folder tree is enabled again.
                    string tempbodysavepath = workFolder + "\\tempbody.htm";
                    if (File.Exists(tempbodysavepath))
                        File.Delete(tempbodysavepath);
                    using (StreamWriter spw = new StreamWriter(tempbodysavepath, false, Encoding.UTF8))
                    {
                        spw.Write("");
                        spw.Close();
                    }




                    if (folderTreeView.InvokeRequired)
                    {
                        folderTreeView.Invoke((MethodInvoker)(() =>
                        {
                            if (tempbodysavepath != "" && File.Exists(tempbodysavepath))
                                previewBrowser.Url = new Uri(tempbodysavepath);
                            folderTreeView.Enabled = true;
                        }));

                    }
                    else
                    {
                        if (tempbodysavepath != "" && File.Exists(tempbodysavepath))
                            previewBrowser.Url = new Uri(tempbodysavepath);
                        folderTreeView.Enabled = true;

                    }
                }
                catch (Exception ex)
                {
                    // An error anywhere in the export, including while opening the PST, is shown
                    // and ends the run. In that case the tree is not re-enabled here.
                    MessageBox.Show(ex.Message);
                }


            }
        }



        /// <summary>
        /// Routes a message by its exact class. Appointment and meeting-request classes, contact
        /// classes, task classes and sticky-note classes go to their own setters, and everything
        /// else is uploaded as mail. Nothing happens when exchangeFolder is null, and all errors
        /// are swallowed.
        /// </summary>
        void moveMapiFilestoExchangeBox(string messageClass, MapiMessage ipMapiMessage)
        {

            try
            {
                if (exchangeFolder != null)
                {


                    try
                    {
                        if (messageClass == "IPM.Appointment" || messageClass == "IPM.Schedule.Meeting.Request")
                        {
                            SetAppointmentMBX(exchangeFolder.Id, ipMapiMessage);
                        }
                        else if (messageClass == "IPM.Contact" || messageClass == "IPM.Contact.MOC.QuickContacts")
                        {
                            SetContactMBX(exchangeFolder.Id, ipMapiMessage);
                        }
                        else if (messageClass == "IPM.Task" || messageClass == "IPM.Task.Assignment")
                        {
                            SetTaskMBX(exchangeFolder.Id, ipMapiMessage);
                        }
                        else if (messageClass == "IPM.StickyNote" || messageClass == "IPM.Note.StickyNote")
                        {
                            setNotes(exchangeFolder.Id, ipMapiMessage);
                        }

                        else
                            SetEmailMBX(exchangeFolder.Id, ipMapiMessage);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch
            {


            }
        }

        /// <summary>
        /// XORs the four 32-bit words of a new GUID into eight upper-case hex digits, e.g. words 1,
        /// 2, 4 and 8 give "0000000F". Here it names the temporary EML file.
        /// </summary>
        public String GetFormNumber()
        {
            Byte[] gguid = Guid.NewGuid().ToByteArray();
            UInt32 unifiedNumber =
               BitConverter.ToUInt32(gguid, 0) ^
               BitConverter.ToUInt32(gguid, 4) ^
               BitConverter.ToUInt32(gguid, 8) ^
               BitConverter.ToUInt32(gguid, 12);
            return unifiedNumber.ToString("X8");

        }

        /// <summary>
        /// Saves the message as an EML file in workFolder and loads its bytes as the MIME content
        /// of a new EWS item. It then sets an integer extended property and saves the item into
        /// folderId.
        /// </summary>
        void SetEmailMBX(FolderId folderId, MapiMessage ipMapiMessage)
        {
            try
            {
                string emlFilePath = workFolder + @"\" + GetFormNumber() + ".eml";


                ipMapiMessage.Save(emlFilePath, Aspose.Email.SaveOptions.DefaultEml);

                EmailMessage emailMessage = new EmailMessage(exchangeService);


                using (FileStream mailFileStream = new FileStream(emlFilePath, FileMode.Open, FileAccess.Read))
                {
                    byte[] mailBytes = new byte[mailFileStream.Length];
                    int iMailBytesLen = (int)mailFileStream.Length;
                    int iMailBytes_Offset = 0;
                    // FileStream.Read may return fewer bytes than asked for, so reading repeats
                    // until the buffer is full or the stream ends.
                    while (iMailBytesLen > 0)
                    {
                        int Numberofbytesread = mailFileStream.Read(mailBytes, iMailBytes_Offset, iMailBytesLen);
                        if (Numberofbytesread == 0)
                            break;
                        iMailBytes_Offset += Numberofbytesread;
                        iMailBytesLen -= Numberofbytesread;
                    }
                    emailMessage.MimeContent = new MimeContent("UTF-8", mailBytes);
                    mailFileStream.Close();
                }





                ExtendedPropertyDefinition PropDefinition = new ExtendedPropertyDefinition(0xE07, Microsoft.Exchange.WebServices.Data.MapiPropertyType.Integer);


                // The property is set before Save so that it is stored with the created item.
                emailMessage.SetExtendedProperty(PropDefinition, 0x00000001);

                try
                {
                    emailMessage.Save(folderId);
                    // The EML file is deleted only after a successful save, so a failed save
                    // leaves it in workFolder.
                    System.IO.File.Delete(emlFilePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                emailMessage = null;
            }
            catch (Exception x)
            {

                // Failures before the save, such as while writing the EML file, are shown and the
                // message is skipped.
                MessageBox.Show(x.Message);

            }
        }
    }
}
