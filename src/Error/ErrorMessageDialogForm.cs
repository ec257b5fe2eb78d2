/*
 * A topmost warning dialog shows contact info and a user message, with a hidden group that holds
 * the session id, timestamp and a read-only technical message. The constructor first sets the
 * thread culture from the "locale" app setting and loads the LocalizationBgLink resources, because
 * the localized texts it assigns next are read from them. Callers fill the fields through Init and
 * may retitle the dialog with SetDialogTitle. The show-details link toggles the group and switches
 * the form height between 160 and 280.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace LandeTor.Error
{
    public class ErrorMessageDialogForm : Form
    {
        private ResourceManager rm;

        private IContainer components;

        private Label lblContactInfo;

        private Label lblUserMessage;

        private GroupBox grpTechnicalMessage;

        private TextBox txtTechnicalMessage;

        private Button btnOk;

        private Button btnCopyClipboard;

        private PictureBox picWarningIcon;

        private LinkLabel lblShowDetailed;

        private Label lblTimestamp;

        private Label lblSessionId;

        public ErrorMessageDialogForm()
        {
            // SetUILanguage must run before the lines below, because it creates rm, which they
            // read.
            SetUILanguage();
            InitializeComponent();
            // Starts collapsed at 160 pixels to match the hidden technical group, while the
            // designer's client size fits the expanded layout.
            base.Height = 160;
            picWarningIcon.Image = SystemIcons.Warning.ToBitmap();
            btnOk.Focus();
            lblShowDetailed.Text = rm.GetString("ErrorDialog_ShowDetailed");
            grpTechnicalMessage.Text = rm.GetString("ErrorDialog_TechnicalMessage");
            btnCopyClipboard.Text = rm.GetString("ErrorDialog_Copy");
        }

        private void SetUILanguage()
        {
            string language;
            // Falls back to sv-SE when the configuration cannot be read or has no locale key. An
            // unknown culture name is ignored and leaves the thread cultures unchanged.
            try { language = ConfigurationManager.AppSettings["locale"]; }
            catch (ConfigurationErrorsException) { language = "sv-SE"; }
            if (language == null) language = "sv-SE";
            try
            {
                var ci = new CultureInfo(language);
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch (CultureNotFoundException) { }
            rm = new ResourceManager("LandeTor.Resources.LocalizationBgLink", Assembly.GetExecutingAssembly());
        }
        public void Init(string SessionId, string Timestamp, string contactinfo, string Usermessage, string TechnicalMessage)
        {
            lblContactInfo.Text = contactinfo;
            // Only an exact empty string hides the label, so a null contactinfo still leaves it
            // visible.
            if (contactinfo != "")
            {
                lblContactInfo.Visible = true;
            }
            else
            {
                lblContactInfo.Visible = false;
            }
            lblUserMessage.Text = Usermessage;
            lblSessionId.Text = "SessionID: " + SessionId;
            // With an empty timestamp the label keeps its earlier text, which is the designer's
            // "Timestamp:" on the first call.
            if (Timestamp != "")
            {
                lblTimestamp.Text = "Timestamp: " + Timestamp;
            }
            txtTechnicalMessage.Text = TechnicalMessage;
        }

        public void SetDialogTitle(string title)
        {
            Text = title;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCopyClipboard_Click(object sender, EventArgs e)
        {
            // The copied text holds the contact info, user message and technical message, but not
            // the session id or timestamp.
            StringBuilder CopyString = new StringBuilder();
            CopyString.AppendLine(lblContactInfo.Text);
            CopyString.AppendLine(lblUserMessage.Text);
            CopyString.AppendLine(txtTechnicalMessage.Text);
            System.Windows.Forms.Clipboard.SetText(CopyString.ToString());
        }

        private void lblShowDetailed_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The first click shows the group, sets the hide text and grows the form to 280. A
            // second click reverses all three.
            grpTechnicalMessage.Visible = !grpTechnicalMessage.Visible;
            if (grpTechnicalMessage.Visible)
            {
                lblShowDetailed.Text = rm.GetString("ErrorDialog_HideDetailed");
                base.Height = 280;
            }
            else
            {
                lblShowDetailed.Text = rm.GetString("ErrorDialog_ShowDetailed");
                base.Height = 160;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ErrorMessageDialogForm));
            this.lblContactInfo = new System.Windows.Forms.Label();
            this.lblUserMessage = new System.Windows.Forms.Label();
            this.grpTechnicalMessage = new System.Windows.Forms.GroupBox();
            this.lblTimestamp = new System.Windows.Forms.Label();
            this.lblSessionId = new System.Windows.Forms.Label();
            this.txtTechnicalMessage = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCopyClipboard = new System.Windows.Forms.Button();
            this.picWarningIcon = new System.Windows.Forms.PictureBox();
            this.lblShowDetailed = new System.Windows.Forms.LinkLabel();
            this.grpTechnicalMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.picWarningIcon).BeginInit();
            base.SuspendLayout();
            this.lblContactInfo.AutoSize = true;
            this.lblContactInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblContactInfo.Location = new System.Drawing.Point(58, 9);
            this.lblContactInfo.Name = "lblContactInfo";
            this.lblContactInfo.Size = new System.Drawing.Size(64, 13);
            this.lblContactInfo.TabIndex = 0;
            this.lblContactInfo.Text = "Contact info";
            this.lblUserMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblUserMessage.Location = new System.Drawing.Point(58, 33);
            this.lblUserMessage.Name = "lblUserMessage";
            this.lblUserMessage.Size = new System.Drawing.Size(345, 39);
            this.lblUserMessage.TabIndex = 1;
            this.lblUserMessage.Text = "User message";
            this.grpTechnicalMessage.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.grpTechnicalMessage.Controls.Add(this.lblTimestamp);
            this.grpTechnicalMessage.Controls.Add(this.lblSessionId);
            this.grpTechnicalMessage.Controls.Add(this.txtTechnicalMessage);
            this.grpTechnicalMessage.Location = new System.Drawing.Point(12, 88);
            this.grpTechnicalMessage.Name = "grpTechnicalMessage";
            this.grpTechnicalMessage.Size = new System.Drawing.Size(398, 117);
            this.grpTechnicalMessage.TabIndex = 3;
            this.grpTechnicalMessage.TabStop = false;
            this.grpTechnicalMessage.Text = "Technical message";
            this.grpTechnicalMessage.Visible = false;
            this.lblTimestamp.AutoSize = true;
            this.lblTimestamp.Location = new System.Drawing.Point(3, 32);
            this.lblTimestamp.Name = "lblTimestamp";
            this.lblTimestamp.Size = new System.Drawing.Size(61, 13);
            this.lblTimestamp.TabIndex = 2;
            this.lblTimestamp.Text = "Timestamp:";
            this.lblSessionId.AutoSize = true;
            this.lblSessionId.Location = new System.Drawing.Point(3, 16);
            this.lblSessionId.Name = "lblSessionId";
            this.lblSessionId.Size = new System.Drawing.Size(58, 13);
            this.lblSessionId.TabIndex = 1;
            this.lblSessionId.Text = "SessionID:";
            this.txtTechnicalMessage.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.txtTechnicalMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTechnicalMessage.Location = new System.Drawing.Point(6, 48);
            this.txtTechnicalMessage.Multiline = true;
            this.txtTechnicalMessage.Name = "txtTechnicalMessage";
            this.txtTechnicalMessage.ReadOnly = true;
            this.txtTechnicalMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTechnicalMessage.Size = new System.Drawing.Size(385, 66);
            this.txtTechnicalMessage.TabIndex = 0;
            this.txtTechnicalMessage.TabStop = false;
            this.txtTechnicalMessage.Text = "Errorcode";
            this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnOk.Location = new System.Drawing.Point(335, 211);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(btnOk_Click);
            this.btnCopyClipboard.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.btnCopyClipboard.Location = new System.Drawing.Point(12, 211);
            this.btnCopyClipboard.Name = "btnCopyClipboard";
            this.btnCopyClipboard.Size = new System.Drawing.Size(75, 23);
            this.btnCopyClipboard.TabIndex = 5;
            this.btnCopyClipboard.Text = "Kopiera";
            this.btnCopyClipboard.UseVisualStyleBackColor = true;
            this.btnCopyClipboard.Click += new System.EventHandler(btnCopyClipboard_Click);
            this.picWarningIcon.Location = new System.Drawing.Point(12, 9);
            this.picWarningIcon.Name = "picWarningIcon";
            this.picWarningIcon.Size = new System.Drawing.Size(40, 40);
            this.picWarningIcon.TabIndex = 6;
            this.picWarningIcon.TabStop = false;
            this.lblShowDetailed.AutoSize = true;
            this.lblShowDetailed.Location = new System.Drawing.Point(12, 72);
            this.lblShowDetailed.Name = "lblShowDetailed";
            this.lblShowDetailed.Size = new System.Drawing.Size(96, 13);
            this.lblShowDetailed.TabIndex = 7;
            this.lblShowDetailed.TabStop = true;
            this.lblShowDetailed.Text = "Visa detaljerad info";
            this.lblShowDetailed.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lblShowDetailed_LinkClicked);
            base.AcceptButton = this.btnOk;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(422, 242);
            base.Controls.Add(this.lblShowDetailed);
            base.Controls.Add(this.picWarningIcon);
            base.Controls.Add(this.btnCopyClipboard);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.grpTechnicalMessage);
            base.Controls.Add(this.lblUserMessage);
            base.Controls.Add(this.lblContactInfo);
            base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ErrorMessageDialogForm";
            base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Taldato Internet";
            base.TopMost = true;
            this.grpTechnicalMessage.ResumeLayout(false);
            this.grpTechnicalMessage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.picWarningIcon).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
