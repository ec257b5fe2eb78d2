/*
 * Holds the outcome of the most recent service call as plain settable fields, exposed to COM
 * callers through IResultInfo. TaldatoBgLink replaces its instance after every translated response
 * and fills in the failure details.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor {
    /// <summary>
    /// The Guid and ClassInterfaceType.None mean COM clients reach these members only through the
    /// IResultInfo interface, not through a generated class interface.
    /// </summary>
    [Guid("FA7A5B99-880B-4850-88B2-3CB30809B2EF")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ResultInfo : IResultInfo {

        private bool isOk;

        private bool userCanceled;

        private string contact;

        private string message;

        private string userMessage;

        private string technicalMessage;

        private string errorCode;

        private string timestamp;

        private string sessionId;

        #region Constructors

        /// <summary>
        /// Starts as a success, with IsOk true and UserCanceled false. Every string field is empty
        /// rather than null, so a caller reading a result without an error sees empty strings.
        /// </summary>
        public ResultInfo() {
            this.isOk = true;
            this.contact = "";
            this.message = "";
            this.userMessage = "";
            this.technicalMessage = "";
            this.errorCode = "";
            this.timestamp = "";
            this.sessionId = "";
            this.userCanceled = false;
        }

        #endregion

        #region IResultInfo members

        /// <summary>
        /// Property is set by API when a service call has been executed
        /// </summary>
        public bool IsOk {
            get { return isOk; }
            set { isOk = value; }
        }

        /// <summary>
        /// Property is set when a user has aborted a service call
        /// </summary>
        public bool UserCanceled {
            get { return userCanceled; }
            set { userCanceled = value; }
        }

        public string Contact {
            get { return contact; }
            set { contact = value; }
        }

        public string Message {
            get { return message; }
            set { message = value; }
        }

        public string UserMessage {
            get { return userMessage; }
            set { userMessage = value; }
        }

        public string TechnicalMessage {
            get { return technicalMessage; }
            set { technicalMessage = value; }
        }

        public string ErrorCode {
            get { return errorCode; }
            set { errorCode = value; }
        }

        /// <summary>
        /// Stored as text in the form "yyyy-MM-dd HH:mm:ss", using the 24-hour clock.
        /// </summary>
        public string Timestamp {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// On failure this is filled from the server's related session id. A status that is not yet
        /// final sets it to a single space instead.
        /// </summary>
        public string SessionId {
            get { return sessionId; }
            set { sessionId = value; }
        }


        #endregion
    }
}
