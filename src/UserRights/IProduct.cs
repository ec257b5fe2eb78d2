/*
 * A product under a role, with its customers. The example host treats a null Customers array as
 * empty.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.UserRights {
    [Guid("E641B14C-40C6-4F8E-AF9C-8253E52F790A")]
    public interface IProduct {
        String ID { get; }
        String Name { get; }
        String ProductType { get; }
        ICustomer[] Customers { get; }
    }
}
