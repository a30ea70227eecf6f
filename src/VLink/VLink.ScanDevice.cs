/*
 * Finds and identifies the transmitter on one control-board channel. TaskScanDevice waits for the
 * operator's channel change, switches the channel through the control board and, on success, calls
 * TaskScanAfterChangeCh. That method polls address 0 with HART command 0 and fills DeviceData for
 * the index. For devices identified by MFR_ZENTANIA_ID it also clears write protection, reads
 * serial numbers, exits calibration mode and reads raw values and gain, updating the data table as
 * it goes. DeviceData.select becomes true for an online device unless the exit-calibration or
 * raw-value command fails.
 */
using DevExpress.XtraEditors;
using System.Windows.Forms;
using FenvoVel;
using static FenvoVel.PubData;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        #region Device

        /// <summary>
        /// Returns false only when exiting calibration mode or reading raw values fails. An offline
        /// device still returns true, so callers must check DeviceData.online or select.
        /// </summary>
        private bool TaskScanAfterChangeCh(byte devIdx)
        {
            int ad, length;

            bool bRes = true;
            // HART command 0 at polling address 0. On success the response stays in
            // Hart.mHartFrame, which the following reads use.
            DeviceData.online[devIdx] = FenvoVel.HartCmd.Cmd0_Scan(0);
            if (DeviceData.online[devIdx])
            {
                // The long address is response bytes 1 and 2 followed by bytes 9–11. ad joins the
                // last three into 24 bits: 0x12, 0x34, 0x56 becomes 0x123456, shown as "123456".
                DeviceData.longAddr[devIdx][0] = Hart.mHartFrame.data[1];
                DeviceData.longAddr[devIdx][1] = Hart.mHartFrame.data[2];

                DeviceData.longAddr[devIdx][2] = Hart.mHartFrame.data[9];
                DeviceData.longAddr[devIdx][3] = Hart.mHartFrame.data[10];
                DeviceData.longAddr[devIdx][4] = Hart.mHartFrame.data[11];
                ad = ((DeviceData.longAddr[devIdx][2] << 16) | (DeviceData.longAddr[devIdx][3] << 8) | DeviceData.longAddr[devIdx][4]);

                int sn;
                float tempMv, mv, gain;
                byte patch, major;
                major = Hart.mHartFrame.data[5];
                patch = Hart.mHartFrame.data[6];
                // rev keeps the upper five bits of byte 7.
                byte rev = (byte)(Hart.mHartFrame.data[7] >> 3);
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->[扫描变送器]->在线,[Ver]->" + major.ToString() + "." + rev.ToString() + "." + patch.ToString(), true);
                UpdateDataTable(devIdx, "status", "在线");
                DeviceData.mfrID[devIdx] = DeviceData.longAddr[devIdx][0];
                DeviceData.devTypeID[devIdx] = DeviceData.longAddr[devIdx][1];
                // A device is identified by the manufacturer ID in byte 18 or in the long address,
                // or always when HART debugging is on. Only identified devices get the extra
                // commands below.
                if ((Hart.mHartFrame.data[18] == MFR_ZENTANIA_ID)
                    || (DeviceData.mfrID[devIdx] == MFR_ZENTANIA_ID)
                    || (DebugEn.bHart))
                {
                    DeviceData.identifyID[devIdx] = MFR_ZENTANIA_ID;

                }
                else
                {
                    DeviceData.identifyID[devIdx] = 0;
                }
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->mfrID="
                    + DeviceData.mfrID[devIdx].ToString("X4")
                    + ", devType=" + DeviceData.devTypeID[devIdx].ToString("X4")
                    , true);
                if (FenvoVel.HartCmd.Cmd13_ReadTag(DeviceData.longAddr[devIdx]))
                {
                    // The tag is decoded from the first 6 data bytes as packed ASCII.
                    DeviceData.tag[devIdx] = Hart.HART_PickPackedASCII(Hart.mHartFrame.data, 0, 6);
                    UpdateDataTable(devIdx, "tag", DeviceData.tag[devIdx]);
                }
                if (DeviceData.identifyID[devIdx] == MFR_ZENTANIA_ID)
                {
                    // A write-protect failure is only logged, and the scan continues.
                    if (!FenvoVel.HartCmd.Cmd71_WriteProtect(DeviceData.longAddr[devIdx], 0))
                    {
                        Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 关闭写保护失败", true);
                    }
                    if (FenvoVel.HartCmd.Cmd130_ReadDeviceSN(DeviceData.longAddr[devIdx]))
                    {
                        // The SN response is read in order: a 24-character device SN at offset 0,
                        // then an Int32 at 24. When byteCount is at least 54, it also holds a
                        // 12-character board SN at 28 and a 12-character sensor SN at 40.
                        length = 0;
                        DeviceData.deviceSN[devIdx] = Hart.HART_PickASCII(Hart.mHartFrame.data, length, 24);
                        UpdateDataTable(devIdx, "SN", DeviceData.deviceSN[devIdx]);
                        length += 24;
                        sn = Hart.HART_PickInt32(Hart.mHartFrame.data, length);
                        length += 4;
                        UpdateDataTable(devIdx, "ver", major.ToString() + "-" + rev.ToString() + "." + patch.ToString() + "." + sn.ToString());
                        if (Hart.mHartFrame.byteCount >= 54)
                        {
                            DeviceData.boardSN[devIdx] = Hart.HART_PickASCII(Hart.mHartFrame.data, length, 12);
                            UpdateDataTable(devIdx, "bSN", DeviceData.boardSN[devIdx]);
                            length += 12;
                            UpdateDataTable(devIdx, "sSN", Hart.HART_PickASCII(Hart.mHartFrame.data, length, 12));
                        }
                        // boardSN is replaced only from a long enough frame, so a value from an
                        // earlier scan of the same index can remain. A null, empty or listed fixed
                        // value is replaced with one from Common.COM_GenBoardSN.
                        if ((DeviceData.boardSN[devIdx] == null)
                            || (DeviceData.boardSN[devIdx] == "")
                            || (DeviceData.boardSN[devIdx] == "24A01000000"))
                        {
                            DeviceData.boardSN[devIdx] = Common.COM_GenBoardSN(devIdx);
                            UpdateDataTable(devIdx, "bSN", DeviceData.boardSN[devIdx]);
                        }
                    }
                    else
                    {
                        Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 读序列号失败", true);
                    }
                    // Failing to exit calibration mode, or to read raw values below, marks the
                    // channel abnormal, deselects it and returns false.
                    if (!FenvoVel.HartCmd.Cmd170_ExitCalib(DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 退出校准模式失败", true);
                        UpdateDataTable(devIdx, "status", "异常");
                        DeviceData.select[devIdx] = false;
                        return false;
                    }
                    Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 退出校准模式完成", true);
                    if (!FenvoVel.HartCmd.Cmd172_ReadRawVal(DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 读取增益失败", true);
                        UpdateDataTable(devIdx, "status", "异常");
                        DeviceData.select[devIdx] = false;
                        return false;
                    }
                    // The reference voltage is read only if the frame reaches that offset plus 4
                    // bytes; shorter frames fall back to 3000.
                    if (Hart.mHartFrame.byteCount >= (PubData.HartCmd.REF_MV_OFFSET + 4))
                    {
                        DeviceData.refmV[devIdx] = Hart.HART_PickInt32(Hart.mHartFrame.data, PubData.HartCmd.REF_MV_OFFSET);
                    }
                    else
                    {
                        DeviceData.refmV[devIdx] = 3000;
                    }
                    // These raw values overwrite shared mRunningData fields, so they hold the
                    // readings of the most recently scanned device.
                    mRunningData.senTempAdc = Hart.HART_PickInt32(Hart.mHartFrame.data, PubData.HartCmd.SEN_TEMP_AD_OFFSET);
                    mRunningData.presAdc = Hart.HART_PickInt32(Hart.mHartFrame.data, PubData.HartCmd.PRESSURE_AD_OFFSET);
                    mRunningData.presGain[devIdx] = Hart.HART_PickInt16(Hart.mHartFrame.data, PubData.HartCmd.PRESS_GAIN_OFFSET);
                    DeviceData.gain[devIdx] = mRunningData.presGain[devIdx];
                    // Counts are divided by 2^23 and multiplied by refmV: senTempAdc 4194304 with
                    // refmV 3000 gives 1500. The pressure value is additionally divided by gain.
                    tempMv = mRunningData.senTempAdc / 8388608f * DeviceData.refmV[devIdx];
                    gain = mRunningData.presGain[devIdx];
                    mv = mRunningData.presAdc / 8388608f / gain * DeviceData.refmV[devIdx];
                    UpdateDataTable(devIdx, "zero", mv.ToString("F4"));
                    UpdateDataTable(devIdx, "tempmV", tempMv.ToString("F3"));
                    UpdateDataTable(devIdx, "gain", mRunningData.presGain[devIdx].ToString());
                    Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 当前增益[" + mRunningData.presGain[devIdx].ToString() + "]", true);
                }
                else
                {
                    UpdateDataTable(devIdx, "ver", major.ToString() + "." + rev.ToString() + "." + patch.ToString());
                }
                UpdateDataTable(devIdx, "select", "true");
                UpdateDataTable(devIdx, "longAddr", ad.ToString("X6"));
                DeviceData.select[devIdx] = true;
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->[扫描变送器]->离线", true);
                UpdateDataTable(devIdx, "status", "离线");
                DeviceData.select[devIdx] = false;
            }
            return bRes;
        }
        private bool TaskScanDevice(byte devIdx)
        {
            bool bRes = true;

            // Waits for the operator before switching. If the board switch fails, the scan is not
            // attempted, and the channel is flagged and deselected.
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1).ToString(), true);
            if (CtrlBoard.SwitchDevChannel(DevUart.ctrlBoard, DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                bRes = TaskScanAfterChangeCh(devIdx);
            }
            else
            {
                TaskError("[扫描变送器]", "切换通道失败");
                DeviceData.select[devIdx] = false;
                UpdateDataTable(devIdx, "status", "通道异常");
                bRes = false;
            }
            return bRes;
        }
        #endregion
    }
}
