/*
 * A read-only COM description of one file, extended by the processed and waiting file views. The
 * example host prints every member for each file.
 */
using System;
using System.Runtime.InteropServices;
using LandeTor.UserRights;

namespace LandeTor.File {
    [Guid("D4D5121C-A2F0-47F3-8B45-5DFA271E9B37")]
    public interface IFileInfo {
        long FileID { get; }
        string CustomerNumber { get; }
        IProduct Product { get; }
        bool IsTestFile { get; }
        string StatusCode { get; }
        DateTime DeliveryDateTime { get; }
        bool IsDownloadable { get; }
    }
}
