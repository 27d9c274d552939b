/*
 * Extends an SBIL async operation with cancellation, and disposal cancels any still-pending
 * request before the base class cleanup runs.
 */
namespace IxmeRia.Evolution.Generic
{
    internal class SBILCancellableAsyncOperation : SBILAsyncOperation
    {
        internal SBILCancellableAsyncOperation(NativeLayer.Interface sbilResource, string methodName)
            : base(sbilResource, methodName)
        {
        }

        internal void Cancel()
        {
            // Cancels only while the operation runs and its request is unfinished.
            if (IsRunning && !SBILRequest.IsCompleted) {
                SBILRequest.Cancel();
            }
        }

        //Disposing
        protected internal override void DoDisposing()
        {
            // Cancellation happens before base disposal.
            Cancel();
            base.DoDisposing();
        }
    }
}
