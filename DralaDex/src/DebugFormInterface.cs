namespace DralaDex
{
    public delegate int CloseDebugDelegate();

    /// <summary>
    /// fMain's callback for the debug window (fDebug).
    /// The debug form calls CloseDebug when it closes, so fMain clears its debug state.
    /// </summary>
    public class DebugFormInterface
    {
        public CloseDebugDelegate CloseDebug { get; private set; }

        public DebugFormInterface(CloseDebugDelegate closeDebug)
        {
            CloseDebug = closeDebug;
        }
    }
}
