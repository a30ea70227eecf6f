/*
 * Runs the user current calibration of HART transmitters on several generator channels as a state
 * machine on a worker thread, and adds a few Windows power and process helpers. CurrentCalibStart
 * either prepares a fresh run or resumes a paused one, then sets curState to START.
 * CurrentCalibThreadFunc then loops about every 200 ms. Each pass first lets
 * CurrentCalibSwitchChannel move power when bSwNextChannel is set, then acts on curTask: 0 drives
 * a target current, 1 measures it from the ammeter or from a user entry, and 2 writes the results
 * to the selected transmitters. State is shared through mRunningData and
 * PubData.DeviceData.select, which the grid click handler and the scan also change, and grid
 * updates from the worker are marshalled to the UI thread by CurrentCalibUpdateDataTable.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Data;
using NationalInstruments.UI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Spire.Xls;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        //--------实心数据迭代部分------
        private bool CurrentCalibStart()
        {
            // A stopped run is set up from scratch; any other state is treated as resuming a
            // pause, which keeps devIdx, currentIdx and curTask where they were.
            if (mRunningData.curState == WORK_STATUS_STOP)
            {
                //启动前准备工作
                WaitDlg waitWindow = new WaitDlg("正在启动...");
                waitWindow.Wait_Start(waitWindow);

                // Ammeter type 0 selects manual mode, in which case 1 of the thread asks the user
                // to type each reading and confirm it instead of sampling the ammeter.
                mRunningData.bAmmeterManualCtrl = (FenvoVel.PubData.DevType.ammeter == 0);

                //初始化万用表
                if (!FenvoVel.Ammeter.InitConfig(FenvoVel.PubData.DevUart.ammeter, FenvoVel.PubData.DevType.ammeter))
                {
                    // On failure curState stays STOP, so pressing start again repeats this whole
                    // setup.
                    waitWindow.Wait_End();
                    Log_AppendLog("配置万用表失败", true);
                    MessageBox.Show("配置万用表失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                waitWindow.Wait_End();

                //确定首次校准的通道
                mRunningData.curTask = 0;
                // Clearing bSwNextChannel keeps the first thread pass on the channel powered below
                // instead of searching onward.
                mRunningData.bSwNextChannel = false;
                mRunningData.devIdx = 0;
                mRunningData.currentIdx = 0;
                mRunningData.lastTimestamp = 0;
                mRunningData.steadyCnt = 0;
                mRunningData.currentSteady = false;
                mRunningData.totalCnt = 0;
                mRunningData.retryNum = 0;
                // pauseTimestamp starts at the launch time; the resume branch subtracts it from
                // the current time.
                mRunningData.pauseTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                mRunningData.devIdx = 0;
                // Finds the lowest selected channel and powers it; with nothing selected the loop
                // leaves devIdx at deviceNum.
                while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                {
                    if (FenvoVel.PubData.DeviceData.select[mRunningData.devIdx])
                    {
                        // The user is asked to change over before the control board switches the
                        // channel.
                        WaitUserChangeCh(mRunningData.devIdx);

                        //第一个可用发生器通道上电，其余下电
                        FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, mRunningData.devIdx, FenvoVel.SW_CMD_TYPE.SW_CH);

                        break;
                    }
                    ++mRunningData.devIdx;
                }

                //清空曲线
                mObjCurve.ClearCurveAO();
                mObjCurve.ClearCurvePAD();
                mObjCurve.ClearCurveTAD();
                mObjCurve.ClearCurveTempbox();
            }
            else
            {
                // Shifts the stored timestamps by the paused seconds so settle and interval checks
                // ignore the pause; e.g. pauseTimestamp 1000 and a resume at 1060 add 60 to
                // lastTimestamp, tempSetTimestamp and currentSetTimestamp.
                uint pauseTime = FenvoVel.Common.GetTimeStampSeconds() - mRunningData.pauseTimestamp;
                mRunningData.lastTimestamp += pauseTime;
                mRunningData.tempSetTimestamp += pauseTime;
                mRunningData.currentSetTimestamp += pauseTime;

                // If the user deselected the current channel while paused, the first thread pass
                // moves on to the next selected channel.
                if (!FenvoVel.PubData.DeviceData.select[mRunningData.devIdx])
                {
                    mRunningData.bSwNextChannel = true;
                }
            }

            // Clears any half-finished manual entry, so case 1 asks again for the current point
            // after a resume.
            mRunningData.bWaitUserConfirm = false;
            mRunningData.bUserConfirmed = false;
            mRunningData.errCount = 0;
            // Clearing mTaskError stops the paused-error alarm in the thread's idle branch.
            mTaskError = false;
            logTitle.Text = "运行日志";
            logTitle.BackColor = SystemColors.ActiveCaption;
            // Setting START last is what lets CurrentCalibThreadFunc begin acting on the data
            // prepared above.
            mRunningData.curState = WORK_STATUS_START;

            //运行灯设为绿灯
            FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, false, false, true, false);

            return true;
        }
        //初始化表格
        private void CurrentCalibTableInit()
        {
            // Rebuilds one row per channel, numbered from 1, so a row index always equals the
            // channel index devIdx used by every later update; A1 to A5 get fixed text and the rA
            // columns stay empty until a point is measured.
            mCurrentCalibDataTable.Rows.Clear();
            for (int ch = 1; ch <= FenvoVel.PubData.deviceNum; ch++)
            {
                DataRow dataRowNew = mCurrentCalibDataTable.NewRow();

                dataRowNew["aoCalib_Select"] = false;
                dataRowNew["aoCalib_Ch"] = ch;
                dataRowNew["aoCalib_Scan"] = "扫描";
                dataRowNew["aoCalib_Status"] = "";
                dataRowNew["aoCalib_Ver"] = "";
                dataRowNew["aoCalib_A1"] = "4.000";
                dataRowNew["aoCalib_A2"] = "8.000";
                dataRowNew["aoCalib_A3"] = "12.000";
                dataRowNew["aoCalib_A4"] = "16.000";
                dataRowNew["aoCalib_A5"] = "20.000";
                dataRowNew["aoCalib_rA1"] = "";
                dataRowNew["aoCalib_rA2"] = "";
                dataRowNew["aoCalib_rA3"] = "";
                dataRowNew["aoCalib_rA4"] = "";
                dataRowNew["aoCalib_rA5"] = "";
                mCurrentCalibDataTable.Rows.Add(dataRowNew);
            }
        }

        //单击通道表格
        private void CurrentCalibList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give a negative row index.
            if (e.RowIndex < 0)
            {
                return;
            }

            string colName = CurrentCalibList.Columns[e.ColumnIndex].Name;
            // Only online channels react to clicks in the Select column.
            if (colName == "aoCalib_Select" && FenvoVel.PubData.DeviceData.online[e.RowIndex])
            {
                DataRow dr = mCurrentCalibDataTable.Rows[e.RowIndex];
                // While stopped the tick simply toggles; while paused a ticked channel can only be
                // removed, after confirmation, and the resume path then skips it. While running,
                // the cell is just rewritten with its current value.
                if (mRunningData.curState == WORK_STATUS_STOP)
                {
                    FenvoVel.PubData.DeviceData.select[e.RowIndex] = !FenvoVel.PubData.DeviceData.select[e.RowIndex];
                }
                else if (mRunningData.curState == WORK_STATUS_PAUSE && FenvoVel.PubData.DeviceData.select[e.RowIndex])
                {
                    if (MessageBox.Show("确定取消通道【" + (e.RowIndex + 1) + "】吗？取消后本次不能重新添加。", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        FenvoVel.PubData.DeviceData.select[e.RowIndex] = false;
                        dr["aoCalib_Status"] = "跳过";
                    }
                }
                // Writes the resulting flag back so the grid mirrors DeviceData.select.
                dr[colName] = FenvoVel.PubData.DeviceData.select[e.RowIndex];
            }
            else if (colName == "aoCalib_Scan" && mRunningData.curState == WORK_STATUS_STOP)
            {
                // Scans row e.RowIndex without switching the control board, so it talks to
                // whichever channel is powered and stores the answer under that row.
                WaitDlg waitWindow = new WaitDlg("扫描CH" + e.RowIndex + "...");
                waitWindow.Wait_Start(waitWindow);
                CurrentCalibScanAfterChangeCh((byte)e.RowIndex);
                waitWindow.Wait_End();
            }
        }

        //更新电流校准表格数据
        private void CurrentCalibUpdateDataTable(int rowIdx, string fieldName, string fieldValue, bool complete = false)
        {
            // Calls from the worker thread are queued on the UI thread with BeginInvoke and return
            // at once, so the caller does not wait for the grid to change.
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateDataTableDelegate(CurrentCalibUpdateDataTable), rowIdx, fieldName, fieldValue, complete);
                return;
            }
            //判断行索引是否合法
            if (rowIdx >= mCurrentCalibDataTable.Rows.Count)
            {
                return;
            }

            try
            {
                //更新指定字段
                if (fieldName != null && fieldValue != null)
                {
                    DataRow dataRow = mCurrentCalibDataTable.Rows[rowIdx];
                    if (fieldName == "aoCalib_Select")
                    {
                        // The Select column holds a bool, so callers pass "true" or "false" and it
                        // is parsed; other columns take the text as is.
                        dataRow[fieldName] = bool.Parse(fieldValue);
                    }
                    else
                    {
                        dataRow[fieldName] = fieldValue;
                    }
                }

                // Selecting and scrolling happen on every call, even when no field changed.
                CurrentCalibList.Rows[rowIdx].Selected = true;
                CurrentCalibList.FirstDisplayedScrollingRowIndex = rowIdx;

                // complete marks the end of a run: buttons return to their idle states and the
                // factory panel reopens on the current-calibration page.
                if (complete)
                {//启用按钮
                    barBtnScan.Enabled = true;
                    barBtnStart.Enabled = true;
                    barBtnPause.Enabled = false;
                    barBtnStop.Enabled = false;
                    barBtnProject.Enabled = true;
                    barBtnLoad.Enabled = true;
                    barBtnSave.Enabled = true;
                    barBtnUpgrade.Enabled = true;

                    mObjDevice.ChangeControlsStatus(true);
                    mObjParam.ChangeControlsStatus(true);
                    mObjFactory.ChangeControlsStatus(true);

                    hideSubWindows();
                    showSubWindow(mObjFactory.factoryTitle.Height + mObjFactory.factoryPanel.Height);
                    mObjFactory.Show();
                    mObjFactory.SetSelectedPage((int)FactoryTest.SelectPage.CURRENT_CALIB);
                }
            }
            catch
            {
            }

        }
        //通道变化后，扫描变送器
        private bool CurrentCalibScanAfterChangeCh(byte devIdx)
        {
            // ret is never changed, so this returns true on every path; callers learn the outcome
            // from DeviceData.select[devIdx].
            bool ret = true;

            //设备短地址
            FenvoVel.PubData.DeviceData.online[devIdx] = FenvoVel.HartCmd.Cmd0_Scan(0);
            if (!FenvoVel.PubData.DeviceData.online[devIdx])
            {
                FenvoVel.Common.COM_Sleep(500);
                FenvoVel.PubData.DeviceData.online[devIdx] = FenvoVel.HartCmd.Cmd0_Scan(0);
            }

            if (FenvoVel.PubData.DeviceData.online[devIdx])
            {
                // The five-byte long address used by every later command is copied from bytes 1,
                // 2, 9, 10 and 11 of the command 0 reply; bytes 1 and 2 are also kept as mfrID and
                // devTypeID below.
                FenvoVel.PubData.DeviceData.longAddr[devIdx][0] = FenvoVel.Hart.mHartFrame.data[1];
                FenvoVel.PubData.DeviceData.longAddr[devIdx][1] = FenvoVel.Hart.mHartFrame.data[2];
                FenvoVel.PubData.DeviceData.longAddr[devIdx][2] = FenvoVel.Hart.mHartFrame.data[9];
                FenvoVel.PubData.DeviceData.longAddr[devIdx][3] = FenvoVel.Hart.mHartFrame.data[10];
                FenvoVel.PubData.DeviceData.longAddr[devIdx][4] = FenvoVel.Hart.mHartFrame.data[11];

                // Version parts come from bytes 5 and 6 and the top five bits of byte 7; e.g. byte
                // 7 = 0x28 gives verHw 5.
                byte verMajor = FenvoVel.Hart.mHartFrame.data[5];
                byte verMinor = FenvoVel.Hart.mHartFrame.data[6];
                byte verHw = (byte)(FenvoVel.Hart.mHartFrame.data[7] >> 3);
                Log_AppendLog("通道[" + (devIdx + 1) + "]->[扫描变送器]->在线,[Ver]->" + verMajor + "." + verHw + "." + verMinor, true);
                CurrentCalibUpdateDataTable(devIdx, "aoCalib_Status", "在线");

                //厂商编号
                FenvoVel.PubData.DeviceData.mfrID[devIdx] = FenvoVel.PubData.DeviceData.longAddr[devIdx][0];
                FenvoVel.PubData.DeviceData.devTypeID[devIdx] = FenvoVel.PubData.DeviceData.longAddr[devIdx][1];
                Log_AppendLog("通道[" + (devIdx + 1) + "]->mfrID=" + FenvoVel.PubData.DeviceData.mfrID[devIdx].ToString("X4") + ", devType=" + FenvoVel.PubData.DeviceData.devTypeID[devIdx].ToString("X4"), true);

                //设备序列号
                if (FenvoVel.HartCmd.Cmd130_ReadDeviceSN(FenvoVel.PubData.DeviceData.longAddr[devIdx]))
                {
                    // The serial number is a 32-bit value at offset 24 of the command 130 reply
                    // and is only shown in the Ver column.
                    int sn = FenvoVel.Hart.HART_PickInt32(FenvoVel.Hart.mHartFrame.data, 24);
                    CurrentCalibUpdateDataTable(devIdx, "aoCalib_Ver", verMajor + "-" + verHw + "." + verMinor + "." + sn);
                }
                else
                {
                    Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1) + "], 读序列号失败", true);
                }

                //判断变送器是否支持用户电流校准，并预设电流为4mA
                if (!FenvoVel.HartCmd.Cmd169_UserCalibFixAo(FenvoVel.PubData.DeviceData.longAddr[devIdx], 0))
                {
                    Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1) + "], 不支持用户电流校准", true);
                    CurrentCalibUpdateDataTable(devIdx, "aoCalib_Status", "不支持");
                    CurrentCalibUpdateDataTable(devIdx, "aoCalib_Select", "false");
                    FenvoVel.PubData.DeviceData.select[devIdx] = false;
                    return ret;
                }
                
                //关写保护
                if (!FenvoVel.HartCmd.Cmd71_WriteProtect(FenvoVel.PubData.DeviceData.longAddr[devIdx], 0))
                {
                    Log_AppendLog("[扫描变送器]->通道[" + (devIdx + 1) + "], 关闭写保护失败", true);
                }
                
                //发生器通道选中
                CurrentCalibUpdateDataTable(devIdx, "aoCalib_Select", "true");
                FenvoVel.PubData.DeviceData.select[devIdx] = true;
            }
            else
            {
                Log_AppendLog("通道[" + (devIdx + 1) + "]->[扫描变送器]->离线", true);
                CurrentCalibUpdateDataTable(devIdx, "aoCalib_Status", "离线");
                CurrentCalibUpdateDataTable(devIdx, "aoCalib_Select", "false");
                FenvoVel.PubData.DeviceData.select[devIdx] = false;
            }

            return ret;
        }
        //切换并扫描变送器
        private bool CurrentCalibScanDevice(byte devIdx)
        {
            bool ret = true;

            // The user is prompted before the control board switches, then the scan runs on the
            // newly powered channel; a failed switch raises TaskError and deselects the channel.
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1), true);
            if (FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, devIdx, FenvoVel.SW_CMD_TYPE.SW_CH))
            {
                ret = CurrentCalibScanAfterChangeCh(devIdx);
            }
            else
            {
                TaskError("[扫描变送器]", "切换通道失败");
                FenvoVel.PubData.DeviceData.select[devIdx] = false;
                ret = false;
            }

            return ret;
        }
        //设置变送器电流
        private bool CurrentCalibSetCurrent(float setCurrent)
        {
            bool ret = true;

            //切换通道供电
            ret = TaskSetChannel(mRunningData.devIdx);
            
            if (ret)
            {
                if (FenvoVel.HartCmd.Cmd169_UserCalibFixAo(FenvoVel.PubData.DeviceData.longAddr[mRunningData.devIdx], setCurrent))
                {
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[电流校准]->[设置电流]->" + setCurrent.ToString("F4"), true);
                }
                else
                {
                    ret = false;
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]--设置变送器电流失败", true);
                }
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }

            //有电流才开始捕获数据，否则只设置一次
            if (ret && setCurrent != 0)
            {
                // Moving to curTask 1 restarts CurrentCalibCollectCurrent's timing:
                // currentSetTimestamp starts the settle delay and totalCnt restarts the sample
                // count.
                mRunningData.curTask++;

                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0;
                mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.totalCnt = 0;
            }

            return ret;
        }
        //采集电流
        private bool CurrentCalibCollectCurrent()
        {
            bool ret = false;

            // expectCurrent is the target for the present point and is only used for the 2 mA
            // plausibility check below.
            float expectCurrent = mCalibCurrent[mRunningData.currentIdx];
            uint currentTimestamp = FenvoVel.Common.GetTimeStampSeconds();
            // Still settling while fewer than currentDelay seconds have passed since the current
            // was set, or while the reading differs by more than 0.005 from the previous unsettled
            // reading; e.g. with currentDelay 10 and the current set at t=100, a pass at t=105
            // waits whatever the reading.
            if (Math.Abs((long)(currentTimestamp - mRunningData.currentSetTimestamp)) < FenvoVel.PubData.Check.currentDelay || Math.Abs(mRunningData.ammeterAo - mRunningData.lastValue) > 0.005)
            {//未稳定或电流值波动大
                // Throttles the waiting message to one every 2 s; lastLogTimestamp is shared with
                // the sample interval below.
                if (Math.Abs((long)(currentTimestamp - mRunningData.lastLogTimestamp)) >= 2)
                {
                    Log_AppendLog("[电流校准]->等待电流稳定->" + mRunningData.ammeterAo.ToString("F4"), true);
                    mRunningData.lastLogTimestamp = currentTimestamp;
                }
                // lastValue is updated only while settling, so once stable, later readings are
                // compared with the last unsettled value.
                mRunningData.lastValue = mRunningData.ammeterAo;
            }
            else if (Math.Abs((long)(currentTimestamp - mRunningData.lastLogTimestamp)) >= FenvoVel.PubData.Check.currentInterval && ((Math.Abs(mRunningData.ammeterAo - expectCurrent) < 2) || mbSimulation))
            {//已稳定，间隔达到要求，且万用表电流与期望值在2mA以内
                //打印电流值
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[电流校准]->[电流]->" + mRunningData.ammeterAo.ToString("F4"), true);

                //采集两次后才取平均值
                mRunningData.totalCnt++;
                // COM_CalAvg folds the reading into currentAvg using totalCnt as the sample count.
                mRunningData.currentAvg = FenvoVel.Common.COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->第[" + mRunningData.totalCnt + "]次保存值电流" + mRunningData.ammeterAo.ToString("F4"), true);
                // After currentCheckNum samples the average becomes the measured value for this
                // point, is shown in the matching rA column, and the count restarts; e.g.
                // currentIdx 2 fills aoCalib_rA3.
                if (mRunningData.totalCnt >= FenvoVel.PubData.Check.currentCheckNum)
                {
                    mUserCalibA[mRunningData.devIdx].actual[mRunningData.currentIdx] = mRunningData.currentAvg;
                    CurrentCalibUpdateDataTable(mRunningData.devIdx, "aoCalib_rA" + (mRunningData.currentIdx + 1), mRunningData.currentAvg.ToString("F4"));
                    string str = "A" + (mRunningData.currentIdx + 1) + "已完成";
                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[电流校准]->" + str + ", [平均电流]->" + mRunningData.currentAvg.ToString("F4"), true);

                    mRunningData.totalCnt = 0;
                    ret = true;
                }

                mRunningData.lastLogTimestamp = currentTimestamp;
            }

            // Returns true only on the pass that completes a point; the thread then advances
            // currentIdx.
            return ret;
        }
        //更新状态栏
        private void CurrentCalibUpdateStatusBar(byte devIdx)
        {
            string statusText = "";

            //电流校准过程中，需要保持通道继续运行，以及保持数据采集
            if (FenvoVel.HartCmd.Cmd172_ReadRawVal(FenvoVel.PubData.DeviceData.longAddr[mRunningData.devIdx]))
            {
                // Chip temperature is a 32-bit value at CHIP_TEMP_OFFSET scaled by 0.01; e.g. 2534
                // becomes 25.34 and shows as 25.3.
                float temp2 = (float)(0.01 * FenvoVel.Hart.HART_PickInt32(FenvoVel.Hart.mHartFrame.data, FenvoVel.PubData.HartCmd.CHIP_TEMP_OFFSET));

                statusText = "CH: " + (mRunningData.devIdx + 1);
                // AO shows the target for the current point; the ammeter reading goes only to the
                // log.
                statusText += ", AO: " + mCalibCurrent[mRunningData.currentIdx].ToString("F3");
                statusText += ", T2: " + temp2.ToString("F1");

                UpdateStatusBar(4, statusText);
                Log_AppendLog("[电流微调]->" + statusText + ", 电流: " + mRunningData.ammeterAo.ToString("F4"), true);
            }
            else
            {
                Log_AppendLog("[电流微调]->读变送器失败", true);
            }
        }
        //切换通道
        private bool CurrentCalibSwitchChannel()
        {
            bool ret = true;

            //判断切通道时机
            if (!mRunningData.bSwNextChannel)
            {
                return true;
            }

            //找下一个通道
            byte nextDevIdx = (byte)(mRunningData.devIdx + 1);
            bool first = false;
            while (nextDevIdx < FenvoVel.PubData.deviceNum)
            {
                if (FenvoVel.PubData.DeviceData.select[nextDevIdx])
                {
                    break;
                }
                nextDevIdx++;
            }

            //最后一个通道，切到第一个通道
            if (nextDevIdx >= FenvoVel.PubData.deviceNum)
            {
                nextDevIdx = 0;
                first = true;
            }

            //如找下一个通道
            while (nextDevIdx < FenvoVel.PubData.deviceNum)
            {
                if (FenvoVel.PubData.DeviceData.select[nextDevIdx])
                {
                    break;
                }
                nextDevIdx++;
            }

            //已无可用通道
            if (nextDevIdx == FenvoVel.PubData.deviceNum)
            {
                // No selected channel at all pauses the run and stops workTimer; the thread then
                // idles in its non-START branch until the user resumes.
                mRunningData.errCount = 0;
                mRunningData.curState = WORK_STATUS_PAUSE;
                UpdateErrTip("！！！！没有可用通道，暂停！！！！");
                workTimer.Stop();
                return false;
            }

            //切通道
            Log_AppendLog("[切换通道]->" + (nextDevIdx + 1), true);
            // On a failed switch bSwNextChannel stays set, so after TaskError the next pass tries
            // the switch again.
            if (FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, nextDevIdx, FenvoVel.SW_CMD_TYPE.SW_CH))
            {
                mRunningData.bSwNextChannel = false;
                mRunningData.devIdx = nextDevIdx;
                // A null field and value only highlight the new channel's row.
                CurrentCalibUpdateDataTable(mRunningData.devIdx, null, null);

                // Case 0 moves power and restarts the point index, at start or resume. In case 1, first means every
                // channel is measured, so the save pass starts from index 0. In case 2, first
                // means every channel is saved. curTask then becomes 3, which the thread's switch
                // does not handle.
                switch (mRunningData.curTask)
                {
                    case 0:
                        mRunningData.currentIdx = 0;
                        mRunningData.steadyCnt = 0;
                        mRunningData.lastValue = 0;
                        mRunningData.totalCnt = 0;
                        break;

                    case 1:
                        if (first)
                        {
                            //所有通道都校准完毕，开始保存
                            mRunningData.devIdx = 0;
                            mRunningData.curTask++;
                        }
                        else
                        {
                            //本羚通道校准完毕，切换到下一个通道
                            mRunningData.currentIdx = 0;
                            // curTask goes back to 0 so the new channel starts again at its first
                            // point.
                            mRunningData.curTask = 0;
                            mRunningData.steadyCnt = 0;
                            mRunningData.lastValue = 0;
                            mRunningData.totalCnt = 0;
                        }
                        break;

                    case 2:
                        if (first)
                        {
                            //所有通道校准数据保存完毕，结束
                            workTimer.Stop();
                            // Finishing clears bScanned and returns curState to STOP, so the
                            // thread goes idle.
                            mRunningData.bScanned = false;
                            mRunningData.curState = WORK_STATUS_STOP;
                            mLeftSeconds = 0;
                            // mUsedSeconds is split into whole hours and minutes; e.g. 5000 s
                            // gives 1 h 23 min.
                            Log_AppendLog("-------------------完成, 用时: " + (mUsedSeconds / 3600) + " 时 " + (mUsedSeconds % 3600) / 60 + " 分-------------------", true);
                            UpdateErrTip("完成");
                            mRunningData.curTask++;
                        }
                        break;
                                
                }
            }
            else
            {
                ret = false;
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }

            return ret;
        }
        //构建发送数据
        private byte CurrentCalibBuildData(byte devIdx, byte type)
        {
            // Layout: byte 0 is the sub-command type, byte 1 the point count aNum, then aNum
            // four-byte floats, taken from calibVal for type 0 and from actual for type 1; e.g.
            // aNum 5 returns a length of 22.
            byte index = 0;

            //子命令
            mCurrentCalibBuf[index++] = type;

            //个数
            mCurrentCalibBuf[index++] = mUserCalibA[devIdx].aNum;

            for (int i = 0; i < mUserCalibA[devIdx].aNum; i++)
            {
                // Any other type writes only the two header bytes and returns 2.
                if (type == 0)
                {
                    FenvoVel.Hart.HART_PutFloat(mCurrentCalibBuf, index, mUserCalibA[devIdx].calibVal[i]);
                    index += 4;
                }
                else if (type == 1)
                {
                    FenvoVel.Hart.HART_PutFloat(mCurrentCalibBuf, index, mUserCalibA[devIdx].actual[i]);
                    index += 4;
                }
            }

            return index;
        }
        //保存校准结果
        private bool CurrentCalibSave(byte devIdx)
        {
            bool ret = false;
            byte bufLen = 0;

            // Unselected channels count as saved, so the save loop passes over them without
            // touching hardware.
            if (!FenvoVel.PubData.DeviceData.select[devIdx])
            {
                return true;
            }

            //切通道
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1), true);
            if (FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, devIdx, FenvoVel.SW_CMD_TYPE.SW_CH))
            {
                UpdateDataTable(devIdx, null, null);

                //写校准数据
                bufLen = CurrentCalibBuildData(devIdx, 0);
                if (!FenvoVel.HartCmd.Cmd156_WriteCurrentCalib(FenvoVel.PubData.DeviceData.longAddr[devIdx], mCurrentCalibBuf, bufLen))
                {
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1) + "], [电流校准]->写校准电流失败", true);
                    return false;
                }
                Log_AppendLog("[保存校准]->通道[" + (devIdx + 1) + "], [电流校准]->写校准电流完成", true);
                bufLen = CurrentCalibBuildData(devIdx, 1);
                if (!FenvoVel.HartCmd.Cmd156_WriteCurrentCalib(FenvoVel.PubData.DeviceData.longAddr[devIdx], mCurrentCalibBuf, bufLen))
                {
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1) + "], [电流校准]->写实际电流失败", true);
                    return false;
                }
                Log_AppendLog("[保存校准]->通道[" + (devIdx + 1) + "], [电流校准]->写实际电流完成", true);

                ret = true;
            }
            else
            {
                // A failed switch raises TaskError and returns false, which ends the save loop for
                // this pass.
                TaskError("[保存校准]", "切换通道异常");
            }

            return ret;
        }
        //电流校准线程
        private void CurrentCalibThreadFunc()
        {
            // Runs until mTaskEnd, polling every 2 s while another work type is active.
            while (!mTaskEnd)
            {
                if (mWorkType != WORK_TYPE_CURRENT_CALIB)
                {
                    Thread.Sleep(2000);
                    continue;
                }

                if (mRunningData.curState == WORK_STATUS_START)
                {
                    //切通道
                    if (!CurrentCalibSwitchChannel())
                    {
                        Thread.Sleep(1000);
                        continue;
                    }
                    //每个循环判断是否要更新状态栏
                    CurrentCalibUpdateStatusBar(mRunningData.devIdx);

                    switch (mRunningData.curTask)
                    {
                        //设置电流
                        case 0:
                            // On success the call itself advances curTask; lastLogTimestamp is
                            // reset so the first sample waits a full currentInterval.
                            CurrentCalibSetCurrent(mCalibCurrent[mRunningData.currentIdx]);
                            mRunningData.lastLogTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                            break;

                        //检查电流
                        case 1:
                            if (mRunningData.bAmmeterManualCtrl)
                            {
                                // Manual mode is a three-step handshake: the first pass asks
                                // through MessageBoxUser and sets bWaitUserConfirm, later passes
                                // blink the LEDs until bUserConfirmed is set, and the confirming
                                // pass stores ammeterAo as the measured value.
                                if (!mRunningData.bWaitUserConfirm)
                                {
                                    mRunningData.bWaitUserConfirm = true;
                                    mRunningData.bUserConfirmed = false;
                                    Log_AppendLog("等待用户输入电流......", true);
                                    MessageBoxUser(2, "请输入实际电流值，然后点击‘确定’");
                                }
                                else if (mRunningData.bUserConfirmed)
                                {
                                    mRunningData.bWaitUserConfirm = false;
                                    Log_AppendLog("用户输入电流->" + mRunningData.ammeterAo.ToString("F4"), true);
                                    // Manual entries bypass averaging; the confirmed value is
                                    // stored directly for this point.
                                    mUserCalibA[mRunningData.devIdx].actual[mRunningData.currentIdx] = mRunningData.ammeterAo;

                                    //更新表格
                                    CurrentCalibUpdateDataTable(mRunningData.devIdx, "aoCalib_rA" + (mRunningData.currentIdx + 1), mRunningData.ammeterAo.ToString("F4"));
                                    string str = "A" + (mRunningData.currentIdx + 1) + "已完成";
                                    Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[电流校准]->" + str + ", [电流]->" + mRunningData.ammeterAo.ToString("F4"), true);

                                    mRunningData.totalCnt = 0;
                                    // Advances to the next point through curTask 0. After the last
                                    // point it flags a channel change and parks the output at 0
                                    // without leaving curTask 1, so the next
                                    // CurrentCalibSwitchChannel chooses between the next channel
                                    // and the save pass.
                                    if (mRunningData.currentIdx + 1 < FenvoVel.PubData.USER_TRIM_A_MAX_NUM)
                                    {
                                        mRunningData.currentIdx++;
                                        mRunningData.curTask = 0;
                                    }
                                    else
                                    {
                                        mRunningData.bSwNextChannel = true;
                                        CurrentCalibSetCurrent(0);
                                    }
                                }
                                else
                                {
                                    FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, false, true, false, true);
                                    Thread.Sleep(500);
                                    FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, false, false, true, false);
                                }
                            }
                            else
                            {
                                // Automatic mode follows the same advance rule once
                                // CurrentCalibCollectCurrent reports a finished point.
                                if (CurrentCalibCollectCurrent())
                                {
                                    if (mRunningData.currentIdx + 1 < FenvoVel.PubData.USER_TRIM_A_MAX_NUM)
                                    {
                                        mRunningData.currentIdx++;
                                        mRunningData.curTask = 0;
                                    }
                                    else
                                    {
                                        mRunningData.bSwNextChannel = true;
                                        CurrentCalibSetCurrent(0);
                                    }
                                }
                            }
                            break;

                        //保存校准数据
                        case 2:
                            // Saves channels from devIdx upward in one pass. A pause breaks out,
                            // and a failed save breaks out with bSwNextChannel cleared so the next
                            // thread pass retries the same devIdx.
                            while (mRunningData.devIdx < FenvoVel.PubData.deviceNum)
                            {
                                if (mRunningData.curState != WORK_STATUS_START)
                                {
                                    mRunningData.bSwNextChannel = false;
                                    break;
                                }
                                if (CurrentCalibSave(mRunningData.devIdx))
                                {
                                    // Each success sets bSwNextChannel; after the last index
                                    // devIdx equals deviceNum, so the next channel search wraps
                                    // with first true and ends the run.
                                    mRunningData.bSwNextChannel = true;
                                    if (FenvoVel.PubData.DeviceData.select[mRunningData.devIdx])
                                    {
                                        Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->校准数据已写入", true);
                                    }
                                    mRunningData.devIdx++;
                                    CurrentCalibUpdateDataTable(mRunningData.devIdx, null, null);
                                }
                                else
                                {
                                    mRunningData.bSwNextChannel = false;
                                    break;
                                }
                            }
                            break;
                    }

                    // Shows minutes used and left after each pass; neither counter is changed in
                    // this method.
                    UpdateBarTime(mUsedSeconds / 60, mLeftSeconds / 60);
                    Thread.Sleep(200);
                }
                else
                {
                    // Outside START, a pause caused by a task error blinks the alarm LEDs and
                    // beeps once per cycle; a plain pause or a stop just sleeps.
                    if (mTaskError && mRunningData.curState == WORK_STATUS_PAUSE)
                    {
                        FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, true, false, false, true);
                        Thread.Sleep(500);
                        Beep(2047, 1000);
                        FenvoVel.CtrlBoard.SetAlarmLedStatus(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, true, false, false, false);
                    }
                    Thread.Sleep(2000);
                }
            }
        }
        //--------实心数据迭代部分------

        //禁用系统休眠，防止通道温度保持失效
        public static void PreventSleep(bool includeDisplay = false)
        {
            // includeDisplay adds the Display flag to the System flag, and both variants also pass
            // Continus.
            if (includeDisplay)
            {
                SetThreadExecutionState(ExecutionFlag.Continus | ExecutionFlag.System | ExecutionFlag.Display);//保持不进入睡眠状态,保证显示器处于运行状态
            }
            else
            {
                SetThreadExecutionState(ExecutionFlag.Continus | ExecutionFlag.System);//保持不进入睡眠状态
            }
        }

        //恢复系统休眠
        public static void ResotreSleep()
        {
            // Passes only Continus, dropping the System and Display flags that PreventSleep adds.
            SetThreadExecutionState(ExecutionFlag.Continus);
        }

        /// <summary>
        /// Sends the same flags as PreventSleep but without Continus.
        /// </summary>
        public static void ResetSleepTimer(bool includeDisplay = false)
        {
            if (includeDisplay)
            {
                SetThreadExecutionState(ExecutionFlag.System | ExecutionFlag.Display);//重置休眠计时器
            }
            else
            {
                SetThreadExecutionState(ExecutionFlag.System);
            }
        }
        /// <summary>
        /// Sends the monitor-power system command to hWnd; TurnOnDisplay differs only in the last
        /// argument.
        /// </summary>
        public static void TurnOffDisplay(IntPtr hWnd)
        {
            SendMessage(hWnd, WM_SYSCOMMAND, SC_MONITORPOWER, 2);
        }
        public static void TurnOnDisplay(IntPtr hWnd)
        {
            SendMessage(hWnd, WM_SYSCOMMAND, SC_MONITORPOWER, -1);
        }

        private void KillProcess(string strProcessesByName)
        {
            // Matches a process whose name equals the whole argument or the text before its first
            // dot; e.g. "tool.exe" also matches processes named "tool".
            var pname = strProcessesByName.Split(new char[] { '.' });
            foreach (var p in System.Diagnostics.Process.GetProcesses())
            {
                if (p.ProcessName.Equals(strProcessesByName) || p.ProcessName.Equals(pname[0]))
                {
                    try
                    {
                        // Failures to kill are ignored, and each kill waits at most 1000 ms for
                        // the process to exit before the loop moves on.
                        p.Kill();
                        p.WaitForExit(1000);
                    }
                    catch
                    {
                        // process was terminating or can't be terminated
                    }
                }
            }
        }
    }
}
