namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Runs asynchronous operations on a box library resource that its owner holds. It registers
	/// with the owner, so disposing the owner disposes it and its operations.
	/// </summary>
	class SBILResourceUser : LinkedDisposableInstance, ISupportsAsyncOperations
	{
		private readonly NativeLayer.Interface _sbilResource;
		private readonly SBILAsyncOperationSet _asyncOperations;

		internal SBILResourceUser(SBILResourceUser owner, SBILAsyncOperationDescriptor[] operationDescriptors)
			: base(owner)
		{
			_sbilResource = owner.SBILResource;
			_asyncOperations = CreateAsyncOperations(operationDescriptors);
		}

		protected SBILResourceUser(NativeLayer.Interface sbilResource, SBILAsyncOperationDescriptor[] operationDescriptors)
		{
			_sbilResource = sbilResource;
			_asyncOperations = CreateAsyncOperations(operationDescriptors);
		}

		internal NativeLayer.Interface SBILResource
		{
			get { return _sbilResource; }
		}

		public SBILAsyncOperationSet AsyncOperations
		{
			get { return _asyncOperations; }
		}

		private SBILAsyncOperationSet CreateAsyncOperations(SBILAsyncOperationDescriptor[] operationDescriptors)
		{
			SBILAsyncOperationSet asyncOperations = new SBILAsyncOperationSet(_sbilResource, operationDescriptors);
			Dependants.Add(asyncOperations);
			return asyncOperations;
		}
	}
}
