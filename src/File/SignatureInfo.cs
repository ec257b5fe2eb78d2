/*
 * Wraps a service signature record, copying its signing date and turning its person into a local
 * Person when one is present.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File
{
    [Guid("FB212BCC-AEB6-4D2A-B3B0-DF16B958C138")]
    public class SignatureInfo : LandeTor.File.ISignatureInfo 
    {
        #region Private fields

        private System.DateTime signedDate;
        private Person person;

        #endregion

        #region Constructors

        public SignatureInfo(BgLink2APIInternal.BgLinkService.SignatureInfo signatureInfo)
        {
            // With null input, SignedDate stays default(DateTime), which is DateTime.MinValue, and
            // Person stays null.
            if (signatureInfo == null) return;
            this.signedDate = signatureInfo.SignedDate;
            // A Person is built only when the service supplies one; otherwise the Person property
            // returns null.
            if (signatureInfo.Person != null)
            {
                this.person = new Person(signatureInfo.Person);
            }

        }

        #endregion

        #region Properties

        public DateTime SignedDate 
        { 
            get 
            {
                return this.signedDate; 
            } 
        }
        public IPerson Person 
        { 
            get 
            {
                return this.person;
            } 
        }
   
        #endregion
   }

}
