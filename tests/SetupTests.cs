/*
 * Drives the Setup tab through its own controls, with the typing, choosing and SQL helpers of
 * ProjectTests, then checks the GlobalVar values, the text boxes and the stored database rows.
 * Each test logs in and opens the tab; the helpers below must run in that order, since presets are
 * listed only after InitSetup. Frequencies are typed in MHz but stored in Hz. One test covers the
 * channel raster and clamping, one covers presets kept apart in the project database and
 * dbSettings, and one covers the backup copy of the database folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MainSolution;
using Xunit;

/// <summary>The Setup screen (ctlSetup): frequency, channel, span, bandwidth, presets and backup through fMain.</summary>
public class SetupTests
{
    /// <summary>
    /// The cast throws if the control found under that name is of another type.
    /// </summary>
    private static T Ctl<T>(OctaApp app, string name) where T : Control => (T)app.Find(name);

    /// <summary>Opens the Setup tab (its InitSetup runs) as the user does.</summary>
    private static void OpenSetup(OctaApp app)
    {
        app.Do(() =>
        {
            TabControl tabs = app.Field<TabControl>("TabControl2");
            tabs.SelectedTab = tabs.TabPages["Setup"];
        });
        // More than one preset entry shows InitSetup has filled the list; the preset helpers pick
        // Items[1].
        Assert.True(app.WaitFor(() => Ctl<ComboBox>(app, "comboPreset").Items.Count > 1));
    }

    /// <summary>
    /// The value is applied by the btnCF click, not by the box losing focus.
    /// </summary>
    private static void SetFreq(OctaApp app, string mhz)
    {
        ProjectTests.Type(app, "txtFreq", mhz);
        app.Click("btnCF");
    }

    [Fact]
    public void Frequency_Channel_Span_Bandwidth_ReachTheGlobals_OutOfRangeIsClamped()
    {
        using (var app = new OctaApp().Login())
        {
            OpenSetup(app);
            ProjectTests.Choose(app, "comboCPbw", "TETRA/24.3kHz");
            // "TETRA/24.3kHz" is entry 6 of the bandwidth list; with it and the frequency
            // correction on, the centre snaps to the 25 kHz channel raster.
            Assert.Equal(6, GlobalVar.BwFilterIdx.UiVal);
            app.Do(() => Ctl<CheckBox>(app, "checFreqCorr").Checked = true);
            ProjectTests.Choose(app, "comboSpan", "1000000");
            Assert.Equal(1000000, GlobalVar.GloabalSpan.UiVal);

            // 392.52 MHz is 0.0075 MHz above 392.5125 and 0.0175 below 392.5375, so it snaps to
            // 392.5125 MHz, channel 3700.
            SetFreq(app, "392.52");
            Assert.Equal(392.5125, GlobalVar.CenterFreqManual.UiVal, 6);
            Assert.Equal(3700, GlobalVar.TetraChannel.UiVal);
            Assert.Equal("392.512500", app.Do(() => Ctl<TextBox>(app, "txtFreq").Text));
            // sweep table on the channel raster, centred on the channel
            Assert.Equal(39, GlobalVar.SweepPointN.UiVal);
            // The start is 19 steps of 0.025 MHz below the centre, plus half a channel: 392.5125 -
            // 0.475 - 0.0125 = 392.025 MHz.
            Assert.Equal(392.5125 - 19 * 0.025 - 0.0125, GlobalVar.StartFrequencySweep.UiVal, 6);
            Assert.Equal(392.5125 + 19 * 0.025 + 0.0125, GlobalVar.StopFrequencySweep.UiVal, 6);

            // the value comes without the focus, as when the box is left with Tab or stepped by its arrows
            app.Do(() => Ctl<NumericUpDown>(app, "numCH").Value = 3750);
            // 3750 is 50 channels above 3700: 50 × 0.025 = 1.25 MHz, so 392.5125 + 1.25 = 393.7625
            // MHz.
            Assert.Equal(393.7625, GlobalVar.CenterFreqManual.UiVal, 6);
            Assert.Equal("393.762500", app.Do(() => Ctl<TextBox>(app, "txtFreq").Text));

            app.Do(() => Ctl<CheckBox>(app, "checFreqCorr").Checked = false);
            // With the correction off, 5000 MHz is clamped to MaxFreq and 0.01 MHz to MinFreq.
            SetFreq(app, "5000");
            Assert.Equal(GlobalVar.MaxFreq, GlobalVar.CenterFreqManual.UiVal);
            Assert.Equal(GlobalVar.FormatCenterFreq(GlobalVar.MaxFreq), app.Do(() => Ctl<TextBox>(app, "txtFreq").Text));
            SetFreq(app, "0.01");
            Assert.Equal(GlobalVar.MinFreq, GlobalVar.CenterFreqManual.UiVal);

            ProjectTests.Choose(app, "comboCPbw", "10kHz");
            Assert.Equal(3, GlobalVar.BwFilterIdx.UiVal);
            // The channel box is hidden once a non-TETRA bandwidth is chosen.
            Assert.False(app.Do(() => Ctl<NumericUpDown>(app, "numCH").Visible));
        }
    }

    /// <summary>Values on the screen, saved in preset 2 (index 1) of the project or of dbSettings.</summary>
    private static void SavePreset2(OctaApp app, bool global, string mhz, string span, double threshold)
    {
        // The checkbox picks the store: checked saves to dbSettings, unchecked to the open
        // project's database.
        app.Do(() => Ctl<CheckBox>(app, "chkGlobalPreset").Checked = global);
        ProjectTests.Choose(app, "comboPreset", app.Do(() => Ctl<ComboBox>(app, "comboPreset").Items[1].ToString()));
        ProjectTests.Type(app, "txtPresetName", global ? "Two G" : "Two P");
        ProjectTests.Choose(app, "comboSpan", span);
        SetFreq(app, mhz);
        app.Do(() => Ctl<NumericUpDown>(app, "numThreshold").Value = (decimal)threshold);
        app.Click("btnSavePreset");
    }

    private static void LoadPreset2(OctaApp app, bool global)
    {
        app.Do(() => Ctl<CheckBox>(app, "chkGlobalPreset").Checked = global);
        ProjectTests.Choose(app, "comboPreset", app.Do(() => Ctl<ComboBox>(app, "comboPreset").Items[1].ToString()));
        app.Click("btnLoadPreset");
    }

    [Fact]
    public void Preset_SavedAndLoadedBack_RestoresValues_ProjectAndGlobalApart()
    {
        using (var app = new OctaApp().Login())
        {
            ProjectTests.NewProject(app, "Presets");
            OpenSetup(app);
            ProjectTests.Choose(app, "comboCPbw", "TETRA/24.3kHz");
            // 2200 MHz is 2.2e9 Hz, above the int maximum of 2147483647.
            GlobalVar.SubReciverUi.tuningFreq[0] = 2200;   // a sub-receiver above the int range of Hz
            SavePreset2(app, false, "392.5125", "250000", -90);
            SavePreset2(app, true, "390.0125", "500000", -70);
            // Preset index 1 is stored under the key CenterFreq_1 as a Hz string: 392.5125 MHz
            // gives "392512500".
            Assert.Equal("392512500", ProjectTests.Sql(ProjectTests.Db, "SELECT Valore FROM tblSysConfigurazioni WHERE Proprieta='CenterFreq_1'").Rows[0][0]);
            Assert.Equal("390012500", ProjectTests.Sql(GlobalVar.path_dBsettings, "SELECT Valore FROM tblSysConfigurazioni WHERE Proprieta='CenterFreq_1'").Rows[0][0]);

            // These values are changed before loading, so each assertion below shows that the load
            // restored it.
            ProjectTests.Choose(app, "comboCPbw", "10kHz");
            GlobalVar.SubReciverUi.tuningFreq[0] = 390;
            ProjectTests.Choose(app, "comboSpan", "1000000");
            app.Do(() => Ctl<NumericUpDown>(app, "numThreshold").Value = -50);
            LoadPreset2(app, false);
            Assert.Equal(new object[] { 392.5125, 250000, 6, -90.0, "Two P" },
                new object[] { Math.Round(GlobalVar.CenterFreqManual.UiVal, 6), GlobalVar.GloabalSpan.UiVal, GlobalVar.BwFilterIdx.UiVal, GlobalVar.SogliaSweepMode.UiVal, GlobalVar.__lblPreset[1] });
            Assert.Equal("392.512500", app.Do(() => Ctl<TextBox>(app, "txtFreq").Text));
            // The sub-receiver's 2200 MHz comes back intact after the round trip through the
            // preset.
            Assert.Equal(2200, GlobalVar.SubReciverUi.tuningFreq[0], 6);

            LoadPreset2(app, true);
            Assert.Equal(new object[] { 390.0125, 500000, -70.0, "Two G" },
                new object[] { Math.Round(GlobalVar.CenterFreqManual.UiVal, 6), GlobalVar.GloabalSpan.UiVal, GlobalVar.SogliaSweepMode.UiVal, GlobalVar.__lblPreset[1] });
            Assert.Equal(1, GlobalVar.__indexPreset);
            Assert.True(GlobalVar.GlobalPreset);
        }
    }

    [Fact]
    public void Backup_CopiesTheDatabaseFiles()
    {
        using (var app = new OctaApp().Login())
        {
            OpenSetup(app);
            app.Click("btnBackup");
            Assert.True(app.WaitFor(() => app.Dialogs.Any(d => d.Contains("Bakup OK"))));
            // The backup folder is named after the current date.
            string bk = Path.Combine(app.DbFolder, "Backup", "bk_" + DateTime.Now.ToString("yyyyMMdd"));
            // Both file lists are sorted by name, so the comparison does not depend on the order
            // the files are listed in.
            Assert.Equal(Directory.GetFiles(app.DbFolder).Select(Path.GetFileName).OrderBy(f => f), Directory.GetFiles(bk).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(File.ReadAllBytes(GlobalVar.path_dBsettings), File.ReadAllBytes(Path.Combine(bk, "dbSettings.db")));
        }
    }
}
