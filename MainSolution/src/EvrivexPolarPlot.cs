/*
 * Draws a polar chart on a double-buffered control, with nothing kept between paints. OnPaint
 * clears the control and draws the dotted rings, spokes and labels. It then draws one closed
 * polygon per row of VectorDBmulti. Each sample is shifted by its row's maximum when RelativeGraph
 * is set, turned into a radius by RadiusFromLevel and placed on screen by PolarPoint. The shown
 * property setters do not repaint the control, so new data appears at the next paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MainSolution {

    /// <summary>
    /// Polar diagram: one line per row of VectorDBmulti; its columns are angles spread over 360°, 0° at the
    /// top, clockwise. Start_dB is at the centre and Stop_dB on the outer circle. In a relative graph
    /// each line is shown against its own maximum (0 dB).
    /// </summary>
    public class EvrivexPolarPlot : UserControl
    {
        #region Variables
        /// <summary>
        /// The labels sit at radius + LabelSpace/2, and Radius subtracts LabelSpace, so the labels
        /// stay inside the control.
        /// </summary>
        private const int LabelSpace = 25;      // room for angle labels
        private const int NRings = 4;
        /// <summary>
        /// A 30° step gives 12 spokes, at 0, 30 and so on up to 330.
        /// </summary>
        private const int StepDegGrid = 30;

        /// <summary>
        /// Row k takes colorlist[k % 12], so row 12 uses red again.
        /// </summary>
        public Color[] colorlist = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Magenta, Color.DarkCyan,
                                     Color.Brown, Color.Purple, Color.Olive, Color.DeepPink, Color.SteelBlue, Color.Goldenrod };
        public double[,] VectorDBmulti { get; set; }
        public bool RelativeGraph { get; set; } = true;
        public double Start_dB { get; set; } = -40;
        public double Stop_dB { get; set; } = 0;
        public int BorderTop { get; set; } = 10;
        public Color GridColor { get; set; } = Color.Gray;
        public Color NoteColor { get; set; } = Color.Black;
        public Color colorLabel { get; set; } = Color.Black;
        #endregion

        public EvrivexPolarPlot()
        {
            // ResizeRedraw repaints the whole control on resize, which matters because Radius and
            // Center are worked out from the size at every paint.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        #region Scale
        private float Radius
        {
            // Half of the smaller side below BorderTop, minus LabelSpace, and never less than 1: a
            // 400x330 control with BorderTop 10 gives min(400, 320)/2 - 25 = 135.
            get { return Math.Max(1, Math.Min(Width, Height - BorderTop) / 2f - LabelSpace); }
        }

        private PointF Center
        {
            // The middle of the area below BorderTop: a 400x330 control gives (200, 170).
            get { return new PointF(Width / 2f, BorderTop + (Height - BorderTop) / 2f); }
        }

        /// <summary>
        /// Level -> radius; levels outside Start_dB..Stop_dB are kept at the centre or on the outer circle.
        /// </summary>
        internal float RadiusFromLevel(double level, float radius)
        {
            // A missing (NaN) sample is drawn at the centre.
            if (double.IsNaN(level)) level = Start_dB;
            // With Start -40, Stop 0 and radius 135, a level of -10 gives 30/40*135 = 101.25, and
            // -50 gives a negative value that is clamped to 0.
            double r = (level - Start_dB) / (Stop_dB - Start_dB) * radius;
            return (float)Math.Max(0, Math.Min(radius, r));
        }

        internal static PointF PolarPoint(PointF center, float r, double deg)
        {
            // Sine goes to x and minus cosine to y, because screen y grows downwards: 0° points
            // up, 90° points right and 180° points down.
            double rad = deg * Math.PI / 180.0;
            return new PointF(center.X + (float)(r * Math.Sin(rad)), center.Y - (float)(r * Math.Cos(rad)));
        }
        #endregion

        #region Drawing
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                g.Clear(BackColor);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                PointF c = Center;
                float radius = Radius;
                DrawGrid(g, c, radius);

                double[,] data = VectorDBmulti;
                // With no rows or no columns, only the grid is shown.
                if (data == null || data.GetLength(1) == 0) return;
                int nang = data.GetLength(1);
                for (int row = 0; row < data.GetLength(0); row++)
                {
                    double offset = 0;
                    if (RelativeGraph)
                    {
                        // Starting at MinValue lets any sample beat it, so the row's peak becomes
                        // 0 dB after the shift. A row [-3, -9] is drawn as [0, -6], with the peak
                        // on the outer circle when Stop_dB is 0.
                        offset = double.MinValue;
                        for (int j = 0; j < nang; j++) if (data[row, j] > offset) offset = data[row, j];
                    }
                    PointF[] pts = new PointF[nang];
                    for (int j = 0; j < nang; j++)
                        pts[j] = PolarPoint(c, RadiusFromLevel(data[row, j] - offset, radius), 360.0 * j / nang);
                    using (Pen pen = new Pen(colorlist[row % colorlist.Length], 2))
                    {
                        // One point cannot make a polygon, so a single-column row draws nothing.
                        if (nang > 1) g.DrawPolygon(pen, pts);
                    }
                }
            }
            catch (Exception)
            {
                // a drawing error leaves this frame as it is; the next paint draws again
            }
        }

        private void DrawGrid(Graphics g, PointF c, float radius)
        {
            using (Pen gridPen = new Pen(GridColor) { DashStyle = DashStyle.Dot })
            using (Brush noteBrush = new SolidBrush(NoteColor))
            using (Brush labelBrush = new SolidBrush(colorLabel))
            {
                StringFormat centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                for (int i = 1; i <= NRings; i++)
                {
                    // The rings are spaced at quarter radius. With Start -40 and Stop 0 they are
                    // labelled -30, -20, -10 and 0 dB from the inside out.
                    float r = radius * i / NRings;
                    g.DrawEllipse(gridPen, c.X - r, c.Y - r, 2 * r, 2 * r);
                    double level = Start_dB + (Stop_dB - Start_dB) * i / NRings;
                    g.DrawString(level.ToString("0.#") + " dB", Font, noteBrush, c.X + 2, c.Y - r);
                }
                for (int deg = 0; deg < 360; deg += StepDegGrid)
                {
                    g.DrawLine(gridPen, c, PolarPoint(c, radius, deg));
                    g.DrawString(deg.ToString() + "°", Font, labelBrush, PolarPoint(c, radius + LabelSpace / 2f, deg), centre);
                }
            }
        }
        #endregion
    }
}
