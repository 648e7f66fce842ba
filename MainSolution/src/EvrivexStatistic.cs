using System;
using System.Diagnostics;

namespace MainSolution
{
    /// <summary>
    /// Running statistic: every value assigned to Value is added to the running count, minimum,
    /// maximum, mean (AVG) and dispersion (variance, Disp); _timer measures the time since RestartCalc.
    /// </summary>
    public class EvrivexStatistic
    {
        private double value;
        private double sum;
        private double sumSquares;

        public double Counter { get; private set; }
        public double MinVal { get; private set; }
        public double MaxVal { get; private set; }
        public float AVG { get; private set; }
        public double Disp { get; private set; }
        public Stopwatch _timer = new Stopwatch();

        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                if (Counter == 0 || value < MinVal)
                    MinVal = value;
                if (Counter == 0 || value > MaxVal)
                    MaxVal = value;
                Counter++;
                sum += value;
                sumSquares += value * value;
                double mean = sum / Counter;
                AVG = (float)mean;
                // population variance; can come out a hair below 0 from rounding
                Disp = Math.Max(0, sumSquares / Counter - mean * mean);
            }
        }

        public double Standard_Deviation()
        {
            return Math.Sqrt(Disp);
        }

        /// <summary>
        /// Clears the statistic and restarts the timer.
        /// </summary>
        public void RestartCalc()
        {
            value = 0;
            sum = 0;
            sumSquares = 0;
            Counter = 0;
            MinVal = 0;
            MaxVal = 0;
            AVG = 0;
            Disp = 0;
            _timer.Restart();
        }
    }
}
