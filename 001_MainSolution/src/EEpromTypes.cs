namespace MainSolution
{
    /// <summary>
    /// Tipi della lettura della tabella di tuning dalla EEPROM.
    /// </summary>
    public class EEpromTypes
    {
        /// <summary>
        /// Errori di TuningFreqXmlfile.ReadAndConvertEEpromBytesToTable; they differ from
        /// GlobalVar.EepromError, as both are tested in one switch (fMain.2).
        /// </summary>
        public enum EepromError
        {
            NULL = -1,
            NOT_ALIGNED_DATA = -2
        }
    }
}
