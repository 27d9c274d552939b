/*
 * Configuration result, with Success as 1 and Failure as 0.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("CFD8DC60-7958-4fda-97FF-B9DBEF41D2E6")]
	public enum IxdarelConfigurationStatus
	{
		Success = 1,
		Failure = 0,
	}
}
