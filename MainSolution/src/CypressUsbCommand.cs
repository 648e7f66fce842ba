/*
 * Holds the fields of one vendor control request for a Cypress USB device: the request type byte,
 * request code, 16-bit value and index, and a data buffer with its length. EEPROM requests reuse
 * Value as the EEPROM address and split Index into a low byte (EEcs) and a high byte (EEbxaddr).
 */
namespace MainSolution {
    /** 
   * The CypressUsbCommand class describes a request for communication via Cypress USB Rev.2 interface.
   * The class defines the transmission parameters.
   *
   * @class CypressUsbCommand
   */

    public class CypressUsbCommand
    {
        public const int TYPE_GENERIC_COMMAND = 0;
        public const int TYPE_EEPROM_COMMAND = 1;

        /* To sets request */
        public const byte VENDOR_REQUEST_OUT = 0x40;

        /* To get request */
        public const byte VENDOR_REQUEST_IN = 0xC0;

        public const byte REQUEST_CODE_EEPROM = 0xA2;

        public ushort len;
        public byte[] data;


        public int LenForDebug
        { get; set; }

        /*
         * 0 - CYPRESS USB Generic command
         * 1 - CYPRESS USB EEPROM command
         */
        public int Type
        { get; set; }

        public int Direction
        {
            get
            {
                // Bit 7 of the request type byte marks device-to-host transfers, so
                // VENDOR_REQUEST_IN (0xC0) gives 1 and VENDOR_REQUEST_OUT (0x40) gives 0.
                if ((this.Request & 128) > 0)
                    return 1;
                return 0;
            }
        }

        public byte Request
        { get; set; }

        public byte RequestCode
        { get; set; }

        public ushort Value
        { get; set; }

        public ushort Index
        { get; set; }

        public byte EEcs
        {
            get
            {
                return (byte)(this.Index & (ushort)0xFF);
            }
            set
            {
                // ORs into Index instead of replacing the low byte, so bits already set stay set;
                // for example, Index 0x0101 with value 0x02 becomes 0x0103.
                this.Index |= value;
            }
        }
        public byte EEbxaddr
        {
            get
            {
                return (byte)((this.Index >> 8) & 0xFF);
            }
            set
            {
                // Shifts the byte into the high half of Index and ORs it in, which also keeps any
                // bits already set there.
                this.Index |= (ushort)(value << 8);
            }
        }
        public ushort EEaddr
        {
            get
            {
                return this.Value;
            }
            set
            {
                this.Value = value;
            }
        }
    }
}
