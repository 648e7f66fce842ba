/*
 * Start-screen tests build an OctaApp, log in, and read the main window's controls through app.Do.
 * The two helpers turn the tab pages and the app buttons into string arrays that can be compared.
 * Constructor arguments choose the case: the default listed device, scenario "none", or no
 * database installed.
 */
using System.Linq;
using System.Windows.Forms;
using MainSolution;
using Xunit;

/// <summary>Start: window, login with the stand-in's device or Demo, app buttons and PRJ tabs.</summary>
public class StartTests
{
    private static string[] Tabs(OctaApp app) => app.Do(() => app.Field<TabControl>("TabControl2").TabPages.Cast<TabPage>().Select(t => t.Name).ToArray());

    /// <summary>
    /// Takes the btn_ buttons with a Tag from btn_PRJ's parent, orders them top to bottom and marks
    /// each "+" if enabled or "-" if not. For example, "btn_IHC-" is a disabled button.
    /// </summary>
    private static string[] AppButtons(OctaApp app) => app.Do(() =>
        app.Find("btn_PRJ").Parent.Controls.Cast<Control>().Where(c => c is Button && c.Name.StartsWith("btn_") && c.Tag != null)
            .OrderBy(c => c.Top).Select(c => c.Name + (c.Enabled ? "+" : "-")).ToArray());

    [Fact]
    public void Connect_ListsDevice_BuildsAppButtonsAndProjectTabs()
    {
        using (var app = new OctaApp())
        {
            Assert.Equal("RENSARA: OCTA (SN SIM0001)", app.Do(() => ((ListBox)app.Find("listHW")).Items[0].ToString()));
            app.Login();
            Assert.True(GlobalVar.UseHW);
            // After a hardware login, only btn_PRJ is enabled.
            Assert.Equal(new[] { "btn_PRJ+", "btn_IHC-", "btn_FM-", "btn_PM-", "btn_SV-" }, AppButtons(app));
            Assert.Equal(new[] { "Project", "Setup" }, Tabs(app));
        }
    }

    [Fact]
    public void NoDevice_OffersDemo_WhichReachesTheSameTabs()
    {
        using (var app = new OctaApp(scenario: "none"))
        {
            // With scenario "none", the start button is hidden, so login takes the demo path.
            Assert.False(app.Do(() => app.Find("btnStartOcta").Visible));
            app.Login(demo: true);
            Assert.False(GlobalVar.UseHW);
            Assert.Equal(new[] { "Project", "Setup" }, Tabs(app));
        }
    }

    [Fact]
    public void EmptyDbFolder_ShowsOnlyTheProjectTabWithItsMessage()
    {
        using (var app = new OctaApp(installDb: false))
        {
            app.Login();
            Assert.Equal(new[] { "Project" }, Tabs(app));
            // The missing database shows up only as a recorded dialog text that mentions
            // dbSettings.
            Assert.Contains(app.Dialogs, d => d.Contains("dbSettings"));
        }
    }
}
