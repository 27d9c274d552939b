using System.Collections.Generic;

namespace IxmeRia.Evolution
{
	/// <summary>
	/// The end of a DiscoverOnLAN run, with every box the run found.
	/// </summary>
	public class DiscoverOnLANCompletedEventArgs : OperationCompletedEventArgs
	{
		internal DiscoverOnLANCompletedEventArgs(Generic.SBILAsyncOperationContext discoverOnLANContext) : base(discoverOnLANContext)
		{
			_ixdareles = (List<IxdarelFinder.IxdarelLANInformation>)discoverOnLANContext.UserData;
		}

		public IList<IxdarelFinder.IxdarelLANInformation> Ixdareles { get { return _ixdareles; } }

		private List<IxdarelFinder.IxdarelLANInformation> _ixdareles;
	}
}
