/*
 * Gathers export settings and, only when OK is pressed, copies the control values into public
 * fields that the caller reads after the dialog closes. CancelProcess starts true, so Cancel,
 * Escape or closing the window all leave it true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradeFen
{
    // Export choices: MBOX ("export"), a new PST ("pst") or an Exchange / Office 365 mailbox ("exchange").
    public class ExportOption : Form
    {
        public Paravit.Product pd;
        public string export_mode = "export";
        public bool mergeallitem;
        public string destinationPath = "";
        public bool CancelProcess = true;
        public string serverUrl = "", userName = "", password = "";

        public RadioButton rbMbox, rbPst, rbExchange;
        /// <summary>
        /// Enabled only while MBOX is chosen, but OnOKClick copies its state in every mode.
        /// </summary>
        public CheckBox chkMerge;
        public TextBox txtDestination, txtServer, txtUser, txtPassword;
        public Button btnBrowse, btnOK, btnCancel;
        private GroupBox grpMode, grpExchange;

        public ExportOption()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AnchorStyles topWide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpMode = new GroupBox { Text = "Export to", Location = new Point(12, 8), Size = new Size(436, 96), Anchor = topWide };
            rbMbox = new RadioButton { Text = "MBOX files", Location = new Point(14, 20), AutoSize = true, Checked = true };
            rbPst = new RadioButton { Text = "New PST file", Location = new Point(14, 44), AutoSize = true };
            rbExchange = new RadioButton { Text = "Exchange / Office 365 mailbox", Location = new Point(14, 68), AutoSize = true };
            grpMode.Controls.AddRange(new Control[] { rbMbox, rbPst, rbExchange });
            chkMerge = new CheckBox { Text = "Merge all folders into one MBOX file", Location = new Point(14, 110), AutoSize = true };
            Label lblDestination = new Label { Text = "Destination folder:", Location = new Point(12, 140), AutoSize = true };
            txtDestination = new TextBox { Location = new Point(12, 158), Size = new Size(340, 22), Anchor = topWide };
            btnBrowse = new Button { Text = "Browse...", Location = new Point(358, 157), Size = new Size(90, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnBrowse.Click += OnBrowseClick;
            grpExchange = new GroupBox { Text = "Exchange / Office 365", Location = new Point(12, 190), Size = new Size(436, 106), Anchor = topWide, Enabled = false };
            txtServer = new TextBox { Location = new Point(100, 20), Size = new Size(320, 22), Anchor = topWide };
            txtUser = new TextBox { Location = new Point(100, 46), Size = new Size(320, 22), Anchor = topWide };
            txtPassword = new TextBox { Location = new Point(100, 72), Size = new Size(320, 22), Anchor = topWide, UseSystemPasswordChar = true };
            grpExchange.Controls.AddRange(new Control[] {
                new Label { Text = "Server URL:", Location = new Point(10, 23), AutoSize = true }, txtServer,
                new Label { Text = "User name:", Location = new Point(10, 49), AutoSize = true }, txtUser,
                new Label { Text = "Password:", Location = new Point(10, 75), AutoSize = true }, txtPassword });
            rbMbox.CheckedChanged += (s, e) => chkMerge.Enabled = rbMbox.Checked;
            rbExchange.CheckedChanged += (s, e) => grpExchange.Enabled = rbExchange.Checked;
            btnOK = new Button { Text = "OK", Location = new Point(272, 308), Size = new Size(84, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOK.Click += OnOKClick;
            btnCancel = new Button { Text = "Cancel", Location = new Point(364, 308), Size = new Size(84, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel.Click += (s, e) => { CancelProcess = true; Close(); };
            ClientSize = new Size(460, 346);
            Controls.AddRange(new Control[] { grpMode, chkMerge, lblDestination, txtDestination, btnBrowse, grpExchange, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "Export";
            Load += (s, e) => { if (pd != null) Text = pd.pd_title + " - Export"; };
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = txtDestination.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtDestination.Text = dlg.SelectedPath;
                }
            }
        }

        private void OnOKClick(object sender, EventArgs e)
        {
            // PST and Exchange are tested first, so MBOX, the default, maps to "export".
            export_mode = rbPst.Checked ? "pst" : rbExchange.Checked ? "exchange" : "export";
            mergeallitem = chkMerge.Checked;
            destinationPath = txtDestination.Text;
            serverUrl = txtServer.Text;
            userName = txtUser.Text;
            password = txtPassword.Text;
            CancelProcess = false;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
