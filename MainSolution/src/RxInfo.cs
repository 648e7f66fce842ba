namespace MainSolution
{
    /// <summary>
    /// TETRA receivers: per receiver, whether it is active (1) and its tuning frequency in Hz.
    /// </summary>
    public class RxInfo
    {
        public byte[] isActive;
        public uint[] tuningFreq;

        public RxInfo(int nRx)
        {
            isActive = new byte[nRx];
            tuningFreq = new uint[nRx];
        }
    }
}
