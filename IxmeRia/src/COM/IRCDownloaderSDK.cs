/*
 * Declares the COM contracts of the remote-control downloader: a dual interface that a client
 * calls to set parameters and run a download, a dual interface for reading event data, and a
 * dispatch-only event interface whose two callbacks report progress and the end of a download.
 * Each interface has a fixed GUID, so COM clients can bind to it by that id.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
    // -----------------------------------------------------------
    // RCDownloader - Client Side
    // -----------------------------------------------------------

    [Guid("2486E788-B27B-4282-893D-6CDBF7602EAA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRCDownloaderSDK
    {
        bool PopulateRCParamsStrings(string strRemoteControlURL, string strLogFileLocation);
        bool PopulateRCInfo(string strCurrentIRCode, string strDownloadLocation, string strDevType, string strManufacturer, string strRemoteControlFolder, bool bIgnoreVersion);
        bool AddOneRemoteToRCInfo(string strCurrentRemoteName, string strCurrentVersion);
        bool PopulateProxyInfo(string strUserName, string strPassword, string strProxyAddress, int iProxyPort, int iProxyType);
        int StartDownload(object oRequestor);
        /// <summary>
        /// Cancel and GetStatus return the Core enum types directly, while StartDownload returns a
        /// plain int.
        /// </summary>
        Core.RCDownloaderSDK.ErrorCode Cancel();
        Core.RCDownloaderSDK.RCStatus GetStatus();
    }

    [Guid("4C7FD64E-81CF-4e3e-A16B-D1BDF0C20701")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRCDownloaderEventArgsSDK
    {
        string EventId { get; }
        int Status { get; }
        int AdditionalInfo { get; }
        object SourceObj { get; }
    }

    [Guid("461DC492-357E-41b8-9500-CBD960AD61F6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRCDownloaderEventsSDK
    {
        /// <summary>
        /// Late-bound COM sinks are called through dispatch ids 1 and 2, so changing these ids
        /// breaks existing handlers.
        /// </summary>
        [DispId(1)]
        void RemoteDownloadProgress([MarshalAs(UnmanagedType.IDispatch)] Object sender, Core.RCDownloaderEventArgsSDK eventArgs);

        [DispId(2)]
        void RemoteDownloadFinsihed([MarshalAs(UnmanagedType.IDispatch)] object sender, Core.RCDownloaderEventArgsSDK eventArgs);
    }
}
