/*
 * Runs the factory pressure test, turns its readings into OK/NG results and Excel reports, and
 * sets up the current-calibration table. FTestPressTest is a step machine over mRunningData: each
 * call sets or waits for one test pressure, or records the averaged current into the U_A/D_A
 * columns of the test table, first going up through the test points and then coming back down.
 * ReportCalcMistake reads those columns back, works out the error and up/down difference at each
 * point, and writes the results; ReportSaveReport saves the table to a dated .xlsx with NPOI. The
 * TestReport methods fill one copy of test_template.xlsx per device through Spire.Xls, by scanning
 * the template for label cells. The data comes either from a workbook read by loadTestData or from
 * live calibration data, and CurrentCalibInit builds the bound grid table and starts a background
 * worker.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Data;
using System.Net.NetworkInformation;
using System.Management;
using System.Globalization;

using Modbus.Device;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.LinearAlgebra.Factorization;
using DevExpress;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.Data.Mask;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using FluentFTP;

using Spire.Xls;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;

using FenvoVel;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        #region Factory Test
        /// <summary>
        /// Handles only the step held in mRunningData.curStep and then returns, with no loop of its
        /// own, so the test moves forward only if this method is called again. Step 0 sets the
        /// target pressure (or asks the operator for it), step 1 waits for it, step 2 logs the
        /// reading and goes back to step 1, and step 3 does nothing. The direction field picks the
        /// upward (0) or downward (1) stroke.
        /// </summary>
        public void FTestPressTest()
        {
            float pres;
            string col;

            switch (mRunningData.curStep)
            {
                case 0:
                    {
                        // When presIdx has passed the last test point, the current stroke is
                        // finished and the else branch below switches direction or ends the task.
                        if(mRunningData.presIdx < PubData.FACTORY_TEST_POINT_NUM)
                        {
                            // 压力设定
                            if(mRunningData.direction == 0)
                            {
                                // Upward stroke: the points are used in table order, starting from
                                // testPoint[0].
                                pres = PubData.FactoryParam.testPoint[mRunningData.presIdx];
                                Log_AppendLog("[上行程]->设置压力：" + pres.ToString(PubData.Check.cpcAccuracy), true);
                            }
                            else
                            {
                                // Downward stroke: the points are used from the end. With five
                                // points, presIdx 0 gives testPoint[4] and presIdx 4 gives
                                // testPoint[0], so the pressures are visited in reverse.
                                pres = PubData.FactoryParam.testPoint[PubData.FACTORY_TEST_POINT_NUM - 1 - mRunningData.presIdx];
                                Log_AppendLog("[下行程]->设置压力：" + pres.ToString(PubData.Check.cpcAccuracy), true);
                            }

                            // Manual mode spreads over many calls. The first call shows the prompt
                            // and sets bWaitUserConfirm, and later calls poll bUserConfirmed.
                            // Nothing in this method sets bUserConfirmed to true, so the
                            // confirmation has to come from elsewhere.
                            if (mRunningData.bPresManualCtrl)
                            {
                                if (mRunningData.bWaitUserConfirm == false)
                                {
                                    // The wait flag is set before the message box is shown, so the
                                    // next call goes to the polling branch instead of prompting
                                    // again.
                                    mRunningData.bWaitUserConfirm = true;
                                    mRunningData.bUserConfirmed = false;
                                    Log_AppendLog("等待用户设定压力......", true);
                                    // The target is kept in cpcPres so that the prompt and the
                                    // later confirmation log both show the same value at three
                                    // decimals.
                                    mRunningData.cpcPres = pres;
                                    MessageBoxUser(0, "请将压力设置为：" + mRunningData.cpcPres.ToString("F3") + " kPa，等待稳定后点击‘确定’");
                                }
                                else
                                {
                                    if (mRunningData.bUserConfirmed)
                                    {
                                        mRunningData.bWaitUserConfirm = false;
                                        mRunningData.curStep++;
                                        mRunningData.steadyCnt = 0;

                                        // Once the operator confirms, the requested pressure is
                                        // stored as the last value together with a timestamp and
                                        // marked steady. The pressure entered is taken as the
                                        // reached value, because no reading is taken here.
                                        mRunningData.lastValue = mRunningData.cpcPres;
                                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                                        mRunningData.presSteady = true;

                                        Log_AppendLog("用户已确认压力稳定->" + mRunningData.cpcPres.ToString("F3"), true);
                                    }
                                    else
                                    {
                                        // While the operator has not confirmed, each call switches
                                        // the alarm LEDs to one pattern, sleeps 500 ms and
                                        // switches them to another. This blocks the calling thread
                                        // for half a second on every poll.
                                        CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, true, false, true);
                                        Thread.Sleep(500);
                                        CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
                                    }
                                }
                            }
                            else
                            {
                                // Automatic mode passes the target to FTestSetPressure. This
                                // branch leaves curStep where it is.
                                FTestSetPressure(pres);
                            }
                        }
                        else
                        {
                            // At the end of the upward stroke, presIdx goes back to 0 and
                            // direction becomes 1, so the next call begins the downward stroke at
                            // the top point. After the downward stroke, curTask is advanced and
                            // the pressure test ends.
                            if(mRunningData.direction == 0)
                            {
                                mRunningData.presIdx = 0;
                                mRunningData.direction = 1; // 进行下行程测试
                                Log_AppendLog("改变行程方向", true);
                            }
                            else
                            {
                                mRunningData.curTask++;
                            }
                        }
                    }
                    break;
                case 1: //等待达到目标压力
                    // Works out the same target as step 0 from direction and presIdx, so the
                    // pressure waited on matches the one that was set.
                    if(mRunningData.direction == 0)
                    {
                        pres = PubData.FactoryParam.testPoint[mRunningData.presIdx];
                    }
                    else
                    {
                        pres = PubData.FactoryParam.testPoint[PubData.FACTORY_TEST_POINT_NUM - 1 - mRunningData.presIdx];
                    }
                    
                    // TestWaitPress decides when the target counts as reached. Until it returns
                    // true, curStep stays at 1 and each call checks again.
                    if (TestWaitPress(pres))
                    {
                        mRunningData.curStep++;
                    }
                    break;
                case 2:
                    {
                        if(mRunningData.direction == 0)
                        {
                            // Upward readings go to U_A1..U_AN in point order.
                            col = "U_A" + (mRunningData.presIdx + 1);
                        }
                        else
                        {
                            // Downward column numbers count down, so each column matches the same
                            // pressure as its upward one. With five points, presIdx 0 on the way
                            // down uses testPoint[4] and writes D_A5, the partner of U_A5.
                            // ReportCalcMistake relies on this pairing.
                            col = "D_A" + (PubData.FACTORY_TEST_POINT_NUM - mRunningData.presIdx);
                        }
                        // The channel is logged as devIdx + 1, one-based, while
                        // FTestUpdateDataTable takes the zero-based row index.
                        Log_AppendLog("记录测试数据，通道：" + (mRunningData.devIdx + 1) + ", A：" + mRunningData.currentAvg.ToString("F3"), true);
                        FTestUpdateDataTable(mRunningData.devIdx, col, mRunningData.currentAvg.ToString("F3"), false);

                        // curStep goes back to 1 instead of 0, so the pressure target is kept and
                        // the next reading is taken at the same pressure. The counter and both
                        // timestamps are reset so that the next wait starts fresh.
                        mRunningData.totalCnt = 0;
                        mRunningData.curStep = 1;//循环执行
                        mRunningData.lastLogTimestamp = Common.GetTimeStampSeconds();
                        mRunningData.lastTimestamp = Common.GetTimeStampSeconds();
                        mRunningData.bSwNextChannel = true;// 偷偷改为直接采集下一个通道
                    }
                    break;
                case 3:
                    break;
            }
        }
        #endregion
        #region Generate Report
        /// <summary>
        /// Works out per-point error and hysteresis for each selected device row and judges it OK
        /// or NG. For point j, the U_A j and D_A j readings each have the expected current
        /// FactoryParam.current[j-1] subtracted. err j is whichever signed deviation is larger in
        /// size, and diff j is the absolute up/down gap. The largest of each over all points goes
        /// into maxErr and maxDiff.
        /// </summary>
        public void ReportCalcMistake()
        {
            float maxE = 0;
            float maxDif = 0;
            float curE = 0;
            float curDif = 0;
            float curd1 = 0;
            float curd2 = 0;
            DataRow dr;

            for(int i=0; i<mTestDataTable.Rows.Count; i++)
            {
                // PubData.DeviceData.select is indexed by table row, so the rows must stay in
                // device order.
                if(PubData.DeviceData.select[i] == false)
                {
                    continue;
                }

                dr = mTestDataTable.Rows[i];
                maxE = 0;
                maxDif = 0;
                for (int j=1; j<=PubData.FACTORY_TEST_POINT_NUM; j++)
                {
                    // Both are reset for each point, so the comparisons below just pick the larger
                    // of the two deviations. Example: expected 4.000, up 4.012, down 3.995 gives
                    // curd1 0.012 and curd2 -0.005, so curE is 0.012 and curDif is 0.017.
                    curE = 0;
                    curDif = 0;
                    string tempStr;
                    tempStr = "U_A" + j;
                    // If the cell does not parse, TryParse sets curd1 to 0, so an empty reading
                    // counts as a deviation of minus the expected current.
                    float.TryParse(dr[tempStr].ToString(), out curd1);
                    curd1 -= PubData.FactoryParam.current[j - 1];
                    tempStr = "D_A" + j;
                    float.TryParse(dr[tempStr].ToString(), out curd2);
                    curd2 -= PubData.FactoryParam.current[j - 1];

                    if(Math.Abs(curd1) > Math.Abs(curE))
                    {
                        curE = curd1;
                    }

                    if(Math.Abs(curd2) > Math.Abs(curE))
                    {
                        curE = curd2;
                    }

                    if( Math.Abs(curd1-curd2) >= curDif )
                    {
                        curDif = Math.Abs(curd1 - curd2);
                    }

                    // The err and diff columns are written as text in the cpcAccuracy number
                    // format, the same format used for the other pressure values in this file.
                    dr["err"+j] = curE.ToString(PubData.Check.cpcAccuracy);
                    dr["diff"+j] = curDif.ToString(PubData.Check.cpcAccuracy);

                    if (Math.Abs(curE) > Math.Abs(maxE))
                    {
                        maxE = curE;
                    }
                    if (Math.Abs(curDif) > Math.Abs(maxDif))
                    {
                        maxDif = curDif;
                    }
                }
                // 误差 不确定性
                dr["maxErr"] = maxE.ToString(PubData.Check.cpcAccuracy);
                dr["maxDiff"] = maxDif.ToString(PubData.Check.cpcAccuracy);
                // The limit is requiredAccuracy times 16, the 4–20 mA span that the report methods
                // below also use. For example, requiredAccuracy 0.001 gives 0.016 mA, so a maxE of
                // -0.0152, which rounds to 0.015, is OK and 0.0172 is NG. The rounding to three
                // decimals is done before the comparison.
                if (Math.Round(Math.Abs(maxE), 3) <= PubData.FactoryParam.requiredAccuracy * 16 )
                {
                    FTestUpdateDataTable(i, "result", "OK", false);
                }
                else
                {
                    FTestUpdateDataTable(i, "result", "NG", false);
                }
            }
        }

        /// <summary>
        /// Saves the whole test table as one sheet. The path is prjPath +
        /// "&lt;yyyy-MM-dd&gt;_Test\Test-&lt;HHmmss&gt;-(&lt;LRV&gt;~&lt;URV&gt;).xlsx". Because
        /// the parts are simply joined, prjPath must end with a path separator. With LRV 0, URV 100
        /// and format F2 at 14:05:09, the file name is Test-140509-(0.00~100.00).xlsx.
        /// </summary>
        private void ReportSaveReport(string prjPath)
        {
            IWorkbook workbook;
            string savePath;
            // The invariant culture keeps the folder name in the same digit format whatever the
            // machine's locale.
            string folderName = DateTime.Now.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo) + "_Test";

            savePath = prjPath + folderName + "\\Test-" + DateTime.Now.ToString("HHmmss", DateTimeFormatInfo.InvariantInfo) + 
                "-(" + PubData.FactoryParam.LRV.ToString(PubData.Check.cpcAccuracy) + "~" + 
                PubData.FactoryParam.URV.ToString(PubData.Check.cpcAccuracy) + ").xlsx";

            // Creates the dated folder on the first save of the day, and later saves reuse it.
            if (!Directory.Exists(prjPath + folderName))
            {
                Directory.CreateDirectory(prjPath + folderName);
            }

            workbook = new XSSFWorkbook();
            DataRow dr;

            // 创建Sheet
            ISheet sheet = workbook.CreateSheet("测试报告");

            // 创建头部Row
            IRow headerRow = sheet.CreateRow(0);
            // The header text comes from the testDataList grid columns at the same index as the
            // table columns, so the grid must have at least as many columns, in the same order.
            for (int i = 0; i < mTestDataTable.Columns.Count; i++)
            {
                headerRow.CreateCell(i).SetCellValue(testDataList.Columns[i].HeaderText);
            }

            // 写入数据
            for (int m = 0; m < mTestDataTable.Rows.Count; m++)
            {
                IRow dataRow = sheet.CreateRow(m + 1);
                dr = mTestDataTable.Rows[m];
                for (int k = 0; k < mTestDataTable.Columns.Count; k++)
                {
                    // Every value is written as a text cell, including numbers and the OK/NG
                    // result.
                    dataRow.CreateCell(k).SetCellValue(dr[k].ToString());
                }
            }
            // Any exception while writing is dropped. In that case no completion log is written
            // and SetReportPath is not called, so the report path is only recorded after a
            // successful write.
            try
            {
                // 写入报表
                FileStream Fs = new FileStream(savePath, FileMode.Create);
                workbook.Write(Fs);
                Fs.Close();
                Log_AppendLog("出厂测试完成，生成报告：" + savePath, true);
                mObjFactory.SetReportPath(savePath);
            }
            catch { ;}
        }
        #endregion
        #region Test Report
        /// <summary>
        /// Gives mTestInfo new arrays sized by the fixed maximums. loadTestData fills them, and the
        /// counts stay 0 until it does. actual is indexed as [device, temperature, pressure].
        /// </summary>
        private void TestReportInit()
        {
            mTestInfo = new TestReportInfo();
            mTestInfo.deviceNum = 0;
            mTestInfo.tempNum = 0;
            mTestInfo.PressNum = 0;
            mTestInfo.chNo = new int[PubData.DEVICE_MAX_NUM];   // 设备通道号
            mTestInfo.select = new bool[PubData.DEVICE_MAX_NUM];   // 设备是否选中
            mTestInfo.deviceSN = new string[PubData.DEVICE_MAX_NUM];    // 设备序列号
            mTestInfo.tempVal = new float[PubData.CALIB_TEMP_NUM];   // 检测温度
            mTestInfo.pressVal = new float[PubData.CALIB_PRES_NUM];   // 检测压力
            mTestInfo.actual = new float[PubData.DEVICE_MAX_NUM, PubData.CALIB_TEMP_NUM, PubData.CALIB_PRES_NUM];  // 检测电流
        }

        /// <summary>
        /// Returns how many cells a merged range covers, or 1 for an unmerged cell. The report
        /// fillers use it to step j from a label cell to the value cell that follows it.
        /// </summary>
        private int excelColumnsCount(Spire.Xls.CellRange mergeArea)
        {
            int count = 1;
            if (mergeArea != null)
            {
                count = mergeArea.Count;
            }
            return count;
        }

        /// <summary>
        /// Fills mTestInfo from a saved calibration workbook by finding columns by their header
        /// text in row 0 and reading the values from the rows below. It returns false when the
        /// "压力测试" (pressure test) flag is not true, and also on any exception, such as a missing
        /// sheet, row or cell.
        /// </summary>
        private bool loadTestData(string filePath)
        {
            bool Ret = true;
            ISheet sheet;
            IRow rowSheet, rowData;
            int rowStart = 0;

            try
            {
                IWorkbook workbook;
                // The stream is closed once XSSFWorkbook has read the whole file, and also when the
                // file is no workbook. FileShare.ReadWrite lets a file that is still open elsewhere
                // be read.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    workbook = new XSSFWorkbook(fs);		//xls版本不同，实现方法也不同
                }

                // In the "校准任务" (calibration task) sheet, the pressure-test flag sits under its
                // header in row 1. TryParse sets the flag to false when the text is not a boolean,
                // and the load then stops below.
                sheet = workbook.GetSheet("校准任务");
                rowSheet = sheet.GetRow(0);
                for (int i=0; i< rowSheet.Cells.Count; i++)
                {
                    if(rowSheet.GetCell(i).ToString().Equals("压力测试"))
                    {
                        rowData = sheet.GetRow(1);
                        bool.TryParse(rowData.GetCell(i).ToString(), out mTestInfo.pressTest);
                        break;
                    }
                }
                if (!mTestInfo.pressTest)
                {
                    return false;
                }

                sheet = workbook.GetSheet("变送器参数");
                rowSheet = sheet.GetRow(0);
                for (int i=0; i<rowSheet.Cells.Count; i++)
                {
                    // "传感器上限" (sensor upper limit) is read from the found column as URV, and LRV
                    // is taken from the next column to the right, so the two headers must stay
                    // side by side.
                    if(rowSheet.GetCell(i).ToString().Equals("传感器上限"))
                    {
                        rowData = sheet.GetRow(1);
                        float.TryParse(rowData.GetCell(i).ToString(), out mTestInfo.URV);
                        float.TryParse(rowData.GetCell(i+1).ToString(), out mTestInfo.LRV);
                        break;
                    }
                }

                sheet = workbook.GetSheet("测试参数");
                rowSheet = sheet.GetRow(0);     //标题行
                rowData = sheet.GetRow(1);      //数据行
                // In the "测试参数" (test parameters) sheet, each count cell is followed by that many
                // value cells in the same row. Example: with the temperature count 2 in cell 0,
                // temperatures are read from cells 1 and 2, and i += 2 followed by the loop's ++
                // moves i to cell 3. A count larger than the array size throws, and the method
                // then returns false.
                for (int i = 0; i < rowSheet.Cells.Count; i++)
                {
                    if (rowSheet.GetCell(i).ToString().Equals("温度测试点数"))
                    {
                        int.TryParse(rowData.GetCell(i).ToString(), out mTestInfo.tempNum);
                        rowStart = i + 1;
                        for (int k = 0; k < mTestInfo.tempNum; k++)
                        {
                            float.TryParse(rowData.GetCell(rowStart + k).ToString(), out mTestInfo.tempVal[k]);
                        }
                        i += mTestInfo.tempNum; 
                    }
                    else if (rowSheet.GetCell(i).ToString().Equals("压力测试点数"))
                    {
                        int.TryParse(rowData.GetCell(i).ToString(), out mTestInfo.PressNum);
                        rowStart = i + 1;
                        for (int k = 0; k < mTestInfo.PressNum; k++)
                        {
                            float.TryParse(rowData.GetCell(rowStart + k).ToString(), out mTestInfo.pressVal[k]);
                        }
                        // Reading stops after the pressure values, so any columns after them are
                        // not read.
                        break;
                    }
                }

                sheet = workbook.GetSheet("校准结果");
                // LastRowNum is the zero-based index of the last row. With the header in row 0, it
                // equals the number of device rows: a header plus four devices gives 4.
                mTestInfo.deviceNum = (byte)sheet.LastRowNum;
                rowSheet = sheet.GetRow(0);
                // In the "校准结果" (calibration result) sheet, the select, channel and serial-number
                // columns are each read for every device row. The loop stops at "变送器序列号"
                // (transmitter serial number), so the other two headers must come before it or
                // they are never read.
                for (int i=0; i<rowSheet.Cells.Count; i++)
                {
                    if(rowSheet.GetCell(i).ToString().Equals("选择"))
                    {
                        for(int j=0; j<mTestInfo.deviceNum; j++)
                        {
                            rowData = sheet.GetRow(j + 1);
                            bool.TryParse(rowData.GetCell(i).ToString(), out mTestInfo.select[j]);
                        }
                    }
                    else if(rowSheet.GetCell(i).ToString().Equals("通道"))
                    {
                        for (int j = 0; j < mTestInfo.deviceNum; j++)
                        {
                            rowData = sheet.GetRow(j + 1);
                            int.TryParse(rowData.GetCell(i).ToString(), out mTestInfo.chNo[j]);
                        }
                    }
                    else if (rowSheet.GetCell(i).ToString().Equals("变送器序列号"))
                    {
                        for (int j = 0; j < mTestInfo.deviceNum; j++)
                        {
                            rowData = sheet.GetRow(j + 1);
                            mTestInfo.deviceSN[j] = rowData.GetCell(i).ToString();
                        }
                        break;
                    }
                }

                // Only selected devices are read, each from the sheet "压力测试-CH<channel>".
                // Unselected devices keep all-zero readings in actual.
                for (int i = 0; i < mTestInfo.deviceNum; i++)
                {
                    if (!mTestInfo.select[i])
                    {
                        continue;
                    }
                    sheet = workbook.GetSheet("压力测试-CH" + mTestInfo.chNo[i]);
                    rowSheet = sheet.GetRow(0);
                    for (int j = 0; j < rowSheet.Cells.Count; j++)
                    {
                        if (rowSheet.GetCell(j).ToString().Equals("实测电流"))
                        {
                            // The "实测电流" (measured current) column lists readings by temperature
                            // first, starting at row 1, so the reading for temperature k and
                            // pressure n is in row 1 + k*PressNum + n. With five pressures,
                            // temperature 1 at pressure 0 is in row 6. A missing row counts as 0.
                            rowStart = 1;
                            for (int k=0; k< mTestInfo.tempNum; k++)
                            {                                
                                for (int n = 0; n < mTestInfo.PressNum; n++)
                                {
                                    rowData = sheet.GetRow(rowStart);
                                    if(rowData != null)
                                    {
                                        float.TryParse(rowData.GetCell(j).ToString(), out mTestInfo.actual[i, k, n]);
                                    }
                                    else
                                    {
                                        mTestInfo.actual[i, k, n] = 0;
                                    }
                                    rowStart++;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch
            {
                Ret = false;
            }
            
            return Ret;
        }

        /// <summary>
        /// Makes one report workbook per loaded device from test_template.xlsx in mRunDir. The
        /// first sheet is scanned cell by cell; when a label is found, j moves past the label's
        /// merged width to the value cell. The value is then written at that position in every
        /// device's sheet, so all the copies keep the template's layout. The method returns false
        /// on any exception, after closing the wait dialog.
        /// </summary>
        private bool testGenReport(string prjPath)
        {
            bool Ret = true;
            string dstFile = mRunDir + "test_template.xlsx";
            Workbook[] wb;
            Worksheet[] worksheet;
            int tempij;
            int curTemp = 0;
            float curErr, maxErr, setVal;
            WaitDlg mWait = new WaitDlg("生成报告...");
            mWait.Wait_Start(mWait);
            try
            {
                wb = new Workbook[mTestInfo.deviceNum];
                worksheet = new Worksheet[mTestInfo.deviceNum];
                for (int i = 0; i < mTestInfo.deviceNum; i++)
                {
                    wb[i] = new Workbook();
                    wb[i].LoadFromFile(dstFile);
                    worksheet[i] = wb[i].Worksheets[0];
                }

                // 填报告
                for (int i=0; i<worksheet[0].Rows.Length; i++)
                {
                    // j is moved forward inside each branch instead of in the for header, because
                    // label cells can be merged across several columns.
                    for(int j = 0; j < worksheet[0].Columns.Length; )
                    {
                        string tempStr = worksheet[0].Rows[i].Columns[j].Value;
                        if (tempStr.Contains("产品编号"))
                        {
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k=0; k < worksheet.Length; k++)
                            {
                                // The leading apostrophe makes Excel keep the serial number as
                                // text instead of turning it into a number.
                                worksheet[k].Rows[i].Columns[j].Value = "'" + mTestInfo.deviceSN[k];
                            }                            
                        }
                        else if (tempStr.Contains("工作量程"))
                        {
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                worksheet[k].Rows[i].Columns[j].Value = mTestInfo.LRV.ToString("F1") + "~" + mTestInfo.URV.ToString("F1") + "kPa";
                            }
                        }
                        else if (tempStr.Contains("检测温度"))
                        {
                            // Once every temperature has been used, break leaves the rest of this
                            // template row unscanned, so the extra temperature blocks stay blank.
                            if (curTemp >= mTestInfo.tempNum)
                            {
                                break;
                            }
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                // curTemp is only advanced after a "检测值" (test value) block, so
                                // each temperature label must come before its own block in the
                                // template.
                                worksheet[k].Rows[i].Columns[j].Value = mTestInfo.tempVal[curTemp].ToString("F1");
                            }
                        }
                        else if (tempStr.Contains("检测值"))
                        {
                            if (curTemp >= mTestInfo.tempNum)
                            {
                                break;
                            }
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            // A "检测值" block uses five template rows starting at i: pressure,
                            // expected current, measured current, error, and then the maximum
                            // error as a percentage of span in row i+4. tempij keeps the first
                            // value column so that each device starts again from it.
                            tempij = j;
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                maxErr = 0;
                                for (int p = 0; p < mTestInfo.PressNum; p++)
                                {
                                    worksheet[k].Rows[i]
                                        .Columns[j].Value = mTestInfo.pressVal[p].ToString("F3");
                                    // Maps pressure linearly onto 4–20 mA over LRV..URV. With LRV
                                    // 0 and URV 100, a pressure of 50 gives 50/100*16 + 4 =
                                    // 12.000.
                                    setVal = (float)((mTestInfo.pressVal[p] - mTestInfo.LRV) / (mTestInfo.URV - mTestInfo.LRV) * 16.0 + 4.0);
                                    worksheet[k].Rows[i + 1]
                                           .Columns[j].Value = setVal.ToString("F3");
                                    worksheet[k].Rows[i + 2]
                                        .Columns[j].Value = mTestInfo.actual[k, curTemp, p].ToString("F3");
                                    curErr = mTestInfo.actual[k, curTemp, p] - setVal;
                                    worksheet[k].Rows[i + 3]
                                        .Columns[j].Value = curErr.ToString("F3");
                                    // Each pressure column is placed according to the merge width
                                    // in the template's pressure row, so the value columns follow
                                    // the template's spacing.
                                    j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);

                                    if (Math.Abs(curErr) > Math.Abs(maxErr))
                                    {
                                        maxErr = curErr;
                                    }
                                }
                                j = tempij;
                                worksheet[k].Rows[i + 4]
                                        .Columns[j].Value = (maxErr * 100.0 / 16.0).ToString("F2");
                            }
                            // Skips the four data rows just filled, so they are not scanned for
                            // labels, and the next block uses the next temperature.
                            i += 4;
                            curTemp++;
                        }
                        else if (tempStr.Contains("检测日期"))
                        {
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                worksheet[k].Rows[i]
                                    .Columns[j].Value = DateTime.Now.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        else
                        {
                            // 其他情况
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                        }
                    }
                }

                string curDate = DateTime.Now.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
                string savePath; // 保存路径
                for (int i=0; i< worksheet.Length; i++)
                {
                    if (mTestInfo.select[i] == false)
                    {
                        continue;
                    }
                    // Only selected devices are saved. A device with an empty serial number is
                    // named by its one-based index, for example 3.xlsx, inside "<date>-Report"
                    // under prjPath.
                    if (mTestInfo.deviceSN[i] == "")
                    {
                        savePath = prjPath + curDate + "-Report\\" + (i + 1) + ".xlsx";
                    }
                    else
                    {
                        savePath = prjPath + curDate + "-Report\\" + mTestInfo.deviceSN[i] + ".xlsx";
                    }
                    wb[i].SaveToFile(savePath);
                }
                mWait.Wait_End();
                MessageBox.Show("测试报告已生成，路径：" + prjPath + curDate + "-Report");
            }
            catch
            {
                Ret = false;
                mWait.Wait_End();
            }
            return Ret;
        }

        /// <summary>
        /// Lets the operator pick a saved workbook and then builds reports from it. It returns
        /// false if the dialog is cancelled, with no message, and also if loading or generation
        /// fails, after showing a failure message.
        /// </summary>
        private bool TestReportGenFromFile(string prjPath)
        {
            bool Ret = true;
            OpenFileDialog dialog = new OpenFileDialog();
            // The wait dialog only covers loading, and testGenReport opens its own while it
            // writes.
            dialog.InitialDirectory = prjPath;//注意这里写路径时要用c:\\而不是c:\       
            dialog.Filter = "文件|*.xlsx";
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                WaitDlg mWait = new WaitDlg("加载数据...");
                mWait.Wait_Start(mWait);
                Ret = loadTestData(dialog.FileName);
                mWait.Wait_End();
                if (Ret)
                {
                    Ret = testGenReport(prjPath);
                }
                if (!Ret)
                {
                    MessageBox.Show("生成测试报告失败。");
                }
            }
            else
            {
                Ret = false;
            }
            return Ret;
        }
        /// <summary>
        /// Works like testGenReport but takes its data from the live calibration state: one
        /// template copy per row of mCalibDataTable, with the range, pressures and point count of
        /// the plan that each device's planID chooses. The measured currents come from
        /// mCalibData[k].testP2A[temperature, pressure]. Any exception closes the wait dialog
        /// without a message and without a return value.
        /// </summary>
        private void TestReportGen(string prjPath)
        {
            string dstFile = mRunDir + "test_template.xlsx";
            Workbook[] wb;
            Worksheet[] worksheet;
            DataRow dr;
            int tempij;
            int curTemp = 0;
            float curErr, maxErr; 
            byte dbi;
            WaitDlg mWait = new WaitDlg("生成报告...");
            mWait.Wait_Start(mWait);

            try
            {
                wb = new Workbook[mCalibDataTable.Rows.Count];
                worksheet = new Worksheet[mCalibDataTable.Rows.Count];
                for (int i = 0; i < mCalibDataTable.Rows.Count; i++)
                {
                    wb[i] = new Workbook();
                    wb[i].LoadFromFile(dstFile);
                    worksheet[i] = wb[i].Worksheets[0];
                }

                // 填报告
                for (int i = 0; i < worksheet[0].Rows.Length; i++)
                {
                    for (int j = 0; j < worksheet[0].Columns.Length; )
                    {
                        string tempStr = worksheet[0].Rows[i].Columns[j].Value;
                        if (tempStr.Contains("产品编号"))
                        {
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                dr = mCalibDataTable.Rows[k];
                                worksheet[k].Rows[i].Columns[j].Value = "'" + dr["SN"].ToString();
                            }
                        }
                        else if (tempStr.Contains("工作量程"))
                        {
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                // Devices can belong to different plans, so the range text is
                                // worked out for each sheet from that device's LRL and URL.
                                dbi = PubData.DeviceData.planID[k];
                                worksheet[k].Rows[i].Columns[j].Value = PubData.Param.LRL[dbi].ToString("F1") + "~" + PubData.Param.URL[dbi].ToString("F1") + "kPa";
                            }
                        }
                        else if (tempStr.Contains("检测温度"))
                        {
                            if (curTemp >= PubData.Test.tempNum)
                            {
                                break;
                            }
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                worksheet[k].Rows[i].Columns[j].Value = PubData.Test.temp[curTemp].ToString("F1");
                            }
                        }
                        else if (tempStr.Contains("检测值"))
                        {
                            if (curTemp >= PubData.Test.tempNum)
                            {
                                break;
                            }
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            tempij = j;
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                dbi = PubData.DeviceData.planID[k];
                                maxErr = 0;
                                // Writes at most five pressure columns, and fewer when the
                                // device's plan has fewer points. Sheets in one workbook set can
                                // therefore hold different numbers of filled columns.
                                for (int p = 0; p < 5; p++)
                                {
                                    if (p < PubData.Test.presNum[dbi])
                                    {
                                        worksheet[k].Rows[i]
                                            .Columns[j].Value = PubData.Test.pressure[dbi, p].ToString("F3");

                                        // Uses the same 4–20 mA mapping as testGenReport, with the
                                        // device's own plan range: with LRL 0 and URL 200, a
                                        // pressure of 50 gives 8.000.
                                        float setVal = (float)((PubData.Test.pressure[dbi, p] - PubData.Param.LRL[dbi]) / (PubData.Param.URL[dbi] - PubData.Param.LRL[dbi]) * 16.0 + 4.0);
                                        worksheet[k].Rows[i + 1]
                                               .Columns[j].Value = setVal.ToString("F3");
                                        worksheet[k].Rows[i + 2]
                                            .Columns[j].Value = mCalibData[k].testP2A[curTemp, p].ToString("F3");
                                        curErr = mCalibData[k].testP2A[curTemp, p] - setVal;
                                        worksheet[k].Rows[i + 3]
                                            .Columns[j].Value = curErr.ToString("F3");
                                        j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);

                                        if (Math.Abs(curErr) > Math.Abs(maxErr))
                                        {
                                            maxErr = curErr;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                j = tempij;
                                worksheet[k].Rows[i + 4]
                                        .Columns[j].Value = (maxErr * 100.0 / 16.0).ToString("F2");
                            }
                            i += 4;
                            curTemp++;
                        }
                        else if (tempStr.Contains("检测日期"))
                        {
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < worksheet.Length; k++)
                            {
                                dr = mCalibDataTable.Rows[k];
                                worksheet[k].Rows[i]
                                    .Columns[j].Value = DateTime.Now.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        else
                        {
                            // 其他情况
                            j += excelColumnsCount(worksheet[0].Rows[i].Columns[j].MergeArea);
                        }
                    }
                }

                string curDate = DateTime.Now.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
                string savePath; // 保存路径
                for (int i = 0; i < worksheet.Length; i++)
                {
                    dr = mCalibDataTable.Rows[i];
                    // The bound Boolean column turns into the text "True" only when the row is
                    // selected, so rows that are unselected or empty are not saved.
                    if (dr["select"].ToString() != "True")
                    {
                        continue;
                    }
                    if (dr["SN"].ToString() == "")
                    {
                        savePath = prjPath + curDate + "-Report\\" + (i + 1) + ".xlsx";
                    }
                    else
                    {
                        savePath = prjPath + curDate + "-Report\\" + dr["SN"].ToString() + ".xlsx";
                    }
                    wb[i].SaveToFile(savePath);
                }
                mWait.Wait_End();
                MessageBox.Show("测试报告已生成，路径：" + prjPath + curDate + "-Report");
            }
            catch
            {
                mWait.Wait_End();
            }
        }
        #endregion
        #region BIAS
        /// <summary>
        /// Creates one UserCalibA per possible device and the table behind CurrentCalibList. The
        /// table has the select, channel, scan, status and version columns, the A1–A5 columns and
        /// the rA1–rA5 columns, all text except select and channel. It then starts
        /// CurrentCalibThreadFunc as a background thread, so the thread does not keep the process
        /// running when the form closes.
        /// </summary>
        private void CurrentCalibInit()
        {
            mUserCalibA = new PubData.UserCalibA[PubData.DEVICE_MAX_NUM];
            for (int i = 0; i < PubData.DEVICE_MAX_NUM; i++)
            {
                mUserCalibA[i] = new PubData.UserCalibA();
            }
            mCurrentCalibDataTable = new DataTable();
            mCurrentCalibDataTable.Columns.Add("aoCalib_Select", Type.GetType("System.Boolean"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_Ch", Type.GetType("System.Int32"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_Scan", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_Status", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_Ver", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_A1", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_A2", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_A3", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_A4", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_A5", Type.GetType("System.String"));

            mCurrentCalibDataTable.Columns.Add("aoCalib_rA1", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_rA2", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_rA3", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_rA4", Type.GetType("System.String"));
            mCurrentCalibDataTable.Columns.Add("aoCalib_rA5", Type.GetType("System.String"));

            CurrentCalibList.DataSource = mCurrentCalibDataTable;

            // The thread is started last, so mUserCalibA and the bound table already exist when
            // the thread body begins to run.
            mCurrentCalibThread = new Thread(new ThreadStart(CurrentCalibThreadFunc));
            mCurrentCalibThread.IsBackground = true;
            mCurrentCalibThread.Start();
        }
        #endregion
    }
}
