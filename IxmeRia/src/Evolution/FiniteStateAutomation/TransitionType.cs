/*
 * Internal by default since it has no access modifier; Sync is 0 and Async is 1.
 */
namespace IxmeRia.Evolution.FiniteStateAutomation
{
	enum TransitionType
	{
		Sync = 0,
		Async = 1,
	}
}
