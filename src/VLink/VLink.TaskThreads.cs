/*
 * Runs the calibration workflow as a background loop and polls the ammeter, pressure generator and
 * temperature box on their own threads. The task loop steps mRunningData.curTask through numbered
 * stages (0 to 9) and works through devices one at a time by advancing mRunningData.devIdx. It
 * sets bSwNextChannel after each device and requires TaskSwitchChannel to succeed before every
 * pass. All threads stop when mTaskEnd is set and idle while curState is not WORK_STATUS_START.
 * The loops share mRunningData with each other and with the form, and errors go through TaskError.
 * The DataTable helpers build and refresh the per-channel grid, and copy its SN, tag and plan
 * choices into FenvoVel.PubData.DeviceData.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;
using MathNet.Numerics.LinearAlgebra.Double;


namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Main task loop. Each pass runs at most one step of the current stage and then sleeps. A
        /// stage that has per-device work keeps curTask unchanged while it runs. It moves curTask
        /// on only when its work is not selected or is already done, so the same case is entered
        /// again on later passes until that happens.
        /// </summary>
        private void TaskThreadFunc()
        {
            // Holds the last task index seen, so remaining time is recomputed only when curTask
            // changes. It starts at 0, so a run that begins at task 0 gets no recompute here until
            // the task first changes.
            int curTask = 0;

            while (mTaskEnd == false)
            {
                // Outside calibration work type the loop does nothing but poll every 2 seconds
                // until mTaskEnd is set.
                if (mWorkType != WORK_TYPE_CALIB)
                {
                    Thread.Sleep(2000);
                    continue;
                }

                // Paused or stopped: no task work is done. The alarm only fires in the
                // paused-after-error case.
                if (mRunningData.curState != WORK_STATUS_START)
                {
                    // While paused after an error, each 2-second poll pulses the alarm LED around
                    // a Beep call, so the operator keeps getting signalled until the state
                    // changes.
                    if (mTaskError && (mRunningData.curState == WORK_STATUS_PAUSE))
                    {
                        FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard,
                            FenvoVel.PubData.DevType.ctrlBoard, true, false, false, true);
                        Beep(2047, 1000);
                        FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard,
                            FenvoVel.PubData.DevType.ctrlBoard, true, false, false, false);
                    }

                    Thread.Sleep(2000);
                    continue;
                }

                // Channel switching must succeed before any device work on this pass; on failure
                // it retries after 1 second without touching curTask.
                if (!TaskSwitchChannel())
                {
                    Thread.Sleep(1000);
                    continue;
                }

                // Stage numbers are fixed here and match the indexes used by mTaskName,
                // CalcTaskTime, the reader threads (3, 6, 9) and the "!= 9" timeout check below,
                // so renumbering must change all of them together.
                switch (mRunningData.curTask)
                {
                    case 0/*进入校准状态*/:
                        {
                            // When calibration is pending, this case never advances curTask. Once
                            // every device has entered calibration mode, devIdx stays at
                            // deviceNum, so later passes skip the loop and only set inCalibMode
                            // again.
                            if (TaskCalibIncomplete())
                            {
                                // devIdx lives in mRunningData and is not reset here, so after a
                                // pause or a HART failure the next pass resumes at the device that
                                // stopped, not at device 0.
                                while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                                {
                                    if (mRunningData.curState != WORK_STATUS_START)
                                    {
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }

                                    // Success moves to the next device and raises bSwNextChannel.
                                    // Failure clears the flag and leaves devIdx on the failing
                                    // device so it is retried on a later pass.
                                    if (TaskEnterCalibMode(mRunningData.devIdx))
                                    {
                                        mRunningData.devIdx++;
                                        mRunningData.bSwNextChannel = true;
                                    }
                                    else
                                    {
                                        // A HART error type of 2 suppresses the error report, but
                                        // the loop still stops for this pass. Every per-device
                                        // loop below handles failure the same way.
                                        if (FenvoVel.Hart.mHartErrorType != 2)
                                        {
                                            TaskError(mTaskName[mRunningData.curTask],
                                            "HART串口操作异常");
                                        }
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }
                                }

                                // inCalibMode is set only after every device entered calibration
                                // mode. Stage 4 uses it to decide whether devices must be taken
                                // out of that mode.
                                if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum)
                                {
                                    mRunningData.inCalibMode = true;
                                }
                            }
                            else
                            {
                                // Calibration not pending: skip straight to gain trimming.
                                mRunningData.curTask++;
                            }
                        }
                        break;

                    case 1/*调整增益*/:
                        {
                            // TaskTrimPresGain is called once per pass until calcGain reports
                            // done. The stage only advances on the first pass after completion,
                            // which also logs the completed message.
                            if (FenvoVel.PubData.Option.trimGain)
                            {
                                // Progress is compared against CALIB_PROGRESS_DONE, not DOING, so
                                // a stage that was started but interrupted runs again.
                                if (FenvoVel.PubData.CalibProgress.calcGain !=
                                    FenvoVel.PubData.CALIB_PROGRESS_DONE)
                                {
                                    TaskTrimPresGain();
                                }
                                else
                                {
                                    mRunningData.curTask++;
                                    Log_AppendLog("[调整增益]-----------------已完成-----------------", true);
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[调整增益]-----------------未选择或已完成-----------------", true);
                            }
                        }
                        break;

                    case 2/*写入参数*/:
                        {
                            // Writing parameters takes priority. The clear-data branch runs only
                            // when parameter writing is unselected or already done and at least
                            // one delete option is set.
                            if(FenvoVel.PubData.Option.wrParams &&
                                FenvoVel.PubData.CalibProgress.writeParam !=
                                    FenvoVel.PubData.CALIB_PROGRESS_DONE)
                            {
                                // Runs on every pass that enters this branch, so writeParamStart
                                // is re-stamped each time (for example after a pause and resume)
                                // and reflects the latest entry, not the first.
                                FenvoVel.PubData.CalibProgress.writeParam =
                                    FenvoVel.PubData.CALIB_PROGRESS_DOING;
                                FenvoVel.PubData.CalibProgress.writeParamStart =
                                    FenvoVel.Common.GetTimeStampSeconds();
                                mObjProgress.UpdateProgress();
                                
                                // Same resumable per-device pattern as stage 0. The completion
                                // block runs exactly once, on the success that brings devIdx up to
                                // deviceNum.
                                while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                                {
                                    if (mRunningData.curState != WORK_STATUS_START)
                                    {
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }

                                    if (TaskWriteParam(mRunningData.devIdx))
                                    {
                                        mRunningData.devIdx++;
                                        mRunningData.bSwNextChannel = true;

                                        //更新进度信息
                                        if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum)
                                        {
                                            FenvoVel.PubData.CalibProgress.writeParam =
                                                FenvoVel.PubData.CALIB_PROGRESS_DONE;
                                            FenvoVel.PubData.CalibProgress.writeParamEnd =
                                                FenvoVel.Common.GetTimeStampSeconds();
                                            mObjProgress.UpdateProgress();

                                            //报告文件中记录配置参数
                                            Report_WriteDevParam(FenvoVel.PubData.deviceNum);
                                            // Reports are written for all deviceNum channels at
                                            // once, after the last device finishes, then saved to
                                            // the database.
                                            Report_WriteCalibResult(FenvoVel.PubData.deviceNum);
                                            Report_WriteProgress();
                                            Report_SaveDataBase();
                                        }        
                                    }
                                    else
                                    {
                                        if (FenvoVel.Hart.mHartErrorType != 2)
                                        {
                                            TaskError(mTaskName[mRunningData.curTask],
                                            "HART串口操作异常");
                                        }
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }
                                }
                            }
                            else if (FenvoVel.PubData.Option.delAoLinear ||
                                FenvoVel.PubData.Option.delAoTempComp ||
                                FenvoVel.PubData.Option.delPressLinear ||
                                FenvoVel.PubData.Option.delPressTempComp)
                            {
                                // Clear-data work has no progress record. Like stage 0, this
                                // branch never advances curTask itself; once devIdx reaches
                                // deviceNum, later passes skip the loop.
                                while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                                {
                                    if (mRunningData.curState != WORK_STATUS_START)
                                    {
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }

                                    if (TaskClearData(mRunningData.devIdx))
                                    {
                                        mRunningData.devIdx++;
                                        mRunningData.bSwNextChannel = true;
                                    }
                                    else
                                    {
                                        if (FenvoVel.Hart.mHartErrorType != 2)
                                        {
                                            TaskError(mTaskName[mRunningData.curTask],
                                                "HART串口操作异常");
                                        }
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Nothing to write or clear: move on to calibration.
                                mRunningData.curTask++;
                                Log_AppendLog("[写入参数]-----------------未选择或已完成-----------------", true);
                            }
                        }
                        break;

                    case 3/*校准*/:
                        {
                            // TaskCalibration runs one call per loop pass while calibration is
                            // incomplete, so its own progress must persist between calls.
                            if(TaskCalibIncomplete())
                            {
                                TaskCalibration();
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[校准]--------------------未选择或已完成--------------------", true);
                            }
                        }
                        break;

                    case 4/*写入校准数据*/:
                        {
                            // Calibration data is written only when a current or pressure
                            // calibration was selected. Otherwise the else-if branch below may
                            // still be needed to leave calibration mode that stage 0 entered.
                            if((FenvoVel.PubData.Option.calibCurrent || 
                                FenvoVel.PubData.Option.calibPres) &&
                                FenvoVel.PubData.CalibProgress.writeCalib != 
                                    FenvoVel.PubData.CALIB_PROGRESS_DONE)
                            {
                                // As in stage 2, the start time is re-stamped on every pass that
                                // enters this branch.
                                FenvoVel.PubData.CalibProgress.writeCalib =
                                    FenvoVel.PubData.CALIB_PROGRESS_DOING;
                                FenvoVel.PubData.CalibProgress.writeCalibStart =
                                    FenvoVel.Common.GetTimeStampSeconds();
                                mObjProgress.UpdateProgress();

                                while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                                {
                                    if (mRunningData.curState != WORK_STATUS_START)
                                    {
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }

                                    // DetailsLoadData runs before devIdx is incremented because it
                                    // must read reportPath for the device just saved.
                                    if (TaskCalibDataSave(mRunningData.devIdx))
                                    {
                                        mObjDetails.DetailsLoadData(mRunningData.reportPath[mRunningData.devIdx],
                                            mRunningData.devIdx);

                                        mRunningData.devIdx++;
                                        mRunningData.bSwNextChannel = true;

                                        //更新进度信息
                                        if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum)
                                        {
                                            // After the last device the block also clears
                                            // inCalibMode (below the report calls). The next pass
                                            // therefore finds writeCalib done and inCalibMode
                                            // false and advances, without running the exit-mode
                                            // branch.
                                            FenvoVel.PubData.CalibProgress.writeCalib =
                                                FenvoVel.PubData.CALIB_PROGRESS_DONE;
                                            FenvoVel.PubData.CalibProgress.writeCalibEnd =
                                                FenvoVel.Common.GetTimeStampSeconds();
                                            mObjProgress.UpdateProgress();

                                            //报告文件中记录校准结果
                                            Report_WriteCalibResult(FenvoVel.PubData.deviceNum);
                                            Report_WriteProgress();
                                            Report_SaveDataBase();

                                            //退出校准状态
                                            mRunningData.inCalibMode = false;
                                        }                                                                    
                                    }
                                    else
                                    {
                                        if (FenvoVel.Hart.mHartErrorType != 2)
                                        {
                                            TaskError(mTaskName[mRunningData.curTask],
                                                "HART串口操作异常");
                                        }
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }
                                }
                            }
                            else if (mRunningData.inCalibMode)
                            {
                                // Devices that entered calibration mode but had no calibration
                                // data written are taken out of it one by one, with the same
                                // resume and failure handling.
                                while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                                {
                                    if (mRunningData.curState != WORK_STATUS_START)
                                    {
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }

                                    if (TaskExitCalibMode(mRunningData.devIdx))
                                    {
                                        mRunningData.devIdx++;
                                        mRunningData.bSwNextChannel = true;
                                    }
                                    else
                                    {
                                        if (FenvoVel.Hart.mHartErrorType != 2)
                                        {
                                            TaskError(mTaskName[mRunningData.curTask],
                                            "HART串口操作异常");
                                        }
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }
                                }

                                // inCalibMode is cleared only after every device has left
                                // calibration mode, so a partial failure leaves it set and this
                                // branch runs again.
                                if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum)
                                {
                                    mRunningData.inCalibMode = false;
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                            }                        
                        }
                        break;

                    case 5/*数据备份*/:
                        {
                            // Backup follows the write-parameters pattern: status DOING, a start
                            // stamp on each entry, and one report and database save after the last
                            // device.
                            if(FenvoVel.PubData.Option.dataBackup && 
                                FenvoVel.PubData.CalibProgress.dataBackup != 
                                    FenvoVel.PubData.CALIB_PROGRESS_DONE)
                            {
                                FenvoVel.PubData.CalibProgress.dataBackup = 
                                    FenvoVel.PubData.CALIB_PROGRESS_DOING;
                                FenvoVel.PubData.CalibProgress.dataBackupStart =
                                    FenvoVel.Common.GetTimeStampSeconds();
                                mObjProgress.UpdateProgress();

                                // devIdx is expected to start from 0 again for this stage,
                                // otherwise the loop is skipped at once.
                                while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                                {
                                    if (mRunningData.curState != WORK_STATUS_START)
                                    {
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }

                                    // Failure keeps devIdx on the failing device so the backup
                                    // resumes there on a later pass.
                                    if (TaskDataBackup(mRunningData.devIdx))
                                    {
                                        mRunningData.devIdx++;
                                        mRunningData.bSwNextChannel = true;

                                        //更新进度信息
                                        if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum)
                                        {
                                            FenvoVel.PubData.CalibProgress.dataBackup =
                                                FenvoVel.PubData.CALIB_PROGRESS_DONE;
                                            FenvoVel.PubData.CalibProgress.dataBackupEnd =
                                                FenvoVel.Common.GetTimeStampSeconds();
                                            mObjProgress.UpdateProgress();

                                            //报告文件中记录校准结果
                                            Report_WriteCalibResult(FenvoVel.PubData.deviceNum);
                                            Report_WriteProgress();
                                            Report_SaveDataBase();
                                        }
                                    }
                                    else
                                    {
                                        if (FenvoVel.Hart.mHartErrorType != 2)
                                        {
                                            TaskError(mTaskName[mRunningData.curTask],
                                                "HART串口操作异常");
                                        }
                                        mRunningData.bSwNextChannel = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[数据备份]--------------------未选择或已完成--------------------", true);
                            }
                        }
                        break;

                    case 6/*测试*/:
                        {
                            if (TaskTestIncomplete())
                            {
                                // TaskDeviceTest is called once per pass until TaskTestIncomplete
                                // is false.
                                TaskDeviceTest();
                            }
                            else
                            {
                                mRunningData.curTask++;
                                Log_AppendLog("[测试]--------------------未选择或已完成--------------------", true);
                            }
                        }
                        break;

                    case 7/*生成报告*/:
                        {
                            // This stage does not advance curTask here, so moving past report
                            // generation depends on TaskSaveReport.
                            TaskSaveReport();
                        }
                        break;

                    case 8/*回温*/:
                        {
                            // Returning the temperature box to room temperature needs all three:
                            // the option set, the box enabled, and no manual temperature control.
                            if ((FenvoVel.PubData.Option.bBackToRoom == true) && 
                                FenvoVel.PubData.Option.bStartTempbox &&
                                !mRunningData.bTempManualCtrl)
                            {
                                // Both option groups lead to the same call. If neither testing nor
                                // calibration was selected, the stage is skipped.
                                if (FenvoVel.PubData.Option.testCurrent ||
                                    FenvoVel.PubData.Option.testPres)
                                {
                                    TaskBackToRoom();
                                }
                                else if (FenvoVel.PubData.Option.calibCurrent ||
                                         FenvoVel.PubData.Option.calibPres)
                                {
                                    TaskBackToRoom();
                                }
                                else
                                {
                                    mRunningData.curTask++;
                                }
                            }
                            else
                            {
                                mRunningData.curTask++;
                            }
                        }
                        break;

                    case 9/*结束*/:
                        {
                            // Final stage. The timeout extension below and the temperature thread
                            // both treat task 9 as finished.
                            TaskComplete();
                        }
                        break;
                }

                //重启任务时，剩余时间重新计算
                if (curTask != mRunningData.curTask)
                {
                    // Entering a new task replaces the countdown with that task's estimate from
                    // CalcTaskTime.
                    curTask = mRunningData.curTask;
                    mLeftSeconds = CalcTaskTime(mRunningData.curTask);
                }
                //当前任务超时
                else if((mLeftSeconds <= 0) && (mRunningData.curTask != 9))
                {
                    // When a task overruns, 5 more minutes are added instead of letting the
                    // countdown go negative. For example, -20 seconds becomes 280, and this
                    // repeats while the task keeps overrunning.
                    mLeftSeconds += 300;
                }
                // Both counters are divided by 60, so the bar shows minutes.
                UpdateBarTime(mUsedSeconds / 60, mLeftSeconds / 60);
                // A loop pass that did work is followed by a 500 ms pause before the error-count
                // check.
                Thread.Sleep(500);

                //当任务出错之后，如果在20秒之后没有接收到错误信息，则清除错误记数
                if ((mRunningData.errCount > 0) && 
                    (Math.Abs(FenvoVel.Common.GetTimeStampSeconds() - mRunningData.lastErrorTime) > 20))
                {
                    // The error count resets once more than 20 seconds pass without a new error.
                    // For example, lastErrorTime 1000 and now 1021 give a difference of 21 and
                    // clear it. Math.Abs also clears it if the clock has moved backwards by more
                    // than 20 seconds.
                    mRunningData.errCount = 0;
                }
            }
        }

        private void TaskAmmeterInit()
        {
            // The thread is a background thread, so it does not keep the process alive when the
            // form closes. Its loop ends when mTaskEnd is set.
            mReadAmmeterThread = new Thread(ReadAmmeterThreadFunc);
            mReadAmmeterThread.IsBackground = true;
            mReadAmmeterThread.Start();
        }
        private void ReadAmmeterThreadFunc()
        {
            // Ao is the out target of each read. exCtrl counts consecutive failed reads.
            float Ao = 0.0f;
            int exCtrl = 0;

            while (mTaskEnd == false)
            {
                // Reading stops while not running or while the operator controls the ammeter by
                // hand. exCtrl is kept across these idle periods.
                if ((mRunningData.curState != WORK_STATUS_START) || mRunningData.bAmmeterManualCtrl)
                {
                    Thread.Sleep(2000);
                    continue;
                }

                if (FenvoVel.Ammeter.ReadCurrent(FenvoVel.PubData.
                    DevUart.ammeter, FenvoVel.PubData.DevType.ammeter, out Ao) == true)
                {
                    // The reading is rounded to 4 decimals before it is shared in ammeterAo and
                    // shown with "F4".
                    mRunningData.ammeterAo = (float)Math.Round(Ao, 4);

                    // The AO curve is drawn only while devIdx is 0 in calibration work type, so
                    // other devices' readings are not plotted.
                    if ((mRunningData.devIdx == 0) && (mWorkType == WORK_TYPE_CALIB))
                    {
                        mObjCurve.DrawCurveAO(mRunningData.ammeterAo);
                    }

                    // Status bar slot 3 is the ammeter field. Slot 1 is CPC and slot 2 the
                    // temperature box.
                    UpdateStatusBar(3, "万用表: " + mRunningData.ammeterAo.ToString("F4"));

                    exCtrl = 0;
                }
                else
                {
                    // Read failures count only when a current calibration or test is selected.
                    // Otherwise they are ignored.
                    if (FenvoVel.PubData.Option.calibCurrent || FenvoVel.PubData.Option.testCurrent)
                    {
                        // During task 3 or 6 at step 5 or 8, a failed read resets totalCnt and
                        // sets lastTimestamp to now, so counting that depends on those fields
                        // starts over.
                        if (((mRunningData.curTask == 3) || (mRunningData.curTask == 6)) &&
                            ((mRunningData.curStep == 5) || (mRunningData.curStep == 8)))
                        {
                            mRunningData.totalCnt = 0;
                            mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                        }

                        // An error is raised after 4 consecutive failures, roughly 2 seconds at
                        // the 500 ms poll plus read time. The counter then restarts, so a
                        // continuing fault reports again every 4 failures.
                        if (++exCtrl >= 4)
                        {
                            exCtrl = 0;
                            TaskError("", "读万用表失败。请确认COM口选择是否正确，且未被其他应用占用。");
                        }
                    }
                }

                Thread.Sleep(500);
            }
        }

        private void TaskCPCInit()
        {
            mReadCPCThread = new Thread(ReadCPCThreadFunc);
            mReadCPCThread.IsBackground = true;
            mReadCPCThread.Start();
        }
        private void ReadCPCThreadFunc()
        {
            float pres = 0.0f;
            int exCtrl = 0;

            while (mTaskEnd == false)
            {
                // Pressure is not polled in current-only calibration, while not running, or while
                // the operator controls pressure by hand.
                if ((mWorkType == WORK_TYPE_CURRENT_CALIB) ||
                    (mRunningData.curState != WORK_STATUS_START) || mRunningData.bPresManualCtrl)
                {
                    Thread.Sleep(2000);
                    continue;
                }

                if (FenvoVel.PressureGen.GetPressure(FenvoVel.PubData.DevUart.presGen,
                    FenvoVel.PubData.DevType.presGen, out pres) == true)
                {
                    // The value is stored unrounded. Only the status bar text is limited to 3
                    // decimals.
                    mRunningData.cpcPres = pres;
                    UpdateStatusBar(1, "CPC: " + mRunningData.cpcPres.ToString("F3"));

                    exCtrl = 0;
                }
                else
                {
                    if (FenvoVel.PubData.Option.calibPres || FenvoVel.PubData.Option.testPres)
                    {
                        // The pressure reader tolerates 10 consecutive failures, about 5 seconds
                        // of 500 ms polls, before raising an error. Failures count only when
                        // pressure calibration or testing is selected.
                        if (++exCtrl >= 10)
                        {
                            exCtrl = 0;
                            TaskError("", "读CPC失败。请确认COM口选择是否正确，且未被其他应用占用。");
                        }
                    }
                }

                Thread.Sleep(500);
            }
        }

        private void TaskTempBoxInit()
        {
            mReadTempBoxThread = new Thread(ReadTempBoxThreadFunc);
            mReadTempBoxThread.IsBackground = true;
            mReadTempBoxThread.Start();
        }
        private void ReadTempBoxThreadFunc()
        {
            float tempCur = 0;

            while (mTaskEnd == false)
            {
                // The temperature box is polled only in calibration work type, while running, with
                // the box enabled and not under manual control.
                if ((mRunningData.curState != WORK_STATUS_START) || mRunningData.bTempManualCtrl ||
                    (FenvoVel.PubData.Option.bStartTempbox == false) || (mWorkType != WORK_TYPE_CALIB))
                {
                    Thread.Sleep(2000);
                    continue;
                }

                // At the final task the box is no longer read and its status field shows only the
                // label.
                if(mRunningData.curTask == 9)
                {
                    UpdateStatusBar(2, "温箱: ");
                }
                else if(FenvoVel.TempBox.GetTemperature(FenvoVel.PubData.DevUart.tempBox, 
                    FenvoVel.PubData.DevType.tempBox, out tempCur))
                {
                    // The temperature is rounded to 2 decimals for the shared value and curve, and
                    // displayed with 1 decimal.
                    mRunningData.tempBoxTemp = (float)Math.Round(tempCur, 2);
                    mObjCurve.DrawCurveTempbox(mRunningData.tempBoxTemp);
                    UpdateStatusBar(2, "温箱: " + mRunningData.tempBoxTemp.ToString("F1"));
                }
                else
                {
                    // Unlike the other readers there is no failure counter: every failed read
                    // raises an error, up to once per second.
                    TaskError("", "读温箱失败。请确认COM口选择是否正确，且未被其他应用占用。");
                }
                            
                Thread.Sleep(1000);
            }
        }

        private DataTable CalibDataTableInit()
        {
            // The table is kept in mCalibDataTable and also returned. The column names here must
            // match those used by the rebuild, update and add-row methods.
            mCalibDataTable = new DataTable();
            // "select" is the only Boolean column and "devCh" the only integer column. All status
            // and identity columns hold strings so they can show text such as "等待执行".
            mCalibDataTable.Columns.Add("select", System.Type.GetType("System.Boolean"));
            mCalibDataTable.Columns.Add("devCh", System.Type.GetType("System.Int32"));
            mCalibDataTable.Columns.Add("scan", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("status", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("details", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("ver", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("SN", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("bSN", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("sSN", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("longAddr", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("paramID", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("zero", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("span", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("gain", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("tempmV", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("wrParam", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("calibCurrent", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("calibPres", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("dataBackup", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("testCurrent", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("testPres", System.Type.GetType("System.String"));
            mCalibDataTable.Columns.Add("tag", System.Type.GetType("System.String"));

            return mCalibDataTable;
        }

        private void CalibDataTableRebuild()
        {
            // All rows are discarded and recreated, so any SN, tag or plan choice typed into the
            // grid is lost.
            mCalibDataTable.Rows.Clear();
            // One row per device. devCh is 1-based while row index and DeviceData arrays are
            // 0-based.
            for (int rowIdx = 1; rowIdx <= FenvoVel.PubData.deviceNum; rowIdx++)
            {
                System.Data.DataRow row;
                row = mCalibDataTable.NewRow();
                // Unlike CalibDataTableAddDefRow, this does not reset DeviceData.select, so the
                // grid checkbox and the stored selection can differ after a rebuild.
                row["select"] = false;
                row["devCh"] = rowIdx;
                row["scan"] = "扫描";
                row["status"] = "";
                row["details"] = "详情";
                row["ver"] = "";
                row["SN"] = "";
                row["bSN"] = "";
                row["sSN"] = "";
                row["longAddr"] = "";
                // "配置1" is the default plan and maps to planID 0 in CalibDataTableUpdate.
                row["paramID"] = "配置1";
                row["zero"] = "";
                row["span"] = "";
                row["gain"] = "";
                row["tempmV"] = "";
                row["wrParam"] = "";
                row["calibCurrent"] = "";
                row["calibPres"] = "";
                row["dataBackup"] = "";
                row["testCurrent"] = "";
                row["testPres"] = "";
                row["tag"] = "----";

                mCalibDataTable.Rows.Add(row);
            }
        }

        private void CalibDataTableUpdate()
        {
            // Parallel to strColNameArray below: each option flag decides the status text of the
            // column at the same index. trimGain appears twice because it governs both "zero" and
            // "span".
            Boolean[] bArrayState = new Boolean[8]
            {
                FenvoVel.PubData.Option.trimGain,
                FenvoVel.PubData.Option.trimGain,
                FenvoVel.PubData.Option.wrParams,
                FenvoVel.PubData.Option.calibCurrent,
                FenvoVel.PubData.Option.calibPres,
                FenvoVel.PubData.Option.dataBackup,
                FenvoVel.PubData.Option.testCurrent,
                FenvoVel.PubData.Option.testPres
            };

            // Must stay the same length and order as bArrayState, since both are indexed by the
            // same bIdx.
            string[] strColNameArray = new string[8]
            {
                "zero", "span",
                "wrParam",
                "calibCurrent", "calibPres",
                "dataBackup",
                "testCurrent", "testPres"
            };

            // Both counters start at the configured base and go up by one per row, selected or
            // not. Channel N therefore always gets base plus N-1. For example, a base serialID of
            // 100 gives row index 2 the number 102.
            int serialID = FenvoVel.PubData.Param.serialID; //序列号
            int longAddr = FenvoVel.PubData.Param.longAddr; //轮询地址
            
            // Rows are read by index, so the table must already hold at least deviceNum rows (as
            // CalibDataTableRebuild makes) and be in channel order.
            for (int rowIdx = 0; rowIdx < FenvoVel.PubData.deviceNum; rowIdx++)
            {
                System.Data.DataRow row = mCalibDataTable.Rows[rowIdx];

                //配置参数备份
                switch (row["paramID"].ToString())
                {
                    // The grid's plan text is turned into a 0-based planID, and unrecognised text
                    // falls back to plan 0.
                    case "配置1": FenvoVel.PubData.DeviceData.planID[rowIdx] = 0; break;
                    case "配置2": FenvoVel.PubData.DeviceData.planID[rowIdx] = 1; break;
                    case "配置3": FenvoVel.PubData.DeviceData.planID[rowIdx] = 2; break;
                    case "配置4": FenvoVel.PubData.DeviceData.planID[rowIdx] = 3; break;
                    case "配置5": FenvoVel.PubData.DeviceData.planID[rowIdx] = 4; break;
                    default: FenvoVel.PubData.DeviceData.planID[rowIdx] = 0;break;
                }

                //未选择此通道
                if (!FenvoVel.PubData.DeviceData.select[rowIdx])
                {
                    // Unselected channels get all status columns blanked. They still consume a
                    // serial number and address below so later channels keep their numbering.
                    row["wrParam"] = "";
                    for (int bIdx = 0; bIdx < bArrayState.Length; bIdx++)
                    {
                        row[strColNameArray[bIdx]] = "";
                    }

                    // Incrementing here keeps numbering tied to channel position, not to the count
                    // of selected channels.
                    serialID++;
                    longAddr++;                  
                }
                //已选择此通道
                else
                {
                    //VLink设备，写入配置参数
                    if (FenvoVel.PubData.Option.wrParams &&
                        FenvoVel.PubData.DeviceData.identifyID[rowIdx] == FenvoVel.PubData.MFR_ZENTANIA_ID)
                    {
                        //生成新的SN
                        if(FenvoVel.PubData.Param.bGenerateSN ||
                            (row["SN"].ToString() == ""))
                        {
                            // New SN = snPrefix + serialID zero-padded to SNsuffixLen digits. For
                            // example, serialID 42 with length 5 gives prefix + "00042". It is
                            // generated when bGenerateSN is set or the grid SN is empty.
                            FenvoVel.PubData.DeviceData.deviceSN[rowIdx] =
                                FenvoVel.PubData.Param.snPrefix +
                                serialID.ToString("D" +
                                FenvoVel.PubData.Param.SNsuffixLen.ToString());

                            row["SN"] = FenvoVel.PubData.DeviceData.deviceSN[rowIdx];
                        }
                        else
                        {
                            FenvoVel.PubData.DeviceData.deviceSN[rowIdx] = row["SN"].ToString();
                        }                      
                        // The address is shown as 6 uppercase hex digits, for example 255 becomes
                        // "0000FF". It is only filled in for devices that get parameters written.
                        row["longAddr"] = longAddr.ToString("X6");                    
                    }
                    else
                    {
                        // Without parameter writing, or for a device whose identifyID differs from
                        // the checked manufacturer ID, the SN in the grid is used unchanged, even
                        // if empty.
                        FenvoVel.PubData.DeviceData.deviceSN[rowIdx] = row["SN"].ToString();
                    }

                    //数据备份预处理
                    FenvoVel.PubData.DeviceData.tag[rowIdx] = row["tag"].ToString();

                    // Each status column shows "等待执行" when its option is selected and "未选择" when
                    // not, for selected channels only.
                    for (int bIdx = 0; bIdx < bArrayState.Length; bIdx++)
                    {
                        if (bArrayState[bIdx])
                        {
                            row[strColNameArray[bIdx]] = "等待执行";
                        }
                        else
                        {
                            row[strColNameArray[bIdx]] = "未选择";
                        }
                    }

                    // Same increment as for unselected rows, keeping serials and addresses aligned
                    // with channel index.
                    serialID++;
                    longAddr++;              
                }
            }
        }

        /// <summary>
        /// chNo is 0-based: it indexes DeviceData.select and is shown as chNo + 1 in devCh. The row
        /// is appended at the end, so callers must add channels in order for Update's index-based
        /// lookup to match.
        /// </summary>
        private void CalibDataTableAddDefRow(int chNo)
        {
            System.Data.DataRow row;
            row = mCalibDataTable.NewRow();
            // The stored selection is cleared together with the row's checkbox so both start
            // unselected.
            FenvoVel.PubData.DeviceData.select[chNo] = false;
            row["select"] = false;
            row["devCh"] = chNo + 1;
            row["scan"] = "扫描";
            row["status"] = "";
            row["details"] = "详情";
            row["ver"] = "";
            row["SN"] = "";
            row["bSN"] = "";
            row["sSN"] = "";
            row["longAddr"] = "";
            row["paramID"] = "配置1";
            row["zero"] = "";
            row["span"] = "";
            row["gain"] = "";
            row["tempmV"] = "";
            row["wrParam"] = "";
            row["calibCurrent"] = "";
            row["calibPres"] = "";
            row["dataBackup"] = "";
            row["testCurrent"] = "";
            row["testPres"] = "";
            row["tag"] = "----";

            // The defaults match CalibDataTableRebuild, so a row added here looks the same as one
            // made by a full rebuild.
            mCalibDataTable.Rows.Add(row);
        }
    }
}
