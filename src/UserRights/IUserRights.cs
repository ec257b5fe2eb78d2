/*
 * The root of the user-rights tree: the user's name and civic number, and the roles the user
 * holds.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.UserRights {
    [Guid("9134E423-9CDE-41CB-A3F6-69E6D130BB65")]
    public interface IUserRights {
        String UserName { get; }
        String CivicNumber { get; }
        IRole[] Roles { get; }
    }
}
