/*
 * Shows one panel per receiver, laid out in a grid: a header with channel and frequency, the
 * channel spectrum, the I/Q constellation and the decoded text fields. The measurement thread
 * pushes copies of its arrays through SetDataSpectrum and SetDataConstellation and then calls
 * RefreshTetraGraph. That call only invalidates the panels, so the actual drawing happens later in
 * PaintRx on the UI thread. Scale and scan changes made by the user are forwarded to reffMain.
 * LoadObjSettings raises the loading flag so that pushing saved values into the controls does not
 * echo them back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// TETRA screen: for each receiver (up to GlobalVar.MAXRX) its channel spectrum, constellation
    /// and decoded texts (TetraInfoStr, TetraInfoStr2, TetraInfoStr3, TetraNeig).
    /// </summary>
    public partial class ctlTetra : UserControl
    {
        public fMain reffMain { get; set; }

        #region Variables
        /// <summary>
        /// One receiver's data: the thread replaces the arrays, the UI thread draws them.
        /// </summary>
        private class RxData
        {
            public float[] spec;
            public double freq, af;
            public int ch;
            public float[] iq;
            public PictureBox pic;
        }
        /// <summary>
        /// Starts empty so the first InitAllPlotterTetra call always sees a size mismatch and
        /// builds the panels.
        /// </summary>
        private RxData[] rx = new RxData[0];
        /// <summary>
        /// While true, the change handlers return at once, so values written by LoadObjSettings are
        /// not sent back to reffMain.
        /// </summary>
        private bool loading = false;
        internal const string InfoLabels = "DL Freq\nUL Freq\nMain CH\nMCC\nMNC\nFN\nMN\nFreq Err\nNeighbours";
        internal const string StatLabels = "VER\nMin\nMax\nAvg\nCount\nTime";
        #endregion

        public ctlTetra()
        {
            InitializeComponent();
            // Items are added in the same order as dBPerDiv_list, so SelectedIndex is also an
            // index into that list, which DrawTetraSpectrum relies on through PointPerDivIdxTetra.
            foreach (double d in GlobalVar.dBPerDiv_list) comboDbDivT.Items.Add(d.ToString() + " dB");
        }

        #region Init
        /// <summary>
        /// One panel per receiver; rebuilt when GlobalVar.MAXRX changes, then redrawn with the current scale.
        /// </summary>
        public void InitAllPlotterTetra()
        {
            // also called by the measurement thread
            if (InvokeRequired)
            {
                // Re-posts the call to the UI thread. If posting fails, for example before the
                // handle exists or after disposal, the request is dropped.
                try { BeginInvoke((MethodInvoker)InitAllPlotterTetra); }
                catch (Exception) { }
                return;
            }
            // At least one panel is built even when MAXRX is zero or negative.
            int n = Math.Max(1, GlobalVar.MAXRX);
            if (rx.Length != n)
            {
                tableRx.SuspendLayout();
                tableRx.Controls.Clear();
                // Uses 2 columns up to 4 receivers and 3 columns beyond that, with rows rounded
                // up. For example, n=5 gives cols=3 and rows=2, and receiver 4 goes to column 1,
                // row 1.
                int cols = n <= 4 ? 2 : 3, rows = (n + cols - 1) / cols;
                tableRx.ColumnStyles.Clear();
                tableRx.RowStyles.Clear();
                tableRx.ColumnCount = cols;
                tableRx.RowCount = rows;
                for (int c = 0; c < cols; c++) tableRx.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / cols));
                for (int r = 0; r < rows; r++) tableRx.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / rows));
                rx = new RxData[n];
                for (int i = 0; i < n; i++)
                {
                    // Copies the loop variable so that each Paint handler keeps its own receiver
                    // index instead of the final value of i.
                    int k = i;
                    rx[i] = new RxData { pic = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.Black, Margin = new Padding(2) } };
                    rx[i].pic.Paint += (s, e) => PaintRx(e.Graphics, k);
                    tableRx.Controls.Add(rx[i].pic, i % cols, i / cols);
                }
                tableRx.ResumeLayout();
            }
            // Runs whether or not the panels were rebuilt, so a call with an unchanged count just
            // repaints with the current scale.
            foreach (RxData d in rx) d.pic.Invalidate();
        }

        public void LoadObjSettings()
        {
            loading = true;
            enTetraScan.Checked = GlobalVar.EnableManualTetraDecoder;
            // The reference level is clamped to the GlobalVar range before being assigned, because
            // NumericUpDown.Value throws when given a value outside its Minimum..Maximum.
            numRefLevT.Value = (decimal)Math.Max(GlobalVar.RefLevelDbMin, Math.Min(GlobalVar.RefLevelDbMax, GlobalVar.RefLevelTetra.UiVal));
            comboDbDivT.SelectedIndex = Math.Max(0, Math.Min(comboDbDivT.Items.Count - 1, GlobalVar.PointPerDivIdxTetra.UiVal));
            loading = false;
            // Called after loading is cleared, so the repaint uses the restored scale.
            InitAllPlotterTetra();
        }

        public void InitTraduzioni()
        {
            enTetraScan.Text = reffMain.Traduci("TETRA scan", "enTetraScan");
            lblRefLevT.Text = reffMain.Traduci("Ref. Level", "lblRefLev");
            lblDbDivT.Text = reffMain.Traduci("dB/div", "lblDbDiv");
        }
        #endregion

        #region Data from the measurement thread
        public void SetDataSpectrum(int i, int ch, double freqMHz, float[] points, int n, double af)
        {
            if (i < 0 || i >= rx.Length || points == null) return;
            // Takes a copy of at most n points. This way, later writes by the caller into its
            // buffer cannot change what a panel draws, and an n larger than the array is cut down.
            float[] copy = new float[Math.Min(n, points.Length)];
            Array.Copy(points, copy, copy.Length);
            rx[i].ch = ch; rx[i].freq = freqMHz; rx[i].af = af;
            rx[i].spec = copy;
        }

        public void SetDataConstellation(int i, float[] points, int n)
        {
            if (i < 0 || i >= rx.Length || points == null) return;
            // The points are interleaved I,Q pairs, so n samples take 2*n floats.
            float[] copy = new float[Math.Min(2 * n, points.Length)];
            Array.Copy(points, copy, copy.Length);
            rx[i].iq = copy;
        }

        public void RefreshTetraGraph()
        {
            // Hidden panels are not repainted; the next call made while visible shows the latest
            // arrays.
            if (!Visible) return;
            foreach (RxData d in rx) d.pic.Invalidate();
        }
        #endregion

        #region Drawing
        private void PaintRx(Graphics g, int i)
        {
            RxData d = rx[i];
            Rectangle r = d.pic.ClientRectangle;
            // Treats a receiver missing from isActive as off. An inactive receiver still shows its
            // grid and text, but no trace or points.
            bool active = i < GlobalVar.tetraFormInfoHw.isActive.Length && GlobalVar.tetraFormInfoHw.isActive[i] != 0;
            // Spectrum and constellation share the top 55% of the panel, split into two equal
            // halves. The text fields take the rest, and the top 18 px hold the header line.
            int w = r.Width / 2, h = r.Height * 55 / 100;
            using (Brush b = new SolidBrush(Color.White))
                g.DrawString("RX" + (i + 1).ToString() + (active ? "  CH " + d.ch.ToString() + "  " + d.freq.ToString("0.0000") + " MHz" : "  OFF"), Font, b, 2, 2);
            DrawTetraSpectrum(g, new Rectangle(r.X + 2, r.Y + 18, w - 4, h - 20), active ? d.spec : null, d.af);
            DrawConstellation(g, new Rectangle(r.X + w, r.Y + 18, r.Width - w - 2, h - 20), active ? d.iq : null, false, 0);
            DrawInfo(g, new Rectangle(r.X + 2, r.Y + h, r.Width - 4, r.Height - h), i < GlobalVar.TetraInfoStr.Length ? i : -1);
        }

        /// <summary>
        /// TETRA channel spectrum with the RefLevelTetra / PointPerDivIdxTetra scale, 8 divisions.
        /// </summary>
        internal static void DrawTetraSpectrum(Graphics g, Rectangle r, float[] data, double af)
        {
            if (r.Width < 10 || r.Height < 10) return;
            // The index is clamped to the list bounds. The 8 divisions span dbdiv*8 dB below the
            // reference level at the top edge.
            int idx = Math.Max(0, Math.Min(GlobalVar.dBPerDiv_list.Length - 1, GlobalVar.PointPerDivIdxTetra.UiVal));
            double dbdiv = GlobalVar.dBPerDiv_list[idx], top = GlobalVar.RefLevelTetra.UiVal;
            using (Pen grid = new Pen(Color.DimGray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
            using (Brush note = new SolidBrush(Color.Gray))
            {
                g.DrawRectangle(Pens.Gray, r);
                for (int k = 1; k < 8; k++) g.DrawLine(grid, r.Left, r.Top + r.Height * k / 8, r.Right, r.Top + r.Height * k / 8);
                g.DrawString(top.ToString("0"), SystemFonts.DefaultFont, note, r.Left + 1, r.Top + 1);
            }
            if (data == null || data.Length < 2) return;
            PointF[] pts = new PointF[data.Length];
            for (int k = 0; k < data.Length; k++)
            {
                // y is the fraction of the height below the top. For example, top=-20, dbdiv=10,
                // data=-60, af=0 gives y=(−20+60)/80=0.5, so the point sits halfway down; values
                // above top clamp to the top edge.
                double y = (top - (data[k] + af)) / (dbdiv * 8);
                // Samples are spread evenly from left to right edge, which is why at least 2
                // points are needed.
                pts[k] = new PointF(r.Left + (float)k * r.Width / (data.Length - 1), r.Top + (float)(Math.Max(0, Math.Min(1, y)) * r.Height));
            }
            g.DrawLines(Pens.Yellow, pts);
        }

        /// <summary>
        /// I/Q constellation normalised to its RMS; with viewError the 8 ideal points and, in red,
        /// the points farther than errPct percent of the radius from the nearest one.
        /// </summary>
        internal static void DrawConstellation(Graphics g, Rectangle r, float[] iq, bool viewError, double errPct)
        {
            int side = Math.Min(r.Width, r.Height);
            if (side < 10) return;
            PointF c = new PointF(r.Left + r.Width / 2f, r.Top + r.Height / 2f);
            // The circle of radius 0.4*side marks RMS amplitude 1, since the points are divided by
            // their RMS below.
            float rad = side * 0.4f;
            g.DrawEllipse(Pens.DimGray, c.X - rad, c.Y - rad, 2 * rad, 2 * rad);
            g.DrawLine(Pens.DimGray, c.X - side / 2f, c.Y, c.X + side / 2f, c.Y);
            g.DrawLine(Pens.DimGray, c.X, c.Y - side / 2f, c.X, c.Y + side / 2f);
            double err = errPct / 100.0;
            if (viewError)
                for (int k = 0; k < 8; k++)
                {
                    double a = k * Math.PI / 4;
                    // Ideal points lie every 45° on the unit circle. Each tolerance circle has
                    // radius errPct percent of rad, for example 20 gives 0.2*rad.
                    float x = c.X + (float)(Math.Cos(a) * rad), y = c.Y - (float)(Math.Sin(a) * rad), e = (float)(err * rad);
                    g.DrawEllipse(Pens.SteelBlue, x - e, y - e, 2 * e, 2 * e);
                }
            if (iq == null || iq.Length < 2) return;
            double sum = 0;
            int n = iq.Length / 2;
            for (int k = 0; k < n; k++) sum += iq[2 * k] * iq[2 * k] + iq[2 * k + 1] * iq[2 * k + 1];
            // For an all-zero input the RMS is 0 and nothing is plotted, which avoids dividing by
            // zero.
            double rms = Math.Sqrt(sum / n);
            if (rms <= 0) return;
            for (int k = 0; k < n; k++)
            {
                double I = iq[2 * k] / rms, Q = iq[2 * k + 1] / rms;
                Brush b = Brushes.Lime;
                if (viewError)
                {
                    // Snaps the phase to the nearest multiple of 45°. A normalised point farther
                    // than err from that ideal unit point is drawn red.
                    double a = Math.Round(Math.Atan2(Q, I) / (Math.PI / 4)) * (Math.PI / 4);
                    if (Math.Sqrt(Math.Pow(I - Math.Cos(a), 2) + Math.Pow(Q - Math.Sin(a), 2)) > err) b = Brushes.Red;
                }
                // Q is subtracted because screen Y grows downward.
                g.FillRectangle(b, c.X + (float)(I * rad) - 1, c.Y - (float)(Q * rad) - 1, 2, 2);
            }
        }

        private void DrawInfo(Graphics g, Rectangle r, int i)
        {
            if (i < 0) return;
            using (Font f = new Font(FontFamily.GenericMonospace, 8f))
            {
                // The width is split into quarters. Values start 0.6 of a quarter right of their
                // labels, and the second label block begins at the half.
                float col = r.Width / 4f;
                g.DrawString(InfoLabels, f, Brushes.Gray, r.Left, r.Top);
                g.DrawString(GlobalVar.TetraInfoStr[i] ?? "", f, Brushes.White, r.Left + col * 0.6f, r.Top);
                g.DrawString("Level\nLA", f, Brushes.Gray, r.Left + col * 2, r.Top);
                g.DrawString(GlobalVar.TetraInfoStr2[i] ?? "", f, Brushes.White, r.Left + col * 2.6f, r.Top);
                // Starts three text lines down, below the two-line Level/LA block.
                g.DrawString(StatLabels, f, Brushes.Gray, r.Left + col * 2, r.Top + f.Height * 3);
                g.DrawString(i < GlobalVar.TetraInfoStr3.Length ? GlobalVar.TetraInfoStr3[i] ?? "" : "", f, Brushes.White, r.Left + col * 2.6f, r.Top + f.Height * 3);
            }
        }
        #endregion

        /// <summary>
        /// TETRA spectrum scale, here and on Analyze.
        /// </summary>
        private void PlotTetra_Changed(object sender, EventArgs e)
        {
            // Ignored while loading or before any dB/div entry is chosen.
            if (loading || comboDbDivT.SelectedIndex < 0) return;
            reffMain.SetPlotTetra((double)numRefLevT.Value, 0, comboDbDivT.SelectedIndex);
        }

        /// <summary>
        /// TETRA scan of the receiver bank around the centre channel; unchecked, it stops them.
        /// </summary>
        private void enTetraScan_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            if (enTetraScan.Checked)
            {
                GlobalVar.EnableManualTetraDecoder = true;
                reffMain.RecalcManualTetra();
            }
            else
                reffMain.StopManualTetra();
            // Rebuilds the panels only if the receiver count has changed; otherwise it just
            // repaints.
            InitAllPlotterTetra();
        }
    }
}
