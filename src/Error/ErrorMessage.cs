/*
 * Collects error text for display. Contacts go into a list that keeps insertion order and skips
 * duplicates, while the user-facing and detailed messages each grow by appending, with a blank
 * line between entries. GetContactInfo joins the contacts into a single string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LandeTor.Error
{
    public class ErrorMessage
    {
        #region Properties and attributes
        /// <summary>
        /// Kept in insertion order, and AddContact keeps it free of exact duplicates.
        /// </summary>
        private List<string> contacts;
        private string userMessage;
        private string detailedMessage;

        public List<string> Contacts
        {
            get
            {
                return contacts;
            }
        }
        public string UserMessage
        {
            get
            {
                return userMessage;
            }
        }

        public string DetailedMessage
        {
            get
            {
                return detailedMessage;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Starts with empty strings rather than null, so the Length checks in the Add methods work
        /// on the first call.
        /// </summary>
        public ErrorMessage()
        {
            contacts = new List<string>();
            userMessage = "";
            detailedMessage = "";
        }
        #endregion

        #region Methods
        public void AddContact(string contact)
        {
            // List.Contains uses string equality, so the check is case-sensitive: "Help" and
            // "help" are both kept.
            if (!contacts.Contains(contact))
            {
                contacts.Add(contact);
            }
        }
        public string GetContactInfo()
        {
            string data = "";
            // Contacts are joined with no separator, so "a" then "b" yields "ab"; an empty list
            // yields "".
            foreach (string msg in contacts)
            {
                data += msg;
            }
            return data;
        }

        public void AddUsermessage(string msg)
        {
            // The first message is stored as it is, and later ones follow a blank line, so "A"
            // then "B" gives "A\n\nB".
            if (userMessage.Length == 0)
            {
                userMessage = msg;
            }
            else
            {
                userMessage += "\n\n" + msg;
            }
        }
        public void AddDetailedMessage(string msg)
        {
            // Same joining rule as AddUsermessage, kept separately for the technical text.
            if (detailedMessage.Length == 0)
            {
                detailedMessage = msg;
            }
            else
            {
                detailedMessage += "\n\n" + msg;
            }
        }
        #endregion
    }
}
