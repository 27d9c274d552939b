/*
 * Makes an SBIL input current: StartOperation asks the input to make itself current and stores the
 * returned request for the base class, and a null input or null request reports a failed start.
 */
using SMBridge.SBILBridge;

namespace IxmeRia.Requests
{
    [System.Runtime.InteropServices.ComVisible(false)]
	internal class InputSetCurrentRequest : StatusSBILRequest<SMBridge.SBILBridge.Input>
	{
		#region Construction

		internal InputSetCurrentRequest(SMBridge.SBILBridge.Input sbilInput)
			: base(sbilInput, Defs.SBILStatusCode.SetInputCurrent)
		{
		}

		#endregion

		#region Overrides to StatusSBILRequest members

		protected override bool StartOperation()
		{
			if (SBILObject == null)
				return false;

			Request request = SBILObject.MakeCurrent();
			SBILAsyncRequest = request;
			return (request != null);
		}

		#endregion
	}
}
