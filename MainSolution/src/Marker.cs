namespace MainSolution
{
    /// <summary>
    /// Trace marker: state, frequency (AbscissaValue in AbscissaUnit), index of the plot
    /// point (FreqOCTAIdx) and the level read there (OrdinateValue: Real the trace, Imag the max
    /// hold). Saved and loaded as text by GlobalVar.Generate/LoadMkStatusString.
    /// </summary>
    public class Marker
    {
        public enum FormatTypeEnum
        {
            LOG_MAG = 0
        }

        /// <summary>
        /// Level read at the marker.
        /// </summary>
        public class OrdinateData
        {
            public double Real;
            public double Imag;
        }

        public bool Enabled = false;
        public bool Selected = false;
        public bool DeltaEnable = false;
        public FormatTypeEnum FormatType = FormatTypeEnum.LOG_MAG;
        public double AbscissaValue = 0;
        public string AbscissaUnit = "MHz";
        public OrdinateData OrdinateValue = new OrdinateData();
        public string OrdinateUnit = "dB";
        public string DisplayString = "";

        /// <summary>
        /// Point index; callers check it against the plot length, so it is not limited here.
        /// </summary>
        public IntParameter FreqOCTAIdx = new IntParameter(0, 0, 1, int.MaxValue, int.MinValue);
    }
}
