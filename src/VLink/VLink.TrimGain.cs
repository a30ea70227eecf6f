/*
 * Runs the pressure-gain trim stage of a multi-channel transmitter calibration as a step machine
 * kept in mRunningData. It also provides the waits and setters used by the current-calibration
 * stage. TaskTrimPresGain is called again and again. On each call it refreshes the AD readings and
 * then acts on curStep: it writes a default gain of 1 to every selected channel, applies (or asks
 * the user to apply) the lower and then the upper pressure, collects AD at each, and finally sends
 * HART command 174 with the zero and span AD and stores the gain the device returns.
 * TaskTrimGainSwChannelCB moves curStep whenever a channel is marked done. The temperature and
 * chip-temperature waits measure elapsed seconds from stored timestamps, advance curStep once
 * things are steady, and correct the remaining-time estimate in mLeftSeconds.
 */
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System;
using System.Management;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace VLink
{
    //==========================================================================================
    //                                          Task
    //==========================================================================================
    public partial class VLink : XtraForm, System.Windows.Forms.IMessageFilter
    {
        #region set positive current
        /// <summary>
        /// Moves the step machine after a channel is finished. bIsLastCh is true when that channel
        /// was the last one. Set-pressure steps only arrive here when their plan has no pressure
        /// points. Read steps arrive here after AD collection. The gain step arrives here once
        /// every channel is done, and this method then passes control to the next task.
        /// </summary>
        private void TaskTrimGainSwChannelCB(bool bIsLastCh)
        {
            // Plan of the channel now indexed by devIdx. It is compared below with planIdx, the
            // plan whose pressure was last applied.
            int curPlanIdx = FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx];
            switch (mRunningData.curStep)
            {
                case STEP_SET_DEF_GAIN:
                    {
                        // Moves one step forward once the default-gain loop in TaskTrimPresGain
                        // has set bSwNextChannel.
                        mRunningData.curStep++;
                        break;
                    }
                case STEP_SET_PRES_LRL:
                    {
                        // The skip case from a plan with presNum 0. Until the last channel,
                        // curStep is left alone so the next channel runs the LRL step again. After
                        // the last channel, the AD read for LRL is bypassed and the upper-pressure
                        // step starts.
                        if (bIsLastCh)
                        {
                            mRunningData.curStep = STEP_SET_PRES_URL;
                        }
                        break;
                    }

                case STEP_SET_PRES_URL:
                    {
                        // Same as the LRL skip: after the last channel, go straight to the
                        // gain-writing step.
                        if (bIsLastCh)
                        {
                            mRunningData.curStep = STEP_SET_PRES_GAIN;
                        }
                        break;
                    }
                // The LRL and URL read steps share this logic; only the pressure level they follow
                // differs.
                case STEP_READ_PRES_LRL_AD:
                case STEP_READ_PRES_URL_AD:
                    {
                        if (bIsLastCh)
                        {
                            // After the last channel, pressure is released. In manual mode only
                            // the valve mode is switched to 0. In automatic mode the pressure
                            // generator is vented first.
                            mRunningData.curStep++;
                            if (mRunningData.bPresManualCtrl)
                            {
                                FenvoVel.CtrlBoard.SwitchValveMode(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0);
                            }
                            else
                            {
                                FenvoVel.PressureGen.SetVentMode(FenvoVel.PubData.DevUart.presGen, FenvoVel.PubData.DevType.presGen);
                                FenvoVel.CtrlBoard.SwitchValveMode(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0);
                            }
                        }
                        else
                        {
                            // Example: planIdx is 0 (pressure applied for plan 0) and the channel
                            // now indexed uses plan 1. curStep goes back one step so plan 1's LRL
                            // or URL pressure is applied before its AD is read. Channels of the
                            // same plan reuse the pressure already applied.
                            if (mRunningData.planIdx != curPlanIdx)
                            {
                                mRunningData.curStep--;
                            }
                        }
                        break;
                    }
                case STEP_SET_PRES_GAIN:
                    {
                        // End of the trim: move to the next task and reset the step and the
                        // indices, so a later run of this task starts again from the default gain.
                        mRunningData.curTask++;
                        mRunningData.curStep = STEP_SET_DEF_GAIN;
                        mRunningData.tempIdx = 0;
                        mRunningData.currentIdx = 0;
                        mRunningData.presIdx = 0;
                        break;
                    }
            }
        }



        /// <summary>
        /// Each call starts by refreshing device AD through ReadDeviceAD. A failure with any HART
        /// error type other than 2 stops the task. A type-2 failure makes this call do nothing, so
        /// the next call simply tries again.
        /// </summary>
        private void TaskTrimPresGain()
        {
            if (!ReadDeviceAD())
            {
                if (FenvoVel.Hart.mHartErrorType != 2)
                {
                    TaskError(mTaskName[mRunningData.curTask], "HART串口操作异常");
                    return;
                }
            }
            else//执行测试任务
            {
                switch (mRunningData.curStep)
                {
                    case STEP_SET_DEF_GAIN:
                        {
                            // Marks the gain stage as in progress, with its start time, for the
                            // progress display.
                            FenvoVel.PubData.CalibProgress.calcGain = FenvoVel.PubData.CALIB_PROGRESS_DOING;
                            FenvoVel.PubData.CalibProgress.calcGainStart = FenvoVel.Common.GetTimeStampSeconds();
                            mObjProgress.UpdateProgress();
                            mRunningData.planIdx = 0;//不考虑不同型号

                            //设置所有通道默认增益
                            while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                            {
                                // A stop or pause breaks out with devIdx unchanged, so resuming
                                // continues at the channel that was not yet written.
                                if (mRunningData.curState != WORK_STATUS_START)
                                {
                                    mRunningData.bSwNextChannel = false;
                                    break;
                                }
                                // Unselected channels, and channels whose plan has no pressure
                                // points, get no gain and are passed over.
                                if (!FenvoVel.PubData.DeviceData.select[mRunningData.devIdx] || FenvoVel.PubData.Calib.presNum[FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx]] == 0)
                                {
                                    mRunningData.devIdx++;
                                    continue;
                                }
                                // Writes gain 1 so the zero and span AD below are taken at a known
                                // gain. presGain mirrors this value for the mV conversion.
                                if (TrimPresGainSet(mRunningData.devIdx, 1))
                                {
                                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->设置默认增益完成", true);
                                    UpdateDataTable(mRunningData.devIdx, "gain", "1", false);
                                    mRunningData.presGain[mRunningData.devIdx] = 1;
                                    mRunningData.devIdx++;
                                    mRunningData.bSwNextChannel = true;
                                    continue;
                                }
                                else
                                {
                                    // On a write failure the loop stops with devIdx still on the
                                    // failed channel and bSwNextChannel false, so the step does
                                    // not advance.
                                    mRunningData.bSwNextChannel = false;
                                    break;
                                }
                            }
                            break;
                        }
                    case STEP_SET_PRES_LRL:
                        {
                            // planIdx follows the current channel so that the LRL value and the
                            // later plan comparison in the callback refer to its plan.
                            mRunningData.planIdx = FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx];
                            if (FenvoVel.PubData.Calib.presNum[mRunningData.planIdx] == 0)
                            {
                                UpdateDataTable(mRunningData.devIdx, "zero", "未选择", false);
                                mRunningData.bSwNextChannel = true;
                                break;
                            }
                            if (!mRunningData.bPresManualCtrl)//压力自动校准
                            {
                                // TrimGainSetPressure returns true once the pressure has been set.
                                // The step then moves to the AD read directly; bSwNextChannel is
                                // not set here.
                                if (TrimGainSetPressure(FenvoVel.PubData.Param.LRL_Gain[mRunningData.planIdx]))
                                {
                                    mRunningData.curStep++;
                                }
                            }
                            else//压力手动校准
                            {
                                // Manual handshake over several calls. The first call shows the
                                // prompt and sets bWaitUserConfirm. Later calls wait for
                                // bUserConfirmed, which this method only clears, never sets.
                                if (!mRunningData.bWaitUserConfirm)
                                {
                                    mRunningData.bWaitUserConfirm = true;
                                    mRunningData.bUserConfirmed = false;
                                    Log_AppendLog("等待用户设定压力......", true);
                                    MessageBoxUser(0, "请将压力设置为：" + FenvoVel.PubData.Param.LRL_Gain[mRunningData.planIdx].ToString("F3") + " kPa，等待稳定后点击‘确定’");
                                }
                                else if (mRunningData.bUserConfirmed)
                                {
                                    mRunningData.bWaitUserConfirm = false;
                                    mRunningData.curStep++;
                                    // In manual mode cpcPres takes the requested value, not a
                                    // measured one. presSteady and lastTimestamp are set so
                                    // collection treats the pressure as stable from this moment.
                                    mRunningData.cpcPres = FenvoVel.PubData.Param.LRL_Gain[mRunningData.planIdx];
                                    mRunningData.presSteady = true;
                                    mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                                    Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"), true);
                                }
                                else
                                {
                                    // While unconfirmed, each call switches the alarm LEDs between
                                    // two states with a 500 ms blocking pause, as a visible
                                    // prompt.
                                    FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, false, true, false, true);
                                    Thread.Sleep(500);
                                    FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, false, false, true, false);
                                }
                            }
                            break;
                        }
                    case STEP_READ_PRES_LRL_AD:
                        {
                            mRunningData.planIdx = FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx];
                            // Shows the current presAdc as mV, converted with the channel's
                            // present gain (1 at this stage), in the zero column.
                            UpdateDataTable(mRunningData.devIdx, "zero", PresAdc2mV(mRunningData.presAdc, mRunningData.presGain[mRunningData.devIdx]).ToString("F4"), false);
                            // TrimGainCollectPressure gathers readings at the LRL pressure under
                            // the key "zero". Only when it returns true is the channel marked done
                            // for the callback.
                            if (TrimGainCollectPressure(FenvoVel.PubData.Param.LRL_Gain[mRunningData.planIdx], "zero"))
                            {
                                mRunningData.bSwNextChannel = true;
                            }
                            break;
                        }
                    case STEP_SET_PRES_URL:
                        {
                            // Mirrors the LRL step, using URL_Gain and the span column.
                            mRunningData.planIdx = FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx];
                            if (FenvoVel.PubData.Calib.presNum[mRunningData.planIdx] == 0)
                            {
                                UpdateDataTable(mRunningData.devIdx, "span", "未选择", false);
                                mRunningData.bSwNextChannel = true;
                                break;
                            }
                            if (!mRunningData.bPresManualCtrl)
                            {
                                // On success the step moves to the URL AD read, as in the LRL
                                // case.
                                if (TrimGainSetPressure(FenvoVel.PubData.Param.URL_Gain[mRunningData.planIdx]))
                                {
                                    mRunningData.curStep++;
                                }
                            }
                            else
                            {
                                // Same manual handshake as the LRL step, but prompting for the URL
                                // value.
                                if (!mRunningData.bWaitUserConfirm)
                                {
                                    mRunningData.bWaitUserConfirm = true;
                                    mRunningData.bUserConfirmed = false;
                                    Log_AppendLog("等待用户设定压力......", true);
                                    MessageBoxUser(0, "请将压力设置为：" + FenvoVel.PubData.Param.URL_Gain[mRunningData.planIdx].ToString("F3") + " kPa，等待稳定后点击‘确定’");
                                }
                                else if (mRunningData.bUserConfirmed)
                                {
                                    mRunningData.bWaitUserConfirm = false;
                                    mRunningData.curStep++;
                                    mRunningData.cpcPres = FenvoVel.PubData.Param.URL_Gain[mRunningData.planIdx];
                                    mRunningData.presSteady = true;
                                    mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                                    Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"), true);
                                }
                                else
                                {
                                    FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, false, true, false, true);
                                    Thread.Sleep(500);
                                    FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, false, false, true, false);
                                }
                            }
                            break;
                        }
                    case STEP_READ_PRES_URL_AD:
                        {
                            mRunningData.planIdx = FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx];
                            // Shows the span reading in mV, converted with the channel's present
                            // gain, before collection at the URL pressure.
                            UpdateDataTable(mRunningData.devIdx, "span", PresAdc2mV(mRunningData.presAdc, mRunningData.presGain[mRunningData.devIdx]).ToString("F4"), false);
                            if (TrimGainCollectPressure(FenvoVel.PubData.Param.URL_Gain[mRunningData.planIdx], "span"))
                            {
                                mRunningData.bSwNextChannel = true;
                            }
                            break;
                        }
                    case STEP_SET_PRES_GAIN://设置增益
                        {
                            // Visits each selected channel that has pressure points. For each, it
                            // switches the channel and sends command 174 with the zero and span AD
                            // collected earlier. devIdx advances only after a success, so a break
                            // resumes at the same channel on the next call.
                            while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                            {
                                if (mRunningData.curState != WORK_STATUS_START)
                                {
                                    mRunningData.bSwNextChannel = false;
                                    break;
                                }
                                mRunningData.planIdx = FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx];
                                if (!FenvoVel.PubData.DeviceData.select[mRunningData.devIdx] || FenvoVel.PubData.Calib.presNum[mRunningData.planIdx] == 0)
                                {
                                    mRunningData.devIdx++;
                                    continue;
                                }
                                // Waits for any manual channel change before the control board
                                // switches the channel.
                                WaitUserChangeCh(mRunningData.devIdx);
                                Log_AppendLog("[切换通道]->" + (mRunningData.devIdx + 1).ToString(), true);
                                if (FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, mRunningData.devIdx, FenvoVel.SW_CMD_TYPE.SW_CH))
                                {
                                    UpdateDataTable(mRunningData.devIdx, null, null, false);
                                    if (FenvoVel.HartCmd.Cmd174_AutoGain(FenvoVel.PubData.DeviceData.longAddr[mRunningData.devIdx],
                                                                           mRunningData.presZeroAdc[mRunningData.devIdx],
                                                                           mRunningData.presSpanAdc[mRunningData.devIdx]))
                                    {
                                        // The new gain is the 16-bit integer at offset 0 of the
                                        // reply data. It is stored both in the run data and in
                                        // DeviceData.gain, and both are used later.
                                        mRunningData.presGain[mRunningData.devIdx] = FenvoVel.Hart.HART_PickInt16(FenvoVel.Hart.mHartFrame.data, 0);
                                        FenvoVel.PubData.DeviceData.gain[mRunningData.devIdx] = mRunningData.presGain[mRunningData.devIdx];
                                        UpdateDataTable(mRunningData.devIdx, "gain", mRunningData.presGain[mRunningData.devIdx].ToString(), false);

                                        Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[调整增益]->已完成, [零点AD]->" +
                                                                mRunningData.presZeroAdc[mRunningData.devIdx].ToString() + ", [满点AD]->" +
                                                                mRunningData.presSpanAdc[mRunningData.devIdx].ToString() + ", [增益]->" +
                                                                mRunningData.presGain[mRunningData.devIdx].ToString(), true);

                                        mRunningData.devIdx++;
                                        continue;
                                    }
                                    else
                                    {
                                        // HART error type 2 is only logged. devIdx is not
                                        // advanced, so the next call attempts the same channel again.
                                        if (FenvoVel.Hart.mHartErrorType != 2)
                                        {
                                            TaskError(mTaskName[mRunningData.curTask], "HART串口操作异常");
                                        }
                                        Log_AppendLog("[写入增益]->失败", true);
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A failed channel switch reports a task error, and devIdx is
                                    // left unchanged.
                                    TaskError("[写入增益]", "切换通道失败");
                                }
                            }
                            // Runs only once every channel has been handled. The finish work then
                            // follows in order: release pressure, mark progress, write reports,
                            // save to the database.
                            if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum)
                            {
                                Log_AppendLog(mTaskName[mRunningData.curTask] + "-----------------完成-----------------", true);
                                if (mRunningData.bPresManualCtrl)
                                {
                                    // Manual mode only restores valve mode 0. bSwNextChannel then
                                    // lets the callback's gain step end the task.
                                    if (FenvoVel.CtrlBoard.SwitchValveMode(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0))
                                    {
                                        mRunningData.bSwNextChannel = true;
                                    }
                                    else
                                    {
                                        TaskError("[调整增益]", "控制CPC失败");
                                    }
                                }
                                else
                                {
                                    // Because of the && operator, the valve mode is switched only
                                    // if venting succeeded. Either failure raises a CPC control
                                    // error.
                                    if (FenvoVel.PressureGen.SetVentMode(FenvoVel.PubData.DevUart.presGen, FenvoVel.PubData.DevType.presGen) &&
                                        FenvoVel.CtrlBoard.SwitchValveMode(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0))
                                    {
                                        mRunningData.bSwNextChannel = true;
                                    }
                                    else
                                    {
                                        TaskError("[调整增益]", "控制CPC失败");
                                    }
                                }
                                // After a 200 ms pause, progress and reports are written whether
                                // or not the release succeeded.
                                FenvoVel.Common.COM_Sleep(200);
                                FenvoVel.PubData.CalibProgress.calcGain = FenvoVel.PubData.CALIB_PROGRESS_DONE;
                                FenvoVel.PubData.CalibProgress.calcGainEnd = FenvoVel.Common.GetTimeStampSeconds();
                                mObjProgress.UpdateProgress();
                                Report_WriteCalibResult(FenvoVel.PubData.deviceNum);
                                Report_WriteProgress();
                                Report_SaveDataBase();
                            }
                            break;
                        }
                }
            }
        }

        #endregion
        #region Trim Current
        /// <summary>
        /// Estimates the gain-trim duration in seconds and stores it in Seconds.trimGain. It is 0
        /// when trimGain is off. Example: presInterval 2, presCheckNum 3, presAdcDelay 1, deviceNum
        /// 8. Per pressure group this gives 1 + 6 + 16 = 23. The total is 2 + 23 × 2 + 2 = 50.
        /// </summary>
        private int TaskTrimPresGainTime()
        {
            int totalSeconds = 0;
            int secondsPerGroup = 0;
            if (FenvoVel.PubData.Option.trimGain)
            {
                //设置默认增益;
                totalSeconds += 2;
                //等待压力稳定;
                secondsPerGroup = 1;
                //获取压力AD;
                secondsPerGroup += FenvoVel.PubData.Check.presInterval * FenvoVel.PubData.Check.presCheckNum;
                //获取所有AD;
                secondsPerGroup += (FenvoVel.PubData.Check.presAdcDelay + 1) * FenvoVel.PubData.deviceNum;
                //两组压力;
                totalSeconds += secondsPerGroup * 2;
                //发送调整增益指令;
                totalSeconds += 2;
            }
            FenvoVel.PubData.Seconds.trimGain = totalSeconds;
            Log_AppendLog("[用时->调整增益]-> " + totalSeconds.ToString(), true);
            return totalSeconds;
        }

        private void CalibSetTempBox(float setTemp)
        {
            // On success the step advances, and the steady counter and timestamps restart so
            // CalibWaitTempBox measures from this moment. On failure the step stays and a task
            // error is raised.
            if (FenvoVel.TempBox.SetTemperature(FenvoVel.PubData.DevUart.tempBox, FenvoVel.PubData.DevType.tempBox, setTemp))
            {
                Log_AppendLog("[校准]->[设置温箱温度]->" + setTemp.ToString("F1"), true);
                ++mRunningData.curStep;
                mRunningData.steadyCnt = 0;
                mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                // tempSetTimestamp marks when the setpoint was sent. CalibWaitTempBox uses it for
                // elapsed time, the one-hour warning and the remaining-time correction.
                mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.tempBoxSteady = false;
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "设置温度失败");
            }
        }

        /// <summary>
        /// Switches to channel devIdx and sends command 170 with referCurrent. It returns true only
        /// when both succeed. A switch failure also raises a task error; a HART failure is only
        /// logged. curStep is not changed here.
        /// </summary>
        private bool CalibSetRefCurrent(byte devIdx)
        {
            Boolean bRet = false;
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1).ToString(), true);
            if (FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, devIdx, FenvoVel.SW_CMD_TYPE.SW_CH))
            {
                if (FenvoVel.HartCmd.Cmd170_EnterCalib(FenvoVel.PubData.DeviceData.longAddr[devIdx], FenvoVel.PubData.referCurrent))
                {
                    bRet = true;
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]->[电流校准]->[设置电流]->" + FenvoVel.PubData.referCurrent.ToString("F4"), true);
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "]--设置变送器电流失败", true);
                }
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }
            return bRet;
        }


        /// <summary>
        /// Switches to mRunningData.devIdx through TaskSetChannel and writes setCurrent with
        /// command 171. On success it advances the step and resets the chip-temperature wait state.
        /// </summary>
        private bool CalibSetCurrent(float setCurrent)
        {
            //切换通道
            bool bCKBSet = false;
            bool bRet = false;
            bCKBSet = TaskSetChannel(mRunningData.devIdx);
            if (bCKBSet)
            {
                if (FenvoVel.HartCmd.Cmd171_WriteCalibAO(FenvoVel.PubData.DeviceData.longAddr[mRunningData.devIdx], setCurrent))
                {
                    bRet = true;
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流校准]->[设置电流]->" + setCurrent.ToString("F4"), true);
                }
                else
                {
                    bRet = false;
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]--设置变送器电流失败", true);
                }
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }
            // Written on every call, success or not. Example: tempIdx 0 and currentIdx 2 give
            // "T1A3正在执行...".
            UpdateDataTable(mRunningData.devIdx,
                "calibCurrent", "T" + (mRunningData.tempIdx + 1).ToString() + "A" + (mRunningData.currentIdx + 1).ToString() + "正在执行...",
                false);
            if (bRet)
            {
                ++mRunningData.curStep;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0;
                mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                // currentSetTimestamp starts the clock for CalibChipTempSteadyCheck's 30-minute
                // limit and for the remaining-time correction in CalibWaitReferTemp.
                mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.chipTempSteady = false;
                mRunningData.totalCnt = 0;
            }
            return bRet;
        }

        /// <summary>
        /// Counts consecutive readings within tempBoxDeviation of the target, and resets the count
        /// on any reading outside it. Example: deviation 0.5, tempBoxCheckNum 3, target 25.
        /// Readings 24.7, 25.2, 25.4 return true on the third. A reading of 26 in between would
        /// start the count again. The count is not cleared on success; CalibWaitTempBox clears it.
        /// </summary>
        private bool CalibTempBoxSteadyCheck(float dstTemp, float curTemp)
        {
            Boolean bRet = false;
            if (Math.Abs(curTemp - dstTemp) <= FenvoVel.PubData.Check.tempBoxDeviation)
            {
                ++mRunningData.steadyCnt;
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[校准]->[温箱温度]->" + curTemp.ToString("F1") + ", [稳定次数]->" + mRunningData.steadyCnt.ToString(), true);
                if (mRunningData.steadyCnt >= FenvoVel.PubData.Check.tempBoxCheckNum)
                {
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[校准]->[温箱温度稳定]->" + curTemp.ToString("F1"), true);
                    bRet = true;
                }
            }
            else
            {
                mRunningData.steadyCnt = 0;
            }
            return bRet;
        }

        /// <summary>
        /// Waits for the temperature box after CalibSetTempBox. Progress is logged at most every 10
        /// seconds. Steadiness comes from one of three paths: the user's skip flag, periodic
        /// deviation checks when a box type is configured, or a fixed delay of tempBoxDelay minutes
        /// when the type is 0.
        /// </summary>
        private bool CalibWaitTempBox(float dstTemp)
        {
            Boolean bRet = false;
            UInt32 curTimestamp = FenvoVel.Common.GetTimeStampSeconds();
            // deltaSeconds counts seconds since the setpoint was sent.
            Int64 deltaSeconds = Math.Abs(curTimestamp - mRunningData.tempSetTimestamp);

            if (Math.Abs(curTimestamp - mRunningData.lastLogTimestamp) >= 10)
            {
                if (FenvoVel.PubData.DevType.tempBox != 0)
                {
                    Log_AppendLog("[校准]->[等待温箱稳定]->[温箱温度]->" + mRunningData.tempBoxTemp.ToString("F1") +
                        ", [芯片温度]->" + mRunningData.chipTemp.ToString("F1") +
                        ", [电流]->" + mRunningData.ammeterAo.ToString("F4"), true);
                }
                else
                {
                    // Remaining minutes equal tempBoxDelay minus whole elapsed minutes. Example:
                    // delay 30 and delta 610 give 30 − 10 = 20.
                    Log_AppendLog("[校准]->[等待温箱稳定]->[温箱温度]->" + mRunningData.tempBoxTemp.ToString("F1") +
                        ", [芯片温度]->" + mRunningData.chipTemp.ToString("F1") +
                        ", [电流]->" + mRunningData.ammeterAo.ToString("F4") +
                        "-----剩余等待时间:" + (FenvoVel.PubData.Check.tempBoxDelay - deltaSeconds / 60).ToString(), true);
                }
                mRunningData.lastLogTimestamp = curTimestamp;
            }
            if (mRunningData.bSkipWait)
            {
                // The skip flag is used up at once and counts as steady, so one skip request ends
                // only this one wait.
                mRunningData.bSkipWait = false;
                mRunningData.tempBoxSteady = true;
                // Each temperature point is given calibTempBox / tempNum seconds. If the wait ran
                // longer, the overrun is added to mLeftSeconds. If it was shorter, the unused part
                // is subtracted only when mLeftSeconds is larger than it. Example: a share of 1200
                // with delta 1500 adds 300; delta 900 subtracts 300. A zero tempNum would throw
                // DivideByZeroException.
                int presetLeftSeconds = FenvoVel.PubData.Seconds.calibTempBox / FenvoVel.PubData.Calib.tempNum;
                if (deltaSeconds > presetLeftSeconds)
                {
                    mLeftSeconds += (int)(deltaSeconds - presetLeftSeconds);
                }
                else
                {
                    if (mLeftSeconds > presetLeftSeconds - deltaSeconds)
                    {
                        mLeftSeconds -= (int)(presetLeftSeconds - deltaSeconds);
                    }
                }

            }
            else//否则检查
            {
                if (FenvoVel.PubData.DevType.tempBox != 0)
                {
                    // Checks happen only every tempBoxInterval seconds. lastTimestamp is updated
                    // after each check, so each check adds at most one to the count.
                    if (Math.Abs(curTimestamp - mRunningData.lastTimestamp) >= FenvoVel.PubData.Check.tempBoxInterval)
                    {
                        mRunningData.tempBoxSteady = CalibTempBoxSteadyCheck(dstTemp, mRunningData.tempBoxTemp);
                        mRunningData.lastTimestamp = curTimestamp;
                        if (mRunningData.tempBoxSteady)//温箱稳定时，重新计算剩余时间
                        {
                            // The same remaining-time correction as the skip path, made when the
                            // box is found steady.
                            int presetLeftSeconds = FenvoVel.PubData.Seconds.calibTempBox / FenvoVel.PubData.Calib.tempNum;
                            if (deltaSeconds > presetLeftSeconds)
                            {
                                mLeftSeconds += (int)(deltaSeconds - presetLeftSeconds);
                            }
                            else
                            {
                                if (mLeftSeconds > presetLeftSeconds - deltaSeconds)
                                {
                                    mLeftSeconds -= (int)(presetLeftSeconds - deltaSeconds);
                                }
                            }
                        }
                        else
                        {
                            // After an hour without steadiness, every check logs, shows the error
                            // in status slot 5 and calls Beep, but the wait goes on.
                            if (deltaSeconds >= 60 * 60)//温度超过一个小时未稳定
                            {
                                string strError = "温箱" + (deltaSeconds / 60).ToString() + "分钟未稳定, 请检查温箱状态";
                                Log_AppendLog("[校准]->" + strError, true);
                                UpdateStatusBar(5, "Error: " + strError);
                                Beep(2047, 1000);
                            }
                        }
                    }
                }
                else
                {
                    // Without a configured box type there is no temperature check. The wait ends
                    // after tempBoxDelay minutes.
                    if (deltaSeconds >= 60 * FenvoVel.PubData.Check.tempBoxDelay)
                    {
                        Log_AppendLog("[校准]->[温箱温度]->到达指定时间" + mRunningData.tempBoxTemp.ToString("F1"), true);
                        mRunningData.tempBoxSteady = true;
                    }
                }
            }
            // When steady, clears status slot 5 and advances the step. It also resets both
            // setpoint timestamps and the chip and sensor steady flags, so the next wait stage
            // starts fresh.
            if (mRunningData.tempBoxSteady)
            {
                UpdateStatusBar(5, "");
                ++mRunningData.curStep;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0;
                mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.chipTempSteady = false;
                mRunningData.senTempSteady = false;
                bRet = true;
            }
            return bRet;
        }


        /// <summary>
        /// Tracks chip-temperature steadiness against a reference held in lastValue. A reading
        /// within chipTempDeviation of the reference adds to the count. A reading outside resets
        /// the count and becomes the new reference. Example: deviation 0.2 and chipTempCheckNum 3,
        /// with lastValue reset to 0. Reading 35.0 becomes the reference; 35.1, 34.9 and 35.2 then
        /// return true on the third.
        /// </summary>
        private bool CalibChipTempSteadyCheck()
        {
            Boolean bRet = false;
            float fCurTemp = mRunningData.chipTemp;
            Int64 deltaSeconds = Math.Abs(FenvoVel.Common.GetTimeStampSeconds() - mRunningData.currentSetTimestamp);//与芯片温度设置时间间隔
            // After 30 minutes since currentSetTimestamp it reports steady regardless of readings,
            // so the wait cannot run indefinitely.
            if (deltaSeconds >= 30 * 60)
            {
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流校准]->[芯片温度稳定]等待时间太长,结束等待", true);
                bRet = true;
                return bRet;
            }
            if (Math.Abs(fCurTemp - mRunningData.lastValue) <= FenvoVel.PubData.Check.chipTempDeviation)
            {
                ++mRunningData.steadyCnt;

                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流校准]->[芯片温度]->" + fCurTemp.ToString("F1")
                    + ", [稳定次数]->" + mRunningData.steadyCnt.ToString(), true);
                if (mRunningData.steadyCnt >= FenvoVel.PubData.Check.chipTempCheckNum)
                {
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流校准]->[芯片温度稳定]->" + fCurTemp.ToString("F1"), true);
                    bRet = true;
                }
            }
            else
            {
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = fCurTemp;
            }
            return bRet;
        }

        /// <summary>
        /// Waits for the chip temperature after the current has been set, with the same skip,
        /// periodic-check and remaining-time logic as CalibWaitTempBox. Time is measured from
        /// currentSetTimestamp, and checks run every chipTempInterval seconds.
        /// </summary>
        private bool CalibWaitReferTemp()
        {
            Boolean bRet = false;
            UInt32 curTimestamp = FenvoVel.Common.GetTimeStampSeconds();
            Int64 deltaSeconds = Math.Abs(curTimestamp - mRunningData.currentSetTimestamp);
            if (Math.Abs(curTimestamp - mRunningData.lastLogTimestamp) >= 10)
            {
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流校准]->[芯片温度]->"
                        + mRunningData.chipTemp.ToString("F1") + ", [电流]->" + mRunningData.ammeterAo.ToString("F4"), true);
                mRunningData.lastLogTimestamp = curTimestamp;
            }
            if (mRunningData.bSkipWait)
            {
                mRunningData.bSkipWait = false;
                mRunningData.chipTempSteady = true;
                // The per-point share here is calibChipTemp / tempNum. A skip always applies the
                // correction.
                int presetLeftSeconds = FenvoVel.PubData.Seconds.calibChipTemp / FenvoVel.PubData.Calib.tempNum;
                if (deltaSeconds > presetLeftSeconds)
                {
                    mLeftSeconds += (int)(deltaSeconds - presetLeftSeconds);
                }
                else
                {
                    if (mLeftSeconds > presetLeftSeconds - deltaSeconds)
                    {
                        mLeftSeconds -= (int)(presetLeftSeconds - deltaSeconds);
                    }
                }
            }
            else//否则检查
            {
                if (Math.Abs(curTimestamp - mRunningData.lastTimestamp) >= FenvoVel.PubData.Check.chipTempInterval)
                {
                    // CalibChipTempSteadyCheck updates steadyCnt and lastValue. lastTimestamp
                    // keeps the checks chipTempInterval seconds apart.
                    mRunningData.chipTempSteady = CalibChipTempSteadyCheck();
                    mRunningData.lastTimestamp = curTimestamp;
                    if (mRunningData.chipTempSteady && (FenvoVel.PubData.Seconds.calibChipTemp > FenvoVel.PubData.Seconds.calibSenTemp))//仅在芯片温度较长时更新时间
                    {
                        int presetLeftSeconds = FenvoVel.PubData.Seconds.calibChipTemp / FenvoVel.PubData.Calib.tempNum;
                        if (deltaSeconds > presetLeftSeconds)
                        {
                            mLeftSeconds += (int)(deltaSeconds - presetLeftSeconds);
                        }
                        else
                        {
                            if (mLeftSeconds > presetLeftSeconds - deltaSeconds)
                            {
                                mLeftSeconds -= (int)(presetLeftSeconds - deltaSeconds);
                            }
                        }
                    }
                }
            }
            // When steady, advances the step and restarts the current index at 0 for this
            // temperature point. It also resets the counters and marks current calibration at
            // tempIdx as in progress, with its start time.
            if (mRunningData.chipTempSteady)
            {
                ++mRunningData.curStep;
                mRunningData.currentIdx = 0;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0;
                mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                mRunningData.totalCnt = 0;
                FenvoVel.PubData.CalibProgress.calibCurrent[mRunningData.tempIdx] = FenvoVel.PubData.CALIB_PROGRESS_DOING;
                FenvoVel.PubData.CalibProgress.calibCurrentStart[mRunningData.tempIdx] = FenvoVel.Common.GetTimeStampSeconds();
                mObjProgress.UpdateProgress();
                bRet = true;
            }
            return bRet;
        }
        #endregion
    }
}
