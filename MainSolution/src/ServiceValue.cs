namespace MainSolution
{
    /// <summary>
    /// Service reference value (e.g. the IF2 calibration frequency): name, unit, value.
    /// </summary>
    public class ServiceValue
    {
        private string name;
        public string Unit { get; private set; }
        public double Value { get; set; }

        public ServiceValue(string name, string unit, double[] values)
        {
            this.name = name;
            Unit = unit;
            Value = (values != null && values.Length > 0) ? values[0] : 0;
        }
    }
}
