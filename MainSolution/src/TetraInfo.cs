namespace MainSolution
{
    /// <summary>
    /// TETRA station found by the scan: scan frequency (Hz), level, station/network id,
    /// flags (bits 0-1 secondary channel, then DownLinkUsageMask), rotor degrees, main cell and
    /// neighbour cells as decoded by the device.
    /// </summary>
    public class TetraInfo
    {
        public uint FreqScan;
        public double LEV;
        public int ID;
        public int NET;
        public int FLAGS;
        public int DEG;
        public tetra_main main = new tetra_main();
        public tetra_neighbour neighbours = new tetra_neighbour();
    }
}
