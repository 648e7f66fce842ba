/*
 * Sends hardware commands through PNA4500DllInterface.DecodeCmdVNALib and parses the replies, as
 * methods of the main form: reading GPS text, I2C and EEPROM transfers, a control transfer,
 * switching GPS reception, and reading TETRA spectrum, constellation points, error statistics and
 * decoded cell data. Each command packs its arguments into a byte array with BitConverter and
 * passes that array and a byte count by ref. The reply is then read back from the same array at
 * fixed offsets. Most commands do nothing and return 0 when GlobalVar.UseHW is false. Results come
 * back as int codes where negative means failure, with logging through PrintDebug, AppendDebug and
 * Log.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CrystalDecisions.CrystalReports.Engine;
using MainSolution;
using DralaDex;


namespace DralaDex
{
    public partial class fMain : Form
    {
        //-------------------- fenbenix api: read gps data -------------------////
        int CmdReadGpsData(ref string gpsh)
        {
            // Returns 0 on success, when there is no hardware and when no GPS text arrived, and -1
            // only when the DLL call fails. gpsh carries the 11-character key of the last decoded
            // block between calls, so the caller must pass the same variable on every poll for a
            // repeated block to be skipped.
            int ret = 0;
            // 524 bytes in all: a 4-byte length, 512 bytes of text room and two more 4-byte words.
            // The reply is read back from this same array after the call.
            byte[] req = new byte[4 + 512 + 4 + 4];
            int idx = 0;
            // 520 goes out as the request's length prefix. After the reply it is overwritten with
            // the length the device reports at offset 0.
            int length = 520;
            int recvBytes = 0;
            string log;
            // Stays empty when there is no hardware, so nothing is decoded and 0 is returned.
            string sData="";

            if (GlobalVar.UseHW == true)
            {
                // The length takes bytes 0 to 3, and idx moves to 4 so later reads start at the
                // status byte.
                byte[] tmp1 = BitConverter.GetBytes(length);
                Array.Copy(tmp1, 0, req, idx, 4);
                idx += 4;

                //Flow a. DecodeCmdVNALib, error -1 if fail 
                log = "";
                // recvBytes starts at 0 and is read afterwards as the number of reply bytes.
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_GPS_INFO, ref req, ref recvBytes) < 0)
                {
                    log = "CmdReadGpsData() failed: unknown error on dll";
                    PrintDebug(log);
                    ret = -1;
                }
                else
                {
                    // The reply must go past the 4-byte length to hold at least the status byte at
                    // offset 4. Otherwise it is logged as having no GPS data and 0 is returned.
                    if(recvBytes > idx)
                    {
                        //req: length(4bytes), fifofull(1bytes), sentences       
                        length = BitConverter.ToInt32(req, 0);

                        // Bit 0 of the status byte is taken as fifofull (0 or 1). Bit 2 is stored
                        // masked but not shifted, so Overload_Flag holds 0 or 4 rather than 0 or
                        // 1.
                        byte fifofull = (byte)(req[idx] & 1);
                        GlobalVar.Overload_Flag = (byte)(req[idx] & 4);

                        // The counter only moves when DebugFifoFull is switched on.
                        if ((fifofull == 1) && (GlobalVar.DebugFifoFull == true))
                        {
                            GlobalVar.CounterFifoFull++;
                            if(GlobalVar.CounterFifoFull == 0x1000000000000000UL)
                            {
                                GlobalVar.CounterFifoFull = 0;
                            }
                        }

                        // The text starts at offset 5, after the length and status byte. For
                        // example, recvBytes = 120 copies 115 bytes.
                        byte[] data = new byte[recvBytes - idx - 1];
                        Array.Copy(req, (idx + 1), data, 0, data.Length);

                        // ASCII decoding turns any byte above 0x7F into '?'.
                        sData = System.Text.Encoding.ASCII.GetString(data);
                        // A text shorter than its 11-character key holds no GPS infos.
                        if (sData.Length < 11)
                        {
                            log = "CmdReadGpsData(): No Gps infos available";
                            PrintDebug(log);
                            // ret is still 0, so a short text is not a failure, and gpsh keeps its
                            // previous key.
                            return ret;
                        }
                        string[] split_sData = new string[2];
                        // The first 11 characters act as a key for the whole block.
                        split_sData[0] = sData.Substring(0,11);
                        // Everything from the twelfth character on holds the sentences.
                        split_sData[1] = sData.Substring(11);

                        //Comparing the 1st to the 11th char of the string with previous string reing processed
                        if (gpsh != split_sData[0])
                        {
                            // The key is stored before decoding, so the next block with the same
                            // first 11 characters is skipped whatever the rest of its text holds.
                            gpsh = split_sData[0];
                            
                            // data.Length is measured from offset 5, while length is the device's
                            // own figure. A shorter text is only logged and is still decoded.
                            if(data.Length < length)
                            {
                                log = "CmdReadGpsData(): Gps infos incomplete";
                                PrintDebug(log);
                            }
                            
                            // Splitting n separate the string with "\n" so that each GPS parameter can be decoded
                            string[] gpsSentences = split_sData[1].Split('\n');
                            // Sentences go to DecodeSentence in order. Empty pieces from a
                            // trailing '\n' are passed on too, and any '\r' stays attached to its
                            // sentence.
                            for (int GPSDecode = 0; GPSDecode < gpsSentences.Length; GPSDecode++)
                            {
                                DecodeSentence(gpsSentences[GPSDecode]);
                            }
                        }
                    }
                    else
                    {
                        log = "CmdReadGpsData(): No Gps infos available";
                        PrintDebug(log);
                    }
                }
            }

            return ret;
        }

        //-------------------- fenbenix api: read gps data END--------///
        private int WriteI2C(byte control, byte[] payload)
        {
            // Request layout: a 4-byte total length, the control byte, a 2-byte payload length,
            // then the payload. A 3-byte payload gives a 10-byte request and idx = 10. Returns 0
            // on success or without hardware. Returns -1 for a null or empty payload, a DLL
            // failure or a partial transfer.
            int ret = 0;
            ushort payloadLen = 0;
            // The size is worked out before the null check, so a null payload gets here and is
            // turned away only in hardware mode.
            byte[] req = new byte[4 + 1 + 2 + (payload == null ? 0 : payload.Length)];
            int idx = 0;
            int recvBytes = 0;
            String log;

            Array.Clear(req, 0, req.Length);

            if (GlobalVar.UseHW == true)
            {
                // Without hardware, a null payload still returns 0.
                if (payload == null)
                    return -1;

                // Convert.ToUInt16 throws OverflowException for a payload longer than 65535 bytes.
                payloadLen = Convert.ToUInt16(payload.Length);
                // payloadLen is unsigned, so this only catches an empty array.
                if (payloadLen <= 0)
                    return -1;

                // The prefix is the size of the whole request, itself included.
                byte[] tmp = BitConverter.GetBytes(req.Length);
                Array.Copy(tmp, 0, req, idx, tmp.Length);
                idx += tmp.Length;

                req[idx] = control; idx++;
                tmp = BitConverter.GetBytes(payloadLen);
                Array.Copy(tmp, 0, req, idx, tmp.Length);
                idx += tmp.Length;

                Array.Copy(payload, 0, req, idx, payloadLen);
                idx += payloadLen;
                // recvBytes goes in as the number of bytes built. It comes back as the number
                // transferred, and the next check compares the two.
                recvBytes = idx;

                log = "";
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_SEND_I2C, ref req, ref recvBytes) < 0)
                {
                    log = "WriteI2C() failed: unknown error on dll";
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }
                // A partial transfer counts as failure, just as a DLL error does.
                if (recvBytes != idx)
                {
                    log = "WriteI2C() error, incomplete transfer: byte expected = " + idx.ToString() +
                        ", byte transfered = " + recvBytes.ToString();
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }
                if (GlobalVar.ServiceMode == true)
                {
                    // control and payloadLen print as hex. A payloadLen above 255 prints more than
                    // two digits.
                    log = "WriteI2C OK: sent header 40 F7 00 00 " + control.ToString("X2") + " 00 " + payloadLen.ToString("X2") + " 00 ";
                    AppendDebug(log);
                    log = "sent payload ";
                    for (ushort i = 0; i < payloadLen; i++)
                    {
                        // The dump breaks every 16 bytes. Full lines go to AppendDebug and the
                        // last, possibly short, line goes to PrintDebug. A 20-byte payload gives
                        // one line of 16 and then one of 4.
                        if ((i > 0) && ((i % 16) == 0))
                        {
                            AppendDebug(log);
                            log = "";
                        }
                        log = log + payload[i].ToString("X2") + " ";
                    }
                    PrintDebug(log);
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses the same request layout and return codes as WriteI2C but reads. The payload's
        /// current length sets how many bytes to ask for. On success the received bytes overwrite
        /// that same array in place, so its reference does not change. The payload area of the
        /// request is sent as zeros.
        /// </summary>
        private int ReadI2C(byte control, ref byte[] payload)
        {
            int ret = 0;
            ushort payloadLen = 0;
            byte[] req = new byte[4 + 1 + 2 + (payload == null ? 0 : payload.Length)];
            int idx = 0;
            int recvBytes = 0;
            String log;

            Array.Clear(req, 0, req.Length);

            if (GlobalVar.UseHW == true)
            {
                if (payload == null)
                    return -1;

                payloadLen = Convert.ToUInt16(payload.Length);
                if (payloadLen <= 0)
                    return -1;

                byte[] tmp = BitConverter.GetBytes(req.Length);
                Array.Copy(tmp, 0, req, idx, tmp.Length);
                idx += tmp.Length;

                req[idx] = control; idx++;
                tmp = BitConverter.GetBytes(payloadLen);
                Array.Copy(tmp, 0, req, idx, tmp.Length);
                idx += tmp.Length;

                // idx skips the payload area without writing to it, so recvBytes counts the room
                // the reply bytes fill.
                idx += payloadLen;
                recvBytes = idx;

                log = "";
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_RECV_I2C, ref req, ref recvBytes) < 0)
                {
                    log = "ReadI2C() failed: unknown error on dll";
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }
                if (recvBytes != idx)
                {
                    log = "ReadI2C() error, incomplete transfer: byte expected = " + idx.ToString() +
                        ", byte transfered = " + recvBytes.ToString();
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }

                // Stepping back by payloadLen puts idx at offset 7, where the received bytes
                // begin.
                idx -= payloadLen;
                Array.Copy(req, idx, payload, 0, payloadLen);
                if (GlobalVar.ServiceMode == true)
                {
                    log = "ReadI2C OK: sent header C0 F7 00 00 " + control.ToString("X2") + " 00 " + payloadLen.ToString("X2") + " 00 ";
                    AppendDebug(log);
                    log = "recv payload ";
                    for (ushort i = 0; i < payloadLen; i++)
                    {
                        if ((i > 0) && ((i % 16) == 0))
                        {
                            AppendDebug(log);
                            log = "";
                        }
                        // The dump reads from the request array at the same offsets that were just
                        // copied out.
                        log = log + req[idx + i].ToString("X2") + " ";
                    }
                    PrintDebug(log);
                }
            }

            return ret;
        }

        //----------------------------- fenbenix api: CmdWriteDataToEEprom -------------------------------
        int CmdWriteDataToEEprom(int nbyteInLine, byte control, byte bytexaddr, ushort addr, byte[] payload)
        {
            // Writes payload to the EEPROM at addr. The data block is control, bytexaddr, a 2-byte
            // addr, a 2-byte length and then the payload, and the request puts a 4-byte total
            // length in front. A null payload sends just the 6-byte header with length 0. A 4-byte
            // payload gives 10 data bytes and a 14-byte request.
            ushort payloadLen = 0;
            if (payload != null) payloadLen = Convert.ToUInt16(payload.Length);

            int ret = 0;
            // 6 header bytes plus the payload. A payload over 65535 bytes makes Convert.ToUInt16
            // throw before anything is sent.
            byte[] data = new byte[6 + payloadLen];
            Array.Clear(data, 0, data.Length);
            int idx = 0;
            data[idx] = control; idx++;
            data[idx] = bytexaddr; idx++;
            byte[] tmp = BitConverter.GetBytes(addr);
            Array.Copy(tmp, 0, data, idx, tmp.Length);
            idx += tmp.Length;
            tmp = BitConverter.GetBytes(payloadLen);
            Array.Copy(tmp, 0, data, idx, tmp.Length);
            idx += tmp.Length;
            if (payload != null)
            {
                Array.Copy(payload, 0, data, idx, payload.Length);
                idx += payload.Length;
            }

            byte[] req = new byte[4 + data.Length];
            Array.Clear(req, 0, req.Length);
            int reqLen = 0;
            // recvBytes starts at 0 here and is compared afterwards with reqLen, which by then
            // equals req.Length.
            int recvBytes = 0;

            if (GlobalVar.UseHW == true)
            {
                tmp = BitConverter.GetBytes(req.Length);
                Array.Copy(tmp, 0, req, reqLen, 4);
                reqLen += 4;
                Array.Copy(data, 0, req, reqLen, data.Length);
                reqLen += data.Length;

                string log = "";
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_EE_WR, ref req, ref recvBytes) < 0)
                {
                    log = "CmdWriteDataToEEprom() failed: unknown error on dll";
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }
                // The DLL must report the whole request as transferred, or -1 is returned.
                if (recvBytes != reqLen)
                {
                    log = "CmdWriteDataToEEprom() error, incomplete transfer: byte expected = " + reqLen.ToString() +
                        ", byte transfered = " + recvBytes.ToString();
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }
                if (GlobalVar.ServiceMode == true)
                {
                    // In service mode the six header bytes are printed first, then the payload in
                    // lines of nbyteInLine bytes.
                    log = "Write EE OK: sent header 40 A2";
                    AppendDebug(log);
                    log = "sent payload ";
                    log += data[0].ToString("X2") + " ";
                    log += data[1].ToString("X2") + " ";
                    log += data[2].ToString("X2") + " ";
                    log += data[3].ToString("X2") + " ";
                    log += data[4].ToString("X2") + " ";
                    log += data[5].ToString("X2") + "\n";
                    AppendDebug(log);
                    int data_size = data.Length - 6;
                    log = "";
                    for (int i = 0; i < data_size; i++)
                    {
                        // nbyteInLine is used as a modulus, so it must be positive whenever a
                        // non-empty payload is dumped in service mode. Zero throws
                        // DivideByZeroException.
                        if ((i > 0) && ((i % nbyteInLine) == 0))
                        {
                            AppendDebug(log);
                            log = "";
                        }
                        log = log + data[i + 6].ToString("X2") + " ";
                    }
                    PrintDebug(log);
                }
            }

            return ret;
        }
        //-------------------------------- end: CmdWriteDataToEEprom --------------------------------

        // ------------ fenbenix api: CmdReadDataToEEprom -------------------
        int CmdReadDataToEEprom(int nbyteInLine, byte chipsel, byte bytexaddr, ushort addr,
            ref ushort payloadLen, ref byte[] payload)
        {
            // Reads from the EEPROM at addr. The incoming payload's length sets the byte count,
            // and the request uses the same 6-byte header as the write with a zeroed payload area.
            // On success payload is replaced by a new array and payloadLen is set to its length. A
            // null payload asks for 0 bytes and comes back as an empty array.
            ushort sReqLen = 0;
            if (payload != null) sReqLen = Convert.ToUInt16(payload.Length);

            int ret = 0;
            byte[] data = new byte[6 + sReqLen];
            Array.Clear(data, 0, data.Length);
            int idx = 0;
            data[idx] = chipsel; idx++;
            data[idx] = bytexaddr; idx++;
            byte[] tmp = BitConverter.GetBytes(addr);
            Array.Copy(tmp, 0, data, idx, tmp.Length);
            idx += tmp.Length;
            tmp = BitConverter.GetBytes(sReqLen);
            Array.Copy(tmp, 0, data, idx, tmp.Length);
            idx += tmp.Length;

            byte[] req = new byte[4 + data.Length];
            Array.Clear(req, 0, req.Length);
            int reqLen = 0;
            int recvBytes = 0;

            if (GlobalVar.UseHW == true)
            {
                tmp = BitConverter.GetBytes(req.Length);
                Array.Copy(tmp, 0, req, reqLen, tmp.Length);
                reqLen += tmp.Length;
                Array.Copy(data, 0, req, reqLen, data.Length);
                reqLen += data.Length;

                string log = "";
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_EE_RD, ref req, ref recvBytes) < 0)
                {
                    log = "CmdReadDataToEEprom() failed: unknown error on dll";
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }
                // The DLL must return exactly as many bytes as were sent, header and room for the
                // data included.
                if (recvBytes != reqLen)
                {
                    log = "CmdReadDataToEEprom() error, incomplete transfer: byte expected = " + reqLen.ToString() +
                        ", byte transfered = " + recvBytes.ToString();
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }

                // The reply is copied back from offset 4, past the length prefix. With recvBytes
                // equal to reqLen, this fills data exactly. Reading 8 bytes gives an 18-byte
                // request, 14 bytes copied, and the payload taken from data offsets 6 to 13.
                reqLen = 4;
                Array.Copy(req, reqLen, data, 0, recvBytes - reqLen);
                // A new array is assigned, so an array the caller still holds elsewhere is not
                // changed. ReadI2C behaves differently and fills the caller's array in place.
                payload = new byte[sReqLen];
                Array.Copy(data, data.Length - sReqLen, payload, 0, sReqLen);

                // payloadLen is set only on a successful hardware read. Otherwise it keeps the
                // caller's value.
                payloadLen = sReqLen;
                if (GlobalVar.ServiceMode == true)
                {
                    log = "Read EE OK: sent header C0 A2";
                    AppendDebug(log);
                    log = "recv payload ";
                    // These header bytes are the first six reply bytes, not the bytes that were
                    // sent.
                    log += data[0].ToString("X2") + " ";
                    log += data[1].ToString("X2") + " ";
                    log += data[2].ToString("X2") + " ";
                    log += data[3].ToString("X2") + " ";
                    log += data[4].ToString("X2") + " ";
                    log += data[5].ToString("X2") + "\n";
                    AppendDebug(log);
                    log = "";
                    int data_size = data.Length - 6;
                    for (int i = 0; i < data_size; i++)
                    {
                        if ((i > 0) && ((i % nbyteInLine) == 0))
                        {
                            AppendDebug(log);
                            log = "";
                        }
                        log = log + data[i + 6].ToString("X2") + " ";
                    }
                    PrintDebug(log);
                }
            }

            return ret;
        }
        // ----------------- end: CmdReadDataToEEprom -------------------

        // ------------ fenbenix api: CmdCyControlXfer -------------------
        int CmdCyControlXfer(byte drequest, byte crequest, ushort value, ushort index, ref byte[] payload)
        {
            // Bit 7 of drequest picks the path. When it is clear, the payload is sent. When it is
            // set, sReqLen bytes are read back into a new payload array. The 8-byte header is
            // drequest, crequest, then value, index and length as 2-byte fields. A null or empty
            // payload sends only the header.
            ushort sReqLen = 0;
            if (payload != null) sReqLen = Convert.ToUInt16(payload.Length);

            int ret = 0;
            // 8 header bytes plus room for the payload in either direction.
            byte[] data = new byte[8 + sReqLen];
            Array.Clear(data, 0, data.Length);
            int idx = 0;
            data[idx] = drequest; idx++;
            data[idx] = crequest; idx++;
            byte[] tmp = BitConverter.GetBytes(value);
            Array.Copy(tmp, 0, data, idx, tmp.Length);
            idx += tmp.Length;
            tmp = BitConverter.GetBytes(index);
            Array.Copy(tmp, 0, data, idx, tmp.Length);
            idx += tmp.Length;
            tmp = BitConverter.GetBytes(sReqLen);
            Array.Copy(tmp, 0, data, idx, tmp.Length);
            idx += tmp.Length;
            if ((payload != null) && (sReqLen > 0))
            {
                // For sends the payload follows the header. For reads the area stays zero so the
                // reply has room at the same place.
                if ((drequest & 0x80) == 0)
                {
                    Array.Copy(payload, 0, data, idx, payload.Length);
                    idx += payload.Length;
                }
                else
                {
                    Array.Clear(data, idx, payload.Length);
                }
            }

            byte[] req = new byte[4 + data.Length];
            Array.Clear(req, 0, req.Length);
            int reqLen = 0;
            int recvBytes = 0;

            if (GlobalVar.UseHW == true)
            {
                tmp = BitConverter.GetBytes(req.Length);
                Array.Copy(tmp, 0, req, reqLen, tmp.Length);
                reqLen += tmp.Length;
                Array.Copy(data, 0, req, reqLen, data.Length);
                reqLen += data.Length;

                string log = "";
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_CY_CONTROL_XFER, ref req, ref recvBytes) < 0)
                {
                    log = "CmdCyControlXfer() failed: unknown error on dll";
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }
                // Both directions require the DLL to report the whole request length.
                if (recvBytes != reqLen)
                {
                    log = "CmdCyControlXfer() error, incomplete transfer: byte expected = " + reqLen.ToString() +
                        ", byte transfered = " + recvBytes.ToString();
                    PrintDebug(log);
                    ret = -1;
                    return ret;
                }

                // The send path only logs and leaves payload as it was.
                if ((drequest & 0x80) == 0)
                {
                    if (GlobalVar.ServiceMode == true)
                    {
                        log = "Cy xfer OK: sent header ";
                        for (int i = 0; i < data.Length; i++)
                        {
                            // The dump breaks every 8 bytes. The first 8 are the header, and from
                            // index 8 the label changes to payload. 12 bytes of data give a header
                            // line of 8 and then a payload line of 4.
                            if((i > 0) && ((i % 8) == 0))
                            {
                                AppendDebug(log);
                                log = "";
                            }
                            if (i == 8) log = "sent payload ";
                            log = log + data[i].ToString("X2") + " ";
                        }
                        PrintDebug(log);
                    }
                }
                else
                {
                    // The reply is copied back past the 4-byte prefix, and the last sReqLen bytes
                    // become the new payload array.
                    reqLen = 4;
                    Array.Copy(req, reqLen, data, 0, recvBytes - reqLen);
                    payload = new byte[sReqLen];
                    Array.Copy(data, data.Length - sReqLen, payload, 0, sReqLen);

                    if (GlobalVar.ServiceMode == true)
                    {
                        log = "Cy xfer OK: sent header ";
                        for (int i = 0; i < data.Length; i++)
                        {
                            if ((i > 0) && ((i % 8) == 0))
                            {
                                AppendDebug(log);
                                log = "";
                            }
                            if (i == 8) log = "recv payload ";
                            log = log + data[i].ToString("X2") + " ";
                        }
                        PrintDebug(log);
                    }
                }
            }

            return ret;
        }
        // ----------------- end: CmdCyControlXfer -------------------

        // ------------ fenbenix api: CmdGpsRecvOn/Off -------------------
        int CmdGpsRecvOn()
        {
            // Not guarded by GlobalVar.UseHW, so the DLL is called even without hardware. A
            // one-byte buffer and a count of 0 go with the command. Returns -1 on DLL failure and
            // 0 otherwise, logging both outcomes.
            int ret = 0;
            byte[] req = new byte[1];
            int recvBytes = 0;

            string log = "";
            if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_TOGGLE_GPS_ON, ref req, ref recvBytes) < 0)
            {
                log = "CmdGpsRecvOn() failed: unknown error on dll";
                PrintDebug(log);
                ret = -1;
            }
            else
            {
                log = "CmdGpsRecvOn() OK";
                PrintDebug(log);
            }

            return ret;
        }

        int CmdGpsRecvOff()
        {
            // The same pattern as CmdGpsRecvOn, with the command that switches reception off.
            int ret = 0;
            byte[] req = new byte[1];
            int recvBytes = 0;

            string log = "";
            if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_TOGGLE_GPS_OFF, ref req, ref recvBytes) < 0)
            {
                log = "CmdGpsRecvOff() failed: unknown error on dll";
                PrintDebug(log);
                ret = -1;
            }
            else
            {
                log = "CmdGpsRecvOff() OK";
                PrintDebug(log);
            }

            return ret;
        }
        // ----------------- end: CmdGpsRecvOnOff -------------------

        //-----------------------fenbenix api: Read Tetra Spectrum -------
        private int CmdReadTetraSpectrum(uint tFreq, int cpBandwidth, ushort ptsSize, 
            ref int MeasCount, ref float[] MeasData, ref int tetraChan,
            ref float chanPwr)
        {
            // Requests a spectrum around tFreq, decodes the points into MeasData and reports the
            // channel and the channel power. The 16-byte request is tFreq, startF, stopF (4 bytes
            // each), then mode and bytesPerPoint (2 bytes each). The reply is read as a 4-byte
            // channel, a 4-byte point count, count × ptsSize point bytes and a 4-byte float power.
            // The out values are only written on success.
            int rslt = 0;
            int Recv = 1;
            byte[] req;
            int ind = 0;
            ushort mode = 0;
            ushort bytesPerPoint = 0;
            int reqCount = 0;
            // The span is centred on zero. cpBandwidth 25000 gives -12500 to 12500, and an odd
            // 25001 also gives -12500 to 12500 because integer division truncates.
            int startF = -cpBandwidth / 2;
            int stopF = cpBandwidth / 2;
            // A unit that keeps answering short is asked at most three times.
            int maxjIdx = 3;
            int jIdx = 0;

            if (GlobalVar.UseHW == true)
            {
                do
                {
                    // The request is rebuilt on every pass, because the previous reply overwrote
                    // the array.
                    req = new byte[4 + 8 + 2 + 2];
                    ind = 0;
                    // mode is always 512.
                    mode = 512;
                    bytesPerPoint = ptsSize;
                    byte[] tmp3 = BitConverter.GetBytes(tFreq);
                    Array.Copy(tmp3, 0, req, ind, tmp3.Length);
                    ind = ind + tmp3.Length;
                    tmp3 = BitConverter.GetBytes(startF);
                    Array.Copy(tmp3, 0, req, ind, tmp3.Length);
                    ind = ind + tmp3.Length;
                    tmp3 = BitConverter.GetBytes(stopF);
                    Array.Copy(tmp3, 0, req, ind, tmp3.Length);
                    ind = ind + tmp3.Length;
                    tmp3 = BitConverter.GetBytes(mode);
                    Array.Copy(tmp3, 0, req, ind, tmp3.Length);
                    ind = ind + tmp3.Length;
                    tmp3 = BitConverter.GetBytes(bytesPerPoint);
                    Array.Copy(tmp3, 0, req, ind, tmp3.Length);
                    ind = ind + tmp3.Length;

                    //Flow a. DecodeCmdVNALib, error -1 if fail 
                    rslt = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_SPECTRUM, ref req, ref Recv);

                    // The DLL's non-negative return is taken as the reply size. The loop repeats
                    // while it is below the size expected from the reported point count. For
                    // example, 1000 points at 2 bytes each expect 8 + 2000 + 4 = 2012.
                    if (rslt < 0)
                    {
                        break;
                    }
                    //number of packets x bytes per datapoint
                    reqCount = 8 + (BitConverter.ToInt32(req, 4) * bytesPerPoint) + 4;
                    jIdx++;

                } while (rslt < reqCount && jIdx < maxjIdx);

                // A reply still short after the last request fails as a DLL error does.
                if (rslt >= 0 && rslt < reqCount)
                    rslt = -1;

                //Flow b. Failure
                if (rslt < 0)
                {
                    // The failure code returned is the one logged, either the DLL's value or -1
                    // for a short reply.
                    string logs = "Plot Error: " + rslt.ToString();
                    Log(logs, "Main");
                }
                else
                {
                    ind = 0;
                    ind = ind + 4;
                    int recv_ch = 0;
                    recv_ch = BitConverter.ToInt32(req, ind);
                    ind = ind + 4;

                    //------------------------
                    float[] recv_data = new float[recv_ch];
                    for (int i = 0; i < recv_ch; i++)
                    {
                        double v = 0.0f;
                        // bytesPerPoint selects the decoding. With 1, the value is 50 minus the
                        // byte, so 30 gives 20.0. With 2, it is 50 minus the UInt16 divided by
                        // 100, so 4550 gives 4.5. With 4, the float is used as it is. Any other
                        // size leaves every point at 0 but still advances ind.
                        switch (bytesPerPoint)
                        {
                            case 1:
                                v = 50.0 - (Convert.ToDouble(req[ind]));
                                break;

                            case 2:
                                v = 50.0 - ((Convert.ToDouble(BitConverter.ToUInt16(req, ind))) / 100.0);
                                break;

                            case 4:
                                v = (Convert.ToDouble(BitConverter.ToSingle(req, ind)));
                                break;
                        }
                        recv_data[i] = Convert.ToSingle(v);
                        // After the last point, ind rests on the channel power float.
                        ind += bytesPerPoint;
                    }

                    MeasData = new float[recv_ch];
                    Array.Copy(recv_data, 0, MeasData, 0, recv_ch);
                    MeasCount = recv_ch;
                    //------------------------
                    double fc = ((double)tFreq) / 1000000.0;
                    int e_ch = GlobalVar.CalculateChannel(fc);
                    int db_ch = BitConverter.ToInt32(req, 0);
                    if (e_ch != db_ch)
                    {
                        string logs = "CmdReadTetraSpectrum: Error channels not matched. In channel " + e_ch.ToString()
                            + ", recv channel " + db_ch.ToString();
                        Log(logs, "Main");
                    }
                    tetraChan = db_ch;

                    chanPwr = BitConverter.ToSingle(req, ind);
                    ind += sizeof(Single);
                }
            }
            
            // A positive return is the DLL's result, not the number of points.
            return rslt;
        }
        //----------------------- end: fenbenix api: Read Tetra Spectrum END-------

        //-----------------------fenbenix api: Read Constellation Points------------//
        private int CmdReadConstellationData(int index, uint tFreq, int MeasSize, ref int MeasCount, ref float[] MeasData)
        {
            // Requests MeasSize constellation points for channel index at tFreq. The first 12
            // bytes are index, tFreq and MeasSize. The reply is read as a 4-byte channel, a 4-byte
            // count, and then count × 2 floats, with the buffer sized to match: MeasSize 256 gives
            // 2060 bytes. Returns the DLL result, or -2 when the count differs from MeasSize.
            // Exceptions are caught and the last rslt is returned.
            int rslt = 0;
            byte[] req = new byte[12 + MeasSize * 4 * 2];
            int reqCount = req.Length;
            int Recv = 1;
            int maxjIdx = 3;
            int jIdx = 0;

            int ind = 0;
            byte[] tmp = new byte[0];

            //Flow a. DecodeCmdVNALib, error -1 if fail 
            try
            {
                if (GlobalVar.UseHW == true)
                {
                    do
                    {
                        // The 12-byte header is rewritten each pass, since a reply overwrites it.
                        ind = 0;

                        //---------- Channel number----------
                        tmp = BitConverter.GetBytes(index);
                        Array.Copy(tmp, 0, req, ind, tmp.Length);
                        ind = ind + tmp.Length;

                        //---------- Channel Freq -----------
                        tmp = BitConverter.GetBytes(tFreq);
                        Array.Copy(tmp, 0, req, ind, tmp.Length);
                        ind = ind + tmp.Length;

                        //---------- Measure size-------------
                        tmp = BitConverter.GetBytes(MeasSize);
                        Array.Copy(tmp, 0, req, ind, tmp.Length);
                        ind = ind + tmp.Length;

                        rslt = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_CONSTELLATION, ref req, ref Recv);

                        // A result of 12 or less (an error or a header-only reply) ends the
                        // retries. Otherwise the request is repeated until the DLL reports at
                        // least the full buffer size, at most three times.
                        if (rslt <= 12)
                        {
                            break;
                        }
                        jIdx++;

                    } while (rslt < reqCount && jIdx < maxjIdx);

                    // Only a negative result stops here. Results from 0 to 12 are still parsed
                    // from whatever the buffer holds.
                    if (rslt < 0)
                    { return rslt; }

                    ind = 0;
                    int recv_ch = BitConverter.ToInt32(req, ind);
                    ind += sizeof(Int32);
                    MeasCount = BitConverter.ToInt32(req, ind);
                    ind += sizeof(Int32);

                    // MeasCount has already been set to the received count, so the caller sees it
                    // even when -2 is returned.
                    if (MeasCount != MeasSize)
                    {
                        //Failure
                        return -2;
                    }
                    else
                    {
                        // Each point has two floats, stored in the order received.
                        MeasData = new float[MeasCount * 2];
                        for (int i = 0; i < MeasData.Length; i++)
                        {
                            // A float is taken only where its four bytes lie inside the buffer;
                            // entries past that keep 0.
                            if (ind + sizeof(Single) <= req.Length)
                            {
                                MeasData[i] = BitConverter.ToSingle(req, ind);
                            }
                            ind += sizeof(Single);
                        }
                    }

                    //------------------ Verifying RecvCh & Equiv ch -------------------
                    double fc = ((double)tFreq) / 1000000.0;
                    // The channel check runs only after the data is stored, and a mismatch is only
                    // logged.
                    int e_ch = GlobalVar.CalculateChannel(fc);
                    if (e_ch != recv_ch)
                    {
                        string logs = "CmdReadConstellationData: Error channels not matched. In channel " + e_ch.ToString()
                            + ", recv channel " + recv_ch.ToString();
                        Log(logs, "Main");
                    }
                    //------------------------
                }
            }
            catch (Exception) { }

            return rslt;
        }
        //-----------------------end: fenbenix api: Read Constellation Points-------//

        //-----------------------fenbenix api: Read Tetra Statistics-----------//
        private int CmdReadTetraStatistics(int index, uint tFreq, ref tetra_statistics_verr tstats)
        {
            // Uses one 24-byte buffer both ways. The request puts index and tFreq in the first 8
            // bytes. The reply is six 4-byte ints: channel, consterr, synczerr, crc, tdelayerr and
            // pfreqerr. Returns 0, or 0 without hardware. Returns -1 on DLL failure and -2 when
            // Recv is not 24. tstats is only updated after a full reply.
            int rslt = 0;
            int Recv = 1;
            byte[] req = new byte[24];
            int reqCount = req.Length;

            if (GlobalVar.UseHW == true)
            {
                int ind = 0;
                ind = 0;

                //---------- Channel number----------
                byte[] tmp = BitConverter.GetBytes(index);
                Array.Copy(tmp, 0, req, ind, tmp.Length);
                ind = ind + tmp.Length;

                //---------- Channel Freq -----------
                tmp = BitConverter.GetBytes(tFreq);
                Array.Copy(tmp, 0, req, ind, tmp.Length);

                //Flow a. DecodeCmdVNALib, error -1 if fail 
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_STATISTICS_TETRA, ref req, ref Recv) < 0)
                {
                    return -1;
                }

                // Recv is the byte count the DLL reports, and it must match the buffer size
                // exactly.
                if (Recv != reqCount)
                {
                    return -2;
                }

                //--------- Parsing Statistics----------
                ind = 0;
                int recv_ch = 0;
                int consterr, synczerr, tdelayerr, pfreqerr, crc;
                recv_ch = BitConverter.ToInt32(req, ind);
                ind += 4;
                consterr = BitConverter.ToInt32(req, ind);
                ind += 4;
                synczerr = BitConverter.ToInt32(req, ind);
                ind += 4;
                crc = BitConverter.ToInt32(req, ind);
                ind += 4;
                tdelayerr = BitConverter.ToInt32(req, ind);
                ind += 4;
                pfreqerr = BitConverter.ToInt32(req, ind);
                ind += 4;
                // crc is read fourth in the reply but passed last to Set.
                tstats.Set(consterr, synczerr, tdelayerr, pfreqerr, crc);

                //------------------ Verifying RecvCh & Equiv ch -------------------
                double fc = ((double)tFreq) / 1000000.0;
                // A channel mismatch is logged but the statistics are kept and 0 is still
                // returned.
                int e_ch = GlobalVar.CalculateChannel(fc);
                if (e_ch != recv_ch)
                {
                    string logs = "CmdReadTetraStatistics: Error channels not matched. In channel " + e_ch.ToString()
                        + ", recv channel " + recv_ch.ToString();
                    Log(logs, "Main");
                }
                //------------------------
            }
            return rslt;
        }
        //------ End fenbenix api: Read Tetra Statistics------

        //-----------------------fenbenix api: Read Tetra Decode-----------//
        private int CmdReadTetraDecode(int index, int isSweep, uint tFreq, ref TetraInfo tinfo)
        {
            // Not guarded by GlobalVar.UseHW. The request puts index and tFreq in the first 8
            // bytes of an 836-byte buffer. The reply is a 4-byte channel, 15 UInt32 fields for the
            // main cell (the last is the neighbour count), and six UInt32 per neighbour. Returns
            // the DLL result, or -2 when the neighbour count was clamped or the parsed length
            // differs from Recv.
            int recv = 0;
            int rslt = 0;

            byte[] iget = new byte[836];
            int Recv = 1;
            int idx = 0;

            /* ------------- channel number (c_ch) + Freq (Hz) ------------*/
            byte[] tmp3 = BitConverter.GetBytes(index);
            Array.Copy(tmp3, 0, iget, idx, tmp3.Length);
            idx = idx + tmp3.Length;
            tmp3 = BitConverter.GetBytes(tFreq);
            Array.Copy(tmp3, 0, iget, idx, tmp3.Length);

            // With maxjIdx at 1 the call is made exactly once. The break only skips the counter.
            int maxjIdx = 1;
            int jIdx = 0;
            do
            {
                rslt = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_GET_TETRA_DECODE, ref iget, ref Recv);

                if (Recv >= 64)
                {
                    break;
                }
                jIdx++;
            } while (jIdx < maxjIdx);
            
            // Parsing runs on any non-negative DLL result, even when Recv is below 64.
            if (rslt >= 0)
            {
                idx = 0;
                recv = 0;

                recv = BitConverter.ToInt32(iget, idx);
                idx += sizeof(Int32);

                tetra_main main = new tetra_main();

                //--------------- Main Cell -------------------
                main._dl_usage = BitConverter.ToUInt32(iget, idx); /*uplink 0 (ul access), downlink 1 (ul bkn)*/
                idx += sizeof(UInt32);
                main._cc = BitConverter.ToUInt32(iget, idx);       /* Countrycode  1..1023 */
                idx += sizeof(UInt32);
                main._tn = BitConverter.ToUInt32(iget, idx);       /* Timecode     0 = tn1, 1 = tn2, 2 = tn3, 3 = tn4   */ 
                idx += sizeof(UInt32);
                main._fn = BitConverter.ToUInt32(iget, idx);	    /* Framecode    1..18 */
                idx += sizeof(UInt32);
                main._mn = BitConverter.ToUInt32(iget, idx);	    /* Multiframecode 1..60 */
                idx += sizeof(UInt32);
                main._mcc = BitConverter.ToUInt32(iget, idx);      /* mobile country code */
                idx += sizeof(UInt32);
                main._mnc = BitConverter.ToUInt32(iget, idx);      /* mobile network code */
                idx += sizeof(UInt32); 
                main._main_carrier = BitConverter.ToUInt32(iget, idx);   /* main cell carier nummer  1..65535  */
                idx += sizeof(UInt32);
                main._dl_freq = BitConverter.ToUInt32(iget, idx);        /* Downlink frequency (main cell) */
                idx += sizeof(UInt32);
                main._ul_freq = BitConverter.ToUInt32(iget, idx);	       /*	Uplink frequency (main cell) */
                idx += sizeof(UInt32);
                main._num_of_ssch = BitConverter.ToUInt32(iget, idx);     /*number of valid system specific parameters, 0 = invalid, 1 = main cell, 255 = not received */
                idx += sizeof(UInt32);

                main._ms_txpwr_max_cell = BitConverter.ToUInt32(iget, idx);   /* Maximum MS transmission power allowed in main cell */ 
                idx += sizeof(UInt32);
                main._rxlev_access_min = BitConverter.ToUInt32(iget, idx);    /* access receive level needed to register in this cell */
                idx += sizeof(UInt32);
                main._la = BitConverter.ToUInt32(iget, idx);                  /* MSs Locationarea */
                idx += sizeof(UInt32);

                //--------------- Number of adjacent cells -------------------
                main._nadjCells = BitConverter.ToUInt32(iget, idx);
                idx += sizeof(UInt32);
                tetra_neighbour neighbourCell = new tetra_neighbour();

                //--------------- Adjacen Cells-------------------------------
                int maxAdjCells = (iget.Length - idx) / (6 * sizeof(UInt32));
                maxAdjCells = Math.Min(maxAdjCells, neighbourCell._main_carrier.Length);
                maxAdjCells = Math.Min(maxAdjCells, neighbourCell._dl_freq.Length);
                maxAdjCells = Math.Min(maxAdjCells, neighbourCell._ul_freq.Length);
                maxAdjCells = Math.Min(maxAdjCells, neighbourCell._mcc.Length);
                maxAdjCells = Math.Min(maxAdjCells, neighbourCell._mnc.Length);
                maxAdjCells = Math.Min(maxAdjCells, neighbourCell._la.Length);
                if (maxAdjCells < 0) maxAdjCells = 0;
                // A count larger than the cap is cut down and -2 is returned, but neighbours up to
                // the cap are still parsed.
                if (main._nadjCells > (uint)maxAdjCells)
                {
                    main._nadjCells = (uint)maxAdjCells;
                    rslt = -2;
                }
                if (main._nadjCells != 0x00)
                {
                    for (uint jj = 0; jj < main._nadjCells; jj++)
                    {
                        neighbourCell._main_carrier[jj] = BitConverter.ToUInt32(iget, idx);   /*adjacent cell cell carier nummer */
                        idx += 4;
                        neighbourCell._dl_freq[jj] = BitConverter.ToUInt32(iget, idx);	      /* Downlink frequency (adjacent cell) */
                        idx += 4;
                        neighbourCell._ul_freq[jj] = BitConverter.ToUInt32(iget, idx);	      /* Uplink frequency (adjacent cell) */
                        idx += 4;
                        neighbourCell._mcc[jj] = BitConverter.ToUInt32(iget, idx);            /* mobile country code */
                        idx += 4;
                        neighbourCell._mnc[jj] = BitConverter.ToUInt32(iget, idx);            /* mobile network code */
                        idx += 4;
                        neighbourCell._la[jj] = BitConverter.ToUInt32(iget, idx);             /* adjacent cells Locationarea */
                        idx += 4;

                    }
                }
                // idx counts the bytes parsed. Two neighbours give 64 + 48 = 112. If Recv differs,
                // -2 is returned but tinfo is still filled.
                if (Recv != idx) rslt = -2;

                tinfo.main = main; 
                // With no neighbours, tinfo.neighbours keeps whatever value the caller passed in.
                if(main._nadjCells != 0x00) tinfo.neighbours = neighbourCell;

                double fc = ((double)tFreq) / 1000000.0;
                // A channel mismatch is only logged and does not change rslt.
                int chs = GlobalVar.CalculateChannel(fc);
                if (chs != recv)
                {
                    string logs = "CmdReadTetraDecode: Error channels not matched. In channel " + chs.ToString()
                        + ", recv channel " + recv.ToString();
                    Log(logs, "Main");
                }

            }

            return rslt;
        }
        //------ End fenbenix api: Read Tetra Decode------

        // ------------------------------------------
        private int[] ConvertHwConfigsForRec()
        {
            // Packs the front-end settings into 8 ints. Index 0 is GlobalVar.FrontendIdx. Index 1
            // is the reference clock in Hz. Indexes 2, 3 and 4 are ppb and frontEndInfo[8] and
            // [19], each times 10 and rounded. Indexes 5 to 7 stay 0. Any exception leaves the
            // remaining entries at 0, and the array is still returned.
            int[] configs = new int[8];
            Array.Clear(configs, 0, configs.Length);

            double refclk = 0.0f;
            double ppb = 0.0f;

            try
            {
                // Each oscillator uses its own frontEndInfo pair for clock and ppb: 3/4, 5/6 or
                // 15/16. Any other value leaves both at 0.
                switch ((oscIndex)GlobalVar.EncodeXoscilltor())
                {
                    case oscIndex.xosLO:
                        refclk = GlobalVar.FormatToHz(GlobalVar.FrontendWork.frontEndInfo[3].Value,
                                                                    GlobalVar.FrontendWork.frontEndInfo[3].Unit);
                        ppb = GlobalVar.FrontendWork.frontEndInfo[4].Value;
                        break;

                    case oscIndex.xosMED:
                        refclk = GlobalVar.FormatToHz(GlobalVar.FrontendWork.frontEndInfo[5].Value,
                                                                    GlobalVar.FrontendWork.frontEndInfo[5].Unit);
                        ppb = GlobalVar.FrontendWork.frontEndInfo[6].Value;
                        break;

                    case oscIndex.xosHI:
                        refclk = GlobalVar.FormatToHz(GlobalVar.FrontendWork.frontEndInfo[15].Value,
                                                                    GlobalVar.FrontendWork.frontEndInfo[15].Unit);
                        ppb = GlobalVar.FrontendWork.frontEndInfo[16].Value;
                        break;

                    default:
                        break;
                }
                
                configs[0] = GlobalVar.FrontendIdx;
                // Floor(x + 0.5) rounds halves upward. A clock of 10000000.4 gives 10000000.
                configs[1] = (int)Math.Floor(refclk + 0.5);
                // With the factor of 10 one decimal is kept: ppb 2.25 gives 22.5 + 0.5, so 23. For
                // -2.25 it gives -22.5 + 0.5, so -22.
                configs[2] = (int)Math.Floor((ppb * 10.0) + 0.5);
                configs[3] = (int)Math.Floor((GlobalVar.FrontendWork.frontEndInfo[8].Value * 10.0) + 0.5); //IF
                configs[4] = (int)Math.Floor((GlobalVar.FrontendWork.frontEndInfo[19].Value * 10.0) + 0.5); //LOs
            }
            catch (Exception)
            {

            }

            return configs;
        }
    }
}
