/*
 * Runs per-channel factory trim steps on HART devices: the 4 mA and 20 mA loop-current trims, PV
 * zero, and low and high pressure-point trims. Each FTest* method is a step machine over
 * mRunningData.curStep (set, wait, do, check) that does one step per call and returns true only
 * when the channel is finished or deselected, so the caller keeps polling it. Pressure steps first
 * drive the valve board and pressure generator through SensorTrimSetPressure, or prompt the
 * operator to set the pressure. They then poll TestWaitPress, which waits in turn for generator
 * pressure, a sensor delay and an AD delay before it averages pressure and current.
 * SensorTrimCheck compares the averaged current with the 4–20 mA value expected for the target and
 * goes back to waiting when it fails. FTestPressChangeCh moves the shared point index and stroke
 * direction forward after the last channel.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using DevExpress.XtraEditors;
using FenvoVel;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;

namespace VLink
{
    /// <summary>
    /// 主程序类
    /// </summary>
    public partial class VLink : XtraForm, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Runs one step of the 4 mA output trim for channel devIdx per call. It returns false
        /// while the trim is in progress and true when the channel is deselected, when
        /// CurrentTrimCheck returns true, or when the retry limit is used up and fixed-current mode
        /// has been left.
        /// </summary>
        private bool FTest4mATrim(byte devIdx)
        {
            bool bRet = false;

            // 如果该通道主动排除了，视为完成
            if (!PubData.DeviceData.select[devIdx])
            {
                // A deselected channel reports done at once without touching mRunningData, so the
                // caller moves on to the next channel.
                return true;
            }

            // mRunningData is shared by every trim method here, so curStep, totalCnt, retryNum and
            // the averages belong to whichever trim is being polled at the moment.
            switch (mRunningData.curStep)
            {
                case FTEST_STEP_SET:
                    CurrentTrimFixCurrent(devIdx, 4);
                    break;
                case FTEST_STEP_WAIT:             // 等待电流稳定
                    CurrentTrimWaitCurrent();
                    break;
                // The trim is sent with currentAvg, the current averaged during the wait step. On
                // failure curStep is left unchanged, so the next call sends the command again.
                case FTEST_STEP_DO:
                    //压力没有采集，还是使用的电流稳定后的数据和电流值。
                    if (HartCmd.Cmd45_4mATrim(PubData.DeviceData.longAddr[devIdx], mRunningData.currentAvg))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[4mA微调]->完成", true);
                        // totalCnt is cleared and lastTimestamp restarted so that the check step
                        // begins with a fresh sample count and interval.
                        mRunningData.totalCnt = 0;
                        mRunningData.curStep++;
                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[4mA微调]->失败", true);
                    }
                    break;
                case FTEST_STEP_CHECK:             //微调后检查
                    // Once retryNum reaches FactoryParam.retryNum, no further check runs and the
                    // trim is treated as finished. With a limit of 3, the call after the third
                    // failed check takes the else branch.
                    if (mRunningData.retryNum < PubData.FactoryParam.retryNum)
                    {
                        bRet = CurrentTrimCheck(devIdx, 4);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->微调完成，退出固定电流", true);
                        // If this command fails, the step stays on check and the exit from fixed
                        // current is tried again on the next call.
                        if (HartCmd.Cmd40_FixedAO(PubData.DeviceData.longAddr[devIdx], 0))
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->退出固定电流成功", true);
                            mRunningData.totalCnt = 0;
                            // Going back to FTEST_STEP_SET leaves the step machine ready for the
                            // next trim or channel.
                            mRunningData.curStep = FTEST_STEP_SET;
                            bRet = true;
                        }
                        else
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->退出固定电流失败", true);
                        }
                    }
                    break;
            }

            return bRet;
        }
        /// <summary>
        /// Uses the same step machine as FTest4mATrim, but it fixes the output at 20 mA and trims
        /// with Cmd46. The step and retry rules are the same.
        /// </summary>
        private bool FTest20mATrim(byte devIdx)
        {
            bool bRet = false;

            // 如果该通道主动排除了，视为完成
            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }

            switch (mRunningData.curStep)
            {
                case FTEST_STEP_SET:
                    CurrentTrimFixCurrent(devIdx, 20);
                    break;
                case FTEST_STEP_WAIT:             // 等待电流稳定
                    CurrentTrimWaitCurrent();
                    break;
                // Trims the 20 mA point with the loop current averaged during the wait step. A
                // failed command keeps curStep, so it is retried on the next poll.
                case FTEST_STEP_DO:
                    //压力没有采集，还是使用的电流稳定后的数据和电流值。
                    if (HartCmd.Cmd46_20mATrim(PubData.DeviceData.longAddr[devIdx], mRunningData.currentAvg))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[20mA微调]->完成", true);
                        mRunningData.totalCnt = 0;
                        mRunningData.curStep++;
                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[20mA微调]->失败", true);
                    }
                    break;
                case FTEST_STEP_CHECK:             //微调后检查
                    if (mRunningData.retryNum < PubData.FactoryParam.retryNum)
                    {
                        bRet = CurrentTrimCheck(devIdx, 20);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->微调完成，退出固定电流", true);
                        if (HartCmd.Cmd40_FixedAO(PubData.DeviceData.longAddr[devIdx], 0))
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->退出固定电流成功", true);
                            mRunningData.totalCnt = 0;
                            mRunningData.curStep = FTEST_STEP_SET;
                            bRet = true;
                        }
                        else
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->退出固定电流失败", true);
                        }
                    }
                    break;
            }

            return bRet;
        }

        /// <summary>
        /// 传感器调整压力
        /// </summary>
        /// <param name="setPressure">目标压力</param>
        bool SensorTrimSetPressure(float setPressure)
        {
            // On success this resets presSteady, totalCnt, retryNum and both timestamps and
            // advances curStep, so the next call starts waiting for stability. On failure curStep
            // stays and the caller repeats this step on its next poll.
            bool bRet = true;
            int dstValve = 0;

            // 启动调节阀
            if (PubData.bValveEn)
            {
                // With valves enabled, the sign selects the valve mode and only the magnitude goes
                // to the generator. A target of -20 gives dstValve -1 and sends 20, +20 gives 1,
                // and 0 gives 0.
                if (setPressure > 0)
                {
                    dstValve = 1;
                }
                else if (setPressure < 0)
                {
                    dstValve = -1;
                    setPressure = Math.Abs(setPressure);
                }

                // The valve is switched only when the mode differs from lastValveState. The
                // generator is vented and given 500 ms first, and lastValveState is updated only
                // after a successful switch, so a failed switch is tried again on the next call.
                if (dstValve != mRunningData.lastValveState)
                {
                    PressureGen.SetVentMode(PubData.DevUart.presGen, PubData.DevType.presGen);
                    Common.COM_Sleep(500);
                    bRet = CtrlBoard.SwitchValveMode(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, dstValve);
                    if (bRet)
                    {
                        mRunningData.lastValveState = dstValve;
                        Common.COM_Sleep(500);
                    }
                }
            }

            // bRet short-circuits here, so a failed valve switch skips SetPressure and reaches the
            // failure log instead.
            if (bRet && PressureGen.SetPressure(PubData.DevUart.presGen, PubData.DevType.presGen, setPressure))
            {
                mRunningData.presSteady = false;
                mRunningData.totalCnt = 0;
                mRunningData.retryNum = 0;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.lastLogTimestamp = Common.GetTimeStampSeconds();
                mRunningData.curStep++;
            }
            else
            {
                // With valves enabled, the logged value is the magnitude, because setPressure was
                // replaced by its absolute value above.
                Log_AppendLog("设置压力[" + setPressure.ToString(PubData.Check.cpcAccuracy) + "]失败", true);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Collects PubData.Check.currentCheckNum current samples, one per currentInterval seconds,
        /// then compares their average with fDstCurrent. It returns true only on the call that
        /// finds the deviation within tolerance.
        /// </summary>
        bool SensorTrimCheck(byte devIdx, float fDstCurrent)
        {
            bool bRet = false;
            float fDeviation = 0;
            // Sampling phase: a sample is taken only once currentInterval seconds have passed
            // since lastTimestamp, which the step before restarted.
            if (mRunningData.totalCnt < PubData.Check.currentCheckNum)
            {
                if (Math.Abs(Common.GetTimeStampSeconds() - mRunningData.lastTimestamp) > PubData.Check.currentInterval)
                {
                    mRunningData.totalCnt++;
                    // currentAvg is updated from its previous value, the latest ammeter reading
                    // and the sample count totalCnt.
                    mRunningData.currentAvg = Common.COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);
                    Log_AppendLog("[检查微调结果]->记录本次电流：" + mRunningData.ammeterAo.ToString("F3"), true);
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                }
            }
            else
            {
                // The deviation is rounded to 3 decimals before it is compared.
                fDeviation = (float)Math.Round((float)Math.Abs(mRunningData.currentAvg - fDstCurrent), 3);
                Log_AppendLog("微调后，电流误差：" + fDeviation.ToString("F3"), true);
                // The tolerance is requiredAccuracy times the 16 mA span. With requiredAccuracy
                // 0.001 the limit is 0.016 mA, so an average of 12.010 against 12.000 passes and
                // 12.020 fails.
                if (fDeviation <= (PubData.FactoryParam.requiredAccuracy * 16d))
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->微调完成", true);
                    mRunningData.totalCnt = 0;
                    mRunningData.curStep = FTEST_STEP_SET;
                    bRet = true;
                }
                else
                {
                    mRunningData.totalCnt = 0;
                    mRunningData.retryNum++;    // 重试次数加1
                    // Going back to the wait step rather than the set step keeps the current
                    // pressure setting. Stability is sampled again and the trim command is then
                    // resent.
                    mRunningData.curStep = FTEST_STEP_WAIT;   // 返回第1步，继续调整
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->微调后偏差太大，重试：" + mRunningData.retryNum.ToString(), true);
                }
            }
            return bRet;
        }


        /// <summary>
        /// Zeroes the PV at 0 kPa. The set step applies 0 through the generator or the operator,
        /// the wait step waits for stable pressure, Cmd43 zeroes the device, and the check step
        /// expects the current that 0 maps to within the test range.
        /// </summary>
        private bool FTestPvZero(byte devIdx)
        {
            bool bRet = false;
            float dstPressure = 0;
            
            // 如果该通道主动排除了，视为完成
            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }

            switch (mRunningData.curStep)
            {
                case FTEST_STEP_SET:
                    Log_AppendLog("[PV调零]->设置压力0.000", true);
                    // In manual mode the operator sets the pressure. The first call shows the
                    // prompt, and later calls pulse the alarm output until bUserConfirmed becomes
                    // true. Each of those calls blocks the calling thread for 500 ms.
                    if (mRunningData.bPresManualCtrl)
                    {
                        //第1步先发一次窗口，提示用户。需要判断消息是否已经发送。
                        if (!mRunningData.bWaitUserConfirm)
                        {
                            //上位机是压力单位，所以用上位机的目标压力-压力单位。
                            mRunningData.bWaitUserConfirm = true;
                            mRunningData.bUserConfirmed = false;
                            Log_AppendLog("等待用户设定压力......", true);
                            mRunningData.cpcPres = 0;
                            MessageBoxUser(0, "请将压力设置为：" + mRunningData.cpcPres.ToString("F3") + " kPa，等待稳定后点击‘确定’");
                        }
                        //当用户确定后，开始正式的任务。
                        else if (mRunningData.bUserConfirmed)
                        {
                            mRunningData.bWaitUserConfirm = false;
                            mRunningData.curStep++;
                            //稳定的时候要用的值，传感器压力改成一直循环了。
                            //这两个参数是为了等待压力稳定用的，可能不需要初始化，先写上。
                            mRunningData.steadyCnt = 0;
                            mRunningData.lastValue = mRunningData.cpcPres;
                            mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            // Setting presSteady to true makes TestWaitPress skip
                            // TestPressSteadyCheck and start with the sensor delay. cpcPres was
                            // set to the target when the prompt was shown.
                            mRunningData.presSteady = true;
                            Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"), true);
                        }
                        //否则，每隔3秒响1声，警告。
                        else
                        {
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
                            Thread.Sleep(500);
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
                        }
                    }
                    else
                    {
                        // The result is ignored. A failed set leaves curStep unchanged, so this
                        // case runs again on the next call.
                        SensorTrimSetPressure(0);
                    }
                    break;
                case FTEST_STEP_WAIT:             // 等待压力和电流稳定
                    // TestWaitPress returns true only after enough stable samples have been
                    // counted, which leaves pressAvg and currentAvg filled for the do and check
                    // steps.
                    if (TestWaitPress(0))
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case FTEST_STEP_DO:         // 执行调整
                            //需要按传感器发送隐藏命令微调，即下位机确定。
                    //微调命令
                    if (HartCmd.Cmd43_PVZero(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[PV调零]->完成", true);
                        mRunningData.totalCnt = 0;
                        mRunningData.curStep++;
                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[PV调零]->失败", true);
                    }
                    break;
                case FTEST_STEP_CHECK:             //微调后调整结果
                    if (mRunningData.retryNum < PubData.FactoryParam.retryNum)
                    {
                        // Maps the target 0 onto 4–20 mA over testLRV..testURV. With LRV -50 and
                        // URV 50 the result is (0+50)/100*16+4 = 12 mA.
                        dstPressure =
                            (0 - PubData.FactoryParam.testLRV) /
                            (PubData.FactoryParam.testURV - PubData.FactoryParam.testLRV) * 16 + 4;
                        bRet = SensorTrimCheck(devIdx, dstPressure);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[PV调零]完成", true);
                        mRunningData.totalCnt = 0;
                        mRunningData.retryNum = 0;
                        mRunningData.curStep = FTEST_STEP_WAIT;
                        bRet = true;
                    }
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// Trims the low pressure point trimLowerVal, given in kPa, with the same set, wait, do and
        /// check flow as FTestPvZero.
        /// </summary>
        private bool FTestLowerTrim(byte devIdx)
        {
            bool bRet = false;
            float dstPressure = 0;
            float conPressure = 0;
            
            // 如果该通道主动排除了，视为完成
            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }

            switch (mRunningData.curStep)
            {
                case FTEST_STEP_SET:
                    Log_AppendLog("[低点微调]->设置压力" + PubData.FactoryParam.trimLowerVal, true);
                    if (mRunningData.bPresManualCtrl)
                    {
                        //第1步先发一次窗口，提示用户。需要判断消息是否已经发送。
                        if (!mRunningData.bWaitUserConfirm)
                        {
                            //上位机是压力单位，所以用上位机的目标压力-压力单位。
                            mRunningData.bWaitUserConfirm = true;
                            mRunningData.bUserConfirmed = false;
                            Log_AppendLog("等待用户设定压力......", true);
                            // The target in kPa is stored in cpcPres and shown to the operator
                            // with 3 decimals.
                            mRunningData.cpcPres = PubData.FactoryParam.trimLowerVal;
                            MessageBoxUser(0, "请将压力设置为：" + mRunningData.cpcPres.ToString("F3") + " kPa，等待稳定后点击‘确定’");
                        }
                        //当用户确定后，开始正式的任务。
                        else if (mRunningData.bUserConfirmed)
                        {
                            mRunningData.bWaitUserConfirm = false;
                            mRunningData.curStep++;
                            //稳定的时候要用的值，传感器压力改成一直循环了。
                            //这两个参数是为了等待压力稳定用的，可能不需要初始化，先写上。
                            mRunningData.steadyCnt = 0;
                            mRunningData.lastValue = mRunningData.cpcPres;
                            mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            mRunningData.presSteady = true;
                            Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"), true);
                        }
                        //否则，每隔3秒响1声，警告。
                        else
                        {
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
                            Thread.Sleep(500);
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
                        }
                    }
                    else
                    {
                        SensorTrimSetPressure(PubData.FactoryParam.trimLowerVal);
                    }
                    break;
                case FTEST_STEP_WAIT:             // 等待压力和电流稳定
                    if (TestWaitPress(PubData.FactoryParam.trimLowerVal))
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case FTEST_STEP_DO:             // 执行调整
                    // Devices with the MFR_ZENTANIA_ID use their own trim commands. Other devices
                    // get the averaged reference pressure through Cmd131 or Cmd130.
                    if (PubData.DeviceData.identifyID[devIdx] == PubData.MFR_ZENTANIA_ID)
                    {
                        // For these devices trimLRL chooses between two commands. Cmd162 carries
                        // no pressure value, while Cmd152 carries trimLowerVal converted from kPa
                        // into the channel's unit in devUnit.
                        if (PubData.FactoryParam.trimLRL)
                        {
                            //微调命令
                            if (HartCmd.Cmd162_LowerTrim(PubData.DeviceData.longAddr[devIdx]))
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[下限微调]->完成", true);
                                mRunningData.totalCnt = 0;
                                mRunningData.curStep++;
                                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            }
                            else
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[下限微调]->失败", true);
                            }
                        }
                        else
                        {
                            conPressure = PubData.PresUnitConvert(PubData.FactoryParam.trimLowerVal, PubData.HartUnit.UNIT_kPa, PubData.DeviceData.devUnit[devIdx]);
                            //微调命令
                            if (HartCmd.Cmd152_LoTrim(PubData.DeviceData.longAddr[devIdx], conPressure))
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[低点微调]->完成", true);
                                mRunningData.totalCnt = 0;
                                mRunningData.curStep++;
                                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            }
                            else
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[低点微调]->失败", true);
                            }
                        }
                    }
                    else
                    {                       
                        // 如果启动阀门，且被设置为负压，则需要把压力显示为负值
                        if (PubData.bValveEn && PubData.FactoryParam.trimLowerVal < 0)
                        {
                            // pressAvg is averaged from cpcPres readings in TestWaitPress, which
                            // compares magnitudes when valves are enabled. Forcing the sign here
                            // makes a -30 kPa target send a negative value even if the averaged
                            // readings were positive.
                            mRunningData.pressAvg = -Math.Abs(mRunningData.pressAvg);
                        }

                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[低点微调]->" + mRunningData.pressAvg.ToString("F3"), true);
                        if (HartCmd.HartCmd131TrimLo(PubData.DeviceData.longAddr[devIdx], mRunningData.pressAvg))
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->[低点微调]->成功", true);
                            mRunningData.totalCnt = 0;
                            mRunningData.curStep++;
                            mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                        }
                        else
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->[低点微调]->失败", true);
                        }
                    }
                    break;
                case FTEST_STEP_CHECK:         //微调后调整结果
                    if (mRunningData.retryNum < PubData.FactoryParam.retryNum)
                    {
                        // With testLRV 0 and testURV 100, a trimLowerVal of 0 maps to 4 mA and a
                        // trimLowerVal of 25 maps to 8 mA.
                        dstPressure =
                            (PubData.FactoryParam.trimLowerVal - PubData.FactoryParam.testLRV) /
                            (PubData.FactoryParam.testURV - PubData.FactoryParam.testLRV) * 16 + 4;
                        bRet = SensorTrimCheck(devIdx, dstPressure);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[低点微调]完成", true);
                        mRunningData.totalCnt = 0;
                        mRunningData.retryNum = 0;
                        mRunningData.curStep = FTEST_STEP_WAIT;
                        bRet = true;
                    }
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// Trims the high pressure point trimUpperVal in the same way as FTestLowerTrim. Devices
        /// matching the manufacturer identifier get Cmd161 or Cmd151, and other devices get Cmd130
        /// with pressAvg.
        /// </summary>
        private bool FTestUpperTrim(byte devIdx)
        {
            bool bRet = false;
            float dstPressure;
            float conPressure;
            
            // 如果该通道主动排除了，视为完成
            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }

            switch (mRunningData.curStep)
            {
                case FTEST_STEP_SET:
                    Log_AppendLog("[高点微调]->设置压力" + PubData.FactoryParam.trimUpperVal, true);
                    if (mRunningData.bPresManualCtrl)
                    {
                        //第1步先发一次窗口，提示用户。需要判断消息是否已经发送。
                        if (!mRunningData.bWaitUserConfirm)
                        {
                            //上位机是压力单位，所以用上位机的目标压力-压力单位。
                            mRunningData.bWaitUserConfirm = true;
                            mRunningData.bUserConfirmed = false;
                            Log_AppendLog("等待用户设定压力......", true);
                            mRunningData.cpcPres = PubData.FactoryParam.trimUpperVal;
                            MessageBoxUser(0, "请将压力设置为：" + mRunningData.cpcPres.ToString("F3") + " kPa，等待稳定后点击‘确定’");
                        }
                        //当用户确定后，开始正式的任务。
                        else if (mRunningData.bUserConfirmed)
                        {
                            mRunningData.bWaitUserConfirm = false;
                            mRunningData.curStep++;
                            //稳定的时候要用的值，传感器压力改成一直循环了。
                            //这两个参数是为了等待压力稳定用的，可能不需要初始化，先写上。
                            mRunningData.steadyCnt = 0;
                            mRunningData.lastValue = mRunningData.cpcPres;
                            mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            mRunningData.presSteady = true;
                            Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"), true);
                        }
                        //否则，每隔3秒响1声，警告。
                        else
                        {
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
                            Thread.Sleep(500);
                            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
                        }
                    }
                    else
                    {
                        SensorTrimSetPressure(PubData.FactoryParam.trimUpperVal);
                    }
                    break;
                case FTEST_STEP_WAIT:             // 等待压力和电流稳定
                    if (TestWaitPress(PubData.FactoryParam.trimUpperVal))
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case FTEST_STEP_DO:             // 执行调整
                    if (PubData.DeviceData.identifyID[devIdx] == PubData.MFR_ZENTANIA_ID)
                    {
                        if (PubData.FactoryParam.trimURL)
                        {
                            //微调命令
                            if (HartCmd.Cmd161_UpperTrim(PubData.DeviceData.longAddr[devIdx]))
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[上限微调]->完成", true);
                                mRunningData.totalCnt = 0;
                                mRunningData.curStep++;
                                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            }
                            else
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[上限微调]->失败", true);
                            }
                        }
                        else
                        {
                            conPressure = PubData.PresUnitConvert(PubData.FactoryParam.trimUpperVal, PubData.HartUnit.UNIT_kPa, PubData.DeviceData.devUnit[devIdx]);
                            //微调命令
                            if (HartCmd.Cmd151_HiTrim(PubData.DeviceData.longAddr[devIdx], conPressure))
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[高点微调]->完成", true);
                                mRunningData.totalCnt = 0;
                                mRunningData.curStep++;
                                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                            }
                            else
                            {
                                Log_AppendLog("通道[" + (devIdx + 1) + "]->[高点微调]->失败", true);
                            }
                        }
                    }
                    else
                    {
                        // Unlike the low trim, no sign correction is applied here, so pressAvg is
                        // sent as averaged.
                        if (HartCmd.HartCmd130TrimHi(PubData.DeviceData.longAddr[devIdx], mRunningData.pressAvg))
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->[高点微调]->成功", true);
                            mRunningData.totalCnt = 0;
                            mRunningData.curStep++;
                            mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                        }
                        else
                        {
                            Log_AppendLog("通道[" + (devIdx + 1) + "]->[高点微调]->失败", true);
                        }
                    }
                    break;
                case FTEST_STEP_CHECK:         //微调后调整结果
                    if (mRunningData.retryNum < PubData.FactoryParam.retryNum)
                    {
                        // With testLRV 0 and testURV 100, a trimUpperVal of 100 maps to 20 mA, and
                        // a value above URV maps above 20 mA.
                        dstPressure =
                            (PubData.FactoryParam.trimUpperVal - PubData.FactoryParam.testLRV) /
                            (PubData.FactoryParam.testURV - PubData.FactoryParam.testLRV) * 16 + 4;
                        bRet = SensorTrimCheck(devIdx, dstPressure);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->[高点微调]完成", true);
                        mRunningData.totalCnt = 0;
                        mRunningData.retryNum = 0;
                        mRunningData.curStep = FTEST_STEP_WAIT;
                        bRet = true;
                    }
                    break;
            }
            return bRet;
        }


        /// <summary>
        /// Handles the generator and valve the same way as SensorTrimSetPressure, but on success it
        /// leaves retryNum and lastLogTimestamp unchanged.
        /// </summary>
        bool FTestSetPressure(float setPressure)
        {
            bool bRet = true;
            int dstValve = 0;

            // 启动调节阀
            if (PubData.bValveEn)
            {
                if (setPressure > 0)
                {
                    dstValve = 1;
                }
                else if (setPressure < 0)
                {
                    dstValve = -1;
                    setPressure = Math.Abs(setPressure);
                }

                if (dstValve != mRunningData.lastValveState)
                {
                    PressureGen.SetVentMode(PubData.DevUart.presGen, PubData.DevType.presGen);
                    Common.COM_Sleep(500);
                    bRet = CtrlBoard.SwitchValveMode(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, dstValve);
                    if (bRet)
                    {
                        mRunningData.lastValveState = dstValve;
                        Common.COM_Sleep(500);
                    }
                }
            }

            if (bRet && PressureGen.SetPressure(PubData.DevUart.presGen, PubData.DevType.presGen, setPressure))
            {
                mRunningData.presSteady = false;
                mRunningData.totalCnt = 0;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.curStep++;
            }
            else
            {
                Log_AppendLog("设置压力[" + setPressure.ToString(PubData.Check.cpcAccuracy) + "]失败", true);
                bRet = false;
            }
            return bRet;
        }

        //压力稳定的检查
        bool TestPressSteadyCheck(float dstPressure)
        {
            // Counts consecutive calls in which cpcPres is within pressDeviation of the target and
            // returns true when presCheckNum is reached. It then clears the counters and
            // senPressSteady and restarts lastTimestamp, so TestWaitPress starts the sensor delay
            // from that moment.
            bool bRet = false;
            int presADC = mRunningData.presAdc;//CTR板上传过来的压力AD值
            float cpcPres = mRunningData.cpcPres;//CPC压力计设置的目标压力值

            //CPC压力的误差在允许范围内
            if (Math.Abs(cpcPres - dstPressure) <= PubData.Check.pressDeviation)
            {
                //判断CPC压力设备是否稳定
                if (++mRunningData.steadyCnt >= PubData.Check.presCheckNum)
                {
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[CPC压力稳定]->" + cpcPres.ToString("F3") + ", " + presADC.ToString(), true);
                    mRunningData.totalCnt = 0;
                    mRunningData.steadyCnt = 0;
                    mRunningData.senPressSteady = false;
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    bRet = true;
                }

            }
            else
            {
                // Any reading outside tolerance restarts the consecutive count. With presCheckNum
                // 3, the readings in, in, out, in, in, in succeed only on the sixth call.
                mRunningData.steadyCnt = 0;
            }
            return bRet;
        }

        /// <summary>
        /// 等带设置的目标压力稳定
        /// </summary>
        /// <param name="dstPressure">目标压力</param>
        bool TestWaitPress(float dstPressure)
        {
            // Moves through four stages across polls. First the generator pressure must be steady
            // (presSteady), then a fixed sensor delay must pass (senPressSteady), then an AD delay
            // measured from lastTimestamp. Finally it samples until presAdcCheckNum in-tolerance
            // readings have been averaged into pressAvg and currentAvg, and only then returns
            // true.
            bool bRet = false;
            uint timestamp = Common.GetTimeStampSeconds();//取当前时间
            int timeoutDelta;//传感器压力稳定的等待计时
            int presADCDelay = PubData.Check.presAdcDelay;//传感器AD稳定的等待计时
            float cpcPres = mRunningData.cpcPres;
            int waitTimeout;

            //切换页面或者第一次调用动用这个时间间隔。
            if (!mRunningData.presSteady)
            {
                // Until the generator is steady the stages run every presInterval seconds, and
                // after that every presAdcInterval seconds.
                waitTimeout = PubData.Check.presInterval;
            }
            else
            {
                waitTimeout = PubData.Check.presAdcInterval;
            }

            // Everything below runs only after waitTimeout seconds have passed since
            // lastLogTimestamp, so this interval is also the sampling period.
            if (Math.Abs(timestamp - mRunningData.lastLogTimestamp) >= waitTimeout)
            {
                Log_AppendLog("[等待压力稳定]，目标压力:" + dstPressure.ToString(PubData.Check.cpcAccuracy) +
                        ",当前压力:" + cpcPres.ToString(PubData.Check.cpcAccuracy) +
                        ",允许误差:" + PubData.Check.pressDeviation.ToString() +
                        ",当前电流:" + mRunningData.ammeterAo.ToString("F3"), true);

                // 判断是否为负压
                if (PubData.bValveEn)
                {
                    // Compares against the magnitude because SensorTrimSetPressure sends the
                    // absolute value to the generator when valves are enabled.
                    dstPressure = Math.Abs(dstPressure);
                }

                //零点的时候要增加稳定时间，超时时间增加1倍
                if (dstPressure == 0f)
                {
                    // For example, a presAdcDelay of 10 becomes 20 seconds at a zero target.
                    presADCDelay *= 2;
                }

                //判断CPC压力是否稳定，
                if (!mRunningData.presSteady)
                {
                    mRunningData.presSteady = TestPressSteadyCheck(dstPressure);
                }
                //传感器压力没有稳定。
                else if (!mRunningData.senPressSteady)
                {
                    // This is the sensor delay left, in seconds. With senPressDelay 30 and 12
                    // seconds since lastTimestamp, 18 is logged. At 0 or below, or when bSkipWait
                    // is set, the stage ends.
                    timeoutDelta = (int)(PubData.Check.senPressDelay - (long)(timestamp - mRunningData.lastTimestamp));
                    //超过延迟的时间了或者是跳过。
                    if (timeoutDelta <= 0 || mRunningData.bSkipWait)
                    {
                        //标志位改回跳过等待为false，这可能是因为前面的等待导致的标志位写在前面。
                        mRunningData.bSkipWait = false;
                        mRunningData.senPressSteady = true;
                        // lastTimestamp restarts here, so the AD delay below counts from the end
                        // of the sensor delay.
                        mRunningData.lastTimestamp = timestamp;
                        Log_AppendLog("传感器压力稳定", true);
                    }
                    else
                    {
                        Log_AppendLog("等待传感器压力稳定, [剩余时间]->" + timeoutDelta, true);
                    }
                }
                //等待AD值稳定
                else if (Math.Abs(timestamp - mRunningData.lastTimestamp) < presADCDelay)
                {
                    Log_AppendLog("等待AD值稳定, [压力AD]->" + mRunningData.presAdc, true);
                }
                //判断CPC压力AD值稳定性，看是否达到了目标偏差？
                else if (Math.Abs(cpcPres - dstPressure) <= PubData.Check.pressDeviation)
                {
                    // Each in-tolerance sample updates both averages with the same count, so
                    // pressAvg and currentAvg here are built from the same readings.
                    mRunningData.totalCnt++;//这个是判断计数，满了就认为稳定后，停止调零操作。
                    mRunningData.pressAvg = Common.COM_CalAvg(mRunningData.pressAvg, cpcPres, mRunningData.totalCnt);
                    mRunningData.currentAvg = Common.COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);

                    Log_AppendLog("稳定次数:" + mRunningData.totalCnt, true);

                    if (mRunningData.totalCnt >= PubData.Check.presAdcCheckNum)
                    {
                        // The count is clamped to the threshold, so further polls with
                        // in-tolerance readings keep it at presAdcCheckNum.
                        mRunningData.totalCnt = PubData.Check.presAdcCheckNum;
                        Log_AppendLog("压力稳定", true);
                        bRet = true;
                    }
                }
                else
                {
                    // A reading outside tolerance throws away the run of stable samples by
                    // resetting the count.
                    mRunningData.totalCnt = 0;
                    Log_AppendLog("稳定次数:" + mRunningData.totalCnt, true);
                }
                // Updated on every pass that runs, whether or not the sample counted, and this
                // sets the start of the next interval.
                mRunningData.lastLogTimestamp = Common.GetTimeStampSeconds();
            }
            return bRet;
        }

        // 压力通道改变时触发
        public void FTestPressChangeCh(bool bIsLastCh)
        {
            // Only the call for the last channel advances the shared point index and resets
            // curStep to 0, so every channel runs at one pressure point before the next point
            // starts.
            if (bIsLastCh)
            {
                mRunningData.curStep = 0;

                // 一个通道中的完整加压减压行程完成
                if (++mRunningData.presIdx >= PubData.FACTORY_TEST_POINT_NUM)
                {
                    // 如果是加压行程，则减压
                    if (mRunningData.direction == 0)
                    {
                        // With FACTORY_TEST_POINT_NUM 5, the fifth point of the rising stroke
                        // (direction 0) switches to the falling stroke at index 0. The fifth point
                        // of the falling stroke advances curTask and sets the direction back to
                        // rising.
                        mRunningData.presIdx = 0;
                        mRunningData.direction = 1;
                        Log_AppendLog("改变行程方向", true);
                    }
                    // 如果是减压行程，则进入下一个任务
                    else
                    {
                        mRunningData.presIdx = 0;
                        mRunningData.totalCnt = 0;
                        mRunningData.direction = 0;
                        mRunningData.curTask++;
                        Log_AppendLog("所有行程完成", true);
                    }
                }
            }
        }
    }
}
