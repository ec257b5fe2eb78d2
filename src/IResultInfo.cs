/*
 * A status record read through ITaldatoBgLink_v2_0.ResultInfo, which the example host prints after
 * each command. It holds flags, an error code, messages, contact, timestamp and session, all
 * settable.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor {
    [Guid("F63D80DF-B51C-4612-943B-65961FE8C5C5")]
    public interface IResultInfo {
        bool IsOk { get; set; }
        bool UserCanceled { get; set; }
        string Contact { get; set; }
        string Message { get; set; }
        string UserMessage { get; set; }
        string TechnicalMessage { get; set; }
        string ErrorCode { get; set; }
        string Timestamp { get; set; }
        string SessionId { get; set; }
    }
}
