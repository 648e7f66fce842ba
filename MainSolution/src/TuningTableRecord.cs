namespace MainSolution
{
    /// <summary>
    /// Row of the tuning table: the band FreqStart..FreqStop it covers and, for that band, the
    /// down-converter settings (reference and IF frequencies, OL1 fixed or tuned, OL1 mode and
    /// sideband sign, IQ swap). Frequencies are in Unit.
    /// </summary>
    public class TuningTableRecord
    {
        public double FreqStart = 0;
        public double FreqStop = 0;
        public double CFReference = 0;
        public double IF1 = 0;
        public double IF2 = 0;
        public int IsOL1fixed = 0;      // 0: OL1 tuned by the PLL board, with its down-converter model (PPMClass.DownConverterFLO)
        public pllMode OL1mode = pllMode.cf_fixed;
        public int SignOL1 = 1;
        public int SwapIQ = 0;
        public string Unit = "MHz";

        public void Copy(TuningTableRecord r)
        {
            FreqStart = r.FreqStart;
            FreqStop = r.FreqStop;
            CFReference = r.CFReference;
            IF1 = r.IF1;
            IF2 = r.IF2;
            IsOL1fixed = r.IsOL1fixed;
            OL1mode = r.OL1mode;
            SignOL1 = r.SignOL1;
            SwapIQ = r.SwapIQ;
            Unit = r.Unit;
        }
    }
}
