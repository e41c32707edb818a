/*
 * Enumerates two calendar choices, backed by int: Persian is 0, Gregorian is 1.
 */
namespace AudioLogger.Recorder
{
    public enum CalendarMode : int
    {
        Persian,
        Gregorian
    }
}
