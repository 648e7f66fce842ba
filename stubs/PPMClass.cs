// Stand-in (see README) for the driver of the PLL board (PPM, the down-converter LO), PPMClass: it answers the
// board's text commands as the simulated board of the scenario file (<pll firmware="..."/>; without it no
// board answers). Not part of the real product.
//
// Commands "XX…;" and replies "XX" + flag + data + ";"; flag ':' = done, '?' = unknown/malformed, '!' = failed:
//   VSM;              version       -> VS:<firmware>;          (board found: Initialized, HwInit, Power 1)
//   OP10; / OP20;     PLL op mode   -> OP:10; (fractional-N) / OP:20; (integer-N)
//   FMsddddddddddd;   LO1 frequency -> FM:sddddddddddd,LOCK YES; (s side band 1/0, 11-digit Hz; NO when out of range)
//   LK;               lock state    -> LK:YES; / LK:NO;
//   PW0; / PW1;       power         -> PW:0; / PW:1;           (power off unlocks)
//   CL0; / CL1;       calibration line -> CL:0; / CL:1;
using System;
using System.Globalization;
using PNA4500DllInterface;

namespace MainSolution
{
    /// <summary>
    /// PLL board driver. Locked, Power, HwInit, CalibLine: -1 unknown, 0 no, 1 yes.
    /// </summary>
    public class PPMClass
    {
        private readonly string firmware;   // null: no board

        public PPMClass()
        {
            ReceiverScenario sc = PNA4500DllInterfaceClass.CurrentScenario;
            firmware = sc.DevicePresent ? sc.PllFirmware : null;
            Locked = Power = HwInit = CalibLine = -1;
            Status = "";
        }

        #region State
        public bool Initialized { get; private set; }
        public bool Enabled { get; set; }
        public string Status { get; set; }
        public int Locked { get; private set; }
        public int Power { get; private set; }
        public int HwInit { get; private set; }
        public int CalibLine { get; private set; }
        public PLLdownConverterClass DownConverterFLO { get; set; }
        #endregion

        /// <summary>
        /// Sends one command and decodes
        /// the answer. Returns 0 when done, -1 when the third character of the reply is '?' or '!'.
        /// </summary>
        public int Sys_DecodeCommand(string cmd, ref string reply)
        {
            string c = cmd == null ? "" : cmd.Trim();
            string head = (c.Length >= 2 ? c.Substring(0, 2) : c.PadRight(2, '?')).ToUpperInvariant();
            string arg = c.Length > 3 && c.EndsWith(";") ? c.Substring(2, c.Length - 3) : "";
            string data = null;   // null: unknown or malformed command
            bool failed = false;

            if (firmware == null)
            {
                reply = head + "!;";
                Status = "PPM: no board answers " + c;
                return -1;
            }

            if (c == "VSM;")
            {
                Initialized = true;
                HwInit = 1;
                Power = 1;
                if (Locked < 0) Locked = 0;
                if (CalibLine < 0) CalibLine = 0;
                data = firmware;
            }
            else if (!Initialized)
                failed = true;
            else if (head == "OP" && (arg == "10" || arg == "20"))
                data = arg;
            else if (head == "FM" && arg.Length == 12 && (arg[0] == '0' || arg[0] == '1'))
            {
                ulong hz;
                if (ulong.TryParse(arg.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out hz))
                {
                    bool inRange = hz >= (ulong)PLLconstants.MIN_FREQ && hz <= (ulong)PLLconstants.MAX_FREQ;
                    Locked = (Power == 1 && inRange) ? 1 : 0;
                    failed = !inRange;
                    data = arg + ",LOCK " + (Locked == 1 ? "YES" : "NO");
                }
            }
            else if (c == "LK;")
                data = Locked == 1 ? "YES" : "NO";
            else if (head == "PW" && (arg == "0" || arg == "1"))
            {
                Power = arg == "1" ? 1 : 0;
                if (Power == 0) Locked = 0;
                data = arg;
            }
            else if (head == "CL" && (arg == "0" || arg == "1"))
            {
                CalibLine = arg == "1" ? 1 : 0;
                data = arg;
            }

            if (failed)
                reply = head + "!" + (data ?? "") + ";";
            else if (data == null)
                reply = head + "?;";
            else
                reply = head + ":" + data + ";";

            Status = "PPM " + c + " -> " + reply;
            return (failed || data == null) ? -1 : 0;
        }
    }
}
