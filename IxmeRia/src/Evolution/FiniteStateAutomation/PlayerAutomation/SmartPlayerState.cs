/*
 * Lists the smart player's states with explicit numbers, so a field that is never assigned reads
 * as BoxUnassigned, the zero value.
 */
namespace IxmeRia.Evolution.FiniteStateAutomation.PlayerAutomation
{
	public enum SmartPlayerState
	{
		BoxUnassigned = 0,
		Idle = 1,
		RendererStopping = 2,
		StreamStopping = 3,
		Started = 4,
		StreamStarting = 5,
		StreamStarted = 6,
		RendererStarting = 7,
		UnassigningBox = 8,
		Stopping = 9,
		ClippingToFile = 10,
		SeekingPlayback = 11,
		UpdatingEncoder = 12,
		Paused = 13
	}
}
