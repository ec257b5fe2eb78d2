/*
 * Wraps one role from the service's user rights, holding its id, its name and a Product wrapper
 * for each of its products in order. UserRights builds one per role.
 */
using System;
using System.Runtime.InteropServices;
using BgLink2APIInternal.BgLinkService;

namespace LandeTor.UserRights {
    [Guid("B0CA50B8-D383-4720-9714-FEAB4CD93FCA")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Role : IRole {
        private String id;
        private String name;
        private Product[] products;

        /// <summary>
        /// Requires role.Products to be non-null, unlike a product's customer list, which may be
        /// missing.
        /// </summary>
        public Role(BgLink2APIInternal.BgLinkService.Role role) {
            this.id = role.Id;
            this.name = role.Name;
            this.products = new Product[role.Products.Length];
            for (int i = 0; i < role.Products.Length; i++) {
                this.products[i] = new Product(role.Products[i]);
            }
        }

        #region IRole Members

        public string Id {
            get { return id; }
        }

        public string Name {
            get { return name; }
        }

        public IProduct[] Products {
            get { return products; }
        }

        #endregion
    }
}
