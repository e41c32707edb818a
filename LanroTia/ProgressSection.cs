using System;
using System.Drawing;

namespace LanroTia
{
    /// <summary>
    /// Holds the range section and its default and set color
    /// </summary>
    public class ProgressSection
    {
        private Color progressColor;
        private Color color;

        /// <summary>
        /// The default color for the non-progress part of the section.
        /// </summary>
        public Color Color 
        { 
            get { return color; }
            set
            {
                // Only a real change raises RequestInvalidate, so setting the same colour causes
                // no repaint.
                if (color.Equals(value))
                    return;

                color = value;

                OnRequestInvalidate();
            }
        }

        /// <summary>
        /// The start of the current section
        /// </summary>
        public uint From { get; set; }

        /// <summary>
        /// The end of the current section
        /// </summary>
        public uint To { get; set; }

        /// <summary>
        /// Whenever progressbar value
        /// is over this value, the progress color is used instead of color.
        /// </summary>
        public Color ProgressColor 
        { 
            get { return progressColor; }
            set
            {
                if (progressColor.Equals(value))
                    return;
                progressColor = value;

                OnRequestInvalidate();
            }
        }

        /// <summary>
        /// Raised only by Color and ProgressColor. From and To raise nothing, so the bar recomputes
        /// bounds only in SetSections and its MinValue and MaxValue setters.
        /// </summary>
        public event EventHandler RequestInvalidate;

        protected virtual void OnRequestInvalidate()
        {
            if (RequestInvalidate != null)
                RequestInvalidate(this, EventArgs.Empty);
        }
    }
}
