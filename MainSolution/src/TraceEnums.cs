namespace MainSolution
{
    /// <summary>
    /// Trace state. live is the name used at start-up for the spectrum (SPA) state.
    /// </summary>
    public enum TraceState
    {
        SPA = 0,
        live = SPA,
        WR = 1
    }

    /// <summary>
    /// Trace measure; its value picks the trace bit sent to the DLL (fMain.SpectrumHwCommands).
    /// peak and Mean are the start-up / default names of the peak and average measures.
    /// </summary>
    public enum TraceMeas
    {
        None = 0,
        PeakScanSpectrum = 1,
        peak = PeakScanSpectrum,
        AVScanSpectrum = 2,
        Mean = AVScanSpectrum,
        MinimumScanSpectrum = 3,
        AVMSScanSpectrum = 4
    }

    /// <summary>
    /// Power units of the trace.
    /// </summary>
    public enum TracePwrUnits
    {
        dBm = 0,
        dBuV = 1,
        dBuV_A = 2
    }
}
