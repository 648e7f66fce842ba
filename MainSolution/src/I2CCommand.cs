namespace MainSolution
{
    /// <summary>
    /// Front-end I2C command: the control byte and the two data bytes written with WriteI2C.
    /// A command built from the default table carries the bits its entry switches (mask); Update
    /// sets or clears those bits in the data of the command that shares the same control byte, so
    /// entries on one control are merged into one bus write. Active-low bits are set when the entry
    /// is off.
    /// </summary>
    public class I2CCommand
    {
        private int address;        // device address
        private byte[] mask;        // bits driven by the entry
        private bool activeLow;     // bits are active low

        public byte Control { get; private set; }
        public byte[] Data { get; private set; }

        /// <summary>
        /// address, control byte, bits of data byte 0 and 1, whether the entry starts on, whether
        /// its bits are active low.
        /// </summary>
        public I2CCommand(int address, int control, int data0, int data1, bool enabled, bool activeLow)
        {
            this.address = address;
            this.activeLow = activeLow;
            Control = (byte)control;
            mask = new byte[] { (byte)data0, (byte)data1 };
            Data = new byte[mask.Length];
            Update(enabled, this);
        }

        /// <summary>
        /// Copy, with its own data bytes.
        /// </summary>
        public I2CCommand(I2CCommand cmd)
        {
            address = cmd.address;
            activeLow = cmd.activeLow;
            Control = cmd.Control;
            mask = (byte[])cmd.mask.Clone();
            Data = (byte[])cmd.Data.Clone();
        }

        /// <summary>
        /// Switches the bits of cmd on or off in this command's data.
        /// Returns false when cmd does not belong to this control byte (nothing changed).
        /// </summary>
        public bool Update(bool enable, I2CCommand cmd)
        {
            if (cmd == null || cmd.Control != Control)
                return false;

            bool set = cmd.activeLow ? !enable : enable;
            for (int i = 0; i < Data.Length && i < cmd.mask.Length; i++)
            {
                if (set)
                    Data[i] |= cmd.mask[i];
                else
                    Data[i] &= (byte)~cmd.mask[i];
            }
            return true;
        }
    }
}
