namespace DralaDex
{
    /// <summary>
    /// Panorama report row, one channel: the angles ("0;15;…")
    /// in top, per angle "cp,evm;" (or "max,avg,min;" for sub-receivers) in values, the omni values,
    /// the cell, and the strongest direction (degMax: -1 omni, -2 none).
    /// </summary>
    public class clsPANO
    {
        public long idProgetto { get; set; }
        public long idSessione { get; set; }
        public string top { get; set; }
        public string values { get; set; }
        public string omni { get; set; }
        public string evm { get; set; }
        public string frequency { get; set; }
        public int mnc { get; set; }
        public int lac { get; set; }
        public int ch { get; set; }
        public int degMax { get; set; }
        public string cpMax { get; set; }
        public string dirMax { get; set; }
        public string screenshot { get; set; }

        public clsPANO(long idProgetto, long idSessione, string top, string values, string omni, string evm, string frequency,
            int mnc, int lac, int ch, int degMax, string cpMax, string dirMax, string screenshot)
        {
            this.idProgetto = idProgetto;
            this.idSessione = idSessione;
            this.top = top;
            this.values = values;
            this.omni = omni;
            this.evm = evm;
            this.frequency = frequency;
            this.mnc = mnc;
            this.lac = lac;
            this.ch = ch;
            this.degMax = degMax;
            this.cpMax = cpMax;
            this.dirMax = dirMax;
            this.screenshot = screenshot;
        }
    }
}
