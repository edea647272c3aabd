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
        private void ExitLinkLabel_LinkClicked(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void QuitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void AddPSTFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenPstFile(null, null);
        }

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
                    targetPst = PersonalStorage.FromFile(strPSTFilePath, true);
                }
                catch
                {
                    File.Move(strPSTFilePath, strPSTFilePath + ".bak");
                    targetPst = PersonalStorage.Create(strPSTFilePath, FileFormatVersion.Unicode);
                }
            }
            if (CreateDisplayName != "")
            {
                targetPst.Store.ChangeDisplayName(CreateDisplayName);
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

        public string getPSTPath(string SelectedFolder)
        {
            string strPSTFilePath = (destinationPath + "\\" + exportFileName) + ".pst";
            if (File.Exists(strPSTFilePath))
            {
                string strCreateDisplayName;
                System.DateTime thistime = System.DateTime.Now;
                strCreateDisplayName = thistime.ToString();
                strCreateDisplayName = strCreateDisplayName.Replace(":", "");
                strCreateDisplayName = strCreateDisplayName.Replace("\\", "");
                strCreateDisplayName = strCreateDisplayName.Replace("/", "");
                strCreateDisplayName = strCreateDisplayName.Replace(".", "");
                strCreateDisplayName = strCreateDisplayName.Replace(" ", "");
                strPSTFilePath = (destinationPath + "\\" + exportFileName + strCreateDisplayName) + ".pst";
            }
            return strPSTFilePath;
        }

        private string CreateChildFolder(string ParentFolder, string ChildFolder)
        {
            string[] pathParts = ParentFolder.Split(Path.DirectorySeparatorChar);
            if ((ChildFolder == "Inbox"  || ChildFolder.ToLower().Contains("inbox") || ChildFolder.ToLower().Contains("posteingang")))
                ChildFolder = "IPF.Note";
            else if (ChildFolder == "Sent Items" || ChildFolder == "sent" || ChildFolder.ToLower().Contains("sent") || ChildFolder.ToLower().Contains("mails"))
                ChildFolder = "IPF.Note";
            else if (ChildFolder == "Appointment" || ChildFolder == "appointment" || ChildFolder.ToLower().Contains("appointment"))
                ChildFolder = "IPF.Appointment";
            else if (ChildFolder == "Contact" || ChildFolder == "Contacts" || ChildFolder.ToLower().Contains("contact"))
                ChildFolder = "IPF.Contact";
            else if (ChildFolder == "Task" || ChildFolder == "task" || ChildFolder.ToLower().Contains("task"))
                ChildFolder = "IPF.Task";
            FolderInfo root = targetPst.RootFolder;

            foreach (string singlepath in pathParts)
            {
                if (targetPst != null)
                {
                    try
                    {
                        System.Collections.Generic.IEnumerable<FolderInfo> subs = root.EnumerateFolders();
                        bool psti = false;
                        foreach (FolderInfo subfol in subs)
                        {
                            if (subfol.DisplayName == singlepath)
                            {
                                psti = true;
                                root = subfol;
                            }
                        }
                        if (!psti)
                        {
                            if (singlepath == "Sent Items")
                            {
                                ChildFolder = "IPF.Note";
                            }
                            else if (ChildFolder == "")
                            {
                                if (singlepath == "Deleted Items")
                                    ChildFolder = "IPF.Note";
                                else if (singlepath == "My Calendar")
                                    ChildFolder = "IPF.Appointment";
                                else if (singlepath == "My Contacts")
                                    ChildFolder = "IPF.Contact";
                                else if (singlepath == "My Tasks")
                                    ChildFolder = "IPF.Task";
                                else if (singlepath == "Contact")
                                    ChildFolder = "IPF.Contact";
                                else if (singlepath == "Drafts")
                                    ChildFolder = "IPF.Note";
                                else
                                    ChildFolder = "IPF.Note";
                            }
                            root = root.AddSubFolder(singlepath, ChildFolder);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return root.RetrieveFullPath();
        }

        private string SelectTargetFolder(string ParentFolder)
        {
            try
            {
                string[] pathParts = ParentFolder.Split(Path.DirectorySeparatorChar);
                FolderInfo root = targetPst.RootFolder;

                foreach (string singlepath in pathParts)
                {
                    if (targetPst != null)
                    {
                        try
                        {
                            System.Collections.Generic.IEnumerable<FolderInfo> subs = root.EnumerateFolders();
                            bool psti = false;
                            foreach (FolderInfo subfol in subs)
                            {
                                if (subfol.DisplayName == singlepath)
                                {
                                    psti = true;
                                    root = subfol;
                                }
                            }
                            if (!psti)
                            {
                                root = root.AddSubFolder(singlepath);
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

        private void ExportToMbox(object thisobject, DoWorkEventArgs e)
        {
            MboxrdStorageWriter MboxWriter = null;
            string MyPath = "";
            currentWorker = thisobject as System.ComponentModel.BackgroundWorker;
            System.Threading.Thread.Sleep(500);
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
                if (mergeAllItems)
                {
                    exportFileName = (exportFileName.ToLower()).Replace(".pst", "");
                    MyPath = (destinationPath + "\\" + exportFileName) + ".mbox";
                    MboxWriter = new MboxrdStorageWriter(MyPath, false);
                }
                using (PersonalStorage personalStore = mboxSourcePst = PersonalStorage.FromFile(pstFilePath))
                {
                    if ((exportMode == "export"))
                    {
                        foreach (clsFolderList subFolderPath in folders)
                        {
                            if (subFolderPath.TreeNode.Checked == true)
                            {
                                try
                                {
                                    FolderInfo EnumFolder;
                                    string tempfoldertosave;
                                    string folderName;
                                    EnumFolder = personalStore.GetFolderById(subFolderPath.folderInfo.EntryId);
                                    tempfoldertosave = destinationPath + "\\" + GetRelativeFolderPath((EnumFolder.RetrieveFullPath()).ToString());
                                    tempfoldertosave = destinationPath + tempfoldertosave.Substring(destinationPath.Length).Replace(".", "_");
                                    if (mergeAllItems == false)
                                        Directory.CreateDirectory(tempfoldertosave);

                                    if ((!EnumFolder.ContainerClass.ToLower().Contains("task") && !EnumFolder.ContainerClass.ToLower().Contains("appointment") && !EnumFolder.ContainerClass.ToLower().Contains("contact") && !EnumFolder.ContainerClass.ToLower().Contains("posteingang") && !EnumFolder.ContainerClass.ToLower().Contains("mails"))
                                        )
                                    {
                                        folderName = ((EnumFolder.DisplayName.Replace(":", "_").Replace("\\", "_").Replace(" ", "_").Replace(".", "_")));
                                        if (mergeAllItems == false)
                                        {
                                            MyPath = (tempfoldertosave + "\\" + folderName) + ".mbox";
                                            MboxWriter = new MboxrdStorageWriter(MyPath, false);
                                        }
                                        try
                                        {
                                            if (folderTreeView.InvokeRequired)
                                            {
                                                folderTreeView.Invoke(new MethodInvoker(delegate { alertForm.prStatus = "Calculates total number of emails in '" + (EnumFolder.RetrieveFullPath().ToString()) + "' folder. "; }));
                                            }
                                            else
                                            {
                                                alertForm.prStatus = "Calculates total number of emails in '" + (EnumFolder.RetrieveFullPath().ToString()) + "' folder. ";
                                            }

                                            System.Collections.Generic.IEnumerable<MessageInfo> messageInfoCollection = EnumFolder.GetContents();
                                            if (folderTreeView.InvokeRequired)
                                            {
                                                folderTreeView.Invoke(new MethodInvoker(delegate { alertForm.ProgressMaximumValue = messageInfoCollection.Count() + 1; alertForm.prStatus = "Calculates total number of emails in '" + (EnumFolder.RetrieveFullPath().ToString()) + "' folder. "; }));
                                            }
                                            else
                                            {
                                                alertForm.ProgressMaximumValue = messageInfoCollection.Count() + 1;
                                                alertForm.prStatus = "Calculates total number of emails in '" + (EnumFolder.RetrieveFullPath().ToString()) + "' folder. ";
                                            }
                                            if (messageInfoCollection.Count() > 0)
                                            {
                                                int i = 0;
                                                int counter = messageInfoCollection.Count();
                                                foreach (MessageInfo info in messageInfoCollection)
                                                {
                                                    if (cancelRequested)
                                                        break;
                                                    i++;
                                                    if (yFDc6BNgcx != "export" && i > 30)
                                                        break;
                                                    try
                                                    {
                                                        var msg = personalStore.ExtractMessage(info);
                                                        if (!msg.MessageClass.ToLower().Contains("task") && !msg.MessageClass.ToLower().Contains("appointment") && !msg.MessageClass.ToLower().Contains("contact") && !msg.MessageClass.ToLower().Contains("posteingang") && !msg.MessageClass.ToLower().Contains("mails"))
                                                        {
                                                            MailMessage mail = msg.ToMailMessage(new MailConversionOptions());
                                                            MboxWriter.WriteMessage(mail);
                                                        }
                                                        if (folderTreeView.InvokeRequired)
                                                        {
                                                            folderTreeView.Invoke(new MethodInvoker(delegate { alertForm.ProgressValue = i; }));
                                                        }
                                                        else
                                                        {
                                                            alertForm.ProgressValue = i;
                                                            if (msg.Subject != null)
                                                                alertForm.prStatus = "Backup " + i + "." + counter + ". Email Subject: " + (msg.Subject).ToString() + "' folder. ";
                                                        }
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        MessageBox.Show(ex.Message);
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        if (mergeAllItems == false)
                                            MboxWriter.Dispose();
                                    }

                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                if (mergeAllItems)
                    MboxWriter.Dispose();
            }
            catch (System.Exception ex)
            {
                if (mergeAllItems && MboxWriter != null)
                    MboxWriter.Dispose();
                MessageBox.Show(ex.Message);
            }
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
