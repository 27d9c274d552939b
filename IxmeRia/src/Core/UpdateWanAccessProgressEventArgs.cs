using System;
using System.Runtime.InteropServices;
using IxmeRia.COM;

namespace IxmeRia.Core
{
    /// <summary>
    /// Event arguments class for IReceiverProxy.UpdateWanAccessProgressEvent and
    /// IAppBoxProxy.UpdateWanAccessProgressEvent.  These events are generated in
    /// order to provide updated status about a request to de/activate WAN access.
    /// </summary>
    [Guid("93F94653-060A-451a-9226-EDDA6C36B492") ]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IUpdateWanAccessProgressEventArgs))]
    public class UpdateWanAccessProgressEventArgs : BaseEventArgs, IUpdateWanAccessProgressEventArgs
    {
        #region Fields

        /// <summary>
        /// Both counters are stored exactly as passed; the class never checks that current stays
        /// within 0..total or that total is positive.
        /// </summary>
        private int _progressTotal;
        private int _progressCurrent;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Gets the current step to complete the de/activate WAN request.
        /// </summary>
        public int ProgressCurrent
        {
            get { return _progressCurrent; }
            internal set { _progressCurrent = value; }
        }
        /// <summary>
        /// Gets the total number of steps required to complete the de/activate WAN request.
        /// </summary>
        public int ProgressTotal
        {
            get { return _progressTotal; }
            internal set { _progressTotal = value; }
        }

        #endregion // Properties

        #region Construction

        /// <summary>
        /// Passes a null event id to the base constructor; use the other overload when an id is
        /// needed.
        /// </summary>
        internal UpdateWanAccessProgressEventArgs(int progressTotal, int progressCurrent) : this(null, progressTotal, progressCurrent) { }
        internal UpdateWanAccessProgressEventArgs(string eventId, int progressTotal, int progressCurrent) : base(eventId)
        {
            // Total is set before current, but neither setter depends on the other, so the order
            // carries no rule.
            this.ProgressTotal = progressTotal;
            this.ProgressCurrent = progressCurrent;
        }

        #endregion // Construction
    } // class UpdateWanAccessProgressEventArgs
} // namespace IxmeRia.Core
