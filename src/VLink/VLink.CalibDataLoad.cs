/*
 * Restores a saved calibration session from a workbook, and also holds the pressure-gain trim
 * steps. CalibDataLoadFromFile syncs the parameter page with the workbook, then calls three
 * loaders in order. The device-info loader sets PubData.deviceNum and the long addresses. The
 * progress loader sets per-temperature flags and PubData.Calib.tempNum. The results loader relies
 * on both, rebuilds mCalibDataTable and fills mCalibData from report columns. The trim helpers
 * share mRunningData: set a target pressure, wait until the CPC reading holds steady, average
 * pressure ADC samples into zero or span, and write a gain over HART.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using FenvoVel;
using System.Data;
using MathNet.Numerics.LinearAlgebra;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XSSF.Util;
using NPOI.SS.Util;
using System.Management;
using Spire.Xls;
using System.Management.Instrumentation;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        /// <summary>
        /// These collaborators start null and must be assigned before CalibDataLoadFromFile runs.
        /// That method calls mObjParam first, so a missing one ends in the caught exception and the
        /// failure message box.
        /// </summary>
        Device mObjDevice = null;
        Parameter mObjParam = null;
        Progress mObjProgress = null;
        Details mObjDetails = null;

        /// <summary>
        /// Per-run state shared by the loaders and the trim steps: gains, report paths, the current
        /// device index, valve state, counters and timestamps.
        /// </summary>
        PubData.RunningData mRunningData = new PubData.RunningData();
        /// <summary>
        /// CalibDataLoad indexes this by device, so it must hold at least deviceNum entries, with
        /// their arrays allocated, before a load.
        /// </summary>
        PubData.CalibData[] mCalibData = { };
        /// <summary>
        /// Must already exist with every column named below (select, devCh, scan, status, details,
        /// ver, SN, … tag), because rows are filled by column name.
        /// </summary>
        DataTable mCalibDataTable = null;

        /// <summary>
        /// Reads data row chNo + 1, since row 0 is the header, and walks its cells left to right
        /// with curSheetCol. Row order must match devices, because the row is appended to the end
        /// of the table.
        /// </summary>
        private void CalibDataTableBuildFromFile(ISheet sheet, int chNo)
        {
            IRow sheetRow = null;
            int curSheetCol = 0;
            string curScanDetailValue;
            DataRow nextRow = mCalibDataTable.NewRow();

            sheetRow = sheet.GetRow(chNo + 1);
            // Boolean.Parse throws on anything other than True/False text. The value goes into
            // both the shared select array and the row.
            PubData.DeviceData.select[chNo] = Boolean.Parse(sheetRow.GetCell(curSheetCol++).ToString());
            nextRow["select"] = PubData.DeviceData.select[chNo];
            nextRow["devCh"] = sheetRow.GetCell(curSheetCol++).ToString();
            curScanDetailValue = sheetRow.GetCell(curSheetCol++).ToString();
            // The third cell decides the layout. With "详情", the next cell is status and details is
            // that same text. With "扫描", status and details follow. Otherwise there is no scan
            // cell and this cell is the status. Either way the scan column ends up as "扫描".
            if (curScanDetailValue == "详情")
            {
                nextRow["scan"] = "扫描";
                nextRow["status"] = sheetRow.GetCell(curSheetCol++).ToString();
                // Only the exact text "在线" marks the channel online; any other status clears it.
                if (nextRow["status"].ToString().Equals("在线"))
                {
                    PubData.DeviceData.online[chNo] = true;
                }
                else
                {
                    PubData.DeviceData.online[chNo] = false;
                }
                nextRow["details"] = curScanDetailValue;
            }
            else if (curScanDetailValue == "扫描")
            {
                nextRow["scan"] = curScanDetailValue;
                nextRow["status"] = sheetRow.GetCell(curSheetCol++).ToString();
                if (nextRow["status"].ToString().Equals("在线"))
                {
                    PubData.DeviceData.online[chNo] = true;
                }
                else
                {
                    PubData.DeviceData.online[chNo] = false;
                }
                nextRow["details"] = sheetRow.GetCell(curSheetCol++).ToString();
            }
            else
            {
                nextRow["scan"] = "扫描";
                nextRow["status"] = curScanDetailValue;
                if (curScanDetailValue.Equals("在线"))
                {
                    PubData.DeviceData.online[chNo] = true;
                }
                else
                {
                    PubData.DeviceData.online[chNo] = false;
                }
                nextRow["details"] = sheetRow.GetCell(curSheetCol++).ToString();
            }

            nextRow["ver"] = sheetRow.GetCell(curSheetCol++).ToString();
            PubData.DeviceData.deviceSN[chNo] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["SN"] = PubData.DeviceData.deviceSN[chNo];
            nextRow["bSN"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["sSN"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["longAddr"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["paramID"] = sheetRow.GetCell(curSheetCol++).ToString();
            // Maps the configuration text to a zero-based plan index, e.g. "配置3" gives 2.
            // Unrecognised text falls back to plan 0.
            switch (nextRow["paramID"].ToString())
            {
            case "配置1":
                PubData.DeviceData.planID[chNo] = 0;
                break;
            case "配置2":
                PubData.DeviceData.planID[chNo] = 1;
                break;
            case "配置3":
                PubData.DeviceData.planID[chNo] = 2;
                break;
            case "配置4":
                PubData.DeviceData.planID[chNo] = 3;
                break;
            case "配置5":
                PubData.DeviceData.planID[chNo] = 4;
                break;
            default:
                PubData.DeviceData.planID[chNo] = 0;
                break;
            }
            nextRow["zero"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["span"] = sheetRow.GetCell(curSheetCol++).ToString();
            // The gain cell is parsed without advancing the column, so the next line can store the
            // same cell as text. A failed parse leaves the gain at 0.
            Int16.TryParse(sheetRow.GetCell(curSheetCol).ToString(), out mRunningData.presGain[chNo]);
            PubData.DeviceData.gain[chNo] = mRunningData.presGain[chNo];
            nextRow["gain"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["tempmV"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["wrParam"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["calibCurrent"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["calibPres"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["dataBackup"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["testCurrent"] = sheetRow.GetCell(curSheetCol++).ToString();
            nextRow["testPres"] = sheetRow.GetCell(curSheetCol++).ToString();
            // When the row has no extra cell, the row's tag stays unset and PubData.DeviceData.tag
            // keeps whatever value it held before.
            if (curSheetCol < sheetRow.Cells.Count)
            {   /* 考虑兼容旧版数据文件 */
                nextRow["tag"] = sheetRow.GetCell(curSheetCol++).ToString();
                PubData.DeviceData.tag[chNo] = nextRow["tag"].ToString();
            }

            mCalibDataTable.Rows.Add(nextRow);
        }

        /// <summary>
        /// Reads the device sheet and stops early, changing nothing, if the sheet is absent. Any
        /// exception is swallowed, so devices read before a bad row stay loaded.
        /// </summary>
        private void CalibDataLoadDevInfo(IWorkbook workbook)
        {
            ISheet sheet;
            IRow headRow, sheetRow;
            int longAddr;
            int curSheetCol  = 0;

            try
            {
                sheet = workbook.GetSheet("变送器参数");
                if (sheet == null)
                {
                    return;
                }

                // LastRowNum is the zero-based index of the last row. With a header in row 0, it
                // equals the number of device rows; header plus 8 rows gives 8.
                PubData.deviceNum = sheet.LastRowNum;
                mObjDevice.DeviceUpdateNum(PubData.deviceNum);
                headRow = sheet.GetRow(0);

                for (int devIdx = 0; devIdx < PubData.deviceNum; devIdx++)
                {
                    curSheetCol = 0;
                    sheetRow = sheet.GetRow(devIdx + 1);
                    // Each failed TryParse stores 0 in its target.
                    Byte.TryParse(sheetRow.GetCell(curSheetCol++).ToString(), out PubData.DeviceData.identifyID[devIdx]);
                    Byte.TryParse(sheetRow.GetCell(curSheetCol++).ToString(), out PubData.DeviceData.mfrID[devIdx]);
                    Byte.TryParse(sheetRow.GetCell(curSheetCol++).ToString(), out PubData.DeviceData.devTypeID[devIdx]);
                    int.TryParse(sheetRow.GetCell(curSheetCol++).ToString(), out longAddr);
                    // The five-byte long address is built from the manufacturer ID, the device
                    // type ID and the low 24 bits of the fourth cell, most significant byte first.
                    // A cell of 1193046 (0x123456) gives bytes 0x12, 0x34, 0x56.
                    PubData.DeviceData.longAddr[devIdx][0] = PubData.DeviceData.mfrID[devIdx];
                    PubData.DeviceData.longAddr[devIdx][1] = PubData.DeviceData.devTypeID[devIdx];
                    PubData.DeviceData.longAddr[devIdx][2] = (byte)((longAddr >> 16) & 0xFF);
                    PubData.DeviceData.longAddr[devIdx][3] = (byte)((longAddr >> 8) & 0xFF);
                    PubData.DeviceData.longAddr[devIdx][4] = (byte)((longAddr >> 0) & 0xFF);
                    // Columns after the first four are matched by header text, so the two path
                    // columns may sit anywhere and unknown headers are skipped.
                    while (curSheetCol < headRow.Cells.Count)
                    {
                        if (headRow.GetCell(curSheetCol).ToString() == "ReportPath")
                        {
                            mRunningData.reportPath[devIdx] = sheetRow.GetCell(curSheetCol).ToString();
                        }
                        else if (headRow.GetCell(curSheetCol).ToString() == "TestReportPath")
                        {
                            mRunningData.testReportPath[devIdx] = sheetRow.GetCell(curSheetCol).ToString();
                        }
                        curSheetCol++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads only row 1 of the progress sheet. The order is calcGain, writeParam, then
        /// CALIB_TEMP_NUM current/press pairs, dataBackup, CALIB_TEMP_NUM test pairs, and an
        /// optional writeCalib. Every Start/End value is reset to 0, so timing restarts after a
        /// load.
        /// </summary>
        private void CalibDataLoadProgress(IWorkbook workbook)
        {
            ISheet sheet;
            IRow tempRow;
            int curSheetCol = 0;

            try
            {
                sheet = workbook.GetSheet("校准进度");
                if (sheet == null || sheet.LastRowNum < 1)
                {
                    return;
                }
                tempRow = sheet.GetRow(1);
                Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.calcGain);
                Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.writeParam);
                PubData.CalibProgress.calcGainStart = 0;
                PubData.CalibProgress.calcGainEnd = 0;
                PubData.CalibProgress.writeParamStart = 0;
                PubData.CalibProgress.writeParamEnd = 0;
                PubData.Calib.tempNum = 0;
                PubData.CalibProgress.calibTempIdx = 0;
                // writeCalib stays unselected unless at least one temperature point turns out to
                // be selected.
                PubData.CalibProgress.writeCalib = PubData.CALIB_PROGRESS_UNSELECT;
                PubData.CalibProgress.writeCalibStart = 0;
                PubData.CalibProgress.writeCalibEnd = 0;

                for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
                {
                    Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.calibCurrent[i]);
                    Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.calibPress[i]);
                    PubData.CalibProgress.calibCurrentStart[i] = 0;
                    PubData.CalibProgress.calibCurrentEnd[i] = 0;
                    PubData.CalibProgress.calibPressStart[i] = 0;
                    PubData.CalibProgress.calibPressEnd[i] = 0;
                    // A point counts toward tempNum if either step is selected. When both are
                    // selected it counts as done only once the pressure step is done, e.g. current
                    // DONE with pressure WAIT is counted but not done. Otherwise whichever step is
                    // selected decides.
                    if (PubData.CalibProgress.calibCurrent[i] != PubData.CALIB_PROGRESS_UNSELECT && PubData.CalibProgress.calibPress[i] != PubData.CALIB_PROGRESS_UNSELECT)
                    {
                        PubData.Calib.tempNum++;
                        if (PubData.CalibProgress.calibPress[i] == PubData.CALIB_PROGRESS_DONE)
                        {
                            PubData.CalibProgress.calibTempIdx++;
                        }
                    }
                    else if (PubData.CalibProgress.calibCurrent[i] != PubData.CALIB_PROGRESS_UNSELECT)
                    {
                        PubData.Calib.tempNum++;
                        if (PubData.CalibProgress.calibCurrent[i] == PubData.CALIB_PROGRESS_DONE)
                        {
                            PubData.CalibProgress.calibTempIdx++;
                        }
                    }
                    else if (PubData.CalibProgress.calibPress[i] != PubData.CALIB_PROGRESS_UNSELECT)
                    {
                        PubData.Calib.tempNum++;
                        if (PubData.CalibProgress.calibPress[i] == PubData.CALIB_PROGRESS_DONE)
                        {
                            PubData.CalibProgress.calibTempIdx++;
                        }
                    }
                }
                // All selected points done gives DONE, e.g. 3 of 3. Fewer, e.g. 2 of 3, gives
                // WAIT. With no selected points writeCalib stays unselected.
                if (PubData.Calib.tempNum > 0)
                {
                    if (PubData.CalibProgress.calibTempIdx >= PubData.Calib.tempNum)
                    {
                        PubData.CalibProgress.writeCalib = PubData.CALIB_PROGRESS_DONE;
                    }
                    else
                    {
                        PubData.CalibProgress.writeCalib = PubData.CALIB_PROGRESS_WAIT;
                    }
                }

                Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.dataBackup);
                PubData.CalibProgress.dataBackupStart = 0;
                PubData.CalibProgress.dataBackupEnd = 0;
                PubData.Test.tempNum = 0;
                PubData.CalibProgress.testTempIdx = 0;
                // Same counting as above for the test steps, into PubData.Test.tempNum and
                // testTempIdx.
                for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
                {
                    Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.testCurrent[i]);
                    Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.testPress[i]);
                    PubData.CalibProgress.testCurrentStart[i] = 0;
                    PubData.CalibProgress.testCurrentEnd[i] = 0;
                    PubData.CalibProgress.testPressStart[i] = 0;
                    PubData.CalibProgress.testPressEnd[i] = 0;
                    if (PubData.CalibProgress.testCurrent[i] != PubData.CALIB_PROGRESS_UNSELECT && PubData.CalibProgress.testPress[i] != PubData.CALIB_PROGRESS_UNSELECT)
                    {
                        PubData.Test.tempNum++;
                        if (PubData.CalibProgress.testPress[i] == PubData.CALIB_PROGRESS_DONE)
                        {
                            PubData.CalibProgress.testTempIdx++;
                        }
                    }
                    else if (PubData.CalibProgress.testCurrent[i] != PubData.CALIB_PROGRESS_UNSELECT)
                    {
                        PubData.Test.tempNum++;
                        if (PubData.CalibProgress.testCurrent[i] == PubData.CALIB_PROGRESS_DONE)
                        {
                            PubData.CalibProgress.testTempIdx++;
                        }
                    }
                    else if (PubData.CalibProgress.testPress[i] != PubData.CALIB_PROGRESS_UNSELECT)
                    {
                        PubData.Test.tempNum++;
                        if (PubData.CalibProgress.testPress[i] == PubData.CALIB_PROGRESS_DONE)
                        {
                            PubData.CalibProgress.testTempIdx++;
                        }
                    }
                }

                // When present, this trailing cell overrides the writeCalib value derived above.
                if (curSheetCol < tempRow.Cells.Count)
                {   /* 考虑兼容旧版数据文件 */
                    Byte.TryParse(tempRow.GetCell(curSheetCol++).ToString(), out PubData.CalibProgress.writeCalib);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Needs deviceNum from CalibDataLoadDevInfo and the progress flags and tempNum from
        /// CalibDataLoadProgress, so it must run after both. The table is cleared first, so a
        /// reload does not append to old rows.
        /// </summary>
        private void CalibDataLoad(string dataFile, IWorkbook workbook)
        {
            ISheet sheet;
            IRow headRow, sheetRow;
            int curSheetCol = 0;

            try
            {
                mCalibDataTable.Rows.Clear();
                sheet = workbook.GetSheet("校准结果");
                if (sheet == null || sheet.LastRowNum < 1)
                {
                    return;
                }
                // Report files are looked up by file name in the data file's own folder, whatever
                // folder the stored path names.
                string dir = System.IO.Path.GetDirectoryName(dataFile) + "\\";
                string fileName;
                
                for (int devIdx = 0; devIdx < PubData.deviceNum; devIdx++)
                {
                    curSheetCol = 0;
                    sheetRow = sheet.GetRow(devIdx + 1);
                    // Unselected devices get a default row. Selected ones are parsed in full,
                    // which also keeps one table row per device index.
                    PubData.DeviceData.select[devIdx] = Boolean.Parse(sheetRow.GetCell(curSheetCol).ToString());
                    if (!PubData.DeviceData.select[devIdx])
                    {
                        CalibDataTableAddDefRow(devIdx);
                    }
                    else
                    {
                        CalibDataTableBuildFromFile(sheet, devIdx);
                        fileName = dir + System.IO.Path.GetFileName(mRunningData.reportPath[devIdx]);
                        // A missing report is regenerated from the workbook before DetailsLoadData
                        // reads it.
                        if (!File.Exists(fileName))
                        {
                            Report_SaveDeviceReport(workbook, devIdx, fileName);
                        }
                        mObjDetails.DetailsLoadData(fileName, devIdx);
                        headRow = sheet.GetRow(0);
                        // Only indices below tempNum are examined, and a point is read only when
                        // its step is DONE. Each value block is found by searching the header row
                        // for its title.
                        for (int i = 0; i < PubData.Calib.tempNum; i++)
                        {
                            if (PubData.CalibProgress.calibCurrent[i] == PubData.CALIB_PROGRESS_DONE)
                            {
                                // E.g. i = 0 looks for "T1-芯片温度". If that header sits in column
                                // 30, the chip temperature comes from 30 and the currentNum
                                // current values from 31 onward. Empty cells leave earlier values
                                // untouched.
                                string header = "T" + (i + 1).ToString() + "-芯片温度";
                                for (curSheetCol = 0; curSheetCol < headRow.Cells.Count; curSheetCol++)
                                {
                                    if (headRow.GetCell(curSheetCol).ToString().Equals(header))
                                    {
                                        //不用try也可以的
                                        string strTemp = sheetRow.GetCell(curSheetCol).ToString();
                                        if (strTemp != "")
                                        {
                                            int.TryParse(sheetRow.GetCell(curSheetCol).ToString(), out mCalibData[devIdx].calibChipTemp[i]);
                                        }
                                        for (int j = 0; j < PubData.Calib.currentNum; j++)
                                        {
                                            //不用try也可以的
                                            strTemp = sheetRow.GetCell(curSheetCol + j + 1).ToString();
                                            if (strTemp != "")
                                            {
                                                float.TryParse(strTemp, out mCalibData[devIdx].calibCurrent[i, j]);
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            if (PubData.CalibProgress.calibPress[i] == PubData.CALIB_PROGRESS_DONE)
                            {
                                // The pressure ADC block is located the same way, e.g. "T1-TAD".
                                // Its length, presNum, depends on the device's plan index.
                                string header = "T" + (i + 1).ToString() + "-TAD";
                                for (curSheetCol = 0; curSheetCol < headRow.Cells.Count; curSheetCol++)
                                {
                                    if (headRow.GetCell(curSheetCol).ToString().Equals(header))
                                    {
                                        //不用try也可以的
                                        string strTemp = sheetRow.GetCell(curSheetCol).ToString();
                                        if (strTemp != "")
                                        {
                                            int.TryParse(sheetRow.GetCell(curSheetCol).ToString(), out mCalibData[devIdx].calibSenTempAdc[i]);
                                        }
                                        for (int j = 0; j < PubData.Calib.presNum[PubData.DeviceData.planID[devIdx]]; j++)
                                        {
                                            //不用try也可以的
                                            strTemp = sheetRow.GetCell(curSheetCol + j + 1).ToString();
                                            if (strTemp != "")
                                            {
                                                int.TryParse(strTemp, out mCalibData[devIdx].calibPresAdc[i, j]);
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns false only for an exception raised here or in the parameter calls. The three
        /// loaders catch their own errors, so a fault inside them still returns true.
        /// </summary>
        private bool CalibDataLoadFromFile(string dataFile)
        {
            bool bRtn = true;
            IWorkbook workbook;

            try
            {
                workbook = Report_LoadData(dataFile);
                if (mObjParam.mbChanged)
                {
                    /* 在新的校准表格下会导入参数配置界面的设置(包括校准表格路径), 所以这里先添加记录 */
                    mObjParam.UpdateReportFile(workbook);
                    /* 参数配置界面被更新后, 强制更新到当前表格中 */
                    mObjParam.SaveDataToWorkbook(workbook);
                    /* 保存测试后输出 */
                    Report_WriteTestParam(PubData.deviceNum);
                }
                else
                {
                    // When the parameter page is unchanged, the workbook's stored settings are
                    // pulled into it instead of being overwritten.
                    mObjParam.LoadDataFromWorkbook(workbook);
                }
                mObjParam.UpdateSelectOption();
                CalibDataLoadDevInfo(workbook);
                CalibDataLoadProgress(workbook);
                CalibDataLoad(dataFile, workbook);
                mObjParam.ChangeControlsStatus(false);
                mObjParam.UpdateCalibTempChangeStatus(true);
                mObjParam.UpdateCheckBoxStatus(true);
                mObjProgress.ProgUpdateState();
                // These columns, including SN and paramID, are locked after a load, so editing
                // them in the grid is blocked.
                calibData.Columns["SN"].ReadOnly = true;
                calibData.Columns["sSN"].ReadOnly = true;
                calibData.Columns["paramID"].ReadOnly = true; /* 不允许直接修改 */
                calibData.Columns["tag"].ReadOnly = true;
            }
            catch(Exception e)
            {
                bRtn = false;
                MessageBox.Show("加载数据失败: " + e.Message + "");
            }

            return bRtn;
        }

        /// <summary>
        /// Chooses a valve mode from the sign of the target. Positive gives 1. Negative gives -1
        /// with the magnitude sent when the plan's control type is CT_FA, otherwise 1. Zero gives
        /// 0. E.g. -20 under CT_FA gives mode -1 and pressure 20.
        /// </summary>
        private bool TrimGainSetPressure(float setPressure)
        {
            bool bRtn = true;
            int setValveMode = 0;

            if (setPressure > 0)
            {
                setValveMode = 1;
            }
            else if (setPressure < 0)
            {
                Byte planID = PubData.DeviceData.planID[mRunningData.devIdx];
                if (PubData.Param.ctrlType[planID] == ControlValve.CT_FA)
                {
                    setValveMode = -1;
                    setPressure = Math.Abs(setPressure);
                }
                else
                {
                    setValveMode = 1;
                }
            }
            // The valve is switched only when the mode differs from the last one that succeeded.
            // After a successful switch the code pauses through COM_Sleep(100) before setting
            // pressure.
            if (setValveMode != mRunningData.lastValveState)
            {
                PressureGen.SetVentMode(PubData.DevUart.presGen, PubData.DevType.presGen); //必须先开阀门后发阀门控制
                bRtn = CtrlBoard.SwitchValveMode(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, setValveMode);  //通过F07设置状态
                if (bRtn)
                {
                    mRunningData.lastValveState = setValveMode;
                    Common.COM_Sleep(100);
                }
            }

            // If the valve switch failed, SetPressure is skipped and the task error is raised. On
            // success the steady counter, target, timestamp and steady flag are reset for
            // TrimGainPresSteadyCheck.
            if (bRtn && PressureGen.SetPressure(PubData.DevUart.presGen, PubData.DevType.presGen, setPressure))
            {
                Log_AppendLog("[调整增益]->[设置压力]->" + setPressure.ToString("F3"), true);
                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = setPressure;
                mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                mRunningData.presSteady = false;
            }
            else
            {
                bRtn = false;
                TaskError(mTaskName[mRunningData.curTask], "设置压力失败: " + setPressure.ToString("F3") + "KPa");
            }

            return bRtn;
        }

        /// <summary>
        /// Returns true only after presCheckNum consecutive calls with the CPC reading within
        /// pressDeviation of the target. One reading out of band resets the count. E.g. with a
        /// count of 3, readings in, in, out, in need two more in-band calls.
        /// </summary>
        private bool TrimGainPresSteadyCheck(float dstPressure)
        {
            bool bRtn = false;
            float senPressure = mRunningData.cpcPres;
            Byte planID = PubData.DeviceData.planID[mRunningData.devIdx];
            if (PubData.Param.ctrlType[planID] == ControlValve.CT_FA)
            {
                dstPressure = Math.Abs(dstPressure);
            }
            float deviation = senPressure - dstPressure;

            if (Math.Abs(deviation) <= PubData.Check.pressDeviation)
            {
                if (++mRunningData.steadyCnt >= PubData.Check.presCheckNum)
                {
                    Log_AppendLog("[调整增益]->[CPC压力稳定]->" + senPressure.ToString("F3"), true);
                    // totalCnt is zeroed here so that TrimGainCollectPressure starts its averaging
                    // from a fresh count.
                    mRunningData.totalCnt = 0;
                    mRunningData.steadyCnt = 0;
                    mRunningData.senPressSteady = false;
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    bRtn = true;
                }
            }
            else
            {
                mRunningData.steadyCnt = 0;
            }

            return bRtn;
        }

        /// <summary>
        /// Scales the ADC count by 2^23 (8388608), divides by the gain and multiplies by the
        /// current device's reference mV. E.g. 4194304 counts, gain 64 and 2500 give 0.5 / 64 ×
        /// 2500 = 19.5313.
        /// </summary>
        private float PresAdc2mV(Int32 pAD, Int16 gain)
        {
            float mV = 0f;

            mV = pAD / (float)8388608 / gain * PubData.DeviceData.refmV[mRunningData.devIdx];
            Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[调整增益]->[压力AD]->" + pAD + ", [增益]->" + gain + ", [mV]->" + mV.ToString("F4"), true);

            return mV;
        }

        /// <summary>
        /// Takes at most one sample per presAdcInterval seconds; calls in between return false at
        /// once. In-band samples raise totalCnt and feed the running ADC average. Out-of-band
        /// samples are only logged and do not reset the count.
        /// </summary>
        private bool TrimGainCollectPressure(float dstPressure, String colName)
        {
            bool bRtn = false;
            uint curTime = Common.GetTimeStampSeconds();
            /* 在阀门调整后, 增加延时时间以保证测量压力值稳定 */
            int presAdcDelay = PubData.Check.presAdcDelay;

            if (Math.Abs(curTime - mRunningData.lastLogTimestamp) < PubData.Check.presAdcInterval)
            {
                return bRtn;
            }
            mRunningData.lastLogTimestamp = curTime;

            Byte planID = PubData.DeviceData.planID[mRunningData.devIdx];
            if (PubData.Param.ctrlType[planID] == ControlValve.CT_FA)
            {
                dstPressure = Math.Abs(dstPressure);
            }
            float deviation = mRunningData.cpcPres - dstPressure;
            Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[调整增益]->[CPC压力]:" + mRunningData.cpcPres.ToString("F4") + ", [目标压力]:" + dstPressure.ToString("F4") + ", [实际误差]:" + deviation.ToString("F4") + ", [允许误差]:" + PubData.Check.pressDeviation.ToString("F4"), true);
            if (Math.Abs(deviation) <= PubData.Check.pressDeviation)
            {
                ++mRunningData.totalCnt;
                mRunningData.PAdcAvg = Common.COM_CalAvg(mRunningData.PAdcAvg, mRunningData.presAdc, mRunningData.totalCnt);
                Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[调整增益]->[压力稳定次数]:" + mRunningData.totalCnt, true);

                // After presAdcCheckNum in-band samples, the average becomes the zero ADC when
                // colName is "zero" and the span ADC for any other name. It is also shown in the
                // table as mV using the device's gain.
                if (mRunningData.totalCnt >= PubData.Check.presAdcCheckNum)
                {
                    if (colName.Equals("zero"))
                    {
                        mRunningData.presZeroAdc[mRunningData.devIdx] = mRunningData.PAdcAvg;
                        UpdateDataTable(mRunningData.devIdx, "zero", PresAdc2mV(mRunningData.PAdcAvg, mRunningData.presGain[mRunningData.devIdx]).ToString("F4"), false);
                        Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[调整增益]->[下限]->已完成, [压力AD]:" + mRunningData.PAdcAvg, true);
                    }
                    else
                    {
                        mRunningData.presSpanAdc[mRunningData.devIdx] = mRunningData.PAdcAvg;
                        UpdateDataTable(mRunningData.devIdx, "span", PresAdc2mV(mRunningData.PAdcAvg, mRunningData.presGain[mRunningData.devIdx]).ToString("F4"), false);
                        Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[调整增益]->[上限]->已完成, [压力AD]:" + mRunningData.PAdcAvg, true);
                    }
                    mRunningData.totalCnt = 0;
                    mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                    bRtn = true;
                }
            }

            return bRtn;
        }

        /// <summary>
        /// Switches to the device's channel, then writes the gain with HART command 173 to its long
        /// address. Returns false if either step fails, but logs only a failed write.
        /// </summary>
        private bool TrimPresGainSet(Byte devIdx, Int16 gain)
        {
            bool bRtn = false;

            if (!TaskSwitchChannel(devIdx))
            {
                return false;
            }

            if (HartCmd.Cmd173_WriteGain(PubData.DeviceData.longAddr[devIdx], gain))
            {
                bRtn = true;
            }
            else
            {
                Log_AppendLog("[调整增益]->设置初始增益失败", true);
            }

            return bRtn;
        }
    }
}
