/*
 * Copies one customer from the service's user rights into a COM-visible object, converting each of
 * its BG numbers into a BGNumber wrapper in the same order. Product builds one of these for each
 * of its customers.
 */
using System;
using System.Runtime.InteropServices;
using BgLink2APIInternal.BgLinkService;

namespace LandeTor.UserRights {
    [Guid("38C6DF47-930E-4B67-935A-1E957D34A239")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Customer : ICustomer {
        private String id;
        private String name;
        private String info;
        private BGNumber[] bgNumbers;

        /// <summary>
        /// Requires customer.BgNumbers to be non-null; an empty list gives an empty array.
        /// </summary>
        public Customer(BgLink2APIInternal.BgLinkService.Customer customer) {
            this.id = customer.Id;
            this.name = customer.Name;
            this.info = customer.Info;
            bgNumbers = new BGNumber[customer.BgNumbers.Length];
            for (int i = 0; i < customer.BgNumbers.Length; i++) {
                bgNumbers[i] = new BGNumber(customer.BgNumbers[i]);
            }
        }

        public String ID {
            get { return id; }
        }

        public String Name {
            get { return name; }
        }

        public String Info {
            get { return info; }
        }

        /// <summary>
        /// Returns the internal array itself, so a caller changing an element changes what later
        /// lookups see.
        /// </summary>
        public IBGNumber[] BGNumbers {
            get { return bgNumbers; }
        }
    }
}
