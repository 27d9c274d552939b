/*
 * Video lock state, as reported in lock change events: Absent 0 and Present 1.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("7E91EC56-1F86-4050-A353-06F5DA979D48")]
	public enum VideoLockState
	{
		Absent = 0,
		Present = 1
	}
}
