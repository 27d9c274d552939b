namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// A public SDK object whose work is done by its implementation, a user (or owner) of a box
	/// library resource.
	/// </summary>
	public class Entity
	{
		private readonly SBILResourceUser _implementation;
		private readonly object _syncRoot = new object();

		internal Entity(SBILResourceUser implementation)
		{
			_implementation = implementation;
		}

		internal SBILResourceUser Implementation
		{
			get { return _implementation; }
		}

		protected object SyncRoot
		{
			get { return _syncRoot; }
		}
	}
}
