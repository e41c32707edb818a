using System;

namespace LanroTia
{
    /// <summary>
    /// An item that can ask to be played in a shared preview and be taken out of it again.
    /// </summary>
    public interface IPreviewable
    {
        event EventHandler<PreviewRequestedEventArgs> PreviewRequested;
        event EventHandler DetachedFromPreview;

        void DetachFromPreview();
        string GetMediaURI();
    }

    public class PreviewRequestedEventArgs : EventArgs
    {
    }
}
