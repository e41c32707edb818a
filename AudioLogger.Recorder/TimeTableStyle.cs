/*
 * Holds the colours, hatch pattern and fonts that TimeTableDrawer uses when painting a schedule.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Galrovel.Common;

namespace AudioLogger.Recorder
{
    public class TimeTableStyle:BaseEntity<TimeTableStyle>
    {
        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public Color HatchColor { get; set; }

        /// <summary>
        /// The drawer rebuilds its hatch brush when this value or HatchColor changes.
        /// </summary>
        public HatchStyle HatchStyle { get; set; }

        public System.Drawing.Font CellFont { get; set; }

        public System.Drawing.Font HeaderFont { get; set; }

        public System.Drawing.Font NormalFont { get; set; }
    }
}
