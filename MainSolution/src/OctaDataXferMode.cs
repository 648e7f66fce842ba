namespace MainSolution
{
    /// <summary>
    /// Data transfer mode of the DLL, the value of GlobalVar.dllAcquisitionMode:
    /// 0 legacy (live), 1 play file, 2 record.
    /// </summary>
    public enum _OCTA_DATAXFER_MODE
    {
        OCTA_DATAXFER_MODE_LEGACY = 0,
        OCTA_DATAXFER_MODE_PLAYFILE = 1,
        OCTA_DATAXFER_MODE_REC = 2
    }
}
