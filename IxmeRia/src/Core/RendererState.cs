/*
 * Renderer states: Stopped 0, Running 1, Paused 2, and Unknown -1.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("6A80EB3B-7454-4acb-9DD6-DF343E97F57D")]
	public enum RendererState
	{
		Running = +1,
		Paused = +2,
		Stopped = +0,
		Unknown = -1
	}
}
