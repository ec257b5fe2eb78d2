/*
 * A read-only list of downloadable file descriptions, read by index from 0 to Count − 1.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("692527AF-B9BF-41BF-8DE8-6BD563E2064C")]
    public interface IDownloadableFiles {
        long Count { get; }
        IFileInfo GetFileAt(long index);
    }
}
