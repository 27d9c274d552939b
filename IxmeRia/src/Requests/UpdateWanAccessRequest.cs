using SBILBridge;
using SBILBridge.Defs;
using IxmeRia.Exceptions;
using IxmeRia.Utils;

namespace IxmeRia.Requests
{
    /// <summary>
    /// Represents an SBIL request to update the WAN access of the device.
    /// </summary>
    internal class UpdateWanAccessRequest : StatusSBILRequest<Device>
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <param name="sbilDevice">The device object.</param>
        internal UpdateWanAccessRequest(Device sbilDevice)
            : base(sbilDevice, SBILStatusCode.SBIL_STATUS_RESTYPE_DEVICE)
        {
        }

        #endregion

        #region OVERRIDES

        /// <summary>
        /// Returning false tells the base request the start failed; a null async request from the
        /// device counts as failure too.
        /// </summary>
        protected override bool StartOperation()
        {
            // There should be our device object.
            if (this.SBILObject == null) {
                return false;
            }
            // Update the WAN access of the device
            Request result = this.SBILObject.UpdateWanAccess(true, 0);
            this.SBILAsyncRequest = result;
            return (result != null);
        }

        protected override void OnRequestEvent(Request request)
        {
            // There should be an SBIL request.
            if (request == null) {
                return;
            }
            // Progress is raised only while the request runs; completion itself raises no
            // progress.
            if (!request.IsCompleted) {
                int progressTotal = 0;
                int progressCurrent = 0;
                try {
                    // If either property is inaccessible the progress still fires, with zero for
                    // the value not read.
                    progressTotal = PropertyUtils.GetPropertyValue<int>(request, SBILProperty.SBIL_GEN_REQ_PROGRESS_TOTAL);
                    progressCurrent = PropertyUtils.GetPropertyValue<int>(request, SBILProperty.SBIL_GEN_REQ_PROGRESS_CURRENT);
                }
                catch (PropertyInaccessibleException) {
                }
                RaiseUpdateWanAccessProgress(progressTotal, progressCurrent);
            }
        }

        #endregion

        /// <summary>
        /// Raises the "progress" event.
        /// </summary>
        /// <param name="progressTotal">Total number of elements in the process.</param>
        /// <param name="progressCurrent">Number of elements already processed.</param>
        private void RaiseUpdateWanAccessProgress(int progressTotal, int progressCurrent)
        {
            IxmeRia.Core.UpdateWanAccessProgressEventArgs eventArgs = new IxmeRia.Core.UpdateWanAccessProgressEventArgs(progressTotal, progressCurrent);
            RaiseRequestProgress(this, eventArgs);
        }
    }
}
