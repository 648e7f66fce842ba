/*
 * Runs the Diagram screen of the PM app through OctaApp, opened at the Grid screen by
 * Screens.Open. It makes one omni and two CP measurements, then reads the polar plot's
 * VectorDBmulti matrix (rows are lines, columns are angles) after each change: the number of
 * lines, the MCCH-only filter and a new session.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DralaDex;
using MainSolution;
using Xunit;

/// <summary>The Diagram screen (ctlPolar, PM): one polar line per strong channel with its CP per angle.</summary>
public class PolarTests
{
    /// <summary>
    /// The plot belongs to the window's thread, so the matrix is read through Do.
    /// </summary>
    private static double[,] Lines(OctaApp app) => app.Do(() => ((ctlPolar)app.Find("uc_P")).polarPlot.VectorDBmulti);

    /// <summary>
    /// Copies one row out of the matrix; GetLength(1) is the angle count, for example 360/15 = 24.
    /// </summary>
    private static double[] Line(double[,] v, int row) => Enumerable.Range(0, v.GetLength(1)).Select(j => v[row, j]).ToArray();

    /// <summary>Scan+CP omni, at 0° and at 15° (Grid screen), then the diagram: all lines, top 2, only MCCH; a new session is empty.</summary>
    [Fact]
    public void Diagram_OneLinePerChannelByOmniPower_TopLines_OnlyMcch_EmptySession()
    {
        using (var app = Screens.Open("PM", "Grid"))
        {
            app.Do(() => ((ComboBox)app.Find("comboCPEvent")).SelectedItem = "Scan+CP");
            // Each pair is the button to press and the angle set in numDeg first: omni at 0, then
            // CP at 0 and at 15.
            foreach (var m in new[] { Tuple.Create("btnOmni", 0), Tuple.Create("btnCPmeas", 0), Tuple.Create("btnCPmeas", 15) })
            {
                app.Do(() => ((NumericUpDown)app.Find("numDeg")).Value = m.Item2);
                Screens.Ready(app);
                app.Click(m.Item1);
                // A measurement is over when no event is open (IDlastEvento below 0) and the
                // pressed button is enabled again.
                Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0 && app.Find(m.Item1).Enabled, 120000), "measurement");
            }
            // A limit of 12 lines, more than the three channels measured, so every channel gets
            // its line.
            GlobalVar.DiagramViewLine.UiVal = 12;
            Screens.Tab(app, "Diagram");
            double[,] v = Lines(app);
            Assert.Equal(new[] { 3, 24 }, new[] { v.GetLength(0), v.GetLength(1) });     // 3602 TCH, 3700 and 3750 MCCH; 360/15 angles
            int[] levels = { -55, -68, -81 };
            for (int r = 0; r < 3; r++)
            {
                // Only columns 0 and 1 (0° and 15°) were measured, within 3 dB of each row's
                // level, strongest row first.
                Assert.InRange(v[r, 0], levels[r] - 3, levels[r] + 3);
                Assert.InRange(v[r, 1], levels[r] - 3, levels[r] + 3);
                Assert.True(Line(v, r).Skip(2).All(double.IsNaN));
            }

            app.Do(() => ((NumericUpDown)app.Find("numLines")).Value = 2);
            // Lowering the count to 2 keeps the second line as it was, so lines are dropped from
            // the end.
            Assert.Equal(Line(v, 1), Line(Lines(app), 1));
            Assert.Equal(2, Lines(app).GetLength(0));

            app.Do(() => ((CheckBox)app.Find("chkOnlyMCCH")).Checked = true);
            // The TCH line at -55 is filtered out, so the MCCH lines at -68 and -81 move up to
            // rows 0 and 1.
            Assert.InRange(Lines(app)[0, 0], -71, -65);
            Assert.InRange(Lines(app)[1, 0], -84, -78);

            Screens.Tab(app, "Project");
            app.Do(() => app.Find("txtSessName").Text = "S2");
            app.Click("btnNewSess");
            Screens.Tab(app, "Diagram");
            // The new session has no measurements, so the plot has no lines.
            Assert.Equal(0, Lines(app).GetLength(0));
        }
    }
}
