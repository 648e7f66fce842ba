// Stand-in for the antenna rotor's driver (PNA4500RotoreInterface.RotorInterface), which talks to the
// rotor controller on a serial port and is not available here. It keeps the rotor in memory: _rotGoTo
// sets the angle asked, and every _rotStatus call moves the position one step toward it and reports it.
namespace PNA4500RotoreInterface
{
    public class RotorInterface
    {
        /// <summary>Degrees moved on every status poll.</summary>
        public const short STEP_DEG = 5;
        /// <summary>End stops of the rotor, in degrees.</summary>
        public const short LEFT_LIMIT_DEG = 0;
        public const short RIGHT_LIMIT_DEG = 360;

        #region Settings and state read by the program
        /// <summary>Rotor site index for the driver.</summary>
        public short _rotIndex = 0;
        public bool _rotEnabled = false;
        /// <summary>Serial port of the rotor controller.</summary>
        public string _rotCOM = "";
        public bool _rotOpened { get; private set; }
        /// <summary>Last angle reported, -1 until the first status.</summary>
        public short _CP_DegRotor = -1;
        /// <summary>Command for the next slot of the measurement thread: 0 status, 1 stop, 2 go to.</summary>
        public int _nextcmd = 0;
        /// <summary>Command queued by the user interface, promoted to _nextcmd after a status.</summary>
        public int _nextcmdgo = 0;
        #endregion

        private short position = 0;
        private short target = 0;

        /// <summary>
        /// Opens the rotor on _rotCOM and returns its position. 0 ok, -1 no port named.
        /// </summary>
        public int _rotOpen(out short pos)
        {
            pos = position;
            if (string.IsNullOrEmpty(_rotCOM))
                return -1;
            _rotOpened = true;
            target = position;
            return 0;
        }

        /// <summary>
        /// Asks the rotor to turn to deg (limited to the end stops). 0 ok, -1 not open.
        /// </summary>
        public int _rotGoTo(int deg)
        {
            if (!_rotOpened)
                return -1;
            if (deg < LEFT_LIMIT_DEG) deg = LEFT_LIMIT_DEG;
            if (deg > RIGHT_LIMIT_DEG) deg = RIGHT_LIMIT_DEG;
            target = (short)deg;
            return 0;
        }

        /// <summary>
        /// Stops the rotor where it is. 0 ok, -1 not open.
        /// </summary>
        public int _rotStop()
        {
            if (!_rotOpened)
                return -1;
            target = position;
            return 0;
        }

        /// <summary>
        /// Moves one step toward the angle asked and reports the position, the end stops and whether
        /// the rotor is still turning (1) or not (0). Returns 1 (angle valid), -1 not open.
        /// </summary>
        public int _rotStatus(ref short current, ref short left, ref short right, ref short working)
        {
            if (!_rotOpened)
                return -1;

            int diff = target - position;
            if (diff > STEP_DEG) diff = STEP_DEG;
            if (diff < -STEP_DEG) diff = -STEP_DEG;
            position = (short)(position + diff);

            current = position;
            left = LEFT_LIMIT_DEG;
            right = RIGHT_LIMIT_DEG;
            working = (short)(position != target ? 1 : 0);
            return 1;
        }
    }
}
