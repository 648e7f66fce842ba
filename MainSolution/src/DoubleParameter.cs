/*
 * Keeps a numeric setting shown to the user (UiVal) and one for hardware (HwVal), both held within
 * MinVal..MaxVal, together with a step size used to nudge the user value up or down. The step can
 * be set freely within MinStep..MaxStep or moved along an ascending preset list. Value and step
 * are saved to and loaded from a "value;step;" string. Only the property setters clamp; the
 * constructors and the string loaders write the step field directly.
 */
namespace MainSolution {
    public class DoubleParameter
    {
    
        public double MaxVal;
        public double MinVal;
        /// <summary>
        /// Ascending step sizes. Only the preset constructor sets this field, and SetIncrPreset
        /// needs it.
        /// </summary>
        double[] IncrPresets;
        public double MaxStep;
        public double MinStep;

        private double uiVal;
        private double hwVal;    
        private double incrStep;
        

        #region Properties

        public double UiVal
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

        public double HwVal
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

        public double IncrStep
        { 
            get
            {
                return incrStep;
            }
            set
            {
                if (value > MaxStep)
                    incrStep = MaxStep;
                else if (value < MinStep)
                    incrStep = MinStep;
                else
                    incrStep = value;
            } 
        }

        #endregion

        public DoubleParameter()
        {
        }

        /// <summary>
        /// Stores the arguments as given without clamping, so initial values outside the limits
        /// stay until the next property set.
        /// </summary>
        public DoubleParameter(double UiVal, double HwVal, double IncrStep, double MaxVal, double MinVal, double MaxStep, double MinStep)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;

            this.MaxStep = MaxStep;
            this.MinStep = MinStep;

            uiVal = UiVal;
            hwVal = HwVal;
            incrStep = IncrStep;
        }

        public DoubleParameter(double UiVal, double HwVal, double IncrStep, double MaxVal, double MinVal, double[] IncrPresets)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;
            this.IncrPresets = IncrPresets;

            // Takes the step limits from the first and last presets, which assumes the array is
            // non-empty and in ascending order.
            this.MaxStep = IncrPresets[IncrPresets.Length - 1];
            this.MinStep = IncrPresets[0];
            uiVal = UiVal;
            hwVal = HwVal;
            incrStep = IncrStep;
        }

        private void VerifyDoubleValue()
        {
            if (uiVal < MinVal)
                uiVal = MinVal;
            if (uiVal > MaxVal)
                uiVal = MaxVal;
        }

        public void Incr(IncrDirection IncrDir, double IncrCount)
        {
            double oIncrCount;
            // Example: a step of 0.5 and a count of 3 give 1.5, which is cut to MaxStep if larger.
            // A count of 0 still moves the value by MinStep.
            oIncrCount = IncrCount * incrStep;          // count incr step
            if (oIncrCount < MinStep)
                oIncrCount = MinStep;
            if (oIncrCount > MaxStep)
                oIncrCount = MaxStep;

            if (IncrDir == IncrDirection.Up)
            {
                // Goes through the UiVal setter, so the result is clamped to MinVal..MaxVal.
                UiVal += oIncrCount;
            }
            else
            {
                UiVal -= oIncrCount;
            }
        }

        public void SetIncrPreset(IncrDirection IncrDir, int IncrCount)
        {
            int localIndex = 0;
            // Counts below 1 still move one preset.
            if (IncrCount < 1)
                IncrCount = 1;

            // Finds where the current step sits in the presets. A step between two presets maps to
            // the lower one when going up and to the upper one when going down, so a move of one
            // lands on the next preset in that direction. Example: with presets {1,10,100,1000}
            // and a step of 50, up gives 100 and down gives 10. A step between the first two
            // presets keeps index 0, which has the same effect.
            if (incrStep <= IncrPresets[0])
                localIndex = 0;
            else if(incrStep >= IncrPresets[IncrPresets.Length - 1])
                localIndex = IncrPresets.Length - 1;
            else
                for (int i = 1; i < IncrPresets.Length - 1; i++)
                {
                    if (incrStep == IncrPresets[i])
                    {
                        localIndex = i;
                        break;
                    }
                    else if ((incrStep > IncrPresets[i]) && (incrStep < IncrPresets[i + 1]))
                    {
                        if (IncrDir == IncrDirection.Up)
                            localIndex = i;
                        else
                            localIndex = i + 1;
                        break;
                    }
                }
               
            if (IncrDir == IncrDirection.Up)
            {
                // Moves IncrCount presets and stops at either end of the list instead of going
                // past it.
                if ((localIndex + IncrCount) < IncrPresets.Length)
                    incrStep = IncrPresets[localIndex + IncrCount];
                else
                    incrStep = IncrPresets[IncrPresets.Length - 1];
            }
            else
            {
                if ((localIndex - IncrCount) >= 0)
                    incrStep = IncrPresets[localIndex - IncrCount];
                else
                    incrStep = IncrPresets[0];
            }
        }

        /// <summary>
        /// Загрузка параметра из строки параметров.
        /// При любой ошибке - игнорируем её, загружая параметр по умолчанию
        /// </summary>
        /// <param name="ParamStr"></param>
        public void LoadFromString(string ParamStr)
        {
            try
            {
                string[] buf = ParamStr.Split(';');
                // Expects "value;step;" parsed in the current culture. A failure is swallowed
                // after any earlier field has already changed; the value is clamped as it is
                // stored, so a missing step leaves it within MinVal..MaxVal. The step is not
                // checked against MinStep and MaxStep.
                UiVal = System.Convert.ToDouble(buf[0]);
                incrStep = System.Convert.ToDouble(buf[1]);
                VerifyDoubleValue();
            }
            catch { }
        }

        public void LoadIncrStepFromString(string ParamStr)
        {
            try
            {
                string[] buf = ParamStr.Split(';');
                // Reads only the second field. The step is not clamped to MinStep..MaxStep, and on
                // a parse failure it keeps its old value.
                incrStep = System.Convert.ToDouble(buf[1]);
            }
            catch { }
        }


        public string GetSettingsString()
        {
            // Formats with the current culture and a trailing separator, for example "1.5;0.1;",
            // which is the layout LoadFromString reads back.
            return string.Format("{0};{1};", uiVal.ToString(), incrStep.ToString());
        }
    }
}
