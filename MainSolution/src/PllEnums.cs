namespace MainSolution
{
    /// <summary>
    /// Operating mode of PLL 1 (GlobalVar.pll1OpMode), range Disable..FreqHoppingMode2; it holds
    /// the pllOpMode values sent to the PLL board.
    /// </summary>
    public enum pll1OpModeEnum
    {
        Disable = 0,
        FreqHoppingMode2 = 2
    }

    /// <summary>
    /// PLL mode sent to the board: integer-N "OP20;", fractional-N "OP10;"
    /// (values as PLLconstants.OP_MODE__MANUAL_INT / _FRAC).
    /// </summary>
    public enum pllOpMode
    {
        IntegerN = 1,
        FractioanlN = 2
    }

    /// <summary>
    /// Mode of the down-converter's local oscillator (PLLModeString, PLLdownConverterClass.Mode).
    /// </summary>
    public enum pllMode
    {
        cf_fixed = 0,
        cf_var = 1,
        pllModeGpsDisciplined = 2
    }

    /// <summary>
    /// State of the queued commands for the PLL board and for the Cypress (statePPMCommand,
    /// stateCyCommand in fMain): SWEEP_INIT sends the whole queue, SWEEP_NEXT / SWEEP_MAIN send one
    /// command per pass (stopping at the end / wrapping around), STOP ends the sweep.
    /// </summary>
    public enum pllStatus
    {
        SWEEP_INIT = 0,
        IDLE = 1,
        STOP = 2,
        SWEEP_NEXT = 3,
        SWEEP_MAIN = 4
    }

    /// <summary>
    /// The same state as the service commands see it (fMain.CalibrationPpmAndLog): START_CALIB is the state before
    /// the first batch (-1), READY the idle engine, IDLE a single batch to send at once,
    /// START_SWEEP_STOP / START_SWEEP_RUN a sweep that stops at the end / runs round.
    /// </summary>
    public enum PPMStatus
    {
        START_CALIB = -1,
        IDLE = (int)pllStatus.SWEEP_INIT,
        READY = (int)pllStatus.IDLE,
        STOP = (int)pllStatus.STOP,
        START_SWEEP_STOP = (int)pllStatus.SWEEP_NEXT,
        START_SWEEP_RUN = (int)pllStatus.SWEEP_MAIN
    }
}
