namespace DralaDex
{
    /// <summary>
    /// TETRA statistics of a channel read from the device (command 0x18).
    /// The device gives the constellation (vector) error in hundredths of a percent and the
    /// frequency error in Hz; _verr_perc and _ferr_Hz hold them in % and Hz. Sync, delay and CRC
    /// counters are not shown by the program.
    /// </summary>
    public class tetra_statistics_verr
    {
        public double _verr_perc;
        public int _ferr_Hz;

        public void Set(int consterr, int synczerr, int tdelayerr, int pfreqerr, int crc)
        {
            _verr_perc = consterr / 100.0;
            _ferr_Hz = pfreqerr;
        }
    }
}
