using System.Collections.Generic;
using System.Threading;

namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Disposes all its items; its disposal completes when every item's has.
	/// </summary>
	class AsyncDisposableArray<T> : AsyncDisposableInstance where T : AsyncDisposableInstance
	{
		private readonly List<T> _items = new List<T>();
		private int _itemsDisposing;

		internal T this[int index]
		{
			get { lock (_items) return _items[index]; }
		}

		internal void Add(T item)
		{
			lock (_items)
				_items.Add(item);
		}

		protected internal override void DoDisposing()
		{
			T[] items;
			lock (_items)
				items = _items.ToArray();

			// One count more than the items, released below, so completion waits for the loop.
			_itemsDisposing = items.Length + 1;
			foreach (T item in items)
			{
				item.DisposingCompleted += OnItemDisposingCompleted;
				item.Dispose();
			}
			OnItemDisposingCompleted(this);
		}

		private void OnItemDisposingCompleted(AsyncDisposableInstance sender)
		{
			if (Interlocked.Decrement(ref _itemsDisposing) == 0)
				CompleteDisposing(this);
		}
	}
}
