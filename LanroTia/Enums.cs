namespace LanroTia
{
    public enum LedStatus
    {
        Off,
        Red,
        Green,
    }

    /// <summary>
    /// Which mark ColorProgressBar.SetMarkPos moves.
    /// </summary>
    public enum MarkType
    {
        In,
        Out,
    }

    public enum PlayerMarkInOutMode
    {
        /// <summary>Marks are neither shown nor applied.</summary>
        Disabled,
        /// <summary>The mark buttons are shown and set the marks.</summary>
        EditMode,
        /// <summary>The marks bound what plays and can no longer be set from the buttons.</summary>
        ApplyMode,
    }

    /// <summary>
    /// Layouts of TimeViewer: "00:00", "0:00:00", "00:00:00" and "000:00".
    /// </summary>
    public enum TimeFormats
    {
        NoHours,
        OneHourDigit,
        TwoHourDigit,
        ThreeMinuteDigit,
    }

    /// <summary>
    /// How TimeViewer rounds a duration to whole seconds.
    /// </summary>
    public enum RoundingMode
    {
        ToSmallerRoundTime,
        ToGreaterRoundTime,
    }

    public enum ProgressStyle
    {
        Blocks,
        Continuous,
    }
}
