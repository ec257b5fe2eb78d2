/*
 * Wraps a BgLinkClient behind a COM-visible facade. Each public operation calls the client and
 * passes the response context to TranslateResponseContextToResultInfo, which rebuilds the shared
 * resultInfo that callers then read through the ResultInfo property or GetErrorDialog. Init must
 * run first, because it creates the logger, client, resource manager and status dialog that the
 * other members use. Operations come in pairs such as Logon and WaitForLogonToComplete, where the
 * Wait method also maps the server's progress status to a localized message. In the Mobile BankID
 * flow, client events drive a status dialog showing a QR code, and its cancel button raises the
 * client's CancelOperation flag.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Text;
using System.Configuration;
using LandeTor.BankId;
using LandeTor.Error;
using LandeTor.File;
using LandeTor.UserRights;
using BgLink2APIInternal;
using BgLink2APIInternal.BgLinkService;
using System.Runtime.InteropServices;

namespace LandeTor {
    [Guid("ADA336A7-C7CC-4778-927B-3ABCFE7249E5")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TaldatoBgLink : ITaldatoBgLink_v2_0 {

        #region Private variables

        /// <summary>
        /// Created in Init; any method that logs assumes Init has already run.
        /// </summary>
        Logger log;

        BgLinkClient client;

        /// <summary>
        /// Rights cached by the last successful UserRights call. The service-bureau queries reuse
        /// it and fetch only while it is null.
        /// </summary>
        IUserRights userRights = null;

        /// <summary>
        /// Localized text from the last progress status translation. When it is non-empty, a later
        /// NACK uses it as the user message instead of building one from the fault.
        /// </summary>
        private string progressStatus;

        /// <summary>
        /// Chosen by the user in Logon. The dialog handlers act only when it is Mobile, and it
        /// stays BankID until a choice is made.
        /// </summary>
        private BankIdType bankIdType = BankIdType.BankID;

        /// <summary>
        /// Remembered from the last ACK, so a NACK without its own session id can still report one.
        /// </summary>
        private string relatedSessionID;

        private string locale;

        private BankIdStatusDialog bankIDStatusDialog;

        ResultInfo resultInfo;

        /// <summary>
        /// Recreated by every SetUILanguage call; progress, BankID status, error and contact texts
        /// are all looked up through it by key.
        /// </summary>
        ResourceManager rm;

        #endregion

        #region Instance methods

        /// <summary>
        /// Must be called before any other member. The logger is created before SetUILanguage
        /// because that method logs.
        /// </summary>
        public void Init(string ID, string LogFile) {
            log = new Logger(LogFile, "LandeTor 2");
            log.Trace("Init()");

            // Set user language
            SetUILanguage();

            progressStatus = "";
            resultInfo = new ResultInfo();

            // CreateEvents for showing BankId information
            bankIDStatusDialog = new BankIdStatusDialog();
            bankIDStatusDialog.CancelOperationEvent += new EventHandler(bankIdStatusDialog_Cancel);
            // The client's BankID events are routed to the handlers below, each of which acts only
            // in the Mobile flow.
            client = new BgLinkClient(false, LogFile);

            client.BankIDStatusEvent += new EventHandler<BankIDStatusEventArgs>(client_BankIDStatusEvent);
            client.ShowBankIDStatusEvent += new EventHandler(client_ShowBankIDStatusDialog);
            client.CloseBankIDStatusEvent += new EventHandler(client_CloseBankIDStatusDialog);

        }

        /// <summary>
        /// Reads the locale app setting, falling back to sv-SE when it is missing or the
        /// configuration cannot be read. It applies the culture to both CurrentCulture and
        /// CurrentUICulture of the calling thread. An unknown culture name is only logged and
        /// leaves the thread's culture unchanged; the resource manager is recreated in either case.
        /// </summary>
        private void SetUILanguage()
        {
            locale = "";

            // Get locale from config settings
            try
            {
                locale = ConfigurationManager.AppSettings["locale"];
                if (locale == null)
                {
                    locale = "sv-SE";
                }
            }
            catch (ConfigurationErrorsException e)
            {
                log.Trace("SetUILanguage() - Configuration exception, set locale to default se-SV: " + e.Message);
                locale = "sv-SE";
            }
            
            log.Trace("SetUILanguage() - load locale: "+locale);


            // Set both CurrentCulture & CurrentUICulture
            try
            {
                CultureInfo newCulture = new CultureInfo(locale);
                Thread.CurrentThread.CurrentCulture = newCulture;
                Thread.CurrentThread.CurrentUICulture = newCulture;
            }        
            catch (CultureNotFoundException e)
            {
                log.Trace("SetUILanguage() - Unable to instantiate locale: " + e.InvalidCultureName);
            }

            // Loads the ResourceManager for the localization resources

            rm = new ResourceManager("LandeTor.Resources.LocalizationBgLink" , Assembly.GetExecutingAssembly());

        }

        /// <summary>
        /// Only the Mobile flow shows the dialog. A fresh instance is created each time so a
        /// previously hidden form is not reused; the previous one is disposed, and the new one is
        /// hooked to the same cancel handler as the one built in Init.
        /// </summary>
        private void client_ShowBankIDStatusDialog(object sender, EventArgs e)
        {
            if (bankIdType == BankIdType.Mobile)
            {
                bankIDStatusDialog.Dispose();
                bankIDStatusDialog = new BankIdStatusDialog();
                bankIDStatusDialog.CancelOperationEvent += new EventHandler(bankIdStatusDialog_Cancel);

                bankIDStatusDialog.Show();
                // Pumps pending window messages so the modeless dialog paints while this thread
                // stays busy with the service call.
                Application.DoEvents();
            }

        }

        /// <summary>
        /// Hides rather than disposes the dialog; the next show event disposes it and builds a new
        /// one.
        /// </summary>
        private void client_CloseBankIDStatusDialog(object sender, EventArgs e)
        {
            if (bankIdType == BankIdType.Mobile)
            {
                bankIDStatusDialog.Hide();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Cancelling is only requested, through the client's CancelOperation flag. In any flow
        /// other than Mobile the click is logged and nothing else happens.
        /// </summary>
        private void bankIdStatusDialog_Cancel(object sender, EventArgs e)
        {
            log.Trace("Cancel operation event from dialog");
            if (bankIdType == BankIdType.Mobile)
            {
                log.Trace("Close status dialog and cancel QR fetch");
                client.CancelOperation = true;//Close fetchQRCode and fetchBankIDStatus
            }
        }

        /// <summary>
        /// Updates the dialog only while it is visible, so status events that arrive after a hide
        /// are dropped. The BankID status code serves as the resource key for the displayed text.
        /// </summary>
        private void client_BankIDStatusEvent(object sender, BankIDStatusEventArgs e)
        {
            if (bankIdType == BankIdType.Mobile)
            {
                if (bankIDStatusDialog.Visible)
                {
                    bankIDStatusDialog.setStatusFromBankID(rm.GetString(e.BankIDStatus));
                    bankIDStatusDialog.setQrCodeFromBankId(e.QrCode);
                    Application.DoEvents();
                }

            }
        }

        /// <summary>
        /// Lets the user pick the BankID type in a modal dialog. The client logon runs only when
        /// the dialog ends in PROCESSING or MOBILE_BANKID_FETCH_AND_PRESENT_QR_CODE. Any other end
        /// state is reported as a user cancel with IsOk false.
        /// </summary>
        public void Logon() {

            BankIdTypeDialog bankIdTypeDialog = new BankIdTypeDialog();
            bankIdTypeDialog.ShowDialog();

            // Stored before the client call, so the event handlers fired during client.Logon
            // already know which flow is running.
            bankIdType = bankIdTypeDialog.BankIDType;

            if (bankIdTypeDialog.BankIDProcess == BankIdProcessState.PROCESSING || bankIdTypeDialog.BankIDProcess == BankIdProcessState.MOBILE_BANKID_FETCH_AND_PRESENT_QR_CODE)
            {
                LogonResponse response;

                if (bankIdTypeDialog.BankIDType == BankIdType.Mobile)
                {
                    // Whitespace is trimmed and every hyphen removed, e.g. " 12-34 " becomes
                    // "1234"; the Mobile flow passes this number and true to the client.
                    string civicno = bankIdTypeDialog.CivicNo.Trim().Replace("-", "");
                    response = client.Logon(civicno, true);
                }
                else
                {
                    response = client.Logon();
                }
                TranslateResponseContextToResultInfo(response.Context);
            }
            else
            {
                resultInfo = new ResultInfo();
                resultInfo.IsOk = false;
                resultInfo.UserCanceled = true;
            }
            bankIdTypeDialog.Dispose();
        }

        /// <summary>
        /// Blocks on the client until logon finishes, then rebuilds resultInfo from the context.
        /// Whenever the collect response carries a body, its progress status is translated, which
        /// can turn an ok result into a failure or a user cancel. Without a body, progressStatus is
        /// cleared.
        /// </summary>
        public void WaitForLogonToComplete() {

            // Shown before the blocking wait, since the dialog's cancel handler is how the user
            // asks the client to stop.
            bankIDStatusDialog.SetCancelButtonAsVisible();

            CollectLogonResponse response = client.WaitForLogonToComplete();
            TranslateResponseContextToResultInfo(response.Context);

            if (!resultInfo.IsOk && response.Response != null)
            {
                TranslateProgressStatusFromResponse(response.Response.ProgressStatus);
            }
            else if (resultInfo.IsOk && response.Response != null)
            {
                TranslateProgressStatusFromResponse(response.Response.ProgressStatus);

            }
            else
            {
                progressStatus = "";
            }
        }

        /// <summary>
        /// Returns nothing; the outcome is read afterwards from ResultInfo.
        /// </summary>
        public void Logout() {
            LogoutResponse response = client.Logout();
            TranslateResponseContextToResultInfo(response.Context);
        }

        /// <summary>
        /// Converts the server's rights into the COM-visible tree of roles, products, customers and
        /// BG numbers and caches it in userRights. On failure it returns null and keeps any earlier
        /// cached tree.
        /// </summary>
        public IUserRights UserRights() {
            GetUserRightsResponse response = client.GetUserRights();
            TranslateResponseContextToResultInfo(response.Context);

            if (resultInfo.IsOk)
            {
                userRights = new LandeTor.UserRights.UserRights(response.Response.UserRights);
                return userRights;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only starts the upload; the file id comes from WaitForUploadFileToComplete.
        /// </summary>
        public void UploadFile(String fileName, String customerNr, int nrOfSigners, String rutinKod, bool isTest, bool attestFile) {
            UploadFileResponse response = client.UploadFile(fileName, customerNr, nrOfSigners, rutinKod, isTest, attestFile);
            TranslateResponseContextToResultInfo(response.Context);
        }

        /// <summary>
        /// Handles the progress status the same way as the logon wait. Returns the server's file id
        /// as text when the result is still ok after that translation, and an empty string
        /// otherwise.
        /// </summary>
        public String WaitForUploadFileToComplete() {
            CollectUploadResponse response = client.WaitForUploadFileToComplete();
            TranslateResponseContextToResultInfo(response.Context);

            if (!resultInfo.IsOk && response.Response != null)
            {
                TranslateProgressStatusFromResponse(response.Response.ProgressStatus);
            }
            else if (resultInfo.IsOk && response.Response != null)
            {
                TranslateProgressStatusFromResponse(response.Response.ProgressStatus);
            }
            else
            {
                progressStatus = "";
            }

            if (resultInfo.IsOk)
            {
                // Concatenating with "" turns the id into its string form.
                return ""+response.Response.FileId;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Never returns null. A failed call, or a response the UploadedFiles constructor cannot
        /// read, yields an empty collection, and only the first case marks resultInfo as failed.
        /// </summary>
        public IUploadedFiles GetUploadedFiles() {
            GetUploadedFilesResponse response = client.GetUploadedFiles();
            TranslateResponseContextToResultInfo(response.Context);

            if (resultInfo.IsOk)
            {
                UploadedFiles uploadedFiles = null;
                try
                {
                    uploadedFiles = new UploadedFiles(response);
                }
                catch (Exception ex)
                {
                    log.Trace("Failed to create uploadedFiles, error: " + ex.Message + ", stacktrace: " + ex.StackTrace);
                    uploadedFiles = new UploadedFiles();
                }
                return uploadedFiles;
            }
            else
            {
                return new UploadedFiles();
            }
        }

        /// <summary>
        /// An id that is not numeric or does not fit in a long makes no service call, and the result
        /// is not ok.
        /// </summary>
        public void SignFile(string fileID) {
            long id = 0;

            try
            {
                id = Convert.ToInt64(fileID);
            }
            catch (FormatException e)
            {
                log.Trace("Formatexception: " + e.Message + "\n\n" + e.StackTrace);
                resultInfo = new ResultInfo();
                resultInfo.IsOk = false;
                return;
            }
            catch (OverflowException e)
            {
                log.Trace("Overflowexception: " + e.Message + "\n\n" + e.StackTrace);
                resultInfo = new ResultInfo();
                resultInfo.IsOk = false;
                return;
            }

            // Only starts the signing; WaitForSignToComplete collects the outcome. The
            // parse-failure result above carries no message or error code, so GetErrorDialog would
            // show empty fields.
            SignFileResponse response = client.SignFile(id);
            TranslateResponseContextToResultInfo(response.Context);
        }

        /// <summary>
        /// Mirrors the logon wait: a progress status in the body can override the ok state set from
        /// the context.
        /// </summary>
        public void WaitForSignToComplete() {
            CollectSignResponse response = client.WaitForSignToComplete();
            TranslateResponseContextToResultInfo(response.Context);

            if (!resultInfo.IsOk && response.Response != null)
            {
                TranslateProgressStatusFromResponse(response.Response.ProgressStatus);
            }
            else if (resultInfo.IsOk && response.Response != null)
            {
                TranslateProgressStatusFromResponse(response.Response.ProgressStatus);
            }
            else
            {
                progressStatus = "";
            }
        }

        /// <summary>
        /// Downloads the file with the given id and, on success, writes it to newFileName. The
        /// content arrives as base64 text held in bytes, so it is read as ASCII and then decoded. A
        /// write error sets IsOk false and puts the exception message in TechnicalMessage.
        /// </summary>
        public void GetFile(string FileID, string newFileName) {

            long id = 0;
            try
            {
                id = Convert.ToInt64(FileID);
            }
            catch (FormatException e)
            {
                log.Trace("TaldatoBgLink::GetFile() - Format exception when converting fileId " + FileID + ": " + e.Message + "\n" + e.StackTrace);
            }
            catch (OverflowException e)
            {
                log.Trace("TaldatoBgLink::GetFile() - Overflow exception when converting fileId " + FileID + ": " + e.Message + "\n\n" + e.StackTrace);
            }

            GetFileResponse response = client.GetFile(id);
            TranslateResponseContextToResultInfo(response.Context);

            if (resultInfo.IsOk)
            {
                // Example: bytes spelling "SGk=" are read as that string and decode to the two
                // bytes of "Hi".
                String base64String = System.Text.Encoding.ASCII.GetString(response.Response.DownloadedFile.FileContentBase64);
                byte[] blob = System.Convert.FromBase64String(base64String);

                // FileMode.Create overwrites an existing file. The stream is closed in the finally
                // block even when the write fails.
                FileStream fs = new FileStream(newFileName, FileMode.Create);

                BinaryWriter w = new BinaryWriter(fs);

                try
                {
                    w.Write(blob);
                    w.Flush();
                }
                catch (System.IO.IOException ex)
                {
                    log.Trace("TaldatoBgLink::GetFile() - IOException e: " + ex.StackTrace);
                    resultInfo.IsOk = false;
                    resultInfo.TechnicalMessage = ex.Message;
                }
                catch (Exception ex)
                {
                    log.Trace("TaldatoBgLink::GetFile() - Exception e: " + ex.StackTrace);
                    resultInfo.IsOk = false;
                    resultInfo.TechnicalMessage = ex.Message;
                }
                finally
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Like GetUploadedFiles, this never returns null. Each file id is logged after the
        /// collection is built, and a failure in either step yields an empty collection while
        /// resultInfo stays ok.
        /// </summary>
        public IDownloadableFiles GetDownloadableFiles() {
            GetResultFilesResponse response = client.GetResultFiles();
            TranslateResponseContextToResultInfo(response.Context);

            if (resultInfo.IsOk)
            {
                DownloadableFiles downloadableFiles = null;
                try
                {
                    downloadableFiles = new DownloadableFiles(response.Response.Files);
                    for (int i = 0; i < response.Response.Files.Length; i++)
                    {
                        log.Trace("Fetchable Fileid: " + response.Response.Files[i].FileId);
                    }
                }
                catch (Exception ex)
                {
                    log.Trace("TaldatoBgLink::GetDownloadableFiles() - Failed to create downloadableFiles, error: " + ex.Message + ", stacktrace: " + ex.StackTrace);
                    downloadableFiles = new DownloadableFiles();
                }
                return downloadableFiles;
            }
            else
            {
                return new DownloadableFiles();
            }
        }

        public void DeleteFile(string FileID) {
            long fileId = 0;
            try
            {
                fileId = Convert.ToInt64(FileID);
            }
            catch (FormatException e) {
                log.Trace("TaldatoBgLink::DeleteFile() - Format exception when deleting file id: " + FileID + ", " + e.Message + "\n\n" + e.StackTrace);
            }
            catch (OverflowException e) {
                log.Trace("TaldatoBgLink::DeleteFile() - Overflow exception when deleting file id: " + FileID + ", " + e.Message + "\n\n" + e.StackTrace);
            }

            DeleteFileResponse response = client.DeleteFile(fileId);
            TranslateResponseContextToResultInfo(response.Context);
        }

        /// <summary>
        /// Maps a progress status onto resultInfo. Statuses containing NO_CLIENT, STARTED or
        /// UNKNOWN count as not final: the status becomes the error code, its localized text the
        /// user message, and IsOk false. USER_CANCEL marks a user cancel. Any other status clears
        /// progressStatus and leaves resultInfo as the context translation set it. These are
        /// substring tests, so their order decides which case wins.
        /// </summary>
        private void TranslateProgressStatusFromResponse(string status) {
            log.Trace("TranslateProgressStatusFromRespone: " + status);
            //Load user locale
            SetUILanguage();

            //IF ServiceBureau and user hasen't logged in yet, we don't have a definitive status
            if (status.Contains("NO_CLIENT") || status.Contains("STARTED") || status.Contains("UNKNOWN"))
            {
                // Dots become underscores to form the resource key, e.g. "Status.STARTED" looks up
                // "Status_STARTED"; a missing key gives empty text.
                progressStatus = status.Replace('.', '_');
                progressStatus = rm.GetString(progressStatus) ?? "";

                // Every message field is overwritten here, so details set by the context
                // translation are replaced.
                this.resultInfo.ErrorCode = status;
                this.resultInfo.Contact = "";
                this.resultInfo.UserMessage = progressStatus;
                this.resultInfo.Message = "";
                this.resultInfo.TechnicalMessage = "";
                this.resultInfo.Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                this.resultInfo.SessionId = " ";

                this.resultInfo.IsOk = false;
            }
            else if (status.Contains("USER_CANCEL"))
            {
                // The other fields from the context translation are kept; only IsOk and
                // UserCanceled change.
                resultInfo.IsOk = false;
                resultInfo.UserCanceled = true;
            }
            else
            {
                progressStatus = "";
            }
        }

        /// <summary>
        /// Builds a new dialog from the current resultInfo, so it reflects only the most recent
        /// operation.
        /// </summary>
        public IErrorMessageDialog GetErrorDialog() {
            ErrorMessageDialog errorMessageDialog = new ErrorMessageDialog();
            errorMessageDialog.Init(resultInfo.SessionId, resultInfo.Timestamp, resultInfo.Contact, resultInfo.UserMessage, resultInfo.TechnicalMessage);
            return errorMessageDialog;
        }

        /// <summary>
        /// Runs after every client call and starts from a new, ok ResultInfo; on ACK it remembers
        /// the related session id. On NACK it sets IsOk false and fills in details in one of three
        /// ways. A RequestException fault returns early with messages built from the fault. A fault
        /// property equal to FaultStatusType.USER_CANCEL returns early as a user cancel with no
        /// messages. Otherwise sub-faults are logged, and the user message comes from a pending
        /// progressStatus or else from the fault. Any other status code leaves the result ok.
        /// </summary>
        private void TranslateResponseContextToResultInfo(ResponseContext response) {

            //Load user locale
            SetUILanguage();

            // Replacing the instance means no detail from an earlier call survives. A caller still
            // holding the object previously returned by the ResultInfo property keeps seeing the
            // old values.
            resultInfo = new ResultInfo();

            if (response.StatusCode == StatusCodeType.ACK)
            {
                relatedSessionID = response.RelatedSessionId.ToString();
            }

            //Check for errors in server response
            if (response.StatusCode == StatusCodeType.NACK)
            {
                log.Trace("Response recieved, status NACK - Create errorMessage");
                resultInfo.IsOk = false;
                
                // Matched by substring, so any error code containing RequestException takes this
                // branch. Its session id is the one remembered from the last ACK, not this
                // response's.
                if (response.Fault.ErrorCode.Contains("RequestException"))
                {
                    ErrorMessage errorMessage = CreateErrorMessageFromFaultObject(response.Fault);

                    resultInfo.Contact = errorMessage.GetContactInfo();
                    resultInfo.TechnicalMessage += errorMessage.DetailedMessage;
                    resultInfo.UserMessage = errorMessage.UserMessage;
                    resultInfo.SessionId = relatedSessionID;
                    resultInfo.Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    //Not possible to Fetch ResponseContext if user is logged out
                    log.Trace("User timeout, need to login again");
                    return;
                }

                //If the request was aborted by user, set UserCanceled
                if (response.Fault.PropertyBag != null)
                {
                    for (int i = 0; i < response.Fault.PropertyBag.Count; i++)
                    {
                        // Compared against the whole property value. The loop logs each property
                        // before the match and stops at the first match.
                        if (response.Fault.PropertyBag[i].Value == "FaultStatusType.USER_CANCEL")
                        {
                            this.resultInfo.UserCanceled = true;
                            log.Trace("User canceled the current service call");
                            return;
                        }
                        else
                        {
                            log.Trace(String.Format("Property - Key: {0}, value: {1}", response.Fault.PropertyBag[i].Key, response.Fault.PropertyBag[i].Value));
                        }
                    }
                }

                if (response.Fault.SubFaultBag != null) {
                    for (int i = 0; i < response.Fault.SubFaultBag.Count; i++) {
                        SubFaultType faultType = response.Fault.SubFaultBag[i];
                        log.Trace(String.Format("SubFault - errorcode: {0}", faultType.ErrorCode));
                        for (int k = 0; faultType.PropertyBag != null && k < faultType.PropertyBag.Count; k++) {
                            log.Trace(String.Format("Key: {0}, value: {1}", faultType.PropertyBag[k].Key, faultType.PropertyBag[k].Value));
                        }
                    }
                }

                //If no related sessionId is set, set the sessionId
                if (response.RelatedSessionId.ToString() != "")
                {
                    resultInfo.SessionId = response.RelatedSessionId.ToString();
                }
                else
                {
                    resultInfo.SessionId = relatedSessionID;
                }

                // Unlike the RequestException branch, the timestamp here comes from the server
                // response, formatted the same way.
                resultInfo.Timestamp = response.Timestamp.ToString("yyyy-MM-dd HH:mm:ss");
                // progressStatus still holds the text from the last progress translation, so a
                // pending status message takes precedence over the fault's own text.
                if (progressStatus.Length > 0)
                {
                    resultInfo.UserMessage = progressStatus;
                }
                else
                {
                    ErrorMessage errorMessage = CreateErrorMessageFromFaultObject(response.Fault);

                    resultInfo.Contact = errorMessage.GetContactInfo();
                    resultInfo.TechnicalMessage += errorMessage.DetailedMessage;
                    resultInfo.UserMessage = errorMessage.UserMessage;
                }
                // Set last, after whichever message source was used.
                resultInfo.ErrorCode = response.Fault.ErrorCode;
            }
            //Only if there are no errors, are we ok
            
        }

        /// <summary>
        /// Builds the user, contact and detail texts for a fault. The resource named after the
        /// error code plus "_Contact" yields a value that selects a "Contact_" resource, e.g. a
        /// value of "Support" looks up "Contact_Support". With sub-faults, each one adds its code
        /// and a localized user message, and every property as key=value when it has more than two.
        /// Without sub-faults, the fault's own code and properties produce the single user message.
        /// </summary>
        private ErrorMessage CreateErrorMessageFromFaultObject(FaultType fault) {
            ErrorMessage errorMessage = new ErrorMessage();

            String contact = rm.GetString(fault.ErrorCode + "_Contact");
            if (contact != "")
            {
                String contactInfo = rm.GetString("Contact_" + contact);
                errorMessage.AddContact(contactInfo);
            }

            // Each ", " in the error message becomes a line break, e.g. "a, b" turns into "a" and
            // "b" on separate lines; only non-RequestException faults get the "Error code:"
            // prefix.
            if (!fault.ErrorCode.Contains("RequestException"))
                errorMessage.AddDetailedMessage("Error code: " + fault.ErrorCode + Environment.NewLine + fault.ErrorMessage.Replace(", ", Environment.NewLine));
            else
                errorMessage.AddDetailedMessage(fault.ErrorMessage.Replace(", ", Environment.NewLine));

            if (fault.SubFaultBag != null && fault.SubFaultBag.Count > 0)
            {
                foreach (SubFaultType subFaultType in fault.SubFaultBag) {
                    String userMessage = CreateErrorMessageFromErrorCodeAndPropertyBag(subFaultType.ErrorCode, subFaultType.PropertyBag);

                    errorMessage.AddDetailedMessage("SubErrorCode: " + subFaultType.ErrorCode);

                    if (subFaultType.PropertyBag != null && subFaultType.PropertyBag.Count > 2)
                    {
                        foreach (FaultProperty faultProperty in subFaultType.PropertyBag)
                        {
                            errorMessage.AddDetailedMessage(faultProperty.Key + "=" + faultProperty.Value);
                        }
                    }

                    errorMessage.AddUsermessage(userMessage);
                }
            }
            else
            {
                String userMessage = CreateErrorMessageFromErrorCodeAndPropertyBag(fault.ErrorCode, fault.PropertyBag);
                errorMessage.AddUsermessage(userMessage);
            }

            return errorMessage;
        }

        /// <summary>
        /// Looks the error code up as a resource key; an unknown code gives an empty string, which
        /// passes through unchanged.
        /// </summary>
        private String CreateErrorMessageFromErrorCodeAndPropertyBag(String errorCode, PropertyBagType propertyBag) {
            String res = rm.GetString(errorCode) ?? "";

            return CreateErrorMessageFromResourceString(res, propertyBag);
        }

        /// <summary>
        /// Fills {key} placeholders from the property bag, matching each property key in lower
        /// case. A template "Account {account} missing" with property Account=123 becomes "Account
        /// 123 missing" followed by a newline. Placeholders are checked against the original
        /// template, and a template without "{", or a null bag, is returned unchanged.
        /// </summary>
        private String CreateErrorMessageFromResourceString(String resourceString, PropertyBagType propertyBag) {
            String res = resourceString;
            if (res.Contains("{") && propertyBag != null) { 
                foreach (FaultProperty property in propertyBag){
                    if(resourceString.Contains("{" + property.Key.ToLower() + "}")){
                        res = res.Replace("{" + property.Key.ToLower() + "}", property.Value) + "\n";
                    }
                }
            }
            return res;
        }


        /// <summary>
        /// The object built by the most recent operation, or the fresh one from Init before any
        /// call has run.
        /// </summary>
        public IResultInfo ResultInfo
        {
            get { return resultInfo; }
        }

        /// <summary>
        /// Loads and caches the user rights on first use and returns false if they cannot be
        /// fetched. It then walks the roles, products and customers for the given ids. It returns
        /// true only when the matching customer's Info differs from its ID; equal values, or no
        /// match, give false. A product without customers is treated as empty.
        /// </summary>
        public bool IsServiceBureau(string roleId, string productId, string customerNr)
        {
            if (this.userRights == null)
            {
                this.userRights = this.UserRights();
                if (this.userRights == null)
                {
                    return false;
                }
            }

            foreach (LandeTor.UserRights.Role role in userRights.Roles)
            {
                if (role.Id == roleId)
                {
                    foreach (LandeTor.UserRights.Product product in role.Products)
                    {
                        if (product.ID == productId)
                        {
                            foreach (LandeTor.UserRights.Customer customer in product.Customers ?? new ICustomer[0])
                            {
                                if (customerNr == customer.ID)
                                {
                                    // Example: a customer with ID "100" and Info "100" gives
                                    // false, while Info "200" gives true.
                                    if (customer.ID == customer.Info)
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs the same search as IsServiceBureau, but returns the matching customer's ID where
        /// that method returns true, and an empty string in every other case.
        /// </summary>
        public string GetServiceBureauNumber(string roleId, string productId, string customerNr)
        {
            if (this.userRights == null)
            {
                this.userRights = this.UserRights();
                if (this.userRights == null)
                {
                    return "";
                }
            }

            foreach (LandeTor.UserRights.Role role in userRights.Roles)
            {
                if (role.Id == roleId)
                {
                    foreach (LandeTor.UserRights.Product product in role.Products)
                    {
                        if (product.ID == productId)
                        {
                            foreach (LandeTor.UserRights.Customer customer in product.Customers ?? new ICustomer[0])
                            {
                                if (customerNr == customer.ID)
                                {
                                    if (customer.ID == customer.Info)
                                    {
                                        return "";
                                    }
                                    else
                                    {
                                        // The returned value equals customerNr, since that is how
                                        // the customer was matched.
                                        return customer.ID;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// The same walk, extended into the customer's BG numbers. Returns the
        /// IsServiceBureauAttest flag of the BG number whose ID equals bgnr, and false when rights
        /// are unavailable or nothing matches. It keeps searching later customers if a matching one
        /// lacks that BG number.
        /// </summary>
        public bool IsServiceBureauAttest(string roleId, string productId, string customerNr, string bgnr)
        {
            if (this.userRights == null)
            {
                this.userRights = this.UserRights();
                if (this.userRights == null)
                {
                    return false;
                }
            }

            foreach (LandeTor.UserRights.Role role in userRights.Roles)
            {
                if (role.Id == roleId)
                {
                    foreach (LandeTor.UserRights.Product product in role.Products)
                    {
                        if (product.ID == productId)
                        {
                            foreach (LandeTor.UserRights.Customer customer in product.Customers ?? new ICustomer[0])
                            {
                                if (customer.ID == customerNr)
                                {
                                    foreach (BGNumber bgNumber in customer.BGNumbers)
                                    {
                                        if (bgNumber.ID == bgnr)
                                        {
                                            return bgNumber.IsServiceBureauAttest;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Reports the client's own logon flag rather than any state kept in this class.
        /// </summary>
        public bool IsLoggedIn()
        {
            return client.LoggedOn;
        }

        #endregion
    }
}
