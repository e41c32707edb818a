namespace DaldaRa
{
    /// <summary>
    /// Represents the delegate that is used to handle <see cref="FaderChangedEventArgs"/> generated
    /// by <see cref="Fader"/>s.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">Event data.</param>
    public delegate void FaderChangedHandler(object sender, FaderChangedEventArgs e);
}

namespace DaldaRa
{
    /// <summary>
    /// Data of a <see cref="FaderChangedHandler"/> event: the action the fader asks for.
    /// </summary>
    public class FaderChangedEventArgs : System.EventArgs
    {
        public FaderChangedEventArgs(FaderAction action)
        {
            Action = action;
        }

        public FaderAction Action { get; private set; }
    }
}
