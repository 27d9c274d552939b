using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
    /// <summary>
    /// This event passes the tuner scan type to the SDK consumer.
    /// </summary>
    [ComDefaultInterface(typeof(COM.ITunerPrescanEventArgs))]
    [Guid("96E1103A-D840-4085-97E6-484AD8F89F75")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TunerPrescanEventArgs : BaseEventArgs, COM.ITunerPrescanEventArgs
    {
        private int m_iScantype;

        /// <summary>
        /// Delegates with a null event id to the base class.
        /// </summary>
        internal TunerPrescanEventArgs(int iScanType)
            : this(null, iScanType)
        {
        }

        internal TunerPrescanEventArgs(string eventId, int iScanType) : base(eventId)
        {
            this.ScanType = iScanType;
        }


        /// <summary>
        /// Tuner Scan type. 
        /// When HalUsbPowerState(0x4) occurs, LorraRia2 is back from suspend mode and we may have to rescan to advertised scan type.(1=Basic, 2=MSO, 3=VSR)
        /// When HalBrcmUsbEvent(0x6) occurs, B0 HW is USB connected, we may try to disconnect LNB tuning, and scan ASAP     
        /// </summary>
        public int ScanType
        {
            // The value is passed through unchecked. The codes 1, 2 and 3 are described in the
            // summary above.
            get { return m_iScantype; }
           	internal set	{	m_iScantype = value;	}
        }
    }
}
