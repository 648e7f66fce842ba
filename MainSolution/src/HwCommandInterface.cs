namespace MainSolution
{
    /// <summary>
    /// Interface to fMain's hardware commands (Cypress control transfers and EEPROM), handed in
    /// by fMain.InitHwCommandInterface so that MainSolution can reach the device (e.g.
    /// GlobalVar.WritePLLRefToEEprom and ReadPLLRefFromEEprom).
    /// </summary>
    public class HwCommandInterface
    {
        #region Delegates
        public delegate int EnCyCommandDelegate(bool flag);
        public delegate int CyControlSendCommandDelegate(byte dr, byte cr, ushort v, ushort i, byte[] p);
        public delegate byte[] CyControlRecvCommandDelegate(byte dr, byte cr, ushort v, ushort i, int len);
        public delegate int EEpromWriteCommandDelegate(int nb_debug, byte eecs, byte bxeea, ushort eea, byte[] eep);
        public delegate byte[] EEpromReadCommandDelegate(int nb_debug, byte eecs, byte bxeea, ushort eea, ushort eelen);
        #endregion

        /// <summary>Enables the queued Cypress commands</summary>
        public EnCyCommandDelegate _cyEnCmd;
        /// <summary>control transfer OUT</summary>
        public CyControlSendCommandDelegate _cySendCmd;
        /// <summary>control transfer IN, null on failure</summary>
        public CyControlRecvCommandDelegate _cyRecvCmd;
        /// <summary>EEPROM write (queued)</summary>
        public EEpromWriteCommandDelegate _eeWriteCmd;
        /// <summary>EEPROM read, null on failure</summary>
        public EEpromReadCommandDelegate _eeReadCmd;

        public HwCommandInterface(EnCyCommandDelegate EnCyCommand, CyControlSendCommandDelegate CyControlSendCommand,
                                  CyControlRecvCommandDelegate CyControlRecvCommand, EEpromWriteCommandDelegate EEpromWriteCommand,
                                  EEpromReadCommandDelegate EEpromReadCommand)
        {
            _cyEnCmd = EnCyCommand;
            _cySendCmd = CyControlSendCommand;
            _cyRecvCmd = CyControlRecvCommand;
            _eeWriteCmd = EEpromWriteCommand;
            _eeReadCmd = EEpromReadCommand;
        }
    }
}
