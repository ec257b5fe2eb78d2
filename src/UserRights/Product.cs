/*
 * Wraps one product from the service's user rights for COM callers. It turns the product's type
 * enum into its name and each of its customers into a Customer wrapper; Role builds one per
 * product.
 */
using System;
using System.Runtime.InteropServices;
using BgLink2APIInternal.BgLinkService;

namespace LandeTor.UserRights {
    [Guid("9428B842-40F7-4524-8A6E-6849EB3ED0F6")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Product : IProduct {
        private String id;
        private String name;
        private String productType;
        private Customer[] customers;

        public Product(BgLink2APIInternal.BgLinkService.Product product) {
            this.id = product.Id;
            // Stores the enum member's name, e.g. a type value named Payments becomes "Payments";
            // a value with no named member gives null.
            this.productType = Enum.GetName(product.Type.GetType() ,product.Type);
            this.name = product.Name;
            // When the service sends no customers, the field stays null and Customers returns
            // null. The service-bureau queries in TaldatoBgLink substitute an empty array in that
            // case.
            if (product.Customers != null) {
                this.customers = new Customer[product.Customers.Length];
                for (int i = 0; i < product.Customers.Length; i++) {
                    customers[i] = new Customer(product.Customers[i]);
                }
            }
        }

        public String ID {
            get { return id; }
        }

        public String Name {
            get { return name; }
        }

        public String ProductType {
            get { return productType; }
        }

        public ICustomer[] Customers {
            get { return customers; }
        }
    }
}
