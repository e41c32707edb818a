/*
 * Draws a weekly recording schedule into a rectangle. The output is a grid with Start and End
 * columns, seven day columns whose active cells are hatched, and a centred message instead when
 * recording is nonstop or the table has no items. Draw paints the background, then the content.
 * The content step gets a cached row layout from GetMesh, writes the header and time text, fills
 * the active day cells and draws the grid lines last. Changes to the style's fonts discard the
 * cached layout, and changes to its hatch settings rebuild the hatch brush.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AudioLogger.Recorder.Setting;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace AudioLogger.Recorder
{
    public class TimeTableDrawer
    {
        /// <summary>
        /// Day captions in column order, starting with Saturday. TimeTableItem.Days[i] is drawn
        /// under dayHeaders[i].
        /// </summary>
        private string[] dayHeaders = new string[]
        {
            "Sa",
            "Su",
            "Mo",
            "Tu",
            "We",
            "Th",
            "Fr",
        };

        public TimeTableDrawer()
        {
            // The field initializer has already created hatchBrush, so the new style takes its
            // hatch settings from that default brush.
            Style = TimeTableStyle.Create();
            Style.HatchStyle = hatchBrush.HatchStyle;
            Style.HatchColor = hatchBrush.ForegroundColor;
            Style.PropertyChanged += new PropertyChangedEventHandler(Style_PropertyChanged);
        }

        void Style_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "HatchStyle":
                case "HatchColor":
                    // A new brush is built only when a value really differs from the current
                    // brush; then the handler returns without touching the mesh.
                    if (Style.HatchStyle != hatchBrush.HatchStyle || Style.HatchColor != hatchBrush.ForegroundColor)
                        hatchBrush = new HatchBrush(Style.HatchStyle, Style.HatchColor, Color.Transparent);
                    return;
                case "HeaderFont":
                case "CellFont":
                    break;
                default:
                    return;
            }
            // Row heights are measured from the fonts, so a font change forces GetMesh to rebuild
            // the layout.
            cachedMesh = null;
        }

        public TimeTableStyle Style { get; private set; }

        public SizeF GatTableSize(TimeTable t, Graphics g, System.Drawing.Size clientSize)
        {
            // A nonstop or empty table draws only a message and has no grid, so it reports an
            // empty size.
            if (t.IsLogicallyTwentyFourHour() || t.Items.Count == 0)
                return SizeF.Empty;
            return CalculateTableSize(GetMesh(t.Items.Count, g, clientSize));
        }

        /// <summary>
        /// The two time columns take 0.2 each, and the seven day columns share the remaining 0.6
        /// evenly, so the proportions add up to the full width. For example, a width of 700 gives
        /// Start 140, End 140 and each day 60.
        /// </summary>
        const float weekdayColumnShare = (float)1 / 7 * 0.6f;

        float[] columnProportions = new float[] 
        {
            0.2f,
            0.2f,
            weekdayColumnShare,
            weekdayColumnShare,
            weekdayColumnShare,
            weekdayColumnShare,
            weekdayColumnShare,
            weekdayColumnShare,
            weekdayColumnShare
        };

        public void Draw(TimeTable t, Graphics g, Rectangle bound)
        {
            // All layout is computed from (0,0), so the origin moves to the bound's corner and is
            // restored afterwards.
            g.TranslateTransform(bound.X, bound.Y);
            DrawBackground(g, bound.Size);
            DrawContent(t, g, bound.Size);
            g.TranslateTransform(-bound.X, -bound.Y);
        }

        private void DrawContent(TimeTable t, Graphics g, Size size)
        {
            if (t == null)
                return;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            using (Brush br = new SolidBrush(Style.ForeColor))
            {
                if (t.IsLogicallyTwentyFourHour())
                {
                    g.DrawString("Nonstop Record (24 / 7)", Style.NormalFont, br, new RectangleF(PointF.Empty, size), sf);
                    return;
                }

                if (t.Items == null || t.Items.Count == 0)
                {
                    g.DrawString("No time range.", Style.NormalFont, br, new RectangleF(PointF.Empty, size), sf);
                    return;
                }

                // Row 0 of the mesh is the header, and item j is laid out in row j + 1.
                var mesh = GetMesh(t.Items.Count, g, size);

                RowMesh headerRow = mesh[0];

                g.DrawString("Start", Style.HeaderFont, br, headerRow.Start, sf);
                g.DrawString("End", Style.HeaderFont, br, headerRow.End, sf);
                for (int i = 0; i < dayHeaders.Length; i++)
                {
                    g.DrawString(dayHeaders[i], Style.HeaderFont, br, headerRow.WeekRectangles[i], sf);
                }

                List<RectangleF> rects = new List<RectangleF>();

                for (int j = 0; j < t.Items.Count; j++)
                {
                    RowMesh currentRow = mesh[j + 1];

                    TimeTableItem item = t.Items[j];

                    g.DrawString(ExtendedMethods.ToString(item.Start, "HH:mm"), Style.CellFont, br, currentRow.Start, sf);
                    g.DrawString(ExtendedMethods.ToString(item.End, "HH:mm"), Style.CellFont, br, currentRow.End, sf);

                    for (int i = 0; i < 7; i++)
                    {
                        if (item.Days[i])
                            rects.Add(currentRow.WeekRectangles[i]);
                    }
                }

                // Active cells are filled in one call before the grid lines, so the lines stay on
                // top of the hatching.
                if (rects.Count > 0)
                    g.FillRectangles(hatchBrush, rects.ToArray());

                DrawEmptyTable(mesh, g, size);
            }
        }

        private HatchBrush hatchBrush = new HatchBrush(HatchStyle.Percent30,
                            Color.Green, Color.Transparent);

        private void DrawEmptyTable(RowMesh[] mesh, Graphics g, System.Drawing.Size size)
        {
            Pen gridPen = Pens.Black;
            PointF lineStart = mesh[0].End.Location;

            // This line at the left edge of the End column runs down to the full client height.
            // The day-column lines stop at the table height.
            g.DrawLine(gridPen, lineStart, new PointF(lineStart.X, size.Height));

            SizeF tableSize = CalculateTableSize(mesh);
            

            for (int j = 0; j < mesh[0].WeekRectangles.Length; j++)
            {
                lineStart = mesh[0].WeekRectangles[j].Location;
                g.DrawLine(gridPen, lineStart, new PointF(lineStart.X, tableSize.Height));
            }

            // Each line at the top of an item row separates it from the row above; row 0 gets no
            // top line.
            for (int i = 1; i < mesh.Length; i++)
            {
                lineStart = mesh[i].Start.Location;
                
                g.DrawLine(gridPen, lineStart, new PointF(tableSize.Width, lineStart.Y));
            }

        }

        private static SizeF CalculateTableSize(RowMesh[] mesh)
        {
            // The width spans from the left of Start to the right of the last day column. The
            // height spans the header plus all item rows; a 16-pixel header with three 15-pixel
            // rows gives 61.
            return new SizeF(
                     -mesh[0].Start.Left + mesh[0].WeekRectangles.Last().Right,
                     mesh.Last().End.Bottom - mesh.First().End.Top
                     );
        }

        private class RowMesh
        {
            public RectangleF Start;
            public RectangleF End;
            public RectangleF[] WeekRectangles = new RectangleF[7];
        }

        private RowMesh[] cachedMesh;
        private Size cachedMeshClientSize;

        private RowMesh[] GetMesh(int rowCount, Graphics g, Size size)
        {
            // The cache is keyed on row count and size only, not on the Graphics. Font changes
            // clear it through Style_PropertyChanged.
            if (cachedMesh == null || cachedMesh.Length != rowCount + 1 ||
                cachedMeshClientSize != size)
                cachedMesh = CalculateMesh(rowCount, g, size);
            cachedMeshClientSize = size;
            return cachedMesh;
        }

        private RowMesh[] CalculateMesh(int rowCount, Graphics g, Size size)
        {
            List<RowMesh> rows = new List<RowMesh>();

            float topOfCurrentRow = 0f;
            float leftOfCurrentRow = 0f;
            
            RowMesh row;

            float rowHeight = GetRowHeight(g);
            float headerHeight = GetHeaderRowHeight(g);

            float[] widths = columnProportions.Select((c) => c * size.Width).ToArray();

            // One extra row is laid out for the header; the header uses the header font's height,
            // and every other row uses the cell font's height.
            for (int i = 0; i < rowCount + 1; i++)
            {
                float h = i == 0 ? headerHeight : rowHeight;

                row = new RowMesh();

                leftOfCurrentRow = 0;

                row.Start= new RectangleF(leftOfCurrentRow, topOfCurrentRow, widths[0], h);

                leftOfCurrentRow += widths[0];

                row.End = new RectangleF(leftOfCurrentRow, topOfCurrentRow, widths[1], h);

                leftOfCurrentRow += widths[1];

                for (int j = 2; j < 9; j++)
                {
                    row.WeekRectangles[j - 2] = new RectangleF(leftOfCurrentRow, topOfCurrentRow, widths[j], h);
                    leftOfCurrentRow += widths[j];
                }

                topOfCurrentRow += h;

                rows.Add(row);
            }

            return rows.ToArray();
        }

        private void DrawBackground(Graphics g, System.Drawing.Size size)
        {
            using (Brush br = new SolidBrush(Style.BackColor))
            {
                g.FillRectangle(br, 0, 0, size.Width, size.Height);
            }
        }

        private float GetRowHeight(Graphics g)
        {
            // The height of one line of the font, rounded up to whole pixels.
            return (float)Math.Ceiling(g.MeasureString("A", Style.CellFont).Height);
        }

        private int GetHeaderRowHeight(Graphics g)
        {
            return (int)Math.Ceiling(g.MeasureString("A", Style.HeaderFont).Height);
        }
    }
}
