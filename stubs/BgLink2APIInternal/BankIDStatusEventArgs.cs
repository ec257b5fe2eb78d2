// Stand-in for the BgLink client library: the status of a Mobile BankID order while it is polled.
using System;
using System.Drawing;

namespace BgLink2APIInternal
{
    public class BankIDStatusEventArgs : EventArgs
    {
        /// <summary>
        /// A key of the facade's localization resources, such as
        /// "ProgressStatusType_OUTSTANDING_TRANSACTION_MOBILE".
        /// </summary>
        public string BankIDStatus { get; set; }

        public Image QrCode { get; set; }
    }
}
