using System;
using System.Runtime.InteropServices;
using IxmeRia.Common;
using IxmeRia.COM;

namespace IxmeRia.Core
{
    /// <summary>
    /// Provides status details from the remote control downloader
    /// </summary>
    [Guid("B5880FEF-A616-48e0-8DDC-272C9D5C1F42")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IRCDownloaderEventArgsSDK))]
    public class RCDownloaderEventArgsSDK : BaseEventArgs, IRCDownloaderEventArgsSDK
    {
        /// <summary>
        /// Args for an event that carries no identifier of its own.
        /// </summary>
        internal RCDownloaderEventArgsSDK(int iStatus, int iAdditionalInfo, object oSourceObj)
            : this(null, iStatus, iAdditionalInfo, oSourceObj)
        { }

        /// <summary>
        /// Only the SDK creates these; outside callers, including COM clients, read the values but
        /// cannot build or change them.
        /// </summary>
        internal RCDownloaderEventArgsSDK(string eventId, int iStatus, int iAdditionalInfo, object oSourceObj)
            : base(eventId)
        {
            Status = iStatus;
            AdditionalInfo = iAdditionalInfo;
            SourceObj = oSourceObj;
        }

        /// <summary>
        /// Status and AdditionalInfo default to zero until set by a constructor.
        /// </summary>
        private int m_iStatus = 0;
        /// <summary>
        /// The downloader status value
        /// </summary>
        public int Status
        {
            get { return m_iStatus; }
            internal set { m_iStatus = value; }
        }

        /// <summary>
        /// When reporting progress this holds a whole percent, for example 45 for 45 percent.
        /// </summary>
        private int m_iAdditionalInfo = 0;
        /// <summary>
        /// Additional information, such as progress % complete in Integer form
        /// </summary>
        public int AdditionalInfo
        {
            get { return m_iAdditionalInfo; }
            internal set { m_iAdditionalInfo = value; }
        }

        /// <summary>
        /// May be null when no source object is passed.
        /// </summary>
        private object m_oSourceObj = null;
        /// <summary>
        /// The associated source object
        /// </summary>
        public object SourceObj
        {
            get { return m_oSourceObj; }
            internal set { m_oSourceObj = value; }
        }
    }
}
