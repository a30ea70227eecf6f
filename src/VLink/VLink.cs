/*
 * Main-form event handling covers three work modes: calibration, factory test and a
 * current-calibration mode. It switches the lower split panel among the device, parameter,
 * factory, curve, progress, details and log views, and drives the scan, start, pause and stop
 * cycle. A view is shown by hiding all views, sizing the lower panel to that view's title plus
 * body height, then showing it. mRunningData.curState gates most handlers: scan and run setup
 * happen only from STOP, and tab changes are cancelled outside STOP. Methods that worker code may
 * call (UpdateErrTip, Log_AppendLog, UpdateBarTime, MessageBoxUser) re-post themselves to the UI
 * thread with BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        //更新状态栏提示
        private void UpdateErrTip(string tipStr)
        {
            // When called off the UI thread, the same method is queued with BeginInvoke and this
            // call returns at once, so the caller does not wait for the controls to change.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateBarErrTipDelegate(UpdateErrTip), new object[] { tipStr });
                return;
            }

            // In PAUSE most controls stay locked, and only Start (to resume) and Stop are offered.
            // The log is brought forward with the tip in a salmon-coloured title so the error is
            // visible.
            if (mRunningData.curState == WORK_STATUS_PAUSE)
            {
                this.barBtnPause.Enabled = false;
                this.barBtnStart.Enabled = true;
                this.barBtnStop.Enabled = true;
                this.ShowRunLog();
                this.logTitle.Text = tipStr;
                this.logTitle.BackColor = Color.Salmon;
            }
            else
            {
                // In any other state the form returns to idle: Scan, Start and the file buttons
                // are enabled, Pause and Stop are disabled, and the child panels become editable
                // again.
                this.barBtnScan.Enabled = true;
                this.barBtnStart.Enabled = true;
                this.barBtnPause.Enabled = false;
                this.barBtnStop.Enabled = false;
                this.barBtnProject.Enabled = true;
                this.barBtnLoad.Enabled = true;
                this.barBtnSave.Enabled = true;
                this.barBtnUpgrade.Enabled = true;
                this.mObjDevice.ChangeControlsStatus(true);
                this.mObjParam.ChangeControlsStatus(true);
                this.mObjFactory.ChangeControlsStatus(true);
            }
        }

        //追加log
        public void Log_AppendLog1(string logStr, bool show = true)
        {
            //Log输出
            FenvoVel.Log.Write(logStr, FenvoVel.MsgType.Information);
            //往log控件添加结果
            if (show && log != null)
            {
                // Moving the caret to the end before ScrollToCaret keeps the newest line in view.
                // This method touches the control directly, so off-thread callers must go through
                // Log_AppendLog.
                log.AppendText(logStr);
                log.SelectionStart = log.TextLength;
                log.ScrollToCaret();

                // Once the box reaches its MaxLength the whole on-screen log is dropped rather
                // than trimmed. FenvoVel.Log has already written the line above, so the file log
                // keeps everything.
                if (log.TextLength >= log.MaxLength)
                {
                    log.Clear();
                }
            }
        }
        /// <summary>
        /// Builds the line the box and the file log receive: a bracketed timestamp, ": ", the
        /// message and CRLF.
        /// </summary>
        public void Log_AppendLog(string logStr, bool show = true)
        {
            // Invariant culture keeps the '/' and ':' separators literal instead of taking them
            // from the machine's locale.
            string strTime = System.DateTime.Now.ToString("MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            string Str = "[" + strTime + "]: " + logStr + "\r\n";
            // The timestamp is taken before marshalling, so it records when the message was raised
            // rather than when the UI thread gets to it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AppendLogDelegate(Log_AppendLog1), new object[] { Str, show });
            }
            else
            {
                Log_AppendLog1(Str, show);
            }
        }

        //更新控件状态
        private void ChangeControlsStatus(bool bStatus)
        {
            // Toggles the main menu and toolbar items together. Two items depend on the work mode.
            this.barCfgDev.Enabled = bStatus;
            this.barCfgParam.Enabled = bStatus;
            this.barOptCalib.Enabled = bStatus;
            this.barOptTest.Enabled = bStatus;
            this.barBtnDevice.Enabled = bStatus;
            // The parameter button is enabled only in calibration mode with bStatus true. In every
            // other case it is turned off.
            if (mWorkType == WORK_TYPE_CALIB && bStatus == true)
            {
                this.barBtnParam.Enabled = bStatus;
            }
            else
            {
                this.barBtnParam.Enabled = false;
            }
            this.barBtnSave.Enabled = bStatus;
            this.barBtnOption.Enabled = bStatus;
            // The factory button follows the same rule for test mode.
            if (mWorkType == WORK_TYPE_TEST && bStatus == true)
            {
                this.barBtnFactory.Enabled = bStatus;
            }
            else
            {
                this.barBtnFactory.Enabled = false;
            }
            // Start, Pause and Stop all take bStatus together. Callers that need a different mix,
            // such as OpenProjectForm, set them again afterwards.
            this.barBtnStart.Enabled = bStatus;
            this.barBtnPause.Enabled = bStatus;
            this.barBtnStop.Enabled = bStatus;
            this.barBtnSave.Enabled = bStatus;
        }

        //隐藏所有子窗口
        private void hideSubWindows()
        {
            // The log height is saved only while the log is showing. This lets ShowRunLog restore
            // a splitter position the user dragged, and keeps another view's height from being
            // taken for the log's.
            if (this.log.Visible == true)
            {
                this.mLogWindowHeight = this.spliCtrl.Panel2.Height;
            }
            // Clears the flag showSubWindow sets, then hides every control and child view the
            // lower panel can hold.
            mDisplaySubWindow = false;
            this.logTitle.Visible = false;
            this.progressBarControl1.Visible = false;
            this.log.Visible = false;
            this.btnSkipWait.Visible = false;
            this.sleepMode.Visible = false;
            this.errorCtrl.Visible = false;
            this.btnGenReport.Visible = false;
            this.mObjProject.Hide();
            this.mObjDevice.Hide();
            this.mObjParam.Hide();
            this.mObjCurve.Hide();
            this.mObjProgress.Hide();
            this.mObjDetails.Hide();
            this.mObjFactory.Hide();
        }

        //显示子窗口
        private void showSubWindow(int subWindowHeight)
        {
            // Remembers the requested height before repositioning the splitter.
            mSubWindowHeight = subWindowHeight;
            this.spliCtrl.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
            // The splitter goes at the control height minus the requested height. For example, 600
            // and 250 give 400, leaving 250 for the second panel.
            this.spliCtrl.SplitterPosition = this.spliCtrl.Height - mSubWindowHeight;
            mDisplaySubWindow = true;
        }

        //关闭子窗口按钮事件
        private void btnSubWindiwClose_Click(object sender, EventArgs e)
        {
            // Unlike other views, closing collapses the split to Panel1 only, so no empty lower
            // panel remains.
            hideSubWindows();
            this.spliCtrl.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
        }

        //清除日志按钮
        private void btnLogClear_Click(object sender, EventArgs e)
        {
            this.log.Clear();
        }

        /// <summary>
        /// Shows the log view at the last remembered log height, together with its title,
        /// sleep-mode box and error control.
        /// </summary>
        private void ShowRunLog()
        {
            //显示日志窗口
            hideSubWindows();
            showSubWindow(mLogWindowHeight);
            this.logTitle.Visible = true;
            this.log.Visible = true;
            // Jumps to the end of the text, because appends made while the log was hidden did not
            // scroll it.
            this.log.SelectionStart = log.TextLength;
            this.log.ScrollToCaret();
            this.sleepMode.Visible = true;
            this.errorCtrl.Visible = true;
            // The skip-wait and report buttons appear only in calibration mode. The progress bar
            // stays hidden in both branches.
            if (mWorkType == WORK_TYPE_CALIB)
            {
                this.btnSkipWait.Visible = true;
                this.btnGenReport.Visible = true;
                this.progressBarControl1.Visible = false;
            }
            else
            {
                this.btnSkipWait.Visible = false;
                this.btnGenReport.Visible = false;
                this.progressBarControl1.Visible = false;
            }
        }

        //打开项目选择窗口
        private void OpenProjectForm()
        {
            // Modal. Nothing below runs until the project dialog closes.
            mObjProject.ShowDialog();

            // Continues only if the dialog flagged a choice and the name is non-empty. bSelected
            // is reset so that a later cancelled dialog is not read as a new selection.
            if (mObjProject.bSelected == true && mObjProject.mCurPrjName != "")
            {
                mObjProject.bSelected = false;

                //使新窗口也可见
                WaitDlg waitdlg = new WaitDlg("加载项目...");
                // The wait dialog is shown while the project loads and closed after the device
                // view is up.
                waitdlg.Wait_Start(waitdlg);

                //显示项目名
                this.barStatusPrj.Caption = "项目: " + mObjProject.mCurPrjName;

                //更新控件可见性
                ChangeControlsStatus(true);
                // ChangeControlsStatus(true) enabled Pause and Stop as well, so they are turned
                // back off here, leaving only Start for an idle project.
                this.barBtnStart.Enabled = true;
                this.barBtnPause.Enabled = false;
                this.barBtnStop.Enabled = false;

                //显示设备窗口
                mObjDevice.LoadData(mObjProject.mCurPrjPath);

                //读取当前项目变送器类名
                mObjParam.LoadData(mObjProject.mCurPrjPath);

                //读取工厂配置数据
                mObjFactory.LoadConfigData(mObjProject.mCurPrjPath);

                // After the device, parameter and factory data have been loaded from the project
                // folder, the device view is shown as the landing view.
                hideSubWindows();
                showSubWindow(mObjDevice.deviceTitle.Height + mObjDevice.devPanel.Height);
                this.mObjDevice.Show();

                // The calibration rows are cleared after loading. A new project therefore starts
                // with an empty table until a scan or data load fills it.
                waitdlg.Wait_End();

                //清除数据表
                mCalibDataTable.Rows.Clear();
            }
        }

        //打开项目菜单
        private void barCfgPrj_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The menu item and the project button share OpenProjectForm.
            OpenProjectForm();
        }

        /*设备配置菜单被按下*/
        private void barCfgDev_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //显示设备窗口
            hideSubWindows();
            // The view height is the title strip plus body panel, so the view is shown at full
            // size.
            showSubWindow(mObjDevice.deviceTitle.Height + mObjDevice.devPanel.Height);
            this.mObjDevice.Show();
        }

        /*参数配置菜单被按下*/
        private void barCfgParam_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //显示参数配置窗口
            hideSubWindows();
            // Same sizing rule, using the parameter view's title and body.
            showSubWindow(mObjParam.paramTitle.Height + mObjParam.paramPanel.Height);
            this.mObjParam.Show();
        }

        /*工厂测试菜单被按下*/
        private void barOptTest_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //显示工工厂测试窗口
            hideSubWindows();
            // Same sizing rule, using the factory view's title and body.
            showSubWindow(mObjFactory.factoryTitle.Height + mObjFactory.factoryPanel.Height);
            this.mObjFactory.Show();
        }

        //保存配置按钮
        private void barBtnSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The && chain saves parameter, device and factory data in that order and stops at the
            // first failure. A failed parameter save leaves device and factory files unwritten,
            // and one failure message covers any of the three.
            if (mObjParam.SaveData(mObjProject.mCurPrjPath) && mObjDevice.SaveData(mObjProject.mCurPrjPath) && mObjFactory.SaveConfigData(mObjProject.mCurPrjPath))
            {
                MessageBox.Show("参数已保存");
            }
            else
            {
                MessageBox.Show("参数保存失败");
            }
        }

        /*日志被按下*/
        private void barFileLog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The menu item reuses ShowRunLog, so the log reopens at its remembered height.
            ShowRunLog();
        }

        /*查看曲线被按下*/
        private void barBtnCurve_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //显示曲线窗口
            hideSubWindows();
            // Same sizing rule, using the curve view's title and body.
            showSubWindow(mObjCurve.curveTitle.Height + mObjCurve.curvePanel.Height);
            this.mObjCurve.Show();
        }

        //查看进度被按下
        private void barBtnProgress_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            hideSubWindows();
            // Same sizing rule, using the progress view's title and body.
            showSubWindow(mObjProgress.progressTitle.Height + mObjProgress.progressPanel.Height);
            this.mObjProgress.Show();
        }

        //查看变送器详情
        private void OpenDeviceCalibDetails(int devIdx)
        {
            // Shows the detail view for one device index.
            hideSubWindows();
            showSubWindow(mObjDetails.detailsTitle.Height + mObjDetails.detailsPanel.Height);
            this.mObjDetails.DetailsSetDeviceId(devIdx);
            // When stopped, the table is built from stored data (argument false). During a run it
            // is refreshed from the live mCalibData.
            if (mRunningData.curState == WORK_STATUS_STOP)
            {
                mObjDetails.DetailsBuildDataTable(false);
            }
            else
            {
                mObjDetails.DetailsRefresh(mCalibData);
            }
            this.mObjDetails.Show();
        }

        /*装入数据被按下*/
        private void barBtnLoad_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Tells the user which summary workbook is expected, then opens the file dialog in the
            // current project folder.
            MessageBox.Show("请加载汇总文件：Calib_Database.xlsx", "提示", MessageBoxButtons.OK);
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = mObjProject.mCurPrjPath;//注意这里写路径时要用c:\\而不是c:\
            dialog.Filter = "文件|*.xlsx";
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Everything from here runs only after the user picks a file. Cancelling changes
                // no state.
                WaitDlg waitdlg = new WaitDlg("加载数据...");
                waitdlg.Wait_Start(waitdlg);

                // Clearing mbChanged stops barOptStart_ItemClick from reloading the database over
                // this load unless parameters are edited afterwards.
                mObjParam.mbChanged = false;

                //更新文件所在目录
                mRunningData.fileDir = Path.GetDirectoryName(dialog.FileName);

                //更新数据库句柄
                mRunningData.databasePath = dialog.FileName;

                //导入数据
                mRunningData.bLoadFromFile = CalibDataLoadFromFile(mRunningData.databasePath);
                // A file load and a scan are separate sources: bLoadFromFile records the load's
                // result, and bScanned is cleared. Start relies on these two flags to decide
                // whether to ask before reusing data.
                mRunningData.bScanned = false;

                // Shows the progress view once loading finishes.
                hideSubWindows();
                showSubWindow(mObjProgress.progressTitle.Height + mObjProgress.progressPanel.Height);
                this.mObjProgress.Show();

                waitdlg.Wait_End();
            }
        }

        //生成报告
        private void barOptReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The report dialog is opened on the current project folder.
            Report report = new Report(mObjProject.mCurPrjPath);
            report.ShowDialog();
        }

        /*升级被按下*/
        private void barBtnUpgrade_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The toolbar button and the help menu item both run CheckVer_Click.
            CheckVer_Click();
        }

        //升级菜单被按下
        private void barHelpUpgrade_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CheckVer_Click();
        }

        /*退出被按下*/
        private void barOptExit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Exits through Application_Exit rather than closing the form directly.
            Application_Exit();
        }

        /*关于被按下*/
        private void barHelpAbout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The About dialog receives the version name and build time.
            About aboutDlg = new About(SW_VER_NAME, mBuildTime);
            aboutDlg.ShowDialog();
        }

        /*注册被按下*/
        private void barHelpReg_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Reuses one registration dialog instance held in mRegister.
            mRegister.ShowDialog();
        }

        /*历史记录被按下*/
        private void barHelpRecord_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Opens a new history-record dialog each time.
            Record recordDlg = new Record();
            recordDlg.ShowDialog();
        }

        //计算总的工作时间
        int calcWorkTotalTime()
        {
            // Sums the per-task time estimates. barOptStart_ItemClick stores the result in
            // mLeftSeconds.
            int totalTime = 0;

            totalTime =  TaskTrimPresGainTime() +
                    TaskWriteParamTime() +
                    TaskCalibrationTime() +
                    TaskCalibDataSaveTime() +
                    TaskDataBackupTime() +
                    TaskTestTime() +
                    TaskBackToRoomTime();

            // The estimate has a floor of 60. For example, tasks summing to 45 return 60, and 300
            // returns 300.
            if (totalTime < 60)
            {
                totalTime = 60;
            }

            return totalTime;
        }
        #region 扫描变送器
        //扫描变送器
        bool CalibScanDevice(int deviceNum)
        {
            // Returns false if the run state becomes STOP partway through. In that case the
            // post-scan updates below are skipped.
            bool ret = true;

            // The calibration table is rebuilt before the loop so each device's scan result fills
            // a fresh row.
            CalibDataTableRebuild();
            // The byte index is enough because barBtnScan_ItemClick limits deviceNum to
            // DEVICE_MAX_NUM before calling.
            for (byte devIdx = 0; devIdx < deviceNum; devIdx++)
            {
                TaskScanDevice(devIdx);
                // Clears any earlier detail data for the device just scanned, so stale results are
                // not shown against the new scan.
                mObjDetails.DetailsCleanData(devIdx);
                FenvoVel.Common.COM_Sleep(50);
                // Stop is checked after each device finishes, so an interruption takes effect
                // between devices, not in the middle of one.
                if (mRunningData.curState == WORK_STATUS_STOP)
                {
                    //用户中断
                    ret = false;
                    break;
                }
            }

            if (ret)
            {
                // After a full scan, the table view and control-board channel are updated, and the
                // parameter and progress views are refreshed.
                UpdateDataTable(0, null, null, false);

                //关闭切换板后续通道
                FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0, FenvoVel.SW_CMD_TYPE.SW_CH);

                //更新表格
                this.mObjParam.UpdateSelectOption();
                // Parameter editing is re-enabled, and the calibration-temperature change flag is
                // cleared for the new device set.
                this.mObjParam.ChangeControlsStatus(true);
                this.mObjParam.UpdateCalibTempChangeStatus(false);
                this.mObjProgress.ProgUpdateState();
            }

            return ret;
        }

        //扫描变送器
        bool FTestScanDevice(int deviceNum)
        {
            // Test-mode scan. It follows the calibration pattern with the test table and no detail
            // clearing.
            bool ret = true;

            TestDataTableInit();
            // The loop bound is the shared FenvoVel.PubData.deviceNum. barBtnScan_ItemClick sets
            // it to the same value it passes in.
            for (byte devIdx = 0; devIdx < FenvoVel.PubData.deviceNum; devIdx++)
            {
                FTestScanDevice(devIdx);
                FenvoVel.Common.COM_Sleep(50);
                if (mRunningData.curState == WORK_STATUS_STOP)
                {
                    //用户中断
                    ret = false;
                    break;
                }
            }

            // The table update and channel reset run only after an uninterrupted scan.
            if (ret)
            {
                FTestUpdateDataTable(0, null, null, false);

                //关闭切换板后续通道
                FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0, FenvoVel.SW_CMD_TYPE.SW_CH);
            }

            return ret;
        }

        //扫描变送器
        bool CurrentCalibScanDevice(int deviceNum)
        {
            // Scan for the third work mode. It uses the same pattern with the current-calibration
            // table.
            bool ret = true;

            CurrentCalibTableInit();
            for (byte devIdx = 0; devIdx < FenvoVel.PubData.deviceNum; devIdx++)
            {
                CurrentCalibScanDevice(devIdx);
                FenvoVel.Common.COM_Sleep(50);
                if (mRunningData.curState == WORK_STATUS_STOP)
                {
                    //用户中断
                    ret = false;
                    break;
                }
            }

            // As with the other scans, the post-scan updates are skipped after a stop.
            if (ret)
            {
                CurrentCalibUpdateDataTable(0, null, null, false);

                //关闭切换板后续通道
                FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0, FenvoVel.SW_CMD_TYPE.SW_CH);
            }

            return ret;
        }

        //扫描变送器事件
        private void barBtnScan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Scanning starts only from STOP. Clicks while running, paused or already scanning are
            // ignored.
            if (mRunningData.curState != WORK_STATUS_STOP)
            {
                return;
            }

            // Takes the count from the device view and rejects anything outside 1 to
            // DEVICE_MAX_NUM before touching hardware.
            FenvoVel.PubData.deviceNum = mObjDevice.DeviceGetNum();
            if (FenvoVel.PubData.deviceNum < 1 || FenvoVel.PubData.deviceNum > FenvoVel.PubData.DEVICE_MAX_NUM)
            {
                MessageBox.Show("请选择正确的变送器数量.");
                return;
            }

            hideSubWindows();
            this.spliCtrl.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
            // SCAN marks the run as active. The scan loops end early once barOptStop_ItemClick
            // sets the state to STOP.
            mRunningData.curState = WORK_STATUS_SCAN;
            // DEVICE_MAX_NUM can never equal a scanned index, which is always below deviceNum.
            // WaitUserChangeCh therefore treats the first device as a channel change and prompts
            // for it.
            mLastDevIdx = FenvoVel.PubData.DEVICE_MAX_NUM;

            this.barBtnScan.Enabled = false;
            this.barBtnStart.Enabled = false;
            this.barBtnStop.Enabled = true;

            // Clears the user-confirmation handshake and the scanned flag, so a stale confirmation
            // or result from an earlier run is not reused.
            mRunningData.bWaitUserConfirm = false;
            mRunningData.bUserConfirmed = false;
            mRunningData.bScanned = false;

            //扫描变送器
            if (mWorkType == WORK_TYPE_CALIB)
            {
                // After a calibration scan, the serial, parameter ID and tag columns become
                // editable until a run starts and locks them again.
                mRunningData.bScanned = CalibScanDevice(FenvoVel.PubData.deviceNum);
                //校准时允许修改这4项
                calibData.Columns["SN"].ReadOnly = false;
                calibData.Columns["sSN"].ReadOnly = false;
                calibData.Columns["paramID"].ReadOnly = false;
                calibData.Columns["tag"].ReadOnly = false;
            }
            else if (mWorkType == WORK_TYPE_TEST)
            {
                // After a test scan, only the t_SN column is unlocked, and the factory
                // configuration is saved straight away.
                mRunningData.bScanned = FTestScanDevice(FenvoVel.PubData.deviceNum);
                //生产测试时允许修改SN
                this.testDataList.Columns["t_SN"].ReadOnly = false;
                //刷新数据完毕，保存一次当前工厂测试数据
                mObjFactory.SaveConfigData(mObjProject.mCurPrjPath);
            }
            else
            {
                // Any mode other than calibration or test is handled as the current-calibration
                // scan.
                mRunningData.bScanned = CurrentCalibScanDevice(FenvoVel.PubData.deviceNum);
            }

            // The buttons are restored whether or not the scan finished.
            this.barBtnScan.Enabled = true;
            this.barBtnStart.Enabled = true;
            this.barBtnStop.Enabled = false;

            // The state returns to STOP. bLoadFromFile is cleared because the table now comes from
            // the scan, not from a file.
            mRunningData.curState = WORK_STATUS_STOP;
            mRunningData.bLoadFromFile = false;
        }
        #endregion 扫描变送器

        //统计当前参与校准的变送器数量
        int selectDevNum()
        {
            // Counts the selected devices among the first deviceNum entries. Entries beyond that
            // count are ignored.
            int cnt = 0;
            for (byte devIdx = 0; devIdx < FenvoVel.PubData.deviceNum; devIdx++)
            {
                if (FenvoVel.PubData.DeviceData.select[devIdx] == true)
                {
                    cnt++;
                }
            }

            return cnt;
        }

        /*开始被按下工作*/
        private void barOptStart_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bool ret = true;

            // A second Start while running does nothing. From PAUSE, the setup block below is
            // skipped and the mode's start routine is called again to resume.
            if (mRunningData.curState == WORK_STATUS_START)
            {
                return;
            }

            //仅开始工作时，执行如下操作
            if (mRunningData.curState == WORK_STATUS_STOP)
            {
                //根据当前状态确定变送器数量
                if (mWorkType == WORK_TYPE_CALIB)
                {
                    // The device count comes from the active table's rows, not from the device
                    // view, so it matches what was scanned or loaded.
                    FenvoVel.PubData.deviceNum = mCalibDataTable.Rows.Count;
                }
                else if (mWorkType == WORK_TYPE_TEST)
                {
                    FenvoVel.PubData.deviceNum = mTestDataTable.Rows.Count;
                }
                else
                {
                    FenvoVel.PubData.deviceNum = mCurrentCalibDataTable.Rows.Count;
                }

                // Refuses to start with no rows or with every device unselected.
                if (FenvoVel.PubData.deviceNum == 0 || selectDevNum() == 0)
                {
                    MessageBox.Show("请至少选择一个变送器。");
                    return;
                }

                if (mWorkType == WORK_TYPE_CALIB)
                {
                    //扫描过变送器
                    if (mRunningData.bScanned == false)
                    {
                        //询问是否继续
                        if (!mRunningData.bLoadFromFile)
                        {
                            // When calibration data was neither scanned nor loaded from file, the
                            // user must confirm reuse of the current table. The parameter and
                            // progress views are then refreshed to match.
                            if (DialogResult.Yes != MessageBox.Show("使用当前数据重新开始？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                return;
                            }
                            //更新当前的校准方式标志位
                            mObjParam.UpdateSelectOption();
                            mObjParam.ChangeControlsStatus(true);
                            mObjParam.UpdateCalibTempChangeStatus(false);
                            mObjProgress.ProgUpdateState();
                        }
                    }

                    // If parameters were edited after a load, the database file is read again so
                    // the file's values replace the edited ones.
                    if (mObjParam.mbChanged == true)
                    {
                        //用户参数修改过，重新加载以覆盖
                        CalibDataLoadFromFile(mRunningData.databasePath);
                    }

                    //保存校准参数窗口配置
                    this.mObjParam.SaveData(mObjProject.mCurPrjPath);

                    // Without a file load, the calibration table is rebuilt from the current
                    // parameter selection.
                    if (mRunningData.bLoadFromFile == false)
                    {
                        //更新当前的校准方式标志位
                        mObjParam.UpdateSelectOption();
                        mObjParam.UpdateCalibTempChangeStatus(false);
                        mObjProgress.ProgUpdateState();

                        //更新校准数据表
                        CalibDataTableUpdate();
                    }

                    //设置到主窗口
                    hideSubWindows();
                    // The progress view is shown while the start prompt is open.
                    showSubWindow(mObjProgress.progressTitle.Height + mObjProgress.progressPanel.Height);
                    this.mObjProgress.Show();

                    //弹出是否启动的窗口
                    Prompt promptDlg = new Prompt(mLeftSeconds, FenvoVel.PubData.Option.bStartTempbox, FenvoVel.PubData.Option.bBackToRoom, FenvoVel.PubData.Option.bStopTempbox, FenvoVel.PubData.Option.bCpcVent, true);
                    // The prompt opens with the current time estimate and option flags. A false
                    // bRet cancels the start, and curState stays STOP.
                    promptDlg.ShowDialog();
                    if (promptDlg.bRet == false)
                    {
                        return;
                    }

                    // The prompt's choices are copied into the shared FenvoVel.PubData.Option
                    // before the time estimate is computed.
                    FenvoVel.PubData.Option.bStartTempbox = promptDlg.bStartTempbox;
                    FenvoVel.PubData.Option.bStopTempbox = promptDlg.bStopTempbox;
                    FenvoVel.PubData.Option.bCpcVent = promptDlg.bCpcVent;
                    FenvoVel.PubData.Option.bBackToRoom = promptDlg.bBackToRoom;
                    FenvoVel.PubData.Option.delAoLinear = promptDlg.bDelAoLinear;
                    FenvoVel.PubData.Option.delAoTempComp = promptDlg.bDelAoTemp;
                    FenvoVel.PubData.Option.delPressLinear = promptDlg.bDelPressLinear;
                    FenvoVel.PubData.Option.delPressTempComp = promptDlg.bDelPressTemp;

                    // Identity columns are locked for the run. barBtnScan_ItemClick unlocks them
                    // again.
                    this.calibData.Columns["SN"].ReadOnly = true;
                    this.calibData.Columns["sSN"].ReadOnly = true;
                    this.calibData.Columns["paramID"].ReadOnly = true;
                    this.calibData.Columns["tag"].ReadOnly = true;

                    //计算工作总时间
                    mLeftSeconds = calcWorkTotalTime();
                    // Resets elapsed time, the progress bar and the status caption. mLeftSeconds
                    // was just set from calcWorkTotalTime.
                    mUsedSeconds = 0;
                    progressBarControl1.Position = 0;
                    this.barStatusTime.Caption = "用时: 0时0分";

                    //更新按钮
                    mObjParam.ChangeControlsStatus(false);
                }
                else if (mWorkType == WORK_TYPE_TEST)
                {
                    //扫描过变送器
                    if (mRunningData.bScanned == false)
                    {
                        // Test mode cannot start from a loaded file. It requires a scan since the
                        // last stop.
                        MessageBox.Show("请先扫描变送器。");
                        return;
                    }

                    // The serial column is locked before the factory configuration is saved and
                    // the test table is prepared.
                    this.testDataList.Columns["t_SN"].ReadOnly = true;

                    //计算工作总时间
                    mUsedSeconds = 0;
                    progressBarControl1.Position = 0;
                    this.barStatusTime.Caption = "用时: 0时0分";

                    //刷新数据完毕，保存一次当前工厂数据
                    mObjFactory.SaveConfigData(mObjProject.mCurPrjPath);

                    //更新按钮
                    mObjFactory.ChangeControlsStatus(false);
                    // Called after the factory panel is locked, so the table is prepared from the
                    // settings just saved.
                    TestDataTableUpdata();
                }
                else
                {
                    //扫描过变送器
                    if (mRunningData.bScanned == false)
                    {
                        // The third mode also requires a scan. It has no time estimate or prompt.
                        MessageBox.Show("请先扫描变送器。");
                        return;
                    }

                    //计算工作总时间
                    mUsedSeconds = 0;
                    progressBarControl1.Position = 0;
                    this.barStatusTime.Caption = "用时: 0时0分";
                }

                // Project, load, save and upgrade stay disabled for the run. Stop, a failed start,
                // or UpdateErrTip outside PAUSE enables them again.
                this.barBtnProject.Enabled = false;
                this.barBtnLoad.Enabled = false;
                this.barBtnSave.Enabled = false;
                this.barBtnUpgrade.Enabled = false;

                // The device settings are saved and the log is cleared only on a fresh start, not
                // on resume.
                this.mObjDevice.SaveData(mObjProject.mCurPrjPath);
                this.log.Clear();
            }

            //开始工作
            if (mWorkType == WORK_TYPE_CALIB)
            {
                // The start marker is logged only if TaskStart succeeds. On failure, parameter
                // editing is reopened so the user can correct the setup.
                ret = TaskStart();
                if (ret == true)
                {
                    this.Log_AppendLog("--------------------------[开始校准]--------------------------", true);
                }
                else
                {
                    mObjParam.ChangeControlsStatus(true);   //发生严重错误导致开始失败，允许修改参数
                }
                this.progressBarControl1.Visible = false;
            }
            else if (mWorkType == WORK_TYPE_TEST)
            {
                // Test-mode start. On success the factory panel stays locked; on failure it is
                // unlocked.
                ret = FactoryTestStart();
                if (ret == true)
                {
                    this.mObjFactory.ChangeControlsStatus(false);
                    this.Log_AppendLog("--------------------------[开始测试]--------------------------", true);
                }
                else
                {
                    mObjFactory.ChangeControlsStatus(true);   //发生严重错误导致开始失败，允许修改参数
                }
                this.progressBarControl1.Visible = false;
            }
            else
            {
                // The third mode's start has no failure branch of its own. The shared block below
                // restores the buttons.
                ret = CurrentCalibStart();
                if (ret == true)
                {
                    this.Log_AppendLog("--------------------------[开始校准]--------------------------", true);
                }
                this.progressBarControl1.Visible = false;
            }

            // On success, the device panel is locked, saved again, and workTimer begins counting
            // elapsed and remaining seconds.
            if (ret == true)
            {
                this.mObjDevice.ChangeControlsStatus(false);
                this.mObjDevice.SaveData(mObjProject.mCurPrjPath);
                this.barBtnScan.Enabled = false;
                this.barBtnStart.Enabled = false;
                this.barBtnPause.Enabled = true;
                this.barBtnStop.Enabled = true;
                workTimer.Start();
            }
            else
            {
                // On failure, the form returns to the idle button set, matching UpdateErrTip's
                // non-pause branch.
                this.barBtnScan.Enabled = true;
                this.barBtnStart.Enabled = true;
                this.barBtnPause.Enabled = false;
                this.barBtnStop.Enabled = false;
                this.barBtnProject.Enabled = true;
                this.barBtnLoad.Enabled = true;
                this.barBtnSave.Enabled = true;
                this.barBtnUpgrade.Enabled = true;
                this.mObjDevice.ChangeControlsStatus(true);

            }

            //显示日志
            ShowRunLog();
        }

        /*暂停被按下*/
        private void barOptPause_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Pause acts only while running. workTimer stops so elapsed time does not grow while
            // paused.
            if (mRunningData.curState == WORK_STATUS_START)
            {
                workTimer.Stop();

                // Device and factory panels become editable and Start is offered to resume.
                // TaskPause is called after the UI is updated.
                this.mObjDevice.ChangeControlsStatus(true);
                this.mObjFactory.ChangeControlsStatus(true);
                this.barBtnStart.Enabled = true;
                this.barBtnPause.Enabled = false;
                this.barBtnStop.Enabled = true;

                TaskPause();
            }
        }

        /*停止被按下*/
        private void barOptStop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Nothing to stop when already stopped. The user must confirm with Yes before anything
            // changes.
            if (mRunningData.curState == WORK_STATUS_STOP)
            {
                return;
            }
            if (DialogResult.Yes != MessageBox.Show("确定停止吗？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return;
            }
            // STOP is set before TaskStop and before the timer stops, so the loops that check
            // curState see it as early as possible.
            mRunningData.curState = WORK_STATUS_STOP;

            //停止后插状态
            workTimer.Stop();
            // Clearing both flags means the next calibration Start asks before reusing data, and
            // the other modes require a new scan.
            mRunningData.bScanned = false;
            mRunningData.bLoadFromFile = false;
            this.barBtnScan.Enabled = true;
            this.barBtnStart.Enabled = true;
            this.barBtnPause.Enabled = false;
            this.barBtnStop.Enabled = false;

            // TaskStop runs between the button reset and the re-enabling of the file buttons and
            // child panels.
            TaskStop();

            this.barBtnProject.Enabled = true;
            this.barBtnLoad.Enabled = true;
            this.barBtnSave.Enabled = true;
            this.barBtnUpgrade.Enabled = true;
            this.mObjDevice.ChangeControlsStatus(true);
            this.mObjParam.ChangeControlsStatus(true);
            this.mObjFactory.ChangeControlsStatus(true);

            // Each device's detail view is reloaded from its report path, so the details show the
            // saved results after the run.
            for (int i = 0; i < FenvoVel.PubData.deviceNum; i++)
            {
                mObjDetails.DetailsLoadData(mRunningData.reportPath[i], i);
            }

        }

        //更新预计剩余时间
        public void UpdateBarTime(int usedMinute, int leftMinute)
        {
            // Marshals to the UI thread like the other status updaters and returns without
            // waiting.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateBarTimeDelegate(UpdateBarTime), new object[] { usedMinute, leftMinute });
                return;
            }

            //进度条
            if (leftMinute <= 0)
            {
                // Forcing leftMinute to at least 1 keeps the divisor below above zero, even when
                // usedMinute is also 0.
                leftMinute = 1;
            }
            // Splits the minutes into hours and minutes for the caption. For example, 135 gives 2
            // hours and 15 minutes.
            int useHour = usedMinute / 60;
            int usedMin = usedMinute % 60;
            // Once stopped, the bar is pinned at 100 and only the elapsed time is shown.
            if (mRunningData.curState == WORK_STATUS_STOP)
            {
                progressBarControl1.Position = 100;
                this.barStatusTime.Caption = "用时: " + useHour.ToString() + "时" + usedMin.ToString() + "分";
            }
            else
            {
                int hour = leftMinute / 60;
                int minute = leftMinute % 60;
                // Percentage of elapsed over elapsed plus remaining. For example, 30 used and 90
                // left give 30*100/120 = 25.
                progressBarControl1.Position = usedMinute * 100 / (usedMinute + leftMinute);
                this.barStatusTime.Caption = "用时: " + useHour.ToString() + "时" + usedMin.ToString() + "分";
            }
        }

        //跳过等待动作
        private void btnSkipWait_Click(object sender, EventArgs e)
        {
            // The button stays disabled for COM_Sleep(1000) after bSkipWait is set, so a quick
            // second click is not taken as another skip.
            btnSkipWait.Enabled = false;
            mRunningData.bSkipWait = true;
            FenvoVel.Common.COM_Sleep(1000);
            btnSkipWait.Enabled = true;
            Log_AppendLog("-------------- 人为结束等待 --------------", true);
        }

        private void sleepMode_CheckedChanged(object sender, EventArgs e)
        {
            // Checked calls PreventSleep(false); unchecked calls ResotreSleep.
            if (sleepMode.Checked)
            {
                PreventSleep(false);
            }
            else
            {
                ResotreSleep();
            }
        }

        //弹出用户选择提示框
        public void MessageBoxUser(int type, string msg)
        {
            // Worker callers get the dialog queued on the UI thread and continue at once. They
            // learn the result by polling bUserConfirmed.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MessageBoxUserDelegate(MessageBoxUser), new object[] { type, msg });
                return;
            }

            //user confirm dialog
            UserConfirm userDlg = new UserConfirm(type, msg);
            // Modal. The ammeter value is read only after the dialog closes.
            userDlg.ShowDialog();
            // ammeterAo is stored before bUserConfirmed is set, so a poller that sees the flag
            // also finds the reading.
            mRunningData.ammeterAo = userDlg.mCurrent;
            mRunningData.bUserConfirmed = true;
        }

        //等待用户切换通道以继续扫描
        public void WaitUserChangeCh(byte devIdx)
        {
            // A manual channel change is needed only with no control board, more than one device,
            // and a device other than the last one prompted for.
            if (FenvoVel.PubData.DevType.ctrlBoard == FenvoVel.CtrlBoard.CTRL_BOX_NONE
                && FenvoVel.PubData.deviceNum > 1 && devIdx != mLastDevIdx)
            {
                //当使用软发压气源的时候，需要等待人为切换
                mRunningData.bUserConfirmed = false;
                // Asks for the channel as a 1-based number, so devIdx 0 is shown as channel 1.
                Log_AppendLog("等待用户切换通道......", true);
                MessageBoxUser(3, "请切换到通道【" + (devIdx + 1).ToString() + "】，然后点击‘确定’");
                // Off the UI thread, MessageBoxUser only queues the dialog, so this loop polls
                // every COM_Sleep(200) until the dialog sets the flag. On the UI thread the modal
                // dialog has already set it.
                while (!mRunningData.bUserConfirmed)
                {
                    FenvoVel.Common.COM_Sleep(200);
                }
                // Recording the device means later calls for the same index do not prompt again.
                mLastDevIdx = devIdx;
            }
        }

        //计时定时器事件
        private void workTimer_Tick(object sender, EventArgs e)
        {
            // step is the timer interval in whole seconds. For example, 1000 gives 1 and 2500
            // gives 2; intervals under 1000 give 0.
            int step = workTimer.Interval / 1000;
            //总使用时间显示
            mUsedSeconds += step;

            //总的剩余时间显示
            if (mLeftSeconds >= step)
            {
                // The remaining time drops only when at least one step remains, so it never goes
                // below zero. For example, 1 left with a step of 2 stays at 1.
                mLeftSeconds -= step;
            }
        }

        //调整了标签页
        private void tabPane1_SelectedPageChanging(object sender, DevExpress.XtraBars.Navigation.SelectedPageChangingEventArgs e)
        {
            //工作过程切换页面取消
            if (mRunningData.curState != WORK_STATUS_STOP)
            {
                // The page change is refused outside STOP, so the view cannot be switched during a
                // scan, run or pause.
                e.Cancel = true;
            }
        }
    }
}
