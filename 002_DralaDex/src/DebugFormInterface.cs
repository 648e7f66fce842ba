namespace DralaDex
{
    public delegate int CloseDebugDelegate();

    /// <summary>
    /// Callback di fMain per la finestra di debug (fDebug).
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
