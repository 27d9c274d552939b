using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
    /// <summary>
    /// Base of the SDK's event arguments: the id of the event that carries them.
    /// </summary>
    [ComVisible(false)]
    public class BaseEventArgs : EventArgs
    {
        private string _eventId;

        internal BaseEventArgs(string eventId)
        {
            _eventId = eventId;
        }

        public string EventId
        {
            get { return _eventId; }
            internal set { _eventId = value; }
        }
    }
}
