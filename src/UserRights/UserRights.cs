/*
 * Root of the COM-visible rights tree: copies the user name and civic number and builds a Role
 * wrapper for each role, which in turn builds the products, customers and BG numbers.
 * TaldatoBgLink.UserRights creates it after a successful call.
 */
using System;
using System.Runtime.InteropServices;
using BgLink2APIInternal.BgLinkService;

namespace LandeTor.UserRights {
    [Guid("50413954-810C-41DC-AA09-C9CC1C145957")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UserRights : IUserRights {
        private String userName;
        private String civicNumber;
        private Role[] roles;

        /// <summary>
        /// The whole tree is built here at once, so a failure in any nested conversion surfaces
        /// from this constructor.
        /// </summary>
        public UserRights(BgLink2APIInternal.BgLinkService.UserRights userRights) {
            this.userName = userRights.UserName;
            this.civicNumber = userRights.CivicNumber;
            this.roles = new Role[userRights.Roles.Length];

            for (int i = 0; i < userRights.Roles.Length; i ++){
                this.roles[i] = new Role(userRights.Roles[i]);
            }
        }

        public String UserName {
            get { return userName; }
        }

        public String CivicNumber {
            get { return civicNumber; }
        }

        public IRole[] Roles {
            get { return roles; }
        }
    }
}
