namespace MainSolution
{
    /// <summary>
    /// Item of the history of the plot measurements (GlobalVar.MeasureList); nothing reads it yet.
    /// </summary>
    public class PowerMeasureStruct
    {
    }
}
