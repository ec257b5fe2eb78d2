/*
 * A read-only COM view of one BG number of a customer, with flags for default and for service
 * bureau attest.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.UserRights {
    [Guid("39AEFB59-B047-4717-A75C-1707D7244A29")]
    public interface IBGNumber {
        String ID { get; }
        String Name { get; }
        String HCLNR { get; }
        bool IsDefault { get; }
        bool IsServiceBureauAttest { get; }
    }
}
