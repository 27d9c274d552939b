using System;

using IxmeRia.Utils;

namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Extends IDisposable, so Dispose can return before the object has finished disposing;
	/// completion is signalled separately.
	/// </summary>
	interface IAsyncDisposable : IDisposable
	{
		// indicates that the disposingCompleted event has fired.
		bool IsDisposingCompleted
		{
			get;
		}

		/// <summary>
		/// Raised once disposal has actually finished, after which IsDisposingCompleted reads true.
		/// </summary>
		event AsyncDisposableInstance.DisposingCompletedEventHandler DisposingCompleted;
	}
}
