/*
 * Builds output stores from an opened PST. CreatePSTFile opens or creates the target PST held in
 * targetPst. CreateChildFolder and SelectTargetFolder then find or build a folder path inside it,
 * split on Path.DirectorySeparatorChar, and DisposePST releases it. ExportToMbox runs as
 * BackgroundWorker work: it reopens the source PST at pstFilePath, writes the messages of each
 * checked mail folder to mbox files, and reports progress through alertForm, marshalling each UI
 * call onto the folderTreeView thread. It ends by pointing the preview browser at a placeholder
 * page and re-enabling the tree. The menu handlers exit, open a PST, or show the export-options
 * and AutoUpdater dialogs modally.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using System.ComponentModel;
using Microsoft.Exchange.WebServices.Data;
using AutoUpdater;
using Aspose.Email.Storage.Mbox;
using Aspose.Email;

namespace BradeFen
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Application.Exit closes every open form of the application, not only this one; the Quit
        /// menu item below does the same.
        /// </summary>
        private void ExitLinkLabel_LinkClicked(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void QuitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Reuses OpenPstFile as if it were an event handler, passing a null sender and null
        /// arguments.
        /// </summary>
        private void AddPSTFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenPstFile(null, null);
        }

        /// <summary>
        /// Sets targetPst, which the folder helpers below read, so this must run before
        /// CreateChildFolder or SelectTargetFolder.
        /// </summary>
        private void CreatePSTFile(string strPSTFilePath, string CreateDisplayName)
        {
            if (!File.Exists(strPSTFilePath))
            {
                targetPst = PersonalStorage.Create(strPSTFilePath, FileFormatVersion.Unicode);
            }
            else
            {
                try
                {
                    // An existing file is opened for writing, which the second argument requests.
                    targetPst = PersonalStorage.FromFile(strPSTFilePath, true);
                }
                catch
                {
                    // If the existing file cannot be opened, it is renamed with a .bak suffix and
                    // a fresh Unicode store takes its name. File.Move throws when that .bak name
                    // is already taken, and that exception leaves this method.
                    File.Move(strPSTFilePath, strPSTFilePath + ".bak");
                    targetPst = PersonalStorage.Create(strPSTFilePath, FileFormatVersion.Unicode);
                }
            }
            // An empty CreateDisplayName skips both the rename and the predefined folders, so an
            // opened store stays as it was.
            if (CreateDisplayName != "")
            {
                targetPst.Store.ChangeDisplayName(CreateDisplayName);
                // All seven folders share one try block, so the first failing call stops the rest
                // and the error is dropped.
                try
                {
                    targetPst.CreatePredefinedFolder("My Contacts", StandardIpmFolder.Contacts);
                    targetPst.CreatePredefinedFolder("My Calendar", StandardIpmFolder.Calendar);
                    targetPst.CreatePredefinedFolder("My Tasks", StandardIpmFolder.Tasks);
                    targetPst.CreatePredefinedFolder("Deleted Items", StandardIpmFolder.DeletedItems);
                    targetPst.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems);
                    targetPst.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox);
                    targetPst.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Any exception from Dispose, including the one raised when targetPst is null, is
        /// swallowed and the call returns normally.
        /// </summary>
        private void DisposePST()
        {
            try
            {
                targetPst.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The base name is destinationPath\exportFileName.pst; the SelectedFolder argument plays
        /// no part in the result.
        /// </summary>
        public string getPSTPath(string SelectedFolder)
        {
            string strPSTFilePath = (destinationPath + "\\" + exportFileName) + ".pst";
            // When that name is taken, the current local time text is appended after every ':',
            // '\', '/', '.' and space is removed; any other characters the culture's default
            // format produces stay in. Only this one alternative is tried, and its resolution is
            // that of the default format, so two calls close together give the same name.
            if (File.Exists(strPSTFilePath))
            {
                string dateStamp = System.DateTime.Now.ToString();
                dateStamp = dateStamp.Replace(":", "");
                dateStamp = dateStamp.Replace("\\", "");
                dateStamp = dateStamp.Replace("/", "");
                dateStamp = dateStamp.Replace(".", "");
                dateStamp = dateStamp.Replace(" ", "");
                strPSTFilePath = (destinationPath + "\\" + exportFileName + dateStamp) + ".pst";
            }
            return strPSTFilePath;
        }

        /// <summary>
        /// Finds or creates each level of folderPath under the root of targetPst and returns the
        /// full path of the deepest folder reached. Only newly created levels get a container
        /// class; existing levels are reused whatever their class.
        /// </summary>
        private string CreateChildFolder(string folderPath, string containerClass)
        {
            string[] pathParts = folderPath.Split(Path.DirectorySeparatorChar);
            // Keywords are tested in this order, case-insensitively, and the first match wins:
            // "Sent Contacts" contains "sent" and becomes IPF.Note, not IPF.Contact. "IPF.Task"
            // maps to itself through "task". Anything unmatched, including "", passes on
            // unchanged.
            if ((containerClass == "Inbox"  || containerClass.ToLower().Contains("inbox") || containerClass.ToLower().Contains("posteingang")))
                containerClass = "IPF.Note";
            else if (containerClass == "Sent Items" || containerClass == "sent" || containerClass.ToLower().Contains("sent") || containerClass.ToLower().Contains("mails"))
                containerClass = "IPF.Note";
            else if (containerClass == "Appointment" || containerClass == "appointment" || containerClass.ToLower().Contains("appointment"))
                containerClass = "IPF.Appointment";
            else if (containerClass == "Contact" || containerClass == "Contacts" || containerClass.ToLower().Contains("contact"))
                containerClass = "IPF.Contact";
            else if (containerClass == "Task" || containerClass == "task" || containerClass.ToLower().Contains("task"))
                containerClass = "IPF.Task";
            FolderInfo root = targetPst.RootFolder;

            // Each part is matched against the current folder's children by exact, case-sensitive
            // display name. The inner loop does not stop at a match, so when several children
            // share a name the last one wins.
            foreach (string folderName in pathParts)
            {
                if (targetPst != null)
                {
                    // A failure at one level is dropped and root stays at the parent, so the next
                    // part is looked up or created one level higher than folderPath says.
                    try
                    {
                        System.Collections.Generic.IEnumerable<FolderInfo> subs = root.EnumerateFolders();
                        bool found = false;
                        foreach (FolderInfo subfol in subs)
                        {
                            if (subfol.DisplayName == folderName)
                            {
                                found = true;
                                root = subfol;
                            }
                        }
                        // The class chosen here carries over to later levels. With an empty class,
                        // "My Calendar\Notes" creates both folders as IPF.Appointment. "Sent
                        // Items" forces IPF.Note even when a class was given, and that class then
                        // applies below it too.
                        if (!found)
                        {
                            if (folderName == "Sent Items")
                            {
                                containerClass = "IPF.Note";
                            }
                            else if (containerClass == "")
                            {
                                if (folderName == "Deleted Items")
                                    containerClass = "IPF.Note";
                                else if (folderName == "My Calendar")
                                    containerClass = "IPF.Appointment";
                                else if (folderName == "My Contacts")
                                    containerClass = "IPF.Contact";
                                else if (folderName == "My Tasks")
                                    containerClass = "IPF.Task";
                                else if (folderName == "Contact")
                                    containerClass = "IPF.Contact";
                                else if (folderName == "Drafts")
                                    containerClass = "IPF.Note";
                                else
                                    containerClass = "IPF.Note";
                            }
                            root = root.AddSubFolder(folderName, containerClass);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return root.RetrieveFullPath();
        }

        /// <summary>
        /// Walks folderPath like CreateChildFolder, but adds missing levels with no container
        /// class. It stores the deepest folder in targetFolder and returns that folder's full path.
        /// If the walk throws before that assignment, targetFolder keeps its earlier value, and
        /// that folder's path is what comes back.
        /// </summary>
        private string SelectTargetFolder(string folderPath)
        {
            try
            {
                string[] pathParts = folderPath.Split(Path.DirectorySeparatorChar);
                FolderInfo root = targetPst.RootFolder;

                foreach (string folderName in pathParts)
                {
                    if (targetPst != null)
                    {
                        try
                        {
                            System.Collections.Generic.IEnumerable<FolderInfo> subs = root.EnumerateFolders();
                            bool found = false;
                            foreach (FolderInfo subfol in subs)
                            {
                                if (subfol.DisplayName == folderName)
                                {
                                    found = true;
                                    root = subfol;
                                }
                            }
                            if (!found)
                            {
                                root = root.AddSubFolder(folderName);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                targetFolder = root;
            }
            catch
            {
            }
            return targetFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Runs on the worker thread, so each control access checks InvokeRequired. The worker is
        /// kept in currentWorker.
        /// </summary>
        private void ExportToMbox(object sender, DoWorkEventArgs e)
        {
            MboxrdStorageWriter mboxWriter = null;
            string mboxPath = "";
            currentWorker = sender as System.ComponentModel.BackgroundWorker;
            System.Threading.Thread.Sleep(500);
            // From the worker thread, the UI preparation is handed to fZjwJ0XktF. The inline
            // branch runs only on the UI thread: it sets alertForm's trail message from yFDc6BNgcx
            // and disables the tree until the reset at the end.
            if (folderTreeView.InvokeRequired)
            {
                folderTreeView.Invoke(new MethodInvoker(fZjwJ0XktF));
            }
            else
            {
                if (yFDc6BNgcx == "forward")
                {
                    alertForm.trailMessage1 = "Emails are forwarded to your Inbox.";
                }
                else
                {
                    alertForm.trailMessage1 = "";
                }
                folderTreeView.Enabled = false;
            }
            try
            {
                // Merge mode writes every folder into one file named after the export.
                // "Backup.PST" is lowered to "backup.pst", ".pst" is removed, and the file becomes
                // destinationPath\backup.mbox. The lowered name also stays in exportFileName.
                if (mergeAllItems)
                {
                    exportFileName = (exportFileName.ToLower()).Replace(".pst", "");
                    mboxPath = (destinationPath + "\\" + exportFileName) + ".mbox";
                    mboxWriter = new MboxrdStorageWriter(mboxPath, false);
                }
                // The source PST is opened again here and also stored in mboxSourcePst. The using
                // block disposes it when the export finishes or throws.
                using (PersonalStorage personalStore = mboxSourcePst = PersonalStorage.FromFile(pstFilePath))
                {
                    // Nothing is exported unless exportMode is exactly "export"; in merge mode the
                    // merged file is then still created and closed.
                    if ((exportMode == "export"))
                    {
                        foreach (clsFolderList folderEntry in folders)
                        {
                            // Only checked folders are exported. Each is fetched again by EntryId
                            // from the store opened above.
                            if (folderEntry.TreeNode.Checked == true)
                            {
                                try
                                {
                                    FolderInfo folderInfo;
                                    string tempfoldertosave;
                                    string folderName;
                                    folderInfo = personalStore.GetFolderById(folderEntry.folderInfo.EntryId);
                                    // The output directory mirrors the folder's place in the PST.
                                    // Dots are replaced only after destinationPath: with "D:\Out"
                                    // and a relative path "Inbox\v1.2" the directory is
                                    // "D:\Out\Inbox\v1_2".
                                    tempfoldertosave = destinationPath + "\\" + GetRelativeFolderPath(folderInfo.RetrieveFullPath());
                                    tempfoldertosave = destinationPath + tempfoldertosave.Substring(destinationPath.Length).Replace(".", "_");
                                    if (mergeAllItems == false)
                                        Directory.CreateDirectory(tempfoldertosave);

                                    // Folders whose container class mentions task, appointment,
                                    // contact, posteingang or mails, in any case, are skipped
                                    // entirely.
                                    if ((!folderInfo.ContainerClass.ToLower().Contains("task") && !folderInfo.ContainerClass.ToLower().Contains("appointment") && !folderInfo.ContainerClass.ToLower().Contains("contact") && !folderInfo.ContainerClass.ToLower().Contains("posteingang") && !folderInfo.ContainerClass.ToLower().Contains("mails"))
                                        )
                                    {
                                        // The file name is the display name with ':', '\', spaces
                                        // and dots turned into '_', so "Sent Items" gives
                                        // "Sent_Items.mbox".
                                        folderName = ((folderInfo.DisplayName.Replace(":", "_").Replace("\\", "_").Replace(" ", "_").Replace(".", "_")));
                                        if (mergeAllItems == false)
                                        {
                                            mboxPath = (tempfoldertosave + "\\" + folderName) + ".mbox";
                                            mboxWriter = new MboxrdStorageWriter(mboxPath, false);
                                        }
                                        // Errors while listing or writing this folder end in the
                                        // empty catch of this try, so the remaining folders still
                                        // run.
                                        try
                                        {
                                            if (folderTreeView.InvokeRequired)
                                            {
                                                folderTreeView.Invoke(new MethodInvoker(delegate { alertForm.prStatus = "Calculates total number of emails in '" + folderInfo.RetrieveFullPath() + "' folder. "; }));
                                            }
                                            else
                                            {
                                                alertForm.prStatus = "Calculates total number of emails in '" + folderInfo.RetrieveFullPath() + "' folder. ";
                                            }

                                            System.Collections.Generic.IEnumerable<MessageInfo> messageInfoCollection = folderInfo.GetContents();
                                            if (folderTreeView.InvokeRequired)
                                            {
                                                // The progress maximum is the message count plus
                                                // one. With 40 messages the maximum is 41 while the
                                                // loop sets at most 40.
                                                folderTreeView.Invoke(new MethodInvoker(delegate { alertForm.ProgressMaximumValue = messageInfoCollection.Count() + 1; alertForm.prStatus = "Calculates total number of emails in '" + folderInfo.RetrieveFullPath() + "' folder. "; }));
                                            }
                                            else
                                            {
                                                alertForm.ProgressMaximumValue = messageInfoCollection.Count() + 1;
                                                alertForm.prStatus = "Calculates total number of emails in '" + folderInfo.RetrieveFullPath() + "' folder. ";
                                            }
                                            if (messageInfoCollection.Count() > 0)
                                            {
                                                int i = 0;
                                                int counter = messageInfoCollection.Count();
                                                foreach (MessageInfo info in messageInfoCollection)
                                                {
                                                    // Cancellation is checked before each message. It
                                                    // stops only this folder's loop, and the per-folder
                                                    // file is still closed below.
                                                    if (cancelRequested)
                                                        break;
                                                    i++;
                                                    // i counts the messages started in this folder and
                                                    // restarts for each folder. Unless yFDc6BNgcx is
                                                    // "export", the 31st message breaks the loop, so at
                                                    // most 30 messages per folder are handled.
                                                    if (yFDc6BNgcx != "export" && i > 30)
                                                        break;
                                                    try
                                                    {
                                                        var msg = personalStore.ExtractMessage(info);
                                                        // Each message is filtered again by its own class
                                                        // with the same keywords. Such items in a mail
                                                        // folder are left out, but they still advance the
                                                        // progress bar.
                                                        if (!msg.MessageClass.ToLower().Contains("task") && !msg.MessageClass.ToLower().Contains("appointment") && !msg.MessageClass.ToLower().Contains("contact") && !msg.MessageClass.ToLower().Contains("posteingang") && !msg.MessageClass.ToLower().Contains("mails"))
                                                        {
                                                            MailMessage mail = msg.ToMailMessage(new MailConversionOptions());
                                                            mboxWriter.WriteMessage(mail);
                                                        }
                                                        // Progress is set for every message, written or not.
                                                        // The subject status text is updated only on the
                                                        // branch that needs no Invoke.
                                                        if (folderTreeView.InvokeRequired)
                                                        {
                                                            folderTreeView.Invoke(new MethodInvoker(delegate { alertForm.ProgressValue = i; }));
                                                        }
                                                        else
                                                        {
                                                            alertForm.ProgressValue = i;
                                                            if (msg.Subject != null)
                                                                alertForm.prStatus = "Backup " + i + "." + counter + ". Email Subject: " + msg.Subject + "' folder. ";
                                                        }
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        // A failure on one message shows its text, and the
                                                        // loop moves on to the next message.
                                                        MessageBox.Show(ex.Message);
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // Per-folder writers close here, after their folder's
                                        // loop, even when that loop's errors were swallowed.
                                        if (mergeAllItems == false)
                                            mboxWriter.Dispose();
                                    }

                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                // The merged writer closes only after all folders, so it holds every written
                // message.
                if (mergeAllItems)
                    mboxWriter.Dispose();
            }
            catch (System.Exception ex)
            {
                if (mergeAllItems && mboxWriter != null)
                    mboxWriter.Dispose();
                MessageBox.Show(ex.Message);
            }
            // Whatever the outcome, workFolder/empty.html is recreated with placeholder text as
            // UTF-8 and shown in previewBrowser.
            string tempdestinationfile = workFolder + "/empty.html";
            if (System.IO.File.Exists(tempdestinationfile))
            {
                System.IO.File.Delete(tempdestinationfile);
            }

            using (StreamWriter tempfilecreator = new StreamWriter(tempdestinationfile, false, System.Text.Encoding.UTF8))
            {
                tempfilecreator.Write("File Not Found !!!");
                tempfilecreator.Close();
            }
            if (folderTreeView.InvokeRequired)
            {
                folderTreeView.Invoke(new MethodInvoker(delegate
                {
                    if (tempdestinationfile != "")
                    {
                        if (System.IO.File.Exists(tempdestinationfile))
                        {
                            previewBrowser.Url = (new System.Uri(tempdestinationfile));
                        }
                    }
                    folderTreeView.Enabled = true;
                }));
            }
            else
            {
                if (tempdestinationfile != "")
                {
                    if (System.IO.File.Exists(tempdestinationfile))
                    {
                        previewBrowser.Url = (new System.Uri(tempdestinationfile));
                    }
                }
                folderTreeView.Enabled = true;
            }
        }

        /// <summary>
        /// Does nothing when the tree has no nodes. Otherwise it clears any earlier cancel request
        /// and defaults exportFileName to the source file's name without extension. It then passes
        /// En2ciM83iC to the dialog and shows it modally. The dialog and this form both go to
        /// ExportOptionScope.OnExportOptionClosed, which runs when the dialog closes.
        /// </summary>
        private void ExportToPSTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (folderTreeView.Nodes.Count == 0)
            {
                return;
            }
            cancelRequested = false;
            ExportOption frm = new ExportOption();
            frm.StartPosition = FormStartPosition.CenterParent;
            exportFileName = Path.GetFileNameWithoutExtension(pstFilePath);
            frm.pd = En2ciM83iC;
            frm.FormClosed += new ExportOptionScope { frm = frm, owner = this }.OnExportOptionClosed;
            frm.ShowDialog();
        }

        /// <summary>
        /// Shows the AutoUpdater form modally, given the product, license info and license mode
        /// fields. The About entry below builds the same form and differs only in its FormClosed
        /// handler.
        /// </summary>
        private void checkforUpdatesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            AutoUpdater.Form1 FrmCheckUpdate = new AutoUpdater.Form1();
            FrmCheckUpdate.StartPosition = FormStartPosition.CenterParent;
            FrmCheckUpdate.SetProduct(En2ciM83iC);
            FrmCheckUpdate.SetLicenseInfo(fGHc7hjtCr);
            FrmCheckUpdate.SetLicenseMode(yFDc6BNgcx);
            FrmCheckUpdate.FormClosed += OnCheckUpdateClosed;
            FrmCheckUpdate.ShowDialog();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AutoUpdater.Form1 FrmCheckUpdate = new AutoUpdater.Form1();
            FrmCheckUpdate.StartPosition = FormStartPosition.CenterParent;
            FrmCheckUpdate.SetProduct(En2ciM83iC);
            FrmCheckUpdate.SetLicenseInfo(fGHc7hjtCr);
            FrmCheckUpdate.SetLicenseMode(yFDc6BNgcx);
            FrmCheckUpdate.FormClosed += OnAboutClosed;
            FrmCheckUpdate.ShowDialog();
        }
    }
}
