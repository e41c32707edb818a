using System;
using System.Drawing;

namespace MyDataGridViewControls {
    /// <summary>One row of a <see cref="MessageList"/>.</summary>
    public class MessageListItem {
        public MessageIcon Icon { get; set; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public string Context { get; set; }
        public string Details { get; set; }
        public object Key { get; set; }
        public object Data { get; set; }
        public Image CustomIcon { get; set; }
    } // MessageListItem

    public enum MessageIcon {
        None,
        Information,
        Warning,
        Error,
        Question,
        Custom
    } // MessageIcon

    /// <summary>Gives the image shown for a <see cref="MessageIcon"/>, taken from the system icons.</summary>
    public static class MessageListIconFactory {
        private static readonly System.Collections.Generic.Dictionary<MessageIcon, Image> images=new System.Collections.Generic.Dictionary<MessageIcon, Image>();

        public static Image GetIconImage(MessageIcon icon) {
            lock (images) {
                Image image;
                if (!images.TryGetValue(icon, out image)) {
                    Icon systemIcon=icon==MessageIcon.Information ? SystemIcons.Information
                        : icon==MessageIcon.Warning ? SystemIcons.Warning
                        : icon==MessageIcon.Error ? SystemIcons.Error
                        : icon==MessageIcon.Question ? SystemIcons.Question : null;
                    image=systemIcon==null ? null : systemIcon.ToBitmap();
                    images[icon]=image;
                } // if not made yet
                return image;
            } // lock
        } // GetIconImage
    } // MessageListIconFactory

    public class CustomizedDataGridView : System.Windows.Forms.DataGridView {
    } // CustomizedDataGridView
} // namespace
