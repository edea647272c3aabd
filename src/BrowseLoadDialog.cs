/*
 * Collects a licence key and passes it, trimmed, to Paravit.Lisense.Activate along with the
 * product in pd. The caller sets pd before showing the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradeFen
{
    // Register dialog: hands the licence key to Paravit.Lisense, which decides.
    public class BrowseLoadDialog : Form
    {
        public Paravit.Product pd;
        public TextBox txtKey;
        public Button btnRegister, btnClose;
        public Label lblStatus;

        public BrowseLoadDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AnchorStyles topWide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Label lblKey = new Label { Text = "Licence key:", Location = new Point(12, 14), AutoSize = true };
            txtKey = new TextBox { Name = "txtKey", Location = new Point(12, 34), Size = new Size(396, 22), Anchor = topWide };
            lblStatus = new Label { Name = "lblStatus", Location = new Point(12, 64), Size = new Size(396, 36), ForeColor = Color.Firebrick, Anchor = topWide };
            btnRegister = new Button { Name = "btnRegister", Text = "Register", Location = new Point(232, 108), Size = new Size(84, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnRegister.Click += OnRegisterClick;
            btnClose = new Button { Name = "btnClose", Text = "Close", Location = new Point(324, 108), Size = new Size(84, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnClose.Click += (s, e) => Close();
            ClientSize = new Size(420, 146);
            Controls.AddRange(new Control[] { lblKey, txtKey, lblStatus, btnRegister, btnClose });
            AcceptButton = btnRegister;
            CancelButton = btnClose;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "Register";
        }

        private void OnRegisterClick(object sender, EventArgs e)
        {
            Paravit.Lisense lic = new Paravit.Lisense();
            // On success the dialog closes with DialogResult.OK. On failure it stays open and
            // shows LastError.
            if (lic.Activate(pd, txtKey.Text.Trim()))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                lblStatus.Text = lic.LastError;
            }
        }
    }
}
