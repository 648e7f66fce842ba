// Stand-in (see README) for the down-converter model of the PLL board driver (PLLdownConverterClass, held by
// PPMClass.DownConverterFLO): keeps the tuning values it is built with and gives the LO frequencies from them.
// Not part of the real product.

namespace MainSolution
{
    /// <summary>
    /// Down-converter (LO1) model. Every frequency it gives is in Hz.
    /// </summary>
    public class PLLdownConverterClass
    {
        #region Construction values (Hz)
        private readonly double referenceHz;     // PLL1 reference (nominal PLLconstants.FREQ_REF__50MHz)
        private readonly double tunedHz;         // frequency the board is tuned to (FM command)
        private readonly double if1Hz;           // IF1 of the tuning row
        private readonly double cfReferenceHz;   // LO reference of the tuning row
        #endregion

        /// <summary>
        /// reference, cf, cfReference and if1 in the tuning row's unit; sign is the LO1 side
        /// (+1 above, -1 below). The op mode belongs to the board (OP10;/OP20;) and changes no
        /// frequency here.
        /// </summary>
        public PLLdownConverterClass(double reference, double cf, double cfReference, double if1, int sign, pllMode ol1mode, string unit, int opMode)
        {
            referenceHz = GlobalVar.FormatToHz(reference, unit);
            tunedHz = GlobalVar.FormatToHz(cf, unit);
            cfReferenceHz = GlobalVar.FormatToHz(cfReference, unit);
            if1Hz = GlobalVar.FormatToHz(if1, unit);
            Sign = sign;
            Mode = ol1mode;
        }

        /// <summary>LO1 side band: +1 above the tuned frequency, -1 below (FM1/FM0).</summary>
        public int Sign { get; set; }

        public pllMode Mode { get; private set; }

        /// <summary>LO1 the board generates: tuned frequency ± IF1.</summary>
        public double CFreq
        {
            get { return tunedHz + Sign * if1Hz; }
        }

        /// <summary>LO reference of the tuning row.</summary>
        public double CFreqReference
        {
            get { return cfReferenceHz; }
        }

        /// <summary>
        /// LO1 error of a reference away
        /// from the nominal 50 MHz: 50.000050 MHz at LO1 400 MHz gives 400 Hz.
        /// </summary>
        public double ErrorFreq
        {
            get { return CFreq * (referenceHz - PLLconstants.FREQ_REF__50MHz) / PLLconstants.FREQ_REF__50MHz; }
        }

        /// <summary>Correction the GPS-disciplined reference gives back (the whole error); 0 otherwise.</summary>
        public double DeltaOLFreq
        {
            get { return Mode == pllMode.pllModeGpsDisciplined ? ErrorFreq : 0; }
        }
    }
}
