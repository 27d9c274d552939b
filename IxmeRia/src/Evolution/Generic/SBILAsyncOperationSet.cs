/*
 * Builds one async operation per descriptor over a shared native resource, using the cancellable
 * kind where the descriptor asks for it. Each operation's progress and completion are re-raised as
 * set-level events tagged with that descriptor's ID.
 */
namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// The operations of a resource user, one per descriptor, indexed by the descriptors' ids;
	/// their progress and completion are reported with the operation's id.
	/// </summary>
	internal class SBILAsyncOperationSet : AsyncDisposableArray<SBILAsyncOperation>
	{
		internal delegate void OperationEventHandler(SBILAsyncOperationSet sender, int operationID, SBILAsyncOperationContext context);

		internal event OperationEventHandler OperationInProgress;
		internal event OperationEventHandler OperationCompleted;

		internal SBILAsyncOperationSet(NativeLayer.Interface sbilResource, SBILAsyncOperationDescriptor[] operationDescriptors)
		{
			// A null descriptor array leaves the set empty instead of throwing.
			if (operationDescriptors == null)
				return;

			foreach (SBILAsyncOperationDescriptor descriptor in operationDescriptors)
			{
				SBILAsyncOperation operation = descriptor.IsCancellable
					? new SBILCancellableAsyncOperation(sbilResource, descriptor.MethodName)
					: new SBILAsyncOperation(sbilResource, descriptor.MethodName);
				// Copied into a local declared inside the loop, so each handler reports its own
				// descriptor's ID.
				int operationID = descriptor.ID;
				operation.OperationInProgress += delegate(SBILAsyncOperation sender, SBILAsyncOperationContext context) { Raise(OperationInProgress, operationID, context); };
				operation.OperationCompleted  += delegate(SBILAsyncOperation sender, SBILAsyncOperationContext context) { Raise(OperationCompleted, operationID, context); };
				Add(operation);
			}
		}

		private void Raise(OperationEventHandler operationEvent, int operationID, SBILAsyncOperationContext context)
		{
			// The event's delegate was read once into this parameter, so the null check and the
			// call use the same value.
			if (operationEvent != null)
				operationEvent(this, operationID, context);
		}
	}
}
