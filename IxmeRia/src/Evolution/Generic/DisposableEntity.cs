using System;

namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// An entity that the host disposes: disposing disposes its implementation, and with it every
	/// implementation linked to it.
	/// </summary>
	public class DisposableEntity : Entity, IDisposable
	{
		internal DisposableEntity(SBILResourceUser implementation)
			: base(implementation)
		{
		}

		public virtual void Dispose()
		{
			Implementation.Dispose();
		}

		protected bool IsDisposed
		{
			get { return Implementation.IsDisposing; }
		}

		protected void CheckForDisposing()
		{
			if (IsDisposed)
				throw new ObjectDisposedException(GetType().FullName);
		}
	}
}
