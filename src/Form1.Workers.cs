/*
 * Drives the main window's PST work: it loads folders into the tree, lists one folder's messages,
 * and copies checked folders into a new PST. The long-running parts run on BackgroundWorker
 * threads while an AlertForm is shown. StartWorker builds each worker and wires its handlers, and
 * code running on a worker touches controls only through OnUi. Several fields are shared across
 * these steps: pstFilePath names the source file, folders ties tree nodes to PST folders, and
 * currentWorker must hold the running worker before ListFolderItems polls it. ExecuteProcessPST
 * picks the export to run from exportMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Microsoft.Exchange.WebServices.Data;
using Paravit;

namespace BradeFen
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// exportMode picks the branch in ExecuteProcessPST: "export" goes to ExportToMbox, "pst"
        /// to ExportToNewPst, and any other value to loadPst.
        /// </summary>
        private string exportFileName, exportMode, destinationPath, U54cwXT4gS, TMXccsQ6TU, dJ5cJFZbh9, xhMcZiBOdO, S7YcH5Rxqh;
        private bool mergeAllItems, JnEcET0S2l, cancelRequested;
        /// <summary>
        /// ExportToNewPst caps every folder at 30 messages while yFDc6BNgcx equals the value held
        /// in sLicense.
        /// </summary>
        private string yFDc6BNgcx, sLicense = "evaluvation";
        private Lisense fGHc7hjtCr;
        private Product En2ciM83iC;
        /// <summary>
        /// Holds one entry per tree node. OnFolderSelected finds an entry by node reference, so a
        /// node without an entry here selects nothing.
        /// </summary>
        private List<clsFolderList> folders;
        private List<MapiMessage> listedMessages;
        /// <summary>
        /// Holds the rows of the folder last listed, in the same order as that folder's
        /// MessageList.
        /// </summary>
        private List<ExMailHeaderClass> mailHeaders;
        private ImageList folderImageList, itemImageList;
        private AlertForm alertForm;
        private BackgroundWorker loadWorker, exportWorker, currentWorker;
        private string pstFilePath, workFolder;
        private PersonalStorage sourcePst, targetPst, mboxSourcePst;
        private FolderInfo targetFolder;
        private clsFolderList selectedFolder;
        private FileIconList attachmentIcons;
        private ExchangeService exchangeService;
        private Folder exchangeFolder;

        private void OnFormLoad(object sender, EventArgs e)
        {
            ABPwcNtgT8();
            AddImages();
            workFolder = Path.Combine(Path.GetTempPath(), "BradeFen");
            // CreateDirectory does nothing if the folder already exists, so a folder left from an
            // earlier run is reused.
            Directory.CreateDirectory(workFolder);
        }

        private bool software_activation()
        {
            return fGHc7hjtCr.IsActivated(En2ciM83iC);
        }

        private void ShowActivationForm()
        {
            // FormClosed is hooked before the modal ShowDialog, so the handler runs when the
            // dialog closes, and the dialog receives En2ciM83iC through pd.
            ActivationScope scope = new ActivationScope { actFrm = new ActivationForm() };
            scope.actFrm.pd = En2ciM83iC;
            scope.actFrm.StartPosition = FormStartPosition.CenterScreen;
            scope.actFrm.FormClosed += scope.OnActivationClosed;
            scope.actFrm.ShowDialog();
        }

        /// <summary>
        /// PST 파일 열기
        /// </summary>
        private void OpenPstFile(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "Outlook Data File (*.pst)|*.pst" };
            // Cancelling the dialog leaves the current tree and folder list untouched.
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            pstFilePath = dialog.FileName;
            // The tree and the folder list are cleared together, so no stale entry can match a new
            // node. The tree stays disabled while loading, so no selection can start a second
            // worker.
            folderTreeView.Nodes.Clear();
            folders.Clear();
            Cursor = Cursors.WaitCursor;
            folderTreeView.Enabled = false;
            StartWorker(OnLoadPstDoWork, OnTreeLoadCompleted);
        }

        private void OnFolderSelected(object sender, TreeViewEventArgs e)
        {
            selectedFolder = folders.Find(folder => folder.TreeNode == e.Node);
            // selectedFolder is recorded even while a worker is busy, but in that case no new
            // worker starts.
            if (selectedFolder != null && (loadWorker == null || !loadWorker.IsBusy))
                StartWorker(OnExportDoWork, OnExportCompleted);
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            ShowMessagePreview(itemListView.SelectedObject as ExMailHeaderClass);
        }

        private void StartWorker(DoWorkEventHandler work, RunWorkerCompletedEventHandler completed)
        {
            // A fresh worker is built on every call, so handlers from an earlier run are never
            // attached twice. RunWorkerAsync comes last, after all handlers and the progress
            // window are in place.
            loadWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            loadWorker.DoWork += work;
            loadWorker.ProgressChanged += OnWorkerProgressChanged;
            loadWorker.RunWorkerCompleted += completed;
            alertForm = new AlertForm { StartPosition = FormStartPosition.CenterScreen };
            alertForm.Canceled += OnAlertCancel;
            alertForm.Show();
            loadWorker.RunWorkerAsync();
        }

        private void OnUi(MethodInvoker action)
        {
            // Invoke blocks the worker until the action has run on the UI thread, so UI updates
            // apply in the order they are sent.
            if (folderTreeView.InvokeRequired)
                folderTreeView.Invoke(action);
            else
                action();
        }

        /// <summary>
        /// 선택한 폴더의 항목을 리스트 뷰에 표시
        /// </summary>
        private void ListFolderItems(clsFolderList folderList)
        {
            OnUi(itemListView.ClearObjects);
            mailHeaders.Clear();
            // MessageList is replaced rather than cleared, so a list handed out earlier is left as
            // it was.
            folderList.MessageList = new List<MapiMessage>();
            // A separate store is opened and the folder is found by EntryId, so
            // folderList.folderInfo supplies only the id. The store closes when the loop ends or
            // breaks.
            using (PersonalStorage personalStore = PersonalStorage.FromFile(pstFilePath))
            {
                ExportMessagesScope messagesScope = new ExportMessagesScope { owner = this, folderScope = new ExportFolderScope() };
                messagesScope.folderScope.folderInfo = personalStore.GetFolderById(folderList.folderInfo.EntryId);
                messagesScope.messageInfoCollection = messagesScope.folderScope.folderInfo.GetContents();
                OnUi(messagesScope.PrepareProgress);
                ExportCounterScope counterScope = new ExportCounterScope { counter = messagesScope.messageInfoCollection.Count };
                foreach (MessageInfo info in messagesScope.messageInfoCollection)
                {
                    // On cancel, the rows read so far stay in both lists.
                    if (currentWorker.CancellationPending)
                        break;
                    MapiMessage message = personalStore.ExtractMessage(info);
                    string messageClass = message.MessageClass;
                    // szNo is the count before Add, so rows are numbered from 0. The type checks
                    // run in order: "IPM.Appointment" gives "Appointment", "IPM.Task" gives
                    // "IPM_TASK", and "IPM.Note" matches none and gives "Mail".
                    ExMailHeaderClass header = new ExMailHeaderClass
                    {
                        szNo = folderList.MessageList.Count.ToString(),
                        szFrom = message.SenderName,
                        szSubject = message.Subject,
                        szDate = message.DeliveryTime.ToString(),
                        szATTSTAT = message.Attachments.Count > 0 ? "YES" : "NO",
                        szTYPE = messageClass.Contains("StickyNote") ? "Note" : messageClass.Contains("Appointment") ? "Appointment"
                            : messageClass.Contains("Contact") ? "Contact" : messageClass.Contains("Task") ? "IPM_TASK" : "Mail"
                    };
                    folderList.MessageList.Add(message);
                    mailHeaders.Add(header);
                    counterScope.i++;
                    ExportMessageScope messageScope = new ExportMessageScope { counterScope = counterScope, messagesScope = messagesScope, folderScope = messagesScope.folderScope, message = message, tempheader = header };
                    OnUi(messageScope.AddHeader);
                    OnUi(messageScope.ReportProgress);
                    // Progress is an integer percent: the 3rd of 8 messages gives 3*100/8 = 37. An
                    // empty folder never enters the loop, so counter is never 0 here.
                    currentWorker.ReportProgress(counterScope.i * 100 / counterScope.counter);
                }
            }
        }

        /// <summary>
        /// PST 안의 폴더 경로 → 저장 폴더 아래의 상대 경로
        /// </summary>
        private string GetRelativeFolderPath(string folderPath)
        {
            // Removes every "ROOT_FOLDER" followed by a separator: "ROOT_FOLDER\Inbox\Work"
            // becomes "Inbox\Work" on Windows. The root's own path has no separator and comes back
            // unchanged.
            return folderPath.Replace("ROOT_FOLDER" + Path.DirectorySeparatorChar, "");
        }

        /// <summary>
        /// 선택한 내보내기 실행: MBOX, PST, Exchange / Office 365
        /// </summary>
        private void ExecuteProcessPST(object sender, DoWorkEventArgs e)
        {
            // A null exportMode matches neither string and also ends in loadPst.
            if (exportMode == "export")
                ExportToMbox(sender, e);
            else if (exportMode == "pst")
                ExportToNewPst(sender, e);
            else
                loadPst(sender, e);
        }

        /// <summary>
        /// 선택한 폴더를 새 PST 로 내보내기
        /// </summary>
        private void ExportToNewPst(object sender, DoWorkEventArgs e)
        {
            currentWorker = sender as BackgroundWorker;
            OnUi(fZjwJ0XktF);
            ExportPreviewScope previewScope = new ExportPreviewScope { owner = this, tempbodysavepath = "" };
            try
            {
                // The target PST is created first. Each checked folder is then rebuilt under it at
                // its path relative to the source root.
                CreatePSTFile(getPSTPath(""), exportFileName);
                using (sourcePst = PersonalStorage.FromFile(pstFilePath))
                {
                    foreach (clsFolderList folder in folders)
                    {
                        if (!folder.TreeNode.Checked)
                            continue;
                        ExportPreviewFolderScope folderScope = new ExportPreviewFolderScope { previewScope = previewScope, folderInfo = sourcePst.GetFolderById(folder.folderInfo.EntryId) };
                        string folderPath = GetRelativeFolderPath(folderScope.folderInfo.RetrieveFullPath());
                        // The copied folder keeps the source ContainerClass. Messages below go
                        // into targetFolder as it stands after SelectTargetFolder(folderPath) has
                        // run.
                        CreateChildFolder(folderPath, folderScope.folderInfo.ContainerClass);
                        SelectTargetFolder(folderPath);
                        OnUi(folderScope.ShowPreparing);
                        ExportPreviewMessagesScope messagesScope = new ExportPreviewMessagesScope { folderScope = folderScope, previewScope = previewScope, messageInfoCollection = folderScope.folderInfo.GetContents() };
                        OnUi(messagesScope.PrepareProgress);
                        ExportPreviewCounterScope counterScope = new ExportPreviewCounterScope { counter = messagesScope.messageInfoCollection.Count };
                        foreach (MessageInfo info in messagesScope.messageInfoCollection)
                        {
                            // This loop stops on cancelRequested, not on the worker's
                            // CancellationPending.
                            if (cancelRequested)
                                break;
                            // i is raised before the check, so the 31st message breaks the loop:
                            // at most 30 are copied per folder, and the count restarts with the
                            // next folder.
                            counterScope.i++;
                            if (yFDc6BNgcx == sLicense && counterScope.i > 30)
                                break;
                            ExportPreviewMessageScope messageScope = new ExportPreviewMessageScope { counterScope = counterScope, messagesScope = messagesScope, folderScope = folderScope, previewScope = previewScope, message = sourcePst.ExtractMessage(info) };
                            targetFolder.AddMessage(messageScope.message);
                            OnUi(messageScope.ReportProgress);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error ends the copy but not the method, so DisposePST and the preview below
                // still run.
                MessageBox.Show(ex.Message);
            }
            DisposePST();
            OnUi(previewScope.ShowPreview);
        }
    }
}
