namespace MainSolution
{
    /// <summary>
    /// Types of the tuning table read from the EEPROM.
    /// </summary>
    public class EEpromTypes
    {
        /// <summary>
        /// Errors of TuningFreqXmlfile.ReadAndConvertEEpromBytesToTable; they differ from
        /// GlobalVar.EepromError, as both are tested in one switch (fMain.AppTabs).
        /// </summary>
        public enum EepromError
        {
            NULL = -1,
            NOT_ALIGNED_DATA = -2
        }
    }
}
