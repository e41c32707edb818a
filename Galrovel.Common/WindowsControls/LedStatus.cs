/*
 * Display states for a status LED: off, red or green.
 */
namespace Galrovel.Common.WindowsControls
{
	public enum LedStatus
	{
		Off,
		Red,
		Green,
	}
}
