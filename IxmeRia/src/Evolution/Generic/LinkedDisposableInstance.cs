/*
 * Links objects that dispose asynchronously into an owner tree. An instance built with an owner
 * adds itself to that owner's dependants array, so disposing the owner disposes its dependants
 * first. Each instance finishes its own disposal through CompleteDisposing once the dependants
 * array reports completion.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using log4net;

namespace IxmeRia.Evolution.Generic
{
	abstract class LinkedDisposableInstance : AsyncDisposableInstance
	{
		private LinkedDisposableInstance _owner;
		private AsyncDisposableArray<AsyncDisposableInstance> _dependants;

		internal AsyncDisposableArray<AsyncDisposableInstance> Dependants
		{
			get { return _dependants; }
		} // Dependants

		internal LinkedDisposableInstance Owner
		{
			get { return _owner; }
		}

		protected LinkedDisposableInstance()
		{
			_dependants = new AsyncDisposableArray<AsyncDisposableInstance>();
			_dependants.DisposingCompleted += OnDependantsDisposingCompleted;
		}

		protected LinkedDisposableInstance(LinkedDisposableInstance owner)
			: this()
		{
			_owner = owner;

			_owner.Dependants.Add(this);
		}

		protected internal override void DoDisposing()
		{
			// dispose of all asynchronous classes we own
			_dependants.Dispose();
			// If the dependants finished at once, complete now; dependants that finish later
			// complete through the DisposingCompleted handler instead.
			if (_dependants.IsDisposingCompleted)
			{
				CompleteDisposing(this);
			}
		}

		private void OnDependantsDisposingCompleted(IxmeRia.Evolution.Generic.AsyncDisposableInstance sender)
		{
			CompleteDisposing(this);
		}
	} // LinkedDisposableInstance
}
