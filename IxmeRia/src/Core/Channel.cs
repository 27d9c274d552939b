/*
 * Wraps one channel of a SBILBridge.Input object and exposes it to COM. Construction hooks the
 * InnerCore object's OnEvent to TuningCompleted, and disposal unhooks it, both under
 * Context.SyncRoot. Most read properties come from a cached ChannelInfo snapshot that
 * ReadChannelInfo fetches by ChannelIndex. Switching and fine-tuning are started as asynchronous
 * requests through the context. When a tuning request completes, the snapshot is read again and
 * TuningCompleted is raised asynchronously.
 */
using System;
using SBILBridge;
using SBILBridge.Defs;
using IxmeRia;
using IxmeRia.Contexts;
using System.Runtime.InteropServices;
using IxmeRia.Utils;
using System.Runtime.CompilerServices;
using IxmeRia.Exceptions;
using IxmeRia.Requests;
using IxmeRia.COM;

namespace IxmeRia.Core
{
    [ComSourceInterfaces(typeof(IChannelEvents))]
    [Guid("799979DB-C98A-4104-98BD-0C2045E72668")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IChannel))]
    public class Channel : BaseSBILObject<SBILBridge.Input, InputContext>, IChannel
    {
        #region Fields

        /// <summary>
        /// Position of this channel inside the SBIL input; ReadChannelInfo uses it to fetch the
        /// snapshot.
        /// </summary>
        int _channelIndex;
        /// <summary>
        /// Cached channel data, refreshed after tuning and after IsIncluded is set; it stays null
        /// when only the one-argument constructor is used.
        /// </summary>
        SBILBridge.Input.ChannelInfo _channelInfo;
        /// <summary>
        /// Fallback for Number when no snapshot exists; it stays null until ExplicitChannelNumber
        /// is set.
        /// </summary>
        int? _explicitChannelNumber = null;

        #endregion // Fields

        #region Construction

        internal Channel(InputContext context)
            : base(context, false)
        {
            if (context == null)
            {
                // The base constructor has already run with the null context by this point.
                throw new ArgumentNullException();
            }

            // This hooks InnerCore's OnEvent to TuningCompleted, so the core is notified of every
            // tuning completion until disposal.
            SubscribeCore();
        }
        /// <summary>
        /// The index must be set before ReadChannelInfo, which fetches the snapshot by
        /// ChannelIndex.
        /// </summary>
        internal Channel(InputContext context, int index) : this(context)
        {
            ChannelIndex = index;
            ReadChannelInfo();
        }
        protected override void DisposeManagedResources()
        {
            // Removes the core handler added in the constructor before the base class releases its
            // resources.
            UnsubscribeCore();
            base.DisposeManagedResources();
        }

        #endregion // Construction

        #region Methods

        private void SubscribeCore()
        {
            lock (Context.SyncRoot)
            {
                ObroTra core = InnerCore;
                // If InnerCore is null, no handler is added, and UnsubscribeCore then has nothing
                // to remove.
                if (core != null)
                {
                    TuningCompleted += core.OnEvent;
                }
            }
        }
        private void UnsubscribeCore()
        {
            lock (Context.SyncRoot)
            {
                ObroTra core = InnerCore;
                if (core != null)
                {
                    TuningCompleted -= core.OnEvent;
                }
            }
        }
        public void SwitchTo()
        {
            lock (Context.SyncRoot)
            {
                // The busy check and Start share one lock, so two callers cannot both pass the
                // check and start overlapping switches.
                if (Context.SwitchToChannelRequest.IsRunning)
                {
                    throw new ObjectBusyException();
                }
                // Number may come from ExplicitChannelNumber when no snapshot exists, and then
                // throws if that is also unset.
                IxmeRia.Requests.SwitchToChannelRequest request = new SwitchToChannelRequest(SBILObject, Number);
                Context.SwitchToChannelRequest.Start(request);
            }
        }
        public void TuneUp()
        {
            // Each TuneUp/TuneDown/TuneToFrequency call builds a new request; unlike SwitchTo,
            // none of them checks for a running request first.
            FineTuneChannelRequest request = new FineTuneChannelRequest(SBILObject, Number, SBILChannelTuneFlag.sbilTuneFlagUp);
            StartTuningRequest(request);
        }
        public void TuneDown()
        {
            FineTuneChannelRequest request = new FineTuneChannelRequest(SBILObject, Number, SBILChannelTuneFlag.sbilTuneFlagDown);
            StartTuningRequest(request);
        }
        public void TuneToFrequency(double frequency)
        {
            // The user-defined flag is what makes the request use the given frequency; the Up and
            // Down variants pass none.
            FineTuneChannelRequest request = new FineTuneChannelRequest(SBILObject, Number, SBILChannelTuneFlag.sbilTuneFlagUserDefined, frequency);
            StartTuningRequest(request);
        }
        private void StartTuningRequest(FineTuneChannelRequest request)
        {
            lock (Context.SyncRoot)
            {
                // Subscribe for RequestCompleted event to make sure we read the new channel's parameters.
                request.RequestCompleted += new RequestCompletedEventHandler(FineTuneChannelRequest_RequestCompleted);

                // Start the fine-tune request asynchronously.
                Context.FineTuneChannelRequestPool.Start(request);
            }
        }
        private void ReadChannelInfo()
        {
            InnerChannelInfo = SBILObject.GetChannelInfo(ChannelIndex);
        }

        #endregion // Methods

        #region Properties

        public int ChannelIndex
        {
            get
            {
                return _channelIndex;
            }
            internal set
            {
                _channelIndex = value;
            }
        }
        public bool IsIncluded
        {
            get
            {
                return ChannelInfo.IsIncluded;
            }
            set
            {
                // The snapshot is read again whatever the result, so IsIncluded reflects the SBIL
                // state even when the call fails. The same message is used when value is false.
                bool result = SBILObject.IncludeChannel(ChannelIndex, value);
                ReadChannelInfo();
                if (!result)
                {
                    throw new InvalidOperationException("Couldn't include the channel.");
                }
            }
        }
        public bool IsDigital
        {
            get
            {
                return ChannelInfo.IsDigital;
            }
        }
        public bool IsEncrypted
        {
            get
            {
                return ChannelInfo.IsEncrypted;
            }
        }
        public int Number
        {
            get
            {
                int number;
                // Example: with no snapshot and ExplicitChannelNumber set to 5, this returns 5;
                // with neither, ExplicitChannelNumber throws PropertyInaccessibleException.
                if (InnerChannelInfo != null)
                {
                    number = InnerChannelInfo.Number;
                }
                else
                {
                    number = ExplicitChannelNumber;
                }
                return number;
            }
        }
        public double Frequency
        {
            get
            {
                return ChannelInfo.Frequency;
            }
        }
        public int ProgramNumber
        {
            get
            {
                return ChannelInfo.ProgramNumber;
            }
        }
        public string ProgramName
        {
            get
            {
                return ChannelInfo.ProgramName;
            }
        }
        /// <summary>
        /// Getter used by the public read properties; they fail with PropertyInaccessibleException
        /// instead of returning defaults when no snapshot has been read.
        /// </summary>
        private SBILBridge.Input.ChannelInfo ChannelInfo
        {
            get
            {
                EnsureNotDisposed();
                SBILBridge.Input.ChannelInfo channelInfo = InnerChannelInfo;
                if (channelInfo == null)
                {
                    throw new IxmeRia.Exceptions.PropertyInaccessibleException("ChannelInfo is not available.");
                }
                return channelInfo;
            }
        }    
        /// <summary>
        /// Raw access that may return null; Number uses it to choose between the snapshot and the
        /// explicit number.
        /// </summary>
        private SBILBridge.Input.ChannelInfo InnerChannelInfo
        {
            get
            {
                EnsureNotDisposed();
                return _channelInfo;
            }
            set
            {
                EnsureNotDisposed();
                _channelInfo = value;
            }
        }
        /// <summary>
        /// Throws until a value has been assigned.
        /// </summary>
        internal int ExplicitChannelNumber
        {
            get
            {
                EnsureNotDisposed();
                if (!_explicitChannelNumber.HasValue)
                {
                    throw new IxmeRia.Exceptions.PropertyInaccessibleException("ExplicitChannelNumber is not accessible.");
                }
                return (_explicitChannelNumber.Value);
            }
            set
            {
                EnsureNotDisposed();
                _explicitChannelNumber = value;
            }
        }

        #endregion // Properties
        
        #region Event Handlers

        /// <summary>
        /// No exception leaves here, because this runs on the request's completion path where
        /// nothing can catch them. A failed read of the channel info is traced and the tuning
        /// reported as failed.
        /// </summary>
        private void FineTuneChannelRequest_RequestCompleted(object sender, RequestCompletedEventArgs eventArgs)
        {
            try
            {
                // If the channel is already disposed, this throws into the outer catch and no
                // TuningCompleted event is raised.
                EnsureNotDisposed();
                FineTuneChannelRequest request = sender as FineTuneChannelRequest;
                // The handler detaches itself so the request no longer refers to this channel.
                request.RequestCompleted -= this.FineTuneChannelRequest_RequestCompleted;

                try
                {
                    // Refreshes Frequency and the other snapshot values so that they reflect the
                    // tuning result before subscribers are notified.
                    ReadChannelInfo();
                }
                catch (Exception e)
                {
                    DiagnosticUtils.TraceException(this, e);
                    // The original arguments are replaced, so subscribers see Failed with no
                    // further data.
                    eventArgs = new RequestCompletedEventArgs(RequestCompletionStatus.Failed, null);
                }

                RaiseTuningCompleted(eventArgs);
            }
            catch { }
        }

        #endregion // Event Handlers

        #region Events

        [ComVisible(false)]
        public delegate void TuningCompletedEventHandler(object sender, RequestCompletedEventArgs eventArgs);
        public event TuningCompletedEventHandler TuningCompleted;
        private void RaiseTuningCompleted(RequestCompletedEventArgs requestEventArgs)
        {
            try
            {
                EnsureNotDisposed();
                // Only raised when something is subscribed; the core handler added in the
                // constructor counts as a subscriber.
                if (TuningCompleted != null)
                {
                    // Tags the arguments so that receivers can tell this event apart from other
                    // channel events.
                    requestEventArgs.EventId = ChannelEventId.TuningCompleted;
                    // Hands the combined delegate to AsyncRaiseEvent instead of calling
                    // subscribers on this thread.
                    AsyncRaiseEvent(new AsyncEventHandler<RequestCompletedEventArgs>(TuningCompleted.Invoke), requestEventArgs);
                }

            }
            catch (Exception e)
            {
                DiagnosticUtils.TraceException(this, e);
            }
        }

        #endregion // Events
    } // class Channel
} // namespace IxmeRia.Core
