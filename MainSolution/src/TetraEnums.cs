namespace MainSolution
{
    /// <summary>
    /// Panel mode, in the order of GlobalVar.MODE_panList.
    /// </summary>
    public enum MODEPAN
    {
        Generic = 0,
        TETRA = 1,
        DMR = 2,
        PMR = 3
    }

    /// <summary>
    /// Channel power (CP) averaging, in the order of GlobalVar.CP_ModeTypeList
    /// {MAX, AVG2, AVG8, AVG16}: MaxHold keeps the highest value, Fast/Stnd/Slow average with
    /// weight 1/2, 1/8, 1/16. Stored as int.
    /// </summary>
    public enum CP_Mode
    {
        MaxHold = 0,
        Fast = 1,
        Stnd = 2,
        AVG8 = Stnd,
        Slow = 3
    }

    /// <summary>
    /// Channel power view, in the order of GlobalVar.CP_ModeViewList {Off, Single, Multi};
    /// any other value is the multi-channel view.
    /// </summary>
    public enum CP_View
    {
        Disable = 0,
        hideCP = Disable,
        showSingleCP = 1
    }

    /// <summary>
    /// Search mode of the TETRA sweep (stored as int): the channel list (CPsearch), the
    /// threshold search over the whole band (Thr) or the channels set by hand (Manual).
    /// The other names are the ones other parts of the program use for the same modes.
    /// </summary>
    public enum Sweep_Mode
    {
        CPsearch = 0,
        Mean = CPsearch,
        Segmented_table = CPsearch,
        Thr = 1,
        SMS_SWEEP = Thr,
        Standard = Thr,
        Manual = 2
    }
}
