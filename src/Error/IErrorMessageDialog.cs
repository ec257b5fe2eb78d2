/*
 * A COM-visible error dialog that is filled through Init and SetDialogTitle and displayed by Show.
 * The example host calls Show on the dialog that GetErrorDialog returns.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.Error {
    [Guid("18B1E54C-D59E-49D3-B895-3BB35E9BAF82")]
    public interface IErrorMessageDialog {
        void Init(string SessionId, string Timestamp, string contactinfo,
            string UserMessage, string TechnicalMessage);
        void SetDialogTitle(string title);
        void Show();
    }
}
