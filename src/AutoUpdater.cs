using System;
using System.Configuration;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AutoUpdater
{
    // About and check-for-updates dialog. The update source is App.config's UpdateUrl.
    public class Form1 : System.Windows.Forms.Form
    {
        private Paravit.Product pd;
        private Paravit.Lisense lic;
        public Label lblTitle, lblVersion, lblCopyright, lblMode, lblUpdate;
        public Button btnCheck, btnClose;

        public Form1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AnchorStyles topWide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTitle = new Label { Name = "lblTitle", Location = new Point(12, 12), Size = new Size(396, 24), Font = new Font(Font.FontFamily, 12f, FontStyle.Bold), Anchor = topWide };
            lblVersion = new Label { Name = "lblVersion", Location = new Point(12, 42), Size = new Size(396, 20), Anchor = topWide };
            lblCopyright = new Label { Name = "lblCopyright", Location = new Point(12, 64), Size = new Size(396, 20), Anchor = topWide };
            lblMode = new Label { Name = "lblMode", Location = new Point(12, 86), Size = new Size(396, 20), Anchor = topWide };
            lblUpdate = new Label { Name = "lblUpdate", Location = new Point(12, 112), Size = new Size(396, 36), Anchor = topWide };
            btnCheck = new Button { Name = "btnCheck", Text = "Check for updates", Location = new Point(178, 156), Size = new Size(138, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCheck.Click += (s, e) => lblUpdate.Text = CheckUpdate(ConfigurationManager.AppSettings["UpdateUrl"]);
            btnClose = new Button { Name = "btnClose", Text = "Close", Location = new Point(324, 156), Size = new Size(84, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnClose.Click += (s, e) => Close();
            ClientSize = new Size(420, 194);
            Controls.AddRange(new Control[] { lblTitle, lblVersion, lblCopyright, lblMode, lblUpdate, btnCheck, btnClose });
            CancelButton = btnClose;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "About";
        }

        public void SetProduct(Paravit.Product pd)
        {
            this.pd = pd;
            Text = "About " + pd.pd_title;
            lblTitle.Text = pd.pd_title;
            lblVersion.Text = pd.pd_version;
            lblCopyright.Text = pd.copyright;
        }

        public void SetLicenseInfo(Paravit.Lisense lic)
        {
            this.lic = lic;
        }

        public void SetLicenseMode(string mode)
        {
            lblMode.Text = "Licence: " + mode;
        }

        public string CheckUpdate(string address)
        {
            try
            {
                // A relative address is resolved against the application folder and an absolute
                // one is used as is. A missing setting gives a null address, which throws and ends
                // in the catch below.
                Uri uri = new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory), address);
                string text;
                using (WebClient client = new WebClient())
                {
                    text = client.DownloadString(uri);
                }
                Version latest = ParseVersion(text);
                Version current = ParseVersion(pd.pd_version);
                // Version compares each part as a number, so 2.10 counts as newer than 2.9.
                if (latest > current)
                {
                    return "A newer version " + latest + " is available (this is " + current + ").";
                }
                return "This version (" + current + ") is the latest.";
            }
            catch (Exception ex)
            {
                return "Could not check for updates: " + ex.Message;
            }
        }

        private static Version ParseVersion(string text)
        {
            // Takes the first dotted number in the text, e.g. "Release 3.2.1 notes" gives 3.2.1.
            // Text with no such number gives no match, and new Version then throws.
            return new Version(Regex.Match(text, @"\d+(\.\d+)+").Value);
        }
    }
}
