/*
 * Drives the application's main form from xUnit tests, mostly through reflection on its non-public
 * fields and methods. Each test gets its own temporary folder and a shown form, builds a sample
 * PST with Aspose, loads it through the form's tree worker, and then browses, previews, exports or
 * registers. Results are checked on disk with Aspose and MimeKit. Background work counts as
 * finished once the form's alert window is disposed, and WaitFor pumps the message loop until
 * then. Parallel runs are turned off for the assembly because tests share Application.OpenForms
 * and fixed file names in the system temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using BradeFen;
using BrightIdeasSoftware;
using MimeKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BradeFen.Tests
{
    public class Jobs : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder, because xUnit builds a new class instance for
        /// every test, so stores and exports from one test never meet another's.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "bradefen-test-" + Guid.NewGuid().ToString("N"));
        readonly Form1 form = new Form1();

        public Jobs()
        {
            Directory.CreateDirectory(dir);
            // Showing the form creates its window handle, which Invoke, BeginInvoke and the
            // Visible checks need; a child control reports Visible as false while its form is
            // hidden.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            // The recursive delete removes every store and export under dir, but not the files
            // that the preview writes straight into the system temp folder.
            Directory.Delete(dir, true);
        }

        static T Get<T>(object o, string name)
        {
            // Finds an instance field, public or not, by its exact name and casts it. A wrong name
            // makes GetField return null, and the test then fails with a NullReferenceException,
            // not an assertion.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);
        }

        static object Call(object o, string name, params object[] args)
        {
            // Only non-public instance methods are searched, so a public method name fails here.
            // An overloaded name would make GetMethod throw AmbiguousMatchException.
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls every 10 ms and pumps Windows messages in between, so worker completion events
            // posted to the UI thread run on this test thread. After 60 seconds it stops and fails
            // the assertion instead of hanging.
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // One last pump lets any event queued during the final sleep run before the result is
            // checked.
            Application.DoEvents();
            Assert.True(done());
        }

        static MapiMessage Mail(string subject, string from)
        {
            var mail = new MapiMessage { Subject = subject, SenderName = from, SenderEmailAddress = from.ToLower() + "@example.com", Body = "Body of " + subject, BodyType = BodyContentType.PlainText, DeliveryTime = new DateTime(2024, 5, 1, 9, 30, 0) };
            mail.Recipients.Add(new MapiRecipient { DisplayName = "Bob", EmailAddress = "bob@example.com", RecipientType = MapiRecipientType.MAPI_TO });
            mail.Recipients.Add(new MapiRecipient { DisplayName = "Carol", EmailAddress = "carol@example.com", RecipientType = MapiRecipientType.MAPI_CC });
            return mail;
        }

        // Inbox: a mail with an attachment, an RTF mail, a sub-folder; Contacts, Calendar, Tasks, Notes: one item each.
        string MakeStore(int extraMails = 0)
        {
            // The store is always named sample.pst, so the merged and PST exports are expected
            // back as sample.mbox and sample.pst.
            string path = Path.Combine(dir, "sample.pst");
            using (var pst = PersonalStorage.Create(path, FileFormatVersion.Unicode))
            {
                var inbox = pst.RootFolder.AddSubFolder("Inbox", "IPF.Note");
                var withFile = Mail("Report", "Alice");
                withFile.Attachments.Add(new MapiAttachment { FileName = "report.txt", BinaryData = new byte[] { 65, 66, 67 } });
                inbox.AddMessage(withFile);
                var rtf = Mail("Rich", "Dave");
                rtf.BodyType = BodyContentType.Rtf;
                rtf.BodyRtf = @"{\rtf1\ansi{\fonttbl\f0\fswiss Arial;}\f0 Hello {\b bold} world\par}";
                inbox.AddMessage(rtf);
                var archive = inbox.AddSubFolder("Archive", "IPF.Note");
                // Extra mails go only into Inbox/Archive, so MakeStore(3) shows "Archive (3)"
                // while Inbox stays at "(2)".
                for (int i = 0; i < extraMails; i++)
                    archive.AddMessage(Mail("Old " + i, "Eve"));
                var contact = new MapiContact { Body = "met at fair" };
                contact.NameInfo.DisplayName = "Frank Miller";
                contact.NameInfo.GivenName = "Frank";
                contact.Telephones.MobileTelephoneNumber = "555-0100";
                // The Exchange test looks for this country in the contact's written file.
                contact.PhysicalAddresses.HomeAddress.Country = "Germany";
                contact.PhysicalAddresses.HomeAddress.CountryCode = "DE";
                pst.RootFolder.AddSubFolder("Contacts", "IPF.Contact").AddMapiMessageItem(contact);
                pst.RootFolder.AddSubFolder("Calendar", "IPF.Appointment").AddMapiMessageItem(new MapiCalendar { Subject = "Review", Location = "Room 1", StartDate = new DateTime(2024, 6, 1, 10, 0, 0), EndDate = new DateTime(2024, 6, 1, 11, 0, 0) });
                pst.RootFolder.AddSubFolder("Tasks", "IPF.Task").AddMapiMessageItem(new MapiTask { Subject = "File taxes", StartDate = new DateTime(2024, 4, 1), DueDate = new DateTime(2024, 4, 15) });
                // The note is a plain MapiMessage with the sticky-note class. The mbox export test
                // expects it in Notes.mbox, while Contacts gets no mbox at all.
                var note = new MapiMessage { MessageClass = "IPM.StickyNote", Subject = "Buy milk", Body = "Buy milk" };
                pst.RootFolder.AddSubFolder("Notes", "IPF.StickyNote").AddMessage(note);
            }
            return path;
        }

        // Opens the store as the menu's file dialog hands it on: path, then the tree worker.
        TreeView Open(string path, bool failing = false)
        {
            // The form reads the store from pstFilePath, so the path must be set before the worker
            // starts. Both handlers only forward to the form's own private methods.
            Set(form, "pstFilePath", path);
            Call(form, "StartWorker", new System.ComponentModel.DoWorkEventHandler((s, e) => Call(form, "OnLoadPstDoWork", s, e)),
                new System.ComponentModel.RunWorkerCompletedEventHandler((s, e) => Call(form, "OnTreeLoadCompleted", s, e)));
            // A load that fails shows a message box, and the test closes it before it waits for
            // the alert window to go away.
            if (failing)
                CloseMessageBox();
            WaitFor(() => Get<AlertForm>(form, "alertForm").IsDisposed);
            return Get<TreeView>(form, "folderTreeView");
        }

        ObjectListView Browse(TreeView tree, string name)
        {
            // Find matches a node's Name, not its Text, which carries counts such as "Inbox (2)".
            // So this only works while nodes are keyed by the bare folder name. Changing the
            // selection starts the item load.
            tree.SelectedNode = tree.Nodes[0].Nodes.Find(name, true)[0];
            WaitFor(() => Get<AlertForm>(form, "alertForm").IsDisposed && tree.Enabled);
            return Get<ObjectListView>(form, "itemListView");
        }

        void Export(string mode, bool merge = false, string server = "", bool cancel = false, string outName = "out")
        {
            // The merged outputs are named from the store, so "sample.pst" gives "sample".
            Set(form, "exportFileName", Path.GetFileNameWithoutExtension(Get<string>(form, "pstFilePath")));
            var option = new ExportOption { export_mode = mode, mergeallitem = merge, destinationPath = Path.Combine(dir, outName), CancelProcess = false, serverUrl = server };
            Directory.CreateDirectory(option.destinationPath);
            // The options dialog is skipped: an ExportOptionScope is filled with the option and
            // the form, and its close handler is invoked directly, as if the dialog had been
            // closed.
            var scope = Activator.CreateInstance(typeof(Form1).GetNestedType("ExportOptionScope", BindingFlags.NonPublic));
            Set(scope, "frm", option);
            Set(scope, "owner", form);
            scope.GetType().GetMethod("OnExportOptionClosed").Invoke(scope, new object[] { null, null });
            if (cancel)
                Get<AlertForm>(form, "alertForm").Controls.OfType<Button>().Single().PerformClick();
            WaitFor(() => Get<AlertForm>(form, "alertForm").IsDisposed && !Get<System.ComponentModel.BackgroundWorker>(form, "exportWorker").IsBusy);
        }

        // The worker reports a failure in a message box: wait for it and close it.
        static void CloseMessageBox()
        {
            Form box = null;
            // The predicate stores the box it finds, so the form found is the one closed. Only the
            // type name is matched.
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null);
            // Invoke runs Close on the thread that owns the box.
            box.Invoke((MethodInvoker)box.Close);
        }

        static List<MimeMessage> ReadMbox(string path)
        {
            var messages = new List<MimeMessage>();
            using (var stream = File.OpenRead(path))
            {
                // Messages come back in file order, so the subject lists below also check the
                // order of export.
                var parser = new MimeParser(stream, MimeFormat.Mbox);
                while (!parser.IsEndOfStream)
                    messages.Add(parser.ParseMessage());
            }
            return messages;
        }

        /// <summary>
        /// The Paravit stub refuses every licence check, so the form starts in its trial state.
        /// </summary>
        [Fact]
        public void StartShowsTrialWindow()
        {
            Assert.Equal("매일PST 변환 (Trail Version)", form.Text);
            foreach (string name in new[] { "DkUw1LrEL3", "FdqwKDK9T2", "mZCwjoM5GZ", "O7ewTakImm" })
                Assert.True(Get<Control>(form, name).Visible, name);
            Assert.Equal("evaluvation", Get<string>(form, "yFDc6BNgcx"));
        }

        [Fact]
        public void OpenBuildsCheckedTreeWithCounts()
        {
            string path = MakeStore(3);
            var tree = Open(path);
            Assert.Single(tree.Nodes);
            Assert.Equal(path, tree.Nodes[0].Text);
            Assert.Equal(new[] { "Inbox (2)", "Contacts (1)", "Calendar (1)", "Tasks (1)", "Notes (1)" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Archive (3)", tree.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.Equal(12, tree.Nodes[0].Nodes[0].ImageIndex);
            // Six entries are the five top folders plus Archive, so nested folders are listed as
            // well. All of them start ticked.
            Assert.Equal(6, Get<List<clsFolderList>>(form, "folders").Count);
            Assert.All(Get<List<clsFolderList>>(form, "folders"), f => Assert.True(f.TreeNode.Checked));
        }

        /// <summary>
        /// A file that isn't a store still gets a root node with its path, but no folder nodes.
        /// </summary>
        [Fact]
        public void OpenOfAFileThatIsNoStoreShowsOnlyTheFile()
        {
            string path = Path.Combine(dir, "broken.pst");
            File.WriteAllText(path, "not a store");
            var tree = Open(path, true);
            Assert.Equal(path, tree.Nodes[0].Text);
            Assert.Empty(tree.Nodes[0].Nodes);
        }

        /// <summary>
        /// Row tags are ExMailHeaderClass objects. szNo is the zero-based position as text, and
        /// szATTSTAT is "YES" only for the mail with a file.
        /// </summary>
        [Fact]
        public void BrowseListsItemsWithTypeAndAttachmentMarks()
        {
            var tree = Open(MakeStore());
            var list = Browse(tree, "Inbox");
            var rows = list.Items.Cast<ListViewItem>().Select(i => (ExMailHeaderClass)i.Tag).ToList();
            Assert.Equal(new[] { "Report", "Rich" }, rows.Select(r => r.szSubject));
            Assert.Equal(new[] { "YES", "NO" }, rows.Select(r => r.szATTSTAT));
            Assert.Equal(new[] { "0", "1" }, rows.Select(r => r.szNo));
            Assert.Equal("Mail_16x16", list.Items[0].ImageKey);
            Assert.Equal("Alice", list.Items[0].SubItems[3].Text);
            // Each folder type has its own row icon; tasks use Descending_16x16.
            foreach (var folder in new[] { "Contacts:Person_16x16", "Calendar:Calendar_16x16", "Tasks:Descending_16x16", "Notes:Note_16x16" })
                Assert.Equal(folder.Split(':')[1], Browse(tree, folder.Split(':')[0]).Items[0].ImageKey);
        }

        /// <summary>
        /// Selecting a row fills the preview boxes. It also writes the attachment under its own
        /// name and the body to fixed file names in the system temp folder.
        /// </summary>
        [Fact]
        public void PreviewFillsFieldsWritesAttachmentAndHtmlBody()
        {
            var list = Browse(Open(MakeStore()), "Inbox");
            list.Items[0].Selected = true;
            Application.DoEvents();
            Assert.Equal("Alice", Get<TextBox>(form, "fromTextBox").Text);
            Assert.Equal("Report", Get<TextBox>(form, "subjectTextBox").Text);
            Assert.Contains("bob@example.com", Get<TextBox>(form, "toTextBox").Text);
            Assert.Contains("carol@example.com", Get<TextBox>(form, "ccTextBox").Text);
            Assert.DoesNotContain("bob@", Get<TextBox>(form, "ccTextBox").Text);
            Assert.Equal("report.txt", Get<ListView>(form, "attachmentListView").Items[0].Text);
            Assert.Equal("ABC", File.ReadAllText(Path.Combine(Path.GetTempPath(), "report.txt")));
            Assert.Equal("Body of Report", File.ReadAllText(Path.GetTempPath() + "11524"));

            list.Items[1].Selected = true;
            Application.DoEvents();
            Assert.Equal("Rich", Get<TextBox>(form, "subjectTextBox").Text);
            Assert.Empty(Get<ListView>(form, "attachmentListView").Items);
            // The RTF mail's body is written as HTML, with bold text turned into a strong tag.
            string html = File.ReadAllText(Path.GetTempPath() + "11502");
            Assert.Contains("<strong>bold</strong>", html);
        }

        /// <summary>
        /// Every folder gets its own directory, following the tree, holding an mbox named after the
        /// folder. The destination name has a dot in it and is still used as a directory.
        /// </summary>
        [Fact]
        public void ExportToMboxOneFilePerFolder()
        {
            Open(MakeStore(2));
            Export("export", outName: "out.d");
            string outDir = Path.Combine(dir, "out.d");
            Assert.Equal(new[] { "Report", "Rich" }, ReadMbox(Path.Combine(outDir, "Inbox", "Inbox.mbox")).Select(m => m.Subject));
            Assert.Equal(new[] { "Old 0", "Old 1" }, ReadMbox(Path.Combine(outDir, "Inbox", "Archive", "Archive.mbox")).Select(m => m.Subject));
            Assert.Equal(new[] { "Buy milk" }, ReadMbox(Path.Combine(outDir, "Notes", "Notes.mbox")).Select(m => m.Subject));
            Assert.False(File.Exists(Path.Combine(outDir, "Contacts", "Contacts.mbox")));
        }

        /// <summary>
        /// A merged export writes a single mbox named after the store, with Inbox mails before
        /// Archive mails. Folders that are unticked in the tree are left out.
        /// </summary>
        [Fact]
        public void ExportToMboxMergedSkipsUntickedFolders()
        {
            var tree = Open(MakeStore(1));
            tree.Nodes[0].Nodes.Find("Notes", true)[0].Checked = false;
            Export("export", true);
            var subjects = ReadMbox(Path.Combine(dir, "out", "sample.mbox")).Select(m => m.Subject);
            Assert.Equal(new[] { "Report", "Rich", "Old 0" }, subjects);
            var report = ReadMbox(Path.Combine(dir, "out", "sample.mbox"))[0];
            // Attachments survive the export as MIME parts that keep their file names.
            Assert.Equal("report.txt", report.Attachments.OfType<MimePart>().Single().FileName);
        }

        /// <summary>
        /// In the trial each folder is cut to 30 items: the 40 Archive mails give 30 in the mbox
        /// and 30 in the PST.
        /// </summary>
        [Fact]
        public void TrialExportsThirtyItemsAFolder()
        {
            Open(MakeStore(40));
            Export("export");
            Assert.Equal(30, ReadMbox(Path.Combine(dir, "out", "Inbox", "Archive", "Archive.mbox")).Count);
            Export("pst");
            using (var pst = PersonalStorage.FromFile(Path.Combine(dir, "out", "sample.pst")))
                Assert.Equal(30, pst.RootFolder.GetSubFolders().Single(f => f.DisplayName == "Inbox").GetSubFolders()[0].ContentCount);
        }

        [Fact]
        public void ExportToNewPstKeepsFoldersAndMessages()
        {
            string path = MakeStore(2);
            // The added folder has an empty container class, and the export is expected to give it
            // IPF.Appointment.
            using (var store = PersonalStorage.FromFile(path, true))
                store.RootFolder.GetSubFolders()[0].AddSubFolder("My Calendar", "").AddMapiMessageItem(new MapiCalendar { Subject = "Trip" });
            Open(path);
            Export("pst");
            using (var pst = PersonalStorage.FromFile(Path.Combine(dir, "out", "sample.pst")))
            {
                var inbox = pst.RootFolder.GetSubFolders().Single(f => f.DisplayName == "Inbox");
                Assert.Equal(new[] { "Report", "Rich" }, inbox.GetContents().Select(m => pst.ExtractMessage(m).Subject));
                Assert.Equal("report.txt", pst.ExtractMessage(inbox.GetContents()[0]).Attachments[0].FileName);
                Assert.Equal(2, inbox.GetSubFolders().Single(f => f.DisplayName == "Archive").ContentCount);
                var contacts = pst.RootFolder.GetSubFolders().Single(f => f.DisplayName == "Contacts");
                Assert.Equal("Frank Miller", ((MapiContact)pst.ExtractMessage(contacts.GetContents()[0]).ToMapiMessageItem()).NameInfo.DisplayName);
                Assert.Equal("IPF.Contact", contacts.ContainerClass);
                Assert.Equal("IPF.Appointment", inbox.GetSubFolders().Single(f => f.DisplayName == "My Calendar").ContainerClass);
            }
            Export("pst");
            // A second export into the same folder adds another sample*.pst next to the first
            // instead of replacing it.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(dir, "out"), "sample*.pst").Length);

            string unreadable = Path.Combine(dir, "unreadable.pst");
            File.WriteAllText(unreadable, "kept");
            // CreatePSTFile on an existing file that can't be opened as a store is expected to
            // leave a .bak copy with the old contents.
            Call(form, "CreatePSTFile", unreadable, "");
            Assert.Equal("kept", File.ReadAllText(unreadable + ".bak"));
        }

        [Fact]
        public void CancelStopsTheExport()
        {
            Open(MakeStore(5));
            Export("export", cancel: true);
            // Cancelling right after the start leaves Archive.mbox created but empty.
            // FileInfo.Length throws if the file is missing.
            Assert.Equal(0, new FileInfo(Path.Combine(dir, "out", "Inbox", "Archive", "Archive.mbox")).Length);
        }

        [Fact]
        public void ExportToExchangeFillsMailboxFolders()
        {
            Open(MakeStore());
            string mailbox = Path.Combine(dir, "mailbox");
            // The server URL here is the file URI of a local folder, and the export writes each
            // mailbox folder into it.
            Export("exchange", server: new Uri(mailbox).AbsoluteUri);
            // Names starting with a dot are skipped, because .folderclass holds each folder's
            // container class rather than an item.
            Func<string, string[]> files = folder => Directory.GetFiles(Path.Combine(mailbox, folder)).Where(f => !Path.GetFileName(f).StartsWith(".")).ToArray();
            Assert.Equal(2, files("Inbox").Count(f => f.EndsWith(".eml")));
            Assert.Contains("Subject: Report", File.ReadAllText(files("Inbox").OrderBy(File.GetCreationTimeUtc).First(f => File.ReadAllText(f).Contains("Report"))));
            Assert.Contains("Frank Miller", File.ReadAllText(files("Contacts").Single()));
            Assert.Contains("<CountryOrRegion>Germany</CountryOrRegion>", File.ReadAllText(files("Contacts").Single()));
            Assert.Contains("Room 1", File.ReadAllText(files("Calendar").Single()));
            Assert.Contains("File taxes", File.ReadAllText(files("Tasks").Single()));
            Assert.Contains("Buy milk", File.ReadAllText(files("Notes").Single()));
            Assert.Equal("IPF.Contact", File.ReadAllText(Path.Combine(mailbox, "Contacts", ".folderclass")));
            Assert.Equal("IPF.Task", File.ReadAllText(Path.Combine(mailbox, "Tasks", ".folderclass")));
        }

        [Fact]
        public void FolderPathUnderDestinationDropsTheRoot()
        {
            char s = Path.DirectorySeparatorChar;
            // The leading ROOT_FOLDER segment is dropped, and the rest of the path is kept with
            // the platform separator.
            Assert.Equal("Inbox", Call(form, "GetRelativeFolderPath", "ROOT_FOLDER" + s + "Inbox"));
            Assert.Equal("Inbox" + s + "Archive", Call(form, "GetRelativeFolderPath", "ROOT_FOLDER" + s + "Inbox" + s + "Archive"));
        }

        [Fact]
        public void RegisterRefusesTheKeyAndTrialStays()
        {
            string status = null;
            // The posted delegate runs only once a message loop pumps, which first happens inside
            // the dialog that OnRegisterClick opens. It enters a key, registers, reads the status
            // and closes the dialog so the call can return.
            form.BeginInvoke((MethodInvoker)delegate
            {
                var dialog = Application.OpenForms.OfType<BrowseLoadDialog>().Single();
                dialog.txtKey.Text = "AAAA-BBBB-CCCC-DDDD";
                dialog.btnRegister.PerformClick();
                status = dialog.lblStatus.Text;
                dialog.Close();
            });
            Call(form, "OnRegisterClick", null, EventArgs.Empty);
            // The Paravit stub refuses every key, so the refusal text shows and the trial state
            // and title stay as they were.
            Assert.Contains("refused", status);
            Assert.Equal("evaluvation", Get<string>(form, "yFDc6BNgcx"));
            Assert.False((bool)Call(form, "software_activation"));
            Assert.EndsWith("(Trail Version)", form.Text);
        }

        [Fact]
        public void UpdateCheckComparesVersions()
        {
            // Update sources are local files holding only a version number: 1.80 must count as
            // newer and 1.76 as current, and a missing file gives the failure text.
            string newer = Path.Combine(dir, "newer.txt"), same = Path.Combine(dir, "same.txt");
            File.WriteAllText(newer, "1.80");
            File.WriteAllText(same, "1.76");
            var about = new AutoUpdater.Form1();
            about.SetProduct(Get<Paravit.Product>(form, "En2ciM83iC"));
            Assert.Contains("newer version 1.80", about.CheckUpdate(newer));
            Assert.Contains("latest", about.CheckUpdate(same));
            Assert.Contains("Could not check", about.CheckUpdate(Path.Combine(dir, "missing.txt")));
        }
    }
}
