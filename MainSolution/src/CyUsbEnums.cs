namespace MainSolution
{
    /// <summary>
    /// Cypress command type (CypressUsbCommand.Type): WRITE is the EEPROM command.
    /// </summary>
    public enum CyCommandType
    {
        WRITE = CypressUsbCommand.TYPE_EEPROM_COMMAND
    }

    /// <summary>
    /// bmRequestType of the USB request.
    /// </summary>
    public enum StandardRequest
    {
        VENDOR_REQUEST_OUT = CypressUsbCommand.VENDOR_REQUEST_OUT
    }

    /// <summary>
    /// bRequest of the vendor request.
    /// </summary>
    public enum CyVendorRequestCode
    {
        EEPROM_TRANSFER = CypressUsbCommand.REQUEST_CODE_EEPROM
    }

    /// <summary>
    /// State of the Cypress command queue: READY asks the engine to send the queue
    /// (pllStatus.SWEEP_INIT).
    /// </summary>
    public enum BoardCmdStatus
    {
        READY = (int)pllStatus.SWEEP_INIT
    }

    /// <summary>
    /// Return code of the service commands.
    /// </summary>
    public enum Error
    {
        NO_ERROR = 0,
        GENERIC_ERROR = -1
    }
}
