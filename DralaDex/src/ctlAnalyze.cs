/*
 * Shows receiver 0's channel analysis in this user control. The measurement thread hands in data
 * through SetDataSpectrum, SetDataConstellation and AddVerHistory. RefreshAnalyzeGraph then
 * invalidates the picture boxes, whose Paint handlers draw from those shared fields. The VER
 * history is guarded by historyLock, which is taken by the writer, the reset and the painter.
 * Spectrum and constellation arrays are replaced whole rather than edited in place. Methods ending
 * in Cb move the call onto the UI thread. LoadObjSettings raises the loading flag so that filling
 * the controls does not write back to GlobalVar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// One TETRA channel in depth (receiver 0): spectrum with the channel shaded, channel spectrum,
    /// constellation with its error view, VER history; the arrow keys step the channel.
    /// </summary>
    public partial class ctlAnalyze : UserControl
    {
        /// <summary>
        /// Must be set before InitTraduzioni, LoadObjSettings, InitPlot or any event handler runs,
        /// since they all dereference it.
        /// </summary>
        public fMain reffMain { get; set; }

        /// <summary>
        /// Written only by LoadObjSettings.
        /// </summary>
        public int OriginalSpan { get; private set; }
        public double OriginalFreq { get; private set; }

        #region Variables
        /// <summary>
        /// Sets the number of history slots, the bar width in the history plot and the denominator
        /// of the history label.
        /// </summary>
        private const int HistoryLen = 10;
        /// <summary>
        /// VER history: value, min, max and level of each statistics read, oldest first.
        /// </summary>
        private readonly double[][] history = new double[HistoryLen][];
        /// <summary>
        /// Number of filled history slots, from 0 to HistoryLen; read and written only under
        /// historyLock.
        /// </summary>
        private int historyCount = 0;
        private readonly object historyLock = new object();
        /// <summary>
        /// Each field is assigned only after its copy is filled, so a Paint handler reading it gets
        /// a complete array; null means no data yet.
        /// </summary>
        private float[] spec, iq;
        private double specAF, specFreq;
        private int specCh;
        /// <summary>
        /// While true, the ValueChanged and CheckedChanged handlers return without touching
        /// GlobalVar.
        /// </summary>
        private bool loading = false;
        private string historyTitle = "VER history";
        #endregion

        public ctlAnalyze()
        {
            InitializeComponent();
            // The combo index is later passed to RecordClick, so item order follows
            // RecDurationTimes; selecting index 0 needs at least one entry.
            foreach (int t in GlobalVar.RecDurationTimes) comboRecTime.Items.Add(t.ToString() + " s");
            comboRecTime.SelectedIndex = 0;
        }

        #region Init
        public void InitTraduzioni()
        {
            chkViewErr.Text = reffMain.Traduci("Constellation error %", "chkViewErr");
            // Kept separately so RefreshAnalyzeGraph can append the slot counter to the translated
            // title.
            historyTitle = lblHistory.Text = reffMain.Traduci("VER history", "lblHistory");
            ctlMain.ShowRecButton(btnRec, (_OCTA_DATAXFER_MODE)GlobalVar.dllAcquisitionMode.UiVal, reffMain);
        }

        /// <summary>
        /// Current values; span and centre are taken as the reference restored when the tab is left.
        /// </summary>
        public void LoadObjSettings()
        {
            OriginalSpan = GlobalVar.GloabalSpan.UiVal;
            OriginalFreq = GlobalVar.CenterFreqManual.UiVal;
            GlobalVar.RecalculatePointCP = true;    // the thread places the channel-power bar on this plot
            loading = true;
            chkViewErr.Checked = GlobalVar.ViewConstellationError;
            // Values are clamped to the NumericUpDown ranges because assigning outside
            // Minimum..Maximum throws; a stored 150 shows as 100, and 2 shows as 5.
            numErrPct.Value = (decimal)Math.Max(5, Math.Min(100, GlobalVar.PercentConstellationError.UiVal));
            numVerMax.Value = Math.Max(1, Math.Min(100, GlobalVar.PointMaxLevHistory.UiVal));
            loading = false;
            LoadColorCP();
        }

        public void LoadColorCP()
        {
            reffMain.GestCPplot(plotterSpectrum);
        }

        /// <summary>
        /// Redraws the spectrum scale; reset drops the channel data, no longer valid after a retune.
        /// </summary>
        public void InitPlot(bool resize, bool reset)
        {
            reffMain.GestCPplot(plotterSpectrum);
            SetLabelFreqPlot(GlobalVar.CenterFreqManual.UiVal);
            // After a retune, spec and iq belong to the old channel, so they are dropped and the
            // plots draw as empty.
            if (reset) { spec = null; iq = null; }
            plotterSpectrum.RedrawGrid();
            plotterSpectrum.Refresh();
            if (resize) InitAllPlotterAnalyze();
        }

        public void InitPlotCb(bool resize, bool reset)
        {
            if (reffMain.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run InitPlot; exceptions, for example from
                // a disposed handle, are discarded.
                try { reffMain.Invoke((MethodInvoker)delegate () { InitPlot(resize, reset); }); }
                catch (Exception) { }
            }
            else
                InitPlot(resize, reset);
        }

        /// <summary>
        /// After a channel or scale change the channel data and the history start again.
        /// </summary>
        public void InitAllPlotterAnalyze()
        {
            spec = null;
            iq = null;
            InitPlotHystory();
            // Passing HistoryLen - 1 makes the history label read "(1/10)", since 10 - 9 = 1.
            RefreshAnalyzeGraph(HistoryLen - 1);
        }

        public void InitPlotHystory()
        {
            // Only the count is reset; the old arrays stay in the slots but are no longer drawn,
            // because the paint loop stops at historyCount.
            lock (historyLock) historyCount = 0;
            picHistory.Invalidate();
        }

        public void InitPlotHystoryCb()
        {
            if (picHistory.InvokeRequired)
            {
                try { this.Invoke((MethodInvoker)InitPlotHystory); }
                catch (Exception) { }
            }
            else
                InitPlotHystory();
        }

        /// <summary>
        /// Puts marker 1 on the channel of the centre frequency and starts the manual decode of that
        /// channel on receiver 0.
        /// </summary>
        public void InitAnalyzeMk0(double centerFreq)
        {
            // The marker snaps to the frequency of the computed channel, not to the raw centerFreq
            // passed in.
            int ch = GlobalVar.CalculateChannel(centerFreq);
            double f = GlobalVar.ConvertCHtoFreq(ch);
            GlobalVar.markers[0].AbscissaValue = f;
            GlobalVar.markers[0].FreqOCTAIdx.UiVal = reffMain.FindIdxMk(f);
            reffMain.SetMKenable(true, true, 0);
            try
            {
                reffMain.SetNewManualTetra(GlobalVar.ConvertCHtoFreqHz(ch), f);
            }
            catch (Exception ex)
            {
                // A failed start is only logged, and the plots and history are still reset below.
                reffMain.Log("ctlAnalyze (InitAnalyzeMk0): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
            InitAllPlotterAnalyze();
        }

        public int CalcCoordXFromFreq(double freq)
        {
            return ctlMain.CoordXFromFreq(plotterSpectrum, freq);
        }

        public void SetLabelFreqPlot(double centerFreq)
        {
            lblFreqInfo.Text = "Start " + GlobalVar.FormatCenterFreq(GlobalVar.StartFrequency.UiVal) + "   Center " + GlobalVar.FormatCenterFreq(centerFreq)
                + "   Stop " + GlobalVar.FormatCenterFreq(GlobalVar.StopFrequency.UiVal) + " MHz";
        }
        #endregion

        #region Data from the measurement thread
        public void SetDataSpectrum(int i, int ch, double freqMHz, float[] points, int n, double af)
        {
            // Data from other receivers is ignored.
            if (i != 0 || points == null) return;
            // The copy length is the smaller of n and the buffer size, so an n larger than the
            // buffer is cut; a negative n throws when the array is created.
            float[] copy = new float[Math.Min(n, points.Length)];
            Array.Copy(points, copy, copy.Length);
            // The channel, frequency and factor are written before spec, so they are already set
            // when the new array appears.
            specCh = ch; specFreq = freqMHz; specAF = af;
            spec = copy;
        }

        public void SetDataConstellation(int i, float[] points, int n)
        {
            if (i != 0 || points == null) return;
            // Two floats per point: n = 256 copies 512 values, or fewer if the buffer is shorter.
            float[] copy = new float[Math.Min(2 * n, points.Length)];
            Array.Copy(points, copy, copy.Length);
            iq = copy;
        }

        /// <summary>
        /// One statistics read: VER, its min and max and the channel level; the oldest drops out after 10.
        /// </summary>
        public void AddVerHistory(int rxIdx, double ver, double min, double max, float level)
        {
            if (rxIdx != 0) return;
            lock (historyLock)
            {
                // When full, slots 1..9 move down to 0..8 and the count becomes 9, so the new
                // record lands in slot 9.
                if (historyCount == HistoryLen)
                {
                    Array.Copy(history, 1, history, 0, HistoryLen - 1);
                    historyCount--;
                }
                // The order ver, min, max, level matches the indices h[0], h[1] and h[2] read by
                // picHistory_Paint.
                history[historyCount++] = new double[] { ver, min, max, level };
            }
        }

        /// <summary>
        /// Redraws the channel plots and texts; indexHistory is the thread's position in its ring of 10.
        /// </summary>
        public void RefreshAnalyzeGraph(int indexHistory)
        {
            plotterSpectrum.Refresh();
            lblChannel.Text = "CH " + specCh.ToString() + "  " + specFreq.ToString("0.0000") + " MHz";
            // indexHistory 9 shows "1/10" and 0 shows "10/10".
            lblHistory.Text = historyTitle + " (" + (HistoryLen - indexHistory).ToString() + "/" + HistoryLen.ToString() + ")";
            picSpectrumT.Invalidate();
            picConst.Invalidate();
            picHistory.Invalidate();
            picInfo.Invalidate();
        }

        public void SetButtonStartRecCb(_OCTA_DATAXFER_MODE mode)
        {
            if (btnRec.InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread without waiting, then this
                // call returns.
                try { this.BeginInvoke((MethodInvoker)delegate () { SetButtonStartRecCb(mode); }); }
                catch (Exception) { }
                return;
            }
            ctlMain.ShowRecButton(btnRec, mode, reffMain);
        }
        #endregion

        #region Drawing
        private void picSpectrumT_Paint(object sender, PaintEventArgs e)
        {
            ctlTetra.DrawTetraSpectrum(e.Graphics, Inner(picSpectrumT), spec, specAF);
        }

        private void picConst_Paint(object sender, PaintEventArgs e)
        {
            ctlTetra.DrawConstellation(e.Graphics, Inner(picConst), iq, GlobalVar.ViewConstellationError, GlobalVar.PercentConstellationError.UiVal);
        }

        private static Rectangle Inner(Control c)
        {
            // Leaves a 4-pixel margin; a client area narrower than 8 pixels gives a negative
            // width.
            return new Rectangle(4, 4, c.ClientSize.Width - 8, c.ClientSize.Height - 8);
        }

        /// <summary>
        /// VER bars (0..PointMaxLevHistory %) with min and max, newest on the right.
        /// </summary>
        private void picHistory_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = Inner(picHistory);
            // Skips drawing on tiny areas, where the bar arithmetic would give negative sizes.
            if (r.Width < 10 || r.Height < 10) return;
            Graphics g = e.Graphics;
            // A floor of 1 keeps the division in Y from dividing by zero.
            double top = Math.Max(1, GlobalVar.PointMaxLevHistory.UiVal);
            g.DrawRectangle(Pens.Gray, r);
            g.DrawString(top.ToString("0") + "%", Font, Brushes.Gray, r.Left + 1, r.Top + 1);
            // Slot k is drawn at Left + k·bw whether or not all ten slots are filled.
            float bw = r.Width / (float)HistoryLen;
            // Clamps v to 0..top and scales it; with top 100 and height 200, v = 25 gives Bottom -
            // 50.
            Func<double, float> Y = v => r.Bottom - (float)(Math.Max(0, Math.Min(top, v)) / top * r.Height);
            lock (historyLock)
            {
                for (int k = 0; k < historyCount; k++)
                {
                    double[] h = history[k];
                    float x = r.Left + k * bw;
                    // A negative VER draws no bar, but its min-max line is still drawn.
                    if (h[0] >= 0) g.FillRectangle(Brushes.DodgerBlue, x + 2, Y(h[0]), bw - 4, r.Bottom - Y(h[0]));
                    g.DrawLine(Pens.Orange, x + bw / 2, Y(h[1]), x + bw / 2, Y(h[2]));
                }
            }
        }

        private void picInfo_Paint(object sender, PaintEventArgs e)
        {
            using (Font f = new Font(FontFamily.GenericMonospace, 8f))
            {
                Graphics g = e.Graphics;
                g.DrawString(ctlTetra.InfoLabels + "\nLevel\nLA", f, Brushes.Gray, 2, 2);
                // Empty arrays and null first entries both fall back to an empty string.
                string info = (GlobalVar.TetraInfoStr.Length > 0 ? GlobalVar.TetraInfoStr[0] ?? "" : "");
                string info2 = (GlobalVar.TetraInfoStr2.Length > 0 ? GlobalVar.TetraInfoStr2[0] ?? "" : "");
                g.DrawString(info + (info.Length > 0 ? "\n" : "") + info2, f, Brushes.White, 90, 2);
                // The VER block starts twelve font lines down, below the info text.
                float y = 2 + f.Height * 12;
                g.DrawString("VER\nMin\nMax\nAvg\nDisp\nStdDev\nCount", f, Brushes.Gray, 2, y);
                g.DrawString(GlobalVar.TetraInfoStrVER ?? "", f, Brushes.White, 90, y);
            }
        }
        #endregion

        #region Events
        private void chkViewErr_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            GlobalVar.ViewConstellationError = chkViewErr.Checked;
            picConst.Invalidate();
        }

        private void numErrPct_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            // The decimal value is stored as double and the constellation is repainted with the
            // new threshold.
            GlobalVar.PercentConstellationError.UiVal = (double)numErrPct.Value;
            picConst.Invalidate();
        }

        /// <summary>
        /// Full scale (%) of the VER history.
        /// </summary>
        private void numVerMax_ValueChanged(object sender, EventArgs e)
        {
            // The new scale is applied through reffMain rather than stored here.
            if (!loading) reffMain.SetPlotVERHistory((double)numVerMax.Value);
        }

        private void btnRec_Click(object sender, EventArgs e)
        {
            ctlMain.RecordClick(reffMain, comboRecTime.SelectedIndex);
            // Refreshes the button from the acquisition mode after RecordClick has run.
            SetButtonStartRecCb((_OCTA_DATAXFER_MODE)GlobalVar.dllAcquisitionMode.UiVal);
        }
        #endregion
    }
}
