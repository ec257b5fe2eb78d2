/*
 * Builds a read-only view of a file awaiting signatures from its service counterpart. The
 * constructor passes the service object to the base class, then copies the two signature counts
 * and wraps each nested signature and summary row once. Afterwards the properties return the
 * stored values. Callers walk the collections with NrOfSigners and GetSignerAt, and with
 * NrOfFileSummaryRows and GetFileSummaryRowAt, where a count of zero stands for an absent list.
 */
using BgLink2APIInternal.BgLinkService;
using System.Runtime.InteropServices;

namespace LandeTor.File
{
    /// <summary>
    /// Wrapper for a file still waiting for signatures. It copies the service object's values into
    /// local wrappers, so callers only see the LandeTor interfaces.
    /// </summary>
    [Guid("ABB8240F-5BDB-47F4-A2A4-33CDEBD1E41E")]
    class FileInfoWaiting : FileInfo, LandeTor.File.IFileInfoWaiting
    {
        #region Private fields

        /// <summary>
        /// Both counts stay 0 when the constructor receives null.
        /// </summary>
        private int signatureRequested;
        private int signaturePerformed;
        /// <summary>
        /// These remain null only when the service object itself is null; otherwise they are always
        /// wrapped, even around a null service value.
        /// </summary>
        private SignatureInfo signerInfo = null;
        private SignatureInfo nonSignerInfo = null;
        private SignatureInfo[] signersInfo = null;
        private FileSummaryRow[] fileSummaryRows = null;

        #endregion

        #region Constructors

        public FileInfoWaiting(BgLink2APIInternal.BgLinkService.FileInfoWaiting fileInfoWaiting)
            :base(fileInfoWaiting)
        {
            // The base constructor has already run with the same argument; returning here leaves
            // the counts at 0 and every reference field null.
            if (fileInfoWaiting == null) return;

            this.signatureRequested = fileInfoWaiting.SignaturesRequested;
            this.signaturePerformed = fileInfoWaiting.SignaturesPerformed;
            // SignatureInfo accepts null, so a missing signer yields an object with a default date
            // and no person, rather than a null property.
            this.signerInfo = new SignatureInfo(fileInfoWaiting.SignerInfo);
            this.nonSignerInfo = new SignatureInfo(fileInfoWaiting.NonSignerInfo);

            // A missing list stays null instead of becoming an empty array, and NrOfSigners
            // reports 0 for it.
            if (fileInfoWaiting.SignersInfo != null)
            {
                this.signersInfo = new SignatureInfo[fileInfoWaiting.SignersInfo.Length];
                for (int i= 0; i < fileInfoWaiting.SignersInfo.Length; i++)
                {
                    this.signersInfo[i] = new SignatureInfo(fileInfoWaiting.SignersInfo[i]);
                }
            }

            if (fileInfoWaiting.FileSummaryRows != null)
            {
                this.fileSummaryRows = new FileSummaryRow[fileInfoWaiting.FileSummaryRows.Length];
                for (int i = 0; i < fileInfoWaiting.FileSummaryRows.Length; i++)
                {
                    this.fileSummaryRows[i] = new FileSummaryRow(fileInfoWaiting.FileSummaryRows[i]);
                }
            }
        
        }

        #endregion

        #region Properties 

        public int SignatureRequested 
        { 
            get 
            {
                return this.signatureRequested;
            }
        }

        public int SignaturePerformed 
        { 
            get 
            {
                return this.signaturePerformed;
            }
        }

        public ISignatureInfo SignerInfo 
        { 
            get 
            {
                return this.signerInfo;
            }
        }

        public ISignatureInfo NonSignerInfo 
        { 
            get 
            {
                return this.nonSignerInfo;
            }
        }


        public ISignatureInfo[] SignersInfo 
        { 
            get 
            {
                return this.signersInfo;
            }
        }
 
        public IFileSummaryRow[] FileSummaryRows 
        { 
            get 
            {
                return this.fileSummaryRows;
            }
        }
        #endregion

        #region Methods

        public long NrOfSigners 
        { 
            get
            {
                // Covers the null array left when the service sent no signers, so a loop from 0 to
                // this count runs zero times.
                if (this.signersInfo != null)
                {
                    return this.signersInfo.Length;
                }
                return 0;
            }
        }

        public ISignatureInfo GetSignerAt(long index)
        {
            // An index outside 0 to NrOfSigners minus 1 throws IndexOutOfRangeException, and with
            // no signers the null array throws NullReferenceException.
            return this.signersInfo[index];
        }

        public long NrOfFileSummaryRows 
        { 
            get
            {
                if (this.fileSummaryRows != null)
                {
                    return this.fileSummaryRows.Length;
                }
                return 0;
            }
       }

        public IFileSummaryRow GetFileSummaryRowAt(long index)
        {
            // Same rule as GetSignerAt: valid indexes run from 0 to NrOfFileSummaryRows minus 1,
            // and a null array throws.
            return this.fileSummaryRows[index];
        }

        #endregion
    }
}
