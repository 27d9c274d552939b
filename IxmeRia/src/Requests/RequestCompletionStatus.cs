/*
 * Failed is -1, so a default value of this enum reads as Succeeded.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Requests
{
	[GuidAttribute("441FC25C-E95B-492e-995F-14419D859CE3")]
	public enum RequestCompletionStatus
	{
		Succeeded			= 0,
		Cancelled			= 1,
		Timeout				= 2,
		Failed				= -1
	}
}
