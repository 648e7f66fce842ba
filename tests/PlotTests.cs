using MainSolution;
using Xunit;

// Rules the plot controls draw by, as fMain's callers rely on them.
public class PlotTests
{
    // fMain.VnaThreadLoop calls AddData once per point of the window (PointDiv[SpectrumPoint] points) and sizes the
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
}
