/*
 * Nested holder classes carry the state that Form1 methods share with their callbacks and event
 * handlers, each wrapping a small piece of UI work. The tree scopes work as a group:
 * FileImageScope adds the file's root node, the result is stored in FileNodeScope.Node, and the
 * folder scopes then add child nodes under it that show a message count. The export and preview
 * scopes push a progress maximum, a current value and status text to the owner's alertForm.
 * ExportOptionScope reacts to the options dialog closing by copying its settings into the form and
 * starting a background export worker behind an alert window.
 */
namespace BradeFen
{
    using Aspose.Email.Mapi;
    using Aspose.Email.Storage.Pst;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Adds one folder's node under the file node held by nodeScope, so nodeScope.Node,
        /// folderScope.folderInfo and imageScope must all be set first.
        /// </summary>
        private sealed class FolderNodeScope
        {
            public Form1.SubFolderScope folderScope;
            public Form1.FileImageScope imageScope;
            public Form1.FileNodeScope nodeScope;
            public TreeNode tempNode;
            /// <summary>
            /// Message count shown after the folder name; zero leaves the label bare, while 12
            /// turns "Inbox" into "Inbox (12)".
            /// </summary>
            public int countmessage;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddFolderNode()
            {
                // The folder's image index is written into the shared imageScope, so after this
                // runs imageIndex holds the folder's index rather than the file's.
                this.imageScope.imageIndex = this.nodeScope.owner.GetFolderImageIndex(this.folderScope.folderInfo.DisplayName, this.folderScope.folderInfo.ContainerClass);
                // DisplayName is used as both the node key and its text, and the same index serves
                // as the normal and selected image.
                this.tempNode = this.nodeScope.Node.Nodes.Add(this.folderScope.folderInfo.DisplayName, this.folderScope.folderInfo.DisplayName, this.imageScope.imageIndex, this.imageScope.imageIndex);
                // Every folder node starts out checked.
                this.tempNode.Checked = true;
                if (this.countmessage != 0)
                {
                    // Only Text gets the count suffix; the key stays the plain DisplayName.
                    this.tempNode.Text = this.tempNode.Text + @" (" + this.countmessage.ToString() + @")";
                }
            }
        }

        /// <summary>
        /// Holds the owning form, the file name and the root tree node; Node stays null until
        /// AddFileNode has run.
        /// </summary>
        private sealed class FileNodeScope
        {
            public TreeNode Node;
            public Form1 owner;
            public string filename;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ExpandAndSelect()
            {
                // Expands the whole tree, clears the status label and then selects this file's
                // node.
                this.owner.folderTreeView.ExpandAll();
                this.owner.statusLabel.Text = "";
                this.owner.folderTreeView.SelectedNode = this.Node;
            }
        }

        /// <summary>
        /// Links the file scope with the image index used when adding nodes; the folder scopes
        /// overwrite that index later.
        /// </summary>
        private sealed class FileImageScope
        {
            public Form1.FileNodeScope fileScope;
            public int imageIndex;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddFileNode()
            {
                // Adds the file as a top-level node, using the file name as key and text, and
                // stores it in fileScope.Node for the folder scopes to add children under.
                this.fileScope.Node = this.fileScope.owner.folderTreeView.Nodes.Add(this.fileScope.filename, this.fileScope.filename, this.imageIndex, this.imageIndex);
            }
        }

        /// <summary>
        /// Holds only the FolderInfo of the folder being handled.
        /// </summary>
        private sealed class SubFolderScope
        {
            public FolderInfo folderInfo;
        }

        /// <summary>
        /// Does the same work as FolderNodeScope, but reaches the parent node and owner through
        /// fileScope.
        /// </summary>
        private sealed class SubFolderNodeScope
        {
            public Form1.SubFolderScope folderScope;
            public Form1.FileImageScope imageScope;
            public Form1.FileNodeScope fileScope;
            public TreeNode tempNode;
            public int countmessage;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddSubFolderNode()
            {
                this.imageScope.imageIndex = this.fileScope.owner.GetFolderImageIndex(this.folderScope.folderInfo.DisplayName, this.folderScope.folderInfo.ContainerClass);
                this.tempNode = this.fileScope.Node.Nodes.Add(this.folderScope.folderInfo.DisplayName, this.folderScope.folderInfo.DisplayName, this.imageScope.imageIndex, this.imageScope.imageIndex);
                this.tempNode.Checked = true;
                if (this.countmessage != 0)
                {
                    this.tempNode.Text = this.tempNode.Text + @" (" + this.countmessage.ToString() + @")";
                }
            }
        }

        /// <summary>
        /// Holds the FolderInfo of the folder being exported.
        /// </summary>
        private sealed class ExportFolderScope
        {
            public FolderInfo folderInfo;
        }

        /// <summary>
        /// Shares the folder, its message list and the owner form with the per-message export
        /// scopes.
        /// </summary>
        private sealed class ExportMessagesScope
        {
            public Form1.ExportFolderScope folderScope;
            public MessageInfoCollection messageInfoCollection;
            public Form1 owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void PrepareProgress()
            {
                this.owner.alertForm.ProgressStyle = ProgressBarStyle.Blocks;
                // The maximum is one more than the message count, so 40 messages give a bar
                // maximum of 41.
                this.owner.alertForm.ProgressMaximumValue = this.messageInfoCollection.Count + 1;
                this.owner.alertForm.prStatus = @"Preparing to export " + this.folderScope.folderInfo.RetrieveFullPath() + @" Folder";
            }
        }

        /// <summary>
        /// Position i and total counter are set by the caller; the message scopes only read them.
        /// </summary>
        private sealed class ExportCounterScope
        {
            public int i;
            public int counter;
        }

        private sealed class ExportMessageScope
        {
            public Form1.ExportCounterScope counterScope;
            public Form1.ExportMessagesScope messagesScope;
            public Form1.ExportFolderScope folderScope;
            public MapiMessage message;
            /// <summary>
            /// Header object for the current message, added to the item list by AddHeader.
            /// </summary>
            public ExMailHeaderClass tempheader;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddHeader()
            {
                // Adds the prepared header to the form's item list view; tempheader must be
                // assigned first.
                this.messagesScope.owner.itemListView.AddObject(this.tempheader);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ReportProgress()
            {
                // Both progress and status change only when the message has a subject; a message
                // without one leaves the bar where it was.
                if (this.message.Subject != null)
                {
                    this.messagesScope.owner.alertForm.ProgressValue = this.counterScope.i;
                    // With i = 3, counter = 40 and subject "Hi", the status reads "Exported : 3
                    // Out Of : 40 - Hi Folder".
                    this.messagesScope.owner.alertForm.prStatus = @"Exported : " + this.counterScope.i + @" Out Of : " + this.counterScope.counter + @" - " + this.message.Subject + @" Folder";
                }
            }
        }

        /// <summary>
        /// Keeps the activation form reference and drops it when that form closes.
        /// </summary>
        private sealed class ActivationScope
        {
            public ActivationForm actFrm;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnActivationClosed(object sender, FormClosedEventArgs e)
            {
                this.actFrm = null;
            }
        }

        /// <summary>
        /// Carries the RTF input and the HTML result; output is only filled once ConvertRtf has
        /// run.
        /// </summary>
        private sealed class RtfConversionScope
        {
            public string output;
            public string rtfString;
        }

        private sealed class RtfConverterScope
        {
            public Form1.RtfConversionScope conversionScope;
            public MarkupConverter.MarkupConverter1 markupConverter;

            /// <summary>
            /// Converts rtfString with the markup converter and stores the result in the shared
            /// conversionScope.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ConvertRtf()
            {
                this.conversionScope.output = this.markupConverter.ConvertRtfToHtml(this.conversionScope.rtfString);
            }
        }

        /// <summary>
        /// Points the preview browser at a saved body file and turns the folder tree back on.
        /// </summary>
        private sealed class PreviewScope
        {
            public string tempbodysavepath;
            public Form1 owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowPreview()
            {
                // An empty path fails the first test and a null path fails File.Exists, so both
                // skip navigation.
                if ((this.tempbodysavepath != "") && File.Exists(this.tempbodysavepath))
                {
                    // new Uri needs an absolute path here; a relative one throws
                    // UriFormatException.
                    this.owner.previewBrowser.Url = new Uri(this.tempbodysavepath);
                }
                // The tree is re-enabled even when there was no file to show.
                this.owner.folderTreeView.Enabled = true;
            }
        }

        private sealed class PreviewFolderScope
        {
            public Form1.PreviewScope previewScope;
            public FolderInfo folderInfo;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowPreparing()
            {
                // Shows the folder's full path while it is being prepared.
                this.previewScope.owner.alertForm.prStatus = @"Preparing to export " + this.folderInfo.RetrieveFullPath() + @" Folder";
            }
        }

        private sealed class PreviewMessagesScope
        {
            public Form1.PreviewFolderScope folderScope;
            public Form1.PreviewScope previewScope;
            public MessageInfoCollection messageInfoCollection;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void PrepareProgress()
            {
                // Unlike the export scope, this leaves ProgressStyle unchanged and only sets the
                // maximum and status.
                this.previewScope.owner.alertForm.ProgressMaximumValue = this.messageInfoCollection.Count + 1;
                this.previewScope.owner.alertForm.prStatus = @"Preparing to export " + this.folderScope.folderInfo.RetrieveFullPath() + @" Folder";
            }
        }

        private sealed class PreviewCounterScope
        {
            public int i;
            public int counter;
        }

        private sealed class PreviewMessageScope
        {
            public Form1.PreviewCounterScope counterScope;
            public Form1.PreviewMessagesScope messagesScope;
            public Form1.PreviewFolderScope folderScope;
            public Form1.PreviewScope previewScope;
            public MapiMessage message;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ReportProgress()
            {
                // The progress value is set before the subject check, so the bar advances even for
                // messages without a subject.
                this.previewScope.owner.alertForm.ProgressValue = this.counterScope.i;
                if (this.message.Subject != null)
                {
                    this.previewScope.owner.alertForm.prStatus = @"Exported : " + this.counterScope.i + @" Out Of : " + this.counterScope.counter + @" - " + this.message.Subject + @" Folder";
                }
            }
        }

        /// <summary>
        /// Holds the export options dialog and the owner form until the dialog closes.
        /// </summary>
        private sealed class ExportOptionScope
        {
            public ExportOption frm;
            public Form1 owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnExportOptionClosed(object sender, FormClosedEventArgs e)
            {
                // If the dialog is gone or was cancelled, nothing is copied and nothing starts.
                if ((this.frm != null) && !this.frm.CancelProcess)
                {
                    try
                    {
                        this.owner.exportMode = this.frm.export_mode;
                        this.owner.mergeAllItems = this.frm.mergeallitem;
                        this.owner.destinationPath = this.frm.destinationPath;
                        // In exchange mode an Exchange Web Services client is built from the
                        // dialog's user name, password and server URL; a malformed URL throws, the
                        // empty catch below swallows it, and no worker is created.
                        if (this.frm.export_mode == "exchange")
                            this.owner.exchangeService = new Microsoft.Exchange.WebServices.Data.ExchangeService { Credentials = new Microsoft.Exchange.WebServices.Data.WebCredentials(this.frm.userName, this.frm.password), Url = new Uri(this.frm.serverUrl) };
                        // A new worker is made on each run, with progress reports and cancellation
                        // turned on.
                        this.owner.exportWorker = new BackgroundWorker
                        {
                            WorkerReportsProgress = true,
                            WorkerSupportsCancellation = true
                        };
                        // Completion, progress and work handlers are attached before
                        // RunWorkerAsync so that no event is missed.
                        this.owner.exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.owner.OnExportCompleted);
                        this.owner.exportWorker.ProgressChanged += new ProgressChangedEventHandler(this.owner.OnWorkerProgressChanged);
                        this.owner.exportWorker.DoWork += new DoWorkEventHandler(this.owner.ExecuteProcessPST);
                        if (!this.owner.exportWorker.IsBusy)
                        {
                            // The alert form is created before the worker starts, because the
                            // progress scopes write to owner.alertForm.
                            this.owner.alertForm = new AlertForm
                            {
                                StartPosition = FormStartPosition.CenterScreen
                            };
                            // Cancelling in the alert window is routed to the form's OnAlertCancel
                            // handler.
                            this.owner.alertForm.Canceled += new EventHandler<EventArgs>(this.owner.OnAlertCancel);
                            this.owner.alertForm.Show();
                            // ExecuteProcessPST runs on a thread-pool thread; this call returns at
                            // once.
                            this.owner.exportWorker.RunWorkerAsync();
                        }
                    }
                    catch
                    {
                    }
                    // The dialog reference is cleared whether or not an exception was swallowed.
                    this.frm = null;
                }
            }
        }

        /// <summary>
        /// Behaves like PreviewScope: loads the saved body into the browser if the file exists,
        /// then re-enables the tree.
        /// </summary>
        private sealed class ExportPreviewScope
        {
            public string tempbodysavepath;
            public Form1 owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowPreview()
            {
                if ((this.tempbodysavepath != "") && File.Exists(this.tempbodysavepath))
                {
                    this.owner.previewBrowser.Url = new Uri(this.tempbodysavepath);
                }
                this.owner.folderTreeView.Enabled = true;
            }
        }

        private sealed class ExportPreviewFolderScope
        {
            public Form1.ExportPreviewScope previewScope;
            public FolderInfo folderInfo;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowPreparing()
            {
                // Shows the folder's full path in the alert form's status.
                this.previewScope.owner.alertForm.prStatus = @"Preparing to export " + this.folderInfo.RetrieveFullPath() + @" Folder";
            }
        }

        private sealed class ExportPreviewMessagesScope
        {
            public Form1.ExportPreviewFolderScope folderScope;
            public Form1.ExportPreviewScope previewScope;
            public MessageInfoCollection messageInfoCollection;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void PrepareProgress()
            {
                // Switches the bar to block style and sets its maximum to the message count plus
                // one, without changing the status text.
                this.previewScope.owner.alertForm.ProgressStyle = ProgressBarStyle.Blocks;
                this.previewScope.owner.alertForm.ProgressMaximumValue = this.messageInfoCollection.Count + 1;
            }
        }

        private sealed class ExportPreviewCounterScope
        {
            public int i;
            public int counter;
        }

        private sealed class ExportPreviewMessageScope
        {
            public Form1.ExportPreviewCounterScope counterScope;
            public Form1.ExportPreviewMessagesScope messagesScope;
            public Form1.ExportPreviewFolderScope folderScope;
            public Form1.ExportPreviewScope previewScope;
            public MapiMessage message;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ReportProgress()
            {
                // The value is updated for every message; the status text changes only when a
                // subject exists.
                this.previewScope.owner.alertForm.ProgressValue = this.counterScope.i;
                if (this.message.Subject != null)
                {
                    this.previewScope.owner.alertForm.prStatus = @"Exported : " + this.counterScope.i + @" Out Of : " + this.counterScope.counter + @" - " + this.message.Subject + @" Folder";
                }
            }
        }
    }
}
