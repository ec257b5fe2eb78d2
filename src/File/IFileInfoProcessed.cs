/*
 * A file description that also carries the file's total amount as a decimal.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("ABA17461-ED9F-4E76-9EEF-66D39CAE5CE1")]
    public interface IFileInfoProcessed : IFileInfo {
        decimal TotalFileAmount { get; }
    }
}
