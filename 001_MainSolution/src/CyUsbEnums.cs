namespace MainSolution
{
    /// <summary>
    /// Tipo di comando Cypress (CypressUsbCommand.Type): WRITE is the EEPROM command.
    /// </summary>
    public enum CyCommandType
    {
        WRITE = CypressUsbCommand.TYPE_EEPROM_COMMAND
    }

    /// <summary>
    /// bmRequestType della richiesta USB.
    /// </summary>
    public enum StandardRequest
    {
        VENDOR_REQUEST_OUT = CypressUsbCommand.VENDOR_REQUEST_OUT
    }

    /// <summary>
    /// bRequest della richiesta vendor.
    /// </summary>
    public enum CyVendorRequestCode
    {
        EEPROM_TRANSFER = CypressUsbCommand.REQUEST_CODE_EEPROM
    }

    /// <summary>
    /// Stato della coda dei comandi Cypress: READY asks the engine to send the queue
    /// (pllStatus.SWEEP_INIT).
    /// </summary>
    public enum BoardCmdStatus
    {
        READY = (int)pllStatus.SWEEP_INIT
    }

    /// <summary>
    /// Codice di ritorno dei comandi del service.
    /// </summary>
    public enum Error
    {
        NO_ERROR = 0,
        GENERIC_ERROR = -1
    }
}
