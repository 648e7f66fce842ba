namespace MainSolution
{
    /// <summary>
    /// Verso di incremento di un parametro / direction of a parameter step (DoubleParameter.Incr).
    /// </summary>
    public enum IncrDirection
    {
        Down = 0,
        Up = 1
    }
}
