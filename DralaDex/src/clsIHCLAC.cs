namespace DralaDex
{
    /// <summary>
    /// Expert report row: one point, its CP per
    /// LAC ("lac;lac;…" in top, "cp;cp;…" in values) and the colour of each value ("R,G,B;…").
    /// </summary>
    public class clsIHCLAC
    {
        public long idProgetto { get; set; }
        public int ID { get; set; }
        public string top { get; set; }
        public string values { get; set; }
        public string color { get; set; }

        public clsIHCLAC(long idProgetto, int ID, string top, string values, string color)
        {
            this.idProgetto = idProgetto;
            this.ID = ID;
            this.top = top;
            this.values = values;
            this.color = color;
        }
    }
}
