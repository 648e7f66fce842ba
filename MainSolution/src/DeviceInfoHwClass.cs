/*
 * Decodes a 106-byte device information block into identity strings, USB vendor and product IDs,
 * an interface format code, option bytes and rounded version numbers, and also turns numeric error
 * codes into message text. Each field is read from a fixed offset given by the DEVICE_HW_INFO_ADDR
 * constants, and each string ends at its first zero byte. InitializeDeviceInfoHw must run before
 * the public fields hold device data; until then they keep the constructor's zero and empty
 * values. IsInitialized tells whether the last call parsed the block.
 */
using System;
using System.Text;

namespace MainSolution {
    public class DeviceInfoHwClass
    {
        /// <summary>
        /// Total block size; the last field, the 4-byte DLL version at offset 102, ends exactly at
        /// byte 106.
        /// </summary>
        public const int DEVICE_HW_INFO_LENGTH = 106;
        /// <summary>
        /// Offsets are byte positions in the block, and the fields follow one another without gaps.
        /// The size of each string field is therefore the next offset minus its own; for the serial
        /// number that is 36 - 4 = 32 bytes.
        /// </summary>
        public const int DEVICE_HW_INFO_ADDR_VID = 0;   ///<      [2b]
        public const int DEVICE_HW_INFO_ADDR_PID = 2;   ///<      [2b]
        public const int DEVICE_HW_INFO_ADDR_SN = 4;    ///<     [32b]
        public const int DEVICE_HW_INFO_ADDR_NAME = 36; ///<     [16b]
        public const int DEVICE_HW_INFO_ADDR_COMPANY = 52; ///<    [16b]
        public const int DEVICE_HW_INFO_ADDR_MODEL = 68;    ///<    [16b]  
        public const int DEVICE_HW_INFO_ADDR_FORMAT = 84;   ///<  [4b]   
        public const int DEVICE_HW_INFO_ADDR_USB_VER = 88;  ///<   [4b]  
        public const int DEVICE_HW_INFO_ADDR_HW_VER = 92;   ///<   [4b]   
        public const int DEVICE_HW_INFO_ADDR_FPGA_VER = 96; ///<  [4b]    
        public const int DEVICE_HW_INFO_ADDR_OPT1 = 100;    ///<    [1b]
        public const int DEVICE_HW_INFO_ADDR_OPT2 = 101;    ///<    [1b]
        public const int DEVICE_HW_INFO_ADDR_DLL_VER = 102;


        public byte option1;		///< informazione ID da EEPROM USB

        public byte option2;		///< informazione ID da EEPROM USB

        public int Format;			///< Format interface:
                                    ///< 0x504e4152 - IF Analyzer support 'PNAR'
                                    ///< 0x494C434E - Settable Analog only support 'NCLI'
                                    ///< 0x4841424E - Settable Analog+Digital support 'NBAH'

        public ushort VID;			///< Vendor Id
                                    ///< 0x3B6A - [aka PNA4500Rotore]
                                    ///< 0x04B4 - [Cypress Semiconductor Corp.]
                                    ///< Default Vendor Id from Cypress
        public ushort PID;			///< Product Id
                                    ///< 0x2581 - [aka PNA4500Rotore]
                                    ///< 0x0079 - [User Vendor-Specified Product ID]
                                    ///< Default Product Id from Vendor

        public double UsbFwVersion;	///< Verion USB firmware

        public double HwVersion;		///< Verion HW

        public double FpgaFwVersion;	///< Verion FPGA firmware

        public double ExtIOmcDllVersion;	///< Verion extIOmcDll

        public string Name = "";	///< Device Name - max 16 charactes [hex10]

        public string Company = "";	///< SW Company Name - max 16 charactes [hex10]

        public string Model = "";	///< max 16 charactes [hex10]

        public string SerialNumber = "";	///< max 32 charactes [hex20]

        /// <summary>
        /// Becomes true only after every field has been read, and false on a size mismatch or if
        /// reading throws.
        /// </summary>
        public bool IsInitialized;		///< is \a true if Initialized 

        /// <summary>
        /// Built only when both Company and Name are non-empty; otherwise it keeps its previous
        /// value.
        /// </summary>
        public string FolderPath = "";

        public string NameProduct = "";

        /// <summary>
        /// Format and the string fields keep their field defaults, 0 and empty.
        /// </summary>
        public DeviceInfoHwClass()
        {
            VID = 0;
            PID = 0;

            option1 = 0;
            option2 = 0;
            UsbFwVersion = 0;
            HwVersion = 0;
            FpgaFwVersion = 0;
            ExtIOmcDllVersion = 0;
            IsInitialized = false;
        }

        /// <summary>
        /// Error codes other than -1 and 0 are single bits, so several can be ORed together into
        /// one value.
        /// </summary>
        public const int HW_NO_ERROR = 0x00;
        public const int EXTIO_ERROR_INIT_HW = 0x01; ///< 0x000000000000001
        public const int EXTIO_ERROR_HW_DATA_FORMAT = 0x02; ///< 0x000000000000010

        public const int EXTIO_ERROR_OPEN_HW = 0x04; ///< 0x000000000000100
        public const int EXTIO_ERROR_UNSUPPORTED_HW = 0x08; ///< 0x000000000001000
        public const int EXTIO_ERROR_WRONG_SN = 0x10; ///< 0x000000000010000

        // Port section
        public const int SERIAL_ERROR_PORT_NOT_FOUND = 0x0020; ///< 0x000000000100000
        public const int SERIAL_ERROR_OPEN_PORT = 0x0040; ///< 0x000000001000000
        public const int SERIAL_ERROR_INI_PORT = 0x0080; ///< 0x000000010000000
        public const int SERIAL_ERROR_INI_TIMEOUT = 0x0100; ///< 0x000000100000000

        // Class message
        public const int EXTIO_ERROR_DEVICE_INFO = 0x0200; ///< 0x000001000000000
        public const int EXTIO_ERROR_DEVICE_NOT_MATCH = 0x0400; ///< 0x000010000000000

        public const int CLASS_INIZIALIZE_ERROR = -1; ///< An error occurred during initializing class


        public string DecodingDeviceInfoHwError(int error)
        {
            string localErrorString="";
            // Matches exact values only. A combination of flags such as 0x05 falls to the default
            // and gives "EXTIO_ERROR." with code 00000005. HW_NO_ERROR yields an empty string, and
            // -1 prints as FFFFFFFF because X08 formats the two's-complement bits.
            switch (error)
            {
                case CLASS_INIZIALIZE_ERROR: // -1
                    localErrorString = string.Format("Class initialize error.\nCode:{0}", error.ToString("X08"));
                    break;

                case HW_NO_ERROR: // 0x00000000
                    break;
                    

                
                case EXTIO_ERROR_INIT_HW: // 0x00000001
                    localErrorString = string.Format("EXTIO_ERROR_INIT_HW.\nCode:{0}", error.ToString("X08"));
                    break;

                case EXTIO_ERROR_HW_DATA_FORMAT: // 0x00000002
                    localErrorString = string.Format("EXTIO_ERROR_HW_DATA_FORMAT.\nCode:{0}", error.ToString("X08"));
                    break;
 
                case EXTIO_ERROR_OPEN_HW: // 0x00000004
                    localErrorString = string.Format("EXTIO_ERROR_OPEN_HW.\nCode:{0}", error.ToString("X08"));
                    break;

                case EXTIO_ERROR_UNSUPPORTED_HW: // 0x00000008
                    localErrorString = string.Format("EXTIO_ERROR_UNSUPPORTED_HW.\nCode:{0}", error.ToString("X08"));
                    break;

                case EXTIO_ERROR_WRONG_SN: // 0x00000010
                    localErrorString = string.Format("EXTIO_ERROR_WRONG_SN.\nCode:{0}", error.ToString("X08"));
                    break;



                case SERIAL_ERROR_PORT_NOT_FOUND: // 0x00000020
                    localErrorString = string.Format("SERIAL_ERROR_PORT_NOT_FOUND.\nCode:{0}", error.ToString("X08"));
                    break;
                case SERIAL_ERROR_OPEN_PORT: // 0x00000040
                    localErrorString = string.Format("SERIAL_ERROR_OPEN_PORT.\nCode:{0}", error.ToString("X08"));
                    break;
                case SERIAL_ERROR_INI_PORT: // 0x00000080
                    localErrorString = string.Format("SERIAL_ERROR_INI_PORT.\nCode:{0}", error.ToString("X08"));
                    break;
                case SERIAL_ERROR_INI_TIMEOUT: // 0x00000100
                    localErrorString = string.Format("SERIAL_ERROR_INI_TIMEOUT.\nCode:{0}", error.ToString("X08"));
                    break;

                case EXTIO_ERROR_DEVICE_INFO: // 0x00000200
                    localErrorString = string.Format("EXTIO_ERROR_DEVICE_INFO.\nCode:{0}", error.ToString("X08"));
                    break;
                case EXTIO_ERROR_DEVICE_NOT_MATCH: // 0x00000400
                    localErrorString = string.Format("EXTIO_ERROR_DEVICE_NOT_MATCH.\nCode:{0}", error.ToString("X08"));
                    break;

                default:
                    {
                        localErrorString = string.Format("EXTIO_ERROR.\nCode:{0}", error.ToString("X08"));
                    }
                    break;
            }

            return localErrorString;
        }

        /// <summary>
        /// Return Version of device ExtIO extHWControl  
        /// </summary>
        /// <param name="Data">Data from device</param>
        /// <param name="DataSize">DataSize must be 106</param>
        /// <returns>value different from __0x0:  Error __
        /// __HW_NO_ERROR:0x0__ </returns>
        public int InitializeDeviceInfoHw(Byte[] Data, int DataSize)
        {
            int localInitializeResult = HW_NO_ERROR;

            // Both the stated size and the array's own length must be 106. On a mismatch nothing
            // is read, the fields keep their old values and -1 is returned.
            if ((DataSize != DEVICE_HW_INFO_LENGTH) || (Data.Length != DEVICE_HW_INFO_LENGTH))
            {
                localInitializeResult = CLASS_INIZIALIZE_ERROR;
                IsInitialized = false;
            }
            else
            {
                // A failure while reading only clears IsInitialized, and the method still returns
                // HW_NO_ERROR, so callers must check IsInitialized as well as the return code.
                // Fields read before the failure keep their new values.
                try
                {
                    // Each string ends at its first zero byte, or fills its field (up to the next
                    // field's address) when the device leaves no zero byte in it.
                    Int32 fieldLength = DEVICE_HW_INFO_ADDR_NAME - DEVICE_HW_INFO_ADDR_SN;
                    // Example: serial bytes 'A','B',0,... give fieldLength 2 and SerialNumber
                    // "AB". With no zero byte, all 32 bytes are used.
                    for (int i = DEVICE_HW_INFO_ADDR_SN; i < DEVICE_HW_INFO_ADDR_NAME; i++)
                    {
                        if (Data[i] == 0)
                        {
                            fieldLength = i - DEVICE_HW_INFO_ADDR_SN;
                            break;
                        }
                    }

                    ASCIIEncoding asciiSerialNumber = new ASCIIEncoding();
                    // ASCII decoding turns each byte above 0x7F into '?'.
                    SerialNumber = asciiSerialNumber.GetString(Data, DEVICE_HW_INFO_ADDR_SN, fieldLength);
                    
                    option1 = Data[DEVICE_HW_INFO_ADDR_OPT1];
                    option2 = Data[DEVICE_HW_INFO_ADDR_OPT2];

                    // BitConverter reads in the machine's byte order, which is little-endian on
                    // common platforms; there, bytes 0xB4,0x04 give VID 0x04B4.
                    VID = BitConverter.ToUInt16(Data, DEVICE_HW_INFO_ADDR_VID);
                    PID = BitConverter.ToUInt16(Data, DEVICE_HW_INFO_ADDR_PID);

                    // Name spans offsets 36 to 51, and the same zero-byte scan limits it to those
                    // 16 bytes.
                    fieldLength = DEVICE_HW_INFO_ADDR_COMPANY - DEVICE_HW_INFO_ADDR_NAME;
                    for (int i = DEVICE_HW_INFO_ADDR_NAME; i < DEVICE_HW_INFO_ADDR_COMPANY; i++)
                    {
                        if (Data[i] == 0)
                        {
                            fieldLength = i - DEVICE_HW_INFO_ADDR_NAME;
                            break;
                        }
                    }
                    ASCIIEncoding asciiName = new ASCIIEncoding();
                    Name = asciiName.GetString(Data, DEVICE_HW_INFO_ADDR_NAME, fieldLength);

                    // Company spans offsets 52 to 67.
                    fieldLength = DEVICE_HW_INFO_ADDR_MODEL - DEVICE_HW_INFO_ADDR_COMPANY;
                    for (int i = DEVICE_HW_INFO_ADDR_COMPANY; i < DEVICE_HW_INFO_ADDR_MODEL; i++)
                    {
                        if (Data[i] == 0)
                        {
                            fieldLength = i - DEVICE_HW_INFO_ADDR_COMPANY;
                            break;
                        }
                    }

                    ASCIIEncoding asciiCompany = new ASCIIEncoding();
                    Company = asciiCompany.GetString(Data, DEVICE_HW_INFO_ADDR_COMPANY, fieldLength);

                    if ((Company != "") && (Name != ""))
                    {
                        // The path is the user's Personal (documents) folder with Company and then
                        // Name appended as subfolders.
                        FolderPath = string.Format("{0}\\{1}\\{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), Company, Name);
                        NameProduct = Name;
                    }

                    
                    // Model spans offsets 68 to 83, ending where the Format integer begins.
                    fieldLength = DEVICE_HW_INFO_ADDR_FORMAT - DEVICE_HW_INFO_ADDR_MODEL;
                    for (int i = DEVICE_HW_INFO_ADDR_MODEL; i < DEVICE_HW_INFO_ADDR_FORMAT; i++)
                    {
                        if (Data[i] == 0)
                        {
                            fieldLength = i - DEVICE_HW_INFO_ADDR_MODEL;
                            break;
                        }
                    }

                    ASCIIEncoding asciiModel = new ASCIIEncoding();
                    Model = asciiModel.GetString(Data, DEVICE_HW_INFO_ADDR_MODEL, fieldLength);

                    // Read as a signed 32-bit integer in machine byte order; compare it with the
                    // codes listed at the Format field.
                    Format = BitConverter.ToInt32(Data, DEVICE_HW_INFO_ADDR_FORMAT);

                    // Each version is stored as a 4-byte float and rounded half-up to one decimal.
                    // A stored 1.2999 gives 12.999 + 0.5 = 13.499, which floors to 13, so the
                    // version is 1.3.
                    double _VB = (double)BitConverter.ToSingle(Data, DEVICE_HW_INFO_ADDR_USB_VER);
                    double _VT = Math.Floor(_VB * 10.0 + 0.5);
                    UsbFwVersion = (_VT / 10.0);

                    _VB = (double)BitConverter.ToSingle(Data, DEVICE_HW_INFO_ADDR_HW_VER);
                    _VT = Math.Floor(_VB * 10.0 + 0.5);
                    HwVersion = (_VT / 10.0);

                    _VB = (double)BitConverter.ToSingle(Data, DEVICE_HW_INFO_ADDR_FPGA_VER);
                    _VT = Math.Floor(_VB * 10.0 + 0.5);
                    FpgaFwVersion = (_VT / 10.0);

                    // The DLL version is rounded to two decimals instead. A stored 1.2499 gives
                    // 124.99 + 0.5 = 125.49, which floors to 125, so the version is 1.25.
                    _VB = (double)BitConverter.ToSingle(Data, DEVICE_HW_INFO_ADDR_DLL_VER);
                    _VT = Math.Floor(_VB * 100.0 + 0.5);
                    ExtIOmcDllVersion = (_VT / 100.0);

                    IsInitialized = true;

                }
                catch (Exception)
                {
                    IsInitialized = false;
                }

            }

            return localInitializeResult;
        }
    };
}
