/*
 * Implements the stages of an automated transmitter test as polled steps that share the
 * mRunningData record: waiting for sensor temperature, setting the pressure generator and valve,
 * waiting for the CPC pressure, the sensor and the ADC to settle, averaging pressure and current
 * samples, and sampling the ammeter at current test points. The stages hand control to one another
 * through lastTimestamp, lastLogTimestamp, the steady flags and curStep, so each stage restarts
 * the timer that the next one measures. TestSetPressure must run before TestCollectPressure, which
 * calls TestPresSteadyCheck until the CPC pressure holds. ReadDeviceValue fills the device fields
 * those collectors average. TaskTestSwChannelCB moves curStep, planIdx, presIdx and devIdx forward
 * whenever the channel changes.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTab;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors;
using static FenvoVel.Common;
using static FenvoVel.PubData;
using static FenvoVel.PubData.HartCmd;
using static FenvoVel.CtrlBoard;
using static FenvoVel.PressureGen;

using System.Management;
using static FenvoVel.Hart;
using static FenvoVel.HartCmd;

using FluentFTP;


namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        //自动测试-电流采样
        bool TestCollectCurrent()
        {
            // Returns true once per current test point. First Check.currentDelay seconds must pass
            // after currentSetTimestamp. Then Check.currentCheckNum ammeter readings are taken
            // Check.currentInterval seconds apart, and each reading is folded into currentAvg by
            // COM_CalAvg using totalCnt. Callers poll it until it returns true.
            bool bIsCollectDone = false;
            uint ntCur = GetTimeStampSeconds();

            //循环采集电流
            if (Math.Abs(ntCur - mRunningData.currentSetTimestamp) < Check.currentDelay)
            {
                Log_AppendLog("[电流测试]->等待电流稳定->" + mRunningData.ammeterAo.ToString("F4"), true);
                // lastLogTimestamp is refreshed on every waiting call, so the first sample comes a
                // full interval after the delay ends. Example: delay 10 s, interval 2 s, set at
                // t=100: waiting lasts until t=109, t=110 is skipped, and the first sample is at
                // t=111.
                mRunningData.lastLogTimestamp = ntCur;
            }
            else if (Math.Abs(ntCur - mRunningData.lastLogTimestamp) >= Check.currentInterval)
            {
                //读取电流测试点
                Log_AppendLog("通道["
                    + (mRunningData.devIdx + 1) + "]->[电流测试]->[电流]->"
                    + mRunningData.ammeterAo.ToString("F4"), true);
                mRunningData.lastLogTimestamp = ntCur;
                // totalCnt is incremented before averaging, so COM_CalAvg receives the 1-based
                // count of this reading.
                mRunningData.totalCnt++;
                mRunningData.currentAvg = COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);
                if (mRunningData.totalCnt >= Check.currentCheckNum)
                {
                    // Builds the row label from the temperature and current indices. Example:
                    // tempIdx 0 and currentIdx 2 give "T1A3" plus the completed suffix, written to
                    // this channel's testCurrent column.
                    string strCurStep = "T" + (mRunningData.tempIdx + 1) 
                        + "A" + (mRunningData.currentIdx + 1) + "已完成";
                    UpdateDataTable(mRunningData.devIdx, "testCurrent", strCurStep, false);
                    Log_AppendLog("通道["
                    + (mRunningData.devIdx + 1) + "]->[电流测试]->"
                        + strCurStep
                        + ", 平均电流->"
                        + mRunningData.currentAvg.ToString("F4"), true);
                    // Both counters are cleared so the next current point starts sampling from
                    // zero; currentAvg itself is not reset here.
                    mRunningData.steadyCnt = 0;
                    mRunningData.totalCnt = 0;
                    // The report row pairs the configured set point Test.current[currentIdx] with
                    // the measured average and the DAC value last read by ReadDeviceValue.
                    bIsCollectDone = true;

                    //添加测试数据
                    Report_WriteCurrentTest(mRunningData.devIdx, mRunningData.tempBoxTemp, mRunningData.chipTemp,
                        Test.current[mRunningData.currentIdx], mRunningData.currentAvg, mRunningData.currentDac);
                }
            }
            return bIsCollectDone;
        }

        //自动测试-等待传感器温度稳定
        void TestWaitSensorTemp()
        {
            // Polled while the sensor temperature settles after tempSetTimestamp. The wait ends
            // when Check.senTempDelay minutes have elapsed or when the operator sets bSkipWait. It
            // ends at once if the temperature box is not in use. Then curStep advances into the
            // pressure test for this temperature.
            uint ntCur = GetTimeStampSeconds();
            // lnDelay is the elapsed wait in seconds. The logged remaining time divides it by 60
            // with integer division. Example: senTempDelay 30 and lnDelay 725 give 725/60 = 12, so
            // 18 is logged.
            long lnDelay = Math.Abs(ntCur - mRunningData.tempSetTimestamp);
            int param;
            // Progress is logged at most once every 10 seconds.
            if (Math.Abs(ntCur - mRunningData.lastLogTimestamp) >= 10)
            {
                Log_AppendLog("通道["
                    + (mRunningData.devIdx + 1) + "]->[压力测试]->[传感器温度]->"
                    + mRunningData.sensorTemp.ToString("F2") + "-----"
                    + "传感器温度剩余等待时间:" 
                    + (Check.senTempDelay - lnDelay/60), true);
                mRunningData.lastLogTimestamp = ntCur;
            }

            //操作员手动跳过等待
            if (mRunningData.bSkipWait)
            {
                // The skip flag is consumed here, so one request ends only this wait.
                mRunningData.bSkipWait = false;
                mRunningData.senTempSteady = true;

                //根据实际等待时间来调整剩余测试时间
                param = Seconds.testSenTemp / Test.tempNum;
                if (lnDelay > param)
                {
                    mLeftSeconds += (int)(lnDelay - param);
                }
                else if (mLeftSeconds > param - lnDelay)
                {
                    mLeftSeconds -= (int)(param - lnDelay);
                }
            }
            else
            {
                // senTempDelay is multiplied by 60 so minutes are compared with the elapsed
                // seconds.
                if (lnDelay >= Check.senTempDelay * 60)
                {
                    mRunningData.senTempSteady = true;
                }
            }
            // With the temperature box disabled, the wait is bypassed on the first call regardless
            // of senTempSteady.
            if (mRunningData.senTempSteady || !Option.bStartTempbox)
            {
                Log_AppendLog("通道["
                    + (mRunningData.devIdx + 1) + "]->[压力测试]->传感器温度稳定", true);
                // Entering the pressure stage resets the plan and pressure point indices and the
                // stability counters. It also records the start of this temperature's pressure
                // test in CalibProgress before refreshing the progress view.
                mRunningData.curStep++;
                mRunningData.planIdx = 0;
                mRunningData.presIdx = 0;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0;
                CalibProgress.testPress[mRunningData.tempIdx] = CALIB_PROGRESS_DOING;
                CalibProgress.testPressStart[mRunningData.tempIdx] = GetTimeStampSeconds();
                mObjProgress.UpdateProgress();
            }
        }

        //自动测试-设置压力值
        bool TestSetPressure(float setPressure)
        {
            // Picks the valve direction from the sign of the set point and switches the valve
            // through the control board only when that direction changes. It then commands the
            // pressure generator. On success it advances curStep and arms the timers used by the
            // stability check; on failure it raises TaskError and returns false.
            bool bIsSetPressOK = true;
            // valveState stays 0 for a set point of exactly 0. It is 1 for positive points, and -1
            // only for negative points on CT_FA plans.
            int valveState = 0;
           
                //非负压, 需切换模式
                if (setPressure > 0)
                {
                    valveState = 1; //正压
                }
                else if (setPressure < 0)
                {
                    byte planIdx = DeviceData.planID[mRunningData.devIdx];
                    //负压/正压标定, 正压用气泵模拟负压, 不需切换气阀
                    if (Param.ctrlType[planIdx] == FenvoVel.ControlValve.CT_FA)
                    {
                        valveState = -1; //负压
                        // For CT_FA negative points the generator receives the magnitude, and the
                        // -1 valve state makes the pressure negative. Example: -20 gives valve -1
                        // and a generator value of 20. Other control types keep the negative value
                        // with valve state 1.
                        setPressure = Math.Abs(setPressure);
                    }
                    else
                    {
                        valveState = 1; //正压
                    }
                }
                // Comparing with lastValveState avoids re-switching the valve for every point of
                // the same sign.
                if (valveState != mRunningData.lastValveState)
                {
                    // The generator is vented before the valve changes direction.
                    SetVentMode(DevUart.presGen, DevType.presGen);
                    bIsSetPressOK = SwitchValveMode(DevUart.ctrlBoard, DevType.ctrlBoard, valveState);
                    if (bIsSetPressOK)
                    {
                        // lastValveState is updated only after a successful switch, so a failed
                        // switch is retried on the next call. The 100 ms pause separates the
                        // switch from the pressure command.
                        mRunningData.lastValveState = valveState;
                        COM_Sleep(100);
                    }
                }
                // SetPressure is skipped when the valve switch failed, so that failure also
                // reaches TaskError below.
                if (bIsSetPressOK && SetPressure(DevUart.presGen, DevType.presGen, setPressure))
                {
                        Log_AppendLog("通道["
                            + (mRunningData.devIdx + 1) + "]->[压力测试]->[设置压力]->"
                            + setPressure.ToString("F3"), true);
                        mRunningData.curStep++;
                        mRunningData.steadyCnt = 0;
                        // lastValue holds the value actually sent, which for CT_FA negative points
                        // is the magnitude.
                        mRunningData.lastValue = setPressure;
                        // lastTimestamp starts the 120 s and 300 s timeouts in
                        // TestPresSteadyCheck. Setting presSteady false makes TestCollectPressure
                        // begin with the stability stage.
                        mRunningData.lastTimestamp = GetTimeStampSeconds();
                        mRunningData.lastLogTimestamp = GetTimeStampSeconds();
                        mRunningData.presSteady = false;
                }
                else
                {
                        bIsSetPressOK = false;
                        TaskError(mTaskName[mRunningData.curTask],
                        "设置压力失败: " + setPressure.ToString("F3") + "KPa");
                }
            return bIsSetPressOK;
        }

        //自动测试-压力稳定检测
        bool TestPresSteadyCheck(float fDiff)
        {
            // Counts consecutive samples whose deviation fDiff lies within Check.pressDeviation,
            // and reports steady after Check.presCheckNum of them. A single sample outside the
            // band resets the count. Example: with presCheckNum 5, readings in, in, out, then five
            // in return true on the last of those five.
            bool bIsSteady = false;
            float cpcPressure = mRunningData.cpcPres;

            //(1)压力稳定时持续一段时间后, AD必须稳定
            if (Math.Abs(fDiff) <= Check.pressDeviation)
            {
                mRunningData.steadyCnt++;
                //压力稳定
                if (mRunningData.steadyCnt >= Check.presCheckNum)
                {
                    Log_AppendLog("通道["
                        + (mRunningData.devIdx + 1) + "]->[压力测试]->[CPC压力稳定]->"
                        + cpcPressure.ToString("F3"), true);

                    //清空等待状态
                    UpdateStatusBar(5, "");
                    // The empty status text clears any warning left by the instability branch
                    // below. totalCnt and steadyCnt restart for the sampling stage.
                    mRunningData.totalCnt = 0;
                    mRunningData.steadyCnt = 0;
                    // Clearing senPressSteady and restarting lastTimestamp makes
                    // TestCollectPressure next wait Check.senPressDelay seconds for the sensor.
                    mRunningData.senPressSteady = false;
                    mRunningData.lastTimestamp = GetTimeStampSeconds();
                    bIsSteady = true; //返回
                }
            }
            //(2)压力长时间不稳定
            else
            {
                mRunningData.steadyCnt = 0;
                // lastTimestamp marks when the pressure was set or last became steady, so this
                // measures how long stability has been missing. The 300-second error is checked
                // first because it is the larger threshold. Between 120 and 300 seconds every
                // unstable sample repeats the warning and beep.
                if (Math.Abs(GetTimeStampSeconds() - mRunningData.lastTimestamp) >= 300)
                {
                    TaskError(mTaskName[mRunningData.curTask], "压力长时间不能稳定,请检查气路.");
                }
                else if (Math.Abs(GetTimeStampSeconds() - mRunningData.lastTimestamp) >= 120)
                {
                    UpdateStatusBar(5, "Error: 压力长时间不能稳定,请检查气路.");
                    Beep(2047, 1000);
                }
            }
            return bIsSteady;
        }

        //自动测试-等待RAM-AD样本数据稳定
        bool TestCollectPressure(float dstPressure)
        {
            // Polled; it acts only once the logging interval has elapsed. Each pass computes
            // theoretical current and error figures, then runs one of four stages keyed on
            // presSteady, senPressSteady and lastTimestamp: CPC stability, sensor settling, ADC
            // settling, and sampling. It returns true after Check.presAdcCheckNum in-tolerance
            // samples have been averaged, stored and reported.
            bool bIsCollectDone = false;
            int adcDelay = Check.presAdcDelay;
            uint ntCur = GetTimeStampSeconds();
            int planIdx = DeviceData.planID[mRunningData.devIdx];
            int logDelay;

            //压力稳定后,采集延时加长
            if (!mRunningData.presSteady)
            {
                // Before the CPC pressure is steady, samples come every presInterval seconds;
                // afterwards they come every presAdcInterval seconds.
                logDelay = Check.presInterval;
            }
            else
            {
                logDelay = Check.presAdcInterval;
            }

            //循环采集传感器数据并计算平均值
            if (Math.Abs(ntCur - mRunningData.lastLogTimestamp) >= logDelay)
            {
                float fDiff, theoryCurrent, sensorCurrent, precision, pressErr, currErr;
                float param;

                //负压时CPC压力显示-XXX kpa
                if ((Param.ctrlType[planIdx] == FenvoVel.ControlValve.CT_FA) && mRunningData.lastValveState == -1)
                {
                    // On CT_FA plans with the valve in negative mode, the CPC reading is negated
                    // to give the signed applied pressure used in the error figures.
                    param = (float)(-1.0 * mRunningData.cpcPres);
                    Log_AppendLog("通道["
                        + (mRunningData.devIdx + 1) + "]->[压力测试]->"
                        + mRunningData.cpcPres.ToString("F3") + ", "
                        + param.ToString("F3"), true);
                }
                else
                {
                    param = mRunningData.cpcPres;
                    Log_AppendLog("通道["
                        + (mRunningData.devIdx + 1) + "]->[压力测试]->"
                        + mRunningData.cpcPres.ToString("F3"), true);
                }
                //理论电流
                theoryCurrent = (param - Param.LRV[planIdx])
                    / (Param.URV[planIdx] - Param.LRV[planIdx]);
                // Maps the applied pressure linearly onto 4-20 mA over LRV..URV. Example: LRV 0,
                // URV 100 and param 50 give 0.5, then 0.5×16+4 = 12 mA. The value is only logged.
                theoryCurrent = COM_ftof(theoryCurrent * 16 + 4, 4);

                //实测电流 
                sensorCurrent = mRunningData.ammeterAo;
                //计算相对误差
                currErr = COM_ftof((sensorCurrent - mRunningData.meterAo) * 100 / 16, 3);
                //计算压力误差
                pressErr = COM_ftof((mRunningData.meterPres - param) * 100
                    / (Param.URV[planIdx] - Param.LRV[planIdx]), 3);
                //计算变送器整体误差
                precision = currErr + pressErr;

                // currErr is ammeter minus device current as a percentage of the 16 mA span.
                // pressErr is device minus applied pressure as a percentage of URV-LRV, and
                // precision is their sum. Example: 12.008 vs 12.000 mA gives 0.05%, and 50.1 vs 50
                // kPa over a 100 span gives 0.1%, so precision is 0.15%.
                Log_AppendLog("通道["
                    + (mRunningData.devIdx + 1) + "]->[压力测试]->[CPC]:"
                    + mRunningData.cpcPres.ToString("F3") + ", [变送器压力]:"
                    + mRunningData.meterPres.ToString("F3") + ", [理论电流]:"
                    + theoryCurrent.ToString("F4") + ", [变送器电流]:"
                    + mRunningData.meterAo.ToString("F4") + ", [实测电流]:"
                    + sensorCurrent.ToString("F4") + ", [压力误差]:"
                    + pressErr.ToString("F3") + "%, [电流误差]:"
                    + currErr.ToString("F3") + "%, [整体误差]:"
                    + precision.ToString("F3") + "%", true);

                //记录时间戳
                mRunningData.lastLogTimestamp = GetTimeStampSeconds();

                //负压/正压标定, 使用CPC原始压力值, 正压使用+值
                if (Param.ctrlType[planIdx] == FenvoVel.ControlValve.CT_FA)
                {
                    // CT_FA targets are compared as magnitudes, matching the raw CPC reading.
                    // Example: a target of -20 in negative mode is compared with a cpcPres near
                    // 20.
                    dstPressure = Math.Abs(dstPressure);
                }

                //延时稳定时间(AD值需更长的稳定时间)
                if (dstPressure == 0)
                {
                    // A zero target doubles the ADC settling delay.
                    adcDelay = adcDelay * 2;
                }
                // fDiff uses the raw cpcPres, not the signed param.
                fDiff = mRunningData.cpcPres - dstPressure;
                //(1.1)等待压力稳定
                if (!mRunningData.presSteady)
                {
                    // Stage 1 repeats until TestPresSteadyCheck sees presCheckNum consecutive
                    // in-tolerance samples. That call also restarts lastTimestamp and clears
                    // senPressSteady.
                    mRunningData.presSteady = TestPresSteadyCheck(fDiff);
                }
                //(1.2)等待传感器压力稳定
                else if (!mRunningData.senPressSteady)
                {
                    // Seconds left in the sensor pressure wait, counted from the moment the CPC
                    // became steady. Example: senPressDelay 60 with 45 s elapsed logs 15. An
                    // operator skip ends the wait early and is consumed.
                    int nTemp = (int)(Check.senPressDelay - (ntCur - mRunningData.lastTimestamp));
                    if ((nTemp <= 0) || mRunningData.bSkipWait)
                    {
                        mRunningData.bSkipWait = false;
                        mRunningData.senPressSteady = true;
                        // Restarting lastTimestamp here starts the ADC delay checked by the next
                        // branch.
                        mRunningData.lastTimestamp = GetTimeStampSeconds();
                        Log_AppendLog("[压力测试]->传感器压力稳定", true);
                    }
                    else
                    {
                        Log_AppendLog("[压力测试]->等待传感器压力稳定, "
                            + "[剩余时间]->" + nTemp.ToString(), true);
                    }
                }
                //(2)等待AD值稳定
                else if (Math.Abs(ntCur - mRunningData.lastTimestamp) < adcDelay)
                {
                    // Stage 3 only logs; no samples are taken during the adcDelay seconds that
                    // follow the sensor wait.
                    Log_AppendLog("[压力测试]->等待AD值稳定", true);
                }
                //AD值稳定后, 开始采集
                else if (Math.Abs(fDiff) <= Check.pressDeviation)
                {
                    // Stage 4 skips samples outside pressDeviation without resetting totalCnt, so
                    // only in-tolerance readings enter the five running averages.
                    mRunningData.totalCnt++;

                    mRunningData.precisionAvg = COM_CalAvg(mRunningData.precisionAvg, precision, mRunningData.totalCnt);
                    mRunningData.senTempAvg = COM_CalAvg(mRunningData.senTempAvg, mRunningData.sensorTemp, mRunningData.totalCnt);
                    mRunningData.senPressAvg = COM_CalAvg(mRunningData.senPressAvg, mRunningData.meterPres, mRunningData.totalCnt);
                    mRunningData.AoAvg = COM_CalAvg(mRunningData.AoAvg, mRunningData.meterAo, mRunningData.totalCnt);
                    mRunningData.currentAvg = COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);
                    // On the final sample, the averaged ammeter current is stored in this
                    // channel's testP2A[tempIdx, presIdx]. A report row then records the target
                    // magnitude, the signed applied pressure, the averages and the latest raw ADC
                    // values.
                    if (mRunningData.totalCnt >= Check.presAdcCheckNum)
                    {
                        //更新标定数据
                        mCalibData[mRunningData.devIdx].testP2A[mRunningData.tempIdx,
                            mRunningData.presIdx] = mRunningData.currentAvg;

                        string strCurStep = "T" + (mRunningData.tempIdx + 1)
                            + "P" + (mRunningData.presIdx + 1) + "已完成";
                        UpdateDataTable(mRunningData.devIdx, "testPres", strCurStep, false);

                        //添加测试数据
                        Report_WritePressTest(mRunningData.devIdx, mRunningData.tempBoxTemp, mRunningData.senTempAvg, dstPressure,
                            param, mRunningData.senPressAvg, mRunningData.AoAvg, mRunningData.currentAvg, mRunningData.presAdc,
                            mRunningData.senTempAdc);

                        // Only totalCnt is cleared here, and lastTimestamp is restarted for the
                        // next point.
                        mRunningData.totalCnt = 0;
                        mRunningData.lastTimestamp = GetTimeStampSeconds();
                        bIsCollectDone = true;
                    }
                }
            }
            return bIsCollectDone;
        }

        //自动测试-退出电流固定模式
        bool ExitFixedMode(byte devIdx)
        {
            // Sends HART command 40 to the device's long address with four zero data bytes, a
            // fixed current of 0, which under HART leaves fixed-current mode. Returns false and
            // logs when DoCommand fails.
            bool bIsOK = true;
            byte[] data = new byte[4];
            if (!DoCommand(DevUart.device, DeviceData.longAddr[devIdx], 40, data, 4, 2))
            {
                bIsOK = false;
                Log_AppendLog("[测试]->退出固定电流模式失败", true);
            } 
            return bIsOK;
        }



        //测试-读变送器AO/Pres
        bool ReadDeviceValue()
        {
            // Reads the current channel's transmitter over HART and fills mRunningData.meterAo and
            // meterPres. For MFR_ZENTANIA_ID devices it also fills temperatures, raw ADC values,
            // the DAC value and reference millivolts. Results also go to status bar slot 4 and the
            // log.
            bool bIsAdcMatch = false;
            string str = "";
            byte unit;
            float fVal, fCur, fAdc;

            // Devices without MFR_ZENTANIA_ID are read with standard command 3: current comes from
            // offset 0, the unit code from byte 4, and pressure from offset 5, converted to kPa.
            if (DeviceData.identifyID[mRunningData.devIdx] != MFR_ZENTANIA_ID)
            {
                //命令03读电流数据
                bIsAdcMatch = Cmd3_ReadVars(DeviceData.longAddr[mRunningData.devIdx]);
                if (bIsAdcMatch)
                {
                    mRunningData.meterAo = HART_PickFloat(mHartFrame.data, 0);
                    unit = mHartFrame.data[4];
                    //刷新UI, 显示单位转换
                    fVal = HART_PickFloat(mHartFrame.data, 5);
                    // Converts pressure from the device's reported unit code to kPa, so the
                    // collectors always compare kPa values.
                    mRunningData.meterPres = PresUnitConvert(fVal, unit, HartUnit.UNIT_kPa);
                    str = "CH: " + (mRunningData.devIdx + 1);
                    str += ", P: " + mRunningData.meterPres.ToString("F3");
                    str += ", A: " + mRunningData.meterAo.ToString("F3");
                    UpdateStatusBar(4, str);
                }
                else
                {
                    Log_AppendLog("[测试]->读变送器失败", true);
                }
                return bIsAdcMatch;
            }

            // Zentania devices are read with command 172, which carries each value at a named
            // offset; pressure arrives in Pa and is converted to kPa.
            bIsAdcMatch = Cmd172_ReadRawVal(DeviceData.longAddr[mRunningData.devIdx]);
            if (bIsAdcMatch)
            {
                mRunningData.meterAo = HART_PickFloat(mHartFrame.data, CURRENT_OFFSET);
                //命令172读电压AD数据
                fVal = HART_PickFloat(mHartFrame.data, PRESSURE_OFFSET);
                mRunningData.meterPres = PresUnitConvert(fVal, HartUnit.UNIT_Pa, HartUnit.UNIT_kPa);
                fVal = HART_PickInt32(mHartFrame.data, SEN_TEMP_OFFSET);
                // Both temperatures arrive as 32-bit integers scaled by CALIB_T_COEFF.
                mRunningData.sensorTemp = fVal / CALIB_T_COEFF;
                fVal = HART_PickInt32(mHartFrame.data, CHIP_TEMP_OFFSET);
                mRunningData.chipTemp = fVal / CALIB_T_COEFF;

                str = "CH: " + (mRunningData.devIdx + 1);
                str += ", P: " + mRunningData.meterPres.ToString("F3");
                str += ", T1: " + mRunningData.sensorTemp.ToString("F1");
                str += ", A: " + mRunningData.meterAo.ToString("F3");
                str += ", T2: " + mRunningData.chipTemp.ToString("F1");
                Log_AppendLog("[测试]->" + str + ",[CPC]:" + mRunningData.cpcPres.ToString("F3") + ",[万用表]:" + mRunningData.ammeterAo.ToString("F4"), true);
                UpdateStatusBar(4, str);

                //显示AD采样数据
                str = "CH: " + (mRunningData.devIdx + 1);
                mRunningData.presAdc = HART_PickInt32(mHartFrame.data, PRESSURE_AD_OFFSET);
                str += ", P-AD: " + mRunningData.presAdc.ToString();
                mRunningData.senTempAdc = HART_PickInt32(mHartFrame.data, SEN_TEMP_AD_OFFSET);
                str += ", T-AD: " + mRunningData.senTempAdc.ToString();

                // The DAC value is read as a 16-bit field and stored unsigned; TestCollectCurrent
                // reports it with each current point.
                mRunningData.currentDac = (ushort)HART_PickInt16(mHartFrame.data, CURRENT_DAC_OFFSET);
                str += ", DAC:" + mRunningData.currentDac.ToString();

                // The reference millivolts are taken from the frame only when byteCount covers the
                // four bytes at REF_MV_OFFSET; shorter responses fall back to 3000.
                if (mHartFrame.byteCount >= REF_MV_OFFSET + 4)
                {
                    DeviceData.refmV[mRunningData.devIdx] = HART_PickInt32(mHartFrame.data, REF_MV_OFFSET);
                }
                else
                {
                    DeviceData.refmV[mRunningData.devIdx] = 3000;
                }

                //采样电压
                if (Param.sensorType == 2 || Param.sensorType == 6)
                {
                    //485的电压值
                    fCur = mRunningData.senTempAdc / 4096.0f;
                }
                else
                {
                    // For other sensor types the temperature ADC count is divided by 8388608 and
                    // multiplied by the reference millivolts. Example: 4194304 with refmV 3000
                    // gives 1500.000. Sensor types 2 and 6 divide by 4096 instead, so 8192 gives
                    // 2.000.
                    fCur = mRunningData.senTempAdc / 8388608.0f * DeviceData.refmV[mRunningData.devIdx];
                }
                // The table column is updated only for channels in the plan currently being run.
                if (DeviceData.planID[mRunningData.devIdx] == mRunningData.planIdx)
                {
                    UpdateDataTable(mRunningData.devIdx, "tempmV", fCur.ToString("F3"), false);
                }
                    
                Log_AppendLog("[测试]->" + str, true);
                if (mRunningData.devIdx == 0)
                {
                    // Curves are drawn only for channel 0. The pressure ADC count is scaled like
                    // the temperature count and also divided by presGain[0]. Example: 4194304 with
                    // gain 8 and refmV 3000 gives 0.5/8×3000 = 187.5.
                    fAdc = mRunningData.presAdc / 8388608.0f / mRunningData.presGain[0] * DeviceData.refmV[0];
                    mObjCurve.DrawCurvePAD(fAdc);
                    mObjCurve.DrawCurveTAD(fCur);
                }
            }
            else
            {
                Log_AppendLog("[测试]->读变送器失败", true);
                //查询硬件计算值
                if (mRespLen > 0)
                {
                    // A response with code 6 is logged as ADC not yet stable and still counts as
                    // success, so the caller continues with the values from the previous read.
                    if (mHartFrame.respCode[0] == 6)
                    {
                        Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[测试]->AD未稳定", true);
                        bIsAdcMatch = true;
                    }
                }
            }
            return bIsAdcMatch;
        }

        //测试-切换通道行为
        void TaskTestSwChannelCB(bool bIsLastCh)
        {

            // Runs on each channel switch; bIsLastCh says whether the last channel has been
            // passed. Steps 0-3, 6 and 9 need no action here. Steps 4 and 5 close the current
            // test, step 7 picks the next plan or channel, and step 8 picks the next pressure
            // point, plan or channel.
            switch (mRunningData.curStep)
            {
                //压力测试-高温
                case 0:
                    break;

                //压力测试-低温
                case 1:
                    break;

                //压力测试-室温
                case 2:
                    break;

                //二维码校验
                case 3:
                    break;

                //电流测试
                case 4:
                    //循环通道完成
                    if (bIsLastCh)
                    {
                        // After the last channel, step 4 jumps to 6 and marks this temperature's
                        // current test done. It then writes calibration results, progress and the
                        // database.
                        mRunningData.curStep = 6;
                        mRunningData.currentIdx = 0;
                        mRunningData.presIdx = 0;
                        COM_Sleep(200);

                        //任务管理：电流测试完成
                        CalibProgress.testCurrent[mRunningData.tempIdx] = CALIB_PROGRESS_DONE;
                        CalibProgress.testCurrentEnd[mRunningData.tempIdx] = GetTimeStampSeconds();
                        mObjProgress.UpdateProgress();

                        //更新校准数据
                        Report_WriteCalibResult(deviceNum);
                        //更新进度
                        Report_WriteProgress();
                        //更新测试数据库
                        Report_SaveDataBase();
                    }
                    break;

                //压力测试
                case 5:
                    if (bIsLastCh)
                    {
                        // From step 5, curStep++ also lands on 6, followed by the same closing
                        // writes.
                        mRunningData.curStep++;
                        mRunningData.currentIdx = 0;
                        mRunningData.presIdx = 0;
                        COM_Sleep(200);

                        //任务管理：电流测试完成
                        CalibProgress.testCurrent[mRunningData.tempIdx] = CALIB_PROGRESS_DONE;
                        CalibProgress.testCurrentEnd[mRunningData.tempIdx] = GetTimeStampSeconds();
                        mObjProgress.UpdateProgress();

                        //更新校准数据
                        Report_WriteCalibResult(deviceNum);
                        //更新进度
                        Report_WriteProgress();
                        //更新测试数据库
                        Report_SaveDataBase();
                    }
                    else
                    {
                        // For any other channel, the flow returns to step 4 with lastLogTimestamp
                        // reset, so this channel's sampling interval starts now.
                        mRunningData.currentIdx = 0; //电流测试点
                        mRunningData.presIdx = 0; //压力测试点
                        mRunningData.curStep = 4;
                        mRunningData.lastLogTimestamp = GetTimeStampSeconds();
                    }
                    break;

                //芯片检查
                case 6:
                    break;

                //标定方案切换
                case 7:
                    if (bIsLastCh)
                    {
                        // The loop increments planIdx before testing, so the current plan is
                        // skipped, and it stops at the first later plan with valid devices.
                        // Example: planIdx 0 with plan 1 empty and plan 2 valid ends at planIdx 2,
                        // and curStep stays 7.
                        for (mRunningData.planIdx++; mRunningData.planIdx < CALIB_PLAN_NUM; mRunningData.planIdx++)
                        {
                            if (TaskGetValidNum(deviceNum, mRunningData.planIdx) > 0)
                            {
                                break;
                            }
                        }
        
                        // When no later plan has devices, the run moves to step 9 with indices
                        // reset, the generator vented and the valve set to 0. lastValveState 0
                        // matches the hardware for the next TestSetPressure comparison.
                        if (mRunningData.planIdx >= CALIB_PLAN_NUM)
                        {
                            mRunningData.curStep = 9;
                            mRunningData.currentIdx = 0;     //电流测试点
                            mRunningData.planIdx = 0;        //标定策略
                            mRunningData.presIdx = 0;        //压力测试点
                            SetVentMode(DevUart.presGen, DevType.presGen);
                            SwitchValveMode(DevUart.ctrlBoard, DevType.ctrlBoard, 0);
                            mRunningData.lastValveState = 0;
                        }
                    }
                    else
                    {
                        // The scan starts at the current devIdx and stops at the first selected
                        // channel whose planID matches planIdx.
                        for (; mRunningData.devIdx < deviceNum; mRunningData.devIdx++)
                        {
                            if (DeviceData.select[mRunningData.devIdx])
                            {
                                if (DeviceData.planID[mRunningData.devIdx] == mRunningData.planIdx)
                                {
                                    break;
                                }
                            }
                        }
                        if (mRunningData.devIdx >= deviceNum)
                        {
                            // If no channel remains, devIdx is parked on the last channel and
                            // bSwNextChannel is set; the channel switch is still sent.
                            mRunningData.devIdx = (byte)(deviceNum - 1);
                            mRunningData.bSwNextChannel = true;
                        }
                        SwitchDevChannel(DevUart.ctrlBoard, DevType.ctrlBoard, mRunningData.devIdx, FenvoVel.SW_CMD_TYPE.SW_CH);
                    }
                    break;

                //校准第()个标定点-电流测试; 校准第()个标定点-压力测试
                case 8:
                    //标定循环切换-下一个通道(已是最后一个通道)
                    if (bIsLastCh)
                    {
                        //切换至下一个标定点
                        if ((mRunningData.presIdx + 1) < Test.presNum[mRunningData.planIdx])
                        {
                            // If this plan has another pressure point, presIdx advances and
                            // control returns to step 7. Example: presNum 5 and presIdx 3 become
                            // 4; at presIdx 4 the plan is exhausted.
                            mRunningData.presIdx++;
                            mRunningData.curStep = 7;
                        }
                        else if ((mRunningData.planIdx + 1) < CALIB_PLAN_NUM)
                        {
                            // Uses the same forward search as step 7, but the new plan starts
                            // again at pressure point 0.
                            for (mRunningData.planIdx++; mRunningData.planIdx < CALIB_PLAN_NUM; mRunningData.planIdx++)
                            {
                                if (TaskGetValidNum(deviceNum, mRunningData.planIdx) > 0)
                                {
                                    mRunningData.presIdx = 0;
                                    mRunningData.curStep = 7;
                                    break;
                                }
                            }
                            //没有找到可测试的方案
                            if (mRunningData.planIdx >= CALIB_PLAN_NUM)
                            {
                                mRunningData.curStep = 9;
                                mRunningData.currentIdx = 0;     //电流测试点
                                mRunningData.planIdx = 0;        //标定策略
                                mRunningData.presIdx = 0;        //压力测试点
                                SetVentMode(DevUart.presGen, DevType.presGen);
                                SwitchValveMode(DevUart.ctrlBoard, DevType.ctrlBoard, 0);
                                mRunningData.lastValveState = 0;
                            }
                        }
                        else
                        {
                            // After the last plan there is nothing left to search, so the run ends
                            // exactly as when no plan is found.
                            mRunningData.curStep = 9;
                            mRunningData.currentIdx = 0;     //电流测试点
                            mRunningData.planIdx = 0;        //标定策略
                            mRunningData.presIdx = 0;        //压力测试点
                            SetVentMode(DevUart.presGen, DevType.presGen);
                            SwitchValveMode(DevUart.ctrlBoard, DevType.ctrlBoard, 0);
                            mRunningData.lastValveState = 0;
                        }
                    }
                    else
                    {
                        //CPC压力值改变, 测试通道循环切换
                        for (; mRunningData.devIdx < deviceNum; mRunningData.devIdx++)
                        {
                            if (DeviceData.select[mRunningData.devIdx])
                            {
                                if (DeviceData.planID[mRunningData.devIdx] == mRunningData.planIdx)
                                {
                                    // Besides selecting the channel, this labels its row as in
                                    // progress for the current point. It also resets both
                                    // timestamps so the logging interval and the stability
                                    // timeouts start with this channel.
                                    UpdateDataTable(mRunningData.devIdx, "testPres",
                                        "T" + (mRunningData.tempIdx+1) + "P" + (mRunningData.presIdx+1) + "正在执行...", false);
                                    mRunningData.lastLogTimestamp = GetTimeStampSeconds();
                                    mRunningData.lastTimestamp = GetTimeStampSeconds();
                                    break;
                                }
                            }
                        }
                        if (mRunningData.devIdx >= deviceNum)
                        {
                            mRunningData.devIdx = (byte)(deviceNum - 1);
                            mRunningData.bSwNextChannel = true;
                        }
                        SwitchDevChannel(DevUart.ctrlBoard, DevType.ctrlBoard, mRunningData.devIdx, FenvoVel.SW_CMD_TYPE.SW_CH);
                    }
                    break;

                // Step 9 is the end state reached from steps 7 and 8; a channel switch changes
                // nothing here.
                case 9:
                    break; 
            }
        }
    }
}
