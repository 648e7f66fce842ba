namespace DralaDex
{
    /// <summary>
    /// IHC report row: level thresholds and colours
    /// ("Lev1=-59;0,255,0|Lev2=…", SetValue_IHC_sogliaMapReport).
    /// </summary>
    public class clsIHCRep
    {
        public long idProgetto { get; set; }
        public string soglie { get; set; }

        public clsIHCRep(long idProgetto, string soglie)
        {
            this.idProgetto = idProgetto;
            this.soglie = soglie;
        }
    }
}
