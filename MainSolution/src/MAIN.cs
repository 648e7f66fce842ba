namespace MainSolution
{
    /// <summary>
    /// Constants of the main front end.
    /// </summary>
    public class MAIN
    {
        /// <summary>
        /// Front-end switches, index of FrontEndgroup.enFrontEnd; each one is the slot of the
        /// default front-end table (fMain.cs) whose I2C bits it switches: 3/4 XOSC1, 5/6 XOSC2,
        /// 15/16 PLL+XOSC1, 7/8 preamplifier off/on, 18/19 attenuator off/on, 10-12 GPS antenna.
        /// </summary>
        public enum FRONT_END_ENUM
        {
            enALCRef = 0,
            enLnaRef = 1,
            enGenRef = 2,
            selVCOXtal13p5 = 3,
            EnVCO1 = 4,
            selVCO1Xtal = 5,
            enXtal0_44_8 = 6,
            selAmplifier0 = 7,
            selAmplifier24 = 8,
            enGPSSwap = 9,
            selGPSAnt = 10,
            enGPSPwr_swap = 11,
            enTest3 = 12,
            enTest4 = 13,
            enTest5 = 14,
            enPLL1Ref = 15,
            enOSC_PLL_XTAL2 = 16,
            enFM_Run = 17,
            enAmp_LowBand = 18,
            enAmp_HighBand = 19
        }
    }
}
