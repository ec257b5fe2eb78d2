// Stand-in for the answers of the BgLink file service: a context (ACK or NACK with its fault) and,
// where the facade reads one, a response body.
using System;
using System.Collections.Generic;

namespace BgLink2APIInternal.BgLinkService
{
    public enum StatusCodeType { ACK, NACK }

    public class ResponseContext
    {
        public StatusCodeType StatusCode { get; set; }
        public string RelatedSessionId { get; set; }
        public DateTime Timestamp { get; set; }
        public FaultType Fault { get; set; }
    }

    public class FaultType
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public PropertyBagType PropertyBag { get; set; }
        public List<SubFaultType> SubFaultBag { get; set; }
    }

    public class PropertyBagType : List<FaultProperty>
    {
    }

    public class FaultProperty
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class SubFaultType
    {
        public string ErrorCode { get; set; }
        public PropertyBagType PropertyBag { get; set; }
    }

    public class ServiceResponse
    {
        public ResponseContext Context { get; set; }
    }

    public class ServiceResponse<T> : ServiceResponse
    {
        public T Response { get; set; }
    }

    public class ProgressResponseType
    {
        /// <summary>For example "ProgressStatusType.COMPLETE".</summary>
        public string ProgressStatus { get; set; }
    }

    public class CollectUploadResponseType : ProgressResponseType
    {
        public long FileId { get; set; }
    }

    public class GetUserRightsResponseType
    {
        public UserRights UserRights { get; set; }
    }

    public class GetUploadedFilesResponseType
    {
        public FileInfo[] Files { get; set; }
        public FileInfoProcessed[] ProcessedFiles { get; set; }
        public FileInfoWaiting[] PendingFiles { get; set; }
    }

    public class GetFileResponseType
    {
        public DownloadedFile DownloadedFile { get; set; }
    }

    public class GetResultFilesResponseType
    {
        public FileInfoResult[] Files { get; set; }
    }

    public class LogonResponse : ServiceResponse { }
    public class CollectLogonResponse : ServiceResponse<ProgressResponseType> { }
    public class LogoutResponse : ServiceResponse { }
    public class GetUserRightsResponse : ServiceResponse<GetUserRightsResponseType> { }
    public class UploadFileResponse : ServiceResponse { }
    public class CollectUploadResponse : ServiceResponse<CollectUploadResponseType> { }
    public class GetUploadedFilesResponse : ServiceResponse<GetUploadedFilesResponseType> { }
    public class SignFileResponse : ServiceResponse { }
    public class CollectSignResponse : ServiceResponse<ProgressResponseType> { }
    public class GetFileResponse : ServiceResponse<GetFileResponseType> { }
    public class GetResultFilesResponse : ServiceResponse<GetResultFilesResponseType> { }
    public class DeleteFileResponse : ServiceResponse { }
}
