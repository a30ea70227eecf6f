/*
 * A DevExpress form for editing device parameters, calibration and test point lists and run
 * options, with its panel kept horizontally centred. The constructor builds the controls, sets
 * default selections and seeds the Calib and Test values from the default text boxes, then runs
 * the other init routines. LoadData opens the workbook in the given folder and hands it to
 * LoadDataFromWorkbook. That method reads the parameter row by a running column offset, merges
 * separate plan sheets into one when all five exist, pads missing plan columns and calls the plan
 * and template loaders. When the row is wide enough to set mbRebuildFile, LoadData deletes the
 * file and calls SaveData on the same folder.
 */
using DevExpress.XtraEditors;
using NPOI.HSSF.Util;
using NPOI.XSSF.UserModel;
using Spire.Xls;
using System;
using System.IO;
using System.Windows.Forms;
using static FenvoVel.PubData;
using Label = System.Windows.Forms.Label;

namespace VLink
{
    public partial class Parameter : XtraForm
    {
        /// <summary>
        /// Workbook read by LoadData; it is set to null before SaveData is called when the file is
        /// rebuilt.
        /// </summary>
        private NPOI.SS.UserModel.IWorkbook mIWorkbook;
        /// <summary>
        /// One flag per calibration temperature slot, sized CALIB_TEMP_NUM in the constructor.
        /// </summary>
        public bool[] mbDeleteTempIdx;
        public byte mDeleteTempNum = 0;
        public byte mAddTempNum = 0;
        /// <summary>
        /// Set by LoadDataFromWorkbook when the parameter row has at least as many cells as
        /// mParamFieldHead. LoadData reads it to decide whether to delete and rewrite the file, and
        /// any load exception clears it.
        /// </summary>
        public bool mbRebuildFile = false;
        public bool mbChanged;
        public Label paramTitle;
        private TextBox paramHeight;
        private TextBox paramSN2;
        private TextBox paramLowCut;
        private TextBox paramDamp;
        private TextBox paramLongAddr;
        private ComboBox paramFun;
        private ComboBox paramAlarm;
        private ComboBox paramDisplayDot;
        private ComboBox paramDisplayMode;
        private ComboBox paramUnit;
        private TextBox calibAoUp;
        private ComboBox calibAoNum;
        private TextBox calibAoLo;
        private TextBox calibTemp7;
        private TextBox calibTemp6;
        private TextBox calibTemp5;
        private TextBox calibTemp4;
        private TextBox calibTemp3;
        private TextBox calibTemp2;
        private TextBox calibTemp1;
        private TextBox calibAO5;
        private TextBox calibAO4;
        private TextBox calibAO3;
        private TextBox calibAO2;
        private TextBox calibAO1;
        private TextBox calibAO20;
        private TextBox calibAO19;
        private TextBox calibAO18;
        private TextBox calibAO17;
        private TextBox calibAO16;
        private TextBox calibAO15;
        private TextBox calibAO14;
        private TextBox calibAO13;
        private TextBox calibAO12;
        private TextBox calibAO11;
        private TextBox calibAO10;
        private TextBox calibAO9;
        private TextBox calibAO8;
        private TextBox calibAO7;
        private TextBox calibAO6;
        public Panel paramPanel;
        private TextBox testAO20;
        private TextBox testAO19;
        private TextBox testAO18;
        private TextBox testAO17;
        private TextBox testAO16;
        private TextBox testAO15;
        private TextBox testAO14;
        private TextBox testAO13;
        private TextBox testAO12;
        private TextBox testAO11;
        private TextBox testAO10;
        private TextBox testAO9;
        private TextBox testAO8;
        private TextBox testAO7;
        private TextBox testAO6;
        private TextBox testAO5;
        private TextBox testAO4;
        private TextBox testAO3;
        private TextBox testAO2;
        private TextBox testAO1;
        private TextBox testAoUp;
        private ComboBox testAoNum;
        private TextBox testAoLo;
        private TextBox testTemp7;
        private TextBox testTemp6;
        private TextBox testTemp5;
        private TextBox testTemp4;
        private TextBox testTemp3;
        private TextBox testTemp2;
        private TextBox testTemp1;
        private TextBox testTempUp;
        private ComboBox testTempNum;
        private TextBox testTempLo;
        private CheckBox ckOptTestPres;
        private CheckBox ckOptTestCurrent;
        private CheckBox ckOptDataBackup;
        private CheckBox ckOptCalibPres;
        private CheckBox ckOptCalibCurrent;
        private CheckBox ckOptWrParams;
        private TextBox paramDensity;
        private ComboBox paramSensorType;
        private CheckBox ckOptTrimGain;
        private TextBox paramFilter;
        private TextBox paramJump;
        private TextBox paramSNPrefix;
        private System.ComponentModel.IContainer components = null;

        public Parameter()
        {
            // The panel can only be centred after InitializeComponent has created it. If the form
            // is not wider than the panel, the panel is pinned to the left edge instead of getting
            // a negative offset.
            InitializeComponent();
            if (Width > paramPanel.Width)
            {
                paramPanel.Left = (Width - paramPanel.Width) / 2;
            }
            else
            {
                paramPanel.Left = 0;
            }
            mbChanged = false;
            mbDeleteTempIdx = new bool[CALIB_TEMP_NUM];
            // hartParamInit runs first, then the numbered init routines, then the template init,
            // in this order.
            hartParamInit();
            hartParam1Init();
            hartParam2Init();
            hartParam3Init();
            hartParam4Init();
            hartParam5Init();
            hartParamTemplateInit();
        }

        private void Parameter_Resize(object sender, EventArgs e)
        {
            // Keeps the panel just below the title. For example, a 1000-pixel form and an
            // 800-pixel panel give Left = (1000 - 800) / 2 = 100.
            paramPanel.Top = paramTitle.Height;
            if (Width > paramPanel.Width)
            {
                paramPanel.Left = (Width - paramPanel.Width) / 2;
            }
            else
            {
                paramPanel.Left = 0;
            }
        }

        private void hartParamInit()
        {
            // These defaults are list positions, so their meaning depends on the item order of
            // each combo.
            paramUnit.SelectedIndex = 1;
            paramSensorType.SelectedIndex = 0;
            paramDisplayMode.SelectedIndex = 0;
            paramDisplayDot.SelectedIndex = 3;
            paramAlarm.SelectedIndex = 0;
            paramFun.SelectedIndex = 0;

            // 校准
            Calib.tempNum = 0;
            // Calibration starts with no temperature points and six current points. The limits
            // come from the text boxes, and float.TryParse leaves a limit at 0 when its text is
            // not a number.
            Calib.currentNum = 6;
            float.TryParse(calibAoUp.Text, out Calib.currentUpper);
            float.TryParse(calibAoLo.Text, out Calib.currentLower);
            // SelectedItem is cleared first so the count is shown through Text rather than through
            // a list selection.
            calibAoNum.SelectedItem = null;
            calibAoNum.Text = Calib.currentNum.ToString(); ;

            // 测试
            Test.tempNum = 3;
            float.TryParse(testTempUp.Text, out Test.tempUpper);
            float.TryParse(testTempLo.Text, out Test.tempLower);
            testTempNum.SelectedItem = null;
            testTempNum.Text = Test.tempNum.ToString();
            Test.currentNum = 6;
            float.TryParse(testAoUp.Text, out Test.currentUpper);
            float.TryParse(testAoLo.Text, out Test.currentLower);
            testAoNum.SelectedItem = null;
            testAoNum.Text = Test.currentNum.ToString(); ;
        }

        private static string CellText(NPOI.SS.UserModel.IRow row, int index)
        {
            // GetCell gives null for a cell that was never written, so a blank cell reads as an
            // empty string instead of throwing.
            NPOI.SS.UserModel.ICell cell = row.GetCell(index);
            return cell == null ? string.Empty : cell.ToString();
        }

        /// <summary>
        /// Fills the form from an Excel workbook: the "参数" sheet's second row gives the device,
        /// calibration, test and option values in a fixed column order, and the "配置" sheet gives
        /// the five plan rows. Any exception stops loading at that point, is logged and cancels the
        /// rewrite of an old-layout file; controls already filled keep their new values.
        /// </summary>
        public void LoadDataFromWorkbook(NPOI.SS.UserModel.IWorkbook workbook)
        {
            // Each array lists its point boxes in order, so the loops below fill box n from the
            // nth consecutive column.
            TextBox[] pTemp = { calibTemp1, calibTemp2, calibTemp3, calibTemp4, calibTemp5, calibTemp6, calibTemp7 };
            TextBox[] pAO = { calibAO1, calibAO2, calibAO3, calibAO4, calibAO5, calibAO6, calibAO7, calibAO8, calibAO9, calibAO10,
                              calibAO11, calibAO12, calibAO13, calibAO14, calibAO15, calibAO16, calibAO17, calibAO18, calibAO19, calibAO20,
                            };
            TextBox[] pTestTemp = { testTemp1, testTemp2, testTemp3, testTemp4, testTemp5, testTemp6, testTemp7 };
            TextBox[] pTestAO = { testAO1, testAO2, testAO3, testAO4, testAO5, testAO6, testAO7, testAO8, testAO9, testAO10,
                              testAO11, testAO12, testAO13, testAO14, testAO15, testAO16, testAO17, testAO18, testAO19, testAO20,
                            };

            NPOI.SS.UserModel.ISheet paramInfoSheet;
            NPOI.SS.UserModel.ISheet[] cfgInfoSheet = new NPOI.SS.UserModel.ISheet[CALIB_PLAN_NUM];
            NPOI.SS.UserModel.IRow row1, cfgFields;
            string str_temp;
            int i, j;
            // Running column index into the parameter row. Every read advances it by one, so the
            // order of the reads below is the column layout.
            int offset = 0;

            // Reset first, so a load that finds no parameter row never triggers a rewrite.
            mbRebuildFile = false;

            try
            {
                // 参数表
                paramInfoSheet = workbook.GetSheet("参数");
                // The values are in row 1. A sheet without that row is skipped, the parameter
                // controls keep their current values, and loading goes on with the plan sheets.
                if ((paramInfoSheet != null) && (paramInfoSheet.LastRowNum >= 1))
                {
                    row1 = paramInfoSheet.GetRow(1);
                    // NPOI's LastCellNum is one past the last cell index, so this compares a
                    // column count. A row at least as long as mParamFieldHead is the wider layout,
                    // whose extra columns are skipped below.
                    if (!(row1.LastCellNum < mParamFieldHead.Length))
                    {
                        mbRebuildFile = true;
                    }

                    // The unit is not read from the row; it is reset to index 1 on every load.
                    paramUnit.SelectedIndex = 1;

                    paramSensorType.SelectedItem = null;
                    paramSensorType.Text = CellText(row1, offset++);

                    paramDisplayMode.SelectedItem = null;
                    paramDisplayMode.Text = CellText(row1, offset++);

                    paramDisplayDot.SelectedItem = null;
                    paramDisplayDot.Text = CellText(row1, offset++);

                    // The two current-level labels are replaced by the combo's Chinese texts; any
                    // other value passes through unchanged.
                    str_temp = CellText(row1, offset++);
                    paramAlarm.SelectedItem = null;
                    if (str_temp == "22.5mA")
                        str_temp = "高报";
                    else if (str_temp == "3.8mA")
                        str_temp = "低报";
                    paramAlarm.Text = str_temp;

                    paramFun.SelectedItem = null;
                    paramFun.Text = CellText(row1, offset++);

                    paramLowCut.Text = CellText(row1, offset++);
                    paramDamp.Text = CellText(row1, offset++);
                    paramDensity.Text = CellText(row1, offset++);
                    paramHeight.Text = CellText(row1, offset++);
                    paramFilter.Text = CellText(row1, offset++);
                    paramJump.Text = CellText(row1, offset++);

                    paramLongAddr.Text = CellText(row1, offset++);
                    paramSNPrefix.Text = CellText(row1, offset++);
                    paramSN2.Text = CellText(row1, offset++);

                    // 临时增加if
                    if (!(row1.LastCellNum < mParamFieldHead.Length))
                    {
                        // In the wider layout three extra columns follow SN2 and are stepped over.
                        // In the shorter layout the first calibration temperature is column 14; in
                        // the wider one it is column 17.
                        offset++;// long1
                        offset++;// long2
                        offset++;// SN3
                    }

                    for (i = 0; i < CALIB_TEMP_NUM; ++i)
                        pTemp[i].Text = CellText(row1, offset++);

                    if (!(row1.LastCellNum < mParamFieldHead.Length))
                    {
                        // The wider layout has one more column before the calibration current
                        // count, and likewise before the test current count below.
                        offset++;// numOfFac
                    }

                    calibAoNum.SelectedItem = null;
                    calibAoNum.Text = CellText(row1, offset++);
                    calibAoLo.Text = CellText(row1, offset++);
                    calibAoUp.Text = CellText(row1, offset++);

                    for (i = 0; i < CALIB_CURRENT_NUM; ++i)
                        pAO[i].Text = CellText(row1, offset++);

                    testTempNum.SelectedItem = null;
                    testTempNum.Text = CellText(row1, offset++);
                    testTempLo.Text = CellText(row1, offset++);
                    testTempUp.Text = CellText(row1, offset++);
                    for (i = 0; i < CALIB_TEMP_NUM; ++i)
                        pTestTemp[i].Text = CellText(row1, offset++);

                    if (!(row1.LastCellNum < mParamFieldHead.Length))
                    {
                        offset++;// numOfFac
                    }

                    testAoNum.SelectedItem = null;
                    testAoNum.Text = CellText(row1, offset++);
                    testAoLo.Text = CellText(row1, offset++);
                    testAoUp.Text = CellText(row1, offset++);
                    for (i = 0; i < CALIB_CURRENT_NUM; ++i)
                        pTestAO[i].Text = CellText(row1, offset++);


                    // 临时增加if
                    if (!(row1.LastCellNum < mParamFieldHead.Length))
                    {
                        // In the wider layout nine columns, the last one unnamed, sit between the
                        // last test current and the option flags, and all nine are skipped.
                        offset++;// LeftTrend
                        offset++;// RightTrend
                        offset++;// StatusInt
                        offset++;// StatusFloat
                        offset++;// ST
                        offset++;// SW
                        offset++;// PVLower
                        offset++;// PVUpper
                        offset++;
                    }

                    // Unlike the text fields, these read the cell directly. A missing cell or a
                    // non-boolean one raises an exception that ends the load here and goes to the
                    // catch below.
                    ckOptTrimGain.Checked = row1.GetCell(offset++).BooleanCellValue;
                    ckOptWrParams.Checked = row1.GetCell(offset++).BooleanCellValue;
                    ckOptCalibCurrent.Checked = row1.GetCell(offset++).BooleanCellValue;
                    ckOptCalibPres.Checked = row1.GetCell(offset++).BooleanCellValue;
                    ckOptDataBackup.Checked = row1.GetCell(offset++).BooleanCellValue;
                    ckOptTestCurrent.Checked = row1.GetCell(offset++).BooleanCellValue;
                    ckOptTestPres.Checked = row1.GetCell(offset++).BooleanCellValue;
                }
          
                // Looks up one sheet per plan, named 配置 followed by its number from 1. GetSheet
                // returns null when a name is absent.
                for (i = 0; i < CALIB_PLAN_NUM; ++i)
                {
                    cfgInfoSheet[i] = workbook.GetSheet("配置" + (i + 1).ToString());
                }

                // Only when all five exist are they merged into a single 配置 sheet at index 1, with
                // one row per plan under a header built from mCfgFieldHead.
                if ((cfgInfoSheet[0] != null) && (cfgInfoSheet[1] != null) && (cfgInfoSheet[2] != null) && (cfgInfoSheet[3] != null) && (cfgInfoSheet[4] != null))
                {
                    paramInfoSheet = workbook.CreateSheet("配置");
                    workbook.SetSheetOrder("配置", 1);
                    cfgFields = paramInfoSheet.CreateRow(0);
                    for (i = 0; i < mCfgFieldHead.Length; ++i)
                    {
                        cfgFields.CreateCell(i).SetCellValue(mCfgFieldHead[i]);
                    }

                    for (int k = 0; k < CALIB_PLAN_NUM; ++k)
                    {
                        offset = 0;
                        i = 0;

                        row1 = paramInfoSheet.CreateRow(k + 1);

                        cfgFields = cfgInfoSheet[k].GetRow(0);

                        // A plan sheet whose first header is not 产品型号 lacks the first two columns.
                        // Model and 0.075 are written into cells 0 and 1, and its values shift
                        // right by two.
                        if ((cfgFields.GetCell(0)).ToString() != "产品型号")
                        {
                            row1.CreateCell(i++).SetCellValue("Model");
                            row1.CreateCell(i++).SetCellValue("0.075");
                        }

                        cfgFields = cfgInfoSheet[k].GetRow(1);
                        // i starts at 0 or 2, and the loop runs until every source cell has
                        // been copied.
                        for (; offset < cfgFields.Cells.Count; ++i)
                        {
                            row1.CreateCell(i).SetCellValue(cfgFields.Cells[offset++].ToString());
                        }
                    }

                    for (i = 0; i < CALIB_PLAN_NUM; ++i)
                    {
                        // Removing index 2 five times deletes the five sheets that follow the
                        // merged one. This relies on the plan sheets sitting directly after it.
                        workbook.RemoveSheetAt(2);
                    }
                }

                // From here the single 配置 sheet is used, whether it was just built or was already
                // in the file. Without it, the calls below throw and the catch ends the load.
                paramInfoSheet = workbook.GetSheet("配置");
                cfgFields = paramInfoSheet.GetRow(0);
                // Header columns missing from the file are appended, with the value 20 in every
                // plan row. For example, a header of 10 cells against 12 names adds columns 10 and
                // 11.
                for (i = cfgFields.Cells.Count; i < mCfgFieldHead.Length; ++i)
                {
                    cfgFields.CreateCell(i).SetCellValue(mCfgFieldHead[i]);
                    for (j = 0; j < CALIB_PLAN_NUM; ++j)
                    {
                        row1 = paramInfoSheet.GetRow(j + 1);
                        row1.CreateCell(i).SetCellValue("20");
                    }
                }
                // The five plan loaders read the merged sheet, and then the template loader gets
                // the whole workbook.
                LoadPlan1Data(paramInfoSheet);
                LoadPlan2Data(paramInfoSheet);
                LoadPlan3Data(paramInfoSheet);
                LoadPlan4Data(paramInfoSheet);
                LoadPlan5Data(paramInfoSheet);
                LoadTemplateData(workbook);
            }
            catch (Exception ex)
            {
                // Cleared so LoadData does not delete and rewrite the file after a partial load.
                mbRebuildFile = false;
                FenvoVel.Log.Write("load param from workbook fail: " + ex.Message, FenvoVel.MsgType.Information);
            }
        }

        public void LoadData(string path)
        {
            // The path is joined by plain concatenation, so it must already end with a directory
            // separator.
            string pathName = path + mFileName;

            try
            {
                // Any file under the older name in the same folder is deleted before loading.
                if (System.IO.File.Exists(path + mOldFileName))
                {
                    System.IO.File.Delete(path + mOldFileName);
                }

                if (System.IO.File.Exists(pathName))
                {
                    // ReadWrite sharing lets the file be opened even while another process that
                    // allows sharing has it open. The stream is closed once XSSFWorkbook has read
                    // it.
                    System.IO.FileStream fileStream = new System.IO.FileStream(pathName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    mIWorkbook = new NPOI.XSSF.UserModel.XSSFWorkbook(fileStream);
                    fileStream.Close();

                    LoadDataFromWorkbook(mIWorkbook);

                    //导入旧版本参数表成功
                    if (mbRebuildFile)
                    {
                        // The form now holds the loaded values. The flag is cleared, then the file
                        // is deleted, mIWorkbook dropped and SaveData called with the same folder.
                        mbRebuildFile = false;

                        System.IO.File.Delete(pathName);
                        mIWorkbook = null;
                        SaveData(path);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in deleting, opening or parsing is logged as information, and the form
                // keeps whatever values were set before it.
                FenvoVel.Log.Write("load param fail: " + ex.Message, FenvoVel.MsgType.Information);
            }
        }
    }
}
