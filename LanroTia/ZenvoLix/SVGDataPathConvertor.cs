using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Svg;

namespace ZenvoLix
{
    /// <summary>
    /// Turns SVG path data (the "d" attribute) into a GraphicsPath in the same units.
    /// </summary>
    public static class SVGDataPathConvertor
    {
        public static GraphicsPath CreatePath(string svgData)
        {
            var segments = SvgPathBuilder.Parse(svgData.AsSpan());
            var path = new GraphicsPath();
            // Each segment draws from where the previous one ended.
            PointF current = PointF.Empty;
            foreach (var segment in segments)
                current = segment.AddToPath(path, current, segments);
            return path;
        }
    }
}
