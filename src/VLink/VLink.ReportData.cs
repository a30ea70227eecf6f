using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

using FenvoVel;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        #region Excel表格操作

        /// <summary>
        /// 写校准任务表: row 1 holds the task options as boolean cells, in mTaskInfo order.
        /// </summary>
        private void Report_WriteTaskInfo()
        {
            bool[] options =
            {
                PubData.Option.trimGain, PubData.Option.wrParams, PubData.Option.calibCurrent, PubData.Option.calibPres,
                PubData.Option.dataBackup, PubData.Option.testCurrent, PubData.Option.testPres
            };
            try
            {
                ISheet iSheet = mCalibDataBase.GetSheet("校准任务");
                IRow iRow = iSheet.GetRow(1) ?? iSheet.CreateRow(1);
                for (int cellIdx = 0; cellIdx < options.Length; cellIdx++)
                {
                    iRow.CreateCell(cellIdx).SetCellValue(options[cellIdx]);
                }
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_WriteTaskInfo: " + e.Message, false);
            }
        }

        /// <summary>
        /// 写校准进度表: row 1 in mCalibProgress order, the mirror of CalibDataLoadProgress.
        /// </summary>
        private void Report_WriteProgress()
        {
            try
            {
                ISheet iSheet = mCalibDataBase.GetSheet("校准进度");
                IRow iRow = iSheet.GetRow(1) ?? iSheet.CreateRow(1);
                int cellIdx = 0;
                iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.calcGain);
                iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.writeParam);
                for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
                {
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.calibCurrent[i]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.calibPress[i]);
                }
                iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.dataBackup);
                for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
                {
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.testCurrent[i]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.testPress[i]);
                }
                iRow.CreateCell(cellIdx++).SetCellValue(PubData.CalibProgress.writeCalib);
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_WriteProgress: " + e.Message, false);
            }
        }

        /// <summary>
        /// 写校准结果表: one row per device (row devIdx + 1). The grid columns come first, in the
        /// same order as the status headers of mCalibResult, then for each temperature slot the chip
        /// temperature and CALIB_CURRENT_NUM currents, then for each slot the TAD and CALIB_PRES_NUM
        /// PADs. Every cell is created, unused slots as empty text, because readers index the
        /// cells by position.
        /// </summary>
        private void Report_WriteCalibResult(int deviceNum)
        {
            ISheet iSheet;
            IRow iRow;
            int cellIdx, planID;
            try
            {
                iSheet = mCalibDataBase.GetSheet("校准结果");
                for (int devIdx = 0; devIdx < deviceNum; devIdx++)
                {
                    iRow = iSheet.GetRow(devIdx + 1) ?? iSheet.CreateRow(devIdx + 1);
                    DataRow dataRow = mCalibDataTable.Rows[devIdx];
                    for (cellIdx = 0; cellIdx < mCalibDataTable.Columns.Count; cellIdx++)
                    {
                        object value = dataRow[cellIdx];
                        if (value is bool)
                        {
                            iRow.CreateCell(cellIdx).SetCellValue((bool)value);
                        }
                        else if (value is int)
                        {
                            iRow.CreateCell(cellIdx).SetCellValue((int)value);
                        }
                        else
                        {
                            iRow.CreateCell(cellIdx).SetCellValue(value.ToString());
                        }
                    }

                    PubData.CalibData data = mCalibData[devIdx];
                    for (int t = 0; t < PubData.CALIB_TEMP_NUM; t++)
                    {
                        if (t < PubData.Calib.tempNum)
                        {
                            iRow.CreateCell(cellIdx++).SetCellValue(data.calibChipTemp[t]);
                        }
                        else
                        {
                            iRow.CreateCell(cellIdx++).SetCellValue("");
                        }
                        for (int a = 0; a < PubData.CALIB_CURRENT_NUM; a++)
                        {
                            if (t < PubData.Calib.tempNum && a < PubData.Calib.currentNum)
                            {
                                iRow.CreateCell(cellIdx++).SetCellValue(data.calibCurrent[t, a]);
                            }
                            else
                            {
                                iRow.CreateCell(cellIdx++).SetCellValue("");
                            }
                        }
                    }

                    planID = PubData.DeviceData.planID[devIdx];
                    for (int t = 0; t < PubData.CALIB_TEMP_NUM; t++)
                    {
                        if (t < PubData.Calib.tempNum)
                        {
                            iRow.CreateCell(cellIdx++).SetCellValue(data.calibSenTempAdc[t]);
                        }
                        else
                        {
                            iRow.CreateCell(cellIdx++).SetCellValue("");
                        }
                        for (int p = 0; p < PubData.CALIB_PRES_NUM; p++)
                        {
                            if (t < PubData.Calib.tempNum && p < PubData.Calib.presNum[planID])
                            {
                                iRow.CreateCell(cellIdx++).SetCellValue(data.calibPresAdc[t, p]);
                            }
                            else
                            {
                                iRow.CreateCell(cellIdx++).SetCellValue("");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_WriteCalibResult: " + e.Message, false);
            }
        }

        /// <summary>
        /// 电流测试: appends one row to the device's sheet in mCurrentTest order.
        /// </summary>
        private void Report_WriteCurrentTest(byte devIdx, float boxTemp, float chipTemp, float setCurrent, float meterCurrent, ushort dac)
        {
            try
            {
                ISheet iSheet = mCalibDataBase.GetSheet("电流测试-CH" + (devIdx + 1));
                IRow iRow = iSheet.CreateRow(iSheet.LastRowNum + 1);
                double error = (double)meterCurrent - setCurrent;
                int cellIdx = 0;
                iRow.CreateCell(cellIdx++).SetCellValue(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                iRow.CreateCell(cellIdx++).SetCellValue(boxTemp);
                iRow.CreateCell(cellIdx++).SetCellValue(chipTemp);
                iRow.CreateCell(cellIdx++).SetCellValue(setCurrent);
                iRow.CreateCell(cellIdx++).SetCellValue(meterCurrent);
                iRow.CreateCell(cellIdx++).SetCellValue(Math.Round(error, 4));
                // Accuracy is the error as a percent of the 16 mA span.
                iRow.CreateCell(cellIdx++).SetCellValue(Math.Round(error * 100 / 16, 3));
                iRow.CreateCell(cellIdx++).SetCellValue(dac);
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_WriteCurrentTest: " + e.Message, false);
            }
        }

        /// <summary>
        /// 压力测试: appends one row to the device's sheet in mPressTest order. The theoretical
        /// current and the errors are worked out from the reference (CPC) pressure and the plan's
        /// range, the same way the test step logs them.
        /// </summary>
        private void Report_WritePressTest(byte devIdx, float boxTemp, float senTemp, float setPress, float cpcPress,
            float readPress, float readCurrent, float measCurrent, int pad, int tad)
        {
            try
            {
                int planID = PubData.DeviceData.planID[devIdx];
                double span = PubData.Param.URV[planID] - PubData.Param.LRV[planID];
                double theoryCurrent = (cpcPress - PubData.Param.LRV[planID]) / span * 16 + 4;
                double currErr = Math.Round(((double)measCurrent - readCurrent) * 100 / 16, 3);
                double pressErr = Math.Round(((double)readPress - cpcPress) * 100 / span, 3);

                ISheet iSheet = mCalibDataBase.GetSheet("压力测试-CH" + (devIdx + 1));
                IRow iRow = iSheet.CreateRow(iSheet.LastRowNum + 1);
                int cellIdx = 0;
                iRow.CreateCell(cellIdx++).SetCellValue(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                iRow.CreateCell(cellIdx++).SetCellValue(boxTemp);
                iRow.CreateCell(cellIdx++).SetCellValue(senTemp);
                iRow.CreateCell(cellIdx++).SetCellValue(setPress);
                iRow.CreateCell(cellIdx++).SetCellValue(cpcPress);
                iRow.CreateCell(cellIdx++).SetCellValue(readPress);
                iRow.CreateCell(cellIdx++).SetCellValue(Math.Round(theoryCurrent, 4));
                iRow.CreateCell(cellIdx++).SetCellValue(readCurrent);
                iRow.CreateCell(cellIdx++).SetCellValue(measCurrent);
                iRow.CreateCell(cellIdx++).SetCellValue(currErr);
                iRow.CreateCell(cellIdx++).SetCellValue(pressErr);
                iRow.CreateCell(cellIdx++).SetCellValue(currErr + pressErr);
                iRow.CreateCell(cellIdx++).SetCellValue(pad);
                iRow.CreateCell(cellIdx++).SetCellValue(tad);
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_WritePressTest: " + e.Message, false);
            }
        }

        /// <summary>
        /// Saves the database workbook, then the report workbook of every selected device.
        /// </summary>
        private void Report_SaveDataBase()
        {
            try
            {
                if (!Directory.Exists(mRunningData.fileDir))
                {
                    Directory.CreateDirectory(mRunningData.fileDir);
                }
                FileStream fileStream = new FileStream(mRunningData.databasePath, FileMode.Create, FileAccess.Write);
                mCalibDataBase.Write(fileStream);
                fileStream.Close();

                for (int devIdx = 0; devIdx < PubData.deviceNum; devIdx++)
                {
                    if (PubData.DeviceData.select[devIdx])
                    {
                        Report_SaveDeviceReport(mCalibDataBase, devIdx, mRunningData.reportPath[devIdx]);
                    }
                }
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_SaveDataBase: " + e.Message, false);
            }
        }

        /// <summary>
        /// Writes one device's report: the header row and the device's own row of the parameter,
        /// task and result sheets (so its result row keeps the 1-based channel in cell 1), and its
        /// two test sheets whole. It has no "参数" sheet, which is how the Report form tells it from a
        /// database workbook.
        /// </summary>
        private void Report_SaveDeviceReport(IWorkbook wb, int devIdx, string fileName)
        {
            string[] devSheets = { "变送器参数", "校准参数", "测试参数", "校准任务", "校准结果" };
            string[] testSheets = { "电流测试-CH" + (devIdx + 1), "压力测试-CH" + (devIdx + 1) };
            try
            {
                IWorkbook report = new XSSFWorkbook();
                foreach (string name in devSheets)
                {
                    ISheet srcSheet = wb.GetSheet(name);
                    ISheet dstSheet = report.CreateSheet(name);
                    Report_CopyRow(srcSheet.GetRow(0), dstSheet, 0);
                    // 校准任务 has a single row shared by all devices.
                    Report_CopyRow(srcSheet.GetRow(name == "校准任务" ? 1 : devIdx + 1), dstSheet, 1);
                }
                foreach (string name in testSheets)
                {
                    ISheet srcSheet = wb.GetSheet(name);
                    ISheet dstSheet = report.CreateSheet(name);
                    for (int rowIdx = 0; rowIdx <= srcSheet.LastRowNum; rowIdx++)
                    {
                        Report_CopyRow(srcSheet.GetRow(rowIdx), dstSheet, rowIdx);
                    }
                }
                FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                report.Write(fileStream);
                fileStream.Close();
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_SaveDeviceReport: " + e.Message, false);
            }
        }

        private void Report_CopyRow(IRow srcRow, ISheet dstSheet, int dstRowIdx)
        {
            IRow dstRow = dstSheet.CreateRow(dstRowIdx);
            if (srcRow == null)
            {
                return;
            }
            foreach (ICell cell in srcRow.Cells)
            {
                ICell dstCell = dstRow.CreateCell(cell.ColumnIndex);
                switch (cell.CellType)
                {
                case CellType.Numeric:
                    dstCell.SetCellValue(cell.NumericCellValue);
                    break;
                case CellType.Boolean:
                    dstCell.SetCellValue(cell.BooleanCellValue);
                    break;
                default:
                    dstCell.SetCellValue(cell.ToString());
                    break;
                }
            }
        }
        #endregion

        #region 校准数据写入

        /// <summary>
        /// 保存校准-用时
        /// </summary>
        private int TaskCalibDataSaveTime()
        {
            int time = 0;

            if (PubData.Option.calibCurrent || PubData.Option.calibPres)
            {
                time = PubData.deviceNum * 10;
            }
            PubData.Seconds.saveCalibData = time;
            Log_AppendLog("[用时->保存校准]-> " + time, true);
            return time;
        }

        /// <summary>
        /// Clears the shared buffer before a device's calibration data is built. Each build*
        /// method then fills it from offset 0 and returns the length, so a packet must be sent
        /// before the next one is built.
        /// </summary>
        private void dataInit()
        {
            Array.Clear(mCalibDataBuf, 0, mCalibDataBuf.Length);
        }

        /// <summary>
        /// Cmd201 (电流校准, 温度校准点及对应AD): count, then per temperature the set point (float) and
        /// the chip temperature raw value (int32). For example 3 points give 1 + 3 * 8 = 25 bytes.
        /// </summary>
        private byte buildACalibTData(byte tempNum)
        {
            return buildTempPoints(tempNum, mCalibData[mRunningData.devIdx].calibChipTemp);
        }

        /// <summary>
        /// Shared by Cmd201 and Cmd211: count, then per temperature the set point (float) and the
        /// device's raw value at it (int32).
        /// </summary>
        private byte buildTempPoints(byte tempNum, int[] raw)
        {
            byte len = 0;

            mCalibDataBuf[len++] = tempNum;
            for (int t = 0; t < tempNum; t++)
            {
                Hart.HART_PutFloat(mCalibDataBuf, len, PubData.Calib.temp[t]);
                len += 4;
                Hart.HART_PutInt32(mCalibDataBuf, len, raw[t]);
                len += 4;
            }
            return len;
        }

        /// <summary>
        /// Cmd203 (电流校准点): count, then the set currents as floats.
        /// </summary>
        private byte buildACalibAData()
        {
            byte len = 0;

            mCalibDataBuf[len++] = PubData.Calib.currentNum;
            for (int a = 0; a < PubData.Calib.currentNum; a++)
            {
                Hart.HART_PutFloat(mCalibDataBuf, len, PubData.Calib.current[a]);
                len += 4;
            }
            return len;
        }

        /// <summary>
        /// Cmd205 (实测电流, one temperature): temperature index, count, then the measured currents
        /// as floats in set point order.
        /// </summary>
        private byte buildTACalibData(byte tempIdx)
        {
            PubData.CalibData data = mCalibData[mRunningData.devIdx];
            byte len = 0;

            mCalibDataBuf[len++] = tempIdx;
            mCalibDataBuf[len++] = PubData.Calib.currentNum;
            for (int a = 0; a < PubData.Calib.currentNum; a++)
            {
                Hart.HART_PutFloat(mCalibDataBuf, len, data.calibCurrent[tempIdx, a]);
                len += 4;
            }
            return len;
        }

        /// <summary>
        /// Cmd211 (压力校准, 温度信息): count, then per temperature the set point (float) and the
        /// sensor temperature ADC (TAD, int32).
        /// </summary>
        private byte buildTCalibData(byte tempNum)
        {
            return buildTempPoints(tempNum, mCalibData[mRunningData.devIdx].calibSenTempAdc);
        }

        /// <summary>
        /// Cmd213 (压力信息): count, then the pressure points of the device's plan as floats.
        /// </summary>
        private byte buildPCalibData(byte devIdx)
        {
            int planID = PubData.DeviceData.planID[devIdx];
            byte len = 0;

            mCalibDataBuf[len++] = PubData.Calib.presNum[planID];
            for (int p = 0; p < PubData.Calib.presNum[planID]; p++)
            {
                Hart.HART_PutFloat(mCalibDataBuf, len, PubData.Calib.pressure[planID, p]);
                len += 4;
            }
            return len;
        }

        /// <summary>
        /// Cmd215 (压力AD, one temperature): temperature index, count, then the PADs (int32) in
        /// pressure point order.
        /// </summary>
        private byte buildTPCalibData(byte tempIdx)
        {
            PubData.CalibData data = mCalibData[mRunningData.devIdx];
            int planID = PubData.DeviceData.planID[mRunningData.devIdx];
            byte len = 0;

            mCalibDataBuf[len++] = tempIdx;
            mCalibDataBuf[len++] = PubData.Calib.presNum[planID];
            for (int p = 0; p < PubData.Calib.presNum[planID]; p++)
            {
                Hart.HART_PutInt32(mCalibDataBuf, len, data.calibPresAdc[tempIdx, p]);
                len += 4;
            }
            return len;
        }
        #endregion
    }
}
