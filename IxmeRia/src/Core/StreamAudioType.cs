/*
 * Audio channel modes: Stereo 0, Left 1, Right 2 and Mono 3.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("0503E8DE-77B9-48d6-8210-925703DC712F")]
	public enum StreamAudioType
	{
		Stereo = 0,
		Left,
		Right,
		Mono,
	}
}
