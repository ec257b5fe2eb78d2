using BgLink2APIInternal.BgLinkService;
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File
{
    /// <summary>
    /// Identifies a specific person or entity.
    /// </summary>
    [Guid("C1649304-E407-4CAC-B420-6795E16538FB")]
    class Person : LandeTor.File.IPerson
    {
        #region Private fields

        private string name;
        private string civicNumber;

        #endregion

        #region Constructors

        /// <summary>
        /// A null service person gives empty strings instead of null fields. Callers can then read
        /// Name and CivicNumber without a null check.
        /// </summary>
        public Person(BgLink2APIInternal.BgLinkService.Person person)
        {
            if (person == null) // uninitalized 
            {
                name = "";
                civicNumber = "";
                return;
            }
            this.name = person.Name;
            this.civicNumber = person.CivicNumber;
        }
        
        #endregion
        
        #region Properties

        /// <summary>
        /// name of entity
        /// </summary>
        public string Name 
        { 
            get 
            { 
                return this.name; 
            } 
        }
        
        /// <summary>
        /// Civic number of the entity. This is the organization number
        /// in case the entity is an organization.
        /// </summary> 
        public string CivicNumber 
        { 
            get 
            { 
                return this.civicNumber;
            } 
        }
      
        #endregion
   }
}
