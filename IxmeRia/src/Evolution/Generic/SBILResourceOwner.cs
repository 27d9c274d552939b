namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Holds a box library resource and disposes it once everything linked to it (its users and
	/// their operations) has finished disposing. An owner given an owner of its own registers
	/// with it; without one it stands alone.
	/// </summary>
	class SBILResourceOwner : SBILResourceUser
	{
		internal SBILResourceOwner(NativeLayer.Interface sbilResource, SBILResourceUser owner, SBILAsyncOperationDescriptor[] operationDescriptors)
			: base(sbilResource, operationDescriptors)
		{
			if (owner != null)
				owner.Dependants.Add(this);

			DisposingCompleted += delegate { SBILResource.Dispose(); };
		}
	}
}
