using BgLinkService = BgLink2APIInternal.BgLinkService;
using LandeTor.UserRights;
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File
{

    /// <summary>
    /// The fixed Guid is this class's COM identity. Changing it breaks COM clients registered
    /// against the current value. Currency only copies the code and amount once, at construction.
    /// </summary>
    [Guid("473BDA88-06CF-44FB-867D-0558B5C1A25A")]
    public class Currency : ICurrency
    {

        private string currencyCode;
        private decimal value;

        public Currency(BgLinkService.Currency currency)
        {
            this.currencyCode = currency.CurrencyCode;
            this.value = currency.Value;
        }

        public string CurrencyCode
        {
            get { return currencyCode; }
        }

        public decimal Value
        {
            get { return value; }
        }

    }

    [Guid("1BDD0735-6224-4D69-931F-64F3C0B905CD")]
    class DownloadableFiles : IDownloadableFiles
    {
        public long count;
        private FileInfo[] files;

        public DownloadableFiles()
        {
            files = null;
            count = 0;
        }

        /// <summary>
        /// A null array leaves count at 0 and files null, so GetFileAt returns null for every
        /// index. Each element is wrapped even when it is null, which gives a FileInfo with default
        /// fields rather than a null entry.
        /// </summary>
        public DownloadableFiles(BgLinkService.FileInfoResult[] resultFiles)
        {
            if (resultFiles != null)
            {
                this.count = resultFiles.Length;
                this.files = new FileInfo[resultFiles.Length];

                for (int i = 0; i < resultFiles.Length; i++)
                {
                    files[i] = new FileInfo(resultFiles[i]);
                }
            }
        }

        /// <summary>
        /// Returns the number of files that are included in the return structure.
        /// </summary>
        /// <returns>Returns the number of files available.</returns>
        public long Count
        {
            get
            {
                return count;
            }
        }

        /// <summary>
        /// This method returns information about a specific file.
        /// </summary>
        /// <param name="index">The0-based index of the records to return. If it is greater than or equal to the Size, it returns a null reference.</param>
        /// <returns>The requested file.</returns>
        public IFileInfo GetFileAt(long index)
        {
            // Valid indices run from 0 to Count - 1. With three files, 0 to 2 return entries,
            // while -1 or 3 return null instead of throwing.
            if (files != null && index >= 0 && index < files.Length)
            {
                return files[index];
            }
            else
            {
                return null;
            }
        }
    }

    [Guid("76D6E17C-97A5-459E-BA3C-01E408121C10")]
    public class FileInfo : IFileInfo
    {

        private long fileID;
        private string customerNumber;
        private Product product;
        private bool isTestFile;
        private string statusCode;
        private DateTime deliveryDateTime;
        private bool isDownloadable;

        /// <summary>
        /// A null source returns early and leaves the defaults. FileID is 0, the strings and
        /// Product are null, DeliveryDateTime is DateTime.MinValue and IsDownloadable is false.
        /// </summary>
        public FileInfo(BgLinkService.FileInfo fileInfo)
        {
            if (fileInfo == null) return;

            this.fileID = fileInfo.FileId;
            this.customerNumber = fileInfo.CustomerNumber;
            this.product = new Product(fileInfo.Product);
            this.isTestFile = fileInfo.IsTestFile;
            // The status is kept as the text form of FileStatus, so callers compare strings rather
            // than values.
            this.statusCode = fileInfo.StatusCode.FileStatus.ToString();
            this.deliveryDateTime = fileInfo.DeliveryDateTime;
            this.isDownloadable = fileInfo.IsDownloadable;
        }

        public FileInfo(BgLinkService.FileInfoResult fileInfoResult)
        {
            if (fileInfoResult == null) return;

            this.fileID = fileInfoResult.FileId;
            this.customerNumber = fileInfoResult.CustomerNumber;
            this.product = new Product(fileInfoResult.Product);
            // Files built from a FileInfoResult always report IsTestFile as false, whatever the
            // service holds.
            this.isTestFile = false;
            this.statusCode = fileInfoResult.StatusCode.FileStatus.ToString();
            this.deliveryDateTime = fileInfoResult.DeliveryDateTime;
            this.isDownloadable = fileInfoResult.IsDownloadable;
        }

        /// <summary>
        /// Identifies the BgLink file and is used to download the file.
        /// </summary>
        public long FileID
        {
            get { return fileID; }
        }

        /// <summary>
        /// When BgLink fetched the file from Bankgirot the file was associated to this customer number. 
        /// If the user has rights to this customer number and product the user is allowed to fetch the 
        /// file. If there are several users the file is available for all of them. This is always a 7-digit number.
        /// </summary>
        public string CustomerNumber
        {
            get { return customerNumber; }
        }

        /// <summary>
        /// This is the same kind of product as described in the input. It can be either a payment or an account report. When 
        /// the fetching is performed the file is associated to this product. If the user has rights to the product and the 
        /// customer number the user is allowed to fetch the file. If there are several users the file is available for all of
        /// them.
        /// </summary>
        public IProduct Product
        {
            get { return product; }
        }

        /// <summary>
        /// Flag that is true if it is a test file. This always false if the file fetched is an account report.
        /// </summary>
        public bool IsTestFile
        {
            get { return isTestFile; }
        }

        /// <summary>
        /// Indicates the status of the file. The status always origins from Bankgirot.
        /// </summary>
        public string StatusCode
        {
            get { return statusCode; }
        }

        /// <summary>
        /// The time when the file was delivered to BgLink. Before this point the file is not available for fetching.
        /// </summary>
        public DateTime DeliveryDateTime
        {
            get { return deliveryDateTime; }
        }

        /// <summary>
        /// If flag is true the file may be fetched immediately.
        /// </summary>
        public bool IsDownloadable
        {
            get { return isDownloadable; }
        }

    }

    [Guid("C6415999-C14C-42B6-A0D5-1484CB50717C")]
    class FileInfoProcessed : FileInfo, IFileInfoProcessed
    {
        private decimal totalFileAmount;

        /// <summary>
        /// The base constructor runs first with the same reference. A null argument therefore
        /// leaves both the base fields and TotalFileAmount at their defaults, with the amount at 0.
        /// </summary>
        public FileInfoProcessed(BgLinkService.FileInfoProcessed fileInfoProcessed) : base((BgLinkService.FileInfo)fileInfoProcessed)
        {
            if (fileInfoProcessed == null) return;

            this.totalFileAmount = fileInfoProcessed.TotalFileAmount;
        }

        public decimal TotalFileAmount
        {
            get
            {
                return this.totalFileAmount;
            }
        }

    }
}
