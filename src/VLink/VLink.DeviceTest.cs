/*
 * Runs the test phase as a step machine: each call checks the current channel, reads its values,
 * then performs the one step selected by mRunningData.curStep, so the sequence progresses only
 * across repeated calls. Steps 0–2 set and wait for the test temperature and switch the channel.
 * Steps 3–5 set and record each current point, and steps 6–8 set and record each pressure point.
 * Step 9 closes the temperature point, writes the reports and moves to the next temperature or
 * task. Setting bSwNextChannel hands over to the next channel without changing curStep here, and
 * TaskTestTime separately estimates the phase duration.
 */
using DevExpress.XtraEditors;
using System.Threading;
using System.Windows.Forms;

using FenvoVel;
using static FenvoVel.PubData;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        /// <summary>
        /// mRunningData carries the indexes, wait flags and timestamps between calls. CalibProgress
        /// holds per-temperature status, which lets a resumed run skip finished work.
        /// </summary>
        private void TaskDeviceTest()
        {
            int idx;

            // An unselected channel is skipped at once, and curStep is left untouched.
            if (DeviceData.select[(int)mRunningData.devIdx] == false)
            {
                mRunningData.bSwNextChannel = true;
                return;
            }
            // A failed read ends this pass. An error is raised only when Hart.mHartErrorType
            // differs from 2; otherwise the pass ends silently and the same step is retried on the
            // next call.
            if (!ReadDeviceValue())
            {
                if (Hart.mHartErrorType != 2)
                {
                    TaskError(mTaskName[mRunningData.curTask], "HART串口操作异常");
                }
                return;
            }
            switch (mRunningData.curStep)
            {
                case 0:
                    // Resume: if saved progress is at a later temperature, jump to it. When that
                    // is the last temperature and its pressure test is already done, go straight
                    // to step 9 to close it out.
                    if (mRunningData.tempIdx < CalibProgress.testTempIdx)
                    {
                        mRunningData.tempIdx = CalibProgress.testTempIdx;
                        if (((mRunningData.tempIdx + 1) >= Test.tempNum) && (CalibProgress.testPress[mRunningData.tempIdx] == CALIB_PROGRESS_DONE))
                        {
                            mRunningData.curStep = 9;
                            break;
                        }
                    }
                    // Without a temperature box there is nothing to wait for, so counters and
                    // timestamps are reset and the machine moves to step 1. Step 2 then passes
                    // through because Option.bStartTempbox is false.
                    if (Option.bStartTempbox == false)
                    {
                        Log_AppendLog("[测试]->不启用温箱", true);
                        mRunningData.curStep++;
                        mRunningData.steadyCnt = 0;
                        mRunningData.presIdx = 0;
                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                        mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                        mRunningData.tempBoxSteady = false;
                        break;
                    }
                    // Manual temperature: the first call shows the prompt and sets
                    // bWaitUserConfirm. Later calls advance only once bUserConfirmed is true;
                    // otherwise they flash the alarm LED and stay in step 0.
                    if (mRunningData.bTempManualCtrl)
                    {
                        if (mRunningData.bWaitUserConfirm == false)
                        {
                            mRunningData.bWaitUserConfirm = true;
                            mRunningData.bUserConfirmed = false;
                            Log_AppendLog("等待用户设定温度......", true);
                            mRunningData.tempBoxTemp = Test.temp[mRunningData.tempIdx];
                            MessageBoxUser(1, "请将温度设置为：" + mRunningData.tempBoxTemp.ToString("F1") + " ℃，然后点击‘确定’");
                        }
                        else if (mRunningData.bUserConfirmed)
                        {
                            mRunningData.bWaitUserConfirm = false;
                            mRunningData.curStep++;
                            mRunningData.steadyCnt = 0;
                            mRunningData.currentIdx = 0;
                            mRunningData.presIdx = 0;
                            mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                            mRunningData.tempBoxSteady = false;
                            Log_AppendLog("用户已设定温度：" + mRunningData.tempBoxTemp.ToString("F1") + " ℃", true);
                        }
                        else
                        {
                            // Each waiting pass blocks the calling thread for 500 ms between the
                            // two LED states, which produces the blink.
                            CtrlBoard.SetAlarmLedStatus(DevUart.ctrlBoard, DevType.ctrlBoard, false, true, false, true);
                            Thread.Sleep(500);
                            CtrlBoard.SetAlarmLedStatus(DevUart.ctrlBoard, DevType.ctrlBoard, false, false, true, false);
                        }
                    }
                    else
                    {
                        // Automatic box control: this branch does not change curStep itself, so
                        // leaving step 0 depends on TestSetTempBox.
                        TestSetTempBox(Test.temp[mRunningData.tempIdx]);
                    }
                    break;
                case 1:
                    // Channel switching is needed here only for an outstanding current test;
                    // otherwise the step is skipped. Step 1 repeats until TaskSwitchChannel
                    // reports success.
                    if (!(Option.testCurrent) || (CalibProgress.testCurrent[mRunningData.tempIdx] == CALIB_PROGRESS_DONE))
                    {
                        mRunningData.curStep++;
                        break;
                    }
                    if (TaskSwitchChannel(mRunningData.devIdx))
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case 2:
                    // Every step-0 path clears tempBoxSteady. With a box enabled, this step
                    // therefore repeats through TestWaitTempBox until the flag becomes true.
                    if ((mRunningData.tempBoxSteady == false) && (Option.bStartTempbox))
                    {
                        TestWaitTempBox(Test.temp[mRunningData.tempIdx]);
                    }
                    else
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case 3:
                    // Always advances. The current test is marked in progress and timestamped only
                    // when it is enabled and not yet done for this temperature.
                    mRunningData.curStep++;
                    if ((Option.testCurrent) && (CalibProgress.testCurrent[mRunningData.tempIdx] != CALIB_PROGRESS_DONE))
                    {
                        CalibProgress.testCurrent[mRunningData.tempIdx] = CALIB_PROGRESS_DOING;
                        CalibProgress.testCurrentStart[mRunningData.tempIdx] = Common.GetTimeStampSeconds();
                        mObjProgress.UpdateProgress();
                    }
                    break;
                case 4:
                    if (Option.testCurrent && (CalibProgress.testCurrent[mRunningData.tempIdx] != CALIB_PROGRESS_DONE))
                    {
                        // If current calibration is off for the channel's plan (looked up through
                        // DeviceData.planID), the table shows it as not selected and control moves
                        // to the next channel.
                        if (!Param.calibCurrent[DeviceData.planID[mRunningData.devIdx]])
                        {
                            UpdateDataTable(mRunningData.devIdx, "testCurrent", "未选择");
                            mRunningData.bSwNextChannel = true;
                            break;
                        }
                        // Applies the setpoint at currentIdx. curStep is not advanced here, so
                        // reaching step 5 depends on TestSetCurrent.
                        TestSetCurrent(Test.current[mRunningData.currentIdx]);
                        mRunningData.lastLogTimestamp = Common.GetTimeStampSeconds();
                    }
                    else
                    {
                        mRunningData.curStep++;
                        Log_AppendLog("[电流测试]--------------------未选择或已完成--------------------", true);
                    }
                    break;
                case 5:
                    if ((!(Option.testCurrent)) || (CalibProgress.testCurrent[mRunningData.tempIdx] == CALIB_PROGRESS_DONE))
                    {
                        mRunningData.curStep++;
                        break;
                    }
                    // Manual ammeter: the same prompt, confirm and LED-blink cycle as step 0, with
                    // the operator's reading taken from mRunningData.ammeterAo.
                    if (mRunningData.bAmmeterManualCtrl)
                    {
                        if (mRunningData.bWaitUserConfirm == false)
                        {
                            mRunningData.bWaitUserConfirm = true;
                            mRunningData.bUserConfirmed = false;
                            Log_AppendLog("等待用户输入电流......", true);
                            MessageBoxUser(2, "请输入实际电流值，然后点击‘确定’");
                            break;
                        }
                        if (mRunningData.bUserConfirmed)
                        {
                            mRunningData.bWaitUserConfirm = false;
                            Log_AppendLog("用户输入电流->" + mRunningData.ammeterAo.ToString("F3"), true);
                            // The status label is 1-based: tempIdx 0 and currentIdx 1 give "T1A2"
                            // followed by the completion text.
                            string val = "T" + (mRunningData.tempIdx + 1).ToString()
                                + "A" + (mRunningData.currentIdx + 1).ToString()
                                + "已完成";
                            UpdateDataTable(mRunningData.devIdx, "testCurrent", val);
                            Log_AppendLog("通道[" + (mRunningData.devIdx + 1).ToString() + "]->[电流测试]->" + val
                                + ", 电流->" + mRunningData.ammeterAo.ToString("F4"), true);

                            mRunningData.steadyCnt = 0;
                            mRunningData.totalCnt = 0;
                            // Each confirmed point is written to the report with the box
                            // temperature, chip temperature, setpoint, measured current and DAC
                            // value before the index moves on.
                            Report_WriteCurrentTest(mRunningData.devIdx, mRunningData.tempBoxTemp, mRunningData.chipTemp,
                                Test.current[mRunningData.currentIdx], mRunningData.ammeterAo, mRunningData.currentDac);
                            // Current points loop through steps 4 and 5. With Test.currentNum 3,
                            // currentIdx runs 0, 1, 2, and after the third point ExitFixedMode is
                            // called. Only when it succeeds is bSwNextChannel set; otherwise step
                            // 5 runs again on the next call.
                            if ((mRunningData.currentIdx + 1) < Test.currentNum)
                            {
                                mRunningData.currentIdx++;
                                mRunningData.curStep = 4;
                                break;
                            }
                            if (ExitFixedMode(mRunningData.devIdx))
                            {
                                mRunningData.bSwNextChannel = true;
                            }
                        }
                        else
                        {
                            CtrlBoard.SetAlarmLedStatus(DevUart.ctrlBoard, DevType.ctrlBoard, false, true, false, true);
                            Thread.Sleep(500);
                            CtrlBoard.SetAlarmLedStatus(DevUart.ctrlBoard, DevType.ctrlBoard, false, false, true, false);
                        }
                    }
                    else if (TestCollectCurrent())
                    {
                        if ((mRunningData.currentIdx + 1) < Test.currentNum)
                        {
                            mRunningData.currentIdx++;
                            mRunningData.curStep = 4;
                        }
                        else if (ExitFixedMode(mRunningData.devIdx))
                        {
                            mRunningData.bSwNextChannel = true;
                        }
                    }
                    break;
                case 6:
                    // Sensor temperature settling is awaited only for an outstanding pressure
                    // test, and the step change is left to TestWaitSensorTemp.
                    if (Option.testPres && (CalibProgress.testPress[mRunningData.tempIdx] != CALIB_PROGRESS_DONE))
                    {
                        TestWaitSensorTemp();
                    }
                    else
                    {
                        mRunningData.curStep++;
                        Log_AppendLog("[压力测试]--------------------未选择--------------------", true);
                    }
                    break;
                case 7:
                    if (Option.testPres && (CalibProgress.testPress[mRunningData.tempIdx] != CALIB_PROGRESS_DONE))
                    {
                        idx = DeviceData.planID[mRunningData.devIdx];
                        // Only channels whose plan equals mRunningData.planIdx are tested in this
                        // pass. Other channels, and plans with no pressure points, are passed
                        // over, and the latter are marked not selected.
                        if ((idx != mRunningData.planIdx) || (Test.presNum[idx] == 0))
                        {
                            if (Test.presNum[idx] == 0)
                            {
                                UpdateDataTable(mRunningData.devIdx, "testPres", "未选择");
                            }
                            mRunningData.bSwNextChannel = true;
                            break;
                        }
                        UpdateDataTable(mRunningData.devIdx, "testPres", "T" + (mRunningData.tempIdx + 1).ToString() + "P" + (mRunningData.presIdx + 1).ToString() + "正在执行...");
                        // Manual pressure: after confirmation the set value is taken as the stable
                        // reading (lastValue, presSteady) and the machine moves to step 8.
                        if (mRunningData.bPresManualCtrl)
                        {
                            if (mRunningData.bWaitUserConfirm == false)
                            {
                                mRunningData.bWaitUserConfirm = true;
                                mRunningData.bUserConfirmed = false;
                                Log_AppendLog("等待用户设定压力......", true);
                                mRunningData.cpcPres = Test.pressure[idx, mRunningData.presIdx];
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
                                Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"), true);
                            }
                            else
                            {
                                CtrlBoard.SetAlarmLedStatus(DevUart.ctrlBoard, DevType.ctrlBoard, false, true, false, true);
                                Thread.Sleep(500);
                                CtrlBoard.SetAlarmLedStatus(DevUart.ctrlBoard, DevType.ctrlBoard, false, false, true, false);
                            }
                        }
                        else
                        {
                            // Automatic: TestSetPressure receives the plan's point at presIdx, and
                            // this branch leaves curStep to it.
                            TestSetPressure(Test.pressure[idx, mRunningData.presIdx]);
                        }
                    }
                    else
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case 8:
                    idx = DeviceData.planID[mRunningData.devIdx];
                    // Because of short-circuiting, TestCollectPressure and the Test.pressure
                    // lookup are reached only for a matching plan with at least one point. A true
                    // result, or a mismatch, hands over to the next channel.
                    if (!Option.testPres || (CalibProgress.testPress[mRunningData.tempIdx] == CALIB_PROGRESS_DONE))
                    {
                        mRunningData.curStep++;
                    }
                    else if ((idx != mRunningData.planIdx) || (Test.presNum[idx] == 0) || TestCollectPressure(Test.pressure[idx, mRunningData.presIdx]))
                    {
                        mRunningData.bSwNextChannel = true;
                    }
                    break;
                case 9:
                    // Indexes and step are reset so the next temperature starts from step 0.
                    mRunningData.currentIdx = 0;
                    mRunningData.presIdx = 0;
                    mRunningData.curStep = 0;
                    Common.COM_Sleep(200);
                    // testPress is set to done even when pressure testing was not enabled; step 0
                    // checks this value when resuming.
                    CalibProgress.testPress[mRunningData.tempIdx] = CALIB_PROGRESS_DONE;
                    CalibProgress.testPressEnd[mRunningData.tempIdx] = Common.GetTimeStampSeconds();
                    mObjProgress.UpdateProgress();
                    Report_WriteCalibResult(deviceNum);
                    Report_WriteProgress();
                    Report_SaveDataBase();
                    // tempIdx is incremented before logging, so the message shows the 1-based
                    // number of the temperature just finished: finishing index 0 logs T1.
                    mRunningData.tempIdx += 1;
                    Log_AppendLog("[测试]->[T" + mRunningData.tempIdx.ToString() + "]-------------------完成--------------------", true);
                    // After the last temperature the phase ends: curTask advances, the indexes
                    // reset and channel 0 is selected.
                    if (!(mRunningData.tempIdx < Test.tempNum))
                    {
                        mRunningData.curTask += 1;
                        mRunningData.tempIdx = 0;
                        mRunningData.currentIdx = 0;
                        mRunningData.presIdx = 0;
                        TaskSetChannel(0);
                        Log_AppendLog("[测试]--------------------完成--------------------", true);
                    }
                    break;
            }
        }
        /// <summary>
        /// Estimates the test phase duration, stores it in Seconds.test and logs it. The configured
        /// delays are multiplied by 60 for each temperature, so they are taken as minutes.
        /// </summary>
        private int TaskTestTime()
        {
            int ttl, tmp, cur;
            ttl = 0; tmp = 0; cur = 0;
            if (Option.testCurrent || Option.testPres)
            {
                // A fixed 2 is added, plus 3 per device when current is tested.
                ttl += 2;
                if (Option.testCurrent)
                {
                    ttl += deviceNum * 3;
                }
                Seconds.testTempBox = Check.tempBoxDelayDef * Test.tempNum * 60;
                ttl += Seconds.testTempBox;
                //test current chip temprature
                if (Option.testCurrent)
                {
                    Seconds.testChipTemp = Check.chipTempDelayDef * Test.tempNum * 60;
                    tmp += Seconds.testChipTemp;
                    // For each current point, device and temperature, the initial delay plus
                    // interval × check count is added, then 3 more per device per temperature.
                    tmp += ((Check.currentDelay + Check.currentInterval * Check.currentCheckNum) * Test.currentNum * deviceNum * Test.tempNum);
                    tmp += deviceNum * Test.tempNum * 3;
                    //current
                    ttl += tmp;
                }
                //test pressure sensor temp and pressure
                if (Option.testPres)
                {
                    Seconds.testSenTemp = Check.senTempDelay * Test.tempNum * 60;
                    cur += Seconds.testSenTemp;
                    // The sensor-temperature wait is treated as overlapping the current-test time,
                    // so only the part exceeding tmp is added. For example, tmp 1000 and cur 1500
                    // adds 500, while tmp 2000 adds nothing.
                    if (tmp <= cur)
                    {
                        //presure
                        ttl += cur - tmp;
                    }
                    // Pressure time uses Test.presNum[0], the point count of plan 0, for every
                    // device.
                    ttl += ((Check.presInterval * Check.presCheckNum + Check.presAdcDelay) * Test.presNum[0] * deviceNum * Test.tempNum);
                    ttl += deviceNum * Test.tempNum * Test.presNum[0] * 3;
                }
            }
            Seconds.test = ttl;
            Log_AppendLog("[用时->测试]-> " + ttl.ToString(), true);

            return ttl;
        }
    }
}
