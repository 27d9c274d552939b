using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	/// <summary>
	/// Flags for use with the <see cref="ChannelsScan"/>
	/// </summary>
	[Guid("fe26766e-7081-4340-8e10-cfcf9897e39b")]
	[Flags]
	public enum ChannelsScanFlag
	{
		/// <summary>
		/// none
		/// </summary>
		None = 0,

		/// <summary>
		/// Perform an "extended scan" or in extended scan mode
		/// This may take longer to execute 
		/// </summary>
		Extended = 0x0001
	}
}
