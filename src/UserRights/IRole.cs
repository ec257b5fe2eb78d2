/*
 * One role of the user, with its id and name and the products it covers.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.UserRights {
    [Guid("1579F3CB-2EB6-4432-8F12-6CB735BB3D3D")]
    public interface IRole {
        string Id { get; }
        string Name { get; }
        IProduct[] Products { get; }
    }
}
