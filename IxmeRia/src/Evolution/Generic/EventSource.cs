using System;
using IxmeRia.Utils;

namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Subscribers of one event, of whatever delegate type it has; Raise calls each with the sender
	/// and the event's data. A subscriber's exception is traced and does not stop the others.
	/// </summary>
	internal class EventSource
	{
		private readonly object _lock = new object();
		private Delegate _subscribers;

		internal void AddSubscriber(Delegate subscriber)
		{
			lock (_lock)
				_subscribers = Delegate.Combine(_subscribers, subscriber);
		}

		internal void RemoveSubscriber(Delegate subscriber)
		{
			lock (_lock)
				_subscribers = Delegate.Remove(_subscribers, subscriber);
		}

		internal void Raise(object sender, object eventData)
		{
			Delegate subscribers;
			lock (_lock)
				subscribers = _subscribers;
			if (subscribers == null)
				return;

			foreach (Delegate subscriber in subscribers.GetInvocationList())
			{
				try
				{
					subscriber.DynamicInvoke(sender, eventData);
				}
				catch (Exception e)
				{
					DiagnosticUtils.TraceEventHandlerException(sender, e);
				}
			}
		}
	}
}
