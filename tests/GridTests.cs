/*
 * Drives the Grid tab of the running app in three modes: PM with the rotor, SV live data, and IHC
 * with the LAC filter. Each test starts from Screens.Open, which builds a project, a session and
 * the requested tab. Every control access goes through app.Do so it runs on the form's thread.
 * Cell reads the grid by channel, while Shown reads the whole table with its headers first. Sheet
 * reads an exported workbook so the Excel and CSV exports can be compared with Shown element by
 * element.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MainSolution;
using OfficeOpenXml;
using Xunit;

/// <summary>The Grid screen (ctlGrid): PM panorama with the rotor, SV live channels, IHC LAC filter, exports.</summary>
public class GridTests
{
    /// <summary>
    /// Looks the grid up by name on every call instead of caching it.
    /// </summary>
    private static DataGridView Grid(OctaApp app) => (DataGridView)app.Find("gridData");

    /// <summary>
    /// Finds the one row whose CH cell converts to ch and returns its col cell as a double. Single
    /// throws if the channel is missing or listed twice, so a bad lookup fails loudly instead of
    /// yielding a default.
    /// </summary>
    private static double Cell(OctaApp app, int ch, string col) => app.Do(() =>
        Convert.ToDouble(Grid(app).Rows.Cast<DataGridViewRow>().Single(r => Convert.ToInt32(r.Cells["CH"].Value) == ch).Cells[col].Value));

    /// <summary>
    /// Turns the first worksheet into rows of cell text, so it can be compared directly with Shown.
    /// </summary>
    private static string[][] Sheet(string file)
    {
        using (var p = new ExcelPackage(new FileInfo(file)))
        {
            ExcelWorksheet ws = p.Workbook.Worksheets[1];
            // Rows and columns run from 1 to the sheet's last used row and column. For example, a
            // header plus two data rows over five columns gives three arrays of five strings.
            return Enumerable.Range(1, ws.Dimension.End.Row).Select(r => Enumerable.Range(1, ws.Dimension.End.Column).Select(c => ws.Cells[r, c].Text).ToArray()).ToArray();
        }
    }

    /// <summary>
    /// Builds the table as the screen holds it: header texts as the first row, then each row's
    /// values as strings. Hidden columns are included, which is why the hidden-column check below
    /// skips the first field itself.
    /// </summary>
    private static string[][] Shown(OctaApp app) => app.Do(() =>
        new[] { Grid(app).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray() }
        .Concat(Grid(app).Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray())).ToArray());

    /// <summary>Panorama: no rows exported as headers only; Scan+CP at 0° and 15° with the rotor; Excel and CSV of the table.</summary>
    [Fact]
    public void Panorama_TwoAnglesWithTheRotor_ListsEachChannelPerAngle_ExportsExcelAndCsv()
    {
        using (var app = Screens.Open("PM", "Grid"))
        {
            // All exported files go into the test's own database folder.
            string empty = Path.Combine(app.DbFolder, "empty.xlsx"), xlsx = Path.Combine(app.DbFolder, "pan.xlsx"), csv = Path.Combine(app.DbFolder, "pan.csv");
            // Before any measurement the grid has no rows, so the export must equal Shown and hold
            // only the header row.
            Screens.Export(app, "btnExcel", empty);
            Assert.Equal(Shown(app), Sheet(empty));
            Assert.Single(Sheet(empty));

            // rotor enabled and opened as the preset load does
            GlobalVar.rotor._rotEnabled = true;
            // Setting COM1 and opening the rotor mirrors the preset load; the position returned
            // through pos is not checked.
            GlobalVar.rotor._rotCOM = "COM1";
            short pos;
            GlobalVar.rotor._rotOpen(out pos);
            // With Scan+CP, each measurement at an angle stores an event whose CP values the grid
            // lists under a CP<angle>° column, as checked below.
            app.Do(() => ((ComboBox)app.Find("comboCPEvent")).SelectedItem = "Scan+CP");
            // For each angle the test moves the rotor and waits until it reports that angle and Go
            // is enabled again. It then waits for channel powers, measures, and waits up to 120 s
            // for the event to close (IDlastEvento below zero).
            foreach (int deg in new[] { 0, 15 })
            {
                app.Do(() => ((NumericUpDown)app.Find("numDeg")).Value = deg);
                app.Click("btnRotGo");
                Assert.True(app.WaitFor(() => GlobalVar.rotor._CP_DegRotor == deg && app.Find("btnRotGo").Enabled), "rotor");
                Screens.Ready(app);
                app.Click("btnCPmeas");
                Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0 && app.Find("btnCPmeas").Enabled, 120000), "measurement");
            }
            // The rotor is turned off again so later tests sharing GlobalVar do not see it
            // enabled.
            GlobalVar.rotor._rotEnabled = false;

            // Exactly two type 3 events are expected, at 0° and then at 15°.
            Assert.Equal("0,15", Screens.Sql("SELECT group_concat(angle) FROM tblEventi WHERE idTipoEvento = 3 ORDER BY idEvento").Rows[0][0]);
            // Each scenario channel must read within ±3 dB of its level in both angle columns. For
            // example, channel 3700 at -68 dBm passes for any value from -71 to -65.
            foreach (var ch in new[] { new { ch = 3602, dBm = -55 }, new { ch = 3700, dBm = -68 }, new { ch = 3750, dBm = -81 } })
                foreach (string col in new[] { "CP0°", "CP15°" })
                    Assert.InRange(Cell(app, ch.ch, col), ch.dBm - 3, ch.dBm + 3);

            // With rows present, the Excel export must match the grid cell for cell, headers
            // included.
            Screens.Export(app, "btnExcel", xlsx);
            Assert.Equal(Shown(app), Sheet(xlsx));
            Screens.Export(app, "btnCSV", csv);
            // The expected CSV quotes every field and joins fields with commas, one line per grid
            // row including the header.
            Assert.Equal(Shown(app).Select(r => string.Join(",", r.Select(c => "\"" + c + "\""))), File.ReadAllLines(csv));

            // a hidden column is left out; the visible ones after it keep their values
            string hidden = Path.Combine(app.DbFolder, "hidden.csv");
            // Hiding column 0 must drop it from the CSV. Skip(1) removes the same field from each
            // expected row, so the remaining values must not shift.
            app.Do(() => Grid(app).Columns[0].Visible = false);
            Screens.Export(app, "btnCSV", hidden);
            Assert.Equal(Shown(app).Select(r => string.Join(",", r.Skip(1).Select(c => "\"" + c + "\""))), File.ReadAllLines(hidden));
        }
    }

    [Fact]
    public void SpectrumView_HoldsOneRowPerChannel_WithTheScenarioChannelPower()
    {
        using (var app = Screens.Open("SV", "Grid"))
        {
            // SV data arrives over time, so the test waits for more than 100 rows and for channel
            // 3700 to rise above -100 dBm before reading any value.
            Assert.True(app.WaitFor(() => Grid(app).Rows.Count > 100 && Cell(app, 3700, "CP") > -100));
            int[] chs = app.Do(() => Grid(app).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(r.Cells["CH"].Value)).ToArray());
            // The distinct count equals the length only when no channel appears in two rows.
            Assert.Equal(chs.Length, chs.Distinct().Count());
            // Each check is a ±2 dB window around the scenario level.
            Assert.InRange(Cell(app, 3602, "CP"), -57, -53);
            Assert.InRange(Cell(app, 3700, "CP"), -70, -66);
            Assert.InRange(Cell(app, 3750, "CP"), -83, -79);
            // Channel 3720 is expected in the -125 to -110 band, well below the three channels
            // above.
            Assert.InRange(Cell(app, 3720, "CP"), -125, -110);
        }
    }

    /// <summary>IHC: after a measurement at a point, the LAC filter lists only the rows of that LAC.</summary>
    [Fact]
    public void IhcLacFilter_ListsOnlyThatLacsRows()
    {
        // The plan image is needed so a click on the map can place a measurement.
        using (var app = Screens.Open("IHC", "Mappa", plan: true))
        {
            // The click at (100, 100) starts a scan; it ends when IDlastEvento goes negative,
            // waited for up to 120 s.
            MapTests.ClickMap(app, 100, 100);
            Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0, 120000), "scan");
            Screens.Tab(app, "Grid");
            // Sets the filter type to its second entry, types the LAC, presses Search and returns
            // the LAC column of the rows left, all on the UI thread.
            Func<string, string[]> filter = lac => app.Do(() =>
            {
                ((ComboBox)app.Find("comboFilterType")).SelectedIndex = 1;
                app.Find("comboFilterVal").Text = lac;
                ((Button)app.Find("btnSearch")).PerformClick();
                return Grid(app).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["LAC"].Value)).ToArray();
            });
            // Only the measured LAC 1101 yields a row; 1102 yields none.
            Assert.Equal(new[] { "1101" }, filter("1101"));
            Assert.Empty(filter("1102"));
            // The last search is also held in GlobalVar, as type LAC with value 1102.
            Assert.Equal("LAC|1102", GlobalVar.IHCfilterType + "|" + GlobalVar.IHCfilterVal);
        }
    }
}
