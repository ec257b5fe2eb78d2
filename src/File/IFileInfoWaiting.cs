/*
 * Describes a file that is waiting for signatures, with counts of signatures requested and
 * performed. Signers and summary rows come both as arrays and as a count with an index getter. The
 * host uses the index form, from 0 to the count minus one.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("1F2609DB-B2B9-4CC5-BC59-75861A7321EF")]
    public interface IFileInfoWaiting : IFileInfo {
        int SignatureRequested { get; }
        int SignaturePerformed { get; }
        ISignatureInfo SignerInfo { get; }
        ISignatureInfo NonSignerInfo { get; }
        ISignatureInfo[] SignersInfo { get; }
        IFileSummaryRow[] FileSummaryRows { get; }
        long NrOfSigners { get; }
        ISignatureInfo GetSignerAt(long index);
        long NrOfFileSummaryRows { get; }
        IFileSummaryRow GetFileSummaryRowAt(long index);
    }
}
