namespace LandeTor.BankId
{
    public enum BankIdType
    {
        /// <summary>BankID on this computer.</summary>
        BankID,
        /// <summary>Mobile BankID.</summary>
        Mobile
    }
}
