/*
 * Wraps an SRS resolve on the SBIL core as a status request tagged SrsResolve. The constructors
 * chain to the three-argument one, which defaults to no device id and a 500 timeout.
 * StartOperation checks the core, the id and the timeout, then passes the id to ResolveSRS as a
 * string via BinaryId<byte>. It keeps the returned request as SBILAsyncRequest.
 */
using SMBridge.SBILBridge;
using IxmeRia.Core;

using D = SMBridge.SBILBridge.Defs;

namespace IxmeRia.Requests
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class SRSResolveRequest : StatusSBILRequest<Core>
    {
        /// <summary>
        /// Without a device id, StartOperation returns false until IxdarelFinderId is set.
        /// </summary>
        public SRSResolveRequest(Core sbilCore)
            : this(sbilCore, null)
        {
        }

        public SRSResolveRequest(Core sbilCore, FinderId deviceId)
            : this(sbilCore, deviceId, _defaultResolveTimeout)
        {
        }

        public SRSResolveRequest(Core sbilCore, FinderId deviceId, int timeout)
            : base(sbilCore, D.SBILStatusCode.SrsResolve)
        {
            SRSResolveTimeout = timeout;
            IxdarelFinderId = deviceId;
        }

        protected override bool StartOperation()
        {
            // A timeout of zero or below, or a missing core or id, fails before ResolveSRS is
            // called.
            bool success = (SBILObject != null) &&
                            (IxdarelFinderId != null) &&
                            (SRSResolveTimeout > 0);

            if (!success)
                return false;

            Request ar = SBILObject.ResolveSRS((string)(BinaryId<byte>)IxdarelFinderId, SRSResolveTimeout);

            SBILAsyncRequest = ar;

            // A null request from ResolveSRS also counts as a failed start.
            return ar != null;
        }

        protected override void OnRequestCompleted(Request request)
        {
            base.OnRequestCompleted(request);
        }

        /// <summary>
        /// Any value is stored here; only StartOperation rejects values of zero or below.
        /// </summary>
        public int SRSResolveTimeout
        {
            get { EnsureNotDisposed(); return _SRSResolveTimeout; }
            set { EnsureNotDisposed(); _SRSResolveTimeout = value; }
        }

        public FinderId IxdarelFinderId
        {
            get { EnsureNotDisposed(); return _deviceId; }
            set { EnsureNotDisposed(); _deviceId = value; }
        }

        private int _SRSResolveTimeout = 500;
        private FinderId _deviceId;

        private static readonly int _timeoutReserve = 100;
        private static readonly int _defaultResolveTimeout = 500;
    }
}
