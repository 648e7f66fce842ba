namespace DralaDex
{
    /// <summary>
    /// Antenna of the panorama report: description and omni flag
    /// (1 omni, 0 directional, as tblAntenne.omni).
    /// </summary>
    public class clsANTreport
    {
        public long idProgetto { get; set; }
        public string antenna { get; set; }
        public int omni { get; set; }

        public clsANTreport(long idProgetto, string antenna, int omni)
        {
            this.idProgetto = idProgetto;
            this.antenna = antenna;
            this.omni = omni;
        }
    }
}
