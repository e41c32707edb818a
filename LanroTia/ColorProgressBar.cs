using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace LanroTia
{
    /// <summary>
    /// A MultipartProgressBar cut by a mark-in and a mark-out into up to three sections: the part
    /// between the marks shows ElapsedColor once played and RemainingColor before, the parts
    /// outside them OutOfMarkPlayedColor and OutOfMarkNotPlayedColor.
    /// </summary>
    public class ColorProgressBar : MultipartProgressBar
    {
        private Color elapsedColor = Color.Goldenrod;
        private Color remainingColor = Color.Gainsboro;
        private Color outOfMarkPlayedColor = Color.DimGray;
        private Color outOfMarkNotPlayedColor = Color.DarkGray;
        private uint markIn;
        private uint markOut = uint.MaxValue;

        public ColorProgressBar()
        {
            UpdateSections();
        }

        [DefaultValue(typeof(Color), "Goldenrod")]
        public Color ElapsedColor
        {
            get { return elapsedColor; }
            set { elapsedColor = value; UpdateSections(); }
        }

        [DefaultValue(typeof(Color), "Gainsboro")]
        public Color RemainingColor
        {
            get { return remainingColor; }
            set { remainingColor = value; UpdateSections(); }
        }

        [DefaultValue(typeof(Color), "DimGray")]
        public Color OutOfMarkPlayedColor
        {
            get { return outOfMarkPlayedColor; }
            set { outOfMarkPlayedColor = value; UpdateSections(); }
        }

        [DefaultValue(typeof(Color), "DarkGray")]
        public Color OutOfMarkNotPlayedColor
        {
            get { return outOfMarkNotPlayedColor; }
            set { outOfMarkNotPlayedColor = value; UpdateSections(); }
        }

        /// <summary>
        /// Moves a mark to a position in the bar's range; a position past MaxValue puts it at the
        /// end.
        /// </summary>
        public void SetMarkPos(uint position, MarkType type)
        {
            if (type == MarkType.In)
                markIn = position;
            else
                markOut = position;
            UpdateSections();
        }

        /// <summary>
        /// Puts the mark-in at the start and the mark-out at the end, leaving one section.
        /// </summary>
        public void ResetMarks()
        {
            markIn = 0;
            markOut = uint.MaxValue;
            UpdateSections();
        }

        private void UpdateSections()
        {
            uint min = MinValue, max = MaxValue;
            if (max <= min)
                return;

            uint inPos = Math.Min(Math.Max(markIn, min), max);
            uint outPos = Math.Min(Math.Max(markOut, inPos), max);

            // Empty sections are left out: SetSections takes only From < To.
            var sections = new List<ProgressSection>();
            if (min < inPos)
                sections.Add(new ProgressSection { From = min, To = inPos, Color = outOfMarkNotPlayedColor, ProgressColor = outOfMarkPlayedColor });
            if (inPos < outPos)
                sections.Add(new ProgressSection { From = inPos, To = outPos, Color = remainingColor, ProgressColor = elapsedColor });
            if (outPos < max)
                sections.Add(new ProgressSection { From = outPos, To = max, Color = outOfMarkNotPlayedColor, ProgressColor = outOfMarkPlayedColor });
            SetSections(sections.ToArray());
        }
    }
}
