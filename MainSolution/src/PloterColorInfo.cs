using System.Drawing;

namespace MainSolution {

    /// <summary>
    /// Colours of a plotter, backed up before the print colours are set and restored afterwards.
    /// </summary>
    public class PloterColorInfo
    {
        public Color BkgColor { get; set; }
        public Color GridColor { get; set; }
        public Color RefLineColor { get; set; }
        public Color NoteColor { get; set; }
        public Color DataDrawColor1 { get; set; }
    }
}
