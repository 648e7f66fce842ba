namespace MainSolution
{
    /// <summary>
    /// Sub receivers: per sub receiver, active flag, tuning frequency (MHz), filter index,
    /// CP time, level trigger (enable, timeout, value).
    /// </summary>
    public class SubReceiverInfo
    {
        public bool[] isActive;
        public double[] tuningFreq;
        public short[] BwIdx;
        public int[] CP_TimeSub;
        public bool[] TrigEnable;
        public short[] TrigTimeout;
        public double[] TrigValue;

        public SubReceiverInfo(int nSub)
        {
            isActive = new bool[nSub];
            tuningFreq = new double[nSub];
            BwIdx = new short[nSub];
            CP_TimeSub = new int[nSub];
            TrigEnable = new bool[nSub];
            TrigTimeout = new short[nSub];
            TrigValue = new double[nSub];
        }
    }
}
