using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace BradeFen
{
    public partial class Form1
    {
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem, AddPSTFileToolStripMenuItem, ExportToPSTToolStripMenuItem, QuitToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem, registerToolStripMenuItem, activateToolStripMenuItem, buyToolStripMenuItem;
        private ToolStripMenuItem helpTopicsToolStripMenuItem, checkforUpdatesToolStripMenuItem1, aboutToolStripMenuItem;
        private SplitContainer splitContainer1, splitContainer2;
        private TreeView folderTreeView;
        private ObjectListView itemListView;
        private OLVColumn itemTypeColumn, attachmentIconColumn, attachmentStatusColumn, fromColumn, subjectColumn, dateColumn;
        private Panel headerPanel, trialPanel;
        private TextBox fromTextBox, subjectTextBox, dateTextBox, toTextBox, ccTextBox;
        private ListView attachmentListView;
        private WebBrowser previewBrowser;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        private Label DkUw1LrEL3;
        private LinkLabel FdqwKDK9T2, mZCwjoM5GZ, O7ewTakImm, ExitLinkLabel;

        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.AddPSTFileToolStripMenuItem = new ToolStripMenuItem("Add PST file", null, this.AddPSTFileToolStripMenuItem_Click);
            this.ExportToPSTToolStripMenuItem = new ToolStripMenuItem("Export To PST", null, this.ExportToPSTToolStripMenuItem_Click);
            this.QuitToolStripMenuItem = new ToolStripMenuItem("Quit", null, this.QuitToolStripMenuItem_Click);
            this.fileToolStripMenuItem = new ToolStripMenuItem("File", null, this.AddPSTFileToolStripMenuItem, this.ExportToPSTToolStripMenuItem, this.QuitToolStripMenuItem);
            this.registerToolStripMenuItem = new ToolStripMenuItem("Register", null, this.OnRegisterClick);
            this.activateToolStripMenuItem = new ToolStripMenuItem("Activate", null, this.OnActivateClick);
            this.buyToolStripMenuItem = new ToolStripMenuItem("Buy Now", null, this.OnBuyClick);
            this.helpTopicsToolStripMenuItem = new ToolStripMenuItem("Help", null, this.OnHelpClick);
            this.checkforUpdatesToolStripMenuItem1 = new ToolStripMenuItem("Check for Updates", null, this.checkforUpdatesToolStripMenuItem1_Click);
            this.aboutToolStripMenuItem = new ToolStripMenuItem("About", null, this.aboutToolStripMenuItem_Click);
            this.helpToolStripMenuItem = new ToolStripMenuItem("Help", null, this.registerToolStripMenuItem, this.activateToolStripMenuItem, this.buyToolStripMenuItem,
                this.helpTopicsToolStripMenuItem, this.checkforUpdatesToolStripMenuItem1, this.aboutToolStripMenuItem);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.helpToolStripMenuItem });

            for (int i = 0; i < 14; i++)
                this.folderImageList.Images.Add(new Bitmap(16, 16));
            foreach (string key in new[] { "lstEmails_AttachColumnHeader", "Note_16x16", "Mail_16x16", "Calendar_16x16", "Person_16x16", "Descending_16x16", "NonMail_16x16" })
                this.itemImageList.Images.Add(key, new Bitmap(16, 16));

            this.folderTreeView = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, ImageList = this.folderImageList, HideSelection = false };
            this.folderTreeView.AfterSelect += this.OnFolderSelected;

            this.itemTypeColumn = new OLVColumn { Text = "", Width = 26 };
            this.attachmentIconColumn = new OLVColumn { Text = "", Width = 26 };
            this.attachmentStatusColumn = new OLVColumn { Text = "", Width = 40, AspectName = "szATTSTAT" };
            this.fromColumn = new OLVColumn { Text = "From", Width = 160, AspectName = "szFrom" };
            this.subjectColumn = new OLVColumn { Text = "Subject", Width = 260, AspectName = "szSubject" };
            this.dateColumn = new OLVColumn { Text = "Date", Width = 140, AspectName = "szDate" };
            this.itemListView = new ObjectListView { Dock = DockStyle.Fill, SmallImageList = this.itemImageList, HideSelection = false };
            this.itemListView.Columns.AddRange(new ColumnHeader[] { this.itemTypeColumn, this.attachmentIconColumn, this.attachmentStatusColumn, this.fromColumn, this.subjectColumn, this.dateColumn });
            this.itemListView.SelectedIndexChanged += this.OnItemSelected;

            this.headerPanel = new Panel { Size = new Size(680, 128), Dock = DockStyle.Top };
            this.headerPanel.Paint += this.OnHeaderPaint;
            this.fromTextBox = AddHeaderField("From", 0);
            this.subjectTextBox = AddHeaderField("Subject", 1);
            this.dateTextBox = AddHeaderField("Date", 2);
            this.toTextBox = AddHeaderField("To", 3);
            this.ccTextBox = AddHeaderField("CC", 4);
            this.attachmentListView = new ListView { Dock = DockStyle.Top, Height = 48, View = View.List, SmallImageList = new ImageList() };
            this.attachmentIcons = new FileIconList(this.attachmentListView.SmallImageList);
            this.previewBrowser = new WebBrowser { Dock = DockStyle.Fill };

            this.splitContainer2 = new SplitContainer { Size = new Size(750, 600), Orientation = Orientation.Horizontal, SplitterDistance = 220, Dock = DockStyle.Fill };
            this.splitContainer2.Panel1.Controls.Add(this.itemListView);
            this.splitContainer2.Panel2.Controls.Add(this.previewBrowser);
            this.splitContainer2.Panel2.Controls.Add(this.attachmentListView);
            this.splitContainer2.Panel2.Controls.Add(this.headerPanel);
            this.splitContainer1 = new SplitContainer { Size = new Size(1000, 600), SplitterDistance = 240, FixedPanel = FixedPanel.Panel1, Dock = DockStyle.Fill };
            this.splitContainer1.Panel1.Controls.Add(this.folderTreeView);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.SplitterMoved += this.OnSplitterMoved;

            this.DkUw1LrEL3 = new Label { Text = "Trial version: 30 items a folder.", AutoSize = true, Location = new Point(8, 8), Visible = false };
            this.FdqwKDK9T2 = NewLink("Buy Now", 230, this.OnBuyLinkClick);
            this.mZCwjoM5GZ = NewLink("Register", 310, this.OnRegisterClick);
            this.O7ewTakImm = NewLink("Activate", 390, this.OnActivateClick);
            this.ExitLinkLabel = NewLink("Exit", 470, this.ExitLinkLabel_LinkClicked);
            this.FdqwKDK9T2.Visible = this.mZCwjoM5GZ.Visible = this.O7ewTakImm.Visible = false;
            this.trialPanel = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            this.trialPanel.Controls.AddRange(new Control[] { this.DkUw1LrEL3, this.FdqwKDK9T2, this.mZCwjoM5GZ, this.O7ewTakImm, this.ExitLinkLabel });

            this.statusLabel = new ToolStripStatusLabel();
            this.statusStrip1 = new StatusStrip();
            this.statusStrip1.Items.Add(this.statusLabel);

            this.ClientSize = new Size(1000, 650);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.trialPanel);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += this.OnFormLoad;
        }

        private TextBox AddHeaderField(string caption, int row)
        {
            this.headerPanel.Controls.Add(new Label { Text = caption, Location = new Point(4, 6 + row * 24), Size = new Size(60, 20) });
            TextBox box = new TextBox { ReadOnly = true, Location = new Point(66, 4 + row * 24), Width = 600, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            this.headerPanel.Controls.Add(box);
            return box;
        }

        private LinkLabel NewLink(string text, int x, System.EventHandler onClick)
        {
            LinkLabel link = new LinkLabel { Text = text, AutoSize = true, Location = new Point(x, 8) };
            link.LinkClicked += (sender, e) => onClick(sender, e);
            return link;
        }
    }
}
