namespace MainSolution {
    /// <summary>
    /// Integer setting: UiVal is what the UI asks for, HwVal what was last sent to the hardware.
    /// Like DoubleParameter, the setters keep both values within MinVal..MaxVal; the constructors store the starting values as given, without clamping.
    /// </summary>
    public class IntParameter
    {
        public int MaxVal;
        public int MinVal;
        public int MaxStep;
        public int MinStep;
        public int IncrStep;

        private int uiVal;
        private int hwVal;

        #region Properties

        public int UiVal
        {
            get
            {
                return uiVal;
            }
            set
            {
                if (value > MaxVal)
                    uiVal = MaxVal;
                else if (value < MinVal)
                    uiVal = MinVal;
                else
                    uiVal = value;
            }
        }

        public int HwVal
        {
            get
            {
                return hwVal;
            }
            set
            {
                if (value > MaxVal)
                    hwVal = MaxVal;
                else if (value < MinVal)
                    hwVal = MinVal;
                else
                    hwVal = value;
            }
        }

        #endregion

        /// <summary>
        /// (ui, hw, step, max, min): the step is fixed, so it is both the smallest and the largest step.
        /// </summary>
        public IntParameter(int UiVal, int HwVal, int IncrStep, int MaxVal, int MinVal)
            : this(UiVal, HwVal, IncrStep, MaxVal, MinVal, IncrStep, IncrStep)
        {
        }

        /// <summary>
        /// (ui, hw, step, max, min, maxStep, minStep), the same order as DoubleParameter.
        /// </summary>
        public IntParameter(int UiVal, int HwVal, int IncrStep, int MaxVal, int MinVal, int MaxStep, int MinStep)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;

            this.MaxStep = MaxStep;
            this.MinStep = MinStep;

            // the starting values are not clamped
            uiVal = UiVal;
            hwVal = HwVal;
            this.IncrStep = IncrStep;
        }
    }
}
