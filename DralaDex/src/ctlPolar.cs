/*
 * Builds the session's diagram table through the main form and shows it in the grid. It copies the
 * per-angle CP values of the table's first rows into a matrix for the polar plot, giving each grid
 * row its plot line's colour. The absolute dB scale is recomputed from those values, while
 * relative mode uses a fixed 40 dB range. The line count and relative mode are kept in GlobalVar,
 * and toggling Only MCCH reloads the same way as Refresh.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Polar diagram of a PM session: one line per strongest channel with its CP per angle.
    /// </summary>
    public partial class ctlPolar : UserControl
    {
        public fMain reffMain { get; set; }

        #region Variables
        private const double RelativeRange_dB = 40;     // scale of the relative graph
        /// <summary>
        /// Kept between loads and replaced only when the loaded data holds at least one value, so
        /// an empty load keeps the previous scale.
        /// </summary>
        private double absStart = -120, absStop = -20;  // absolute scale from the data
        /// <summary>
        /// Set while LoadPolarSession writes numLines and chkRelative, so their handlers neither
        /// store the value again nor start a nested reload.
        /// </summary>
        private bool loading = false;
        #endregion

        public ctlPolar()
        {
            InitializeComponent();
        }

        public void InitTraduzioni()
        {
            lblLines.Text = reffMain.Traduci("Lines", "lblLines");
            chkRelative.Text = reffMain.Traduci("Relative", "chkRelative");
            chkOnlyMCCH.Text = reffMain.Traduci("Only MCCH", "chkOnlyMCCH");
            btnRefresh.Text = reffMain.Traduci("Refresh", "btnRefresh");
        }

        /// <summary>
        /// Builds the channel table with a CP per angle and draws the strongest channels, at most
        /// DiagramViewLine of them; GenerateDiagramTable also fills LISTpol for the report.
        /// </summary>
        public void LoadPolarSession(long idSessione)
        {
            loading = true;
            // Clamped to the control's 1..12 range, since setting Value outside it throws.
            numLines.Value = Math.Max(numLines.Minimum, Math.Min(numLines.Maximum, GlobalVar.DiagramViewLine.UiVal));
            chkRelative.Checked = GlobalVar.DiagramRelative;
            loading = false;
            try
            {
                // A session id of zero or less gives no table: the grid is cleared and the plot
                // gets a matrix with no rows.
                DataTable tbl = idSessione > 0 ? reffMain.GenerateDiagramTable(chkOnlyMCCH.Checked) : null;
                gridDiagram.DataSource = tbl;
                int step = Math.Max(1, GlobalVar.CP_StepDeg.UiVal);
                // Angles run from 0 to 359 in whole steps: a step of 15 gives 359/15 + 1 = 24
                // angles (0..345), and a step of 30 gives 12.
                int nang = (359 / step) + 1;
                int nlines = tbl == null ? 0 : Math.Min(tbl.Rows.Count, GlobalVar.DiagramViewLine.UiVal);
                double[,] v = new double[nlines, nang];
                double min = double.MaxValue, max = double.MinValue;
                for (int r = 0; r < nlines; r++)
                {
                    for (int j = 0; j < nang; j++)
                    {
                        // Column names look like "CP45°"; a missing column throws, and the catch
                        // logs it.
                        object o = tbl.Rows[r]["CP" + (j * step).ToString() + "°"];
                        v[r, j] = (o == null || o == DBNull.Value) ? double.NaN : Convert.ToDouble(o);
                        if (!double.IsNaN(v[r, j])) { min = Math.Min(min, v[r, j]); max = Math.Max(max, v[r, j]); }
                    }
                    if (r < gridDiagram.Rows.Count) gridDiagram.Rows[r].DefaultCellStyle.ForeColor = polarPlot.colorlist[r % polarPlot.colorlist.Length];
                }
                // Holds only if some value was found. For example, min -87 and max -43 give stop
                // -40 and start -90; all values at -50 give -60..-50, keeping at least 10 dB.
                if (max >= min)
                {
                    absStop = Math.Ceiling(max / 10) * 10;
                    absStart = Math.Min(Math.Floor(min / 10) * 10, absStop - 10);
                }
                polarPlot.VectorDBmulti = v;
                // Runs after absStart and absStop are updated, so an absolute plot uses the new
                // scale.
                InitPlotDeg(ref polarPlot);
                polarPlot.Refresh();
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlPolar (LoadPolarSession): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
        }

        /// <summary>
        /// Sets a polar plot up like this screen's: relative or absolute, and its dB scale.
        /// </summary>
        public void InitPlotDeg(ref EvrivexPolarPlot plot)
        {
            plot.RelativeGraph = GlobalVar.DiagramRelative;
            plot.Start_dB = GlobalVar.DiagramRelative ? -RelativeRange_dB : absStart;
            plot.Stop_dB = GlobalVar.DiagramRelative ? 0 : absStop;
        }

        private void numLines_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            GlobalVar.DiagramViewLine.UiVal = (int)numLines.Value;
            LoadPolarSession(GlobalVar.IDloadSessione);
        }

        private void chkRelative_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            // Only rescales and redraws the current data without reloading the table.
            GlobalVar.DiagramRelative = chkRelative.Checked;
            InitPlotDeg(ref polarPlot);
            polarPlot.Refresh();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadPolarSession(GlobalVar.IDloadSessione);
        }
    }
}
