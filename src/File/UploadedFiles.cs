/*
 * Turns the service's uploaded-files response into three indexed collections: all files, processed
 * files and pending files. The response constructor first runs the parameterless one, which sets
 * every count to 0 and every array to null. It then fills each section the response actually
 * contains, wrapping each item. Callers read a count property, then fetch items by index from 0 to
 * count minus 1.
 */
namespace LandeTor.File
{
    public class UploadedFiles : IUploadedFiles
    {
        #region Private fields

        private BgLink2APIInternal.Logger log;

        /// <summary>
        /// Each count equals the length of its array, or 0 while that array is null.
        /// </summary>
        private long filesCount;
        private LandeTor.File.FileInfo[] files;
        private long processedFilesCount;
        private LandeTor.File.FileInfoProcessed[] processedFiles;
        private long pendingFilesCount;
        private LandeTor.File.FileInfoWaiting[] pendingFiles;
        #endregion
        #region Constructors

        public UploadedFiles() 
        { 
            this.filesCount = 0;
            this.files = null;
            this.processedFilesCount = 0;
            this.processedFiles = null;
            this.pendingFilesCount = 0;
            this.pendingFiles = null;
        }

        /// <summary>
        /// Chaining to this() means a null response, a null inner Response or a null list leaves
        /// that section at count 0 with a null array.
        /// </summary>
        public UploadedFiles(BgLink2APIInternal.BgLinkService.GetUploadedFilesResponse response)
            : this() 
        {
            if (response == null) return;

            if (response.Response != null)
            {
                if (response.Response.Files != null)
                {
                    // For example, three service files give filesCount 3 and files[0] to files[2],
                    // each wrapped in the same order.
                    this.filesCount = response.Response.Files.Length;
                    this.files = new LandeTor.File.FileInfo[this.filesCount];
                    for (int i = 0; i < this.filesCount; i++)
                    {
                        this.files[i] = new LandeTor.File.FileInfo(response.Response.Files[i]);
                    }
                }
                if (response.Response.ProcessedFiles != null)
                {
                    this.processedFilesCount = response.Response.ProcessedFiles.Length;
                    this.processedFiles = new LandeTor.File.FileInfoProcessed[this.processedFilesCount];
                    for (int i = 0; i < this.processedFilesCount; i++)
                    {
                        this.processedFiles[i] = new LandeTor.File.FileInfoProcessed(response.Response.ProcessedFiles[i]);
                    }
                }
                if (response.Response.PendingFiles != null)
                {
                    this.pendingFilesCount = response.Response.PendingFiles.Length;
                    this.pendingFiles = new LandeTor.File.FileInfoWaiting[this.pendingFilesCount];
                    for (int i = 0; i < this.pendingFilesCount; i++)
                    {
                        this.pendingFiles[i] = new LandeTor.File.FileInfoWaiting(response.Response.PendingFiles[i]);
                    }
                }
            }
        }
        #endregion

        #region Methods

        public long FilesCount 
        { 
            get
            {
                return this.filesCount;
 
            } 
        }

        public IFileInfo GetFile(long index)
        {
            // Throws when index is outside 0 to FilesCount minus 1; with FilesCount 0 the array is
            // null, so any index throws NullReferenceException.
            return this.files[index];
        }

        public long ProcessFilesCount 
        { 
            get
            {
                return this.processedFilesCount;
            } 
        }

        public IFileInfoProcessed GetProcessedFile(long index)
        {
            // Same indexing rule, bounded by ProcessFilesCount.
            return this.processedFiles[index];
        }

        public long PendingFilesCount 
        { 
            get
            {
                return this.pendingFilesCount;
            } 
        }
        public IFileInfoWaiting GetPendingFile(long index)
        {
            // Same indexing rule, bounded by PendingFilesCount.
            return this.pendingFiles[index];
        }
        #endregion
   }
}
