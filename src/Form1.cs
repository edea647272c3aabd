/*
 * Main window of a PST conversion tool: it opens a PST file with Aspose.Email, mirrors its folder
 * hierarchy in a tree view, and shows mail headers in an ObjectListView with per-row icons. The
 * long jobs run on BackgroundWorker threads: OnLoadPstDoWork builds the tree and OnExportDoWork
 * lists the selected folder's items. Both marshal every control change through Invoke, and their
 * completion handlers re-enable the UI and close the shared alertForm progress dialog. Tree
 * building fills the folders list, which pairs each FolderInfo with its TreeNode. The embedded
 * Aspose license is applied through LoadRegistration before the PST is opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

using MarkupConverter;

using Paravit;
using BrightIdeasSoftware;

using System.Management;


namespace BradeFen
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        public Form1()
        {
            // Default item-class and mode strings plus empty paths are set before
            // InitializeComponent, so every field has a value when the designer code runs.
            exportFileName = "IPF.Appointment";
            exportMode = "IPF.Contact";
            destinationPath = "";
            U54cwXT4gS = "";
            TMXccsQ6TU = "";
            dJ5cJFZbh9 = "";
            yFDc6BNgcx = "IPF.Task";
            xhMcZiBOdO = "";

            fGHc7hjtCr = new Lisense();
            En2ciM83iC = new Product();


            // folders is filled during tree building with one entry per PST folder, pairing its
            // FolderInfo with its tree node; listedMessages and mailHeaders start empty.
            folders = new List<clsFolderList>();
            listedMessages = new List<MapiMessage>();
            mailHeaders = new List<ExMailHeaderClass>();


            folderImageList = new ImageList();
            itemImageList = new ImageList();
            JnEcET0S2l = true;
            S7YcH5Rxqh = "MPT";

            InitializeComponent();



            // Product details are filled after InitializeComponent; OnRegisterClick hands this
            // same Product object to the registration dialog.
            En2ciM83iC.pd_title = @"매일PST 변환";
            En2ciM83iC.pd_sales = @"http://www.vendor.example";
            En2ciM83iC.pd_support = @"http://www.vendor.example";
            En2ciM83iC.pd_version = @"ver 1.76";
            En2ciM83iC.pd_helpurl = @"support@vendor.example";
            En2ciM83iC.pd_buyurl = @"support@vendor.example";
            En2ciM83iC.pd_about_url = @"support@vendor.example";
            En2ciM83iC.pd_support_url = @"support@vendor.example";
            En2ciM83iC.productCode = @"MPT";
            En2ciM83iC.copyright = @"ⓘ 2013-2014 / Vendor Co., Ltd.";
        }

        #region 기본 기능

        /// <summary>
        /// 리스트 뷰에 이미지 추가
        /// </summary>
        private void AddImages()
        {
            // Header image keys are static, while the ImageGetter delegates pick an image per row
            // by calling GetAttachmentImage and GetItemTypeImage with the row's ExMailHeaderClass.
            this.attachmentStatusColumn.ImageKey = @"lstEmails_AttachColumnHeader";
            this.itemTypeColumn.ImageKey = @"Note_16x16";
            this.attachmentIconColumn.ImageGetter = new ImageGetterDelegate(this.GetAttachmentImage);
            this.itemTypeColumn.ImageGetter = new ImageGetterDelegate(this.GetItemTypeImage);

        }

        /// <summary>
        /// 리스트 뷰에 첨부파일 아이콘이 보이는지 
        /// </summary>
        /// <returns></returns>
        private object GetAttachmentImage(object rowObject)
        {
            try
            {
                if (rowObject != null)
                {
                    ExMailHeaderClass tmp = (ExMailHeaderClass)rowObject;

                    // Any attachment status other than exactly "NO" shows the attachment icon,
                    // including an empty status string.
                    if (tmp.szATTSTAT != @"NO")
                    {
                        return @"lstEmails_AttachColumnHeader";
                    }
                    // The int -1 is returned in place of an image key whenever no icon applies.
                    return -1;
                }
                return -1;
            }
            catch
            {
                // A row object that is not an ExMailHeaderClass makes the cast throw, which lands
                // here and yields -1.
                return -1;

            }
        }


        /// <summary>
        /// 리스트뷰에 이미지 어떤 거 보여줄지.
        /// </summary>
        /// <param name="rowObject"></param>
        /// <returns></returns>
        private object GetItemTypeImage(object rowObject)
        {
            try
            {
                if (rowObject != null)
                {
                    ExMailHeaderClass tmp = (ExMailHeaderClass)rowObject;

                    // The checks run in order and the first match wins. For example, szTYPE
                    // "IPM.Contact" fails the mail and calendar tests, then matches "Contact" and
                    // gets Person_16x16. A type containing both "Mail" and "Contact" would get the
                    // mail icon. A null szTYPE throws and falls to the catch.
                    if (tmp.szTYPE.Contains(@"MAIL") || tmp.szTYPE.Contains(@"Mail"))
                    {
                        return @"Mail_16x16";
                    }
                    if (tmp.szTYPE.Contains(@"일정") || tmp.szTYPE.Contains(@"IPM_CALENDAR") || tmp.szTYPE.Contains(@"Calendar") || tmp.szTYPE.Contains(@"Appointment"))
                    {
                        return @"Calendar_16x16";
                    }
                    if (tmp.szTYPE.Contains(@"연락처") || tmp.szTYPE.Contains(@"Contact"))
                    {
                        return @"Person_16x16";
                    }
                    if (tmp.szTYPE.Contains(@"할일") || tmp.szTYPE.Contains(@"IPM_TASK"))
                    {
                        return @"Descending_16x16";
                    }
                    if (tmp.szTYPE.Contains(@"메모") || tmp.szTYPE.Contains(@"Note"))
                    {
                        return @"Note_16x16";
                    }
                    
                    // A non-null type that matches none of the keywords gets the generic non-mail
                    // icon rather than -1.
                    return @"NonMail_16x16";
                }
                return -1;
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// 진행률 표시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises ProgressChanged on the thread that created the worker, so
            // alertForm can be touched here without Invoke.
            try
            {
                alertForm.Message = @"메일 정보 복구 중입니다....";
                // ProgressPercent takes text, so the integer percentage is converted to a string.
                alertForm.ProgressPercent = e.ProgressPercentage.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        /// <summary>
        /// 작업 완료 후 화면 복원 및 대화상자 종료
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnExportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The form, its cursor and the item list were disabled or changed when the export
                // started, and are restored here before the alert dialog is closed.
                Enabled = true;
                Cursor = Cursors.Default;
                this.itemListView.Enabled = true;


                alertForm.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 복구 대화상자 종료
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTreeLoadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Cursor = Cursors.Default;
                this.folderTreeView.Enabled = true;
                alertForm.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 복구 대화상자에서 종료하기.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAlertCancel(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending on the worker; cancelRequested is a second
            // flag that worker code can read. Each worker is signalled only if it exists and was
            // created with cancellation support.
            if (loadWorker != null)
            {
                if (loadWorker.WorkerSupportsCancellation)
                {
                    cancelRequested = true;
                    loadWorker.CancelAsync();
                }
            }

            if (exportWorker != null)
            {
                if (exportWorker.WorkerSupportsCancellation)
                {
                    cancelRequested = true;
                    exportWorker.CancelAsync();
                }
            }
            // The alert dialog is closed immediately, whether or not a worker was signalled.
            alertForm.Close();
        }

        /// <summary>
        /// 정품 등록 화면
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRegisterClick(object sender, EventArgs e)
        {
            try
            {
                BrowseLoadDialog frm = new BrowseLoadDialog();
                frm.Owner = this;
                frm.pd = En2ciM83iC;
                frm.StartPosition = FormStartPosition.CenterScreen;
                // The FormClosed handler is empty, so closing the registration dialog has no side
                // effect on this form.
                frm.FormClosed += (closedSender, closedArgs) =>
                {


                };
                // ShowDialog blocks until the registration dialog closes, with this form as its
                // owner.
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 퍽 파일을 읽어들여 트리노드를 구성합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoadPstDoWork(object sender, DoWorkEventArgs e)
        {
            // The running worker is stored so other members can reach it while the job is in
            // progress.
            this.currentWorker = sender as BackgroundWorker;
            System.Threading.Thread.Sleep(500);


            // BuildFolderTree runs on the worker thread and does its own Invoke marshalling for
            // each tree change.
            BuildFolderTree(pstFilePath);


            // From a worker thread, the progress style must be set on the UI thread via Invoke;
            // the direct assignment below covers a call made on the UI thread.
            if (folderTreeView.InvokeRequired)
            {

                folderTreeView.Invoke((MethodInvoker)delegate
                {
                    this.alertForm.ProgressStyle = ProgressBarStyle.Blocks;

                }
                    );
                return;
            }
            this.alertForm.ProgressStyle = ProgressBarStyle.Blocks;
        }

        /// <summary>
        /// 라이센스 파일 읽어오기. 
        /// </summary>
        private void LoadRegistration()
        {
            try
            {
                // The license string goes through two layers: decode AES-decrypts the Base64 text
                // into a UTF-16 string, and GetDecodedString then Base64-decodes that string and
                // gunzips it into UTF-8 license text.
                string _key = @"<ENCRYPTED_LICENSE_PLACEHOLDER>";
                Aspose.Email.License _lic = new Aspose.Email.License();


                _key = decode(_key);


                string _decodedLicense = GetDecodedString(_key);
                System.IO.Stream _decodedKey = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(_decodedLicense));
                // The stream is rewound so SetLicense reads from the first byte.
                _decodedKey.Seek(0, System.IO.SeekOrigin.Begin);
                _lic.SetLicense(_decodedKey);
                _decodedKey.Close();
            }
            catch
            {

            }
        }




        /// <summary>
        /// 라이센스 파일 읽어오기.
        /// </summary>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        private string GetDecodedString(string sMessage)
        {
            try
            {
                // Expected layout after Base64 decoding: a 4-byte Int32 with the decompressed
                // length, then gzip data. For example, a prefix of 1200 allocates a 1200-byte
                // output buffer and the remaining bytes are inflated into it.
                byte[] buffer = System.Convert.FromBase64String(sMessage);
                using (var compressedStream = new MemoryStream())
                {
                    int length = BitConverter.ToInt32(buffer, 0);
                    // The length prefix is skipped so only the gzip payload goes into the stream
                    // that is decompressed.
                    compressedStream.Write(buffer, 4, buffer.Length - 4);
                    var decompressedBytes = new byte[length];
                    // The write leaves the position at the end, so it is reset before GZipStream
                    // reads.
                    compressedStream.Position = 0;
                    using (var gzip = new System.IO.Compression.GZipStream(compressedStream, System.IO.Compression.CompressionMode.Decompress))
                    {
                        gzip.Read(decompressedBytes, 0, decompressedBytes.Length);
                    }
                    return System.Text.Encoding.UTF8.GetString(decompressedBytes);
                }
            }
            catch
            {
                // Errors are rethrown unchanged to LoadRegistration, whose empty catch absorbs
                // them.
                throw;
            }
        }

        /// <summary>
        /// 라이센스 파일 읽어오기.
        /// </summary>
        /// <param name="encryptedString"></param>
        /// <returns></returns>
        private static string decode(string encryptedString)
        {
            string pwd = "<LICENSE_PASSWORD_PLACEHOLDER>";
            // Spaces are turned back into '+', since Base64 text that has passed through URL
            // decoding loses its plus signs to spaces.
            encryptedString = encryptedString.Replace(@" ", @"+");
            byte[] encryptedbytes = System.Convert.FromBase64String(encryptedString);

            using (System.Security.Cryptography.Aes cipher
            = System.Security.Cryptography.Aes.Create())
            {
                // The key and IV both come from one PBKDF2 (Rfc2898DeriveBytes) stream built from
                // the password and salt; with the default settings, that is 1000 iterations of
                // HMAC-SHA1.
                System.Security.Cryptography.Rfc2898DeriveBytes deriveBytesKey = new System.Security.Cryptography.Rfc2898DeriveBytes(pwd, System.Text.Encoding.UTF8.GetBytes("<SALT_PLACEHOLDER>"));
                // The order matters: the first 32 bytes become the AES-256 key and the next 16 the
                // IV. Swapping the two calls would change both values and break decryption.
                cipher.Key = deriveBytesKey.GetBytes(32);
                cipher.IV = deriveBytesKey.GetBytes(16);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, cipher.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        cs.Write(encryptedbytes, 0, encryptedbytes.Length);
                        // Closing the CryptoStream flushes the final padded block into ms;
                        // ms.ToArray() still works on the closed MemoryStream.
                        cs.Close();
                    }
                    // The plaintext is read as UTF-16 (Encoding.Unicode), not UTF-8, so the
                    // encrypted data must hold UTF-16 text.
                    encryptedString = System.Text.Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return encryptedString;
        }

        /// <summary>
        /// 오류나는 부분 수정하기
        /// </summary>
        /// <param name="pstrKey"></param>
        /// <returns></returns>
        private string FixKeyString(string pstrKey)
        {
            // Every URL-encoded plus ("%2b", lowercase only) and every space is removed, not
            // restored. For example, "AB%2bCD EF" becomes "ABCDEF".
            pstrKey = pstrKey.Replace(@"%2b", "");
            return pstrKey.Replace(@" ", string.Empty);
        }

        /// <summary>
        /// 폴더 이미지
        /// </summary>
        /// <param name="folderDisplayName"></param>
        /// <param name="folderContainerClass"></param>
        /// <returns></returns>
        private int GetFolderImageIndex(string folderDisplayName, string folderContainerClass)
        {
            int imageIndex = 0;
            // Display names, in Korean or English, are tested first. Container-class substrings
            // are tested only in the later branches, each combined with a display name, and the
            // first true branch wins. For example, a folder "People" with class "IPF.Contact"
            // fails every earlier test, then matches "Contact" and gets index 13. Anything
            // unmatched gets 0.
            if (folderDisplayName == @"상담일지" || folderDisplayName == @"Journal")
            {
                imageIndex = 5;
            }
            else if (folderDisplayName == @"받은 편지함" || folderDisplayName == @"Inbox")
            {
                imageIndex = 12;
            }
            else if (folderDisplayName == @"작업")
            {
                imageIndex = 3;
            }
            else if (folderDisplayName == @"스팸")
            {
                imageIndex = 8;
            }
            else if (folderDisplayName == @"연락처")
            {
                imageIndex = 2;
            }
            else if (folderDisplayName == @"삭제된 편지함")
            {
                imageIndex = 10;
            }
            else if (folderDisplayName == @"보낸 편지함")
            {
                imageIndex = 6;
            }
            else if (folderDisplayName == @"임시 보관함" || folderContainerClass.Contains(@"일정") || folderContainerClass.Contains(@"IPM_CALENDAR"))
            {
                imageIndex = 4;
            }
            else if (folderDisplayName == @"Outbox" || folderContainerClass.Contains(@"MAIL") || folderContainerClass.Contains(@"Mail"))
            {
                imageIndex = 3;
            }
            else if (folderDisplayName == @"캘린더" || folderContainerClass.Contains(@"할일") || folderContainerClass.Contains(@"IPM_TASK"))
            {
                imageIndex = 9;
            }
            else if (folderDisplayName == @"공개 폴더" || folderContainerClass.Contains(@"IPF.StickyNote") || folderContainerClass.Contains(@"IPF.Journal"))
            {
                imageIndex = 7;
            }
            else if (folderDisplayName == @"바로 가기")
            {
                imageIndex = 0;
            }
            else if (folderDisplayName == @"Favorites" || folderDisplayName == @"Sync Issues" || folderDisplayName == @"Junk Email" || folderContainerClass.Contains(@"연락처") || folderContainerClass.Contains(@"Contact"))
            {
                imageIndex = 13;
            }
            else if (folderDisplayName == @"측정됨")
            {
                imageIndex = 0;
            }
            else if (folderDisplayName == @"내PC의 이메일")
            {
                imageIndex = 0;
            }
            else if (folderDisplayName == @"데스크톱")
            {
                imageIndex = 0;
            }
            else
            {
                imageIndex = 0;
            }

            return imageIndex;
        }

        /// <summary>
        /// 폴더 노드 구축
        /// 
        /// </summary>
        /// <param name="Pst"></param>
        /// <param name="PreFolder"></param>
        /// <param name="ParentNode"></param>
        private void AddSubFolders(PersonalStorage Pst, FolderInfo PreFolder, TreeNode ParentNode)
        {
            try
            {
                // The starting value is always replaced by GetFolderImageIndex before it is used
                // for a node.
                int imageIndex = 10;
                FolderInfoCollection subFolders = PreFolder.GetSubFolders();

                foreach (FolderInfo subFolder in subFolders)
                {
                    try
                    {
                        // tn is assigned inside the Invoke delegate. Invoke is synchronous, so tn
                        // is set by the time it is stored and recursed into below.
                        TreeNode tn = null;
                        int countmessage = subFolder.ContentCount;

                        if (folderTreeView.InvokeRequired)
                        {
                            folderTreeView.Invoke((MethodInvoker)delegate
                            {
                                imageIndex = GetFolderImageIndex(subFolder.DisplayName, subFolder.ContainerClass);
                                tn = ParentNode.Nodes.Add(subFolder.DisplayName, subFolder.DisplayName, imageIndex, imageIndex);
                                tn.Checked = true;
                                if (countmessage != 0)
                                {
                                    // The item count is appended only to the node text; the node
                                    // key stays the plain display name.
                                    tn.Text = tn.Text + " (" + countmessage.ToString() + ")";
                                }
                            }
                                );
                        }
                        else
                        {
                            imageIndex = GetFolderImageIndex(subFolder.DisplayName, subFolder.ContainerClass);
                            tn = ParentNode.Nodes.Add(subFolder.DisplayName, subFolder.DisplayName, imageIndex, imageIndex);
                            tn.Checked = true;
                            if (countmessage != 0)
                            {
                                tn.Text = tn.Text + " (" + countmessage.ToString() + ")";
                            }
                        }

                        clsFolderList folder_info = new clsFolderList();
                        folder_info.folderInfo = subFolder;
                        folder_info.TreeNode = tn;
                        // Each folder is recorded before recursing, so folders holds parents ahead
                        // of their children in depth-first order.
                        folders.Add(folder_info);

                        // Recursion descends the whole hierarchy. An error on one subfolder is
                        // shown in a message box and its siblings still load, while a failure in
                        // GetSubFolders itself is swallowed silently.
                        AddSubFolders(Pst, subFolder, tn);
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }
            }
            catch { }
        }


        /// <summary>
        /// 폴더 가져와서 젤처음 구축하기
        /// </summary>
        /// <param name="pstPath"></param>
        /// <returns></returns>
        private void BuildFolderTree(string pstPath)
        {
            TreeNode psNode = null;
            // When the path does not exist, no root node is created and psNode stays null, but the
            // tree is still expanded and its selection cleared at the end.
            if (File.Exists(pstPath))
            {
                int imageIndex = 0;
                if (folderTreeView.InvokeRequired)
                {
                    folderTreeView.Invoke((MethodInvoker)delegate
                    {
                        // The root node uses the full PST path as both key and text.
                        psNode = folderTreeView.Nodes.Add(pstPath, pstPath, imageIndex, imageIndex);
                    }
                        );
                }
                else
                {
                    psNode = folderTreeView.Nodes.Add(pstPath, pstPath, imageIndex, imageIndex);
                }

                try
                {
                    // The license is applied before PersonalStorage.FromFile so the library is
                    // licensed when the file is opened.
                    LoadRegistration();
                    // The PST is opened into the sourcePst field. It stays open only while the
                    // top-level folders and their subtrees are walked, and is disposed at the end
                    // of this block.
                    using (sourcePst = PersonalStorage.FromFile(pstPath))
                    {
                        FolderInfoCollection subFolders = sourcePst.RootFolder.GetSubFolders();
                        foreach (FolderInfo subFolder in subFolders)
                        {
                            try
                            {
                                TreeNode tn = null;
                                int countmessage = subFolder.ContentCount;

                                if (folderTreeView.InvokeRequired)
                                {
                                    folderTreeView.Invoke((MethodInvoker)delegate
                                    {
                                        imageIndex = GetFolderImageIndex(subFolder.DisplayName, subFolder.ContainerClass);
                                        tn = psNode.Nodes.Add(subFolder.DisplayName, subFolder.DisplayName, imageIndex, imageIndex);
                                        tn.Checked = true;
                                        if (countmessage != 0)
                                        {
                                            tn.Text = tn.Text + " (" + countmessage.ToString() + ")";
                                        }
                                    }
                                        );
                                }
                                else
                                {
                                    imageIndex = GetFolderImageIndex(subFolder.DisplayName, subFolder.ContainerClass);
                                    tn = psNode.Nodes.Add(subFolder.DisplayName, subFolder.DisplayName, imageIndex, imageIndex);
                                    tn.Checked = true;
                                    if (countmessage != 0)
                                    {
                                        tn.Text = tn.Text + " (" + countmessage.ToString() + ")";
                                    }
                                }

                                clsFolderList folder_info = new clsFolderList();
                                folder_info.folderInfo = subFolder;
                                folder_info.TreeNode = tn;
                                // Top-level folders are recorded the same way as nested ones, then
                                // AddSubFolders fills in their descendants under their nodes.
                                folders.Add(folder_info);

                                AddSubFolders(sourcePst, subFolder, tn);


                            }
                            catch (Exception ex) { MessageBox.Show(ex.Message); }

                        }

                        try
                        {
                            // The explicit Dispose runs before the using block disposes the PST
                            // again; any error it raises is ignored.
                            sourcePst.Dispose();
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            // Expanding the tree, clearing the status text and selecting the root node must happen
            // on the UI thread, so they are sent through Invoke from a worker thread.
            if (folderTreeView.InvokeRequired)
            {

                folderTreeView.Invoke((MethodInvoker)delegate
                {
                    folderTreeView.ExpandAll();
                    this.statusLabel.Text = "";
                    folderTreeView.SelectedNode = psNode;

                }
                    );
                return;
            }
            folderTreeView.ExpandAll();
            this.statusLabel.Text = "";
            folderTreeView.SelectedNode = psNode;
        }

        /// <summary>
        /// 선택한 폴더 작업 실행
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnExportDoWork(object sender, DoWorkEventArgs e)
        {
            // The running worker is stored, then the thread pauses half a second before touching
            // the UI.
            this.currentWorker = sender as BackgroundWorker;
            System.Threading.Thread.Sleep(500);

            // Before listing, the wait cursor is shown, the tree is locked so the selection cannot
            // change mid-run, and the progress bar is switched to blocks.
            if (folderTreeView.InvokeRequired)
            {

                folderTreeView.Invoke((MethodInvoker)delegate
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.folderTreeView.Enabled = false;
                    this.alertForm.ProgressStyle = ProgressBarStyle.Blocks;
                }
                    );
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
                this.folderTreeView.Enabled = false;
                this.alertForm.ProgressStyle = ProgressBarStyle.Blocks;
            }

            // ListFolderItems runs on the worker thread with whatever selectedFolder holds at this
            // moment.
            ListFolderItems(selectedFolder);


            // After listing, the tree and cursor are restored and the bar is set back to marquee.
            // This runs on the UI thread through Invoke, or directly when no marshalling is
            // needed.
            if (folderTreeView.InvokeRequired)
            {

                folderTreeView.Invoke((MethodInvoker)delegate
                {
                    folderTreeView.Enabled = true;
                    this.Cursor = Cursors.Default;
                    this.alertForm.ProgressStyle = ProgressBarStyle.Marquee;
                }
                    );
                return;
            }
            this.folderTreeView.Enabled = true;
            this.Cursor = Cursors.Default;
            this.alertForm.ProgressStyle = ProgressBarStyle.Marquee;



        }


        #endregion
    }
}
