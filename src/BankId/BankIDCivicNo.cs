/*
 * A user control showing a labelled text box for a civic number, with a red error label below it.
 * The label and the box's starting text come from the ResourceManager passed in. The owner reads
 * the typed value through CivicNo and shows or clears errors with showErrorMessage and
 * resetErrorMessage.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;


namespace LandeTor.BankId
{
    public class BankIDCivicNo : UserControl
    {
        private ResourceManager rm;

        private IContainer components;

        private Label lblCivicNo;

        private TextBox txtCivicNo;

        private Label lblCivicNoError;

        public BankIDCivicNo(ResourceManager rm)
        {
            InitializeComponent();
            this.rm = rm;
            this.Text = rm.GetString("BankID_choose_client");
            lblCivicNo.Text = rm.GetString("civicNo");
            // The box starts out holding the pattern text, so CivicNo returns that text until the
            // user edits it.
            txtCivicNo.Text = rm.GetString("BankID_civicno_pattern");
        }

        /// <summary>
        /// Replaces whatever is in the box with a fixed text and moves keyboard focus to the box.
        /// </summary>
        public void initCivicNo() {
            txtCivicNo.SelectAll();
            txtCivicNo.Text = "QR CODE TO BE PRESENTED";
            txtCivicNo.Focus();
        }

        public string CivicNo
        {
            get { return txtCivicNo.Text; }
        }

        public void showErrorMessage(string errorMsg) {
            lblCivicNoError.Visible = true;
            lblCivicNoError.Text = errorMsg;
        }

        /// <summary>
        /// Hides the label and empties its text, so a later showErrorMessage starts from a blank
        /// state.
        /// </summary>
        public void resetErrorMessage() {
            lblCivicNoError.Visible = false;
            lblCivicNoError.Text = "";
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
            this.lblCivicNo = new System.Windows.Forms.Label();
            this.txtCivicNo = new System.Windows.Forms.TextBox();
            this.lblCivicNoError = new System.Windows.Forms.Label();
            base.SuspendLayout();
            this.lblCivicNo.AutoSize = true;
            this.lblCivicNo.Location = new System.Drawing.Point(0, 21);
            this.lblCivicNo.Name = "lblCivicNo";
            this.lblCivicNo.Size = new System.Drawing.Size(80, 13);
            this.lblCivicNo.TabIndex = 0;
            this.lblCivicNo.Text = "Personnummer:";
            this.txtCivicNo.Location = new System.Drawing.Point(3, 37);
            this.txtCivicNo.Name = "txtCivicNo";
            this.txtCivicNo.Size = new System.Drawing.Size(157, 20);
            this.txtCivicNo.TabIndex = 1;
            this.lblCivicNoError.AutoSize = true;
            this.lblCivicNoError.ForeColor = System.Drawing.Color.Red;
            this.lblCivicNoError.Location = new System.Drawing.Point(3, 64);
            this.lblCivicNoError.Name = "lblCivicNoError";
            this.lblCivicNoError.Size = new System.Drawing.Size(29, 13);
            this.lblCivicNoError.TabIndex = 2;
            this.lblCivicNoError.Text = "Error";
            this.lblCivicNoError.Visible = false;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.lblCivicNoError);
            base.Controls.Add(this.txtCivicNo);
            base.Controls.Add(this.lblCivicNo);
            base.Location = new System.Drawing.Point(3, 2);
            base.Name = "BankIDCivicNo";
            base.Size = new System.Drawing.Size(180, 99);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
