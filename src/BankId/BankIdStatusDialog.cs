/*
 * Shows the status text and QR code of a Mobile BankID order in a fixed, topmost window. The owner
 * replaces the text and the image through the two setters as often as it likes, and each call
 * overwrites what was shown before. The Cancel button stays hidden until SetCancelButtonAsVisible
 * is called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace LandeTor.BankId
{
    /// <summary>
    /// Non-modal dialog that shows the status and QR code of a Mobile BankID order. Its Cancel
    /// button only raises CancelOperationEvent; the owner decides what to stop.
    /// </summary>
    public class BankIdStatusDialog : Form
    {
        private ResourceManager rm;

        private IContainer components;

        private Label lblStatus;

        private PictureBox picQrCode;

        private Button btnCancel;

        public event EventHandler CancelOperationEvent;

        public BankIdStatusDialog()
        {
            rm = new ResourceManager("LandeTor.Resources.LocalizationBgLink", Assembly.GetExecutingAssembly());
            InitializeComponent();
            // The localized text overwrites the designer's default "Cancel", so rm must be set
            // before this line.
            btnCancel.Text = rm.GetString("Cancel");
        }

        public void setStatusFromBankID(string status)
        {
            lblStatus.Text = status;
        }

        public void setQrCodeFromBankId(Image qrCode)
        {
            picQrCode.Image = qrCode;
        }

        public void SetCancelButtonAsVisible()
        {
            btnCancel.Visible = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing, and the form never closes itself on
            // Cancel.
            CancelOperationEvent?.Invoke(this, e);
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
            this.lblStatus = new System.Windows.Forms.Label();
            this.picQrCode = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)this.picQrCode).BeginInit();
            base.SuspendLayout();
            this.lblStatus.Location = new System.Drawing.Point(12, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(260, 39);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "";
            this.picQrCode.Location = new System.Drawing.Point(62, 51);
            this.picQrCode.Name = "picQrCode";
            this.picQrCode.Size = new System.Drawing.Size(160, 160);
            this.picQrCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picQrCode.TabIndex = 1;
            this.picQrCode.TabStop = false;
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.Location = new System.Drawing.Point(197, 221);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(btnCancel_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(284, 256);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.picQrCode);
            base.Controls.Add(this.lblStatus);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BankIdStatusDialog";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mobile BankID";
            base.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)this.picQrCode).EndInit();
            base.ResumeLayout(false);
        }
    }
}
