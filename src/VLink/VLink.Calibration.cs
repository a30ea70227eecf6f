/*
 * Runs one channel's calibration as a step machine that is advanced one step per call, plus
 * helpers for the test phase that set the temperature box and drive current and wait for
 * temperatures to settle. All progress lives in mRunningData between calls (curStep, tempIdx,
 * currentIdx, presIdx, devIdx, timestamps and steady flags), so a step that is not finished simply
 * leaves curStep unchanged and is repeated on the next call. bSwNextChannel hands control to the
 * next channel. TaskCalibrationTime gives a seconds estimate. The wait helpers correct
 * mLeftSeconds against that per-point time budget once a wait ends.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using FenvoVel;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        /// <summary>
        /// Each call first checks the channel and reads the device, then runs only the case for
        /// curStep. curStep++ moves to whichever step constant comes next by number, so the flow
        /// depends on the constants keeping the order the cases are written in. Point indexes are
        /// zero-based: tempIdx picks a temperature, currentIdx a current point and presIdx a
        /// pressure point. They are reset together in STEP_COMPLETE.
        /// </summary>
        void TaskCalibration()
        {
            // An unselected channel is passed over at once, before any device read.
            if (!PubData.DeviceData.select[mRunningData.devIdx])
            {
                mRunningData.bSwNextChannel = true;
                return;
            }
            // Every step needs a fresh device read. On failure, an error is raised unless
            // Hart.mHartErrorType is 2. In both cases curStep is left unchanged, so the same step
            // runs again on the next call.
            if (!ReadDeviceAD())
            {
                if (Hart.mHartErrorType != 2)
                    TaskError(mTaskName[mRunningData.curTask], "HART串口操作异常");
                return;
            }

            switch (mRunningData.curStep)
            {
                case STEP_SET_BOX_TEMP://等待启动
                    // Resume support: CalibProgress.calibTempIdx counts temperature points that
                    // are already done. For example, with tempNum 3 and calibTempIdx 3, tempIdx
                    // becomes 3, is pulled back to 2 and jumps to STEP_COMPLETE. That step
                    // increments it back to 3 and finishes the whole calibration.
                    if (mRunningData.tempIdx < PubData.CalibProgress.calibTempIdx)
                    {
                        mRunningData.tempIdx = PubData.CalibProgress.calibTempIdx;
                        PubData.Calib.completeTempNum = PubData.CalibProgress.calibTempIdx;
                        if (mRunningData.tempIdx >= PubData.Calib.tempNum)
                        {
                            mRunningData.tempIdx--;
                            mRunningData.curStep = STEP_COMPLETE;
                            break;
                        }
                    }
                    // With the box disabled, the step advances at once. All timers restart from
                    // now, so the later wait steps measure from this moment.
                    if (PubData.Option.bStartTempbox == false)
                    {
                        Log_AppendLog("[校准]->不启用温箱");
                        mRunningData.curStep++;
                        mRunningData.steadyCnt = 0;
                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                        mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                        mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
                        mRunningData.tempBoxSteady = false;
                    }
                    else if (mRunningData.bTempManualCtrl)
                    {
                        // Manual temperature uses a handshake spread over several calls. The first
                        // call raises bWaitUserConfirm and shows the prompt. Later calls blink the
                        // alarm LEDs until bUserConfirmed is true. Then the flag is cleared and
                        // the step advances.
                        if (mRunningData.bWaitUserConfirm == false)
                        {
                            mRunningData.bWaitUserConfirm = true;
                            mRunningData.bUserConfirmed = false;
                            Log_AppendLog("等待用户设定温度......");
                            // tempBoxTemp holds the requested set point here, so the confirmation
                            // log reports the value the user was asked for.
                            mRunningData.tempBoxTemp = PubData.Calib.temp[mRunningData.tempIdx];
                            MessageBoxUser(1, "请将温度设置为：" + mRunningData.tempBoxTemp.ToString("F1") + " ℃，然后点击‘确定’");
                        }
                        else if (mRunningData.bUserConfirmed)
                        {
                            mRunningData.bWaitUserConfirm = false;
                            mRunningData.curStep++;
                            mRunningData.steadyCnt = 0;
                            mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                            mRunningData.tempBoxSteady = false;
                            Log_AppendLog("用户已设定温度：" + mRunningData.tempBoxTemp.ToString("F1") + " ℃");
                        }
                        else
                        {
                            // Each call that waits for confirmation toggles the LEDs with a 500 ms
                            // sleep in between, which blocks this call for that long.
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
                            System.Threading.Thread.Sleep(500);
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
                        }
                    }
                    else
                    {
                        // This branch does not advance curStep; any move to the next step is left
                        // to CalibSetTempBox.
                        CalibSetTempBox(PubData.Calib.temp[mRunningData.tempIdx]);
                    }
                    break;
                // This step does nothing but pass through.
                case STEP_SET_REFER_CURRENT:
                    mRunningData.curStep++;
                    break;
                case STEP_WAIT_BOX_TEMP:
                    // The wait runs only with the box enabled and not yet steady. Both earlier
                    // branches that advance past STEP_SET_BOX_TEMP clear tempBoxSteady, so each
                    // new temperature waits again.
                    if (!mRunningData.tempBoxSteady && PubData.Option.bStartTempbox)
                    {
                        CalibWaitTempBox(PubData.Calib.temp[mRunningData.tempIdx]);
                    }
                    else
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case STEP_WAIT_REFER_TEMP:
                    // The current steps are skipped when current calibration is off or this
                    // temperature's current progress is already CALIB_PROGRESS_DONE. The same test
                    // repeats in STEP_SET_CURRENT and STEP_COLLECT_CURRENT, so all three skip
                    // together.
                    if (PubData.Option.calibCurrent && (PubData.CalibProgress.calibCurrent[mRunningData.tempIdx] != PubData.CALIB_PROGRESS_DONE))
                    {
                        CalibWaitReferTemp();
                    }
                    else
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case STEP_SET_CURRENT:
                    if (PubData.Option.calibCurrent && (PubData.CalibProgress.calibCurrent[mRunningData.tempIdx] != PubData.CALIB_PROGRESS_DONE))
                    {
                        // planID maps the channel to its plan, and Param.calibCurrent is indexed
                        // by that plan. If the plan has current calibration off, the row is marked
                        // and the channel is handed over without changing curStep.
                        if (PubData.Param.calibCurrent[PubData.DeviceData.planID[mRunningData.devIdx]] == false)
                        {
                            UpdateDataTable(mRunningData.devIdx, "calibCurrent", "未选择", false);
                            mRunningData.bSwNextChannel = true;
                        }
                        else
                        {
                            // lastLogTimestamp restarts the stamp used to space periodic log
                            // lines.
                            CalibSetCurrent(PubData.Calib.current[mRunningData.currentIdx]);
                            mRunningData.lastLogTimestamp = Common.GetTimeStampSeconds();
                        }
                    }
                    else
                    {
                        mRunningData.curStep++;
                        Log_AppendLog("[电流校准]--------------------未选择或已完成--------------------");
                    }
                    break;
                case STEP_COLLECT_CURRENT:
                    if (PubData.Option.calibCurrent && (PubData.CalibProgress.calibCurrent[mRunningData.tempIdx] != PubData.CALIB_PROGRESS_DONE))
                    {
                    // The manual ammeter path uses the same handshake as manual temperature. After
                    // confirmation, mRunningData.ammeterAo is stored as the measured current.
                    if (mRunningData.bAmmeterManualCtrl)
                    {
                        if (mRunningData.bWaitUserConfirm == false)
                        {
                            mRunningData.bWaitUserConfirm = true;
                            mRunningData.bUserConfirmed = false;
                            Log_AppendLog("等待用户输入电流......");
                            MessageBoxUser(2, "请输入实际电流值，然后点击‘确定’");
                        }
                        else if (mRunningData.bUserConfirmed)
                        {
                            mRunningData.bWaitUserConfirm = false;
                            Log_AppendLog("用户输入电流->" + mRunningData.ammeterAo.ToString("F3"));
                            // calibChipTemp is indexed only by temperature, so each current point
                            // overwrites it and the reading taken at the last point is the one
                            // kept.
                            mCalibData[mRunningData.devIdx].calibChipTemp[mRunningData.tempIdx] = mRunningData.chipTempRaw;
                            mCalibData[mRunningData.devIdx].calibCurrent[mRunningData.tempIdx, mRunningData.currentIdx] = mRunningData.ammeterAo;
                            // The label is one-based. For example, tempIdx 0 and currentIdx 1 give
                            // "T1A2".
                            string tmp = "T" + (mRunningData.tempIdx + 1).ToString() + "A" + (mRunningData.currentIdx + 1).ToString() + "已完成";
                            UpdateDataTable(mRunningData.devIdx, "calibCurrent", tmp, false);
                            Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流校准]->" + tmp + ", [电流]->" + mRunningData.ammeterAo.ToString("F4"));
                            mRunningData.totalCnt = 0;
                            // With currentNum 3, indexes 0 and 1 loop back to STEP_SET_CURRENT.
                            // After index 2, the channel is handed over and CalibSetRefCurrent is
                            // called. currentIdx is not reset here; STEP_COMPLETE resets it.
                            if (mRunningData.currentIdx + 1 < PubData.Calib.currentNum)
                            {
                                mRunningData.currentIdx++;
                                mRunningData.curStep = STEP_SET_CURRENT;
                            }
                            else
                            {
                                mRunningData.bSwNextChannel = true;
                                CalibSetRefCurrent(mRunningData.devIdx);
                            }
                        }
                        else
                        {
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
                            System.Threading.Thread.Sleep(500);
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
                        }
                    }
                    else
                    {
                        // A false result leaves curStep unchanged, so collection is retried on the
                        // next call. The point-advance logic below matches the manual path.
                        if (CalibCollectCurrent())
                        {
                            if (mRunningData.currentIdx + 1 < PubData.Calib.currentNum)
                            {
                                mRunningData.currentIdx++;
                                mRunningData.curStep = STEP_SET_CURRENT;
                            }
                            else
                            {
                                mRunningData.bSwNextChannel = true;
                                CalibSetRefCurrent(mRunningData.devIdx);
                            }
                        }
                        }
                    }else
                    {
                        mRunningData.curStep++;
                    }

                    break;
                case STEP_WAIT_SENSOR_TEMP:
                    // The pressure steps are gated by calibPres and this temperature's calibPress
                    // progress, the same way the current steps are gated.
                    if (PubData.Option.calibPres && (PubData.CalibProgress.calibPress[mRunningData.tempIdx] != PubData.CALIB_PROGRESS_DONE))
                    {
                        CalibWaitSensorTemp();
                    }
                    else
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case STEP_SET_PRESSURE:
                    if (PubData.Option.calibPres && (PubData.CalibProgress.calibPress[mRunningData.tempIdx] != PubData.CALIB_PROGRESS_DONE))
                    {
                        int planIdx = PubData.DeviceData.planID[mRunningData.devIdx];
                        // The channel's plan must equal mRunningData.planIdx and have at least one
                        // pressure point. Otherwise the channel is handed over at once. "未选择" is
                        // written only when the plan has no points, not when the plans differ.
                        if ((planIdx != mRunningData.planIdx) || (PubData.Calib.presNum[planIdx] == 0))
                        {
                            if (PubData.Calib.presNum[planIdx] == 0)
                            {
                                UpdateDataTable(mRunningData.devIdx, "calibPres", "未选择", false);
                            }
                            mRunningData.bSwNextChannel = true;
                            return;
                        }

                        // The row shows one-based labels. For example, tempIdx 0 and presIdx 2
                        // show "T1P3".
                        UpdateDataTable(mRunningData.devIdx, "calibPres", "T" + (mRunningData.tempIdx + 1).ToString() + "P" + (mRunningData.presIdx + 1).ToString() + "正在执行...", false);
                        // Manual pressure handshake: cpcPres is the target the user is asked to
                        // set. On confirmation, presSteady is set true, lastValue is seeded with
                        // the target, and senPressSteady is cleared before collection starts.
                        if (mRunningData.bPresManualCtrl)
                        {
                            if (mRunningData.bWaitUserConfirm == false)
                            {
                                mRunningData.bWaitUserConfirm = true;
                                mRunningData.bUserConfirmed = false;
                                Log_AppendLog("等待用户设定压力......");
                                mRunningData.cpcPres = PubData.Calib.pressure[planIdx, mRunningData.presIdx];
                                MessageBoxUser(0, "请将压力设置为：" + mRunningData.cpcPres.ToString("F3") + " kPa，等待稳定后点击‘确定’");
                            }
                            else if (mRunningData.bUserConfirmed)
                            {
                                mRunningData.bWaitUserConfirm = false;
                                mRunningData.curStep++;
                                mRunningData.steadyCnt = 0;
                                mRunningData.lastValue = mRunningData.cpcPres;
                                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                                mRunningData.presSteady = true;
                                mRunningData.senPressSteady = false;
                                Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"));
                            }
                            else
                            {
                                CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
                                System.Threading.Thread.Sleep(500);
                                CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
                            }
                        }
                        else
                        {
                            // The automatic pressure path; this branch does not move curStep
                            // itself.
                            CalibSetPressure(PubData.Calib.pressure[planIdx, mRunningData.presIdx]);
                        }
                    }
                    else
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case STEP_COLLECT_PRESSURE:
                    {
                        // The plan check is repeated here. A false result from
                        // CalibCollectPressure returns so the point is retried. A success, or a
                        // plan mismatch, hands over to the next channel. presIdx is not advanced
                        // in this method.
                        int planIdx = PubData.DeviceData.planID[mRunningData.devIdx];
                        if (PubData.Option.calibPres && (PubData.CalibProgress.calibPress[mRunningData.tempIdx] != PubData.CALIB_PROGRESS_DONE))
                        {
                            if ((planIdx == mRunningData.planIdx) && (PubData.Calib.presNum[planIdx] != 0))
                            {
                                if (CalibCollectPressure(PubData.Calib.pressure[planIdx, mRunningData.presIdx]) == false)
                                {
                                    return;
                                }
                            }
                            mRunningData.bSwNextChannel = true;
                        }else
                        {
                            mRunningData.curStep++;
                        }
                    }
                    break;
                case STEP_COMPLETE://结束
                    // Resets the point indexes and returns to the first step for the next
                    // temperature. The log uses tempIdx after the increment, so finishing index 0
                    // logs "T1".
                    mRunningData.currentIdx = 0;
                    mRunningData.presIdx = 0;
                    mRunningData.curStep = STEP_SET_BOX_TEMP;
                    mRunningData.tempIdx++;
                    PubData.Calib.completeTempNum++;
                    Log_AppendLog("[校准]->[T" + mRunningData.tempIdx.ToString() + "]-------------------完成--------------------");
                    // After the last temperature, the task advances and indexes return to 0.
                    // Channel 0 is selected, there is a 200 ms pause, then results are written and
                    // saved. When the box is under automatic control and any test option is on,
                    // the box is preset to the first test temperature; the result of that call is
                    // ignored.
                    if(mRunningData.tempIdx >= PubData.Calib.tempNum)
                    {
                        PubData.Calib.completeTempNum = PubData.Calib.tempNum;
                        mRunningData.curTask++;
                        mRunningData.tempIdx = 0;
                        mRunningData.currentIdx = 0;
                        mRunningData.presIdx = 0;
                        TaskSetChannel(0);
                        Common.COM_Sleep(200);
                        Report_WriteCalibResult(PubData.deviceNum);
                        Report_SaveDataBase();
                        Log_AppendLog("[校准]--------------------完成--------------------");
                        if (!mRunningData.bTempManualCtrl && PubData.Option.bStartTempbox)
                        {
                            if (PubData.Option.testCurrent || PubData.Option.testPres)
                            TempBox.SetTemperature(PubData.DevUart.tempBox, PubData.DevType.tempBox,  PubData.Test.temp[0]);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Adds up an estimated calibration duration in seconds from the option flags and
        /// PubData.Check timings. Delays ending in Def are multiplied by 60, so they are counted as
        /// minutes. Pressure time uses presNum[0], which is plan 0's point count.
        /// </summary>
        int TaskCalibrationTime()
        {
            int calibTime = 0;
            int chipTempTime = 0;
            int senTempTime = 0;
            if (PubData.Option.calibCurrent || PubData.Option.calibPres)
            {
                calibTime += 2;
                if (PubData.Option.calibCurrent)
                {
                    // Three seconds are added per device for the current step.
                    calibTime += PubData.deviceNum * 3;
                }
                // For example, tempBoxDelayDef 30 with tempNum 3 gives 30 × 3 × 60 = 5400 s. The
                // sub-totals are also kept in PubData.Seconds.
                PubData.Seconds.calibTempBox = PubData.Check.tempBoxDelayDef * PubData.Calib.tempNum * 60;
                calibTime += PubData.Seconds.calibTempBox;
                if (PubData.Option.calibCurrent)
                {
                    PubData.Seconds.calibChipTemp = PubData.Check.chipTempDelayDef * PubData.Calib.tempNum * 60;
                    chipTempTime += PubData.Seconds.calibChipTemp;
                    // For example, currentDelay 5, currentInterval 2, currentCheckNum 3,
                    // currentNum 2, deviceNum 2 and tempNum 3 give (5 + 2 × 3) × 2 × 2 × 3 = 132
                    // s.
                    chipTempTime += (PubData.Check.currentDelay + PubData.Check.currentInterval * PubData.Check.currentCheckNum) 
                        * PubData.Calib.currentNum * PubData.deviceNum * PubData.Calib.tempNum;
                    chipTempTime += PubData.deviceNum * PubData.Calib.tempNum * 3;
                    calibTime += chipTempTime;
                }
                if (PubData.Option.calibPres)
                {
                    PubData.Seconds.calibSenTemp = PubData.Check.senTempDelay * PubData.Calib.tempNum * 60;
                    senTempTime += PubData.Seconds.calibSenTemp;
                    // Only the amount by which the sensor-temperature wait exceeds the
                    // chip-temperature total is added. If the chip total is larger, nothing is
                    // added for it.
                    if (chipTempTime <= senTempTime)
                    {
                        calibTime += (senTempTime - chipTempTime);
                    }
                    // Each pressure point costs presInterval × presCheckNum + presAdcDelay,
                    // repeated for every device and temperature.
                    calibTime += (PubData.Check.presInterval * PubData.Check.presCheckNum + PubData.Check.presAdcDelay) 
                        * PubData.Calib.presNum[0] * PubData.deviceNum * PubData.Calib.tempNum;
                    calibTime += PubData.deviceNum * PubData.Calib.tempNum * PubData.Calib.presNum[0] * 3;
                }
            }
            // The estimate is stored and logged as well as returned.
            PubData.Seconds.calib = calibTime;
            Log_AppendLog("[用时->校准]-> " + calibTime.ToString());
            return calibTime;
        }
        /// <summary>
        /// On success, advances one step and clears the point indexes and steady state, so the next
        /// wait starts timing from now. On failure, raises a task error and leaves curStep
        /// unchanged.
        /// </summary>
        void TestSetTempBox(float setTemp)
        {
            if (TempBox.SetTemperature(PubData.DevUart.tempBox, PubData.DevType.tempBox, setTemp))
            {
                Log_AppendLog("[测试]->[设置温箱温度]->" + setTemp.ToString("F1"));
                mRunningData.curStep++;
                mRunningData.steadyCnt = 0;
                mRunningData.currentIdx = 0;
                mRunningData.presIdx = 0;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.tempBoxSteady = false;
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "设置温度失败");
            }
        }
        /// <summary>
        /// Encodes setCurrent as a 4-byte float at offset 0 and sends HART command 40 to the
        /// channel's long address. The row shows "running" whatever the outcome. Only on success
        /// does it advance and reset the counters, and chipTempSteady is cleared so
        /// TestWaitReferTemp starts fresh.
        /// </summary>
        bool TestSetCurrent(float setCurrent)
        {
            bool bCmdOk = true;
            byte[] req = new byte[4];
            Hart.HART_PutFloat(req, 0, setCurrent);
            
            if (Hart.DoCommand(PubData.DevUart.device, PubData.DeviceData.longAddr[mRunningData.devIdx], 40, req, 4, 2))
            {
                Log_AppendLog("通道[" +  (mRunningData.devIdx + 1).ToString() + "]->[电流测试]->[设置电流]->" + setCurrent.ToString("F4"));
            }
            else
            {
                bCmdOk = false;
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]--设置变送器电流失败");
            }            

            UpdateDataTable(mRunningData.devIdx, "testCurrent", "T" + (mRunningData.tempIdx + 1).ToString()
                                             + "A" + (mRunningData.currentIdx + 1).ToString() + "正在执行...", false);
            if (bCmdOk)
            {
                mRunningData.curStep++;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0.0f;
                mRunningData.totalCnt = 0;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.chipTempSteady = false;
            }
            return bCmdOk;
        }
        /// <summary>
        /// Counts consecutive readings within tempBoxDeviation of the target, and any reading
        /// outside resets the count. For example, with deviation 0.5, a check count of 3 and target
        /// 25.0, readings 24.8, 25.3 and 25.1 return true on the third. A 25.6 in between would
        /// restart the count. Once reached, later in-band readings keep returning true.
        /// </summary>
        bool TestTempBoxSteadyCheck(float dstTemp, float curTemp)
        {
            bool bSteady = false;
            //判断温度是否稳定
            if (Math.Abs(curTemp - dstTemp) <= PubData.Check.tempBoxDeviation)
            {
                mRunningData.steadyCnt++;
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[测试]->[温箱温度]->" + curTemp.ToString("F1") + ", [稳定次数]->" + mRunningData.steadyCnt.ToString());
                if (mRunningData.steadyCnt >= PubData.Check.tempBoxCheckNum)
                {
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[测试]->[温箱温度稳定]->" + curTemp.ToString("F1"));
                    bSteady = true;
                }
            }
            else
            {
                mRunningData.steadyCnt = 0;
            }
            return bSteady;
        }
        /// <summary>
        /// Elapsed time is measured from tempSetTimestamp, with a log line at most every 10 s. Box
        /// type 0 waits a fixed tempBoxDelay, in minutes; the log shows the remaining minutes.
        /// Other box types sample steadiness every tempBoxInterval seconds. Returns true on the
        /// call where the wait ends.
        /// </summary>
        bool TestWaitTempBox(float dstTemp)
        {
            bool bSteady = false;
            uint timestamp = Common.GetTimeStampSeconds();
            long diff = Math.Abs((long)(timestamp - mRunningData.tempSetTimestamp));
            if (Math.Abs((long)(timestamp - mRunningData.lastLogTimestamp)) >= 10)
            {
                if (PubData.DevType.tempBox == 0)
                {
                    Log_AppendLog("[测试]->[温箱温度]->" + mRunningData.tempBoxTemp.ToString("F1")
                    + ", [芯片温度]->" + mRunningData.chipTemp.ToString("F1")
                    + ", [电流]->" + mRunningData.ammeterAo.ToString("F4") 
                    + "-----剩余等待时间:" + (PubData.Check.tempBoxDelay - diff / 60).ToString());
                }
                else
                {
                    Log_AppendLog("[测试]->[温箱温度]->" + mRunningData.tempBoxTemp.ToString("F1")
                    + ", [芯片温度]->" + mRunningData.chipTemp.ToString("F1")
                    + ", [电流]->" + mRunningData.ammeterAo.ToString("F4"));
                }
                mRunningData.lastLogTimestamp = timestamp;
            }
            // A skip request is consumed once and treated as steady.
            if (mRunningData.bSkipWait)
            {//跳过等待，直接进入下一步
                mRunningData.bSkipWait = false;
                mRunningData.tempBoxSteady = true;
                // The per-point budget is testTempBox / tempNum. For example, 3600 / 3 = 1200 s. A
                // wait of 1500 s adds 300 to mLeftSeconds. A wait of 900 s subtracts 300, but only
                // if mLeftSeconds exceeds 300, so it is never taken below its current value this
                // way.
                int testTime = PubData.Seconds.testTempBox / PubData.Test.tempNum;
                if (diff > testTime)
                {
                    mLeftSeconds += (int)(diff - testTime);
                }
                else if (mLeftSeconds > (testTime - diff))
                {
                    mLeftSeconds -= (int)(testTime - diff);
                }
            }
            else
            { 
                if (PubData.DevType.tempBox == 0)//使用固定时间
                {
                    // The fixed-time mode ignores the measured temperature entirely.
                    if (diff >= (PubData.Check.tempBoxDelay * 60))
                    {
                        Log_AppendLog("[测试]->[温箱温度]->到达指定时间" + mRunningData.tempBoxTemp.ToString("F1"));
                        mRunningData.tempBoxSteady = true;
                    }
                }
                else
                {
                    if (Math.Abs((long)(timestamp - mRunningData.lastTimestamp)) >= PubData.Check.tempBoxInterval)
                    {
                        mRunningData.tempBoxSteady = TestTempBoxSteadyCheck(dstTemp, mRunningData.tempBoxTemp);
                        mRunningData.lastTimestamp = timestamp;
                        if (mRunningData.tempBoxSteady)
                        {//稳定的情况下调整预计时间
                            int testTime = PubData.Seconds.testTempBox / PubData.Test.tempNum;
                            if (diff > testTime)
                            {
                                mLeftSeconds += (int)(diff - testTime);
                            }
                            else if (mLeftSeconds > (testTime - diff))
                            {
                                mLeftSeconds -= (int)(testTime - diff);
                            }
                        }
                        else if (diff >= 3600)
                        {
                            string msg = "温箱" + (diff / 60).ToString() + "分钟未稳定, 请检查温箱状态";
                            Log_AppendLog("[测试]->" + msg);
                            UpdateStatusBar(5, "Error: " + msg);
                            Beep(2047, 1000);
                        }
                    }
                }
            }
            // Advancing restarts all timestamps, including currentSetTimestamp, which
            // TestWaitReferTemp measures from. senTempSteady is cleared for the next wait.
            if (mRunningData.tempBoxSteady)
            {//温度已稳定，进入下一阶段
                UpdateStatusBar(5, "");
                mRunningData.curStep++;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0.0f;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.senTempSteady = false;
                bSteady = true;
            }
            return bSteady;
        }

        /// <summary>
        /// Compares the chip temperature with lastValue, the reading that began the current streak,
        /// not with a target. For example, with deviation 0.2, lastValue 30.0 and readings 30.1
        /// then 30.25, the first counts 1 and the second resets the streak to base 30.25. Callers
        /// seed lastValue with 0, so the first sample usually just sets the base.
        /// </summary>
        bool TestChipTempSteadyCheck()
        {
            bool bSteady = false;
            float curTemp = mRunningData.chipTemp;
            //判断温度是否稳定
            if (Math.Abs(curTemp - mRunningData.lastValue) <= PubData.Check.chipTempDeviation)
            {
                mRunningData.steadyCnt++;
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流测试]->[芯片温度]->" + curTemp.ToString("F1") + ", [稳定次数]->" + mRunningData.steadyCnt.ToString());
                if (mRunningData.steadyCnt >= PubData.Check.chipTempCheckNum)
                {
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流测试]->[芯片温度稳定]->" + curTemp.ToString("F1"));
                    bSteady = true;
                }
            }
            else
            {
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = curTemp;
            }
            return bSteady;
        }
        /// <summary>
        /// Measures from currentSetTimestamp and logs at most every 10 s. It samples chip
        /// steadiness every chipTempInterval seconds. The time budget is corrected only when
        /// testChipTemp exceeds testSenTemp, but a skip request always corrects it.
        /// </summary>
        bool TestWaitReferTemp()
        {
            bool bSteady = false;
            uint timestamp = Common.GetTimeStampSeconds();
            long diff = Math.Abs((long)(timestamp - mRunningData.currentSetTimestamp));
            if (Math.Abs((long)(timestamp - mRunningData.lastLogTimestamp)) >= 10)
            {
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString()
                    + "]->[电流测试]->[芯片温度]->" + mRunningData.chipTemp.ToString("F1")
                    + ", [电流]->" + mRunningData.ammeterAo.ToString("F4"));
                mRunningData.lastLogTimestamp = timestamp;
            }
            if (mRunningData.bSkipWait)
            {//跳过等待，直接进入下一步
                mRunningData.bSkipWait = false;
                mRunningData.chipTempSteady = true;
                // The same budget rule as the box wait: testChipTemp / tempNum per point, added to
                // or taken from mLeftSeconds.
                int testTime = PubData.Seconds.testChipTemp / PubData.Test.tempNum;
                if (diff > testTime)
                {
                    mLeftSeconds += (int)(diff - testTime);
                }
                else if (mLeftSeconds > (testTime - diff))
                {
                    mLeftSeconds -= (int)(testTime - diff);
                }
            }
            else
            {
                //判断芯片温度是否已稳定
                if (Math.Abs((long)(timestamp - mRunningData.lastTimestamp)) >= PubData.Check.chipTempInterval)
                {
                    mRunningData.chipTempSteady = TestChipTempSteadyCheck();
                    mRunningData.lastTimestamp = timestamp;
                    if (mRunningData.chipTempSteady && (PubData.Seconds.testChipTemp > PubData.Seconds.testSenTemp))
                    {//芯片温度最后完成稳定--或不测附件压力
                        int testTime = PubData.Seconds.testChipTemp / PubData.Test.tempNum;
                        if (diff > testTime)
                        {
                            mLeftSeconds += (int)(diff - testTime);
                        }
                        else if (mLeftSeconds > (testTime - diff))
                        {
                            mLeftSeconds -= (int)(testTime - diff);
                        }
                    }
                }
            }
            // When the chip temperature is steady, the step advances and currentIdx restarts at 0,
            // so the current points begin from the first one.
            if (mRunningData.chipTempSteady)
            {//芯片温度已稳定，进入下一阶段
                mRunningData.curStep++;
                mRunningData.currentIdx = 0;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0.0f;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.totalCnt = 0;
                bSteady = true;
            }
            return bSteady;
        }
    }
}
