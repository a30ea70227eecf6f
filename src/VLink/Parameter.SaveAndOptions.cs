/*
 * Copies the parameter form into a workbook and into the shared PubData settings, writes that
 * workbook to disk, and keeps the form's point boxes and progress states in step with its inputs.
 * SaveData creates a workbook when none is held, calls SaveDataToWorkbook, and writes the file
 * only when that returns true. SaveDataToWorkbook fills the value row of the parameter sheet one
 * cell after another with a running counter, so the order of the writes decides the columns. It
 * parses each value into PubData as it writes it. UpdateSelectOption turns the option checkboxes
 * and point counts into per-step progress states. The TextChanged handlers regenerate evenly
 * spaced point boxes whenever a lower bound, upper bound or point count changes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO.Ports;
using System.IO;
using Spire.Xls;
using FenvoVel;
using NPOI.XSSF.UserModel;
using NPOI.XSSF.Util;
using NPOI.XSSF.UserModel.Helpers;

namespace VLink
{    
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;

    public partial class Parameter : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Writes the form values to the parameter sheet and the configuration sheet of the given
        /// workbook, loading the parsed values into PubData as it goes. Returns true only if no
        /// exception escaped. An exception stops the writes where it happens, and the PubData
        /// fields set before that point keep their new values.
        /// </summary>
        public bool SaveDataToWorkbook(IWorkbook workbook)
        {
            // The four arrays put the numbered boxes in index order so the loops below can walk
            // them. They hold 7 temperature boxes and 20 current boxes, so PubData.CALIB_TEMP_NUM
            // and CALIB_CURRENT_NUM must not exceed those counts.
            TextBox[] CalibTempTBox = new TextBox[] { calibTemp1, calibTemp2, calibTemp3, calibTemp4, calibTemp5, calibTemp6, calibTemp7 };
            TextBox[] CalibAoTBox = new TextBox[] { calibAO1, calibAO2, calibAO3, calibAO4,
                calibAO5, calibAO6, calibAO7, calibAO8, calibAO9, calibAO10, calibAO11, calibAO12, calibAO13, calibAO14, calibAO15, calibAO16, calibAO17, calibAO18, calibAO19, calibAO20 };

            TextBox[] TestTempTBox = new TextBox[] { testTemp1, testTemp2, testTemp3, testTemp4, testTemp5, testTemp6, testTemp7 };
            TextBox[] TestAoTBox = new TextBox[] { testAO1, testAO2, testAO3, testAO4, 
                testAO5, testAO6, testAO7, testAO8, testAO9, testAO10, testAO11, testAO12, testAO13, testAO14, testAO15, testAO16, testAO17, testAO18, testAO19, testAO20 };
            ISheet sheet;
            IRow row0, row1;
            bool SaveSuccess = false;
            int index;
            // k is the running position in row 1. Every value goes to row1.Cells[k++], so the
            // column a value lands in depends only on how many writes came before it.
            int k = 0;

            try
            {
                // A sheet that does not exist yet gets a header row and an empty value row with
                // one cell per header.
                sheet = workbook.GetSheet("参数");
                if (null == sheet)
                {
                    sheet = workbook.CreateSheet("参数");
                    row0 = sheet.CreateRow(0);
                    row1 = sheet.CreateRow(1);
                    for (index = 0; index < mParamFieldHead_New.Length; index++)
                    {
                        row0.CreateCell(index).SetCellValue(mParamFieldHead_New[index]);
                        row1.CreateCell(index);
                    }
                }
                else
                {
                    // An existing sheet must already have its value row. NPOI returns null for a
                    // missing row, and the count check below would then throw into the catch.
                    row1 = sheet.GetRow(1);
                }
                // Older workbooks may have fewer columns than the current header list, and a blank
                // cell may be missing from the row; the missing header and value cells are created
                // here so the positional writes below land in their own columns.
                if (row1.Cells.Count < mParamFieldHead_New.Length)
                {
                    row0 = sheet.GetRow(0);
                    // Only columns without a value cell are created, so cells already present are
                    // not touched; e.g. 40 existing cells and 55 headers creates cells 40 to 54.
                    for (index = 0; index < mParamFieldHead_New.Length; index++)
                    {
                        if (row1.GetCell(index) == null)
                        {
                            row0.CreateCell(index).SetCellValue(mParamFieldHead_New[index]);
                            row1.CreateCell(index);
                        }
                    }
                }

                //工艺参数
                PubData.Param.unitValue = PubData.GetUnitValue(paramUnit.SelectedIndex);
                //传感器类型
                row1.Cells[k++].SetCellValue(paramSensorType.Text);
                // Combo box values are stored twice: the displayed text goes to the cell and the
                // selected index, cast to a byte, goes to PubData. The unit choice just above is
                // kept only in PubData and takes no cell, so it does not advance k.
                PubData.Param.sensorType = (byte)paramSensorType.SelectedIndex;
                //模式
                row1.Cells[k++].SetCellValue(paramDisplayMode.Text);
                PubData.Param.displayMode = (byte)paramDisplayMode.SelectedIndex;
                //小数点
                row1.Cells[k++].SetCellValue(paramDisplayDot.Text);
                PubData.Param.dotNum = (byte)paramDisplayDot.SelectedIndex;
                //报警值
                row1.Cells[k++].SetCellValue(paramAlarm.Text);
                PubData.Param.alarmMode = (byte)paramAlarm.SelectedIndex;
                //传递函数
                row1.Cells[k++].SetCellValue(paramFun.Text);
                PubData.Param.transFun = (byte)paramFun.SelectedIndex;
                //小信号切除
                row1.Cells[k++].SetCellValue(paramLowCut.Text);
                // float.TryParse stores 0 when the text does not parse, so an empty or non-numeric
                // box becomes 0 in PubData while its raw text is still saved in the cell. The same
                // holds for every TryParse below.
                float.TryParse(paramLowCut.Text, out PubData.Param.cutOffPercent); 
                //阻尼
                row1.Cells[k++].SetCellValue(paramDamp.Text);
                float.TryParse(paramDamp.Text, out PubData.Param.damp);
                //密度
                row1.Cells[k++].SetCellValue(paramDensity.Text);
                float.TryParse(paramDensity.Text, out PubData.Param.density);
                //高度
                row1.Cells[k++].SetCellValue(paramHeight.Text);
                float.TryParse(paramHeight.Text, out PubData.Param.height);
                //滤波系数
                row1.Cells[k++].SetCellValue(paramFilter.Text);
                byte.TryParse(paramFilter.Text, out PubData.Param.filterNum);
                //值跳
                row1.Cells[k++].SetCellValue(paramJump.Text);
                float.TryParse(paramJump.Text, out PubData.Param.jumpVal);
                //长地址                    
                row1.Cells[k++].SetCellValue(paramLongAddr.Text);
                // The long address is read as hexadecimal, e.g. "1A2B" gives 6699. Empty or
                // non-hex text throws, which ends the save through the outer catch with a false
                // result.
                PubData.Param.longAddr = Convert.ToInt32(paramLongAddr.Text, 16);

                //序列号前缀
                row1.Cells[k++].SetCellValue(paramSNPrefix.Text);
                PubData.Param.snPrefix = paramSNPrefix.Text;
                //序列号后缀
                row1.Cells[k++].SetCellValue(paramSN2.Text);
                // The suffix is kept both as a number and as its digit count, so "0042" gives
                // serialID 42 and SNsuffixLen 4. Text that does not parse gives serialID 0.
                int.TryParse(paramSN2.Text, out PubData.Param.serialID);
                PubData.Param.SNsuffixLen = paramSN2.Text.Length;

                //厂商资质（厂商ID，设备类型）
                PubData.Param.bModifyID = paramModifyID.Checked;
                // The manufacturer and device type IDs are parsed as hex and are not written to
                // the sheet. Parse errors are swallowed here, so a bad value leaves its field
                // unchanged. If only the second parse fails, the first field has already been
                // updated.
                if (PubData.Param.bModifyID == true)
                {
                    try
                    {
                        PubData.Param.distributor = Convert.ToUInt16(paramMfrID.Text, 16);
                        PubData.Param.expandDevType = Convert.ToUInt16(paramDevTypeID.Text, 16);
                    }
                    catch
                    {
                    }
                }
                // CalcCalibTempNum counts the calibration temperature boxes that parse and also
                // fills PubData.Calib.temp. The loop below then writes each box's text to its cell
                // and parses it again.
                PubData.Calib.tempNum = CalcCalibTempNum();
                for (index = 0; index < PubData.CALIB_TEMP_NUM; index++)
                {
                    row1.Cells[k++].SetCellValue(CalibTempTBox[index].Text);
                    float.TryParse(CalibTempTBox[index].Text, out PubData.Calib.temp[index]);
                }
                // Count, lower and upper take three cells in that order, ahead of the per-point
                // values. The parse order below them differs, but only the write order decides the
                // columns.
                row1.Cells[k++].SetCellValue(calibAoNum.Text);
                row1.Cells[k++].SetCellValue(calibAoLo.Text);
                row1.Cells[k++].SetCellValue(calibAoUp.Text);
                byte.TryParse(calibAoNum.Text, out PubData.Calib.currentNum);
                float.TryParse(calibAoUp.Text, out PubData.Calib.currentUpper);
                float.TryParse(calibAoLo.Text, out PubData.Calib.currentLower);
                // All 20 current boxes are written whatever the point count, so cleared boxes
                // beyond the count are saved as empty text and parse to 0.
                for (index = 0; index < PubData.CALIB_CURRENT_NUM; index++)
                {
                    row1.Cells[k++].SetCellValue(CalibAoTBox[index].Text);
                    float.TryParse(CalibAoTBox[index].Text, out PubData.Calib.current[index]);
                }

                row1.Cells[k++].SetCellValue(testTempNum.Text);
                row1.Cells[k++].SetCellValue(testTempLo.Text);
                row1.Cells[k++].SetCellValue(testTempUp.Text);
                byte.TryParse(testTempNum.Text, out PubData.Test.tempNum);
                float.TryParse(testTempUp.Text, out PubData.Test.tempUpper);
                float.TryParse(testTempLo.Text, out PubData.Test.tempLower);
                // The test temperatures use the calibration temperature constant as their bound,
                // so both blocks write the same number of cells.
                for (index = 0; index < PubData.CALIB_TEMP_NUM; index++)
                {
                    row1.Cells[k++].SetCellValue(TestTempTBox[index].Text);
                    float.TryParse(TestTempTBox[index].Text, out PubData.Test.temp[index]);
                }
                row1.Cells[k++].SetCellValue(testAoNum.Text);
                row1.Cells[k++].SetCellValue(testAoLo.Text);
                row1.Cells[k++].SetCellValue(testAoUp.Text);
                byte.TryParse(testAoNum.Text, out PubData.Test.currentNum);
                float.TryParse(testAoUp.Text, out PubData.Test.currentUpper);
                float.TryParse(testAoLo.Text, out PubData.Test.currentLower);
                for (index = 0; index < PubData.CALIB_CURRENT_NUM; index++)
                {
                    row1.Cells[k++].SetCellValue(TestAoTBox[index].Text);
                    float.TryParse(TestAoTBox[index].Text, out PubData.Test.current[index]);
                }

                PubData.Option.trimGain = ckOptTrimGain.Checked;
                // Checkbox states are written as boolean cells, one per option, in this fixed
                // order.
                row1.Cells[k++].SetCellValue(ckOptTrimGain.Checked);
                PubData.Option.wrParams = ckOptWrParams.Checked;
                row1.Cells[k++].SetCellValue(ckOptWrParams.Checked);
                PubData.Option.calibCurrent = ckOptCalibCurrent.Checked;
                row1.Cells[k++].SetCellValue(ckOptCalibCurrent.Checked);
                PubData.Option.calibPres = ckOptCalibPres.Checked;
                row1.Cells[k++].SetCellValue(ckOptCalibPres.Checked);
                PubData.Option.dataBackup = ckOptDataBackup.Checked;
                row1.Cells[k++].SetCellValue(ckOptDataBackup.Checked);
                PubData.Option.testCurrent = ckOptTestCurrent.Checked;
                row1.Cells[k++].SetCellValue(ckOptTestCurrent.Checked);
                PubData.Option.testPres = ckOptTestPres.Checked;
                row1.Cells[k++].SetCellValue(ckOptTestPres.Checked);



                //保存套餐配置
                sheet = workbook.GetSheet("配置");
                // The configuration sheet gets only a header row here. It is then passed to the
                // five plan savers, and the whole workbook goes to the template saver.
                if (null == sheet)
                {
                    sheet = workbook.CreateSheet("配置");
                    row0 = sheet.CreateRow(0);
                    for (index = 0; index < mCfgFieldHead.Length; index++)
                    {
                        row0.CreateCell(index).SetCellValue(mCfgFieldHead[index]);
                    }
                }
                else
                {
                    // An existing configuration sheet must already have its header row for the
                    // count check below.
                    row0 = sheet.GetRow(0);
                }
                if (row0.Cells.Count < mCfgFieldHead.Length)
                {
                    // Missing configuration headers are appended from the current cell count
                    // onward. This assumes the existing header cells run without gaps from column
                    // 0; e.g. 10 cells and 14 headers adds headers 10 to 13.
                    for (index = row0.Cells.Count; index < mCfgFieldHead.Length; index++)
                    {
                        row0.CreateCell(index).SetCellValue(mCfgFieldHead[index]);
                    }
                }
                SavePlan1Data(sheet);
                SavePlan2Data(sheet);
                SavePlan3Data(sheet);
                SavePlan4Data(sheet);
                SavePlan5Data(sheet);
                SaveTemplateData(workbook);
                SaveSuccess = true;
                // These two flags are copied only after everything else succeeded, so a failed
                // save leaves their PubData values unchanged.
                PubData.Param.bGenerateSN = paramGenerateSN.Checked;
                PubData.Option.testReport = ckOptTestReport.Checked;
            }
            catch (Exception ex)
            {

                // Failures are logged, not rethrown, so the caller sees only the false result.
                Log.Write("save param to workbook fail: " + ex.Message, MsgType.Information);
            }

            return SaveSuccess;
        }

        /// <summary>
        /// The target file is path + mFileName with nothing between them, so path must end with a
        /// directory separator. FileMode.Create replaces any existing file.
        /// </summary>
        public bool SaveData(string path)
        {
            bool success = false;
            try
            {
                // When no workbook is held yet, a new one is created and SaveDataToWorkbook builds
                // its sheets. Otherwise the held workbook is updated in place and written out
                // again.
                if (null == mIWorkbook)
                {
                    mIWorkbook = new XSSFWorkbook();
                }
                success = SaveDataToWorkbook(mIWorkbook);
                if (success == true)
                {            //写入到文件                   
                    // The file is opened only after the workbook update succeeded, so a failed
                    // update leaves any existing file untouched.
                    FileStream xfile = new FileStream(path + mFileName, FileMode.Create);
                    mIWorkbook.Write(xfile);
                    xfile.Close();
                }
                else
                {
                    // A failed workbook update shows a message box. An I/O error while writing the
                    // file is only logged below.
                    MessageBox.Show("保存失败");
                }
            }
            catch (Exception ex)
            {
                Log.Write("save param fail: " + ex.Message, MsgType.Information);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Counts the calibration temperature boxes whose text parses, in any position. As a side
        /// effect it stores each parsed value in PubData.Calib.temp, or 0 for a failed parse. For
        /// example, boxes "20", "", "60" followed by four empty boxes give 2, with temp[1] set to
        /// 0.
        /// </summary>
        private byte CalcCalibTempNum()
        {
            TextBox[] TempTBox = new TextBox[] { calibTemp1, calibTemp2, calibTemp3, calibTemp4, calibTemp5, calibTemp6, calibTemp7 };
            byte num = 1; /* 0为不校准 */
            num = 0;
            for (int index = 0; index < TempTBox.Length; index++)
            {
                if (true == float.TryParse(TempTBox[index].Text, out PubData.Calib.temp[index]))
                {
                    num++;
                }
            }
            return num;
        }
        /// <summary>
        /// Performs the same count for the test temperature boxes and fills PubData.Test.temp the
        /// same way.
        /// </summary>
        private byte UpdateTestTemp()
        {
            TextBox[] TempTBox = new TextBox[] { testTemp1, testTemp2, testTemp3, testTemp4, testTemp5, testTemp6, testTemp7 };
            byte num = 1; /* 0为不老化 */
            num = 0;
            for (int index = 0; index < TempTBox.Length; index++)
            {
                if (true == float.TryParse(TempTBox[index].Text, out PubData.Test.temp[index]))
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Rebuilds the shared option flags and CalibProgress states from the checkboxes. Each
        /// selected step becomes CALIB_PROGRESS_WAIT and each unselected one
        /// CALIB_PROGRESS_UNSELECT. The per-temperature arrays get WAIT only for their first
        /// tempNum entries.
        /// </summary>
        public void UpdateSelectOption()
        {
            int index = 0;
            // The calibration temperature count comes from counting parsable boxes, while the test
            // count just below is read from the typed count box.
            PubData.Calib.tempNum = CalcCalibTempNum();

            /* 测试温度 */
            byte.TryParse(testTempNum.Text, out PubData.Test.tempNum);

            //增益修整
            PubData.Option.trimGain = ckOptTrimGain.Checked;
            if (PubData.Option.trimGain == true)
            {
                PubData.CalibProgress.calcGain = PubData.CALIB_PROGRESS_WAIT;
            }
            else
            {
                PubData.CalibProgress.calcGain = PubData.CALIB_PROGRESS_UNSELECT;
            }

            //写入参数
            PubData.Option.wrParams = ckOptWrParams.Checked;
            if (PubData.Option.wrParams == true)
            {
                PubData.CalibProgress.writeParam = PubData.CALIB_PROGRESS_WAIT;
            }
            else
            {
                PubData.CalibProgress.writeParam = PubData.CALIB_PROGRESS_UNSELECT;
            }            

            //电流校准
            PubData.Option.calibCurrent = ckOptCalibCurrent.Checked;
            index = 0;
            // The temperature cursor is reset so the run starts at the first calibration
            // temperature.
            PubData.CalibProgress.calibTempIdx = 0;
            // index is left where the WAIT loop stopped, and the next loop marks the rest
            // UNSELECT. For example, tempNum 3 with a CALIB_TEMP_NUM of 7 gives entries 0 to 2
            // WAIT and 3 to 6 UNSELECT. An unchecked option leaves index at 0, so all entries
            // become UNSELECT.
            if (true == PubData.Option.calibCurrent)
            {
                //补偿电流
                for (index = 0; index < PubData.Calib.tempNum; index++)
                {
                    PubData.CalibProgress.calibCurrent[index] = PubData.CALIB_PROGRESS_WAIT;
                }
            }

            for (; index < PubData.CALIB_TEMP_NUM; index++)
            {
                PubData.CalibProgress.calibCurrent[index] = PubData.CALIB_PROGRESS_UNSELECT;
            }

            //压力校准
            PubData.Option.calibPres = ckOptCalibPres.Checked;
            // Pressure calibration repeats the same split over calibPress, using the same
            // temperature count.
            index = 0;

            if (true == PubData.Option.calibPres)
            {
                for (index = 0; index < PubData.Calib.tempNum; index++)
                {
                    PubData.CalibProgress.calibPress[index] = PubData.CALIB_PROGRESS_WAIT;
                }
            }

            for (; index < PubData.CALIB_TEMP_NUM; index++)
            {
                PubData.CalibProgress.calibPress[index] = PubData.CALIB_PROGRESS_UNSELECT;
            }

            // Writing calibration results waits if either current or pressure calibration is
            // selected.
            if (PubData.Option.calibCurrent || PubData.Option.calibPres)
            {
                PubData.CalibProgress.writeCalib = PubData.CALIB_PROGRESS_WAIT;
            }
            else
            {
                PubData.CalibProgress.writeCalib = PubData.CALIB_PROGRESS_UNSELECT;
            }

            PubData.Option.dataBackup = ckOptDataBackup.Checked;
            if (PubData.Option.dataBackup == true)
            {
                PubData.CalibProgress.dataBackup = PubData.CALIB_PROGRESS_WAIT;
            }
            else
            {
                PubData.CalibProgress.dataBackup = PubData.CALIB_PROGRESS_UNSELECT;
            }


            // Refreshes PubData.Test.temp from the test temperature boxes before the test arrays
            // are marked.
            UpdateTestTemp();

            //老化电流
            PubData.Option.testCurrent = ckOptTestCurrent.Checked;
            index = 0;
            PubData.CalibProgress.testTempIdx = 0;
            // The test arrays use PubData.Test.tempNum. testTempNum_TextChanged keeps the count
            // box at or below CALIB_TEMP_NUM, so the WAIT loop stays inside the arrays.
            if (true == PubData.Option.testCurrent)
            {
                //老化电流
                for (index = 0; index < PubData.Test.tempNum; index++)
                {
                    PubData.CalibProgress.testCurrent[index] = PubData.CALIB_PROGRESS_WAIT;
                }
            }

            for (; index < PubData.CALIB_TEMP_NUM; index++)
            {
                PubData.CalibProgress.testCurrent[index] = PubData.CALIB_PROGRESS_UNSELECT;
            }

            //老化压力
            PubData.Option.testPres = ckOptTestPres.Checked;
            index = 0;

            if (true == PubData.Option.testPres)
            {
                for (index = 0; index < PubData.Test.tempNum; index++)
                {
                    PubData.CalibProgress.testPress[index] = PubData.CALIB_PROGRESS_WAIT;
                }
            }

            for (; index < PubData.CALIB_TEMP_NUM; index++)
            {
                PubData.CalibProgress.testPress[index] = PubData.CALIB_PROGRESS_UNSELECT;
            }
        }

        /// <summary>
        /// Enables or disables the eight option checkboxes together; this is the same set that
        /// ChangeControlsStatus toggles.
        /// </summary>
        public void UpdateCheckBoxStatus(bool status)
        {
            ckOptTrimGain.Enabled = status;
            ckOptWrParams.Enabled = status;
            ckOptCalibCurrent.Enabled = status;
            ckOptCalibPres.Enabled = status;
            ckOptDataBackup.Enabled = status;
            ckOptTestCurrent.Enabled = status;
            ckOptTestPres.Enabled = status;
            ckOptTestReport.Enabled = status;
        }
        /// <summary>
        /// Locks or unlocks the whole form: parameter inputs, calibration and test point boxes,
        /// options, and the per-plan and template controls.
        /// </summary>
        public void ChangeControlsStatus(bool status)
        {
            //工艺参数
            paramSensorType.Enabled = status;
            paramDisplayMode.Enabled = status;
            paramDisplayDot.Enabled = status;
            paramAlarm.Enabled = status;
            paramFun.Enabled = status;
            paramLowCut.Enabled = status;
            paramDamp.Enabled = status;
            paramDensity.Enabled = status;
            paramHeight.Enabled = status;
            paramFilter.Enabled = status;
            paramJump.Enabled = status;
            paramLongAddr.Enabled = status;
            paramSNPrefix.Enabled = status;
            paramSN2.Enabled = status;
            paramModifyID.Enabled = status;
            paramMfrID.Enabled = status;
            paramDevTypeID.Enabled = status;
            //校准参数
            TextBox[] CalibTempTBox = new TextBox[] { calibTemp1, calibTemp2, calibTemp3, calibTemp4, calibTemp5, calibTemp6, calibTemp7 };
            if (true == status)
            {
                for (int index = 0; index < PubData.CALIB_TEMP_NUM; index++)
                {
                    CalibTempTBox[index].Enabled = true;
                }
            }
            else
            {
                for (int index = 0; index < PubData.CALIB_TEMP_NUM; index++)
                {
                    CalibTempTBox[index].Enabled = false;
                }
            }

            TextBox[] CalibAoTBox = new TextBox[] { calibAO1, calibAO2, calibAO3, calibAO4, 
                                                calibAO5, calibAO6, calibAO7, calibAO8, calibAO9, 
                                                calibAO10, calibAO11, calibAO12, calibAO13, calibAO14, 
                                                calibAO15, calibAO16, calibAO17, calibAO18, calibAO19, calibAO20 };
            calibAoLo.Enabled = status;
            calibAoUp.Enabled = status;
            calibAoNum.Enabled = status;

            // Only the first currentNum current boxes are toggled, so boxes past the point count
            // stay disabled as UpdateCalibAoData left them. currentNum must not exceed the 20
            // boxes.
            for (int index = 0; index < PubData.Calib.currentNum; index++)
            {
                CalibAoTBox[index].Enabled = status;
            }

            /* 老化温度 */
            TextBox[] TestTempTBox = new TextBox[] { testTemp1, testTemp2, testTemp3, testTemp4, testTemp5, testTemp6, testTemp7 };
            if (false == status)
            {
                testTempLo.Enabled = false;
                testTempUp.Enabled = false;
                testTempNum.Enabled = false;
                // The test temperature boxes follow the same rule, using Test.tempNum as their
                // count.
                for (int index = 0; index < PubData.Test.tempNum; index++)
                {
                    TestTempTBox[index].Enabled = false;
                }
            }
            else
            {
                testTempLo.Enabled = true;
                testTempUp.Enabled = true;
                testTempNum.Enabled = true;

                for (int index = 0; index < PubData.Test.tempNum; index++)
                {
                    TestTempTBox[index].Enabled = true;
                }
            }
            TextBox[] TestAoTBox = new TextBox[] { testAO1, testAO2, testAO3, testAO4, 
                                                testAO5, testAO6, testAO7, testAO8, testAO9, 
                                                testAO10, testAO11, testAO12, testAO13, testAO14, 
                                                testAO15, testAO16, testAO17, testAO18, testAO19, 
                                                testAO20 };
            testAoLo.Enabled = status;
            testAoUp.Enabled = status;
            testAoNum.Enabled = status;

            // The test current boxes follow the same rule, using Test.currentNum as their count.
            for (int index = 0; index < PubData.Test.currentNum; index++)
            {
                TestAoTBox[index].Enabled = status;
            }

            //选项
            ckOptTrimGain.Enabled = status;
            ckOptWrParams.Enabled = status;
            ckOptCalibCurrent.Enabled = status;
            ckOptCalibPres.Enabled = status;
            ckOptDataBackup.Enabled = status;
            ckOptTestCurrent.Enabled = status;
            ckOptTestPres.Enabled = status;
            ckOptTestReport.Enabled = status;

            //套餐1
            ChangeControlsStatus1(status);

            //套餐2
            ChangeControlsStatus2(status);

            //套餐3
            ChangeControlsStatus3(status);

            //套餐4
            ChangeControlsStatus4(status);

            //套餐5
            ChangeControlsStatus5(status);

            //自定义
            ChangeControlsTemplateStatus(status);
        }

        /// <summary>
        /// Fills the first pointNum calibration current boxes with evenly spaced values from fLower
        /// to fUpper at four decimals, enables them, and disables and clears the rest. For example,
        /// 5 points from 4 to 20 give a step of 4 and the values 4.0000, 8.0000, 12.0000, 16.0000
        /// and 20.0000. Any values typed into the boxes are replaced on each call.
        /// </summary>
        private void UpdateCalibAoData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] CalibAoTBox = new TextBox[] { calibAO1, calibAO2, calibAO3, calibAO4, 
                                                calibAO5, calibAO6, calibAO7, calibAO8, calibAO9, 
                                                calibAO10, calibAO11, calibAO12, calibAO13, calibAO14, 
                                                calibAO15, calibAO16, calibAO17, calibAO18, calibAO19, calibAO20 };
            float fCurrent;
            int i = 0;
            // With one point the step is half the span, but only i = 0 is used, so the single box
            // shows fLower. With 0 points the first loop does not run and every box is cleared.
            if(pointNum == 1)
            {
                fCurrent = (fUpper - fLower) / 2;
            }
            else
            {
                fCurrent = (fUpper - fLower) / (pointNum - 1);
            }
            for (i = 0; i < pointNum; i++)
            {
                CalibAoTBox[i].Enabled = true;
                CalibAoTBox[i].Text = (fLower + i * fCurrent).ToString("F4"); 
            }
            // A pointNum above the 20 boxes would index past the array; calibAoNum_TextChanged
            // clamps the count before calling.
            for (; i < PubData.CALIB_CURRENT_NUM; i++)
            {
                CalibAoTBox[i].Enabled = false;
                CalibAoTBox[i].Text = "";
            }
        }

        /// <summary>
        /// An unparsable lower bound becomes 0 through TryParse. The points are then regenerated
        /// with the stored upper bound and count.
        /// </summary>
        private void calibAoLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calibAoLo.Text, out PubData.Calib.currentLower);
            UpdateCalibAoData(PubData.Calib.currentNum, PubData.Calib.currentUpper, PubData.Calib.currentLower);
        }

        private void calibAoUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calibAoUp.Text, out PubData.Calib.currentUpper);
            UpdateCalibAoData(PubData.Calib.currentNum, PubData.Calib.currentUpper, PubData.Calib.currentLower);
        }

        /// <summary>
        /// A count that does not parse, including any value over 255, becomes 0, which clears all
        /// the boxes. A count over the limit is written back into the box, which raises TextChanged
        /// again, and the second pass finds it in range.
        /// </summary>
        private void calibAoNum_TextChanged(object sender, EventArgs e)
        {
            byte num;
            byte.TryParse(calibAoNum.Text, out num);
            if (num > PubData.CALIB_CURRENT_NUM)
            {
                num = PubData.CALIB_CURRENT_NUM;
                calibAoNum.Text = num.ToString();
            }
            PubData.Calib.currentNum = num;
            UpdateCalibAoData(PubData.Calib.currentNum, PubData.Calib.currentUpper, PubData.Calib.currentLower);
        }

        /// <summary>
        /// Applies the same spacing to up to 21 pressure boxes at three decimals, bounded by
        /// CALIB_PRES_NUM.
        /// </summary>
        private void UpdateCalibPresData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] CalibPresTBox = new TextBox[] { calibPres1, calibPres2, calibPres3, calibPres4,
                calibPres5, calibPres6, calibPres7, calibPres8, calibPres9, calibPres10, calibPres11, calibPres12, calibPres13, calibPres14, calibPres15, calibPres16, calibPres17, calibPres18, calibPres19, calibPres20, calibPres21 };
            float fPress;
            int i = 0;
            if (pointNum == 1)
            {
                fPress = (fUpper - fLower) / 2;
            }
            else
            {
                fPress = (fUpper - fLower) / (pointNum - 1);
            }

            for (i = 0; i < pointNum; i++)
            {
                CalibPresTBox[i].Enabled = true;
                CalibPresTBox[i].Text = (fLower + i * fPress).ToString("F3");
            }

            for (; i < PubData.CALIB_PRES_NUM; i++)
            {
                CalibPresTBox[i].Enabled = false;
                CalibPresTBox[i].Text = "";
            }
        }

        /// <summary>
        /// Applies the same spacing to the test temperatures at one decimal. For example, 6 points
        /// from -40 to 85 give a step of 25 and the values -40.0, -15.0, 10.0, 35.0, 60.0 and 85.0.
        /// </summary>
        private void UpdateTestTempData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] TestTempTBox = new TextBox[] { testTemp1, testTemp2, testTemp3, testTemp4, testTemp5, testTemp6, testTemp7 };
            float fTemp;
            int i = 0;
            if (pointNum == 1)
            {
                fTemp = (fUpper - fLower) / 2;
            }
            else
            {
                fTemp = (fUpper - fLower) / (pointNum - 1);
            }
            for (i = 0; i < pointNum; i++)
            {
                TestTempTBox[i].Enabled = true;
                TestTempTBox[i].Text = (fLower + i * fTemp).ToString("F1");
            }
            for (; i < PubData.CALIB_TEMP_NUM; i++)
            {
                TestTempTBox[i].Enabled = false;
                TestTempTBox[i].Text = "";
            }
        }

        /// <summary>
        /// Updates the stored lower bound, which becomes 0 if unparsable, and regenerates the test
        /// temperature boxes.
        /// </summary>
        private void testTempLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(testTempLo.Text, out PubData.Test.tempLower);
            UpdateTestTempData(PubData.Test.tempNum, PubData.Test.tempUpper, PubData.Test.tempLower);
        }

        private void testTempUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(testTempUp.Text, out PubData.Test.tempUpper);
            UpdateTestTempData(PubData.Test.tempNum, PubData.Test.tempUpper, PubData.Test.tempLower);
        }

        /// <summary>
        /// Clamps the test temperature count to CALIB_TEMP_NUM the same way calibAoNum_TextChanged
        /// clamps the current count, then regenerates the boxes.
        /// </summary>
        private void testTempNum_TextChanged(object sender, EventArgs e)
        {
            byte num;
            byte.TryParse(testTempNum.Text, out num);
            if (num > PubData.CALIB_TEMP_NUM)
            {
                num = PubData.CALIB_TEMP_NUM;
                testTempNum.Text = num.ToString();
            }
            PubData.Test.tempNum = num;
            UpdateTestTempData(PubData.Test.tempNum, PubData.Test.tempUpper, PubData.Test.tempLower);
        }

        /// <summary>
        /// Applies the same spacing to the test current boxes at four decimals, bounded by
        /// CALIB_CURRENT_NUM.
        /// </summary>
        private void UpdateTestAoData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] TestAoTBox = new TextBox[] { testAO1, testAO2, testAO3, testAO4, 
                                                testAO5, testAO6, testAO7, testAO8, testAO9, 
                                                testAO10, testAO11, testAO12, testAO13, testAO14, 
                                                testAO15, testAO16, testAO17, testAO18, testAO19, 
                                                testAO20 };
            float fCurrent;
            int i = 0;
            if (pointNum == 1)
            {
                fCurrent = (fUpper - fLower) / 2;
            }
            else
            {
                fCurrent = (fUpper - fLower) / (pointNum - 1);
            }
            for (i = 0; i < pointNum; i++)
            {
                TestAoTBox[i].Enabled = true;
                TestAoTBox[i].Text = (fLower + i * fCurrent).ToString("F4");
            }
            for (; i < PubData.CALIB_CURRENT_NUM; i++)
            {
                TestAoTBox[i].Enabled = false;
                TestAoTBox[i].Text = "";
            }
        }

        /// <summary>
        /// Updates the stored lower bound, which becomes 0 if unparsable, and regenerates the test
        /// current boxes with the stored upper bound and count.
        /// </summary>
        private void testAoLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(testAoLo.Text, out PubData.Test.currentLower);
            UpdateTestAoData(PubData.Test.currentNum, PubData.Test.currentUpper, PubData.Test.currentLower);
        }
    }
}
