namespace MainSolution
{
    /// <summary>
    /// Direction of a parameter step (DoubleParameter.Incr).
    /// </summary>
    public enum IncrDirection
    {
        Down = 0,
        Up = 1
    }
}
