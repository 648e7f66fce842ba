namespace DralaDex
{
    /// <summary>
    /// Polar diagram legend: number of lines, their colours
    /// ("R,G,B;…") and LAC labels ("lac;…").
    /// </summary>
    public class clsPOLreport
    {
        public long idProgetto { get; set; }
        public long idSessione { get; set; }
        public int lines { get; set; }
        public string colors { get; set; }
        public string lacs { get; set; }

        public clsPOLreport(long idProgetto, long idSessione, int lines, string colors, string lacs)
        {
            this.idProgetto = idProgetto;
            this.idSessione = idSessione;
            this.lines = lines;
            this.colors = colors;
            this.lacs = lacs;
        }
    }
}
