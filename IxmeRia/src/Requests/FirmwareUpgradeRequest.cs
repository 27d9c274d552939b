using System;
using SMBridge.SBILBridge;
using IxmeRia.Core;

namespace IxmeRia.Requests
{
   /// <summary>
   /// Sends "firmware update" request to a DeviceInterface. 
   /// Used by <see cref="IxmeRia.SDKImplementation.FirmwareUpgrade(DeviceInterfaceImpl, string)">
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(false)]
   internal class FirmwareUpgradeRequest : StatusSBILRequest<SMBridge.SBILBridge.Device>
   {
      /// <summary>
      /// Delay between progress events in milliseconds
      /// </summary>
      const int ProgressEventsInterval = 100;

      /// <summary>
      /// Firmware object from SBIL
      /// </summary>
      SMBridge.SBILBridge.Firmware _firmware;
      /// <summary>
      /// Set at each start so the first progress event after a (re)start is always raised, whatever
      /// the time or status.
      /// </summary>
      Boolean _isFirstEvent;
      FirmwareUpgradeStatus _lastStatus;
      int _lastProgressEventTick;

      public SMBridge.SBILBridge.Firmware SBILFirmware
      {
         get
         {
            this.EnsureNotDisposed();
            return _firmware;
         }
         set
         {
            this.EnsureNotDisposed();
            _firmware = value;
         }
      }

      internal FirmwareUpgradeRequest(
          SMBridge.SBILBridge.Device sbilDevice,
          SMBridge.SBILBridge.Firmware sbilFirmware)
         : base(sbilDevice, Defs.SBILStatusCode.SBIL_STATUS_FW_UPDATE)
      {
         this.SBILFirmware = sbilFirmware;
      }

      protected override bool StartOperation()
      {
         if (SBILObject == null || this.SBILFirmware == null)
         {
            return false;
         }

         _isFirstEvent = true;

         Request request = SBILObject.FirmwareUpdate(this.SBILFirmware);

         SBILAsyncRequest = request;
         return (request != null);
      }

      protected override void OnRequestEvent(SMBridge.SBILBridge.Request request)
      {
         // Completed requests are skipped here, so only in-progress updates are throttled and
         // raised as progress.
         if (request == null || request.IsCompleted)
         {
            return;
         }
         FirmwareUpgradeProgressEventArgs args = new FirmwareUpgradeProgressEventArgs(this);
         if (IsEventRaisingAllowed(args))
         {
            RaiseRequestProgress(this, args);
         }
      }

      /// <summary>
      /// Decides whether to raise a progress event, allowing at most one per ProgressEventsInterval
      /// ms unless the status changed. The status is recorded on every call; the tick only when the
      /// event is raised.
      /// </summary>
      private bool IsEventRaisingAllowed(FirmwareUpgradeProgressEventArgs eventArgs)
      {
         int previousTick = _lastProgressEventTick;
         // A suppressed event puts the previous tick back below, so the interval is measured
         // from the last event raised.
         _lastProgressEventTick = Environment.TickCount;

         FirmwareUpgradeStatus lastStatus = _lastStatus;
         _lastStatus = eventArgs.Status;

         if (_isFirstEvent)
         {
            _isFirstEvent = false;
            return true;
         }
         if (eventArgs.Status != lastStatus)
         {
            // always raise event when status was changed
            return true;
         }

         // Environment.TickCount wraps from int.MaxValue to int.MinValue. Unchecked subtraction
         // still gives the correct small positive delta across the wrap.
         int deltaTick = _lastProgressEventTick - previousTick;
         if (deltaTick >= ProgressEventsInterval)
         {
            return true;

         }

         _lastProgressEventTick = previousTick;
         return false;
      }
   }
}
