namespace MainSolution
{
    /// <summary>
    /// Downlink usage of the main cell (tetra_main._dl_usage decoded by the device).
    /// </summary>
    public enum DownLinkUsage
    {
        DL_USAGE__ACCESS_ASSIGNAMENT = 0,
        DL_USAGE__TM_DATA = 1,
        DL_USAGE__ASSIGMENT = 2,
        DL_USAGE__TRAFFIC = 3,
        DL_USAGE__ANNOUNCED_CELL_RESELECT_PARAMETERS = 4
    }

    /// <summary>
    /// TetraInfo.FLAGS bit of each DownLinkUsage. Bits 0-1 hold the secondary channel check,
    /// so the masks start at bit 2; 0x40 (announced cell) marks a station that is not a new network.
    /// </summary>
    public enum DownLinkUsageMask
    {
        DL_USAGE_MASK__ACCESS_ASSIGNAMENT = 0x04,
        DL_USAGE_MASK__TM_DATA = 0x08,
        DL_USAGE_MASK__ASSIGMENT = 0x10,
        DL_USAGE_MASK__TRAFFIC = 0x20,
        DL_USAGE_MASK__ANNOUNCED_CELL_RESELECT_PARAMETERS = 0x40
    }
}
