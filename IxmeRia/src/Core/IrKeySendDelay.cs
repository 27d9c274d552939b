using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	/// <summary>
	/// Delay for how long to sleep after a key has been send to the <see cref="Ixdarel"/> <see cref="IrKey"/>
	/// </summary>
    [Guid("97E2910C-2FA9-40b4-8102-EFED67A7D23F")]
    public enum IrKeySendDelay
    {
        /// <summary>
        /// Values are milliseconds, so Small means no wait at all.
        /// </summary>
        Small = 0,
        
		Medium = 500,
		
		/// <summary>
		/// Long waits one second.
		/// </summary>
		Long = 1000
    }
}
