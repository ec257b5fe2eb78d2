/*
 * A user control holding one fixed label placed inside a 180 by 99 area, the same size as the
 * civic-number control, and keeping the ResourceManager passed in.
 */
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;


namespace LandeTor.BankId
{
    public class BankIDQRCode : UserControl
    {
        private ResourceManager rm;

        private IContainer components;

        private Label lblQrCode;

        public BankIDQRCode(ResourceManager rm)
        {
            // The ResourceManager is only stored; the label text stays the designer's value.
            InitializeComponent();
            this.rm = rm;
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
            this.lblQrCode = new System.Windows.Forms.Label();
            base.SuspendLayout();
            this.lblQrCode.AutoSize = true;
            this.lblQrCode.Location = new System.Drawing.Point(45, 41);
            this.lblQrCode.Name = "lblQrCode";
            this.lblQrCode.Size = new System.Drawing.Size(98, 13);
            this.lblQrCode.TabIndex = 0;
            this.lblQrCode.Text = "QR code from BGC";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.lblQrCode);
            base.Name = "BankIDQRCode";
            base.Size = new System.Drawing.Size(180, 99);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
