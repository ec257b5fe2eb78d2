/*
 * Three read-only file lists (all, processed and pending), each read by index from 0 to its count
 * minus one. Processed and pending entries carry extra details.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("A45FCD09-D014-4CA9-A610-243BF6F059E4")]
    public interface IUploadedFiles {
        long FilesCount { get; }
        IFileInfo GetFile(long index);
        long ProcessFilesCount { get; }
        IFileInfoProcessed GetProcessedFile(long index);
        long PendingFilesCount { get; }
        IFileInfoWaiting GetPendingFile(long index);
    }
}
