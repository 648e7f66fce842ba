/*
 * Converts PLL settings between codes and the text names "cf_fixed"/"cf_var" and
 * "integer"/"fractional", and defines frequency limits and op_mode codes as constants. Each
 * converter holds one value and reports unknown values as "uncoded". Set ignores unknown text and
 * keeps the current value.
 */
namespace MainSolution {
    public class PLLModeString
    {

        private pllMode _mode;
        /// <summary>
        /// A new instance starts in cf_var mode.
        /// </summary>
        public PLLModeString()
            { _mode = pllMode.cf_var; }

        public PLLModeString(pllMode m)
            { _mode = m; }

        public string Get()
        {
            string buf = "";
            switch (_mode)
            {
                case pllMode.cf_fixed:
                    {
                        buf = "cf_fixed";
                        break;
                    }
                case pllMode.cf_var:
                    {
                        buf = "cf_var";
                        break;
                    }
                // Any other pllMode value is reported as "uncoded".
                default:
                    {
                        buf = "uncoded";
                        break;
                    }
            }
            return buf;
        }

        public void Set(string v)
        {
            switch (v)
            {
                case "cf_fixed": { _mode = pllMode.cf_fixed; break; }
                case "cf_var": { _mode = pllMode.cf_var; break; }
                // Unknown text leaves the mode unchanged and raises no error.
                default: { return; }
            }
        }

        public pllMode Mode
        { get { return _mode; } }
    }

    public class PLLconstants
    {

        public const long MIN_FREQ = 25000000L;               ///< 25MHz
        public const long MAX_FREQ = 6000000000L;              ///< 6GHz

        /* Reference frequency, Hz */
        public const long FREQ_REF__50MHz = 50000000L;             ///< 50MHz

        /* Frequency manual steps, Hz */
        public const long STEP_FREQ__1MHz = 1000000L;               ///< 1MHz

        /* Frequency limits for A & B cases, Hz */
        public const long FREQ_LIMIT__3000MHz = 3000000000L;            ///< 3000MHz
        /// <summary>
        /// Each limit is half the one before it, from 3000 MHz down to 46.875 MHz.
        /// </summary>
        public const long FREQ_LIMIT__1500MHz = 1500000000L;            ///< 1500MHz
        public const long FREQ_LIMIT__750_0MHz = 750000000L; ///< 750MHz
        public const long FREQ_LIMIT__375_0MHz = 375000000L;   ///< 375MHz
        public const long FREQ_LIMIT__187_5MHz = 187500000L;  ///< 187.5MHz
        public const long FREQ_LIMIT__93_75MHz = 93750000L;   ///< 93.75MHz
        public const long FREQ_LIMIT__46_875MHz = 46875000L; ///< 46.875MHz

        /* Client PLL op_mode */
        public const int OP_MODE__AUTO_CONFIG = 0;
        public const int OP_MODE__MANUAL_INT = 1;
        public const int OP_MODE__MANUAL_FRAC = 2;
        public const int OP_MODE__MANUAL_CONFIG = 3;
        public const int OP_MODE__DISABLED = -1;
    }

    public class PLLOpModeString
    {

        private int _opmode;
        /// <summary>
        /// Starts at OP_MODE__DISABLED, which Get reports as "uncoded".
        /// </summary>
        public PLLOpModeString()
            { _opmode = PLLconstants.OP_MODE__DISABLED; }

        public PLLOpModeString(int opm)
            { _opmode = opm; }

        public string Get()
        {
            string buf = "";

            switch (_opmode)
            {
                case PLLconstants.OP_MODE__MANUAL_INT:
                    {
                        buf = "integer";
                        break;
                    }
                case PLLconstants.OP_MODE__MANUAL_FRAC:
                    {
                        buf = "fractional";
                        break;
                    }
                // Only the two manual modes have names. AUTO_CONFIG, MANUAL_CONFIG and DISABLED
                // all read as "uncoded", and Set cannot select any of them.
                default:
                    {
                        buf = "uncoded";
                        break;
                    }
            }
            return buf;
        }

        public void Set(string v)
        {
            switch (v)
            {
                case "integer": { _opmode = PLLconstants.OP_MODE__MANUAL_INT; break; }
                case "fractional": { _opmode = PLLconstants.OP_MODE__MANUAL_FRAC; break; }
                // Unknown text, including "uncoded", leaves the op mode unchanged, so Get and Set
                // round-trip only for integer and fractional.
                default: { return; }
            }
        }

        public int Value
        { get { return _opmode; } }
    }
}
