/*
 * Runs the factory test of HART transmitters in a polling loop that works as a per-channel state
 * machine: each pass selects a channel, polls its live values, then dispatches on
 * mRunningData.curTask to one stage, such as the pre-test range write, current trims, PV zero,
 * parameter write or backup. Disabled stages are skipped by incrementing curTask, and enabled ones
 * record success in bSwNextChannel. Scanning stores each channel's long address, select flag and
 * manufacturer match in PubData.DeviceData, which later commands read. The pre-test backs up unit
 * and range for the write-back step, and the current-trim helpers share mRunningData counters to
 * move curStep through fix, wait and check.
 */
using System;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.Net.Sockets;
using System.Data;



using DevExpress.XtraEditors;
using System.Windows.Forms;

using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;

using FenvoVel;

using DevExpress.XtraEditors.Repository;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        #region Device Respond Log
        /************************************************************
         *              工厂测试线程
         * *********************************************************/

        private void FTestReadHartFunc(byte devIdx)
        {
            string log = "";
            // Reads the live variables with command 3 at the channel's stored long address and
            // shows them on the status bar; on failure nothing is updated or logged. The response
            // is read at fixed offsets: a float at byte 0 shown as AO, the unit code at byte 4
            // saved into devUnit, and a float at byte 5 shown as PV.
            if (HartCmd.Cmd3_ReadVars(PubData.DeviceData.longAddr[devIdx]))
            {
                float fAO = Hart.HART_PickFloat(Hart.mHartFrame.data, 0);
                PubData.DeviceData.devUnit[devIdx] = Hart.mHartFrame.data[4];
                float fPV = Hart.HART_PickFloat(Hart.mHartFrame.data, 5);
                // The channel number comes from mRunningData.devIdx rather than the argument; the
                // thread loop passes that same value, so the two agree there.
                log = "CH: " + (mRunningData.devIdx + 1).ToString();
                // PV uses the format string in PubData.Check.cpcAccuracy, while AO is always shown
                // with four decimals, e.g. 4.0123.
                log += ", PV: " + fPV.ToString(PubData.Check.cpcAccuracy);
                log += ", AO: " + fAO.ToString("F4");
                UpdateStatusBar(PubData.STATUS_COLUMN.UART_2, log);
            }
        }

        /// <summary>
        /// 工程测试线程
        /// </summary>
        private void FactoryTestThreadFunc()
        {
            byte devIdx;
            // The loop ends only when mTaskEnd is set; outside the factory-test work type it just
            // sleeps 2 s per pass, so a mode change takes effect within that delay.
            while (!mTaskEnd)
            {
                if (mWorkType != WORK_TYPE_TEST)
                {//非工厂调试模式,线程睡眠
                    Thread.Sleep(2000);
                    continue;
                }
                // While started, each pass handles one stage for the current channel and then
                // sleeps 200 ms; a stage may need many passes, since the trim helpers advance only
                // once enough time has passed.
                if (mRunningData.curState == WORK_STATUS_START)
                {
                    // If FTestSwitchChannel returns false, the pass is abandoned and retried after
                    // 1 s, without reading the device or running any stage.
                    if (!FTestSwitchChannel())
                    {
                        Thread.Sleep(1000);
                        continue;
                    }
                    devIdx = mRunningData.devIdx;
                    // The live read happens before every stage, so devUnit and the status bar are
                    // refreshed about every 200 ms during the test.
                    FTestReadHartFunc(devIdx);//读取下位机信息
                    // Each enabled stage stores its result in bSwNextChannel: true when the stage
                    // function succeeds, false otherwise. A disabled stage instead increments
                    // curTask, so the next pass runs the following task value without talking to
                    // the device.
                    switch (mRunningData.curTask)
                    {
                        case FTEST_PRE_WRITE:
                            //预测试
                            if (FenvoVel.PubData.FactoryParam.pressTest)
                            {
                                // The pre-test runs only with pressTest, the same flag under which
                                // the write-param stage later restores or rewrites the range.
                                if (FTestPreWrite(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else
                            {
                                // Unlike the other skipped stages, skipping the pre-test writes no
                                // log line.
                                mRunningData.curTask++;
                            }
                            break;
                        case FTEST_4mA_TRIM://自动微调
                            if (FenvoVel.PubData.FactoryParam.trim4mA)
                            {
                                if (FTest4mATrim(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[4mA微调]-----------------未选择-----------------");
                            }
                            break;
                        case FTEST_20mA_TRIM://自动微调
                            if (FenvoVel.PubData.FactoryParam.trim20mA)
                            {
                                if (FTest20mATrim(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[20mA微调]-----------------未选择-----------------");
                            }
                            break;
                        case FTEST_UPPER_TRIM:
                            // Either trimUpper or trimURL enables this stage; both lead to the
                            // same call.
                            if (FenvoVel.PubData.FactoryParam.trimUpper || FenvoVel.PubData.FactoryParam.trimURL)
                            {
                                if (FTestUpperTrim(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[上限微调]-----------------未选择-----------------");
                            }
                            break;
                        case FTEST_LOWER_TRIM:
                            if (FenvoVel.PubData.FactoryParam.trimLower || FenvoVel.PubData.FactoryParam.trimLRL)
                            {
                                if (FTestLowerTrim(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[下限微调]-----------------未选择-----------------");
                            }
                            break;
                        case FTEST_PV_ZERO:
                            //PV调零
                            if (FenvoVel.PubData.FactoryParam.pvZero)
                            {
                                if (FTestPvZero(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[PV调零]-----------------未选择-----------------");
                            }
                            break;
                        case FTEST_FACTORY_TEST:
                            if (FenvoVel.PubData.FactoryParam.pressTest)
                            {
                                // This stage calls FTestPressTest without setting bSwNextChannel
                                // here and does not increment curTask in this branch.
                                FTestPressTest();
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[压力测试]-----------------未选择-----------------");
                            }
                            break;
                        case FTEST_WRITE_PARAM:
                            // When writeParam is on, the range of this manufacturer's devices comes
                            // from the Cmd127 block in FTestWriteParam; for other devices
                            // FTestWriteParam writes back the range backed up in the pre-test.
                            if (FenvoVel.PubData.FactoryParam.writeParam)
                            {
                                if (FTestWriteParam(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else if (FenvoVel.PubData.FactoryParam.pressTest)
                            {
                                // Without writeParam but with pressTest, only the unit and range
                                // backed up by FTestPreWrite are restored; no tag, message or
                                // serial number is written.
                                if (FTestWriteBack(mRunningData.devIdx))
                                {
                                    mRunningData.bSwNextChannel = true;
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                }
                            }
                            else
                            {
                                // With neither writeParam nor pressTest, nothing is written to the
                                // device.
                                mRunningData.curTask++;
                            }
                            break;
                        case FTEST_DATA_BACKUP:
                            // The backup stage has no enabling flag; FTestBackUp returns true
                            // without sending anything for devices whose identifyID did not match.
                            if (FTestBackUp(mRunningData.devIdx))
                            {
                                mRunningData.bSwNextChannel = true;
                            }
                            else
                            {
                                mRunningData.bSwNextChannel = false;
                            }
                            break;
                        case FTEST_COMPLETE:
                            // Any curTask value not listed falls to default, and the pass only
                            // sleeps.
                            FTestComplete();
                            break;
                        default:
                            break;
                    }
                    Thread.Sleep(200);
                    continue;
                }
                // When paused after a task error, each pass sets the control board alarm state
                // with its last flag true, waits 500 ms, beeps, then repeats the call with the
                // last flag false, until the state changes.
                if (mTaskError && mRunningData.curState == WORK_STATUS_PAUSE)
                {
                    CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, true, false, false, true);
                    Thread.Sleep(500);
                    Beep(2047, 1000);
                    CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, true, false, false, false);
                }
                // Idle, stopped and paused passes all wait 2 s.
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// 切换通道后,扫描下位机
        /// </summary>
        /// <param name="devIdx">通道index</param>
        /// <returns></returns>
        private bool FTestScanAfterChangeCh(byte devIdx)
        {
            // bRet is never changed, so this always returns true; callers learn the scan result
            // from PubData.DeviceData.online and select instead.
            bool bRet = true;

            // Scans with command 0 at polling address 0, and once more after 500 ms if the first
            // attempt fails.
            PubData.DeviceData.online[devIdx] = HartCmd.Cmd0_Scan(0);
            if (!PubData.DeviceData.online[devIdx])
            {//扫描失败，重试一次
                Common.COM_Sleep(500);
                PubData.DeviceData.online[devIdx] = HartCmd.Cmd0_Scan(0);
            }
            if (PubData.DeviceData.online[devIdx])
            {//实际扫描成功
                // The five-byte long address is built from command 0 response bytes 1 and 2 and
                // bytes 9 to 11; every later command for this channel is sent to this address.
                PubData.DeviceData.longAddr[devIdx][0] = Hart.mHartFrame.data[1];
                PubData.DeviceData.longAddr[devIdx][1] = Hart.mHartFrame.data[2];
                PubData.DeviceData.longAddr[devIdx][2] = Hart.mHartFrame.data[9];
                PubData.DeviceData.longAddr[devIdx][3] = Hart.mHartFrame.data[10];
                PubData.DeviceData.longAddr[devIdx][4] = Hart.mHartFrame.data[11];
                // The version is logged as a.b-c, where a is byte 7 shifted right by three bits, b
                // is byte 6 and c is byte 4; e.g. byte 7 = 0x0A, byte 6 = 2 and byte 4 = 5 log
                // 1.2-5.
                byte softVer = (byte)(Hart.mHartFrame.data[7] >> 3);
                byte extVer = Hart.mHartFrame.data[6];
                byte betaVer = Hart.mHartFrame.data[4];
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->[扫描变送器]->在线,[Ver]->" + softVer.ToString() + "." + extVer.ToString() + "-" + betaVer.ToString());
                FTestUpdateDataTable(devIdx, "t_status", "在线", false);

                // mfrID and devTypeID are copied from the first two address bytes and logged as
                // four hex digits, e.g. 0x26 logs 0026.
                PubData.DeviceData.mfrID[devIdx] = PubData.DeviceData.longAddr[devIdx][0];
                PubData.DeviceData.devTypeID[devIdx] = PubData.DeviceData.longAddr[devIdx][1];
                // identifyID is set to MFR_ZENTANIA_ID if response byte 18 or the manufacturer
                // byte equals it, or if PubData.DebugEn.bHart is on; otherwise it is 0. The
                // vendor-specific steps in this file (write protect, serial numbers, advanced
                // parameters, range block, backup) all check identifyID.
                if (Hart.mHartFrame.data[18] == PubData.MFR_ZENTANIA_ID || PubData.DeviceData.mfrID[devIdx] == PubData.MFR_ZENTANIA_ID 
                    || PubData.DebugEn.bHart)//辨别真实绝对地址
                {
                    PubData.DeviceData.identifyID[devIdx] = PubData.MFR_ZENTANIA_ID;//辨别真实绝对地址
                }
                else
                {
                    PubData.DeviceData.identifyID[devIdx] = 0x00;
                }
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->mfrID=" + PubData.DeviceData.mfrID[devIdx].ToString("X4") + ", devType=" + PubData.DeviceData.devTypeID[devIdx].ToString("X4"));
                
                if (PubData.DeviceData.identifyID[devIdx] == PubData.MFR_ZENTANIA_ID)
                {
                    // For matched devices, write protect is switched off first with command 71 and
                    // value 0, so the later writes can go through; a failure is only logged and
                    // the scan continues.
                    if (!HartCmd.Cmd71_WriteProtect(PubData.DeviceData.longAddr[devIdx], 0))
                    {
                        Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 关闭写保护失败");
                    }
                    if (HartCmd.Cmd124_ReadUserSN(PubData.DeviceData.longAddr[devIdx]))
                    {
                        // The user serial number is 24 ASCII bytes from offset 0 of the command
                        // 124 response; it also fills the table's t_SN cell, which FTestWriteParam
                        // later compares against.
                        PubData.DeviceData.userSN[devIdx] = Hart.HART_PickASCII(Hart.mHartFrame.data, 0, 24);
                        FTestUpdateDataTable(devIdx, "t_SN", PubData.DeviceData.userSN[devIdx], false);
                    }
                    else
                    {
                        Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 读序列号失败");
                    }
                    if (HartCmd.Cmd130_ReadDeviceSN(PubData.DeviceData.longAddr[devIdx]))
                    {
                        // The board number is read only when the response carries at least 54
                        // bytes, as 12 ASCII bytes from offset 28; a shorter response leaves
                        // boardSN unchanged without a log entry.
                        if (Hart.mHartFrame.byteCount >= 54)
                        {
                            PubData.DeviceData.boardSN[devIdx] = Hart.HART_PickASCII(Hart.mHartFrame.data, 28, 12);
                            FTestUpdateDataTable(devIdx, "boardSN", PubData.DeviceData.boardSN[devIdx], false);
                        }
                    }
                    else
                    {
                        Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1).ToString() + "], 读主板编号失败");
                    }
                }

                // Any device that answers is marked selected, both in the table and in select; an
                // offline one is deselected, so FTestPreWrite, FTestWriteBack and FTestWriteParam
                // return true for it without sending anything.
                FTestUpdateDataTable(devIdx, "t_select", "true", false);
                PubData.DeviceData.select[devIdx] = true;
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->[扫描变送器]->离线");
                FTestUpdateDataTable(devIdx, "t_status", "离线", false);
                PubData.DeviceData.select[devIdx] = false;
            }
            return bRet;
        }

        /// <summary>
        /// 扫描变送器
        /// </summary>
        /// <param name="devIdx">变送器索引（通道号）</param>
        /// <returns>true/false</returns>
        private bool FTestScanDevice(byte devIdx)
        {
            bool ret = true;

            #region 第一步.等待切换通道
            // Waits for the operator first, then asks the control board to switch to this channel;
            // the device is scanned only when the switch succeeds.
            WaitUserChangeCh(devIdx);
            #endregion

            #region 第二步.切换通道
            Log_AppendLog("[切换通道]->" + (devIdx + 1).ToString());
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                ret = FTestScanAfterChangeCh(devIdx);
            }
            else
            {
                // A failed switch raises TaskError and deselects the channel, whereas an offline
                // device is only deselected; this is the only path that returns false.
                TaskError("[扫描变送器]", "切换通道失败");
                PubData.DeviceData.select[devIdx] = false;
                ret = false;
            }
            #endregion
            return ret;
        }

        /// <summary>
        /// 预测试
        /// 写作用:
        /// a.写量程上限,量程下限
        /// b.设置阻尼值=0.3s,量程模式=9(快速响应)
        /// c.设置反应门限=0(>0)
        /// d.关闭写保护
        /// e.设置日期码
        /// f.恢复备份
        /// g.微调
        /// h.退出固定电流模式
        /// </summary>
        /// <param name="devIdx">变送器索引（通道号）</param>
        /// <returns>true/false</returns>
        private bool FTestPreWrite(byte devIdx)
        {
            //0.首先寻址变送器
            if (!PubData.DeviceData.select[devIdx])
            {//非选中通道，直接退出
                // Unselected channels count as success, so bSwNextChannel ends up true for them.
                return true;
            }
            if (HartCmd.Cmd15_ReadRange(PubData.DeviceData.longAddr[devIdx]))
            {//*成功后再执行
                // Command 15 response: unit code at byte 2, URV float at byte 3, LRV float at byte
                // 7. FTestWriteBack writes these backups back at the end, so the read must succeed
                // before the range is overwritten.
                PubData.DeviceData.unitBackup[devIdx] = Hart.mHartFrame.data[2];
                PubData.DeviceData.URVBackup[devIdx] = Hart.HART_PickFloat(Hart.mHartFrame.data, 3);
                PubData.DeviceData.LRVBackup[devIdx] = Hart.HART_PickFloat(Hart.mHartFrame.data, 7);
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->读[量程]失败");
                return (false);
            }
            // The test range is written in kPa using testURV and testLRV from the factory
            // settings; if this fails, the backups are already stored but the device range is
            // unchanged.
            if (HartCmd.Cmd35_WriteRange(PubData.DeviceData.longAddr[devIdx], (byte)PubData.HartUnit.UNIT_kPa, FenvoVel.PubData.FactoryParam.testURV, FenvoVel.PubData.FactoryParam.testLRV))
            {//*成功后再执行
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[测试量程]成功");
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[测试量程]失败");
                return (false);
            }
            return true;
        }

        /// <summary>
        /// 测试结束回写参数
        /// </summary>
        /// <param name="devIdx">变送器索引（通道号）</param>
        /// <returns>true/false</returns>
        private bool FTestWriteBack(byte devIdx)
        {
            //0.首先寻址变送器
            if (!PubData.DeviceData.select[devIdx])
            {//非选中通道，直接退出
                return true;
            }
            // Restores, with command 35, the unit, URV and LRV that FTestPreWrite saved for this
            // channel.
            if (HartCmd.Cmd35_WriteRange(PubData.DeviceData.longAddr[devIdx], PubData.DeviceData.unitBackup[devIdx], PubData.DeviceData.URVBackup[devIdx], PubData.DeviceData.LRVBackup[devIdx]))
            {//*成功后再执行
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->回写[单位、量程]成功");
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->回写[单位、量程]失败");
                return (false);
            }
            return true;
        }

        /// <summary>
        /// 写参数
        /// </summary>
        /// <param name="devIdx"></param>
        /// <returns></returns>
        private bool FTestWriteParam(byte devIdx)
        {
            // One 100-byte buffer is reused for every payload, and j tracks the payload length as
            // fields are appended, restarting at 0 for each block.
            byte j = 0;
            byte[] data = new byte[100];
            //0.首先寻址变送器
            if (!PubData.DeviceData.select[devIdx])
            {//非选中通道，直接退出
                return true;
            }

            if (PubData.DeviceData.identifyID[devIdx] == PubData.MFR_ZENTANIA_ID)
            {
                //1.写模式、报警电流值、功能码
                j = 0;
                // Advanced-parameter payload: five single bytes then three 4-byte floats, so j
                // runs 0, 5, 9, 13, 17 and 17 bytes go to command 123.
                data[j++] = FenvoVel.PubData.FactoryParam.displayMode;
                data[j++] = FenvoVel.PubData.FactoryParam.alarmMode;
                data[j++] = FenvoVel.PubData.FactoryParam.funCode;
                data[j++] = FenvoVel.PubData.FactoryParam.dotNum;
                data[j++] = FenvoVel.PubData.FactoryParam.filter;
                Hart.HART_PutFloat(data, j, FenvoVel.PubData.FactoryParam.damp);
                j += 4;
                Hart.HART_PutFloat(data, j, FenvoVel.PubData.FactoryParam.density);
                j += 4;
                Hart.HART_PutFloat(data, j, FenvoVel.PubData.FactoryParam.height);
                j += 4;
                if (HartCmd.Cmd123_WriteParam(PubData.DeviceData.longAddr[devIdx], data, j))
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[高级参数]->成功");
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[高级参数]->失败");
                    return (false);
                }
                // The reaction threshold is tried with command 251 first, and with command 145
                // (filter plus threshold) if that fails; failure of both is only logged and does
                // not stop the write.
                if (HartCmd.Cmd251_WriteJumpVal(PubData.DeviceData.longAddr[devIdx], FenvoVel.PubData.FactoryParam.jumpVal, 0))
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[快速反应门限]成功");
                }
                else if (HartCmd.Cmd145_WriteFilterFast(PubData.DeviceData.longAddr[devIdx], FenvoVel.PubData.FactoryParam.filter, FenvoVel.PubData.FactoryParam.jumpVal))
                {//兼容之前版本
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[快速反应门限]成功");
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[快速反应门限]失败");
                }

                //2.写量程
                j = 0;
                // Range payload: a unit byte plus URL, LRL, URV, LRV and a zero float, so 1 + 5 ×
                // 4 = 21 bytes go to command 127.
                data[j++] = FenvoVel.PubData.FactoryParam.unit;//量程单位
                Hart.HART_PutFloat(data, j, FenvoVel.PubData.FactoryParam.URL);//URL
                j += 4;
                Hart.HART_PutFloat(data, j, FenvoVel.PubData.FactoryParam.LRL);//LRL
                j += 4;
                Hart.HART_PutFloat(data, j, FenvoVel.PubData.FactoryParam.URV);//URV
                j += 4;
                Hart.HART_PutFloat(data, j, FenvoVel.PubData.FactoryParam.LRV);//LRV
                j += 4;
                Hart.HART_PutFloat(data, j, 0.0f);//TotalCancel
                j += 4;
                if (HartCmd.Cmd127_WriteRange(PubData.DeviceData.longAddr[devIdx], data, j))
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[单位、量程]成功");
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[单位、量程]失败");
                    return (false);
                }
            }
            else if (FenvoVel.PubData.FactoryParam.pressTest)
            {
                // For devices that did not match, the range is not taken from the settings: with
                // pressTest the backed-up range is restored, otherwise the range is left as it is.
                if (!FTestWriteBack(devIdx))
                {
                    return (false);
                }
            }

            //3.写
            if (FenvoVel.PubData.FactoryParam.msg != "")
            {
                j = 0;
                Hart.HART_PutPackedASCII(data, j, FenvoVel.PubData.FactoryParam.msg, 24);
                j += 24;
                if (HartCmd.Cmd17_WriteMsg(PubData.DeviceData.longAddr[devIdx], data, j))
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[信息]成功");
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[信息]失败");
                    return (false);
                }
            }

            //3.写位号、描述符、日期
            j = 0;
            // Tag (6 packed bytes), descriptor (12) and date (3) form a 21-byte payload for
            // command 18; unlike the message, this step runs for every selected device.
            Hart.HART_PutPackedASCII(data, j, FenvoVel.PubData.FactoryParam.tag, 6);
            j += 6;
            Hart.HART_PutPackedASCII(data, j, FenvoVel.PubData.FactoryParam.desc, 12);
            j += 12;
            Hart.HART_PutDate(data, j, FenvoVel.PubData.FactoryParam.date);
            j += 3;
            if (HartCmd.Cmd18_WriteTag(PubData.DeviceData.longAddr[devIdx], data, j))
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[位号、描述、日期]成功");
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[位号、描述、日期]失败");
                return (false);
            }

            //3.写长位号
            if (PubData.DeviceData.identifyID[devIdx] == PubData.MFR_ZENTANIA_ID)
            {
                if (FenvoVel.PubData.FactoryParam.longTag != "")
                {
                    // The long tag is zero-filled to 32 bytes and always sent as 32 bytes with
                    // command 22; e.g. "PT-101" is followed by 26 zero bytes.
                    byte[] array = Encoding.ASCII.GetBytes(FenvoVel.PubData.FactoryParam.longTag);
                    Array.Clear(data, 0, 32);
                    Array.Copy(array, data, array.Length);
                    j = 32;
                    if (HartCmd.Cmd22_WriteLongTag(PubData.DeviceData.longAddr[devIdx], data, j))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[长位号]成功");
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[长位号]失败");
                        return (false);
                    }
                }

                // The barcode in this channel's table row, which the scan filled from the device,
                // is compared with the stored serial, and only a changed value is written.
                DataRow dataRow = this.mTestDataTable.Rows[devIdx];
                string barcode = dataRow["t_SN"].ToString();
                if (barcode != FenvoVel.PubData.DeviceData.userSN[devIdx])
                {//序列号不一样，需要更新
                    // The serial is written as ASCII, zero-padded to 24 bytes, with command 125;
                    // the stored userSN is updated only after success, so it keeps matching the
                    // device.
                    byte[] array2 = Encoding.ASCII.GetBytes(barcode);
                    Array.Clear(data, 0, 24);
                    Array.Copy(array2, 0, data, 0, array2.Length);
                    if (HartCmd.Cmd125_WriteUserSN(PubData.DeviceData.longAddr[devIdx], data, 24))
                    {
                        FenvoVel.PubData.DeviceData.userSN[devIdx] = dataRow["t_SN"].ToString();
                        Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[序列号]->成功");
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写[序列号]->失败");
                        return false;
                    }
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]序列号无改变，" + barcode);
                }
            }
            return true;
        }

        /// <summary>
        /// 测试完成备份
        /// </summary>
        /// <param name="devIdx">通道</param>
        /// <returns>true/false</returns>
        private bool FTestBackUp(byte devIdx)
        {
            // Only matched devices are backed up; the others return true with nothing sent.
            if (PubData.DeviceData.identifyID[devIdx] == PubData.MFR_ZENTANIA_ID)
            {
                // The results of the two clear commands are ignored; only the command 39 backup
                // (argument 0) decides the return value.
                HartCmd.Cmd246_ClearPressTemp(PubData.DeviceData.longAddr[devIdx]);//清除压力+
                HartCmd.Cmd249_ClearRunTime(PubData.DeviceData.longAddr[devIdx]);//清除工作时间+温度记录
                if (HartCmd.Cmd39_BackUpRecover(PubData.DeviceData.longAddr[devIdx], 0))
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->数据备份成功");
                    // Write protect is then set to the writeProtect setting, reversing the
                    // switch-off done during the scan; a failure here is only logged.
                    if (!HartCmd.Cmd71_WriteProtect(PubData.DeviceData.longAddr[devIdx], FenvoVel.PubData.FactoryParam.writeProtect))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->写保护失败");
                    }
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->数据备份失败");
                    return (false);
                }
            }
            return true;
        }

        /// <summary>
        /// 电流微调-通用的
        /// </summary>
        /// <param name="fFixCurrent"></param>
        private void CurrentTrimFixCurrent(byte devIdx, float fFixCurrent)
        {
            // Enters fixed-current mode with command 40. On success it resets totalCnt, retryNum
            // and currentSteady, stamps lastTimestamp as the start of the settling wait and
            // advances curStep. On failure curStep stays put, so a later call at the same step
            // tries again.
            if (HartCmd.Cmd40_FixedAO(PubData.DeviceData.longAddr[devIdx], fFixCurrent))//进入4mA/20mA固定电流模式
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->进入" + fFixCurrent.ToString("F4") + "mA固定电流模式");
                mRunningData.totalCnt = 0;
                mRunningData.retryNum = 0;
                mRunningData.currentSteady = false;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.curStep++;
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->设置" + fFixCurrent.ToString("F4") + "mA固定电流失败");
            }
        }

        /// <summary>
        /// 电流微调-等待电流稳定
        /// </summary>
        private void CurrentTrimWaitCurrent()
        {
            //每隔2s记录一次
            uint t = Common.GetTimeStampSeconds();
            // Runs at most once every 2 s, measured from lastLogTimestamp, which is stamped at the
            // end of each run.
            if (Math.Abs(t - mRunningData.lastLogTimestamp) < 2)
                return;

            // Phase one: once more than PubData.Check.currentDelay seconds have passed since fixed
            // mode started, the current is treated as steady and the sampling clock restarts;
            // meanwhile the meter reading is logged on every run.
            if (!mRunningData.currentSteady)
            {
                if (Math.Abs(t - mRunningData.lastTimestamp) > PubData.Check.currentDelay)
                {
                    mRunningData.currentSteady = true;
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                }
                Log_AppendLog("等待电流稳定->" + mRunningData.ammeterAo.ToString("F4"));
            }
            else
            {
                // Phase two: a sample of ammeterAo is taken whenever more than currentInterval
                // seconds have passed and is folded into currentAvg with the running count; after
                // currentCheckNum samples, curStep advances. When this is called often, a
                // currentInterval of 3 combined with the 2 s throttle puts samples about 4 s
                // apart.
                if (mRunningData.totalCnt < PubData.Check.currentCheckNum)
                {
                    if (Math.Abs(t - mRunningData.lastTimestamp) > PubData.Check.currentInterval)
                    {
                        mRunningData.totalCnt++;
                        mRunningData.currentAvg = Common.COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);
                        Log_AppendLog("记录本次电流：" + mRunningData.ammeterAo.ToString("F4"));
                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    }
                }
                else
                {
                    mRunningData.curStep++;
                }
            }
            mRunningData.lastLogTimestamp = Common.GetTimeStampSeconds();

        }

        /// <summary>
        /// 微调后设备检测该档位电流是否准确
        /// 电流误差计算，小数点后4位之后均为0
        /// </summary>
        private bool CurrentTrimCheck(byte devIdx, float fTrimCurrent)
        {
            bool ret = false;
            float fDlt = 0.0f;
            // Uses the same sampling as the wait phase, but without the 2 s throttle; once
            // currentCheckNum samples exist, the averaged current is compared with the target.
            if (mRunningData.totalCnt < PubData.Check.currentCheckNum)
            {
                if (Math.Abs(Common.GetTimeStampSeconds() - mRunningData.lastTimestamp) > PubData.Check.currentInterval)
                {
                    mRunningData.totalCnt++;
                    mRunningData.currentAvg = Common.COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);
                    Log_AppendLog("[检查微调结果]->记录本次电流：" + mRunningData.ammeterAo.ToString("F4"));
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                }
            }
            else
            {
                // The error is |currentAvg − target| rounded to four decimals, and the tolerance
                // is requiredAccuracy × 16; e.g. requiredAccuracy 0.001 allows 0.016, so an
                // average of 4.0123 against 4.0 gives 0.0123 and passes.
                fDlt = (float)Math.Round(Math.Abs(mRunningData.currentAvg - fTrimCurrent), 4);
                Log_AppendLog("微调后，电流误差：" + fDlt.ToString("F4"));
                if (fDlt <= PubData.FactoryParam.requiredAccuracy * 16)
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->微调完成，退出固定电流");
                    // On a pass, the device leaves fixed-current mode (command 40 with 0) and
                    // curStep returns to 0. If that command fails, the method returns false with
                    // totalCnt still at the limit, so the next call compares again and retries the
                    // exit.
                    if (HartCmd.Cmd40_FixedAO(PubData.DeviceData.longAddr[devIdx], 0.0f))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->退出固定电流完成");
                        mRunningData.totalCnt = 0;
                        mRunningData.curStep = 0;
                        ret = true;
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->退出固定电流失败");
                    }
                }
                else
                {
                    // Too large an error restarts sampling at curStep 1 and counts a retry in
                    // retryNum; this method sets no limit on retries.
                    mRunningData.totalCnt = 0;
                    mRunningData.retryNum++;
                    mRunningData.curStep = 1;//重试
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->微调后偏差太大，重试：" + mRunningData.retryNum.ToString());
                }
            }
            return ret;
        }
    }
        #endregion
}
