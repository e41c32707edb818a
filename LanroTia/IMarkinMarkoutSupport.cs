using System;

namespace LanroTia
{
    /// <summary>
    /// A media view whose mark-in and mark-out can be read and set.
    /// </summary>
    public interface IMarkinMarkoutSupport
    {
        TimeSpan MarkIn { get; set; }
        TimeSpan MarkOut { get; set; }
        bool IsMarkInOutReadOnly { get; }

        event EventHandler MarkInChanged;
        event EventHandler MarkOutChanged;
        event EventHandler IsMarkInOutReadOnlyChanged;
    }
}
