/*
 * Draws a spectrum view. A cached bitmap holds the background, dotted grid, level labels and unit
 * text. OnPaint copies that bitmap, clips to the plot area, and draws the channel-power bars, the
 * two dashed lines, the min hold, the max hold and the live trace, in that order. Markers and the
 * optional time are drawn afterwards, unclipped. AddData fills Ydata one point at a time as a
 * ring. The traces read the reference level and dB/div from GlobalVar at every paint, but the grid
 * labels change only after RedrawGrid or a resize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MainSolution {

    /// <summary>
    /// Spectrum plot: grid, trace, max/min hold, channel-power bars, markers.
    /// Point i of n sits at x = BorderLeft + i * (Width - BorderLeft - BorderRight) / n, the inverse of
    /// fMain.TrovaIdxPlot. RefLevel is at BorderTop and each of the NDivY divisions below it is dB/div
    /// (GlobalVar.RefLevel, dBPerDiv_list[dBPerDivIdx], NDivX, NDivY), down to Height - BorderBottom.
    /// </summary>
    public class FastPlotter : UserControl
    {
        #region Variables
        /// <summary>
        /// Built at the control's size; OnPaint rebuilds it whenever its size no longer matches the
        /// control.
        /// </summary>
        private Bitmap gridBitmap;          // background, grid, scale
        /// <summary>
        /// Wraps to 0 after the last point and resets when the point count changes.
        /// </summary>
        private int dataIndex = 0;          // point written by the next AddData
        private readonly Font monoFont = new Font(FontFamily.GenericMonospace, 8f);

        /// <summary>
        /// Set from outside the control; null entries are skipped when drawing.
        /// </summary>
        public Marker[] markers;
        public double[] Ydata { get; private set; }
        public double[] YdataMaxH { get; set; }
        public double[] YdataMinH { get; set; }
        /// <summary>
        /// Value k belongs to the channel between CoordXPowerVal[k] and CoordXPowerVal[k+1]; the
        /// hold arrays use the same index.
        /// </summary>
        public float[] PowerValues { get; set; }
        public float[] PowerValuesMaxHold { get; set; }
        public float[] PowerValuesMinHold { get; set; }
        // channel edges in pixels
        public double[] CoordXPowerVal { get; set; }
        /// <summary>
        /// Pixel x positions of two dashed vertical lines, drawn only when strictly inside the left
        /// and right borders.
        /// </summary>
        public int CoordTendinaA { get; set; }
        public int CoordTendinaB { get; set; }
        public bool EnableCP { get; set; }
        /// <summary>
        /// True draws every channel bar; false draws only the centre channel. In multi mode,
        /// ViewMultiCPLbl adds the value labels.
        /// </summary>
        public bool ViewMultiCP { get; set; }
        public bool ViewMultiCPLbl { get; set; }
        public bool DisplayDateTime { get; set; }
        public int BorderLeft { get; set; } = 50;
        public int BorderRight { get; set; } = 10;
        public int BorderTop { get; set; } = 20;
        public int BorderBottom { get; set; } = 10;
        public int LabelBorder { get; set; } = 3;
        public Color BkgColor { get; set; } = Color.Black;
        public Color GridColor { get; set; } = Color.DimGray;
        public Color RefLineColor { get; set; } = Color.Gray;
        public Color NoteColor { get; set; } = Color.White;
        public Color DataDrawColor { get; set; } = Color.Yellow;

        // holds follow the global setting (fMain.SetMaxMinHold)
        public bool EnMaxHold { get { return GlobalVar.EnMaxHold; } }
        public bool EnMinHold { get { return GlobalVar.EnMinHold; } }
        #endregion

        public FastPlotter()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            DoubleBuffered = true;
            // The trace starts filled with RefLevelDbMin, at the size of the current point
            // setting.
            Ydata = NewTrace(GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal]);
        }

        #region Data
        /// <summary>
        /// Writes the next trace point and wraps after PointDiv[SpectrumPoint] points (one sweep window).
        /// A new point count starts a new trace from index 0.
        /// </summary>
        public void AddData(double val)
        {
            // The point count is read on every call, so a change in GlobalVar.SpectrumPoint shows
            // up at the next sample.
            int npoint = GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal];
            double[] data = Ydata;
            // Switching, for example, from 501 to 1001 points drops the old trace, and the next
            // value lands at index 0.
            if (data.Length != npoint)
            {
                data = NewTrace(npoint);
                Ydata = data;
                dataIndex = 0;
            }
            data[dataIndex] = val;
            // With 501 points, the write at index 500 wraps the index to 0, so the next sweep
            // overwrites the trace from the left.
            dataIndex = (dataIndex + 1) % data.Length;
        }

        private static double[] NewTrace(int npoint)
        {
            double[] data = new double[npoint];
            for (int i = 0; i < npoint; i++) data[i] = GlobalVar.RefLevelDbMin;   // no reading
            return data;
        }
        #endregion

        #region Scale
        private double DbDiv { get { return GlobalVar.dBPerDiv_list[GlobalVar.dBPerDivIdx.UiVal]; } }

        internal float CoordXFromIdx(double idx, int npoint)
        {
            // A 600 px wide control with borders 50/10 leaves 540 px. With 540 points, index 270
            // falls at x = 320, and the last index stops one step short of the right border.
            return (float)(BorderLeft + idx * (Width - BorderLeft - BorderRight) / npoint);
        }

        /// <summary>
        /// Level -> y, kept inside the plot area.
        /// </summary>
        internal float CoordYFromLevel(double level)
        {
            int bottom = Height - BorderBottom;
            // With RefLevel 0, 10 dB/div, 10 divisions, Height 420 and borders 20/10, the span is
            // 390 px for 100 dB, so -25 dB maps to 20 + 25*390/100 = 117.5.
            double y = BorderTop + (GlobalVar.RefLevel.UiVal - level) * (bottom - BorderTop) / (DbDiv * GlobalVar.NDivY.UiVal);
            // Levels above the reference stick to the top border and levels below the scale stick
            // to the bottom.
            if (y < BorderTop) y = BorderTop;
            if (y > bottom) y = bottom;
            return (float)y;
        }

        private Rectangle PlotArea
        {
            // The same rectangle that CoordXFromIdx and CoordYFromLevel fill; it is also the clip
            // for the traces.
            get { return new Rectangle(BorderLeft, BorderTop, Width - BorderLeft - BorderRight, Height - BorderTop - BorderBottom); }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Redraws background, grid and level scale with the current borders, colours and scale.
        /// </summary>
        public void RedrawGrid()
        {
            BuildGrid();
            // Needed after changing any grid setting in GlobalVar, because OnPaint rebuilds the
            // bitmap only when its size is stale.
            Invalidate();
        }

        private void BuildGrid()
        {
            // At zero size the previous bitmap, or null, is kept.
            if (Width <= 0 || Height <= 0) return;
            Bitmap bmp = new Bitmap(Width, Height);
            Rectangle area = PlotArea;
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen gridPen = new Pen(GridColor) { DashStyle = DashStyle.Dot })
            using (Pen refPen = new Pen(RefLineColor))
            using (Brush noteBrush = new SolidBrush(NoteColor))
            {
                g.Clear(BkgColor);
                int ndivx = GlobalVar.NDivX.UiVal, ndivy = GlobalVar.NDivY.UiVal;
                // Only the inner vertical lines are drawn here; DrawRectangle later supplies the
                // outer edges.
                for (int i = 1; i < ndivx; i++)
                {
                    float x = area.Left + (float)area.Width * i / ndivx;
                    g.DrawLine(gridPen, x, area.Top, x, area.Bottom);
                }
                StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                // Every division gets a label, top and bottom included, but only the inner ones
                // get a line. RefLevel 0 with 10 dB/div and 10 divisions gives labels from 0 down
                // to -100.
                for (int i = 0; i <= ndivy; i++)
                {
                    double level = GlobalVar.RefLevel.UiVal - i * DbDiv;
                    float y = CoordYFromLevel(level);
                    if (i > 0 && i < ndivy) g.DrawLine(gridPen, area.Left, y, area.Right, y);
                    // Right-aligned so the number ends LabelBorder px left of the plot area.
                    g.DrawString(level.ToString("0.#"), Font, noteBrush, area.Left - LabelBorder, y, right);
                }
                // reference-level line and frame
                g.DrawRectangle(refPen, area);
                g.DrawString(GlobalVar.Units_dBm ? "dBm" : "dBuV", Font, noteBrush, LabelBorder, LabelBorder);
            }
            // The new bitmap is swapped in before the old one is disposed, so gridBitmap never
            // points to a disposed bitmap.
            Bitmap old = gridBitmap;
            gridBitmap = bmp;
            if (old != null) old.Dispose();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            BuildGrid();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Covers the first paint, or a size change that reached OnPaint without a matching
                // bitmap.
                if (gridBitmap == null || gridBitmap.Width != Width || gridBitmap.Height != Height) BuildGrid();
                if (gridBitmap == null) return;
                Graphics g = e.Graphics;
                g.DrawImageUnscaled(gridBitmap, 0, 0);
                // The clip keeps bars and traces inside the plot area. It is reset before the
                // markers, whose triangles and numbers may rise above the top border.
                g.SetClip(PlotArea);
                if (EnableCP) DrawChannelPower(g);
                DrawTendina(g);
                // Drawn in this order so the live trace lies on top of both holds.
                if (EnMinHold) DrawTrace(g, YdataMinH, Color.Green);
                if (EnMaxHold) DrawTrace(g, YdataMaxH, Color.Red);
                DrawTrace(g, Ydata, DataDrawColor);
                g.ResetClip();
                DrawMarkers(g);
                if (DisplayDateTime)
                {
                    using (Brush b = new SolidBrush(NoteColor))
                        g.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), Font, b, Width - BorderRight, LabelBorder, new StringFormat { Alignment = StringAlignment.Far });
                }
            }
            catch (Exception)
            {
                // a drawing error leaves this frame as it is; the next paint draws again
            }
        }

        private void DrawTrace(Graphics g, double[] data, Color color)
        {
            // DrawLines needs at least two points.
            if (data == null || data.Length < 2) return;
            PointF[] pts = new PointF[data.Length];
            for (int i = 0; i < data.Length; i++)
                pts[i] = new PointF(CoordXFromIdx(i, data.Length), CoordYFromLevel(data[i]));
            using (Pen pen = new Pen(color))
                g.DrawLines(pen, pts);
        }

        /// <summary>
        /// Channel-power bars: all of them (multi CP) or the centre channel only (single CP), with holds.
        /// </summary>
        private void DrawChannelPower(Graphics g)
        {
            float[] pv = PowerValues;
            double[] cx = CoordXPowerVal;
            if (pv == null || cx == null) return;
            float[] pmax = PowerValuesMaxHold, pmin = PowerValuesMinHold;
            // The channel count is the number of edges minus one, capped by the number of values:
            // 7 edges and 6 values give 6 bars.
            int n = Math.Min(pv.Length, cx.Length - 1);
            // With 8 edges (7 channels) this gives 3, so the bar lies between edges 3 and 4.
            int center = cx.Length / 2 - 1;     // channel between the centre edges
            int bottom = Height - BorderBottom;
            Color cpColor = GlobalVar.CPcolorList[GlobalVar.CPColor.UiVal];
            // Alpha 110 leaves the traces visible through the bars.
            using (Brush bar = new SolidBrush(Color.FromArgb(110, cpColor)))
            using (Pen holdPen = new Pen(cpColor, 2))
            using (Brush noteBrush = new SolidBrush(NoteColor))
            {
                StringFormat centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far };
                for (int k = 0; k < n; k++)
                {
                    if (!ViewMultiCP && k != center) continue;
                    float x0 = (float)cx[k], x1 = (float)cx[k + 1];
                    // A channel with zero or reversed width is skipped.
                    if (x1 <= x0) continue;
                    float y = CoordYFromLevel(pv[k]);
                    // Each bar runs from its level down to the bottom of the plot area.
                    g.FillRectangle(bar, x0, y, x1 - x0, bottom - y);
                    if (EnMaxHold && pmax != null && k < pmax.Length) { float yh = CoordYFromLevel(pmax[k]); g.DrawLine(holdPen, x0, yh, x1, yh); }
                    if (EnMinHold && pmin != null && k < pmin.Length) { float yh = CoordYFromLevel(pmin[k]); g.DrawLine(holdPen, x0, yh, x1, yh); }
                    // A label is drawn only when the bar top is above the bottom border: always in
                    // single mode, and in multi mode only with ViewMultiCPLbl.
                    if (y < bottom && (!ViewMultiCP || ViewMultiCPLbl))
                        g.DrawString(pv[k].ToString("0.0"), Font, noteBrush, (x0 + x1) / 2, y, centre);
                }
            }
        }

        private void DrawTendina(Graphics g)
        {
            using (Pen pen = new Pen(RefLineColor) { DashStyle = DashStyle.Dash })
            {
                foreach (int x in new int[] { CoordTendinaA, CoordTendinaB })
                    if (x > BorderLeft && x < Width - BorderRight) g.DrawLine(pen, x, BorderTop, x, Height - BorderBottom);
            }
        }

        /// <summary>
        /// Enabled markers on the trace and their readouts (DisplayString) at the top left of the plot.
        /// </summary>
        private void DrawMarkers(Graphics g)
        {
            Marker[] mks = markers;
            double[] data = Ydata;
            if (mks == null) return;
            // Counts only the readouts actually drawn, so markers with an empty DisplayString
            // leave no gap in the list.
            int line = 0;
            using (Brush noteBrush = new SolidBrush(NoteColor))
            using (Pen pen = new Pen(NoteColor))
            {
                for (int i = 0; i < mks.Length; i++)
                {
                    Marker m = mks[i];
                    if (m == null || !m.Enabled) continue;
                    // An index outside the trace hides the triangle, but the readout is still
                    // listed.
                    int idx = m.FreqOCTAIdx.UiVal;
                    if (idx >= 0 && idx < data.Length)
                    {
                        float x = CoordXFromIdx(idx, data.Length), y = CoordYFromLevel(data[idx]);
                        // The tip of the triangle touches the trace point, and its 10 px base lies
                        // 9 px above it.
                        PointF[] tri = { new PointF(x, y), new PointF(x - 5, y - 9), new PointF(x + 5, y - 9) };
                        if (m.Selected) g.FillPolygon(noteBrush, tri);
                        else g.DrawPolygon(pen, tri);
                        // The number shown is the marker's 1-based position in markers.
                        g.DrawString((i + 1).ToString(), Font, noteBrush, x - 4, y - 9 - Font.Height);
                    }
                    if (!string.IsNullOrEmpty(m.DisplayString))
                        g.DrawString(m.DisplayString, monoFont, noteBrush, BorderLeft + LabelBorder, BorderTop + LabelBorder + line++ * monoFont.Height);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (gridBitmap != null) gridBitmap.Dispose();
                // The control owns monoFont and the grid bitmap, so it releases both here.
                monoFont.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
