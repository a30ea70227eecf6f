/*
 * Runs the channel-by-channel calibration and test work of the form. Tab changes pick the work
 * type, and grid events let the user select, scan and edit channels. TaskStart, TaskPause,
 * TaskStop, TaskError and TaskComplete move mRunningData.curState between stop, start and pause.
 * TaskInit allocates the per-device arrays and starts the background TaskThreadFunc thread, so it
 * must run before anything reads mRunningData. The progress fields curTask, devIdx and the step
 * indices are advanced here: channel switching walks devIdx over selected channels and, past the
 * last one, hands control to per-task callbacks or UpdateTaskStep to move to the next task.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FenvoVel;

using System.Threading.Tasks;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;
using DevExpress.XtraBars;
using Microsoft.Win32;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        private void tabPane1_SelectedPageIndexChanged(object sender, EventArgs e)
        {
            // Page 0 is calibration: the parameter window is shown at the combined height of its
            // title and panel, and only the parameter bar button stays enabled.
            if (tabPane1.SelectedPageIndex == 0)
            {
                mWorkType = WORK_TYPE_CALIB;
                hideSubWindows();
                showSubWindow(mObjParam.paramTitle.Height + mObjParam.paramPanel.Height);
                
                mObjParam.Show();
                barBtnParam.Enabled = true;
                barBtnFactory.Enabled = false;
            }
            else if (tabPane1.SelectedPageIndex == 1)
            {
                // Page 1 only changes the work type; sub-windows and bar buttons keep whatever
                // state the previous page left.
                mWorkType = WORK_TYPE_CURRENT_CALIB;
            }
            else if (tabPane1.SelectedPageIndex == 2)
            {
                // Page 2 is testing. It hides the progress bar and report button, and page 0 does
                // not show them again, so leaving this page keeps them hidden.
                mWorkType = WORK_TYPE_TEST;
                hideSubWindows();
                showSubWindow(mObjFactory.factoryTitle.Height + mObjFactory.factoryPanel.Height);

                mObjFactory.Show();
                barBtnParam.Enabled = false;
                barBtnFactory.Enabled = true;
                progressBarControl1.Visible = false;
                btnGenReport.Visible = false;
            }
        }

        private void calibData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a header click, which has no channel behind it.
            if (e.RowIndex < 0)
            {
                return;
            }

            mLastClickTime = Common.GetTimeStampSeconds();

            // The column is matched by its Name, so renaming a grid column silently disables its
            // branch below.
            string columnName = calibData.Columns[e.ColumnIndex].Name;  

            // Offline channels cannot be selected or deselected at all.
            if (columnName == "select" && PubData.DeviceData.online[e.RowIndex])
            {
                DataRow dataRow = mCalibDataTable.Rows[e.RowIndex];

                // When stopped the checkbox toggles freely. When paused it can only be cleared,
                // after a confirmation, and the row is marked skipped. While running the select
                // value is left unchanged.
                if (mRunningData.curState == WORK_STATUS_STOP)
                {
                    PubData.DeviceData.select[e.RowIndex] = !PubData.DeviceData.select[e.RowIndex];
                }
                else if (mRunningData.curState == WORK_STATUS_PAUSE)
                {
                    if (PubData.DeviceData.select[e.RowIndex] == true)
                    {
                        if (DialogResult.Yes == MessageBox.Show("确定取消通道【" + (e.RowIndex + 1).ToString() + "】吗？取消后本次不能重新添加。", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            PubData.DeviceData.select[e.RowIndex] = false;
                            dataRow["status"] = "跳过";
                        }
                    }
                }

                // Written back in every state so the grid checkbox mirrors
                // PubData.DeviceData.select, undoing the click when the state did not allow a
                // change.
                dataRow[columnName] = PubData.DeviceData.select[e.RowIndex];
            }
            else if (columnName == "scan" && mRunningData.curState == WORK_STATUS_STOP)
            {
                // The scan runs synchronously on the UI thread between Wait_Start and Wait_End,
                // and only while stopped so it cannot interfere with a running task.
                WaitDlg waitDlg = new WaitDlg("扫描CH" + e.RowIndex.ToString() + "...");
                waitDlg.Wait_Start(waitDlg);

                TaskScanAfterChangeCh((byte)e.RowIndex);

                waitDlg.Wait_End();
            }
            else if (columnName == "details" && PubData.DeviceData.select[e.RowIndex])
            {
                // Details open only for selected channels.
                OpenDeviceCalibDetails(e.RowIndex);
            }
        }

        private void calibData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            string columnName = calibData.Columns[e.ColumnIndex].Name;

            if (columnName == "status")
            {
                // Red marks offline, skipped, fault and channel-fault statuses; other status texts
                // keep the default colour.
                if (e.Value.Equals("在线"))
                {
                    e.CellStyle.ForeColor = Color.Green;
                }
                else if (e.Value.Equals("离线") || e.Value.Equals("跳过") || e.Value.Equals("异常") || e.Value.Equals("通道异常"))
                {
                    e.CellStyle.ForeColor = Color.Red;
                }
            }
            else if (columnName == "span")
            {
                float data;
                if(float.TryParse(e.Value.ToString(), out data))
                {
                    // Green only strictly inside 20 to 100 by magnitude: a span of 50 or -50 is
                    // green, while 15, 20 or 100 are red. Values that do not parse as float keep
                    // the default colour.
                    if (Math.Abs(data) >= 100 || Math.Abs(data) <= 20)
                    {
                        e.CellStyle.ForeColor = Color.Red;
                    }
                    else
                    {
                        e.CellStyle.ForeColor = Color.Green;
                    }
                }
            }
            else if (columnName == "tempmV")
            {
                float data;
                if(float.TryParse(e.Value.ToString(), out data))
                {
                    // Only the exact readings 2500 and 3000 are red; any other parseable value,
                    // such as 2499, is green.
                    if(data == 2500 || data == 3000)
                    {
                        e.CellStyle.ForeColor = Color.Red;
                    }
                    else
                    {
                        e.CellStyle.ForeColor = Color.Green;
                    }
                }
            }
            else if (columnName == "wrParam" || columnName == "calibCurrent" || columnName == "calibPres" || columnName == "dataBackup"
                        || columnName == "testCurrent" || columnName == "testPres")
            {
                string value = e.Value.ToString();
                // Progress columns are coloured by substring, so any text containing the completed
                // marker is green and any containing the failed marker is red.
                if (value.Contains("已完成"))
                {
                    e.CellStyle.ForeColor = Color.Green;
                }
                else if (value.Contains("失败"))
                {
                    e.CellStyle.ForeColor = Color.Red;
                }
            }
        }

        private void calibData_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing ComboBox, so the handler is attached each time the
            // paramID editor opens and removed again in combox_Leave.
            if (calibData.CurrentCell.OwningColumn.Name == "paramID" && calibData.CurrentCell.RowIndex != -1)
            {
                mParamIdCombx = e.Control as ComboBox;
                mParamIdCombx.SelectedIndexChanged += new EventHandler(cbo_SelectedIndexChanged);
            }
        }

        private void cbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A Leave handler is attached on each selection change so the editor unsubscribes when
            // focus moves away.
            ComboBox cbo = sender as ComboBox;
            cbo.Leave += new EventHandler(combox_Leave);
            try
            {
                // The edit goes to the row of the current cell. Any exception here, for example
                // with no current cell, is swallowed and the row stays unchanged.
                DataRow dataRow = mCalibDataTable.Rows[calibData.CurrentCell.RowIndex];

                // Writes only when an item is selected and the text differs, which avoids
                // redundant DataTable change events.
                if (cbo.SelectedItem != null && cbo.Text != dataRow["paramID"].ToString())
                {
                    dataRow["paramID"] = cbo.Text;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 取消ComboBox的事件
        /// </summary>
        public void combox_Leave(object sender, EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;
            cbo.SelectedIndexChanged -= cbo_SelectedIndexChanged;// 最后记得将事件取消，否则会有重复的dataGridView1取消事件
        }


        private void btnGenReport_Click(object sender, EventArgs e)
        {
            // The checks run in order: calibration work type, stopped state, then the template
            // file. mRunDir is concatenated directly, so it must end with a path separator.
            if(mWorkType != WORK_TYPE_CALIB)
            {
                MessageBox.Show("非校准任务下不能生成报告。");
                return;
            }
            if(mRunningData.curState != WORK_STATUS_STOP)
            {
                MessageBox.Show("校准未完成，不能生成报告。");
                return;
            }
            if (!File.Exists(mRunDir + "test_template.xlsx"))
            {
                MessageBox.Show("报告模板不存在。");
                return;
            }

            // With no rows of current data there is nothing to choose between, so the report comes
            // straight from a saved file.
            if(mCalibDataTable.Rows.Count == 0)
            {
                TestReportGenFromFile(mObjProject.mCurPrjPath);
                return;
            }

            // Yes uses the in-memory calibration data; No reads earlier data from a file under the
            // current project path.
            if(DialogResult.Yes == MessageBox.Show("使用当前校准数据生成报告请点[是], 选择之前校准数据生成报告请点[否].", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                TestReportGen(mObjProject.mCurPrjPath);
            }
            else
            {
                TestReportGenFromFile(mObjProject.mCurPrjPath);
            }
            
        }


        private void TaskInit()
        {
            // mRunningData is replaced as a whole, so all progress indices and flags start from
            // their defaults before the worker thread starts.
            mRunningData = new PubData.RunningData();
            mRunningData.bScanned = false;
            mRunningData.bLoadFromFile = false;
            mRunningData.curState = WORK_STATUS_STOP;

            // Per-device arrays are sized to DEVICE_MAX_NUM rather than deviceNum, so any
            // configured channel count up to the maximum can index them.
            mRunningData.presZeroAdc = new int[PubData.DEVICE_MAX_NUM];
            mRunningData.presSpanAdc = new int[PubData.DEVICE_MAX_NUM];
            mRunningData.presGain = new short[PubData.DEVICE_MAX_NUM];
            mRunningData.reportPath = new string[PubData.DEVICE_MAX_NUM];
            mRunningData.testReportPath = new string[PubData.DEVICE_MAX_NUM];

            mCalibData = new PubData.CalibData[PubData.DEVICE_MAX_NUM];

            // Each CalibData entry is created here so later code can use every slot without null
            // checks.
            for (int i = 0; i < PubData.DEVICE_MAX_NUM; i++)
            {
                mCalibData[i] = new PubData.CalibData();
            }

            

            mTaskError = false;
            mTaskEnd = false;
            // A background thread does not keep the process alive when the form closes.
            mTaskThread = new Thread(this.TaskThreadFunc);
            mTaskThread.IsBackground = true;
            mTaskThread.Start();
        }

        private bool TastConfigPressCtrl()
        {
            // Venting is needed only when a pressure calibration or test is enabled and the
            // generator is under program control. Otherwise the method reports success without
            // touching the device.
            if ((PubData.Option.calibPres || PubData.Option.testPres) && !mRunningData.bPresManualCtrl)
            {
                if (!PressureGen.SetVentMode(PubData.DevUart.presGen, PubData.DevType.presGen))
                {
                    return false;
                }
            }
            return true;
        }
        private bool TaskConfigTempbox()
        {
            // With manual temperature control or the tempbox option off, nothing is sent and the
            // method succeeds.
            if (!mRunningData.bTempManualCtrl && PubData.Option.bStartTempbox)
            {
                if (TempBox.InitConfig(PubData.DevUart.tempBox, PubData.DevType.tempBox) == false)
                {
                    Log_AppendLog("配置温箱失败", true);
                    return false;
                }

                // The first setpoint comes from the calibration temperature list if any
                // calibration is enabled, else from the test list. With neither enabled no
                // setpoint is sent, but the box is still started.
                if (PubData.Option.calibCurrent || PubData.Option.calibPres)
                {
                    if (TempBox.SetTemperature(PubData.DevUart.tempBox, PubData.DevType.tempBox, PubData.Calib.temp[0]) == false)
                    {
                        Log_AppendLog("设定温箱温度失败", true);
                        return false;
                    }
                }
                else if (PubData.Option.testCurrent || PubData.Option.testPres)
                {
                    if (TempBox.SetTemperature(PubData.DevUart.tempBox, PubData.DevType.tempBox, PubData.Test.temp[0]) == false)
                    {
                        Log_AppendLog("设定温箱温度失败", true);
                        return false;
                    }
                }

                // Start is issued after configuration and setpoint, so the box begins heading to
                // the first temperature.
                if (TempBox.TempboxStart(PubData.DevUart.tempBox, PubData.DevType.tempBox) == false)
                {
                    Log_AppendLog("启动温箱失败", true);
                    return false;
                }
            }
            return true;
        }


        private bool TaskStart()
        {
            // From stop this is a fresh start that prepares devices and files. Otherwise it is a
            // resume from pause and only shifts the timers.
            if (mRunningData.curState == WORK_STATUS_STOP)
            {
                WaitDlg waitDlg = new WaitDlg("正在启动...");
                waitDlg.Wait_Start(waitDlg);

                // A device type of 0 means that instrument is operated by hand, and the later
                // steps skip commanding it.
                mRunningData.bPresManualCtrl = (PubData.DevType.presGen == 0) ? true : false;
                mRunningData.bTempManualCtrl = (PubData.DevType.tempBox == 0) ? true : false;
                mRunningData.bAmmeterManualCtrl = (PubData.DevType.ammeter == 0)? true : false;

                // Each device step below closes the wait dialog before showing its error message,
                // so the dialog never stays open after a failure.
                UpdateStatusBar(5, "");
                //手动控制压力和温度
                if (TastConfigPressCtrl() == false)
                {
                    waitDlg.Wait_End();
                    Log_AppendLog("切换压力控制器失败", true);
                    MessageBox.Show("切换压力控制器失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                //手动切到校准模式
                CtrlBoard.InitConfig(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard);
                // The control board is initialised, then its valves are set to calibration mode.
                // Pressure, valves, temperature box and ammeter are configured in that order, and
                // the first failure aborts the start.
                if (CtrlBoard.SwitchValveMode(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, (byte)PubData.ValveMode.calib) == false)
                {
                    waitDlg.Wait_End();
                    Log_AppendLog("切换阀岛失败", true);
                    MessageBox.Show("切换阀岛失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }


                if(TaskConfigTempbox() == false)
                {
                    waitDlg.Wait_End();
                    MessageBox.Show("配置温箱失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (mRunningData.bAmmeterManualCtrl == false)
                {
                    if (Ammeter.InitConfig(PubData.DevUart.ammeter, PubData.DevType.ammeter) == false)
                    {
                        waitDlg.Wait_End();
                        Log_AppendLog("配置万用表失败", true);
                        MessageBox.Show("配置万用表失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }


                //文件目录、压力气瓶代码、设备配置参数一致
                if (mRunningData.bLoadFromFile && !mObjParam.mbChanged)
                {
                    Report_LoadData(mRunningData.databasePath);
                    Report_WriteDevParam(PubData.deviceNum);
                }
                else
                {
                    mRunningData.fileDir = mObjProject.mCurPrjPath + "Calib_Start_" + DateTime.Now.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo) + "_" + DateTime.Now.ToString("HHmm", DateTimeFormatInfo.InvariantInfo);
                    mRunningData.databasePath = mRunningData.fileDir + "\\Calib_Database.xlsx";

                    for (int i = 0; i < PubData.deviceNum; i++)
                    {
                        // Per-channel report names look like
                        // CH01_<deviceSN>_<sSN>(<LRL>~<URL>).xlsx; PadLeft turns index 0 into CH01
                        // and index 9 into CH10. This reads mCalibDataTable row i, so the table
                        // must have at least deviceNum rows.
                        mRunningData.reportPath[i] = mRunningData.fileDir + "\\CH" + (i+1).ToString().PadLeft(2, '0') + "_" + PubData.DeviceData.deviceSN[i] + "_" + mCalibDataTable.Rows[i]["sSN"].ToString() + "(" + PubData.Param.LRL[PubData.DeviceData.planID[i]].ToString("F1") + "~" + PubData.Param.URL[PubData.DeviceData.planID[i]].ToString("F1") + ").xlsx";
                    }

                    // The database is initialised before any parameters, task info or progress are
                    // written into it.
                    Report_DataBaseInit(PubData.deviceNum);
                    Report_WriteDevParam(PubData.deviceNum);
                    Report_WriteCalibParam(PubData.deviceNum);
                    Report_WriteTestParam(PubData.deviceNum);
                    Report_WriteTaskInfo();
                    Report_WriteProgress();

                    // Clearing the changed flag lets a later start from the same loaded data skip
                    // rebuilding the files.
                    mObjParam.mbChanged = false;
                }

                waitDlg.Wait_End();

                // Progress counters are reset only on a fresh start; a resume keeps them.
                PubData.Calib.completeTempNum = 0;

                mRunningData.curTask = 0;
                mRunningData.curStep = 0;
                mRunningData.tempIdx = 0;
                mRunningData.bSwNextChannel = false;
                mRunningData.planIdx = 0;
                mRunningData.devIdx = 0;
                mRunningData.currentIdx = 0;
                mRunningData.presIdx = 0;
                mRunningData.lastTimestamp = 0;
                mRunningData.steadyCnt = 0;

                mRunningData.lastValveState = 0;

                // Set now so a resume computes its pause length from a defined value.
                mRunningData.pauseTimestamp = Common.GetTimeStampSeconds();

                // devIdx ends on the first selected channel; the user is asked to connect it
                // before the board switches to it.
                for (mRunningData.devIdx = 0; mRunningData.devIdx < PubData.deviceNum; mRunningData.devIdx++)
                {
                    if (PubData.DeviceData.select[mRunningData.devIdx])
                    {
                        WaitUserChangeCh(mRunningData.devIdx);
                        CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, mRunningData.devIdx, SW_CMD_TYPE.SW_CH);
                        break;
                    }
                }

                mObjCurve.ClearCurveAO();
                mObjCurve.ClearCurvePAD();
                mObjCurve.ClearCurveTAD();
                mObjCurve.ClearCurveTempbox();
            }
            else
            {
                // Shifts each timer by the pause length so elapsed-time checks ignore the pause.
                // Example: paused at 1000 and resumed at 1060 adds 60 to lastTimestamp,
                // tempSetTimestamp and currentSetTimestamp.
                uint diffTime = Common.GetTimeStampSeconds() - mRunningData.pauseTimestamp;
                mRunningData.lastTimestamp += diffTime;
                mRunningData.tempSetTimestamp += diffTime;
                mRunningData.currentSetTimestamp += diffTime;

                // A channel deselected during the pause is not run again; bSwNextChannel makes
                // TaskSwitchChannel move on to the next selected one.
                if (PubData.DeviceData.select[mRunningData.devIdx] == false)
                {
                    //从暂停到运行时，当前通道未选择就切换到下一个有效通道
                    mRunningData.bSwNextChannel = true;
                }
            }

            mRunningData.bWaitUserConfirm = false;
            mRunningData.bUserConfirmed = false;

            // Both fresh start and resume clear the error count, so three new consecutive errors
            // are needed before TaskError pauses again.
            mRunningData.errCount = 0;
            mTaskError = false;

            logTitle.Text = "运行日志";
            logTitle.BackColor = SystemColors.ActiveCaption;
            mRunningData.curState = WORK_STATUS_START;

            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);

            // The channel switch is sent again on both paths, so the board matches devIdx after a
            // resume as well.
            CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, mRunningData.devIdx, SW_CMD_TYPE.SW_CH);

            return true;
        }

        private void TaskPause()
        {
            // Only pause state and LEDs change here; pauseTimestamp is what TaskStart later uses
            // to shift the timers on resume.
            mTaskError = false;
            mRunningData.curState = WORK_STATUS_PAUSE;
            mRunningData.pauseTimestamp = Common.GetTimeStampSeconds();

            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, true, false, false, false);

            Log_AppendLog("----------- 已暂停 -----------", true);
        }

        private void TaskStop()
        {
            mTaskError = false;

            logTitle.Text = "运行日志";
            logTitle.BackColor = SystemColors.ActiveCaption;

            // Entering stop makes the next TaskStart perform a full fresh start.
            mRunningData.curState = WORK_STATUS_STOP;

            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, false, false);

            Log_AppendLog("----------- 已停止 -----------", true);
        }

        /// <summary>
        /// Synchronized takes a lock on this instance, so concurrent error reports update errCount
        /// one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]  
        private void TaskError(string logStr, string errTip)
        {
            // The channel is printed 1-based, so devIdx 0 is logged as CH: 1.
            Log_AppendLog(logStr + "----------" + errTip + ", -CH: " + (mRunningData.devIdx + 1).ToString(), true);

            mTaskError = true;

            // Errors are only counted while running. The third one pauses the task, stops the work
            // timer, puts the pressure generator into measure mode and, if errorCtrl is checked
            // and the box is program-controlled, stops the temperature box.
            if(mRunningData.curState == WORK_STATUS_START)
            {
                ++mRunningData.errCount;
                mRunningData.lastErrorTime = Common.GetTimeStampSeconds();
                if(mRunningData.errCount >= 3)
                {
                    // The count is reset so that, after a resume, three further errors are needed
                    // to pause again.
                    mRunningData.errCount = 0;
                    
                    mRunningData.curState = WORK_STATUS_PAUSE;

                    UpdateErrTip(errTip);

                    mRunningData.pauseTimestamp = Common.GetTimeStampSeconds();

                    workTimer.Stop();
                    PressureGen.SetMeasureMode(PubData.DevUart.presGen, PubData.DevType.presGen);
                    if (errorCtrl.Checked == true && !mRunningData.bTempManualCtrl && PubData.Option.bStartTempbox)
                    {
                        TempBox.TempboxStop(PubData.DevUart.tempBox, PubData.DevType.tempBox);
                    }
                }
            }
        }


        #region 任务公共处理

        private int TaskGetValidNum(int chNum, int planID)
        {
            // Counts channels among the first chNum that use the given plan and are selected.
            // Example: plans {1,1,2} with select {T,F,T} gives 1 for plan 1.
            int validNum = 0;
            for (int i = 0; i < chNum; i++)
            {
                if (PubData.DeviceData.planID[i] == planID && PubData.DeviceData.select[i])
                {
                    validNum++;
                }
            }

            return validNum;
        }

        //切换设备通道
        private bool TaskSetChannel(byte ch)
        {
            bool bSetOk = false;
            // An out-of-range channel wraps to 0 instead of failing.
            if (ch >= PubData.deviceNum)
            {
                ch = 0;
            }
            WaitUserChangeCh(ch);
            Log_AppendLog("[切换通道]->" + (ch + 1).ToString(), true);
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, ch, SW_CMD_TYPE.SW_CH))
            {
                // devIdx changes only on a successful switch. A failure goes through TaskError and
                // counts toward the three-error pause.
                mRunningData.devIdx = ch;
                bSetOk = true;
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }
            return bSetOk;
        }

        //切换通道
        private bool TaskSwitchChannel(byte ch)
        {
            bool bSwOk = false;
            // Same wrap and switch as TaskSetChannel, but devIdx is left unchanged, so callers
            // that need the new index must set it themselves.
            if (ch >= PubData.deviceNum)
            {
                ch = 0;
            }

            WaitUserChangeCh(ch);
            Log_AppendLog("[切换通道]->" + (ch + 1).ToString(), true);
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, ch, SW_CMD_TYPE.SW_CH))
            {
                bSwOk = true;
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }
            return bSwOk;
        }

        private bool TaskSwitchNextChannel()
        {
            bool bSwOk = false;
            // Steps to devIdx + 1, wrapping to 0 after the last channel, without checking whether
            // that channel is selected.
            byte next = (byte)(mRunningData.devIdx + 1);
            if (next >= PubData.deviceNum)
            {
                next = 0;
            }
            WaitUserChangeCh(next);
            Log_AppendLog("[切换通道]->" + (next + 1).ToString(), true);
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, next, SW_CMD_TYPE.SW_CH))
            {
                mRunningData.devIdx = next;
                bSwOk = true;
            }
            else
            {
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }
            return bSwOk;
        }



        private void TaskSaveReport()
        {
            string company = Properties.Settings.Default.Company;

            // The folder can be missing, for example when the data came from a file, and the
            // report writers need it to exist.
            if (!Directory.Exists(mRunningData.fileDir))
            {
                Directory.CreateDirectory(mRunningData.fileDir);
            }

            // Results are written into the database before it is saved, so the external step and
            // the uploads below see the final data.
            Report_WriteCalibResult(PubData.deviceNum);
            Report_SaveDataBase();

            //计算测试报告
            if(PubData.Option.testReport && File.Exists(Application.StartupPath + "\\TestReport\\main\\main.exe"))
            {
                // The external report tool runs only when the option is on and its executable
                // exists, and it gets the database path quoted after -c.
                Common.COMM_RunProcess(Application.StartupPath + "\\TestReport\\main\\main.exe", "-c \"" + mRunningData.databasePath + "\"");
            }

            // fileDir ends in "<project folder>\Calib_Start_<stamp>". The last two path parts
            // become the remote folder, for example "PrjA\Calib_Start_x". A fileDir with fewer
            // than two parts would break the index arithmetic; a folder picked in a file dialog
            // under Mono is '/'-separated, so both separators split.
            string[] strArray = mRunningData.fileDir.Split('\\', '/');
            string brotherFolderName = strArray[strArray.Length - 2];

            #region 内网过程

            if (!mbSimulation)
            {
                // In simulation nothing is uploaded, but the report paths are still logged.
                Ftp.UploadFile(mRunningData.databasePath, company + "-HART", mCpuID, brotherFolderName + "\\" + strArray[strArray.Length - 1]);
                Common.COM_Sleep(100);
            }


            for (int i = 0; i < PubData.deviceNum; i++)
            {
                // Only selected channels have their reports uploaded and logged; each is followed
                // by a 100 ms pause.
                if (PubData.DeviceData.select[i])
                {
                    if (!mbSimulation)
                    {
                        Ftp.UploadFile(mRunningData.reportPath[i], company + "-HART", mCpuID, brotherFolderName + "\\" + strArray[strArray.Length - 1]);
                    }

                    Log_AppendLog("[生成报告]: " + mRunningData.reportPath[i], true);
                    Common.COM_Sleep(100);
                }
                
            }
            Log_AppendLog("[校准报告]: " + mRunningData.databasePath, true);

            #endregion 内网过程

            // Advancing curTask hands control to the next task once the reports are saved.
            mRunningData.curTask++;

        }

        private void TaskComplete()
        {
            workTimer.Stop();

            // Clearing bScanned means channels must be scanned again before the next run.
            mRunningData.bScanned = false;
            mRunningData.curState = WORK_STATUS_STOP;

            mLeftSeconds = 0;

            // Used time is shown as whole hours and minutes: 3725 seconds gives 1 hour and 2
            // minutes, with the remaining seconds dropped.
            int hour = mUsedSeconds / 3600;
            int min = mUsedSeconds % 3600 / 60;
            Log_AppendLog("-------------------完成, 用时: " + hour.ToString() + " 时 " + min.ToString() + " 分-------------------", true);
            UpdateErrTip("完成");

            // The fourth LED flag is held on for one second, then cleared while the second stays
            // on. The Sleep blocks the calling thread for that second.
            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
            System.Threading.Thread.Sleep(1000);
            CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, false);

            //校准完成为了安全设置到排气模式
            if (PubData.Option.bCpcVent && mRunningData.bPresManualCtrl == false)
            {
                PressureGen.SetVentMode(PubData.DevUart.presGen, PubData.DevType.presGen);

                CtrlBoard.SwitchValveMode(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, (byte)PubData.ValveMode.calib);
            }

            // The temperature box is stopped only when that option is on and temperature is
            // program-controlled.
            if (PubData.Option.bStopTempbox && mRunningData.bTempManualCtrl == false)
            {
                TempBox.TempboxStop(PubData.DevUart.tempBox, PubData.DevType.tempBox);
            }
        }


        /// <summary>
        /// 显示任务运行进度，自动切换任务
        /// </summary>
        private void UpdateTaskStep(bool bIsLastCh)
        {
            // Only after the last channel does the task advance; curStep and the temperature,
            // current and pressure indices restart at 0 for the new task.
            if (bIsLastCh)
            {
                Log_AppendLog(mTaskName[mRunningData.curTask] + "-----------------完成-----------------", true);

                mRunningData.curTask++;
                mRunningData.curStep = 0;
                mRunningData.tempIdx = 0;
                mRunningData.currentIdx = 0;
                mRunningData.presIdx = 0;
            }
        }

        private bool TaskSwitchChannel()
        {
            // Returns true without doing anything when no channel change was requested, so callers
            // can call it every cycle.
            bool bSwOk = true;

            byte ch = (byte)(mRunningData.devIdx + 1);
            bool bIsLastCh = false;
            if (mRunningData.bSwNextChannel)
            {
                // First search for a selected channel after devIdx. Example: 4 channels, devIdx 1,
                // select {T,F,F,T} finds channel 3 and this is not the last channel.
                for (; ch < PubData.deviceNum; ch++)
                {
                    if (PubData.DeviceData.select[ch])
                    {
                        break;
                    }
                }
                // Running off the end means the current task has visited every selected channel,
                // so the search wraps to 0 and bIsLastCh is set for the task step or callback.
                if (ch >= PubData.deviceNum)
                {
                    //已经是最后一个通道
                    ch = 0;
                    bIsLastCh = true;
                }

                //重新查找
                for (; ch < PubData.deviceNum; ch++)
                {
                    if (PubData.DeviceData.select[ch])
                    {
                        break;
                    }
                }
                //还是没找到，认为设备全部断开了
                if (ch == PubData.deviceNum)
                {
                    mRunningData.errCount = 0;

                    mRunningData.curState = WORK_STATUS_PAUSE;

                    UpdateErrTip("！！！！没有可用通道，暂停！！！！");

                    mRunningData.pauseTimestamp = Common.GetTimeStampSeconds();
                    workTimer.Stop();
                    return false;
                }


                //切换通道
                WaitUserChangeCh(ch);
                Log_AppendLog("[切换通道]->" + (ch + 1).ToString(), true);
                if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, ch, SW_CMD_TYPE.SW_CH))
                {
                    // The request flag is cleared and devIdx updated only after the board confirms
                    // the switch, so a failed switch is retried on the next call.
                    mRunningData.bSwNextChannel = false;
                    mRunningData.devIdx = ch;
                    UpdateDataTable(mRunningData.devIdx, null, null, false);
                    // Simple tasks advance through UpdateTaskStep. Gain trimming, calibration and
                    // test use their own callbacks to decide what bIsLastCh means for their step
                    // state.
                    switch (mRunningData.curTask)
                    {
                        case TASK_ENTER_CALIB:
                        case TASK_WRITE_PARAM:
                        case TASK_CALIB_SAVE:
                        case TASK_DATA_BACKUP: //切换通道后在该任务中处理
                            UpdateTaskStep(bIsLastCh);
                            break;

                        case TASK_TRIM_PRES_GAIN:
                            TaskTrimGainSwChannelCB(bIsLastCh);
                            break;
                        case TASK_CALIBRATION:
                            TaskCalibrationSwChannelCB(bIsLastCh);
                            break;
                        case TASK_DEVICE_TEST:
                            TaskTestSwChannelCB(bIsLastCh);
                            break;
                    }

                }
                else
                {
                    bSwOk = false;
                    TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
                }
            }

            return bSwOk;
        }


        public int CalcTaskTime(int curTask)
        {
            // The order must match the TASK_* constants, because curTask indexes this array directly. Slot
            // 7 is counted as 0 seconds. The sum covers curTask up to, but not including,
            // complete. For example, with curTask at test (6) the sum is test + 0 + backToRoom,
            // assuming complete follows backToRoom.
            int[] taskTime = { PubData.Seconds.scan, PubData.Seconds.trimGain, PubData.Seconds.wrParams, PubData.Seconds.calib, PubData.Seconds.saveCalibData, PubData.Seconds.backup, PubData.Seconds.test, 0, PubData.Seconds.backToRoom };
            int theTime = 0;
            // Starting from curTask at or beyond TASK_COMPLETE gives 0 remaining seconds.
            for (int i = curTask; i < TASK_COMPLETE; i++)
            {
                theTime += taskTime[i];
            }
            return theTime;
        }
        private bool TaskCalibIncomplete()
        {
            bool bIncomplete = false;
            // Incomplete only when a calibration option is on and not all calibration temperatures
            // are done. Example: tempNum 3 with calibTempIdx 2 returns true; with both calibration
            // options off it is always false.
            if ((PubData.Option.calibCurrent || PubData.Option.calibPres) && (PubData.CalibProgress.calibTempIdx < PubData.Calib.tempNum))
            {
                bIncomplete = true;
            }
            return bIncomplete;
        }
        private bool TaskTestIncomplete()
        {
            bool bIncomplete = false;
            // Same check for the test temperatures: testTempIdx below Test.tempNum with a test
            // option on.
            if ((PubData.Option.testCurrent || PubData.Option.testPres) && (PubData.CalibProgress.testTempIdx < PubData.Test.tempNum))
            {
                bIncomplete = true;
            }
            return bIncomplete;
        }

        #endregion
    }

}
