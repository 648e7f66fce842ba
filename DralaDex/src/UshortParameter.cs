namespace DralaDex
{
    /// <summary>
    /// Ushort setting with a UI value and a HW value, like DoubleParameter/IntParameter.
    /// UiVal is what the UI set, HwVal what was last sent to the hardware; both are kept within
    /// MinVal..MaxVal by their setters (the constructor stores the start values as given).
    /// </summary>
    public class UshortParameter
    {
        public ushort MaxVal;
        public ushort MinVal;

        private ushort uiVal;
        private ushort hwVal;

        #region Properties

        public ushort UiVal
        {
            get { return uiVal; }
            set { uiVal = Clamp(value); }
        }

        public ushort HwVal
        {
            get { return hwVal; }
            set { hwVal = Clamp(value); }
        }

        #endregion

        public UshortParameter(ushort UiVal, int HwVal, int IncrStep, ushort MaxVal, int MinVal, int MaxStep, int MinStep)
        {
            this.MaxVal = MaxVal;
            this.MinVal = (ushort)MinVal;
            uiVal = UiVal;
            hwVal = (ushort)HwVal;
        }

        private ushort Clamp(ushort value)
        {
            if (value > MaxVal) return MaxVal;
            if (value < MinVal) return MinVal;
            return value;
        }
    }
}
