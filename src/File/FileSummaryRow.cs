/*
 * Copies one summary row from the service type into local fields and exposes them read-only
 * through IFileSummaryRow, wrapping the amount in a Currency.
 */
namespace LandeTor.File
{
    public class FileSummaryRow : LandeTor.File.IFileSummaryRow 
    {
        #region Private fields

        private string account;
        private string category;
        private string fileSummaryRowType;
        private int count;
        private Currency amountInfo;

        #endregion

        #region Constructors

        /// <summary>
        /// The argument must not be null; there is no guard, so null fails on the first property
        /// read with NullReferenceException.
        /// </summary>
        public FileSummaryRow(BgLink2APIInternal.BgLinkService.FileSummaryRow fileSummaryRow)
        {
            this.account = fileSummaryRow.Account;
            this.category = fileSummaryRow.Category;
            this.fileSummaryRowType = fileSummaryRow.FileSummaryRowType;
            this.count = 0;  // FileSummaryRow in cwsservice does not have Count!
            // The amount is wrapped once here, so AmountInfo returns this wrapper and not the
            // service object.
            this.amountInfo = new Currency(fileSummaryRow.AmountInfo);
        }

        #endregion
 
        #region Properties

        public string Account 
        { 
            get 
            { 
                return this.account; 
            } 
        }
        public string Category 
        { 
            get 
            { 
                return this.category;
 
            } 
        }
        
        public string FileSummaryRowType 
        { 
            get 
            { 
                return this.fileSummaryRowType; 
            } 
        }
        
        /// <summary>
        /// Always 0 for rows built by this constructor, since nothing else assigns count.
        /// </summary>
        public int Count 
        { 
            get 
            { 
                return this.count; 
            } 
        }
        
        public ICurrency AmountInfo 
        { 
            get 
            { 
                return this.amountInfo; 
            } 
        }
  
        #endregion
   }
}
