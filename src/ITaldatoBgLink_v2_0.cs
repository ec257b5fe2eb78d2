/*
 * The COM-visible facade for logging on, uploading, signing, listing, downloading and deleting
 * files, and for querying user rights. Logon, UploadFile and SignFile each have a Wait… member
 * that the example host calls as a separate command. Results come back as the read-only interfaces
 * of the File and UserRights namespaces, and ResultInfo holds the status that the host prints
 * after each command.
 */
using System;
using System.Runtime.InteropServices;
using LandeTor.Error;
using LandeTor.File;
using LandeTor.UserRights;

namespace LandeTor {
    [Guid("AB597995-785C-4C09-91AA-87CAB7BF16D7")]
    public interface ITaldatoBgLink_v2_0 {
        void Init(string ID, string LogFile);
        void Logon();
        void WaitForLogonToComplete();
        void Logout();
        IUserRights UserRights();
        void UploadFile(String fileName, String customerNr, int nrOfSigners, String rutinKod, bool isTest, bool attestFile);
        String WaitForUploadFileToComplete();
        IUploadedFiles GetUploadedFiles();
        void SignFile(string fileID);
        void WaitForSignToComplete();
        void GetFile(string FileID, string newFileName);
        IDownloadableFiles GetDownloadableFiles();
        void DeleteFile(string FileID);
        IErrorMessageDialog GetErrorDialog();
        IResultInfo ResultInfo { get; }
        bool IsServiceBureau(string roleId, string productId, string customerNr);
        string GetServiceBureauNumber(string roleId, string productId, string customerNr);
        bool IsServiceBureauAttest(string roleId, string productId, string customerNr, string bgnr);
        bool IsLoggedIn();
    }
}
