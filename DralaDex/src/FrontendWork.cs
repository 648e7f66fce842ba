namespace DralaDex
{
    /// <summary>
    /// Working states of a front-end entry (GlobalVar.FrontendWork.state[i].UiVal).
    /// FE_READY (0): the entry is under calibration and waits for values; FE_BUSY (-1): the loop
    /// of fMain.HwVariables sends the entry's normal front-end command (same values as
    /// fMain.MarkersAndServiceInterface writes).
    /// </summary>
    public static class FrontendWork
    {
        public enum frontEndState
        {
            FE_BUSY = -1,
            FE_READY = 0,
        }
    }
}
