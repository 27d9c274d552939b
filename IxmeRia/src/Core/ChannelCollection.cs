using System;
using System.Collections;
using System.Collections.Generic;
using IxmeRia.Common;
using IxmeRia.Contexts;
using IxmeRia.Exceptions;
using IxmeRia.Requests;
using IxmeRia.Utils;
using SBILBridge;
using SBILBridge.Defs;
using System.Runtime.InteropServices;
using IxmeRia.COM;

namespace IxmeRia.Core
{
    /// <summary>
    /// Represents a collection of channels.
    /// </summary>
    [GuidAttribute("A92FBFA2-C3D4-4be6-832D-F9176015F615")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IxmeRia.COM.IChannelCollection))]
    [ComSourceInterfaces(typeof(IChannelCollectionEvents))]
    public class ChannelCollection: BaseSBILObject<Input, InputContext>, IList<Channel>, IxmeRia.COM.IChannelCollection
    {

        #region CONSTRUCTORS
        /// <summary>
        /// Instantiates an instance of the class.
        /// </summary>
        /// <param name="context">Input context.</param>
        internal ChannelCollection(InputContext context) : base(context, false)
        {
            // The check runs after the base constructor has already received the context, so a
            // null reaches the base first; the collection is unusable without a context because
            // every lock and request lives on it.
            if (context == null) {
                throw new System.ArgumentNullException();
            }
            // Both subscriptions happen once here and are undone in reverse order on dispose; the
            // handlers are named methods so the matching removal finds the same delegates.
            SubscribeCore();
            SubscribeRequestsEvents();
        }
        #endregion CONSTRUCTORS

        #region DISPOSE
        protected override void DisposeManagedResources()
        {
            // Request handlers are detached before the list is cleared, so a late completion
            // cannot refill the list after its channels are disposed.
            UnsubscribeRequestsEvents();
            UnsubscribeCore();
            // Clears through the internal path because the public Clear always throws.
            ClearList();
            base.DisposeManagedResources();
        }
        #endregion DISPOSE

        #region CORE EVENTS PROCESSING

        /// <summary>
        /// Subscribes to Core events.
        /// </summary>
        private void SubscribeCore()
        {
            object lockObject;
            // Taken on the shared context lock so subscription cannot interleave with a request
            // raising events on another thread.
            lock ((lockObject = Context.SyncRoot)) { 
                ObroTra core = this.InnerCore;
                if (core != null) {
                    // Every collection event is also routed to the core's OnEvent, so the core
                    // sees the same notifications as client subscribers.
                    this.ScanStarted += new ScanStartedEventHandler(core.OnEvent);
                    this.ScanFinished += new ScanFinishedEventHandler(core.OnEvent);
                    this.ScanProgress += new ScanProgressEventHandler(core.OnEvent);
                    this.ChannelsLoaded += new ChannelsLoadedEventHandler(core.OnEvent);
                    this.ChannelsSaved += new ChannelsSavedEventHandler(core.OnEvent);
                    this.ChannelSwitched += new ChannelSwitchedEventHandler(core.OnEvent);
                }
            }
        }

        /// <summary>
        /// Unsubscribes to Core events.
        /// </summary>
        private void UnsubscribeCore()
        {
            object lockObject;
            lock ((lockObject = Context.SyncRoot)) { 
                ObroTra core = this.InnerCore; 
                if (core != null) {
                    // Removal works because delegates built from the same target and method
                    // compare equal, even though these are new instances.
                    this.ScanStarted -= new ScanStartedEventHandler(core.OnEvent);
                    this.ScanFinished -= new ScanFinishedEventHandler(core.OnEvent);
                    this.ScanProgress -= new ScanProgressEventHandler(core.OnEvent);
                    this.ChannelsLoaded -= new ChannelsLoadedEventHandler(core.OnEvent);
                    this.ChannelsSaved -= new ChannelsSavedEventHandler(core.OnEvent);
                    this.ChannelSwitched -= new ChannelSwitchedEventHandler(core.OnEvent);
                }
            }
        }

        #endregion CORE EVENTS PROCESSING

        #region REQUESTS EVENTS PROCESSING

        /// <summary>
        /// Subscribes to the requests events.
        /// </summary>
        private void SubscribeRequestsEvents()
        {
            object lockObject;
            lock ((lockObject = Context.SyncRoot)) {
                // A null inner context means nothing is subscribed, and the matching unsubscribe
                // then does nothing as well.
                InputContext context = this.InnerContext;
                if (context != null) {
                    // Only scan requests report start and progress; configuration and switch
                    // requests are observed only on completion.
                    context.ScanChannelsRequest.RequestStarted += new RequestStartedEventHandler(ScanChannelsRequest_RequestStarted);
                    context.ScanChannelsRequest.RequestProgress += new RequestProgressEventHandler(ScanChannelsRequest_RequestProgress);
                    context.ScanChannelsRequest.RequestCompleted += new RequestCompletedEventHandler(ScanChannelsRequest_RequestCompleted);
                    context.ChannelConfigurationRequest.RequestCompleted += new RequestCompletedEventHandler(ChannelConfigurationRequest_RequestCompleted);
                    context.SwitchToChannelRequest.RequestCompleted += new RequestCompletedEventHandler(SwitchToChannelRequest_RequestCompleted);
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the requests events.
        /// </summary>
        private void UnsubscribeRequestsEvents()
        {
            object lockObject;
            lock ((lockObject = Context.SyncRoot)) {
                InputContext context = this.InnerContext;
                if (context != null) {
                    context.ScanChannelsRequest.RequestStarted -= new RequestStartedEventHandler(ScanChannelsRequest_RequestStarted);
                    context.ScanChannelsRequest.RequestProgress -= new RequestProgressEventHandler(ScanChannelsRequest_RequestProgress);
                    context.ScanChannelsRequest.RequestCompleted -= new RequestCompletedEventHandler(ScanChannelsRequest_RequestCompleted);
                    context.ChannelConfigurationRequest.RequestCompleted -= new RequestCompletedEventHandler(ChannelConfigurationRequest_RequestCompleted);
                    context.SwitchToChannelRequest.RequestCompleted -= new RequestCompletedEventHandler(SwitchToChannelRequest_RequestCompleted);
                }
            }
        }

        #endregion REQUESTS EVENTS PROCESSING

        #region PERFORMING METHODS

        /// <summary>
        /// Scans the channels, refreshes the content of the collection.
        /// </summary>
        /// <param name="flags">Channel scanning flags.</param>
        public void Scan(ChannelsScanFlag flags)
        {
            object lockObject;
            // The busy check and the start share one lock, so two callers cannot both see the
            // request idle and both start it.
            lock ((lockObject = Context.SyncRoot)) {
                // Choking
                if (Context.ScanChannelsRequest.IsRunning) {
                    // Only one scan may run at a time; a second call fails instead of queuing.
                    throw new ObjectBusyException();
                }
                ScanChannelsRequest request = new ScanChannelsRequest(this.SBILObject, flags);
                Context.ScanChannelsRequest.Start(request);
            }
        }

        /// <summary>
        /// Loads the channels from the device and refreshes the content of the collection.
        /// </summary>
        public void Load()
        {
            object lockObject;
            lock ((lockObject = Context.SyncRoot)) { 
                // Choking
                if (Context.ChannelConfigurationRequest.IsRunning) {
                    throw new ObjectBusyException();
                }
                ConfigurationRequest<InputConfigFlags> request = new InputLoadConfigurationRequest(this.SBILObject, 
                    InputConfigFlags.InputConfigForceDevice | InputConfigFlags.InputConfigForceTuner);
                Context.ChannelConfigurationRequest.Start(request);
            }
        }

        /// <summary>
        /// Saves the channels to the device.
        /// </summary>
        public void Save()
        {
            object lockObject;
            lock ((lockObject = Context.SyncRoot)) { 
                // Choking
                if (Context.ChannelConfigurationRequest.IsRunning) {
                    throw new ObjectBusyException();
                }
                ConfigurationRequest<InputConfigFlags> request = new InputSaveConfigurationRequest(this.SBILObject, 
                    InputConfigFlags.InputConfigForceDevice | InputConfigFlags.InputConfigForceTuner);
                Context.ChannelConfigurationRequest.Start(request);
            }
        }

        /// <summary>
        /// Switches to the Channel with the specified number.
        /// </summary>
        /// <param name="channelNumber">Number of Channel to switch to.</param>
        public void SwitchToChannel(int channelNumber)
        {
            object lockObject;
            lock ((lockObject = Context.SyncRoot)) { 
                // Choking
                if (Context.SwitchToChannelRequest.IsRunning) {
                    throw new ObjectBusyException();
                }
                SwitchToChannelRequest request = new SwitchToChannelRequest(this.SBILObject, channelNumber);
                Context.SwitchToChannelRequest.Start(request);
            }
        }

        /// <summary>
        /// Tries to find and return a Channel object by its number.
        /// </summary>
        /// <param name="channelNumber">Number of the Channel.</param>
        /// <returns>A Channel with the specified number, or null if such a Channel is not found.</returns>
        public Channel GetByNumber(int channelNumber)
        {
            // Returns the first match; if the device reports duplicate numbers the later channels
            // are never returned. The list is read under its lock.
            Channel result;
            object lockObject;
            lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
                result = this.ChannelList.Find(delegate (Channel item)
                {
                    return item.Number == channelNumber;
                });

            return result;
        }

        #endregion PERFORMING METHODS

        #region IMPLEMENTATION METHODS

        /// <summary>
        /// Internal list operation method indended to be used instead of 
        /// (potentially) external one.
        /// </summary>
        internal void RefreshList()
        {
            // Get the list from the device.
            int channelIndex = 0;
            // Channels are fetched by consecutive index from zero until the device returns null,
            // so a gap in indices ends the list early. Each Channel keeps only its index, not the
            // fetched info.
            SBILBridge.Input.ChannelInfo channelInfo;
            object lockObject;
            // ClearList and the fill run under one hold of the lock, so no reader sees the list
            // half rebuilt.
            lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
            {
                // Clear the list
                ClearList();
                for (;;) {
                    channelInfo = SBILObject.GetChannelInfo(channelIndex);
                    if (channelInfo == null) {
                        break;
                    }
                    Channel channel = new Channel(this.Context, channelIndex);
                    this.ChannelList.Add(channel);
                    channelIndex++;
                }
            }
        }

        /// <summary>
        /// Internal method to clear the list and dispose members.
        /// </summary>
        internal void ClearList()
        {
            object lockObject;
            lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
            {
                // Channels are disposed before removal because the collection owns them; callers
                // holding an old Channel keep a disposed object after a refresh.
                foreach (Channel Channel in this.ChannelList)
                    Channel.Dispose();
                this.ChannelList.Clear();
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the List.
        /// </summary>
        /// <param name="item">The object to locate in the List.</param>
        /// <returns> The index of item if found in the list; otherwise, –1.</returns>
        public int IndexOf(Channel item)
        {
            int index;
            object lockObject;

            lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
                index = this.ChannelList.IndexOf(item);

            return index;
        }

        /// <summary>
        /// [Not applicable in this class, must be never used from client code.]
        /// Inserts an item to the List at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the List.</param>
        /// <exception>Will always throw exception because must not be used in this class.</exception>
        public void Insert(int index, Channel item)
        {
            // The collection is filled only from the device; all IList mutators throw so clients
            // cannot desynchronise it from the device.
            throw new System.InvalidOperationException("The collection couldn't be modified from client code.");
        }

        /// <summary>
        /// [Not applicable in this class, must be never used from client code.]
        /// Removes the item at the specified index; otherwise 
        /// throws <see cref="System.InvalidOperationException"> exception.</see>.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <exception>Will always throw exception because must not be used in this class.</exception>
        public void RemoveAt(int index)
        {
            throw new System.InvalidOperationException("The collection couldn't be modified from client code.");
        }

        /// <summary>
        /// Returns an item under the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get. </param>
        /// <returns>The Channel object.</returns>
        public Channel this[int index]
        {
            get
            {
                Channel result;
                object lockObject;

                // An index outside the current count throws ArgumentOutOfRangeException from the
                // list, and a refresh can change the count between calls.
                lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
                    result = this.ChannelList[index];

                return result;
            }
            set
            {
                throw new System.InvalidOperationException("The collection couldn't be modified from client code.");
            }
        }

        /// <summary>
        /// [Not applicable in this class, must be never used from client code.]
        /// Adds an item to the List.
        /// </summary>
        /// <param name="item">The object to add into the List.</param>
        /// <exception>Will always throw <see cref="System.InvalidOperationException"> exception 
        /// because must not be used in this class.</see>.</exception>
        public void Add(Channel item)
        {
            throw new System.InvalidOperationException("The collection couldn't be modified from client code.");
        }

        /// <summary>
        /// [Not applicable in this class, must be never used from client code.]
        /// Removes all items from the List.
        /// </summary>
        /// <exception>Will always throw <see cref="System.InvalidOperationException"> exception 
        /// because must not be used in this class.</see>.</exception>
        public void Clear()
        {
            throw new System.InvalidOperationException("The collection couldn't be modified from client code.");
        }

        /// <summary>
        /// Determines whether the List contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the List.</param>
        /// <returns>true if item is found in the List; otherwise, false.</returns>
        public bool Contains(Channel item)
        {
            bool result;
            object lockObject;

            lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
                result = this.ChannelList.Contains(item);

            return result;
        }

        /// <summary>
        /// Copies the elements of the List to an Array,
        /// starting at a particular Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of 
        /// the elements copied from List. The Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">arrayIndex is less than 0.</exception>
        /// <exception cref="System.ArgumentNullException">array is null.</exception>
        /// <exception cref="System.ArgumentException">arrayIndex is equal to or greater than 
        /// the length of array. -or- The number of elements in the source List is greater 
        /// than the available space from arrayIndex to the end of the destination array.</exception>
        public void CopyTo(Channel[] array, int arrayIndex)
        {
            object lockObject;
            lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
                this.ChannelList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements actually contained in the List.
        /// </summary>
        /// <returns>The number of elements actually contained in the List.</returns>
        public int Count
        {
            get
            {
                int result;
                object lockObject;

                lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
                    result = this.ChannelList.Count;

                return result;
            }
        }

        /// <summary>
        /// Returns the value indicating the read-only status of the collection. 
        /// Always returns true and since this must not be changed.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// [Not applicable in this class, must be never used from client code.]
        /// Removes the first occurrence of a specific object from the List.
        /// </summary>
        /// <param name="item">The object to remove from the List.</param>
        /// <exception cref="System.InvalidOperationException">Will always be thrown 
        /// because must not be used in this class.</exception>
        public bool Remove(Channel item)
        {
            throw new System.InvalidOperationException("The collection couldn't be modified from client code.");
        }


        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator{Channel}"/> object.</returns>
        IEnumerator<Channel> IEnumerable<Channel>.GetEnumerator()
        {
            IEnumerator<Channel> result;
            object lockObject;
            // Only creating the enumerator is locked; iterating afterwards is not, so a refresh
            // during iteration makes the list enumerator throw on its next step.
            lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot))
                result = (IEnumerator<Channel>) this.ChannelList.GetEnumerator();

            return result;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> object.</returns>
        public IEnumerator GetEnumerator()
        {
            // Delegates to the typed enumerator so both interfaces share one implementation.
            return (this as IEnumerable<Channel>).GetEnumerator();
        }
        #endregion IMPLEMENTATION METHODS

		#region PROPERTIES

        /// <summary>
        /// Gets the object containing Channel object to what the Ixdarel is currently tuned.
        /// </summary>
        public Channel CurrentChannel
        {
            get
            {
                int currentChannelNumber;
                // Get/Set properties may throw this exception in non-Object-Ready state.
                try {
                    // The property read fails outside the ready state; that case maps to null
                    // rather than an exception for the caller.
                    currentChannelNumber = this.CurrentChannelNumber;
                }
                catch (PropertyInaccessibleException)
                {
                    return null;
                }
                Channel result = null;
                // Iterates the list under its lock, like the other readers. Null is also
                // returned when the device reports a number missing from the list.
                object lockObject;
                lock ((lockObject = ((ICollection)this.ChannelList).SyncRoot)) {
                    foreach (Channel Channel in this.ChannelList) {
                        if (Channel.Number == currentChannelNumber) {
                            result = Channel;
                            break;
                        }
                    }
                }
                return result;
            }
        }


        /// <summary>
        /// Gets the number of the Channel to what the Ixdarel is currently tuned.
        /// </summary>
        public int CurrentChannelNumber
        {
            get
            {
                return PropertyUtils.GetPropertyValue<int>(this.SBILObject, SBILProperty.SBIL_IN_CHA_NUMBER);
            }
        }

		#endregion PROPERTIES
        
        #region LIST PROPERTIES

        /// <summary>
        /// A collection of Channel objects describing the list
        /// of Channels supported by the device.
        /// </summary>
        private List<Channel> ChannelList
        {
            get
            {
                return this._channelList;
            }
        }

		#endregion LIST PROPERTIES

		#region SBIL EVENT PROCESSING

        private void ScanChannelsRequest_RequestStarted(object sender, EventArgs eventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                object lockObject;
                lock ((lockObject = this.Context.SyncRoot)) {
                    if (sender is ScanChannelsRequest) {
                        RaiseScanStarted();
                    }
                }
            }
            catch {}
        }

        private void ScanChannelsRequest_RequestProgress(object sender, EventArgs eventArgsArg)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                object lockObject;
                lock ((lockObject = this.Context.SyncRoot)) {
                    // A progress argument of another type becomes null and is still passed on;
                    // RaiseScanProgress then fails and only traces it.
                    ChannelScanProgressEventArgs eventArgs = eventArgsArg as ChannelScanProgressEventArgs;
                    RaiseScanProgress(eventArgs);
                }
            }
            catch {}
        }

        private void ScanChannelsRequest_RequestCompleted(object sender, RequestCompletedEventArgs eventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                object lockObject;
                lock ((lockObject = this.Context.SyncRoot)) {
                    if (sender is ScanChannelsRequest) {
                        // The list is rebuilt before ScanFinished is raised so subscribers see the
                        // new channels; a failed rebuild is traced and the scan reported as failed.
                        try {
                            RefreshList();
                        }
                        catch (Exception x) {
                            IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
                            eventArgs = new RequestCompletedEventArgs(RequestCompletionStatus.Failed, null);
                        }
                        RaiseScanFinished(eventArgs);
                    }
                }
            }
            catch {}
        }

        private void ChannelConfigurationRequest_RequestCompleted(object sender, RequestCompletedEventArgs eventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                object lockObject;
                lock ((lockObject = this.Context.SyncRoot))
                {
                    if (sender is InputLoadConfigurationRequest)
                    {
                        // Only a load refreshes the list; a save leaves the existing channel
                        // objects in place. A failed refresh is traced and the load reported as
                        // failed.
                        try {
                            RefreshList();
                        }
                        catch (Exception x) {
                            IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
                            eventArgs = new RequestCompletedEventArgs(RequestCompletionStatus.Failed, null);
                        }
                        RaiseChannelsLoaded(eventArgs);
                    }
                    else if (sender is InputSaveConfigurationRequest)
                    {
                        RaiseChannelsSaved(eventArgs);
                    }
                }
            }
            catch {}
        }

        private void SwitchToChannelRequest_RequestCompleted(object sender, RequestCompletedEventArgs eventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                object lockObject;
                lock ((lockObject = this.Context.SyncRoot))
                {
                    if (sender is SwitchToChannelRequest)
                    {
                        SwitchToChannelRequest request = sender as SwitchToChannelRequest;
                        int channelNumber = request.ChannelNumber;
                        // The number comes from the request, not from the device's current
                        // channel, so the event reports what was requested.
                        RaiseChannelSwitched(eventArgs, channelNumber);
                    }
                }
            }
            catch {}
        }
		#endregion SBIL EVENT PROCESSING

        #region EVENTS

        /// <summary>
        /// Delegates are hidden from COM; COM clients receive these events through
        /// IChannelCollectionEvents instead.
        /// </summary>
        [ComVisible(false)]
        public delegate void ScanStartedEventHandler(object sender, BaseEventArgs eventArgs);

        [ComVisible(false)]
        public delegate void ScanFinishedEventHandler(object sender, RequestCompletedEventArgs eventArgs);

        [ComVisible(false)]
        public delegate void ScanProgressEventHandler(object sender, ChannelScanProgressEventArgs eventArgs);

        [ComVisible(false)]
        public delegate void ChannelsLoadedEventHandler(object sender, RequestCompletedEventArgs eventArgs);

        [ComVisible(false)]
        public delegate void ChannelsSavedEventHandler(object sender, RequestCompletedEventArgs eventArgs);

        [ComVisible(false)]
        public delegate void ChannelSwitchedEventHandler(object sender, ChannelSwitchedEventArgs eventArgs);

        /// <summary>
        /// The event signals about the scanning process has been started.
        /// </summary>
        public event ScanStartedEventHandler ScanStarted;

        /// <summary>
        /// The event signals about the scanning process results.
        /// </summary>
        public event ScanFinishedEventHandler ScanFinished;

        /// <summary>
        /// The event signals about the scanning process progress and it's intermediate results.
        /// </summary>
        public event ScanProgressEventHandler ScanProgress;
        
        /// <summary>
        /// The event signals the Channels are loaded from device.
        /// </summary>
        public event ChannelsLoadedEventHandler ChannelsLoaded;

        /// <summary>
        /// The event signals the Channels are saved to device.
        /// </summary>
        public event ChannelsSavedEventHandler ChannelsSaved;

        /// <summary>
        /// The event signaled when the switching to another Channel occures.
        /// </summary>
        public event ChannelSwitchedEventHandler ChannelSwitched;

        /// <summary>
        /// Raises ScanStarted event.
        /// </summary>
        private void RaiseScanStarted()
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                // The event is raised asynchronously, so handlers run after this method returns
                // and must not assume the lock is still held.
                if (this.ScanStarted != null) {
                    // Create BaseEventArgs
                    BaseEventArgs eventArgs = new BaseEventArgs(ChannelCollectionEventId.ScanStarted);
                    this.AsyncRaiseEvent<BaseEventArgs>(new AsyncEventHandler<BaseEventArgs>(this.ScanStarted.Invoke), eventArgs);
                }
            }
            catch (Exception x) {
                IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
            }
        }

        /// <summary>
        /// Raises ScanFinished event.
        /// </summary>
        /// <param name="requestEventArgs">Event arguments.</param>
        private void RaiseScanFinished(RequestCompletedEventArgs requestEventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                if (this.ScanFinished != null) {
                    RequestCompletedEventArgs eventArgs = requestEventArgs;
                    // The incoming args object is changed in place, so the request's own args
                    // carry the collection's event id afterwards.
                    eventArgs.EventId = ChannelCollectionEventId.ScanFinished;
                    this.AsyncRaiseEvent<RequestCompletedEventArgs>(new AsyncEventHandler<RequestCompletedEventArgs>(this.ScanFinished.Invoke), eventArgs);
                }
            }
            catch (Exception x) {
                IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
            }
        }

        /// <summary>
        /// Raises ScanProgress event.
        /// </summary>
        /// <param name="requestEventArgs">Event arguments.</param>
        private void RaiseScanProgress(ChannelScanProgressEventArgs requestEventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                if (this.ScanProgress != null) {
                    ChannelScanProgressEventArgs eventArgs = requestEventArgs;
                    // Event id.
                    eventArgs.EventId = ChannelCollectionEventId.ScanProgress;
                    this.AsyncRaiseEvent<ChannelScanProgressEventArgs>(new AsyncEventHandler<ChannelScanProgressEventArgs>(this.ScanProgress.Invoke), eventArgs);
                }
            }
            catch (Exception x) {
                IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
            }
        }
        
        /// <summary>
        /// Raises ChannelsLoaded event.
        /// </summary>
        /// <param name="requestEventArgs">Event arguments.</param>
        private void RaiseChannelsLoaded(RequestCompletedEventArgs requestEventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                if (this.ChannelsLoaded != null) {
                    RequestCompletedEventArgs eventArgs = requestEventArgs;
                    eventArgs.EventId = ChannelCollectionEventId.ChannelsLoaded;
                    this.AsyncRaiseEvent<RequestCompletedEventArgs>(new AsyncEventHandler<RequestCompletedEventArgs>(this.ChannelsLoaded.Invoke), eventArgs);
                }
            }
            catch (Exception x) {
                IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
            }
        }

        /// <summary>
        /// Raises ChannelsSaved event.
        /// </summary>
        /// <param name="requestEventArgs">Event arguments.</param>
        private void RaiseChannelsSaved(RequestCompletedEventArgs requestEventArgs)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                if (this.ChannelsSaved != null) {
                    RequestCompletedEventArgs eventArgs = requestEventArgs;
                    eventArgs.EventId = ChannelCollectionEventId.ChannelsSaved;
                    this.AsyncRaiseEvent<RequestCompletedEventArgs>(new AsyncEventHandler<RequestCompletedEventArgs>(this.ChannelsSaved.Invoke), eventArgs);
                }
            }
            catch (Exception x) {
                IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
            }
        }

        /// <summary>
        /// Raises ChannelSwitched event.
        /// </summary>
        /// <param name="requestEventArgs">Event arguments.</param>
        /// <param name="channelSwitchedToNumber">Channel switched to.</param>
        private void RaiseChannelSwitched(RequestCompletedEventArgs requestEventArgs, int channelSwitchedToNumber)
        {
            try {
                // Choke if the object has been disposed.
                EnsureNotDisposed();
                if (this.ChannelSwitched != null) {
                    ChannelSwitchedEventArgs eventArgs = null;
                    // When the number is not in the list the event still fires, carrying just the
                    // number with no Channel object.
                    Channel channel = GetByNumber(channelSwitchedToNumber);
                    if (channel != null) 
                    {
                        eventArgs = new ChannelSwitchedEventArgs(requestEventArgs, channel);
                    }
                    else 
                    {
                        eventArgs = new ChannelSwitchedEventArgs(requestEventArgs, channelSwitchedToNumber);
                    }
                    // Event id.
                    eventArgs.EventId = ChannelCollectionEventId.ChannelSwitched;
                    this.AsyncRaiseEvent<ChannelSwitchedEventArgs>(new AsyncEventHandler<ChannelSwitchedEventArgs>(this.ChannelSwitched.Invoke), eventArgs);
                }
            }
            catch (Exception x) {
                IxmeRia.Utils.DiagnosticUtils.TraceException(this, x);
            }
        }

        #endregion EVENTS
        
        #region FIELDS
        //
        // Lists
        //

        /// <summary>
        /// A collection of Channel objects describing the list of Channels.
        /// </summary>
        private List<Channel> _channelList = new List<Channel>();

        #endregion FIELDS
    }
}
