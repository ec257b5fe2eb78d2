namespace LandeTor.BankId
{
    /// <summary>
    /// How the BankID type dialog ended.
    /// </summary>
    public enum BankIdProcessState
    {
        /// <summary>The dialog was cancelled or closed.</summary>
        CANCELED,
        PROCESSING,
        MOBILE_BANKID_FETCH_AND_PRESENT_QR_CODE
    }
}
