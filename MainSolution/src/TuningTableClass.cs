using System.Collections.Generic;

namespace MainSolution
{
    /// <summary>
    /// Tuning table (GlobalVar.tuningTable), filled from the EEPROM or from TuningTable.xml.
    /// </summary>
    public class TuningTableClass
    {
        public List<TuningTableRecord> Table = new List<TuningTableRecord>();

        /// <summary>
        /// Index of the first row whose band holds freq (given in unit), -1 if none.
        /// </summary>
        public int FindRow(double freq, string unit)
        {
            double freqMHz = GlobalVar.FormatToMHz(freq, unit);
            for (int i = 0; i < Table.Count; i++)
            {
                double f = GlobalVar.FormatFromMHz(freqMHz, Table[i].Unit);
                if (f >= Table[i].FreqStart && f <= Table[i].FreqStop)
                    return i;
            }
            return -1;
        }
    }
}
