namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Disposal that may finish later than Dispose returns: Dispose starts it once (DoDisposing),
	/// and whatever finishes it calls CompleteDisposing, which raises DisposingCompleted once.
	/// </summary>
	abstract class AsyncDisposableInstance : IAsyncDisposable
	{
		internal delegate void DisposingCompletedEventHandler(AsyncDisposableInstance sender);

		private readonly object _disposingLock = new object();
		private ThreadSafeBool _isDisposing;
		private ThreadSafeBool _isDisposingCompleted;

		public event DisposingCompletedEventHandler DisposingCompleted;

		internal bool IsDisposing
		{
			get { return _isDisposing.Value; }
		}

		public bool IsDisposingCompleted
		{
			get { return _isDisposingCompleted.Value; }
		}

		public void Dispose()
		{
			lock (_disposingLock)
			{
				if (_isDisposing.Value)
					return;
				_isDisposing.Value = true;
			}
			DoDisposing();
		}

		protected internal abstract void DoDisposing();

		protected void CompleteDisposing(AsyncDisposableInstance sender)
		{
			lock (_disposingLock)
			{
				if (_isDisposingCompleted.Value)
					return;
				_isDisposingCompleted.Value = true;
			}

			DisposingCompletedEventHandler handler = DisposingCompleted;
			if (handler != null)
				handler(sender);
		}
	}
}
