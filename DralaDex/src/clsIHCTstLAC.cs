/*
 * Holds one report's header data as settable properties. The constructor copies each of its
 * seventeen arguments into the property of the same name. It does no checking or conversion, so
 * null or empty strings are stored as given.
 */
namespace DralaDex
{
    /// <summary>
    /// Report header: project, session, map image (pathImg + dscMappa), filter
    /// and units (ctlReport.Init).
    /// </summary>
    public class clsIHCTstLAC
    {
        /// <summary>
        /// Project and session keys are long values, and are kept exactly as the caller passes
        /// them.
        /// </summary>
        public long idProgetto { get; set; }
        public long idSessione { get; set; }
        public string pathImg { get; set; }
        public string dscMappa { get; set; }
        public string azienda { get; set; }
        public string progetto { get; set; }
        public string luogo { get; set; }
        public string utente { get; set; }
        public string note { get; set; }
        public string sessione { get; set; }
        public bool expert { get; set; }
        public string color { get; set; }
        /// <summary>
        /// The filter type and value stay plain strings and are not parsed here, so any format is
        /// accepted.
        /// </summary>
        public string filterType { get; set; }
        public string filterVal { get; set; }
        public string level { get; set; }
        public string units { get; set; }
        public string rx { get; set; }

        /// <summary>
        /// Most parameters are strings, so swapping two positional arguments still compiles;
        /// callers must keep exactly this order.
        /// </summary>
        public clsIHCTstLAC(long idProgetto, long idSessione, string pathImg, string dscMappa, string azienda, string progetto, string luogo,
            string utente, string note, string sessione, bool expert, string color, string filterType, string filterVal, string level,
            string units, string rx)
        {
            this.idProgetto = idProgetto;
            this.idSessione = idSessione;
            this.pathImg = pathImg;
            this.dscMappa = dscMappa;
            this.azienda = azienda;
            this.progetto = progetto;
            this.luogo = luogo;
            this.utente = utente;
            this.note = note;
            this.sessione = sessione;
            this.expert = expert;
            this.color = color;
            this.filterType = filterType;
            this.filterVal = filterVal;
            this.level = level;
            this.units = units;
            this.rx = rx;
        }
    }
}
