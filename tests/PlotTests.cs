using System.Drawing;
using MainSolution;
using Xunit;

// Rules the plot controls draw by, as fMain's callers rely on them.
public class PlotTests
{
    // fMain.TrovaIdxPlot / CalcFreqFromPlot / FindIdxMk: index 0 at BorderLeft, index n (stop) at
    // Width - BorderRight, proportional in between.
    [Fact]
    public void IndexMapsToXAsTrovaIdxPlot()
    {
        var p = new FastPlotter { Width = 560, Height = 300, BorderLeft = 50, BorderRight = 10 };
        Assert.Equal(50f, p.CoordXFromIdx(0, 1000));
        Assert.Equal(300f, p.CoordXFromIdx(500, 1000));
        Assert.Equal(550f, p.CoordXFromIdx(1000, 1000));
        // the click at a point's pixel finds that point back (TrovaIdxPlot formula)
        int deltaxDiv = p.Width - p.BorderLeft - p.BorderRight;
        int x = (int)System.Math.Ceiling(p.CoordXFromIdx(250, 1000));
        Assert.Equal(250, (int)((1000.0 / deltaxDiv) * (x - p.BorderLeft)));
    }

    // RefLevel at BorderTop, NDivY divisions of dB/div down to Height - BorderBottom, clipped outside.
    [Fact]
    public void LevelMapsToYFromReferenceLevelAndDbPerDiv()
    {
        double oldRef = GlobalVar.RefLevel.UiVal; int oldIdx = GlobalVar.dBPerDivIdx.UiVal, oldDiv = GlobalVar.NDivY.UiVal;
        try
        {
            GlobalVar.RefLevel.UiVal = -20; GlobalVar.dBPerDivIdx.UiVal = 3; GlobalVar.NDivY.UiVal = 8; // 10 dB/div
            var p = new FastPlotter { Width = 400, Height = 430, BorderTop = 30, BorderBottom = 0 };
            Assert.Equal(30f, p.CoordYFromLevel(-20));
            Assert.Equal(80f, p.CoordYFromLevel(-30));
            Assert.Equal(430f, p.CoordYFromLevel(-100));
            Assert.Equal(30f, p.CoordYFromLevel(10));
            Assert.Equal(430f, p.CoordYFromLevel(-200));
        }
        finally { GlobalVar.RefLevel.UiVal = oldRef; GlobalVar.dBPerDivIdx.UiVal = oldIdx; GlobalVar.NDivY.UiVal = oldDiv; }
    }

    // fMain.7 calls AddData once per point of the window (PointDiv[SpectrumPoint] points) and sizes the
    // holds to Ydata.Length: a sweep fills Ydata and the next one starts again at 0.
    [Fact]
    public void AddDataWrapsAfterOneSweepWindow()
    {
        int oldPoint = GlobalVar.SpectrumPoint.UiVal;
        try
        {
            GlobalVar.SpectrumPoint.UiVal = 0;
            var p = new FastPlotter();
            int n = GlobalVar.PointDiv[0];
            for (int i = 0; i <= n; i++) p.AddData(i);
            Assert.Equal(n, p.Ydata.Length);
            Assert.Equal(new double[] { n, 1, 2 }, new[] { p.Ydata[0], p.Ydata[1], p.Ydata[2] });
            GlobalVar.SpectrumPoint.UiVal = 1;
            p.AddData(-50);
            Assert.Equal(GlobalVar.PointDiv[1], p.Ydata.Length);
            Assert.Equal(-50, p.Ydata[0]);
        }
        finally { GlobalVar.SpectrumPoint.UiVal = oldPoint; }
    }

    [Fact]
    public void WaterfallColourSpansMinToMaxControlValues()
    {
        int oldMin = GlobalVar.MinValControlWaterfall, oldMax = GlobalVar.MaxValControlWaterfall;
        try
        {
            GlobalVar.MinValControlWaterfall = -120; GlobalVar.MaxValControlWaterfall = -40;
            Assert.Equal(Color.Blue.ToArgb(), EvrivexWaterfall.ColorFromLevel(-120).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), EvrivexWaterfall.ColorFromLevel(-150).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), EvrivexWaterfall.ColorFromLevel(-40).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), EvrivexWaterfall.ColorFromLevel(0).ToArgb());
        }
        finally { GlobalVar.MinValControlWaterfall = oldMin; GlobalVar.MaxValControlWaterfall = oldMax; }
    }

    // Start_dB at the centre, Stop_dB on the outer circle, levels outside kept on the diagram.
    [Fact]
    public void PolarRadiusSpansStartToStopDb()
    {
        var p = new EvrivexPolarPlot { Start_dB = -40, Stop_dB = 0 };
        Assert.Equal(0f, p.RadiusFromLevel(-40, 200));
        Assert.Equal(100f, p.RadiusFromLevel(-20, 200));
        Assert.Equal(200f, p.RadiusFromLevel(0, 200));
        Assert.Equal(0f, p.RadiusFromLevel(-60, 200));
        Assert.Equal(200f, p.RadiusFromLevel(5, 200));
    }
}
