using System;
using System.Collections.Generic;

namespace MainSolution
{
    /// <summary>
    /// Working front-end group (GlobalVar.FrontendWork): the table entries, their switches
    /// (enFrontEnd, indexed by MAIN.FRONT_END_ENUM = entry index) and, per entry, the calibration
    /// enable and the calibration state (calibStatus, -1 = off). Every UiVal/HwVal pair is sent to
    /// the hardware by the engine when they differ.
    /// </summary>
    public class FrontEndgroup
    {
        public List<FrontEndObj> frontEndInfo = new List<FrontEndObj>();
        public IntParameter[] enFrontEnd;
        public IntParameter[] enCalibration = new IntParameter[0];
        public IntParameter[] state = new IntParameter[0];

        public FrontEndgroup()
        {
            int n = Enum.GetValues(typeof(MAIN.FRONT_END_ENUM)).Length;
            enFrontEnd = new IntParameter[n];
            for (int i = 0; i < n; i++)
                enFrontEnd[i] = new IntParameter(0, 0, 1, 1, 0);
        }

        /// <summary>
        /// Adds an entry, calibration off.
        /// </summary>
        public void Add(FrontEndObj obj)
        {
            frontEndInfo.Add(obj);

            int n = frontEndInfo.Count;
            Array.Resize(ref enCalibration, n);
            enCalibration[n - 1] = new IntParameter(0, 0, 1, 1, 0);
            Array.Resize(ref state, n);
            state[n - 1] = new IntParameter(-1, -1, 1, (int)calibStatus.hwIDLE, -1);
        }
    }
}
