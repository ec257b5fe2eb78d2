/*
 * One signature on a file: when it was made and by which person.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("7F57C557-44D1-42B3-AC4D-4C89401F6F62")]
    public interface ISignatureInfo {
        DateTime SignedDate { get; }
        IPerson Person { get; }
    }
}
