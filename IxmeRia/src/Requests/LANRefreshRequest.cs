/*
 * Runs a local network discovery through the SBIL core and republishes each found device as an
 * IxdarelDiscovered event carrying DiscoveryInfoEventArgs. StartOperation launches the discovery
 * with the configured timeout, and when the request signals, OnRequestEvent drains its bound
 * interfaces and raises one event per property set.
 */
using System;
using System.Reflection;
using log4net;
using IxmeRia.API;
using IxmeRia.Core;
using IxmeRia.Utils;
using SMBridge.SBILBridge;

namespace IxmeRia.Requests
{
    [System.Runtime.InteropServices.ComVisible(false)]
	internal class LANRefreshRequest : StatusSBILRequest<SMBridge.SBILBridge.Core>
	{
		#region Logging

		private static ILog    log = SMLog.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Events (delegate types not CLS-compliant)

		[System.Runtime.InteropServices.ComVisible(false)]
		public delegate void            IxdarelDiscoveredEventHandler( object sender, DiscoveryInfoEventArgs eventArgs );
		private IxdarelDiscoveredEventHandler _IxdarelDiscovered;
		public event IxdarelDiscoveredEventHandler IxdarelDiscovered
			{
				add { _IxdarelDiscovered += value; }
				remove { _IxdarelDiscovered -= value; }
			}

		#endregion

		#region Construction

		public LANRefreshRequest( SMBridge.SBILBridge.Core sbilCore, int localDiscoveryTimeout )
			: base(sbilCore, Defs.SBILStatusCode.DiscoverLocal )
		{
			LocalDiscoveryTimeout = localDiscoveryTimeout;
		}

		public LANRefreshRequest( SMBridge.SBILBridge.Core sbilCore )
			: this( sbilCore, _defaultDiscoveryTimeout )
		{
		}

		#region Fields

		/// <summary>
		/// Used by the one-argument constructor; the 500 on the field below is always overwritten,
		/// since both constructors set LocalDiscoveryTimeout to either this or the caller's value.
		/// </summary>
		private static readonly int _defaultDiscoveryTimeout = 1000;

		private int     _localDiscoveryTimeout = 500;		// ms, default

		#endregion

		#endregion

		#region Overrides to StatusSBILRequest members

		protected override bool StartOperation()
		{
			// The timeout in milliseconds is read once here, so changing LocalDiscoveryTimeout
			// afterwards does not alter the value already passed for this discovery.
			Request request= SBILObject.DiscoverLocal( null, LocalDiscoveryTimeout );
			SBILAsyncRequest = request;
			return (request != null);
		}

		protected override void OnRequestEvent(Request request)
		{
            // Each pass asks the request for another bound interface and disposes it after use;
            // the loop ends at the first null or at an interface that is not a PropSet.
            while (true)
            {
                using (NativeLayer.Interface intf = request.GetInterface(
                    Defs.SBILProperty.Request_BoundInterface))
                {
                    // terminate loop when no interface found
                    if (intf == null)
                        break;

                    SMBridge.SBILBridge.PropSet result = intf as SMBridge.SBILBridge.PropSet;
                    if (result == null)
                        break;

                    HandleDiscoveredDevice(result);
                }
            }
		}

		#endregion

		#region Main functionality (public)

		public int   LocalDiscoveryTimeout
		{
			get { EnsureNotDisposed();  return _localDiscoveryTimeout; }
			set { EnsureNotDisposed();  _localDiscoveryTimeout = value; }
		}

		#endregion

		#region Event handlers

		private void HandleDiscoveredDevice( SMBridge.SBILBridge.PropSet discoveryProperties )
		{
		    RaiseIxdarelDiscovered( discoveryProperties );
		}

		#endregion

        #region Event implementation

		private void RaiseIxdarelDiscovered( SMBridge.SBILBridge.PropSet discoveryProperties )
		{
			try
			{
				// Anything EnsureNotDisposed or a handler throws is traced and logged here rather
				// than escaping, so OnRequestEvent goes on reading further devices.
				EnsureNotDisposed();
				if ( _IxdarelDiscovered != null )
				{
					DiscoveryInfoEventArgs eventArgs = new DiscoveryInfoEventArgs( discoveryProperties );

					_IxdarelDiscovered( this, eventArgs );
				}
			}
			catch( Exception ex )
			{
				DiagnosticUtils.TraceException( this, ex );

				DiagnosticUtils.LogExceptionWarn( log, ex, MethodBase.GetCurrentMethod().Name );
			}
		}
 		#endregion

	}
}
