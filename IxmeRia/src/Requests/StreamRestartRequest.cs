/*
 * Restarts streaming on an SBIL stream. StartOperation asks the stream to restart with the stored
 * flags and keeps the returned request as the pending asynchronous operation. The base class is
 * given the stream-restart-completed status code to match the request against.
 */
using System;
using SMBridge.SBILBridge;
using IxmeRia.Core;

namespace IxmeRia.Requests
{
   /// <summary>
   /// Sends "restart" request to a PlayingVideoInterface. 
   /// Used by <see cref="IxmeRia.SDKImplementation.StreamRestart(BaseStreamInterface)">
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(false)]
   internal class StreamRestartRequest : StreamControlRequest
   {
      private StreamStartFlags _flags;

      /// <summary>
      /// Sends a request to a PlayingVideoInterface to restart streaming. 
      /// </summary>
      /// <param name="sbilStream">PlayingVideoInterface's SBILStream object.</param>
      internal StreamRestartRequest(SMBridge.SBILBridge.Stream sbilStream)
         : this(sbilStream, StreamStartFlags.None)
      {
      }

      /// <summary>
      /// The flags are passed unchanged to Restart; the one-argument constructor passes None.
      /// </summary>
      internal StreamRestartRequest(SMBridge.SBILBridge.Stream sbilStream, StreamStartFlags flags)
         : base(sbilStream, Defs.SBILStatusCode.SBIL_STATUS_STREAM_RESTART_COMPLETED)
      {
         this.Flags = flags;
      }

      protected override bool StartOperation()
      {
         if (SBILObject == null)
         {
            return false;
         }

         Request request = SBILObject.Restart(Flags);

         SBILAsyncRequest = request;
         // A null request means the restart did not start, and a missing stream above gives the
         // same false result.
         return (request != null);
      }

	  internal StreamStartFlags Flags
      {
         get
         {
            this.EnsureNotDisposed();
            return this._flags;
         }
         set
         {
            this.EnsureNotDisposed();
            this._flags = value;
         }
      }
   }
}
