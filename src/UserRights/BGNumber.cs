/*
 * Read-only COM-visible copy of one BG number from the service's user rights. Customer builds one
 * for each entry in a customer's BG number list, and TaldatoBgLink.IsServiceBureauAttest returns
 * its IsServiceBureauAttest flag.
 */
using System;
using System.Runtime.InteropServices;
using BgLink2APIInternal.BgLinkService;

namespace LandeTor.UserRights {
    [Guid("DC330D5F-E9E1-4C72-8647-D592D2F98692")]
    [ClassInterface(ClassInterfaceType.None)]
    public class BGNumber : IBGNumber {
        private String id;
        private String name;
        private String hCLNR;
        private bool isDefault;
        private bool isServiceBureauAttest;

        /// <summary>
        /// Leaves every field at its default: null strings and false flags.
        /// </summary>
        public BGNumber() {

        }

        /// <summary>
        /// Copies the values once, so later changes to the service object do not show here.
        /// </summary>
        public BGNumber(BgLink2APIInternal.BgLinkService.BgNumber nr) {
            this.id = nr.Id;
            this.name = nr.Name;
            this.hCLNR = nr.Hclnr;
            this.isDefault = nr.IsDefault;
            this.isServiceBureauAttest = nr.IsServiceBureauAttest;
        }

        public String ID {
            get { return id; }
        }

        public String Name {
            get { return name; }
        }

        public String HCLNR {
            get { return hCLNR; }
        }

        public bool IsDefault {
            get { return isDefault; }
        }

        public bool IsServiceBureauAttest
        {
            get { return isServiceBureauAttest; }
        }
    }
}
