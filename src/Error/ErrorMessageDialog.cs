/*
 * Exposes an error dialog through a COM-visible class with a fixed Guid, forwarding each call to
 * one WinForms form created along with the wrapper. Init and SetDialogTitle configure that form,
 * and Show then displays it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LandeTor.Error
{
    [Guid("CA5978FB-7D50-4566-AA2B-2B2BF85EBE9E")]
    public class ErrorMessageDialog : IErrorMessageDialog
    {
        #region Attributes
        ErrorMessageDialogForm errorDialog;
        #endregion

        #region Constructors
        public ErrorMessageDialog()
        {
            errorDialog = new ErrorMessageDialogForm();
        }
        #endregion

        #region Methods
        public void Init(string SessionId, string Timestamp, string contactinfo,
            string UserMessage, string TechnicalMessage)
        {
            // All five strings pass through unchanged; how they are laid out is up to the form.
            errorDialog.Init(SessionId, Timestamp, contactinfo, 
                                UserMessage, TechnicalMessage);
        }
        public void SetDialogTitle(string title)
        {
            errorDialog.SetDialogTitle(title);
        }

        public void Show()
        {
            // ShowDialog is modal, so Show returns only after the user closes the dialog.
            errorDialog.ShowDialog();
        }
        #endregion
    }
}
