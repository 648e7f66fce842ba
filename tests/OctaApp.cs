using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DralaDex;
using MainSolution;

/// <summary>
/// Test helper: starts fMain as Program does (its own STA thread and message loop), with a temporary DB
/// folder made by the shipped install step and the device stand-in fed with the test's scenario.
/// Modal message boxes are closed and their texts kept in Dialogs.
/// </summary>
public sealed class OctaApp : IDisposable
{
    public fMain Main;
    public readonly string DbFolder = Path.Combine(Path.GetTempPath(), "octa-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> Dialogs = new List<string>();
    /// <summary>Answers a modal form (e.g. a file dialog) instead of closing it, when it returns true.</summary>
    public Func<Form, bool> Answer;
    private readonly Thread ui;

    public static string OutDir => Path.GetDirectoryName(typeof(OctaApp).Assembly.Location);

    /// <param name="scenario">device scenario file; null = the shipped one, "none" = no device</param>
    public OctaApp(string scenario = null, bool installDb = true, Action<string> prepareDb = null)
    {
        GlobalVar.UseHW = true;     // as a new process starts; a Demo login sets it false
        GlobalVar.refCtl = GlobalVar.ctlMap;    // as a new process starts: no tab of an earlier window is left
        GlobalVar.CenterFreqManual.HwVal = 0;   // as a new process starts: no centre tuned yet
        if (installDb) InstallDb(DbFolder); else Directory.CreateDirectory(DbFolder);
        prepareDb?.Invoke(DbFolder);
        GlobalVar.SetAppValue("pathOCTADB", DbFolder);
        Environment.SetEnvironmentVariable("OCTA_SCENARIO", scenario);

        var shown = new ManualResetEventSlim();
        Exception failed = null;
        ui = new Thread(() =>
        {
            try
            {
                Main = new fMain();
                var closer = new System.Windows.Forms.Timer { Interval = 150 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f != Main && f.Modal)
                        {
                            if (Answer != null && Answer(f)) continue;
                            // Mono's message box draws its text, kept in the field msgbox_text
                            object text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f);
                            lock (Dialogs) Dialogs.Add(f.Text + ": " + text);
                            f.Close();
                        }
                };
                closer.Start();
                Main.Shown += (s, e) => shown.Set();
                Application.Run(Main);
            }
            catch (Exception ex) { failed = ex; shown.Set(); }
        });
        ui.SetApartmentState(ApartmentState.STA);
        ui.IsBackground = true;
        ui.Start();
        if (!shown.Wait(60000) || failed != null)
            throw new Exception("fMain did not start", failed);
    }

    public static void InstallDb(string folder)
    {
        var p = Process.Start(new ProcessStartInfo("sh", "\"" + Path.Combine(OutDir, "db", "install-db.sh") + "\" \"" + folder + "\"") { UseShellExecute = false });
        p.WaitForExit();
        if (p.ExitCode != 0) throw new Exception("install-db.sh failed");
    }

    public T Do<T>(Func<T> f) => (T)Main.Invoke(f);
    public void Do(Action a) => Main.Invoke(a);

    /// <summary>Calls a member of fMain (public or not) on its own thread.</summary>
    public object Call(string method, params object[] args) => Do(() =>
        typeof(fMain).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(Main, args));

    public T Field<T>(string name) => Do(() => (T)typeof(fMain).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Main));

    public Control Find(string name) => Do(() => Main.Controls.Find(name, true).FirstOrDefault());

    public void Click(string name) => Do(() => ((Button)Main.Controls.Find(name, true).First()).PerformClick());

    /// <summary>Waits while the window works (its thread, timers and message boxes) until cond holds.</summary>
    public bool WaitFor(Func<bool> cond, int ms = 20000)
    {
        var sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < ms)
        {
            // the measurement thread replaces the data it feeds while we read: a failed read is "not yet"
            try { if (Do(cond)) return true; } catch (Exception) { }
            Thread.Sleep(100);
        }
        return false;
    }

    /// <summary>Login with the stand-in's device (Connect) or without (Demo) and waits for the first tabs.</summary>
    public OctaApp Login(bool demo = false)
    {
        Click(demo ? "btndemo" : "btnStartOcta");
        if (!WaitFor(() => Field<TabControl>("TabControl2").TabPages.Count > 0)) throw new Exception("no tabs after login");
        return this;
    }

    public void Dispose()
    {
        try { Do(() => Main.Close()); } catch (Exception) { }
        ui.Join(30000);
        try { Directory.Delete(DbFolder, true); } catch (Exception) { }
    }
}
