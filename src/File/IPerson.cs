/*
 * A read-only COM view of a person: a name and a civic number.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("98A64B5A-0E3E-4B06-B2C3-9A573F0F8900")]
    public interface IPerson {
        string Name { get; }
        string CivicNumber { get; }
    }
}
