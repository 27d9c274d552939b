/*
 * Account kinds used when opening a session: Guest 0 and Admin 1.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("5FFA04A3-A175-46df-91EB-5F3B48100D1A")]
	public enum UserAccountType
	{
		Guest = 0,
		Admin,
	}
}
