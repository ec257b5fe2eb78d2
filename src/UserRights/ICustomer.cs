/*
 * A customer under a product, with its id, name and info text and the BG numbers it holds.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.UserRights {
    [Guid("2FA5A591-0A26-4632-B548-7CA56924C129")]
    public interface ICustomer {
        String ID { get; }
        String Name { get; }
        String Info { get; }
        IBGNumber[] BGNumbers { get; }
    }
}
