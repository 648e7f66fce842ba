namespace MainSolution
{
    /// <summary>
    /// Log message index: the result code of a command (0 = none/ok, negative = error)
    /// or USERS for text written by the user interface.
    /// </summary>
    public enum LogIndex
    {
        NONE = 0,
        USERS = 1
    }
}
