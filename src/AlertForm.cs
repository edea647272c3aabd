/*
 * Shows the message, percentage, progress bar, status line and a red note of a long task, each set
 * by the caller through a property. With no control box the user cannot close it, and its Cancel
 * button only raises Canceled so the owner can stop the work.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradeFen
{
    // The progress dialog of every long task. Its owner closes it.
    public class AlertForm : Form
    {
        private Label lblMessage, lblPercent, lblStatus, lblTrail;
        private ProgressBar progressBar;
        private Button btnCancel;

        public event EventHandler<EventArgs> Canceled;

        public AlertForm()
        {
            InitializeComponent();
        }

        public string Message { get { return lblMessage.Text; } set { lblMessage.Text = value; } }
        /// <summary>
        /// The getter returns the label text with the suffix, so setting "40" reads back as "40 %".
        /// </summary>
        public string ProgressPercent { get { return lblPercent.Text; } set { lblPercent.Text = value + " %"; } }
        public ProgressBarStyle ProgressStyle { get { return progressBar.Style; } set { progressBar.Style = value; } }
        public int ProgressMaximumValue { get { return progressBar.Maximum; } set { progressBar.Maximum = value; } }
        /// <summary>
        /// ProgressBar throws ArgumentOutOfRangeException for a value outside
        /// 0..ProgressMaximumValue, so set the maximum first.
        /// </summary>
        public int ProgressValue { get { return progressBar.Value; } set { progressBar.Value = value; } }
        public string prStatus { get { return lblStatus.Text; } set { lblStatus.Text = value; } }
        public string trailMessage1 { get { return lblTrail.Text; } set { lblTrail.Text = value; } }

        private void InitializeComponent()
        {
            lblMessage = new Label { Location = new Point(12, 12), Size = new Size(360, 20), Text = "Please wait...", Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            lblPercent = new Label { Location = new Point(380, 12), Size = new Size(60, 20), TextAlign = ContentAlignment.TopRight, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            progressBar = new ProgressBar { Location = new Point(12, 38), Size = new Size(428, 22), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            lblStatus = new Label { Location = new Point(12, 68), Size = new Size(428, 36), AutoEllipsis = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            lblTrail = new Label { Location = new Point(12, 108), Size = new Size(330, 36), ForeColor = Color.Firebrick, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            btnCancel = new Button { Location = new Point(360, 116), Size = new Size(80, 26), Text = "Cancel", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel.Click += (s, e) => Canceled?.Invoke(this, EventArgs.Empty);
            ClientSize = new Size(452, 154);
            Controls.AddRange(new Control[] { lblMessage, lblPercent, progressBar, lblStatus, lblTrail, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;
            ShowInTaskbar = false;
            Text = "Progress";
        }
    }
}
