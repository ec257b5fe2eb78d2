// Stand-in for the BgLink client library. The file service's work is done for real against a
// store folder (see the README); the BankID sign-in is a plain stand-in that signs on the user of
// the store.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using BgLink2APIInternal.BgLinkService;
using QRCoder;

namespace BgLink2APIInternal
{
    public class BgLinkClient
    {
        private const string Complete = "ProgressStatusType.COMPLETE";
        private const string UserCancel = "ProgressStatusType.USER_CANCEL";
        private const string UserRightsFile = "UserRights.xml";
        private const string UploadedFile = "Uploaded.xml";
        private const string ResultsFile = "Results.xml";
        private const int MobilePolls = 3;

        private readonly Logger log;
        private readonly string store;
        private string sessionId = "";
        private string orderRef;
        private bool mobile;
        private long uploadedFileId;
        private long signFileId;

        public event EventHandler<BankIDStatusEventArgs> BankIDStatusEvent;
        public event EventHandler ShowBankIDStatusEvent;
        public event EventHandler CloseBankIDStatusEvent;

        /// <summary>
        /// The store is the folder that the appSettings key "BgLinkStore" names, relative to the
        /// log file's folder, else "BgLinkStore" beside the log file. The first parameter is not
        /// used by the stand-in.
        /// </summary>
        public BgLinkClient(bool option, string logFile)
        {
            log = new Logger(logFile, "BgLinkClient");
            string setting = ConfigurationManager.AppSettings["BgLinkStore"];
            store = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(logFile)), setting ?? "BgLinkStore");
            if (setting == null)
            {
                Directory.CreateDirectory(store);
            }
        }

        /// <summary>Polled while a BankID order runs; a new order clears it.</summary>
        public bool CancelOperation { get; set; }

        public bool LoggedOn { get; private set; }

        public LogonResponse Logon()
        {
            return Logon(null, false);
        }

        public LogonResponse Logon(string civicNo, bool mobile)
        {
            FaultType fault = Check(false);
            if (fault == null)
            {
                StartOrder(mobile);
            }
            return Answer<LogonResponse>(fault);
        }

        public CollectLogonResponse WaitForLogonToComplete()
        {
            FaultType fault = Check(false);
            string status = fault == null ? Collect() : null;
            if (status == Complete)
            {
                LoggedOn = true;
                sessionId = Guid.NewGuid().ToString();
            }
            CollectLogonResponse response = Answer<CollectLogonResponse>(fault);
            if (status != null)
            {
                response.Response = new ProgressResponseType { ProgressStatus = status };
            }
            return response;
        }

        public LogoutResponse Logout()
        {
            FaultType fault = Check(true);
            if (fault == null)
            {
                LoggedOn = false;
                sessionId = "";
            }
            return Answer<LogoutResponse>(fault);
        }

        public GetUserRightsResponse GetUserRights()
        {
            FaultType fault = Check(true);
            UserRights rights = fault == null ? Load<UserRights>(UserRightsFile) : null;
            if (fault == null && rights == null)
            {
                fault = Fault("BgLinkErr_UserRightsNotLoaded", "The store holds no " + UserRightsFile);
            }
            GetUserRightsResponse response = Answer<GetUserRightsResponse>(fault);
            response.Response = new GetUserRightsResponseType { UserRights = rights };
            return response;
        }

        public UploadFileResponse UploadFile(string fileName, string customerNr, int nrOfSigners, string rutinKod, bool isTest, bool attestFile)
        {
            FaultType fault = Check(true);
            byte[] content = fault == null ? File.ReadAllBytes(fileName) : null;
            Product product = fault == null ? FindProduct(rutinKod, customerNr) : null;
            if (fault == null && content.Length == 0)
            {
                fault = Fault("EmptyFile", "The file " + fileName + " is empty");
            }
            else if (fault == null && product == null)
            {
                fault = Fault("BgLinkErr_FileValidationError", "Customer number " + customerNr + " is not authorized for product " + rutinKod);
                PropertyBagType properties = new PropertyBagType { new FaultProperty { Key = "0", Value = customerNr } };
                fault.SubFaultBag.Add(new SubFaultType { ErrorCode = "SubFaultUnauthorizedForCustomerNumber", PropertyBag = properties });
            }
            if (fault == null)
            {
                List<FileInfoWaiting> uploaded = Uploaded();
                uploadedFileId = uploaded.Select(f => f.FileId).Concat(Results().Select(f => f.FileId)).DefaultIfEmpty().Max() + 1;
                FileInfoWaiting file = new FileInfoWaiting
                {
                    FileId = uploadedFileId,
                    CustomerNumber = customerNr,
                    Product = new Product { Id = product.Id, Name = product.Name, Type = product.Type },
                    IsTestFile = isTest,
                    DeliveryDateTime = DateTime.Now,
                    IsDownloadable = true,
                    SignaturesRequested = nrOfSigners,
                    SignersInfo = new SignatureInfo[0]
                };
                file.StatusCode = new FileStatusCode { FileStatus = IsSigned(file) ? FileStatusType.SIGNED : FileStatusType.WAITING_FOR_SIGNATURE };
                uploaded.Add(file);
                Directory.CreateDirectory(Path.GetDirectoryName(ContentPath(uploadedFileId)));
                File.WriteAllBytes(ContentPath(uploadedFileId), content);
                Save(UploadedFile, uploaded);
            }
            return Answer<UploadFileResponse>(fault);
        }

        public CollectUploadResponse WaitForUploadFileToComplete()
        {
            FaultType fault = Check(true);
            CollectUploadResponse response = Answer<CollectUploadResponse>(fault);
            if (fault == null)
            {
                response.Response = new CollectUploadResponseType { ProgressStatus = Complete, FileId = uploadedFileId };
            }
            return response;
        }

        public GetUploadedFilesResponse GetUploadedFiles()
        {
            FaultType fault = Check(true);
            GetUploadedFilesResponse response = Answer<GetUploadedFilesResponse>(fault);
            if (fault == null)
            {
                List<FileInfoWaiting> uploaded = Uploaded();
                response.Response = new GetUploadedFilesResponseType
                {
                    Files = uploaded.ToArray(),
                    PendingFiles = uploaded.Where(f => !IsSigned(f)).ToArray(),
                    ProcessedFiles = uploaded.Where(IsSigned).Select(f => new FileInfoProcessed
                    {
                        FileId = f.FileId,
                        CustomerNumber = f.CustomerNumber,
                        Product = f.Product,
                        IsTestFile = f.IsTestFile,
                        StatusCode = f.StatusCode,
                        DeliveryDateTime = f.DeliveryDateTime,
                        IsDownloadable = f.IsDownloadable
                    }).ToArray()
                };
            }
            return response;
        }

        public SignFileResponse SignFile(long fileId)
        {
            List<FileInfoWaiting> uploaded;
            FileInfoWaiting file;
            FaultType fault = CheckSign(fileId, out uploaded, out file);
            if (fault == null)
            {
                signFileId = fileId;
                StartOrder(mobile);
            }
            return Answer<SignFileResponse>(fault);
        }

        public CollectSignResponse WaitForSignToComplete()
        {
            List<FileInfoWaiting> uploaded;
            FileInfoWaiting file;
            FaultType fault = CheckSign(signFileId, out uploaded, out file);
            string status = fault == null ? Collect() : null;
            if (status == Complete)
            {
                UserRights rights = Load<UserRights>(UserRightsFile);
                SignatureInfo signature = new SignatureInfo
                {
                    SignedDate = DateTime.Now,
                    Person = new Person { Name = rights?.UserName, CivicNumber = rights?.CivicNumber }
                };
                file.SignersInfo = file.SignersInfo.Concat(new[] { signature }).ToArray();
                file.SignerInfo = signature;
                file.SignaturesPerformed++;
                if (IsSigned(file))
                {
                    file.StatusCode.FileStatus = FileStatusType.SIGNED;
                }
                Save(UploadedFile, uploaded);
            }
            CollectSignResponse response = Answer<CollectSignResponse>(fault);
            if (status != null)
            {
                response.Response = new ProgressResponseType { ProgressStatus = status };
            }
            return response;
        }

        public GetFileResponse GetFile(long fileId)
        {
            FaultType fault = Check(true);
            if (fault == null && !File.Exists(ContentPath(fileId)))
            {
                fault = NotFound(fileId);
            }
            GetFileResponse response = Answer<GetFileResponse>(fault);
            if (fault == null)
            {
                string base64 = Convert.ToBase64String(File.ReadAllBytes(ContentPath(fileId)));
                response.Response = new GetFileResponseType { DownloadedFile = new DownloadedFile { FileContentBase64 = Encoding.ASCII.GetBytes(base64) } };
            }
            return response;
        }

        public GetResultFilesResponse GetResultFiles()
        {
            FaultType fault = Check(true);
            GetResultFilesResponse response = Answer<GetResultFilesResponse>(fault);
            if (fault == null)
            {
                response.Response = new GetResultFilesResponseType { Files = Results().ToArray() };
            }
            return response;
        }

        public DeleteFileResponse DeleteFile(long fileId)
        {
            FaultType fault = Check(true);
            if (fault == null)
            {
                List<FileInfoWaiting> uploaded = Uploaded();
                List<FileInfoResult> results = Results();
                if (uploaded.RemoveAll(f => f.FileId == fileId) + results.RemoveAll(f => f.FileId == fileId) == 0)
                {
                    fault = NotFound(fileId);
                }
                else
                {
                    Save(UploadedFile, uploaded);
                    Save(ResultsFile, results);
                    if (File.Exists(ContentPath(fileId)))
                    {
                        File.Delete(ContentPath(fileId));
                    }
                }
            }
            return Answer<DeleteFileResponse>(fault);
        }

        private void StartOrder(bool mobile)
        {
            this.mobile = mobile;
            CancelOperation = false;
            orderRef = Guid.NewGuid().ToString();
            if (mobile)
            {
                ShowBankIDStatusEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mobile BankID polls about a second apart, with a QR code that changes at each poll,
        /// until CancelOperation is set or the user has confirmed.
        /// </summary>
        private string Collect()
        {
            for (int poll = 1; mobile && poll <= MobilePolls && !CancelOperation; poll++)
            {
                BankIDStatusEvent?.Invoke(this, new BankIDStatusEventArgs
                {
                    BankIDStatus = "ProgressStatusType_OUTSTANDING_TRANSACTION_MOBILE",
                    QrCode = QrCode("bankid." + orderRef + "." + poll)
                });
                if (!CancelOperation)
                {
                    Thread.Sleep(1000);
                }
            }
            CloseBankIDStatusEvent?.Invoke(this, EventArgs.Empty);
            log.Trace("BankID order " + orderRef + " collected, cancelled: " + CancelOperation);
            return CancelOperation ? UserCancel : Complete;
        }

        private static Image QrCode(string payload)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(payload, QRCodeGenerator.ECCLevel.M))
            using (QRCode code = new QRCode(data))
            {
                return code.GetGraphic(4);
            }
        }

        private FaultType Check(bool needsSession)
        {
            if (!Directory.Exists(store))
            {
                return Fault("RequestExceptionNoConnection", "The BgLink store " + store + " does not exist");
            }
            if (needsSession && !LoggedOn)
            {
                return Fault("BgLinkErr_InvalidSessionId", "No user is logged on");
            }
            return null;
        }

        private FaultType CheckSign(long fileId, out List<FileInfoWaiting> uploaded, out FileInfoWaiting file)
        {
            FaultType fault = Check(true);
            uploaded = fault == null ? Uploaded() : null;
            file = fault == null ? uploaded.Find(f => f.FileId == fileId) : null;
            if (fault == null && file == null)
            {
                fault = NotFound(fileId);
            }
            else if (fault == null)
            {
                string civicNumber = Load<UserRights>(UserRightsFile)?.CivicNumber;
                if (IsSigned(file) || file.SignersInfo.Any(s => s.Person.CivicNumber == civicNumber))
                {
                    fault = Fault("BgLinkErr_MultipleSignAttempt", "File " + fileId + " is already signed by " + civicNumber + " or by all its signers");
                }
            }
            return fault;
        }

        private Product FindProduct(string productId, string customerNr)
        {
            UserRights rights = Load<UserRights>(UserRightsFile);
            return rights?.Roles.SelectMany(r => r.Products)
                .FirstOrDefault(p => p.Id == productId && p.Customers != null && p.Customers.Any(c => c.Id == customerNr));
        }

        private static bool IsSigned(FileInfoWaiting file)
        {
            return file.SignaturesPerformed >= file.SignaturesRequested;
        }

        private List<FileInfoWaiting> Uploaded()
        {
            return Load<List<FileInfoWaiting>>(UploadedFile) ?? new List<FileInfoWaiting>();
        }

        private List<FileInfoResult> Results()
        {
            return Load<List<FileInfoResult>>(ResultsFile) ?? new List<FileInfoResult>();
        }

        private string ContentPath(long fileId)
        {
            return Path.Combine(store, "Files", fileId.ToString());
        }

        private T Load<T>(string name) where T : class
        {
            string path = Path.Combine(store, name);
            if (!File.Exists(path))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        private void Save<T>(string name, T value)
        {
            using (FileStream stream = File.Create(Path.Combine(store, name)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        private static FaultType NotFound(long fileId)
        {
            return Fault("BgLinkErr_FileNotFound", "No file with id " + fileId);
        }

        private static FaultType Fault(string errorCode, string errorMessage)
        {
            return new FaultType
            {
                ErrorCode = errorCode,
                ErrorMessage = errorMessage,
                PropertyBag = new PropertyBagType(),
                SubFaultBag = new List<SubFaultType>()
            };
        }

        private T Answer<T>(FaultType fault) where T : ServiceResponse, new()
        {
            if (fault != null)
            {
                log.Trace("NACK " + fault.ErrorCode + ": " + fault.ErrorMessage);
            }
            return new T
            {
                Context = new ResponseContext
                {
                    StatusCode = fault == null ? StatusCodeType.ACK : StatusCodeType.NACK,
                    RelatedSessionId = sessionId,
                    Timestamp = DateTime.Now,
                    Fault = fault
                }
            };
        }
    }
}
