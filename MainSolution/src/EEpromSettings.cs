namespace MainSolution
{
    /// <summary>
    /// EEPROM place of a front-end entry: chip select/control (0x51), bytes per
    /// address, address, number of bytes.
    /// </summary>
    public class EEpromSettings
    {
        public byte eecontrol;
        public byte eeaddrbytenum;
        public ushort eeaddr;
        public int eelen;

        public EEpromSettings(int eecontrol, int eeaddrbytenum, int eeaddr, int eelen)
        {
            this.eecontrol = (byte)eecontrol;
            this.eeaddrbytenum = (byte)eeaddrbytenum;
            this.eeaddr = (ushort)eeaddr;
            this.eelen = eelen;
        }
    }
}
