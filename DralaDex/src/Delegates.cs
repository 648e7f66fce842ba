namespace DralaDex
{
    #region Delegates
    // Signatures used to marshal calls from the measurement thread onto the UI thread.
    public delegate void SetTxtDbg(string text);
    public delegate void SetTxtAndColorDbg(string text, int retval);
    public delegate void SetTxtAndUpdateDelegate(string text, bool update);
    public delegate void SetTxtAndUpdateCalibDelegate(string text, bool update, bool updateMk0forCalibration);
    public delegate void SetNumValueDelegate(int value);
    public delegate void SetIdxAndUpdateDelegate(int idx, bool update);
    public delegate void FlagChanged(bool flag);
    #endregion
}
