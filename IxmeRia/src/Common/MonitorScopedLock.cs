/*
 * Takes a monitor lock on the given object when constructed and releases it in
 * DisposeManagedResources, so a using block holds it for its body; a null object takes no lock.
 */
using System;
using System.Threading;

namespace IxmeRia.Common
{
    [System.Runtime.InteropServices.ComVisible(false)]
	internal class MonitorScopedLock : DisposableBase, IDisposable
	{
		public MonitorScopedLock(object syncRoot)
		{
			Enter(syncRoot);
		}

		protected override void DisposeManagedResources()
		{
			Exit();
			base.DisposeUnmanagedResources();
		}
	
		new public void Dispose()
		{
			base.Dispose();
		}

		private void Enter(object syncRoot)
		{
			Exit();
			if (syncRoot != null)
				Monitor.Enter(syncRoot);
			SyncRoot = syncRoot;
		}

		/// <summary>
		/// Clearing SyncRoot after the exit makes a second call do nothing, so one instance never
		/// exits the monitor twice.
		/// </summary>
		private void Exit()
		{
			if (SyncRoot != null)
			{
				Monitor.Exit(SyncRoot);
				SyncRoot = null;
			}
		}

		private object SyncRoot
		{
			get { return _syncRoot; }
			set { _syncRoot = value; }
		}
		private object _syncRoot;
	}
}
