namespace MainSolution
{
    /// <summary>
    /// Front-end table entry: its I2C command (null if none), its EEPROM place (null if
    /// none), its flag bit, description, unit and starting value.
    /// The unit says how the value is stored: Hz/kHz/MHz as Int32 Hz, dB as float, others are switches.
    /// </summary>
    public class FrontEndObj
    {
        public I2CCommand command;
        public EEpromSettings eesettings;
        private int flag;           // bit of the entry

        public string Descr { get; private set; }
        public string Unit { get; private set; }
        public double Value { get; set; }

        public FrontEndObj(I2CCommand command, EEpromSettings eesettings, int flag, string descr, string unit, double[] values)
        {
            this.command = command;
            this.eesettings = eesettings;
            this.flag = flag;
            Descr = descr;
            Unit = unit;
            // first given value, else 0
            Value = (values != null && values.Length > 0) ? values[0] : 0;
        }

        public bool IsFrequencyType
        {
            get { return Unit == "Hz" || Unit == "kHz" || Unit == "MHz"; }
        }

        public bool IsAmplitudeType
        {
            get { return Unit == "dB" || Unit == "dBm"; }
        }

        /// <summary>
        /// Number format of the value: whole numbers for Hz, two decimals for the other units.
        /// </summary>
        public string Format
        {
            get { return Unit == "Hz" ? "0" : "0.00"; }
        }
    }
}
