namespace MainSolution
{
    /// <summary>
    /// Elemento dello storico delle misure sui grafici (GlobalVar.MeasureList); nothing reads it yet.
    /// </summary>
    public class PowerMeasureStruct
    {
    }
}
