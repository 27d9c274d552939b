/*
 * Extends the async-disposable contract with a read-only AsyncOperations set.
 */
using System;

namespace IxmeRia.Evolution.Generic
{
	interface ISupportsAsyncOperations : IAsyncDisposable
	{
		SBILAsyncOperationSet AsyncOperations
		{
			get;
		}
	}
}
