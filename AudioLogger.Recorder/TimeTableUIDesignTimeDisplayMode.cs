/*
 * Enumerates three int-backed modes: Table is 0, NoData 1, TwentyFourHour 2.
 */
namespace AudioLogger.Recorder
{
    public enum TimeTableUIDesignTimeDisplayMode : int
    {
        Table,
        NoData,
        TwentyFourHour
    }
}
