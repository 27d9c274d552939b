/*
 * Starts an SBIL stream on a given device as a stream control request tagged StreamStart.
 * StartOperation passes the current Flags and Device to Start and keeps the returned request as
 * SBILAsyncRequest. It reports failure when the stream, device or result is null.
 */
using SMBridge.SBILBridge;
using IxmeRia.Core;
using System;

using D = SMBridge.SBILBridge.Defs;

namespace IxmeRia.Requests
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class StreamStartRequest : StreamControlRequest
    {
        /// <summary>
        /// Uses StreamStartFlags.None when no flags are given.
        /// </summary>
        internal StreamStartRequest(Stream sbilStream, Device sbilDevice)
            : this(sbilStream, sbilDevice, StreamStartFlags.None)
        {
        }

        internal StreamStartRequest(Stream sbilStream, Device sbilDevice, StreamStartFlags flags)
            : base(sbilStream, D.SBILStatusCode.StreamStart)
        {
            Device = sbilDevice;
            Flags = flags;
        }

        protected override bool StartOperation()
        {
            // A null device stops here rather than being passed on to Start.
            bool success = (SBILObject != null) && (Device != null);

            if (!success)
                return false;

            Request ar = SBILObject.Start(Flags, Device);

            SBILAsyncRequest = ar;

            return ar != null;
        }

        internal StreamStartFlags Flags
        {
            get { EnsureNotDisposed(); return _flags; }
            set { EnsureNotDisposed(); _flags = value; }
        }

        /// <summary>
        /// Can be replaced after construction; StartOperation reads the value at call time.
        /// </summary>
        internal Device Device
        {
            get { EnsureNotDisposed(); return _sbilDevice; }
            set { EnsureNotDisposed(); _sbilDevice = value; }
        }

        private Device _sbilDevice;
        private StreamStartFlags _flags;
    }
}
