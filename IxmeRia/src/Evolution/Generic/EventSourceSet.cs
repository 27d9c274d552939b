using System;

namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// One event source per value of an enum, indexed by the value.
	/// </summary>
	internal class EventSourceSet
	{
		private readonly EventSource[] _eventSources;

		internal EventSourceSet(Type eventIdType)
		{
			_eventSources = new EventSource[Enum.GetValues(eventIdType).Length];
			for (int i = 0; i < _eventSources.Length; i++)
				_eventSources[i] = new EventSource();
		}

		internal EventSource this[int eventId]
		{
			get { return _eventSources[eventId]; }
		}
	}
}
