using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DralaDex;
using MainSolution;
using Xunit;

/// <summary>
/// Service mode: the Collaudo tab with its service form and the debug window. The mode is
/// set through the program's own state (GlobalVar.ServiceMode before the tabs are built), never by
/// an unlock value; the device and PLL stand-ins answer.
/// </summary>
public class ServiceTests
{
    #region Helpers
    /// <summary>Service mode on, login, Collaudo tab chosen and its button pressed: the service form.</summary>
    private static fService OpenService(OctaApp app)
    {
        GlobalVar.ServiceMode = true;
        GlobalVar.UseHW = true;     // as at program start: a Demo before leaves it false
        app.Login();
        var tabs = app.Field<TabControl>("TabControl2");
        app.Do(() => tabs.SelectedIndex = tabs.TabPages.Cast<TabPage>().ToList().FindIndex(t => t.Name == "Collaudo"));
        app.Click("btnService");
        return app.Do(() => app.Field<ctlCollaudo>("uc_D").ServiceForm);
    }

    private static T Ctl<T>(fService f, string name) where T : Control => (T)f.Controls.Find(name, true).Single();

    private static bool StatusHas(OctaApp app, fService f, string text) =>
        app.Do(() => Ctl<ListBox>(f, "listStatus").Items.Cast<object>().Any(i => i.ToString().Contains(text)));
    #endregion

    [Fact]
    public void Calibration_LevelOffsetWrittenToEeprom_ReadsBackAfterAnotherSet()
    {
        // own scenario: the stand-in's EEPROM starts blank
        string scenario = Path.Combine(Path.GetTempPath(), "octa-service-" + Guid.NewGuid().ToString("N") + ".xml");
        File.Copy(Path.Combine(OctaApp.OutDir, "OctaScenario.xml"), scenario);
        using (var app = new OctaApp(scenario))
            try
            {
                fService f = OpenService(app);
                Assert.True(app.Do(() => f.Visible));
                var table = Ctl<TableLayoutPanel>(f, "tableCalib");
                CheckBox row = app.Do(() => table.Controls.OfType<CheckBox>().Single(c => c.Text == "Preamplifier On level offset"));
                Func<int, Control> cell = col => app.Do(() => table.GetControlFromPosition(col, table.GetRow(row)));
                app.Do(() => Ctl<CheckBox>(f, "chkService").Checked = true);
                // the engine enters calibration after its start
                Assert.True(app.WaitFor(() => StatusHas(app, f, "calibration mode")));
                app.Do(() => { Ctl<TabControl>(f, "tabService").SelectedIndex = 1; row.Checked = true; });

                app.Do(() => { cell(2).Text = "1.25"; ((Button)cell(4)).PerformClick(); });
                Assert.True(app.WaitFor(() => StatusHas(app, f, "Wr EE Preamplifier On level offset")));
                app.Do(() => { cell(2).Text = "0"; ((Button)cell(3)).PerformClick(); });
                Assert.True(app.WaitFor(() => StatusHas(app, f, "Set EE Preamplifier On level offset")));
                Assert.Equal(0, app.Main.GetPreamplOnLevOffset());

                app.Do(() => ((Button)cell(5)).PerformClick());
                Assert.True(app.WaitFor(() => app.Main.GetPreamplOnLevOffset() == 1.25));
                Assert.True(app.WaitFor(() => cell(1).Text == 1.25.ToString("0.###") + " dB"));
            }
            finally { GlobalVar.ServiceMode = false; File.Delete(scenario); }
    }

    [Fact]
    public void Ppm_CommandListSent_RepliesInStatus_StopsAtFirstRefusedCommand()
    {
        using (var app = new OctaApp())
            try
            {
                fService f = OpenService(app);
                app.Do(() =>
                {
                    Ctl<TabControl>(f, "tabService").SelectedIndex = 2;
                    Ctl<CheckBox>(f, "chkPPM").Checked = true;
                    Ctl<TextBox>(f, "txtPPM").Lines = new[] { "CL1;", "ZZ;", "PW0;" };
                    Ctl<Button>(f, "btnPPMsend").PerformClick();
                });
                Assert.True(app.WaitFor(() => Ctl<Label>(f, "lblPLLstate").Text.Contains("-1")));
                Assert.True(StatusHas(app, f, "CL:1;"));
                Assert.True(StatusHas(app, f, "ZZ?;"));
                Assert.False(StatusHas(app, f, "PW:0;"));
                Assert.EndsWith("1", app.Do(() => Ctl<Label>(f, "lblPPMstatus").Text));
            }
            finally { GlobalVar.ServiceMode = false; }
    }

    /// <summary>
    /// "FM…" tunes the down-converter: the thread sends the new frequency and the PLL board answers. A
    /// command too short for its frequency throws in the send thread: shown in the status list, Send
    /// enabled again, the program goes on.
    /// </summary>
    [Fact]
    public void Ppm_FmCommandReachesThePllBoard_ExceptionInTheSendThreadShown()
    {
        using (var app = new OctaApp())
            try
            {
                fService f = OpenService(app);
                Action<string> send = cmd => app.Do(() =>
                {
                    Ctl<TabControl>(f, "tabService").SelectedIndex = 2;
                    Ctl<CheckBox>(f, "chkPPM").Checked = true;
                    Ctl<TextBox>(f, "txtPPM").Lines = new[] { cmd };
                    Ctl<Button>(f, "btnPPMsend").PerformClick();
                });
                // as a user who waits for the start tuning to end: a centre set during the thread's first pass is never sent
                Assert.True(app.WaitFor(() => GlobalVar.CenterFreqManual.HwVal == GlobalVar.CenterFreqManual.UiVal), "no start tuning");
                send("FM100393762500;");
                Assert.True(app.WaitFor(() => StatusHas(app, f, "FM:100393762500,LOCK YES;") && Ctl<Button>(f, "btnPPMsend").Enabled));

                send("FM1;");
                Assert.True(app.WaitFor(() => StatusHas(app, f, "PPM: Index and length") && Ctl<Button>(f, "btnPPMsend").Enabled));
                Assert.True(app.Do(() => app.Main.Visible));
            }
            finally { GlobalVar.ServiceMode = false; }
    }

    [Fact]
    public void DebugWindow_ShowsTheHardwareTrace_CloseEndsIt()
    {
        using (var app = new OctaApp())
            try
            {
                GlobalVar.ServiceMode = true;
                GlobalVar.UseHW = true;
                app.Login();
                app.Do(() => app.Main.StopVnaThread());   // its own PrintDebug would clear the lines in between
                app.Do(() => app.Main.OpenFormDebug());
                app.Do(() => { GlobalVar.dbgHw.Add("trace line 1"); app.Main.PrintDebug("trace line 2"); });
                var list = app.Do(() => (ListBox)app.Main.DebugForm.Controls.Find("listDebug", true).Single());
                Assert.True(app.WaitFor(() => list.Items.Cast<object>().Count(i => i.ToString().Contains("trace line")) == 2));
                app.Do(() => app.Main.CloseFormDebug());
                Assert.False(app.Field<bool>("OpenDebugForm"));
            }
            finally { GlobalVar.ServiceMode = false; }
    }

    [Fact]
    public void WithoutUnlock_NoCollaudoTab_DebugBoxHidden()
    {
        using (var app = new OctaApp().Login())
        {
            Assert.False(GlobalVar.ServiceMode);
            Assert.DoesNotContain("Collaudo", app.Do(() => app.Field<TabControl>("TabControl2").TabPages.Cast<TabPage>().Select(t => t.Name).ToArray()));
            Assert.False(app.Do(() => app.Find("chkDebug").Visible));
        }
    }
}
