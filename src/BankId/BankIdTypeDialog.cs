/*
 * Asks the user to choose between BankID on this computer and Mobile BankID, and exposes the
 * choice through three read-only properties that the owner reads after the form has closed.
 * Checking Mobile shows the number box and the QR control. Next validates the box and records the
 * outcome in BankIDProcess before it closes the form. A bad number keeps the form open and shows
 * an error instead.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LandeTor.BankId
{
    /// <summary>
    /// Lets the user choose BankID on this computer or Mobile BankID. For Mobile BankID the user
    /// either leaves the QR code text that initCivicNo puts in the box, or gives a personal number.
    /// Closing the dialog in any other way than Next leaves BankIDProcess as CANCELED.
    /// </summary>
    public class BankIdTypeDialog : Form
    {
        // The text that BankIDCivicNo.initCivicNo puts in the box: the QR flow needs no number.
        private const string QrCodeText = "QR CODE TO BE PRESENTED";

        // 10 or 12 digits, with a dash allowed before the last four.
        private static readonly Regex CivicNoPattern = new Regex(@"^(\d{6}|\d{8})-?\d{4}$");

        private ResourceManager rm;

        private BankIdProcessState bankIDProcess = BankIdProcessState.CANCELED;

        private IContainer components;

        private Label lblChooseClient;

        private RadioButton rbLocal;

        private RadioButton rbMobile;

        private BankIDCivicNo bankIDCivicNo;

        private BankIDQRCode bankIDQRCode;

        private Button btnNext;

        private Button btnCancel;

        public BankIdTypeDialog()
        {
            // rm must exist before InitializeComponent, because that method passes it to the
            // BankIDCivicNo and BankIDQRCode controls. The localized texts below then overwrite
            // the designer's defaults.
            rm = new ResourceManager("LandeTor.Resources.LocalizationBgLink", Assembly.GetExecutingAssembly());
            InitializeComponent();
            lblChooseClient.Text = rm.GetString("BankID_choose_client");
            rbLocal.Text = rm.GetString("BankID_client_local");
            rbMobile.Text = rm.GetString("BankID_client_mobile");
            btnNext.Text = rm.GetString("Next");
            btnCancel.Text = rm.GetString("Cancel");
        }

        public BankIdType BankIDType
        {
            // Any state but Mobile counts as local BankID, and rbLocal starts checked.
            get { return rbMobile.Checked ? BankIdType.Mobile : BankIdType.BankID; }
        }

        public BankIdProcessState BankIDProcess
        {
            get { return bankIDProcess; }
        }

        public string CivicNo
        {
            // Gives the box text untrimmed, although the check in btnNext_Click trims it.
            get { return bankIDCivicNo.CivicNo; }
        }

        /// <summary>
        /// Runs both when Mobile is checked and when it is unchecked. Every switch clears the
        /// error. Each switch to Mobile calls initCivicNo again, which resets the box.
        /// </summary>
        private void rbMobile_CheckedChanged(object sender, EventArgs e)
        {
            bankIDCivicNo.Visible = rbMobile.Checked;
            bankIDQRCode.Visible = rbMobile.Checked;
            bankIDCivicNo.resetErrorMessage();
            if (rbMobile.Checked)
            {
                bankIDCivicNo.initCivicNo();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (rbMobile.Checked)
            {
                string civicNo = bankIDCivicNo.CivicNo.Trim();
                // Both the QR text and a valid number lead to the same state. "1234567890" and
                // "12345678-1234" pass the pattern, but "123456-12" fails it.
                if (civicNo != QrCodeText && !CivicNoPattern.IsMatch(civicNo))
                {
                    bankIDCivicNo.showErrorMessage(rm.GetString("BankID_BadCivicNo"));
                    // The form stays open and bankIDProcess keeps its earlier value.
                    return;
                }
                bankIDProcess = BankIdProcessState.MOBILE_BANKID_FETCH_AND_PRESENT_QR_CODE;
            }
            else
            {
                bankIDProcess = BankIdProcessState.PROCESSING;
            }
            // The Cancel button closes the form through DialogResult.Cancel without reaching this
            // method, so bankIDProcess stays CANCELED.
            Close();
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
            this.lblChooseClient = new System.Windows.Forms.Label();
            this.rbLocal = new System.Windows.Forms.RadioButton();
            this.rbMobile = new System.Windows.Forms.RadioButton();
            this.bankIDCivicNo = new LandeTor.BankId.BankIDCivicNo(rm);
            this.bankIDQRCode = new LandeTor.BankId.BankIDQRCode(rm);
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            base.SuspendLayout();
            this.lblChooseClient.Location = new System.Drawing.Point(12, 9);
            this.lblChooseClient.Name = "lblChooseClient";
            this.lblChooseClient.Size = new System.Drawing.Size(380, 65);
            this.lblChooseClient.TabIndex = 0;
            this.lblChooseClient.Text = "Choose client";
            this.rbLocal.AutoSize = true;
            this.rbLocal.Checked = true;
            this.rbLocal.Location = new System.Drawing.Point(15, 77);
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.TabIndex = 1;
            this.rbLocal.TabStop = true;
            this.rbLocal.Text = "BankID";
            this.rbMobile.AutoSize = true;
            this.rbMobile.Location = new System.Drawing.Point(15, 100);
            this.rbMobile.Name = "rbMobile";
            this.rbMobile.TabIndex = 2;
            this.rbMobile.Text = "Mobile BankID";
            this.rbMobile.CheckedChanged += new System.EventHandler(rbMobile_CheckedChanged);
            this.bankIDCivicNo.Location = new System.Drawing.Point(15, 123);
            this.bankIDCivicNo.Name = "bankIDCivicNo";
            this.bankIDCivicNo.Size = new System.Drawing.Size(377, 82);
            this.bankIDCivicNo.TabIndex = 3;
            this.bankIDCivicNo.Visible = false;
            this.bankIDQRCode.Location = new System.Drawing.Point(15, 205);
            this.bankIDQRCode.Name = "bankIDQRCode";
            this.bankIDQRCode.TabIndex = 4;
            this.bankIDQRCode.Visible = false;
            this.btnNext.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnNext.Location = new System.Drawing.Point(236, 311);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 5;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(btnNext_Click);
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(317, 311);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.btnNext;
            base.CancelButton = this.btnCancel;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(404, 346);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnNext);
            base.Controls.Add(this.bankIDQRCode);
            base.Controls.Add(this.bankIDCivicNo);
            base.Controls.Add(this.rbMobile);
            base.Controls.Add(this.rbLocal);
            base.Controls.Add(this.lblChooseClient);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BankIdTypeDialog";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BankID";
            base.TopMost = true;
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
