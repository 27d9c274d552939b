/*
 * Event arguments carrying a device request error, exposed to COM only through
 * IDeviceErrorEventArgs because no class interface is generated.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Requests;

namespace IxmeRia.Core
{
    [Guid("76D03FF7-1700-48eb-A984-8DE9F12677A7"),
    ClassInterface(ClassInterfaceType.None),
    ComDefaultInterface(typeof(COM.IDeviceErrorEventArgs))]
    public class DeviceErrorEventArgs : BaseEventArgs, COM.IDeviceErrorEventArgs
    {
        object deviceError;
        public DeviceErrorEventArgs(SBILRequestError error)
        {
            deviceError = error;
        }

        public SBILRequestError DeviceError
        {
            get
            {
                // The error is stored as object, so it is cast back to the constructor's type
                // here.
                return (SBILRequestError)deviceError;
            }
        }
    }
}
