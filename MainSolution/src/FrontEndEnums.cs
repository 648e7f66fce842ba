namespace MainSolution
{
    /// <summary>
    /// Selected reference oscillator (GlobalVar.Encode/DecodeXoscilltor): XOSC1 = 0, XOSC2 = 1,
    /// PLL = 2. The other names are the same three choices as other parts of the program call them
    /// (front-end slots 3/4, 5/6 and 15/16 of the default table in fMain.cs).
    /// </summary>
    public enum oscIndex
    {
        xosc1 = 0,
        xosLO = xosc1,
        RF_OSCILLATOR_TYPE_SAW_OSC = xosc1,
        xosc2 = 1,
        xosMED = xosc2,
        RF_OSCILLATOR_TYPE_LOW_NOISE_SAW_OSC = xosc2,
        pll = 2,
        xosHI = pll,
        RF_OSCILLATOR_TYPE_VCXO = pll
    }

    /// <summary>
    /// Preamplifier code, the code GlobalVar.DecodePreamplifer takes and EncodePreamplifer
    /// gives back: 0 preamplifier in line, 1 out, 2 the 12 dB high band amplifier.
    /// </summary>
    public enum PreAmplifierIndex
    {
        Inactive = 0,
        OutOfLine = 1,
        Active12dB = 2
    }

    /// <summary>
    /// GPS antenna (GlobalVar.Encode/DecodeGpsAntenna); 0 = off.
    /// </summary>
    public enum GPSAntIndex
    {
        Active = 1,
        Passive = 2
    }

    /// <summary>
    /// Position of the entries in the front-end table (defaultFrontEndTable, fMain.cs):
    /// 0 base band frequency offset, 1 base band frequency tuning, 2 base band level, 3/4 XOSC1
    /// frequency/level, 5/6 XOSC2, 7/8 preamplifier off/on, 9 prefilter, 15/16 PLL+XOSC1, 18/19
    /// attenuator off/on. Several names, from different parts of the program, point to one slot.
    /// </summary>
    public enum FrontEndIndex
    {
        ExtIOClkFreqCorr = 0,
        SawCalibrationFrequency = 0,
        ClockFrequency = 1,
        OctaBBandLevCal = 2,

        SawFrequency = 3,
        SawCalibrationLevel = 3,
        OCTA_IF1filtbandw20M = 3,
        SawLevel = 4,
        SawFrequOffset = 4,
        OCTA_IF1filtBypassATT = 4,

        LowNoiseSawFrequency = 5,
        LowNoiseSawCalibrationLevel = 5,
        OCTA_IF1filtbandw20Mbypass = 5,
        LowNoiseSawLevel = 6,
        LowNoiseSawFrequOffset = 6,
        OCTA_IF1filtBypass = 6,

        MainAmplifier = 8,
        MainAmplifierLevel = 8,
        OCTA_IF2filtFreq008 = 8,
        IF1AtIF2Input = 9,
        IF1at622 = 9,
        OCTA_IF2filtFreq02 = 9,

        OCXOFrequency = 15,
        OxcoCalibrationLevel = 15,
        OCTA_ExternalIF1file = 15,
        OCXOLevel = 16,
        OxcoFrequOffset = 16,
        ExtIOServFromBand = 16,

        Attenuator = 19,
        OCTA_IF2filtFreq2 = 19
    }

    /// <summary>
    /// State of a front-end table entry under calibration (FrontEndgroup.state):
    /// -1 off, 0 preset loaded, 1 value set, 2 write EEPROM, 3 read EEPROM; after the action the
    /// engine puts the entry in hwIDLE.
    /// </summary>
    public enum calibStatus
    {
        loadPreseted = 0,
        loadManual = 1,
        writeEeprom = 2,
        readEeprom = 3,
        hwIDLE = 4
    }
}
