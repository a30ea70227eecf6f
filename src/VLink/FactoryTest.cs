/*
 * Edits the factory-test parameters and fills the factory report templates. The parameters live in
 * an xlsx workbook in the project folder. LoadConfigData reads row 1 of that workbook into the
 * controls, walking columns in mFieldHead order, and then loads the report template.
 * SaveConfigData writes the controls back to the same cells and copies the parsed values into
 * PubData.FactoryParam. On the template page, loadTemplate binds labelled cells of the template to
 * a two-column grid, and LoadTestReport fills the caller's test table from a data workbook.
 * generateReport then writes one filled copy of the template per selected row and records each
 * file's path for printing. LoadConfigData must run before SaveConfigData, and a data path must be
 * set by LoadTestReport or SetReportPath before a report is generated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FenvoVel;

using DevExpress.XtraEditors;

using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

using Spire.Xls;


namespace VLink
{
    /// <summary>
    /// The test grid and its DataTable are passed in by the caller and held by reference.
    /// LoadTestReport clears and refills the caller's table in place, and generateReport writes
    /// into that table's report column, so the caller sees both changes.
    /// </summary>
    public class FactoryTest : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The pane holds these three pages in this order: parameters, test options, and report
        /// template. Every control declared below is added to exactly one of them in
        /// InitializeComponent.
        /// </summary>
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage1;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage2;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage3;

        /// <summary>
        /// FactoryTest_Resize keeps this panel directly under factoryTitle and as wide as the form.
        /// It then centres factoryTabpage within the form's width.
        /// </summary>
        public System.Windows.Forms.Panel factoryPanel;
        /// <summary>
        /// Its custom format yyyy-MM-dd matches the strings that the constructor and the new-file
        /// branch of LoadConfigData assign to its Text.
        /// </summary>
        private System.Windows.Forms.DateTimePicker factoryDate;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox factoryMsg;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox factoryLongTag;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox factoryTag;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox factoryDamp;
        private System.Windows.Forms.TextBox factoryLRV;
        private System.Windows.Forms.TextBox factoryURV;
        /// <summary>
        /// The list position is what is saved to PubData.FactoryParam.displayMode, so the entries
        /// must keep their order.
        /// </summary>
        private System.Windows.Forms.ComboBox factoryDisplay;
        /// <summary>
        /// The list position goes through PubData.GetUnitValue to give a unit code, so the order of
        /// the twenty entries matters. LoadConfigData restores the selection by its text instead,
        /// so renaming an entry matters too.
        /// </summary>
        private System.Windows.Forms.ComboBox factoryUnit;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label factoryTrimUnit2;
        /// <summary>
        /// The two trim value boxes are parsed into trimUpperVal and trimLowerVal on every save,
        /// whether or not their trim box is checked. The labels beside them show kPa.
        /// </summary>
        private System.Windows.Forms.TextBox factoryUpperTrimVal;
        private System.Windows.Forms.Label factoryTrimUnit1;
        private System.Windows.Forms.TextBox factoryLowerTrimVal;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox factoryRetryNum;
        private System.Windows.Forms.CheckBox factoryWriteParam;
        private System.Windows.Forms.Label label16;
        /// <summary>
        /// SelectedIndex is turned into PubData.FactoryParam.requiredAccuracy through
        /// PubData.GetDeviationValue. With no saved file, LoadConfigData selects
        /// PubData.FactoryTable.FACTORY_MAX_DEVITION_005.
        /// </summary>
        private System.Windows.Forms.ComboBox factoryDeviation;
        private System.Windows.Forms.CheckBox factoryUpperTrim;
        private System.Windows.Forms.CheckBox factoryLowerTrim;
        private System.Windows.Forms.CheckBox factory20mAtrim;
        private System.Windows.Forms.CheckBox factory4mAtrim;
        private System.Windows.Forms.CheckBox factoryPVzero;
        /// <summary>
        /// The five point boxes share one TextChanged handler, factoryTestP_TextChanged, which
        /// tells them apart by their Name. UpdateTestPresData overwrites all five whenever either
        /// test limit changes.
        /// </summary>
        private System.Windows.Forms.TextBox factoryTestP5;
        private System.Windows.Forms.TextBox factoryTestP4;
        private System.Windows.Forms.TextBox factoryTestP3;
        private System.Windows.Forms.TextBox factoryTestP2;
        private System.Windows.Forms.TextBox factoryTestP1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// The labels next to the test limits show kPa. Each limit is parsed separately into
        /// testURV and testLRV when the form is saved.
        /// </summary>
        private System.Windows.Forms.TextBox factoryTestLRV;
        private System.Windows.Forms.TextBox factoryTestURV;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        /// <summary>
        /// Its Height sets how far down FactoryTest_Resize places factoryPanel.
        /// </summary>
        public System.Windows.Forms.Label factoryTitle;
        private System.Windows.Forms.TextBox factoryLRL;
        private System.Windows.Forms.TextBox factoryURL;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox factoryAlarm;
        private System.Windows.Forms.ComboBox factoryDisplayDot;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox factoryDensity;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.TextBox factoryDesc;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox factoryFilter;
        private System.Windows.Forms.Label label26;
        /// <summary>
        /// This grid is bound to mItemDataTable in the constructor. Only its value column can be
        /// edited, and it allows no added or deleted rows, so the row order stays in step with
        /// mItems.
        /// </summary>
        private System.Windows.Forms.DataGridView factoryTemplateItem;
        private DevExpress.XtraEditors.SimpleButton factoryTemplateSelect;
        private System.Windows.Forms.TextBox factoryTemplatePath;
        private System.Windows.Forms.Label label27;
        private DevExpress.XtraEditors.SimpleButton factoryTemplateGen;
        private DevExpress.XtraEditors.SimpleButton factoryTemplateSave;
        /// <summary>
        /// DataPropertyName ties these two columns to the name and value columns of mItemDataTable.
        /// name is read-only, so only the value text can change.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn value;
        private DevExpress.XtraEditors.SimpleButton factoryTemplateLoad;
        private DevExpress.XtraEditors.SimpleButton factoryTemplatePrint;
        private System.Windows.Forms.CheckBox factoryURLTrim;
        private System.Windows.Forms.CheckBox factoryLRLTrim;
        private System.Windows.Forms.Label label28;
        /// <summary>
        /// SetSelectedPage changes the visible page through this public pane.
        /// </summary>
        public DevExpress.XtraBars.Navigation.TabPane factoryTabpage;
        private System.Windows.Forms.CheckBox factoryPressTest;
        private System.Windows.Forms.ComboBox factoryWriteProtect;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox factoryFun;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.TextBox factoryHeight;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.TextBox factoryJump;
        private System.Windows.Forms.Label label60;
        /// <summary>
        /// The current boxes A1–A5 are filled by factoryTestP_TextChanged but stay editable.
        /// SaveConfigData parses whatever text they show at that moment into FactoryParam.current.
        /// </summary>
        private System.Windows.Forms.TextBox factoryTestA5;
        private System.Windows.Forms.TextBox factoryTestA4;
        private System.Windows.Forms.TextBox factoryTestA3;
        private System.Windows.Forms.TextBox factoryTestA2;
        private System.Windows.Forms.TextBox factoryTestA1;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label32;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This holds the parameter workbook from LoadConfigData until SaveConfigData. Each load
        /// replaces it. A save writes out the whole workbook, so other sheets and cells of the file
        /// are written back as they were read.
        /// </summary>
        private NPOI.SS.UserModel.IWorkbook mWorkbookParam;

        /// <summary>
        /// This is created once in the constructor and reloaded in place by loadTemplate.
        /// mSheetTemplate refers to its first worksheet and stays null until a template has loaded.
        /// </summary>
        private Spire.Xls.Workbook mWorkbookTemplate;
        private Spire.Xls.Worksheet mSheetTemplate;
        /// <summary>
        /// It holds one row per label found, in mItemName order, with string columns name and
        /// value. The grid shows these rows and edits them directly.
        /// </summary>
        private DataTable mItemDataTable;
        /// <summary>
        /// Each entry i below mItemCount pairs row i of mItemDataTable with a template cell.
        /// Entries at or above mItemCount are never read.
        /// </summary>
        private Item[] mItems;
        /// <summary>
        /// This is the number of labels found by the last successful scan. Every write-back loop
        /// stops at this count.
        /// </summary>
        private int mItemCount;

        private DataGridView mTestDataList;
        /// <summary>
        /// These columns are read by name here: t_select, t_SN, report, maxErr, maxDiff, and P, A,
        /// U_A, D_A, err and diff with suffixes 1 up to PubData.FACTORY_TEST_POINT_NUM.
        /// LoadTestReport also fills the columns by position from a data file.
        /// </summary>
        private DataTable mTestDataTable;
        /// <summary>
        /// LoadConfigData sets this to the project folder. Both open-file dialogs start there.
        /// </summary>
        private string mPrjPath;
        /// <summary>
        /// This is the data workbook that generateReport reopens to record report paths, and it is
        /// also the base of the report folder name.
        /// </summary>
        private string mTestReportPath;

        /// <summary>
        /// This links one grid row to the template cell it edits. row and col are 0-based indexes
        /// into the first worksheet of mWorkbookTemplate.
        /// </summary>
        public class Item
        {
            public DataRow dr;
            public int row;
            /// <summary>
            /// This is the column just past the label's merged area. For example, a label merged
            /// over A3:B3 gives row 2 and col 2, the cell C3.
            /// </summary>
            public int col;
        }

        /// <summary>
        /// These are the header row of the parameter sheet. The index of each name is the cell
        /// index that LoadConfigData and SaveConfigData walk with j, so entries must not be
        /// reordered, and new ones go at the end.
        /// </summary>
        private static string[] mFieldHead = {
            "单位",
            "传感器上限",
            "传感器下限",
            "变送器上限",
            "变送器下限",
            "输出方式",
            "显示模式",
            "显示精度",
            "报警电流",
            "密度比",
            "容器高度",
            "阻尼时间",
            "滤波窗口",
            "快速反应门限",

            "位号",
            "长位号",
            "描述",
            "信息",
            "日期",
            "写保护",

            "测试上限",
            "测试下限",
            "测试点1",
            "测试点2",
            "测试点3",
            "测试点4",
            "测试点5",
            "写出厂参数",
            "4mA微调",
            "20mA微调",
            "PV调零",
            "低点微调",
            "低点微调值",
            "高点微调",
            "高点微调值",
            "精度要求",
            "重试次数",
            "压控允许误差",
            "模板",
            "下限微调",
            "上限微调",
            "压力测试",
        };

        /// <summary>
        /// Labels are searched for in the report template, in this order. The cell right after each
        /// label holds its editable value. Rows of the item grid follow this order.
        /// </summary>
        private static string[] mItemName = {
            "产品型号：",
            "绝缘电阻：",
            "精度等级：",
            "绝缘强度：",
            "检测温度：",
            "外观：",
            "工作温度：",
            "工作湿度：",
            "计量器具：",
            "计量器具等级：",
            "编号：",
            "证书编号：",
            "参考依据：",
            "检验人员",
            "审核人员",
        };

        /// <summary>
        /// Both names are appended to the project folder path, so that path has to end with a
        /// separator.
        /// </summary>
        private static string mOldFileName = "factory_data.xlsx";
        /// <summary>
        /// The parameter workbook has a header row 0 of the 42 mFieldHead names and one data row 1.
        /// In that row, columns 0 to 41 follow mFieldHead.
        /// </summary>
        private static string mFileName = "factory_test_param.xlsx";

        /// <summary>
        /// The designer defaults, plus the date and write-protect values set below, are what the
        /// form shows until LoadConfigData runs.
        /// </summary>
        public FactoryTest(DataGridView dataList, DataTable dataTable)
        {
            this.InitializeComponent();
            // The tab pane is centred horizontally. Example: form width 1000 and pane width 844
            // give Left 78. It is pinned to 0 when the form is narrower.
            if (this.Width > factoryTabpage.Width)
            {
                factoryTabpage.Left = (this.Width - factoryTabpage.Width) / 2;
            }
            else
            {
                factoryTabpage.Left = 0;
            }
            mTestDataList = dataList;
            mTestDataTable = dataTable;
            // This is a default only; LoadConfigData replaces it from the saved file.
            factoryDate.Text = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            // The PubData.FuncTable value is used directly as a list position. Its numbering must
            // therefore match the order of factoryWriteProtect's two items, and a value past the
            // end would throw.
            factoryWriteProtect.SelectedIndex = (int)PubData.FuncTable.FUNC_DISABLE;

            // A single Workbook object is kept for the form's lifetime. loadTemplate loads each
            // chosen file into it instead of creating a new one.
            mWorkbookTemplate = new Workbook();
            // There are 50 slots, but loadTemplate fills at most mItemName.Length of them.
            mItems = new Item[50];
            mItemCount = 0;
            mItemDataTable = new DataTable();
            // The names name and value match the DataPropertyName of the grid's two designer
            // columns, which is how the rows show up in them.
            mItemDataTable.Columns.Add("name", Type.GetType("System.String"));
            mItemDataTable.Columns.Add("value", Type.GetType("System.String"));
            factoryTemplateItem.DataSource = mItemDataTable;
            // Column 0 shows the read-only labels. Right alignment places each label next to its
            // editable value.
            factoryTemplateItem.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>
        /// The form can be resized, so the tab pane is re-centred here with the same rule the
        /// constructor uses once at start-up.
        /// </summary>
        private void FactoryTest_Resize(object sender, EventArgs e)
        {
            factoryPanel.Left = 0;
            factoryPanel.Width = this.Width;
            // The panel starts below the title label and fills the rest of the form.
            factoryPanel.Top = factoryTitle.Height;
            factoryPanel.Height = this.Height - factoryTitle.Height;

            if (this.Width > factoryTabpage.Width)
            {
                factoryTabpage.Left = (this.Width - factoryTabpage.Width) / 2;
            }
            else
            {
                factoryTabpage.Left = 0;
            }
        }
        /// <summary>
        /// mPrjPath is set before anything can throw, so the dialogs open in the project folder
        /// even if reading fails. A cell in columns 0 to 38 that is absent from the row gives null
        /// from GetCell; the ToString or BooleanCellValue call then throws, the catch logs it, and
        /// later fields and the template stay unloaded.
        /// </summary>
        public void LoadConfigData(string path)
        {
            // path is concatenated directly, so it must end with a directory separator.
            string FileName = path + mFileName;
            ISheet sheet;
            IRow headRow;
            IRow dataRow;
            int i;
            // j is the column cursor. Each field read increments it once, so the column a field
            // comes from equals that field's position in mFieldHead.
            int j = 0;

            mPrjPath = path;

            try
            {
                // The older file name is removed whenever it exists. Its contents are not read.
                if (File.Exists(path + mOldFileName))
                {
                    File.Delete(path + mOldFileName);
                }
                if (File.Exists(FileName))
                {
                    // FileShare.ReadWrite lets the file be read while another program has it open.
                    FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    mWorkbookParam = new XSSFWorkbook(fs);
                    fs.Close();
                    // Only the first sheet is read, whatever its name. The new-file branch below
                    // names its sheet 参数.
                    sheet = mWorkbookParam.GetSheetAt(0);
                    // A sheet with only a header row leaves every field at its designer default.
                    if (!(sheet.LastRowNum < 1))
                    {
                        dataRow = sheet.GetRow(1);
                        // The selection is cleared first. A stored text that matches no list entry
                        // then does not leave the previous choice selected.
                        factoryUnit.SelectedItem = null;
                        // A text that matches no item leaves SelectedIndex at -1. SaveConfigData
                        // later passes that -1 on unchanged.
                        factoryUnit.Text = dataRow.GetCell(j++).ToString();
                        factoryURL.Text = dataRow.GetCell(j++).ToString();
                        factoryLRL.Text = dataRow.GetCell(j++).ToString();
                        factoryURV.Text = dataRow.GetCell(j++).ToString();
                        factoryLRV.Text = dataRow.GetCell(j++).ToString();
                        factoryFun.SelectedItem = null;
                        factoryFun.Text = dataRow.GetCell(j++).ToString();
                        factoryDisplay.SelectedItem = null;
                        factoryDisplay.Text = dataRow.GetCell(j++).ToString();
                        factoryDisplayDot.SelectedItem = null;
                        factoryDisplayDot.Text = dataRow.GetCell(j++).ToString();
                        factoryAlarm.SelectedItem = null;
                        factoryAlarm.Text = dataRow.GetCell(j++).ToString();
                        factoryDensity.Text = dataRow.GetCell(j++).ToString();
                        factoryHeight.Text = dataRow.GetCell(j++).ToString();
                        factoryDamp.Text = dataRow.GetCell(j++).ToString();
                        factoryFilter.Text = dataRow.GetCell(j++).ToString();
                        factoryJump.Text = dataRow.GetCell(j++).ToString();
                        factoryTag.Text = dataRow.GetCell(j++).ToString();
                        factoryLongTag.Text = dataRow.GetCell(j++).ToString();
                        factoryDesc.Text = dataRow.GetCell(j++).ToString();
                        factoryMsg.Text = dataRow.GetCell(j++).ToString();
                        factoryDate.Text = dataRow.GetCell(j++).ToString();
                        factoryWriteProtect.SelectedItem = null;
                        factoryWriteProtect.Text = dataRow.GetCell(j++).ToString();
                        // The test range is set before the points on purpose. Each of these two
                        // texts fires UpdateTestPresData, which overwrites P1–P5 with evenly
                        // spaced values. The stored points are assigned afterwards so that they
                        // win. Each point assignment then fires factoryTestP_TextChanged, which
                        // fills its current box from the unit, URV, LRV, density and height
                        // already loaded above.
                        factoryTestURV.Text = dataRow.GetCell(j++).ToString();
                        factoryTestLRV.Text = dataRow.GetCell(j++).ToString();
                        factoryTestP1.Text = dataRow.GetCell(j++).ToString();
                        factoryTestP2.Text = dataRow.GetCell(j++).ToString();
                        factoryTestP3.Text = dataRow.GetCell(j++).ToString();
                        factoryTestP4.Text = dataRow.GetCell(j++).ToString();
                        factoryTestP5.Text = dataRow.GetCell(j++).ToString();
                        // BooleanCellValue is read here, so these columns must hold boolean cells.
                        // SaveConfigData writes them with SetCellValue(bool), which produces such
                        // cells.
                        factoryWriteParam.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        factory4mAtrim.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        factory20mAtrim.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        factoryPVzero.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        // factoryLowerTrim and factoryUpperTrim load before factoryLRLTrim and
                        // factoryURLTrim. When a file has both of a pair set, the exclusion
                        // handlers leave only the limit trim checked once loading ends.
                        factoryLowerTrim.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        factoryLowerTrimVal.Text = dataRow.GetCell(j++).ToString();
                        factoryUpperTrim.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        factoryUpperTrimVal.Text = dataRow.GetCell(j++).ToString();
                        factoryDeviation.SelectedItem = null;
                        factoryDeviation.Text = dataRow.GetCell(j++).ToString();
                        factoryRetryNum.SelectedItem = null;
                        factoryRetryNum.Text = dataRow.GetCell(j++).ToString();
                        // This skips column 37, which no control edits, and column 38, the stored
                        // template path. The template path is always reset to report_template.xlsx
                        // in the project folder instead.
                        j++;
                        j++;
                        factoryTemplatePath.Text = path + "report_template.xlsx";
                        // These three flags sit after the last older column. A file whose row has
                        // fewer cells keeps the designer defaults for them instead of failing.
                        if (j < dataRow.Cells.Count)
                        {
                            factoryLRLTrim.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        }
                        if (j < dataRow.Cells.Count)
                        {
                            factoryURLTrim.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        }
                        if (j < dataRow.Cells.Count)
                        {
                            factoryPressTest.Checked = dataRow.GetCell(j++).BooleanCellValue;
                        }
                    }
                }
                else
                {
                    // This is a new workbook in memory only; nothing is written to disk until
                    // SaveConfigData. The empty cells in row 1 give SaveConfigData a cell for
                    // every column.
                    mWorkbookParam = new XSSFWorkbook();
                    sheet = mWorkbookParam.CreateSheet("参数");
                    headRow = sheet.CreateRow(0);
                    dataRow = sheet.CreateRow(1);
                    for (i = 0; i < mFieldHead.Length; i++)
                    {
                        headRow.CreateCell(i).SetCellValue(mFieldHead[i]);
                        dataRow.CreateCell(i).SetCellValue("");
                    }
                    // Each PubData enum value is cast to int and used as a list position. Its
                    // numbering must therefore follow the item order of its combo box, and a value
                    // beyond the item count would throw.
                    factoryUnit.SelectedIndex = (int)PubData.UnitTable.UNIT_KPA;
                    factoryFun.SelectedIndex = (int)PubData.FunctableTable.FUNCTION_LINEAR;
                    factoryDisplay.SelectedIndex = (int)PubData.DisplayTable.DISPLAY_ACUAL_VALUE;
                    factoryDisplayDot.SelectedIndex = (int)PubData.DotTable.DOT_3;
                    factoryAlarm.SelectedIndex = (int)PubData.AlarmTable.ALARM_MODE_22DOT5MA;
                    factoryWriteProtect.SelectedIndex = (int)PubData.FuncTable.FUNC_DISABLE;
                    factoryDeviation.SelectedIndex = (int)PubData.FactoryTable.FACTORY_MAX_DEVITION_005;
                    // Index 1 selects the item "1", so a new file starts with one retry.
                    factoryRetryNum.SelectedIndex = 1;
                    factoryDate.Text = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    factoryTemplatePath.Text = path + "report_template.xlsx";
                }
                // This runs on both branches with the path just set. A missing
                // report_template.xlsx in the project folder leaves the grid as it was.
                loadTemplate(factoryTemplatePath.Text);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The form keeps whatever values were set before the
                // exception.
                Log.Write("test load config fail: " + ex.Message, MsgType.Information);
            }
        }

        /// <summary>
        /// This is the only place that copies the form into PubData.FactoryParam, so FactoryParam
        /// reflects the form as of the last call. It returns true only after the workbook has been
        /// written. Any failure shows the exception and returns false.
        /// </summary>
        public bool SaveConfigData(string path)
        {
            ISheet sheet;
            IRow headRow;
            IRow dataRow;
            Common common = new Common();
            bool result = false;
            int i;
            int j = 0;

            try
            {
                // mWorkbookParam is created by LoadConfigData, so that must run first. Cells that
                // row 0 or row 1 lacks are created first, because GetCell is used below, not
                // CreateCell.
                sheet = mWorkbookParam.GetSheetAt(0);
                // Row 0 is rewritten from mFieldHead on every save, so a renamed or missing header
                // in the file is restored.
                headRow = sheet.GetRow(0);
                if (!(sheet.LastRowNum < 1))
                {
                    dataRow = sheet.GetRow(1);
                }
                else
                {
                    dataRow = sheet.CreateRow(1);
                }
                for (i = 0; i < mFieldHead.Length; i++)
                {
                    (headRow.GetCell(i) ?? headRow.CreateCell(i)).SetCellValue(mFieldHead[i]);
                    if (dataRow.GetCell(i) == null)
                    {
                        dataRow.CreateCell(i);
                    }
                }
                // Combo boxes are stored by their display text and reloaded by matching that text.
                // Renaming a list entry stops older files from restoring it. The live parameter
                // uses SelectedIndex instead.
                dataRow.GetCell(j++).SetCellValue(factoryUnit.Text);
                PubData.FactoryParam.unit = PubData.GetUnitValue(factoryUnit.SelectedIndex);
                dataRow.GetCell(j++).SetCellValue(factoryURL.Text);
                // float.TryParse leaves 0 in the parameter when the text does not parse, while the
                // raw text still goes to the sheet.
                float.TryParse(factoryURL.Text, out PubData.FactoryParam.URL);
                dataRow.GetCell(j++).SetCellValue(factoryLRL.Text);
                float.TryParse(factoryLRL.Text, out PubData.FactoryParam.LRL);
                dataRow.GetCell(j++).SetCellValue(factoryURV.Text);
                float.TryParse(factoryURV.Text, out PubData.FactoryParam.URV);
                dataRow.GetCell(j++).SetCellValue(factoryLRV.Text);
                float.TryParse(factoryLRV.Text, out PubData.FactoryParam.LRV);
                dataRow.GetCell(j++).SetCellValue(factoryFun.Text);
                // SelectedIndex is -1 when nothing is selected. C# casts unchecked by default, so
                // (byte)-1 stores 255. The same holds for the other combo boxes cast to byte
                // below.
                PubData.FactoryParam.funCode = (byte)factoryFun.SelectedIndex;
                dataRow.GetCell(j++).SetCellValue(factoryDisplay.Text);
                PubData.FactoryParam.displayMode = (byte)factoryDisplay.SelectedIndex;
                dataRow.GetCell(j++).SetCellValue(factoryDisplayDot.Text);
                PubData.FactoryParam.dotNum = (byte)factoryDisplayDot.SelectedIndex;
                dataRow.GetCell(j++).SetCellValue(factoryAlarm.Text);
                PubData.FactoryParam.alarmMode = (byte)factoryAlarm.SelectedIndex;
                dataRow.GetCell(j++).SetCellValue(factoryDensity.Text);
                float.TryParse(factoryDensity.Text, out PubData.FactoryParam.density);
                dataRow.GetCell(j++).SetCellValue(factoryHeight.Text);
                float.TryParse(factoryHeight.Text, out PubData.FactoryParam.height);
                dataRow.GetCell(j++).SetCellValue(factoryDamp.Text);
                float.TryParse(factoryDamp.Text, out PubData.FactoryParam.damp);
                dataRow.GetCell(j++).SetCellValue(factoryFilter.Text);
                // The filter box allows three characters, but only 0–255 parse as a byte. For
                // example, "300" leaves 0.
                byte.TryParse(factoryFilter.Text, out PubData.FactoryParam.filter);
                dataRow.GetCell(j++).SetCellValue(factoryJump.Text);
                float.TryParse(factoryJump.Text, out PubData.FactoryParam.jumpVal);
                dataRow.GetCell(j++).SetCellValue(factoryTag.Text);
                // The four text fields go to FactoryParam exactly as typed and are stored to the
                // sheet as strings.
                PubData.FactoryParam.tag = factoryTag.Text;
                dataRow.GetCell(j++).SetCellValue(factoryLongTag.Text);
                PubData.FactoryParam.longTag = factoryLongTag.Text;
                dataRow.GetCell(j++).SetCellValue(factoryDesc.Text);
                PubData.FactoryParam.desc = factoryDesc.Text;
                dataRow.GetCell(j++).SetCellValue(factoryMsg.Text);
                PubData.FactoryParam.msg = factoryMsg.Text;
                // Column 18 is stepped over. The picker text goes only to FactoryParam.date, and
                // the cell keeps the value it was loaded with.
                j++;
                PubData.FactoryParam.date = factoryDate.Text;
                dataRow.GetCell(j++).SetCellValue(factoryWriteProtect.Text);
                // The write-protect list holds two items, so a selection stores 0 or 1, and no
                // selection stores 255.
                PubData.FactoryParam.writeProtect = (byte)factoryWriteProtect.SelectedIndex;

                dataRow.GetCell(j++).SetCellValue(factoryTestURV.Text);
                float.TryParse(factoryTestURV.Text, out PubData.FactoryParam.testURV);
                dataRow.GetCell(j++).SetCellValue(factoryTestLRV.Text);
                float.TryParse(factoryTestLRV.Text, out PubData.FactoryParam.testLRV);
                dataRow.GetCell(j++).SetCellValue(factoryTestP1.Text);
                // The five test points fill columns 22 to 26 and testPoint indexes 0 to 4.
                float.TryParse(factoryTestP1.Text, out PubData.FactoryParam.testPoint[0]);
                dataRow.GetCell(j++).SetCellValue(factoryTestP2.Text);
                float.TryParse(factoryTestP2.Text, out PubData.FactoryParam.testPoint[1]);
                dataRow.GetCell(j++).SetCellValue(factoryTestP3.Text);
                float.TryParse(factoryTestP3.Text, out PubData.FactoryParam.testPoint[2]);
                dataRow.GetCell(j++).SetCellValue(factoryTestP4.Text);
                float.TryParse(factoryTestP4.Text, out PubData.FactoryParam.testPoint[3]);
                dataRow.GetCell(j++).SetCellValue(factoryTestP5.Text);
                float.TryParse(factoryTestP5.Text, out PubData.FactoryParam.testPoint[4]);
                // The currents are not written to the sheet. On load they are recomputed from the
                // points.
                float.TryParse(factoryTestA1.Text, out PubData.FactoryParam.current[0]);
                float.TryParse(factoryTestA2.Text, out PubData.FactoryParam.current[1]);
                float.TryParse(factoryTestA3.Text, out PubData.FactoryParam.current[2]);
                float.TryParse(factoryTestA4.Text, out PubData.FactoryParam.current[3]);
                float.TryParse(factoryTestA5.Text, out PubData.FactoryParam.current[4]);
                PubData.FactoryParam.writeParam = factoryWriteParam.Checked;
                // From here on, each boolean is assigned to FactoryParam before its cell is
                // written. The order has no effect, because the two writes are independent.
                dataRow.GetCell(j++).SetCellValue(factoryWriteParam.Checked);
                PubData.FactoryParam.trim4mA = factory4mAtrim.Checked;
                dataRow.GetCell(j++).SetCellValue(factory4mAtrim.Checked);
                PubData.FactoryParam.trim20mA = factory20mAtrim.Checked;
                dataRow.GetCell(j++).SetCellValue(factory20mAtrim.Checked);
                PubData.FactoryParam.pvZero = factoryPVzero.Checked;
                dataRow.GetCell(j++).SetCellValue(factoryPVzero.Checked);
                PubData.FactoryParam.trimLower = factoryLowerTrim.Checked;
                dataRow.GetCell(j++).SetCellValue(factoryLowerTrim.Checked);
                // The trim values are parsed whether or not their trim boxes are checked. An empty
                // box stores 0.
                float.TryParse(factoryLowerTrimVal.Text, out PubData.FactoryParam.trimLowerVal);
                dataRow.GetCell(j++).SetCellValue(factoryLowerTrimVal.Text);
                PubData.FactoryParam.trimUpper = factoryUpperTrim.Checked;
                dataRow.GetCell(j++).SetCellValue(factoryUpperTrim.Checked);
                float.TryParse(factoryUpperTrimVal.Text, out PubData.FactoryParam.trimUpperVal);
                dataRow.GetCell(j++).SetCellValue(factoryUpperTrimVal.Text);
                dataRow.GetCell(j++).SetCellValue(factoryDeviation.Text);
                PubData.FactoryParam.requiredAccuracy = PubData.GetDeviationValue(factoryDeviation.SelectedIndex);
                dataRow.GetCell(j++).SetCellValue(factoryRetryNum.Text);
                // The list holds "0" to "3", so the index equals the retry count.
                PubData.FactoryParam.retryNum = factoryRetryNum.SelectedIndex;
                // Column 37 has no control here and keeps its loaded value.
                j++;
                dataRow.GetCell(j++).SetCellValue(factoryTemplatePath.Text);
                // This takes the path currently shown in the box, which may be a template chosen
                // with the select button rather than the project default.
                PubData.FactoryParam.templatePath = factoryTemplatePath.Text;
                PubData.FactoryParam.trimLRL = factoryLRLTrim.Checked;
                dataRow.GetCell(j++).SetCellValue(factoryLRLTrim.Checked);
                PubData.FactoryParam.trimURL = factoryURLTrim.Checked;
                dataRow.GetCell(j++).SetCellValue(factoryURLTrim.Checked);
                PubData.FactoryParam.pressTest = factoryPressTest.Checked;
                dataRow.GetCell(j++).SetCellValue(factoryPressTest.Checked);

                // FileMode.Create truncates an existing file. FactoryParam fields updated above
                // stay changed even if this write or an earlier cell write throws.
                FileStream fs = new FileStream(path + mFileName, FileMode.Create);
                mWorkbookParam.Write(fs);
                fs.Close();

                result = true;
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the stack trace. Nothing is logged on this path.
                MessageBox.Show(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Template page controls, factoryFun, factoryWriteProtect and the trim value boxes are not
        /// toggled here.
        /// </summary>
        public void ChangeControlsStatus(bool status)
        {
            factoryUnit.Enabled = status;
            factoryURL.Enabled = status;
            factoryLRL.Enabled = status;
            factoryURV.Enabled = status;
            factoryLRV.Enabled = status;
            factoryDisplay.Enabled = status;
            factoryDisplayDot.Enabled = status;
            factoryAlarm.Enabled = status;
            factoryDensity.Enabled = status;
            factoryDamp.Enabled = status;
            factoryFilter.Enabled = status;
            factoryTag.Enabled = status;
            factoryLongTag.Enabled = status;
            factoryDesc.Enabled = status;
            factoryMsg.Enabled = status;
            factoryDate.Enabled = status;
            factoryTestURV.Enabled = status;
            factoryTestLRV.Enabled = status;
            factoryHeight.Enabled = status;
            factoryJump.Enabled = status;
            factoryTestP1.Enabled = status;
            factoryTestP2.Enabled = status;
            factoryTestP3.Enabled = status;
            factoryTestP4.Enabled = status;
            factoryTestP5.Enabled = status;
            factoryTestA1.Enabled = status;
            factoryTestA2.Enabled = status;
            factoryTestA3.Enabled = status;
            factoryTestA4.Enabled = status;
            factoryTestA5.Enabled = status;
            factoryWriteParam.Enabled = status;
            factory4mAtrim.Enabled = status;
            factory20mAtrim.Enabled = status;
            factoryPVzero.Enabled = status;
            factoryPressTest.Enabled = status;
            factoryLowerTrim.Enabled = status;
            factoryLRLTrim.Enabled = status;
            factoryUpperTrim.Enabled = status;
            factoryURLTrim.Enabled = status;
            factoryDeviation.Enabled = status;
            factoryRetryNum.Enabled = status;
        }

        /// <summary>
        /// Page indexes follow the order the pages were added: 0 factory parameters, 1 test
        /// options, 2 report template.
        /// </summary>
        public enum SelectPage { FACTORY_PARAM, CURRENT_CALIB, REPORT_TEMPLATE }

        /// <summary>
        /// page is used as an index into the pane's pages, so SelectPage values, which are 0 to 2
        /// by default, can be cast to int and passed in.
        /// </summary>
        public void SetSelectedPage(int page)
        {
            factoryTabpage.SelectedPageIndex = page;
        }
        private void factoryUnit_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        private void UpdateTestPresData(int pointNum, float fUpper, float fLower)
        {
            // The two arrays pair each point box with its current box by position, in the order P1
            // to P5.
            TextBox[] ptBoxes = new TextBox[5] { factoryTestP1, factoryTestP2, factoryTestP3, factoryTestP4, factoryTestP5 };
            TextBox[] ptABoxes = new TextBox[5] { factoryTestA1, factoryTestA2, factoryTestA3, factoryTestA4, factoryTestA5 };

            float diff, point;
            int i = 0;

            // With pointNum points the range is split into pointNum − 1 equal steps. Example: 0 to
            // 100 with 5 points gives 0, 25, 50, 75, 100. pointNum must be 2–5: the boxes hold
            // five entries, and 1 would divide by zero.
            diff = (fUpper - fLower) / (pointNum - 1);
            // Boxes at positions from pointNum upward are left untouched, with their old text and
            // Enabled state.
            for (i = 0; i < pointNum; i++)
            {
                point = fLower + i * diff;
                ptBoxes[i].Enabled = true;
                // Setting Text fires factoryTestP_TextChanged for this box, so each generated
                // point recomputes its current box at once. The number format comes from
                // PubData.Check.cpcAccuracy.
                ptBoxes[i].Text = point.ToString(PubData.Check.cpcAccuracy);
                ptABoxes[i].Enabled = true;
            }
        }
        /// <summary>
        /// Editing either test limit regenerates all five points, which replaces hand-entered
        /// values.
        /// </summary>
        private void factoryTestURV_TextChanged(object sender, EventArgs e)
        {
            float fUpper;
            float fLower;

            // An empty or unparsable limit counts as 0. Typing "2" into URV while LRV reads 0
            // therefore spreads the points to 0, 0.5, 1, 1.5, 2, formatted by cpcAccuracy.
            float.TryParse(factoryTestURV.Text, out fUpper);
            float.TryParse(factoryTestLRV.Text, out fLower);

            UpdateTestPresData(PubData.FACTORY_TEST_POINT_NUM, fUpper, fLower);
        }

        /// <summary>
        /// This mirrors the URV handler. Both read both boxes, so either edit uses the current pair
        /// of limits.
        /// </summary>
        private void factoryTestLRV_TextChanged(object sender, EventArgs e)
        {
            float fUpper;
            float fLower;

            float.TryParse(factoryTestURV.Text, out fUpper);
            float.TryParse(factoryTestLRV.Text, out fLower);

            UpdateTestPresData(PubData.FACTORY_TEST_POINT_NUM, fUpper, fLower);
        }

        /// <summary>
        /// This runs for every text change of P1 to P5, including changes made by
        /// UpdateTestPresData and LoadConfigData. Only the current box paired with the sender is
        /// recomputed.
        /// </summary>
        private void factoryTestP_TextChanged(object sender, EventArgs e)
        {
            string[] ptNames = new string[] { "factoryTestP1", "factoryTestP2", "factoryTestP3", "factoryTestP4", "factoryTestP5" };
            TextBox[] ptBoxes = new TextBox[] { factoryTestP1, factoryTestP2, factoryTestP3, factoryTestP4, factoryTestP5 };
            TextBox[] ptABoxes = new TextBox[] { factoryTestA1, factoryTestA2, factoryTestA3, factoryTestA4, factoryTestA5 };
            TextBox tBox = (TextBox)sender;
            float fUpper, fLower, fPoint;
            // unit is the unit code that PubData.GetUnitValue gives for the selected position.
            // With no selection, the position passed is -1.
            byte unit = PubData.GetUnitValue(factoryUnit.SelectedIndex);

            float.TryParse(factoryURV.Text, out fUpper);
            float.TryParse(factoryLRV.Text, out fLower);
            // Density and height are stored into PubData.Param before the unit conversion call
            // below.
            float.TryParse(factoryDensity.Text, out PubData.Param.density);
            float.TryParse(factoryHeight.Text, out PubData.Param.height);
            // The test points are taken as kPa, so a range in any other unit is converted to kPa
            // first.
            if (unit != PubData.HartUnit.UNIT_kPa)
            {
                fUpper = PubData.PresUnitConvert(fUpper, unit, PubData.HartUnit.UNIT_kPa);
                fLower = PubData.PresUnitConvert(fLower, unit, PubData.HartUnit.UNIT_kPa);
            }
            for (int i = 0; i < ptNames.Length; i++)
            {
                // The sender is identified by its control name, so renaming a point box stops its
                // current from updating.
                if (tBox.Name.Equals(ptNames[i]))
                {
                    // A point that does not parse counts as 0. For example, with LRV 0 its current
                    // becomes "4.000".
                    float.TryParse(ptBoxes[i].Text, out fPoint);
                    // This maps the point linearly onto 4–20 mA across the transmitter range, not
                    // the test range, after that range is converted to kPa. Example: LRV 0, URV
                    // 100 kPa, point 25 gives 4 + 16 × 0.25 = "8.000". If URV equals LRV, the
                    // float division yields infinity or NaN rather than throwing.
                    ptABoxes[i].Text = (4.0f + 16.0f * ((fPoint - fLower) / (fUpper - fLower))).ToString("F3");
                    break;
                }
            }
        }

        /// <summary>
        /// Lower-point trim and lower-limit trim exclude each other, and the same holds for the
        /// upper pair in the handlers below. Clearing the other box fires its handler, but that
        /// handler acts only when its box is checked, so no loop results.
        /// </summary>
        private void factoryLowerTrim_CheckedChanged(object sender, EventArgs e)
        {
            if (factoryLowerTrim.Checked)
            {
                factoryLRLTrim.Checked = false;
            }
        }

        private void factoryUpperTrim_CheckedChanged(object sender, EventArgs e)
        {
            if (factoryUpperTrim.Checked)
            {
                factoryURLTrim.Checked = false;
            }
        }

        /// <summary>
        /// This handler and the other three act only when their own box becomes checked. Unchecking
        /// a box never changes its partner.
        /// </summary>
        private void factoryLRLTrim_CheckedChanged(object sender, EventArgs e)
        {
            if (factoryLRLTrim.Checked)
            {
                factoryLowerTrim.Checked = false;
            }
        }

        private void factoryURLTrim_CheckedChanged(object sender, EventArgs e)
        {
            if (factoryURLTrim.Checked)
            {
                factoryUpperTrim.Checked = false;
            }
        }

        /// <summary>
        /// This returns the column step for a scan. It is 1 for a cell outside any merge. For a
        /// merge it is the number of columns spanned; A1:C1 gives 3.
        /// </summary>
        int excelColumnsCount(Spire.Xls.CellRange mergeArea)
        {
            int columns = 1;

            if (mergeArea != null)
            {
                // This counts only the merge's columns, so a vertical merge such as A1:A3 still
                // gives 1 and the scan moves one column.
                columns = mergeArea.Columns.Length;
            }
            return columns;
        }

        /// <summary>
        /// A missing file leaves the previous template and items in place. Otherwise the items are
        /// rebuilt from scratch, and errors are only logged.
        /// </summary>
        void loadTemplate(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                DataRow dr;
                string cellValue;

                // LoadFromFile replaces the workbook's contents, so the sheet reference is taken
                // again right after it.
                mWorkbookTemplate.LoadFromFile(path);
                // Only the first worksheet is scanned and edited.
                mSheetTemplate = mWorkbookTemplate.Worksheets[0];

                // The count and the grid rows are reset only after the file has loaded. If
                // LoadFromFile throws, the catch keeps the previous items and grid.
                mItemCount = 0;
                mItemDataTable.Rows.Clear();
                for (int i = 0; i < mSheetTemplate.Rows.Length; i++)
                {
                    for (int j = 0; j < mSheetTemplate.Columns.Length; )
                    {
                        cellValue = mSheetTemplate.Rows[i].Columns[j].Value;
                        // j moves past the whole merged area. A label merged over three columns is
                        // therefore read once, and the next read starts right after the merge.
                        j += excelColumnsCount(mSheetTemplate.Rows[i].Columns[j].MergeArea);

                        // Labels are found strictly in mItemName order, because only the next
                        // expected label is tested. A label that appears earlier in the sheet than
                        // its predecessor is never picked up. The value cell is the one just past
                        // the label's merged area, since j has already been stepped.
                        if (mItemCount < mItemName.Length && cellValue.Contains(mItemName[mItemCount]))
                        {
                            dr = mItemDataTable.NewRow();
                            mItems[mItemCount] = new Item();
                            mItems[mItemCount].dr = dr;
                            mItems[mItemCount].row = i;
                            mItems[mItemCount].col = j;
                            dr["name"] = mItemName[mItemCount];
                            // The grid starts from the template cell's current text, so values
                            // saved earlier show up for editing.
                            dr["value"] = mSheetTemplate.Rows[i].Columns[j].Value;
                            mItemDataTable.Rows.Add(dr);
                            mItemCount++;
                            // This steps over the value cell as well, so the value text is not
                            // tested against the next label.
                            j += excelColumnsCount(mSheetTemplate.Rows[i].Columns[j].MergeArea);
                            if (!(mItemCount < mItemName.Length))
                            {
                                // The scan stops as soon as the last label is found, and the rest
                                // of the sheet is not read.
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("test load template fail: " + ex.Message, MsgType.Information);
            }
        }

        /// <summary>
        /// This lets the caller point generateReport at a data workbook without calling
        /// LoadTestReport. That file must have the same layout, with table row i on sheet row 1 +
        /// i.
        /// </summary>
        public void SetReportPath(string filePath)
        {
            mTestReportPath = filePath;
        }

        /// <summary>
        /// The chosen path replaces the box text even if loading then fails, so a later save or
        /// generate uses that path.
        /// </summary>
        private void factoryTemplateSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = mPrjPath;
            dialog.Filter = "文件|*.xlsx";
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                WaitDlg wdlg = new WaitDlg("加载模板...");

                wdlg.Wait_Start(wdlg);

                factoryTemplatePath.Text = dialog.FileName;
                // loadTemplate catches its own errors, so Wait_End below is always reached.
                loadTemplate(factoryTemplatePath.Text);

                wdlg.Wait_End();
            }
        }

        /// <summary>
        /// Only the cells of found items are written. The rest of the template is saved exactly as
        /// it was loaded.
        /// </summary>
        private void factoryTemplateSave_Click(object sender, EventArgs e)
        {
            if (!File.Exists(factoryTemplatePath.Text))
            {
                MessageBox.Show("模板不存在，请重新选择。");
                return;
            }

            WaitDlg wdlg = new WaitDlg("保存模板...");

            wdlg.Wait_Start(wdlg);
            try
            {
                for (int i = 0; i < mItemCount; i++)
                {
                    // The grid edits live in the DataRows bound to factoryTemplateItem. They reach
                    // the sheet only here or in generateReport.
                    mSheetTemplate.Rows[mItems[i].row].Columns[mItems[i].col].Value = mItems[i].dr["value"].ToString();
                }

                // The workbook is saved to the path shown in the box, which is also the file it
                // was loaded from by the select button or LoadConfigData.
                mWorkbookTemplate.SaveToFile(factoryTemplatePath.Text);
                wdlg.Wait_End();
                MessageBox.Show("保存成功。");
            }
            catch
            {
                wdlg.Wait_End();
                // Any failure, for example the file being open in another program, lands here.
                MessageBox.Show("保存失败，请检查文件是否处于打开状态。");
            }
        }

        /// <summary>
        /// templatePath should be the file currently loaded into mWorkbookTemplate, because that
        /// workbook is saved over it before the copies are read back. It returns true only once
        /// every selected report and the updated data file are written.
        /// </summary>
        bool generateReport(string templatePath)
        {
            bool result = false;

            WaitDlg wdlg = new WaitDlg("生成报告...");

            wdlg.Wait_Start(wdlg);
            try
            {
                for (int j = 0; j < mItemCount; j++)
                {
                    mSheetTemplate.Rows[mItems[j].row].Columns[mItems[j].col].Value = mItems[j].dr["value"].ToString();
                }
                // The grid values are written back and the template file itself is overwritten
                // first. The per-unit copies are loaded from that saved file, so they carry the
                // current item values.
                mWorkbookTemplate.SaveToFile(templatePath);

                // Every data row gets its own copy of the template, whether selected or not. The
                // markers are found only on sheets[0], and the same row and column are written on
                // every copy. This relies on all copies coming from one file. The caller ensures
                // there is at least one row, since sheets[0] is read below.
                Workbook[] templates = new Workbook[mTestDataTable.Rows.Count];
                Worksheet[] sheets = new Worksheet[mTestDataTable.Rows.Count];

                for (int i = 0; i < mTestDataTable.Rows.Count; i++)
                {
                    // Loading each copy separately from disk keeps the values written for one row
                    // out of the other rows' copies.
                    templates[i] = new Workbook();
                    templates[i].LoadFromFile(templatePath);
                    sheets[i] = templates[i].Worksheets[0];
                }

                // The scan reads sheets[0] only. Each marker branch below steps j past the
                // marker's merged area before writing the neighbouring cell on every copy.
                for (int i = 0; i < sheets[0].Rows.Length; i++)
                {
                    for (int j = 0; j < sheets[0].Columns.Length; )
                    {
                        string value = sheets[0].Rows[i].Columns[j].Value;

                        // Contains matches a marker anywhere inside a cell's text. The branches
                        // are tested in this order, and the first match wins.
                        if (value.Contains("产品编号"))
                        {
                            j += excelColumnsCount(sheets[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < sheets.Length; k++)
                            {
                                DataRow dr = mTestDataTable.Rows[k];
                                // The leading apostrophe makes the serial be kept as text instead
                                // of being read as a number.
                                sheets[k].Rows[i].Columns[j].Value = "'" + dr["t_SN"].ToString();
                            }
                        }
                        else if (value.Contains("检测量程"))
                        {
                            for (int k = 0; k < sheets.Length; k++)
                            {
                                // The 检测量程 label cell itself is replaced on every copy with the
                                // operating-span caption, and its value cell then receives the
                                // range.
                                sheets[k].Rows[i].Columns[j].Value = "工作量程\r\nOperating Span";
                            }
                            j += excelColumnsCount(sheets[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < sheets.Length; k++)
                            {
                                // The unit text comes from PubData.FactoryParam.unit, which only
                                // SaveConfigData sets. The report shows the unit from the last
                                // save, not the current combo selection.
                                sheets[k].Rows[i].Columns[j].Value = "'" + factoryLRV.Text + "~" + factoryURV.Text + PubData.GetUnitString(PubData.FactoryParam.unit);
                            }
                        }
                        else if (value.Contains("工作量程"))
                        {
                            j += excelColumnsCount(sheets[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < sheets.Length; k++)
                            {
                                DataRow dr = mTestDataTable.Rows[k];
                                // This writes the same range text as the 检测量程 branch. For example,
                                // LRV 0.000 and URV 100.000 with a unit string of kPa give
                                // '0.000~100.000kPa.
                                sheets[k].Rows[i].Columns[j].Value = "'" + factoryLRV.Text + "~" + factoryURV.Text + PubData.GetUnitString(PubData.FactoryParam.unit);
                            }
                        }
                        else if (value.Contains("检测值"))
                        {
                            // The two header rows under the marker are skipped. Because this
                            // advances i, the outer scan also continues from the first data row,
                            // and it resumes at whatever column the last write left in j.
                            i += 2; // 跳过表头行
                            // tempJ is the marker's own column, since this branch does not step j
                            // before saving it. The point values therefore start in the marker's
                            // column. With five points and the marker on row 10, they fill rows 12
                            // to 16.
                            int tempJ = j;

                            for (int k = 0; k < sheets.Length; k++)
                            {
                                DataRow dr = mTestDataTable.Rows[k];
                                float maxErr = 0.0F;
                                // Each point row gets seven cells, each reached by the previous
                                // cell's merge width: P, A, U_A, D_A, err, diff, and then err
                                // divided by 16.
                                for (int m = 0; m < PubData.FACTORY_TEST_POINT_NUM; m++)
                                {
                                    // j is reset for every test point. Columns are walked by each
                                    // cell's own merge width, so point rows with different merges
                                    // still line up with their headers.
                                    j = tempJ;
                                    sheets[k].Rows[i + m].Columns[j].Value = dr["P" + (m + 1)].ToString();
                                    j += excelColumnsCount(sheets[k].Rows[i + m].Columns[j].MergeArea);
                                    sheets[k].Rows[i + m].Columns[j].Value = dr["A" + (m + 1)].ToString();
                                    j += excelColumnsCount(sheets[k].Rows[i + m].Columns[j].MergeArea);
                                    sheets[k].Rows[i + m].Columns[j].Value = dr["U_A" + (m + 1)].ToString();
                                    j += excelColumnsCount(sheets[k].Rows[i + m].Columns[j].MergeArea);
                                    sheets[k].Rows[i + m].Columns[j].Value = dr["D_A" + (m + 1)].ToString();
                                    j += excelColumnsCount(sheets[k].Rows[i + m].Columns[j].MergeArea);
                                    sheets[k].Rows[i + m].Columns[j].Value = dr["err" + (m + 1)].ToString();
                                    j += excelColumnsCount(sheets[k].Rows[i + m].Columns[j].MergeArea);
                                    sheets[k].Rows[i + m].Columns[j].Value = dr["diff" + (m + 1)].ToString();
                                    j += excelColumnsCount(sheets[k].Rows[i + m].Columns[j].MergeArea);
                                    float.TryParse(dr["err" + (m + 1)].ToString(), out float err);
                                    // The seventh column is err divided by 16, with five decimals.
                                    // Example: err "0.016" gives "0.00100". An unparsable err
                                    // counts as 0.
                                    sheets[k].Rows[i + m].Columns[j].Value = (err / 16.0).ToString("F5");
                                    if (Math.Abs(err) > maxErr)
                                    {
                                        maxErr = Math.Abs(err);
                                    }
                                }
                                // Only the first chart is touched. Its value axis is fixed at
                                // ±0.001 in steps of 0.0005, whatever the data.
                                if (sheets[k].Charts.Count > 0)
                                {
                                    sheets[k].Charts[0].PrimaryValueAxis.MinValue = -0.001;
                                    sheets[k].Charts[0].PrimaryValueAxis.MaxValue = 0.001;
                                    sheets[k].Charts[0].PrimaryValueAxis.MajorUnit = 0.0005;
                                    sheets[k].Charts[0].PrimaryValueAxis.MinorUnit = 0.0005;
                                }
                            }
                        }
                        else if (value.Contains("最大误差"))
                        {
                            j += excelColumnsCount(sheets[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < sheets.Length; k++)
                            {
                                DataRow dr = mTestDataTable.Rows[k];
                                // maxErr and maxDiff are written as the table's plain text,
                                // without the leading apostrophe used for the serial and the
                                // range.
                                sheets[k].Rows[i].Columns[j].Value = dr["maxErr"].ToString();
                            }
                        }
                        else if (value.Contains("最大回差"))
                        {
                            j += excelColumnsCount(sheets[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < sheets.Length; k++)
                            {
                                DataRow dr = mTestDataTable.Rows[k];
                                sheets[k].Rows[i].Columns[j].Value = dr["maxDiff"].ToString();
                            }
                        }
                        else if (value.Contains("检测日期"))
                        {
                            j += excelColumnsCount(sheets[0].Rows[i].Columns[j].MergeArea);
                            for (int k = 0; k < sheets.Length; k++)
                            {
                                DataRow dr = mTestDataTable.Rows[k];
                                // The report date is always today, not the date picker's value.
                                sheets[k].Rows[i].Columns[j].Value = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        else
                        {
                            // Cells without a marker are also stepped by their merge width, so a
                            // merged area is read only once.
                            j += excelColumnsCount(sheets[0].Rows[i].Columns[j].MergeArea);
                        }
                    }
                }
                // mTestReportPath must already be set, by LoadTestReport or SetReportPath, and
                // must contain a backslash and a file extension. Reports go to
                // "<dir>\<name>-Report\". Example: D:\data\run1.xlsx with an empty serial on the
                // third row gives D:\data\run1-Report\3.xlsx.
                string path = mTestReportPath.Substring(0, mTestReportPath.LastIndexOf("\\") + 1);
                string name = mTestReportPath.Substring(mTestReportPath.LastIndexOf("\\") + 1);
    
                FileStream fs = new FileStream(mTestReportPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                IWorkbook reportWorkbook = new XSSFWorkbook(fs);
                fs.Close();
                // Only the first sheet of the data workbook is updated.
                ISheet shtRep = reportWorkbook.GetSheetAt(0);

                for (int i = 0; i < sheets.Length; i++)
                {
                    // Sheet row 1 + i is taken to be table row i, as LoadTestReport builds the
                    // table from row 1 downwards.
                    IRow reportRow = shtRep.GetRow(1 + i);
                    DataRow drRep = mTestDataTable.Rows[i];
                    string outReportFile;

                    // Only rows whose t_select text is exactly "True" get a file. Two selected
                    // rows with the same serial write the same file, and the later one replaces
                    // the earlier.
                    if (drRep["t_select"].ToString() != "True")
                    {
                        continue;
                    }
                    if (drRep["t_SN"].ToString() == "")
                    {
                        outReportFile = path + name.Substring(0, name.LastIndexOf(".")) + "-Report\\" + ((i + 1)).ToString() + ".xlsx";
                    }
                    else
                    {
                        outReportFile = path + name.Substring(0, name.LastIndexOf(".")) + "-Report\\" + drRep["t_SN"].ToString() + ".xlsx";
                    }
                    // The table row also gets the path, so printing in the same session finds the
                    // report without reloading the data file.
                    drRep["report"] = outReportFile;
                    // The table's last column holds the report path. Writing it back into the data
                    // file lets a later load and print find the reports.
                    reportRow.Cells[mTestDataTable.Columns.Count - 1].SetCellValue(outReportFile);

                    // templates[i] and table row i share an index, so each file carries its own
                    // row's values.
                    templates[i].SaveToFile(outReportFile);
                }

                // FileMode.Create writes the whole data workbook back, with the report paths added
                // to the selected rows and the other cells as NPOI read them.
                FileStream fsSave = new FileStream(mTestReportPath, FileMode.Create);

                reportWorkbook.Write(fsSave);
                fsSave.Close();

                result = true;

            }
            catch (Exception ex)
            {
                // Any exception abandons the run. Reports saved before it stay on disk, but the
                // data file is not rewritten.
                result = false;
                Log.Write("generate report fail: " + ex.Message, MsgType.Information);
            }

            // The catch does not rethrow, so the wait dialog is closed on both outcomes before the
            // caller shows its message.
            wdlg.Wait_End();

            return result;
        }

        /// <summary>
        /// The checks run in this order: the table has rows, at least one selected row is complete,
        /// and the template file exists. Only then is generateReport called with the path in the
        /// box.
        /// </summary>
        private void factoryTemplateGen_Click(object sender, EventArgs e)
        {
            // 检查是否有需要生成报告的数据
            DataRow dr;
            bool needRun = false;

            if (!(mTestDataTable.Rows.Count > 0))
            {
                MessageBox.Show("没有测试数据需要生成报告。");
                return;
            }
            for (int i = 0; i < mTestDataTable.Rows.Count; i++)
            {
                dr = mTestDataTable.Rows[i];

                // The comparison is against "True", the text that bool.ToString() gives, so any
                // other spelling leaves the row unselected.
                if (dr["t_select"].ToString() != "True")
                {
                    continue;
                }
                // One selected row with both maxErr and maxDiff filled is enough. generateReport
                // then writes a file for every selected row.
                if (dr["maxErr"].ToString() != "" && dr["maxDiff"].ToString() != "")
                {
                    needRun = true;
                }
            }

            if (!needRun)
            {
                MessageBox.Show("没有需要生成报告的项目，或测试未完成。");
                return;
            }

            if (!File.Exists(factoryTemplatePath.Text))
            {
                MessageBox.Show("请先选择报告模板。");
                return;
            }

            // The button stays disabled until generateReport returns, whatever its result.
            factoryTemplateGen.Enabled = false;

            if (generateReport(factoryTemplatePath.Text))
            {
                MessageBox.Show("出厂报告已生成。");
            }
            else
            {
                MessageBox.Show("生成报告失败。");
            }
            factoryTemplateGen.Enabled = true;
        }
        /// <summary>
        /// The table's columns must accept string values, since every cell is stored as its text.
        /// </summary>
        void LoadTestReport(string filePath)
        {
            // The wait dialog is closed on both the success and the failure path before any
            // message is shown.
            WaitDlg wdlg = new WaitDlg("加载数据...");
            IWorkbook workbook;
            ISheet sheet;
            IRow row;
            DataRow dr;

            wdlg.Wait_Start(wdlg);
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                workbook = new XSSFWorkbook(fs);
                fs.Close();

                // Rows are cleared before reading. If reading fails partway, the rows read so far
                // remain.
                mTestDataTable.Rows.Clear();

                sheet = workbook.GetSheetAt(0);
                // Row 0 is the header. Each cell is copied by position into column j of
                // mTestDataTable, so the file's column order must match the table's. A missing row
                // or cell, or extra cells, throws and ends the load in the catch.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    dr = mTestDataTable.NewRow();
                    row = sheet.GetRow(i);
                    // LastCellNum is one past the last cell index, so j covers every position up
                    // to the row's last cell.
                    for (int j = 0; j < row.LastCellNum; j++)
                    {
                        // Each cell arrives as NPOI's text form of its value. A numeric cell, for
                        // instance, is stored as the number's string.
                        dr[j] = row.GetCell(j).ToString();
                    }
                    mTestDataTable.Rows.Add(dr);
                }
                // The path is kept only after a successful read. generateReport later writes the
                // report paths back into this file.
                mTestReportPath = filePath;
                wdlg.Wait_End();
            }
            catch (Exception ex)
            {
                wdlg.Wait_End();
                MessageBox.Show("加载数据异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// The chosen file replaces all rows of the table passed to the constructor. If its read
        /// fails, the previous report path is kept.
        /// </summary>
        private void factoryTemplateLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = mPrjPath;
            dialog.Filter = "文件|*.xlsx";
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // LoadTestReport shows its own error message, so this handler needs no result
                // check.
                LoadTestReport(dialog.FileName);
            }
        }

        /// <summary>
        /// One print dialog is shown for the whole run. Each table row's report file is then
        /// printed in turn with those settings.
        /// </summary>
        private void factoryTemplatePrint_Click(object sender, EventArgs e)
        {
            DataRow dr;
            PrintDialog printDialog = new PrintDialog();

            printDialog.AllowPrintToFile = true;
            printDialog.AllowCurrentPage = true;
            printDialog.AllowSomePages = true;
            printDialog.AllowSelection = true;
            printDialog.PrinterSettings.Duplex = System.Drawing.Printing.Duplex.Simplex;
            printDialog.PrinterSettings.FromPage = 0;
            printDialog.PrinterSettings.ToPage = 1;
            // Together with FromPage 0 and ToPage 1, this presets a page range as the dialog's
            // starting choice. The user can change it before confirming.
            printDialog.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.SomePages;

            printDialog.PrinterSettings.Copies = 1;
            if (!(printDialog.ShowDialog() == DialogResult.OK))
            {
                return;
            }

            WaitDlg wdlg = new WaitDlg("启动打印...");
            Workbook template = new Workbook();

            wdlg.Wait_Start(wdlg);
            // Every row is printed, not only selected ones. A row whose report file is missing is
            // reported and skipped.
            for (int i = 0; i < mTestDataTable.Rows.Count; i++)
            {
                wdlg.Wait_UpdateTitle("打印" + (i + 1).ToString() + "/" + mTestDataTable.Rows.Count.ToString());
                dr = mTestDataTable.Rows[i];
                if (!File.Exists(dr["report"].ToString()))
                {
                    // The message box waits for the user before the loop goes on to the next row.
                    MessageBox.Show("文件[" + dr["report"].ToString() + "]不存在。");
                    continue;
                }
                // One Workbook is reused: each LoadFromFile replaces the previous report's
                // contents.
                template.LoadFromFile(dr["report"].ToString());
                Worksheet sheet = template.Worksheets[0];

                // Fitting to one page wide and one page tall scales each report onto a single
                // sheet.
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = 1;
                sheet.PageSetup.TopMargin = 0.5;
                sheet.PageSetup.BottomMargin = 1;
                sheet.PageSetup.LeftMargin = 0;
                sheet.PageSetup.RightMargin = 0.6;

                template.PrintDialog = printDialog;
                // StandardPrintController prints without the per-document progress dialog.
                template.PrintDocument.PrintController = new System.Drawing.Printing.StandardPrintController();
                template.PrintDocument.Print();
                // This copies the printer name from the dialog's Document settings into its
                // PrinterSettings before the next report is printed.
                printDialog.PrinterSettings.PrinterName = printDialog.Document.PrinterSettings.PrinterName;
            }
            wdlg.Wait_End();
        }
        /// <summary>
        /// This disposes components when it is set, and then the base form, which disposes its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three pages and wires the events. The test limits and point boxes go to the
        /// point handlers, the four trim boxes to the exclusion handlers, the template buttons to
        /// their click handlers, and Resize to FactoryTest_Resize. The defaults set here are what
        /// the form shows until a saved row overrides them: URV and URL 100.000, density 1.000,
        /// height 1, filter 15, threshold 10, and every flag checked except the two limit trims.
        /// The combo boxes start with no selection.
        /// </summary>
        private void InitializeComponent()
        {
            factoryPanel = new System.Windows.Forms.Panel();
            factoryTabpage = new DevExpress.XtraBars.Navigation.TabPane();
            tabNavigationPage1 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            label56 = new System.Windows.Forms.Label();
            factoryJump = new System.Windows.Forms.TextBox();
            label60 = new System.Windows.Forms.Label();
            label50 = new System.Windows.Forms.Label();
            factoryHeight = new System.Windows.Forms.TextBox();
            label31 = new System.Windows.Forms.Label();
            factoryFun = new System.Windows.Forms.ComboBox();
            label30 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            factoryWriteProtect = new System.Windows.Forms.ComboBox();
            label18 = new System.Windows.Forms.Label();
            factoryFilter = new System.Windows.Forms.TextBox();
            label26 = new System.Windows.Forms.Label();
            factoryDesc = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            factoryAlarm = new System.Windows.Forms.ComboBox();
            factoryDisplayDot = new System.Windows.Forms.ComboBox();
            label22 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            factoryDensity = new System.Windows.Forms.TextBox();
            label54 = new System.Windows.Forms.Label();
            factoryLRL = new System.Windows.Forms.TextBox();
            factoryURL = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            factoryDate = new System.Windows.Forms.DateTimePicker();
            label10 = new System.Windows.Forms.Label();
            factoryMsg = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            factoryLongTag = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            factoryTag = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            factoryDamp = new System.Windows.Forms.TextBox();
            factoryLRV = new System.Windows.Forms.TextBox();
            factoryURV = new System.Windows.Forms.TextBox();
            factoryDisplay = new System.Windows.Forms.ComboBox();
            factoryUnit = new System.Windows.Forms.ComboBox();
            label12 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            tabNavigationPage2 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            label33 = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            factoryTestA5 = new System.Windows.Forms.TextBox();
            factoryTestA4 = new System.Windows.Forms.TextBox();
            factoryTestA3 = new System.Windows.Forms.TextBox();
            factoryTestA2 = new System.Windows.Forms.TextBox();
            factoryTestA1 = new System.Windows.Forms.TextBox();
            factoryPressTest = new System.Windows.Forms.CheckBox();
            label28 = new System.Windows.Forms.Label();
            factoryURLTrim = new System.Windows.Forms.CheckBox();
            factoryLRLTrim = new System.Windows.Forms.CheckBox();
            factoryTrimUnit2 = new System.Windows.Forms.Label();
            factoryUpperTrimVal = new System.Windows.Forms.TextBox();
            factoryTrimUnit1 = new System.Windows.Forms.Label();
            factoryLowerTrimVal = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            factoryRetryNum = new System.Windows.Forms.ComboBox();
            factoryWriteParam = new System.Windows.Forms.CheckBox();
            label16 = new System.Windows.Forms.Label();
            factoryDeviation = new System.Windows.Forms.ComboBox();
            factoryUpperTrim = new System.Windows.Forms.CheckBox();
            factoryLowerTrim = new System.Windows.Forms.CheckBox();
            factory20mAtrim = new System.Windows.Forms.CheckBox();
            factory4mAtrim = new System.Windows.Forms.CheckBox();
            factoryPVzero = new System.Windows.Forms.CheckBox();
            factoryTestP5 = new System.Windows.Forms.TextBox();
            factoryTestP4 = new System.Windows.Forms.TextBox();
            factoryTestP3 = new System.Windows.Forms.TextBox();
            factoryTestP2 = new System.Windows.Forms.TextBox();
            factoryTestP1 = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            factoryTestLRV = new System.Windows.Forms.TextBox();
            factoryTestURV = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            tabNavigationPage3 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            factoryTemplatePrint = new DevExpress.XtraEditors.SimpleButton();
            factoryTemplateLoad = new DevExpress.XtraEditors.SimpleButton();
            factoryTemplateGen = new DevExpress.XtraEditors.SimpleButton();
            factoryTemplateSave = new DevExpress.XtraEditors.SimpleButton();
            factoryTemplateSelect = new DevExpress.XtraEditors.SimpleButton();
            factoryTemplatePath = new System.Windows.Forms.TextBox();
            label27 = new System.Windows.Forms.Label();
            factoryTemplateItem = new System.Windows.Forms.DataGridView();
            name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            factoryTitle = new System.Windows.Forms.Label();
            factoryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)factoryTabpage).BeginInit();
            factoryTabpage.SuspendLayout();
            tabNavigationPage1.SuspendLayout();
            tabNavigationPage2.SuspendLayout();
            tabNavigationPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)factoryTemplateItem).BeginInit();
            SuspendLayout();
            // 
            // factoryPanel
            // 
            factoryPanel.AutoScroll = true;
            factoryPanel.Controls.Add(factoryTabpage);
            factoryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            factoryPanel.Location = new System.Drawing.Point(0, 22);
            factoryPanel.Name = "factoryPanel";
            factoryPanel.Size = new System.Drawing.Size(859, 314);
            factoryPanel.TabIndex = 15;
            // 
            // factoryTabpage
            // 
            factoryTabpage.AllowResize = false;
            factoryTabpage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            factoryTabpage.Controls.Add(tabNavigationPage1);
            factoryTabpage.Controls.Add(tabNavigationPage2);
            factoryTabpage.Controls.Add(tabNavigationPage3);
            factoryTabpage.Location = new System.Drawing.Point(7, 3);
            factoryTabpage.Name = "factoryTabpage";
            factoryTabpage.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] { tabNavigationPage1, tabNavigationPage2, tabNavigationPage3 });
            factoryTabpage.RegularSize = new System.Drawing.Size(844, 308);
            factoryTabpage.SelectedPage = tabNavigationPage1;
            factoryTabpage.Size = new System.Drawing.Size(844, 308);
            factoryTabpage.TabIndex = 12;
            // 
            // tabNavigationPage1
            // 
            tabNavigationPage1.Caption = "出厂参数";
            tabNavigationPage1.Controls.Add(label56);
            tabNavigationPage1.Controls.Add(factoryJump);
            tabNavigationPage1.Controls.Add(label60);
            tabNavigationPage1.Controls.Add(label50);
            tabNavigationPage1.Controls.Add(factoryHeight);
            tabNavigationPage1.Controls.Add(label31);
            tabNavigationPage1.Controls.Add(factoryFun);
            tabNavigationPage1.Controls.Add(label30);
            tabNavigationPage1.Controls.Add(label29);
            tabNavigationPage1.Controls.Add(factoryWriteProtect);
            tabNavigationPage1.Controls.Add(label18);
            tabNavigationPage1.Controls.Add(factoryFilter);
            tabNavigationPage1.Controls.Add(label26);
            tabNavigationPage1.Controls.Add(factoryDesc);
            tabNavigationPage1.Controls.Add(label24);
            tabNavigationPage1.Controls.Add(factoryAlarm);
            tabNavigationPage1.Controls.Add(factoryDisplayDot);
            tabNavigationPage1.Controls.Add(label22);
            tabNavigationPage1.Controls.Add(label23);
            tabNavigationPage1.Controls.Add(factoryDensity);
            tabNavigationPage1.Controls.Add(label54);
            tabNavigationPage1.Controls.Add(factoryLRL);
            tabNavigationPage1.Controls.Add(factoryURL);
            tabNavigationPage1.Controls.Add(label15);
            tabNavigationPage1.Controls.Add(label21);
            tabNavigationPage1.Controls.Add(factoryDate);
            tabNavigationPage1.Controls.Add(label10);
            tabNavigationPage1.Controls.Add(factoryMsg);
            tabNavigationPage1.Controls.Add(label8);
            tabNavigationPage1.Controls.Add(factoryLongTag);
            tabNavigationPage1.Controls.Add(label7);
            tabNavigationPage1.Controls.Add(factoryTag);
            tabNavigationPage1.Controls.Add(label3);
            tabNavigationPage1.Controls.Add(label20);
            tabNavigationPage1.Controls.Add(factoryDamp);
            tabNavigationPage1.Controls.Add(factoryLRV);
            tabNavigationPage1.Controls.Add(factoryURV);
            tabNavigationPage1.Controls.Add(factoryDisplay);
            tabNavigationPage1.Controls.Add(factoryUnit);
            tabNavigationPage1.Controls.Add(label12);
            tabNavigationPage1.Controls.Add(label11);
            tabNavigationPage1.Controls.Add(label6);
            tabNavigationPage1.Controls.Add(label5);
            tabNavigationPage1.Controls.Add(label1);
            tabNavigationPage1.Name = "tabNavigationPage1";
            tabNavigationPage1.Size = new System.Drawing.Size(826, 262);
            // 
            // label56
            // 
            label56.AutoSize = true;
            label56.Location = new System.Drawing.Point(500, 233);
            label56.Name = "label56";
            label56.Size = new System.Drawing.Size(20, 14);
            label56.TabIndex = 74;
            label56.Text = "Pa";
            // 
            // factoryJump
            // 
            factoryJump.Location = new System.Drawing.Point(419, 229);
            factoryJump.MaxLength = 3;
            factoryJump.Name = "factoryJump";
            factoryJump.Size = new System.Drawing.Size(77, 22);
            factoryJump.TabIndex = 73;
            factoryJump.Text = "10";
            // 
            // label60
            // 
            label60.AutoSize = true;
            label60.Location = new System.Drawing.Point(322, 233);
            label60.Name = "label60";
            label60.Size = new System.Drawing.Size(91, 14);
            label60.TabIndex = 72;
            label60.Text = "快速反应门限：";
            // 
            // label50
            // 
            label50.AutoSize = true;
            label50.Location = new System.Drawing.Point(500, 125);
            label50.Name = "label50";
            label50.Size = new System.Drawing.Size(19, 14);
            label50.TabIndex = 71;
            label50.Text = "米";
            // 
            // factoryHeight
            // 
            factoryHeight.Location = new System.Drawing.Point(419, 121);
            factoryHeight.MaxLength = 8;
            factoryHeight.Name = "factoryHeight";
            factoryHeight.Size = new System.Drawing.Size(77, 22);
            factoryHeight.TabIndex = 70;
            factoryHeight.Text = "1";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new System.Drawing.Point(346, 125);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(67, 14);
            label31.TabIndex = 69;
            label31.Text = "容器高度：";
            // 
            // factoryFun
            // 
            factoryFun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryFun.FormattingEnabled = true;
            factoryFun.Items.AddRange(new object[] { "线性", "开方", "工程量" });
            factoryFun.Location = new System.Drawing.Point(166, 193);
            factoryFun.Name = "factoryFun";
            factoryFun.Size = new System.Drawing.Size(98, 22);
            factoryFun.TabIndex = 68;
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(93, 197);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(67, 14);
            label30.TabIndex = 67;
            label30.Text = "输出方式：";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(501, 90);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(42, 14);
            label29.TabIndex = 66;
            label29.Text = "g/cm3";
            // 
            // factoryWriteProtect
            // 
            factoryWriteProtect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryWriteProtect.FormattingEnabled = true;
            factoryWriteProtect.Items.AddRange(new object[] { "关", "开" });
            factoryWriteProtect.Location = new System.Drawing.Point(637, 193);
            factoryWriteProtect.Name = "factoryWriteProtect";
            factoryWriteProtect.Size = new System.Drawing.Size(98, 22);
            factoryWriteProtect.TabIndex = 65;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(576, 197);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(55, 14);
            label18.TabIndex = 64;
            label18.Text = "写保护：";
            // 
            // factoryFilter
            // 
            factoryFilter.Location = new System.Drawing.Point(419, 193);
            factoryFilter.MaxLength = 3;
            factoryFilter.Name = "factoryFilter";
            factoryFilter.Size = new System.Drawing.Size(77, 22);
            factoryFilter.TabIndex = 62;
            factoryFilter.Text = "15";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(346, 197);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(67, 14);
            label26.TabIndex = 61;
            label26.Text = "滤波个数：";
            // 
            // factoryDesc
            // 
            factoryDesc.Location = new System.Drawing.Point(637, 87);
            factoryDesc.Name = "factoryDesc";
            factoryDesc.Size = new System.Drawing.Size(96, 22);
            factoryDesc.TabIndex = 60;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(588, 91);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(43, 14);
            label24.TabIndex = 59;
            label24.Text = "描述：";
            // 
            // factoryAlarm
            // 
            factoryAlarm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryAlarm.FormattingEnabled = true;
            factoryAlarm.Items.AddRange(new object[] { "22.5mA", "3.8mA" });
            factoryAlarm.Location = new System.Drawing.Point(419, 51);
            factoryAlarm.Name = "factoryAlarm";
            factoryAlarm.Size = new System.Drawing.Size(98, 22);
            factoryAlarm.TabIndex = 58;
            // 
            // factoryDisplayDot
            // 
            factoryDisplayDot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryDisplayDot.FormattingEnabled = true;
            factoryDisplayDot.Items.AddRange(new object[] { "不显示小数", "1位小数", "2位小数", "3位小数", "4位小数" });
            factoryDisplayDot.Location = new System.Drawing.Point(419, 16);
            factoryDisplayDot.Name = "factoryDisplayDot";
            factoryDisplayDot.Size = new System.Drawing.Size(98, 22);
            factoryDisplayDot.TabIndex = 57;
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(346, 55);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(67, 14);
            label22.TabIndex = 56;
            label22.Text = "报警电流：";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(346, 20);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(67, 14);
            label23.TabIndex = 55;
            label23.Text = "显示精度：";
            // 
            // factoryDensity
            // 
            factoryDensity.Location = new System.Drawing.Point(419, 86);
            factoryDensity.MaxLength = 8;
            factoryDensity.Name = "factoryDensity";
            factoryDensity.Size = new System.Drawing.Size(77, 22);
            factoryDensity.TabIndex = 54;
            factoryDensity.Text = "1.000";
            // 
            // label54
            // 
            label54.AutoSize = true;
            label54.Location = new System.Drawing.Point(370, 90);
            label54.Name = "label54";
            label54.Size = new System.Drawing.Size(43, 14);
            label54.TabIndex = 53;
            label54.Text = "密度：";
            // 
            // factoryLRL
            // 
            factoryLRL.Location = new System.Drawing.Point(166, 86);
            factoryLRL.Name = "factoryLRL";
            factoryLRL.Size = new System.Drawing.Size(98, 22);
            factoryLRL.TabIndex = 52;
            factoryLRL.Text = "0.000";
            // 
            // factoryURL
            // 
            factoryURL.Location = new System.Drawing.Point(166, 51);
            factoryURL.Name = "factoryURL";
            factoryURL.Size = new System.Drawing.Size(98, 22);
            factoryURL.TabIndex = 51;
            factoryURL.Text = "100.000";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(81, 90);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(79, 14);
            label15.TabIndex = 50;
            label15.Text = "传感器下限：";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(81, 55);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(79, 14);
            label21.TabIndex = 49;
            label21.Text = "传感器上限：";
            // 
            // factoryDate
            // 
            factoryDate.CustomFormat = "yyyy-MM-dd";
            factoryDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            factoryDate.Location = new System.Drawing.Point(637, 157);
            factoryDate.Name = "factoryDate";
            factoryDate.Size = new System.Drawing.Size(96, 22);
            factoryDate.TabIndex = 48;
            factoryDate.Value = new DateTime(2023, 4, 7, 0, 0, 0, 0);
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(588, 161);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(43, 14);
            label10.TabIndex = 47;
            label10.Text = "日期：";
            // 
            // factoryMsg
            // 
            factoryMsg.Location = new System.Drawing.Point(637, 121);
            factoryMsg.Name = "factoryMsg";
            factoryMsg.Size = new System.Drawing.Size(96, 22);
            factoryMsg.TabIndex = 46;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(588, 125);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(43, 14);
            label8.TabIndex = 45;
            label8.Text = "信息：";
            // 
            // factoryLongTag
            // 
            factoryLongTag.Location = new System.Drawing.Point(637, 51);
            factoryLongTag.Name = "factoryLongTag";
            factoryLongTag.Size = new System.Drawing.Size(96, 22);
            factoryLongTag.TabIndex = 44;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(576, 55);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(55, 14);
            label7.TabIndex = 43;
            label7.Text = "长位号：";
            // 
            // factoryTag
            // 
            factoryTag.Location = new System.Drawing.Point(637, 16);
            factoryTag.Name = "factoryTag";
            factoryTag.Size = new System.Drawing.Size(96, 22);
            factoryTag.TabIndex = 42;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(588, 20);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(43, 14);
            label3.TabIndex = 41;
            label3.Text = "位号：";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(501, 161);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(14, 14);
            label20.TabIndex = 35;
            label20.Text = "S";
            // 
            // factoryDamp
            // 
            factoryDamp.Location = new System.Drawing.Point(419, 157);
            factoryDamp.Name = "factoryDamp";
            factoryDamp.Size = new System.Drawing.Size(77, 22);
            factoryDamp.TabIndex = 28;
            factoryDamp.Text = "0";
            // 
            // factoryLRV
            // 
            factoryLRV.Location = new System.Drawing.Point(166, 157);
            factoryLRV.Name = "factoryLRV";
            factoryLRV.Size = new System.Drawing.Size(98, 22);
            factoryLRV.TabIndex = 26;
            factoryLRV.Text = "0.000";
            // 
            // factoryURV
            // 
            factoryURV.Location = new System.Drawing.Point(166, 121);
            factoryURV.Name = "factoryURV";
            factoryURV.Size = new System.Drawing.Size(98, 22);
            factoryURV.TabIndex = 25;
            factoryURV.Text = "100.000";
            // 
            // factoryDisplay
            // 
            factoryDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryDisplay.FormattingEnabled = true;
            factoryDisplay.Items.AddRange(new object[] { "PV值", "电流值", "工程量", "%" });
            factoryDisplay.Location = new System.Drawing.Point(166, 229);
            factoryDisplay.Name = "factoryDisplay";
            factoryDisplay.Size = new System.Drawing.Size(98, 22);
            factoryDisplay.TabIndex = 23;
            // 
            // factoryUnit
            // 
            factoryUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryUnit.FormattingEnabled = true;
            factoryUnit.Items.AddRange(new object[] { "Pa", "kPa", "MPa", "psi", "bar", "mbar", "Torr", "atm", "inH2O", "inHg", "ftH2O", "mmH2O", "mmHg", "mH2O", "mHg", "g/cm2", "kg/cm2", "m", "cm", "mm" });
            factoryUnit.Location = new System.Drawing.Point(166, 16);
            factoryUnit.Name = "factoryUnit";
            factoryUnit.Size = new System.Drawing.Size(98, 22);
            factoryUnit.TabIndex = 19;
            factoryUnit.SelectedIndexChanged += factoryUnit_SelectedIndexChanged;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(346, 161);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(67, 14);
            label12.TabIndex = 10;
            label12.Text = "阻尼时间：";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(93, 233);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(67, 14);
            label11.TabIndex = 9;
            label11.Text = "显示模式：";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(81, 161);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(79, 14);
            label6.TabIndex = 4;
            label6.Text = "变送器下限：";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(81, 125);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(79, 14);
            label5.TabIndex = 3;
            label5.Text = "变送器上限：";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(117, 20);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(43, 14);
            label1.TabIndex = 0;
            label1.Text = "单位：";
            // 
            // tabNavigationPage2
            // 
            tabNavigationPage2.Caption = "测试选项";
            tabNavigationPage2.Controls.Add(label33);
            tabNavigationPage2.Controls.Add(label32);
            tabNavigationPage2.Controls.Add(factoryTestA5);
            tabNavigationPage2.Controls.Add(factoryTestA4);
            tabNavigationPage2.Controls.Add(factoryTestA3);
            tabNavigationPage2.Controls.Add(factoryTestA2);
            tabNavigationPage2.Controls.Add(factoryTestA1);
            tabNavigationPage2.Controls.Add(factoryPressTest);
            tabNavigationPage2.Controls.Add(label28);
            tabNavigationPage2.Controls.Add(factoryURLTrim);
            tabNavigationPage2.Controls.Add(factoryLRLTrim);
            tabNavigationPage2.Controls.Add(factoryTrimUnit2);
            tabNavigationPage2.Controls.Add(factoryUpperTrimVal);
            tabNavigationPage2.Controls.Add(factoryTrimUnit1);
            tabNavigationPage2.Controls.Add(factoryLowerTrimVal);
            tabNavigationPage2.Controls.Add(label9);
            tabNavigationPage2.Controls.Add(factoryRetryNum);
            tabNavigationPage2.Controls.Add(factoryWriteParam);
            tabNavigationPage2.Controls.Add(label16);
            tabNavigationPage2.Controls.Add(factoryDeviation);
            tabNavigationPage2.Controls.Add(factoryUpperTrim);
            tabNavigationPage2.Controls.Add(factoryLowerTrim);
            tabNavigationPage2.Controls.Add(factory20mAtrim);
            tabNavigationPage2.Controls.Add(factory4mAtrim);
            tabNavigationPage2.Controls.Add(factoryPVzero);
            tabNavigationPage2.Controls.Add(factoryTestP5);
            tabNavigationPage2.Controls.Add(factoryTestP4);
            tabNavigationPage2.Controls.Add(factoryTestP3);
            tabNavigationPage2.Controls.Add(factoryTestP2);
            tabNavigationPage2.Controls.Add(factoryTestP1);
            tabNavigationPage2.Controls.Add(label2);
            tabNavigationPage2.Controls.Add(label4);
            tabNavigationPage2.Controls.Add(factoryTestLRV);
            tabNavigationPage2.Controls.Add(factoryTestURV);
            tabNavigationPage2.Controls.Add(label13);
            tabNavigationPage2.Controls.Add(label14);
            tabNavigationPage2.Name = "tabNavigationPage2";
            tabNavigationPage2.Size = new System.Drawing.Size(826, 262);
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(717, 24);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(25, 14);
            label33.TabIndex = 281;
            label33.Text = "mA";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new System.Drawing.Point(717, 52);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(26, 14);
            label32.TabIndex = 280;
            label32.Text = "kPa";
            // 
            // factoryTestA5
            // 
            factoryTestA5.Location = new System.Drawing.Point(639, 20);
            factoryTestA5.Name = "factoryTestA5";
            factoryTestA5.Size = new System.Drawing.Size(72, 22);
            factoryTestA5.TabIndex = 279;
            // 
            // factoryTestA4
            // 
            factoryTestA4.Location = new System.Drawing.Point(561, 20);
            factoryTestA4.Name = "factoryTestA4";
            factoryTestA4.Size = new System.Drawing.Size(72, 22);
            factoryTestA4.TabIndex = 278;
            // 
            // factoryTestA3
            // 
            factoryTestA3.Location = new System.Drawing.Point(483, 20);
            factoryTestA3.Name = "factoryTestA3";
            factoryTestA3.Size = new System.Drawing.Size(72, 22);
            factoryTestA3.TabIndex = 277;
            // 
            // factoryTestA2
            // 
            factoryTestA2.Location = new System.Drawing.Point(405, 20);
            factoryTestA2.Name = "factoryTestA2";
            factoryTestA2.Size = new System.Drawing.Size(72, 22);
            factoryTestA2.TabIndex = 276;
            // 
            // factoryTestA1
            // 
            factoryTestA1.Location = new System.Drawing.Point(327, 20);
            factoryTestA1.Name = "factoryTestA1";
            factoryTestA1.Size = new System.Drawing.Size(72, 22);
            factoryTestA1.TabIndex = 275;
            // 
            // factoryPressTest
            // 
            factoryPressTest.AutoSize = true;
            factoryPressTest.Checked = true;
            factoryPressTest.CheckState = System.Windows.Forms.CheckState.Checked;
            factoryPressTest.Location = new System.Drawing.Point(134, 171);
            factoryPressTest.Name = "factoryPressTest";
            factoryPressTest.Size = new System.Drawing.Size(74, 18);
            factoryPressTest.TabIndex = 274;
            factoryPressTest.Text = "压力测试";
            factoryPressTest.UseVisualStyleBackColor = true;
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.ForeColor = System.Drawing.Color.Red;
            label28.Location = new System.Drawing.Point(612, 120);
            label28.Name = "label28";
            label28.RightToLeft = System.Windows.Forms.RightToLeft.No;
            label28.Size = new System.Drawing.Size(175, 28);
            label28.TabIndex = 270;
            label28.Text = "选择低点、高点微调时，\r\n请输入微调点的值，注意单位。";
            label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // factoryURLTrim
            // 
            factoryURLTrim.AutoSize = true;
            factoryURLTrim.Location = new System.Drawing.Point(435, 166);
            factoryURLTrim.Name = "factoryURLTrim";
            factoryURLTrim.Size = new System.Drawing.Size(74, 18);
            factoryURLTrim.TabIndex = 269;
            factoryURLTrim.Text = "上限微调";
            factoryURLTrim.UseVisualStyleBackColor = true;
            factoryURLTrim.CheckedChanged += factoryURLTrim_CheckedChanged;
            // 
            // factoryLRLTrim
            // 
            factoryLRLTrim.AutoSize = true;
            factoryLRLTrim.Location = new System.Drawing.Point(435, 109);
            factoryLRLTrim.Name = "factoryLRLTrim";
            factoryLRLTrim.Size = new System.Drawing.Size(74, 18);
            factoryLRLTrim.TabIndex = 268;
            factoryLRLTrim.Text = "下限微调";
            factoryLRLTrim.UseVisualStyleBackColor = true;
            factoryLRLTrim.CheckedChanged += factoryLRLTrim_CheckedChanged;
            // 
            // factoryTrimUnit2
            // 
            factoryTrimUnit2.AutoSize = true;
            factoryTrimUnit2.Location = new System.Drawing.Point(580, 156);
            factoryTrimUnit2.Name = "factoryTrimUnit2";
            factoryTrimUnit2.Size = new System.Drawing.Size(26, 14);
            factoryTrimUnit2.TabIndex = 264;
            factoryTrimUnit2.Text = "kPa";
            // 
            // factoryUpperTrimVal
            // 
            factoryUpperTrimVal.Location = new System.Drawing.Point(515, 152);
            factoryUpperTrimVal.Name = "factoryUpperTrimVal";
            factoryUpperTrimVal.Size = new System.Drawing.Size(60, 22);
            factoryUpperTrimVal.TabIndex = 263;
            // 
            // factoryTrimUnit1
            // 
            factoryTrimUnit1.AutoSize = true;
            factoryTrimUnit1.Location = new System.Drawing.Point(580, 99);
            factoryTrimUnit1.Name = "factoryTrimUnit1";
            factoryTrimUnit1.Size = new System.Drawing.Size(26, 14);
            factoryTrimUnit1.TabIndex = 262;
            factoryTrimUnit1.Text = "kPa";
            // 
            // factoryLowerTrimVal
            // 
            factoryLowerTrimVal.Location = new System.Drawing.Point(515, 95);
            factoryLowerTrimVal.Name = "factoryLowerTrimVal";
            factoryLowerTrimVal.Size = new System.Drawing.Size(60, 22);
            factoryLowerTrimVal.TabIndex = 261;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(376, 211);
            label9.Name = "label9";
            label9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            label9.Size = new System.Drawing.Size(115, 28);
            label9.TabIndex = 260;
            label9.Text = "微调精度不合格时，\r\n重试次数：";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // factoryRetryNum
            // 
            factoryRetryNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryRetryNum.FormattingEnabled = true;
            factoryRetryNum.Items.AddRange(new object[] { "0", "1", "2", "3" });
            factoryRetryNum.Location = new System.Drawing.Point(495, 214);
            factoryRetryNum.Name = "factoryRetryNum";
            factoryRetryNum.Size = new System.Drawing.Size(80, 22);
            factoryRetryNum.TabIndex = 259;
            // 
            // factoryWriteParam
            // 
            factoryWriteParam.AutoSize = true;
            factoryWriteParam.Checked = true;
            factoryWriteParam.CheckState = System.Windows.Forms.CheckState.Checked;
            factoryWriteParam.Location = new System.Drawing.Point(134, 99);
            factoryWriteParam.Name = "factoryWriteParam";
            factoryWriteParam.Size = new System.Drawing.Size(86, 18);
            factoryWriteParam.TabIndex = 258;
            factoryWriteParam.Text = "写出厂参数";
            factoryWriteParam.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(202, 218);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(67, 14);
            label16.TabIndex = 257;
            label16.Text = "精度要求：";
            // 
            // factoryDeviation
            // 
            factoryDeviation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            factoryDeviation.FormattingEnabled = true;
            factoryDeviation.Items.AddRange(new object[] { "0.035%FS", "0.05%FS", "0.075%FS", "0.1%FS", "0.2%FS", "0.4%FS", "0.5%FS", "1.0%FS" });
            factoryDeviation.Location = new System.Drawing.Point(273, 214);
            factoryDeviation.Name = "factoryDeviation";
            factoryDeviation.Size = new System.Drawing.Size(89, 22);
            factoryDeviation.TabIndex = 256;
            // 
            // factoryUpperTrim
            // 
            factoryUpperTrim.AutoSize = true;
            factoryUpperTrim.Checked = true;
            factoryUpperTrim.CheckState = System.Windows.Forms.CheckState.Checked;
            factoryUpperTrim.Location = new System.Drawing.Point(435, 142);
            factoryUpperTrim.Name = "factoryUpperTrim";
            factoryUpperTrim.Size = new System.Drawing.Size(74, 18);
            factoryUpperTrim.TabIndex = 255;
            factoryUpperTrim.Text = "高点微调";
            factoryUpperTrim.UseVisualStyleBackColor = true;
            factoryUpperTrim.CheckedChanged += factoryUpperTrim_CheckedChanged;
            // 
            // factoryLowerTrim
            // 
            factoryLowerTrim.AutoSize = true;
            factoryLowerTrim.Checked = true;
            factoryLowerTrim.CheckState = System.Windows.Forms.CheckState.Checked;
            factoryLowerTrim.Location = new System.Drawing.Point(435, 85);
            factoryLowerTrim.Name = "factoryLowerTrim";
            factoryLowerTrim.Size = new System.Drawing.Size(74, 18);
            factoryLowerTrim.TabIndex = 254;
            factoryLowerTrim.Text = "低点微调";
            factoryLowerTrim.UseVisualStyleBackColor = true;
            factoryLowerTrim.CheckedChanged += factoryLowerTrim_CheckedChanged;
            // 
            // factory20mAtrim
            // 
            factory20mAtrim.AutoSize = true;
            factory20mAtrim.Checked = true;
            factory20mAtrim.CheckState = System.Windows.Forms.CheckState.Checked;
            factory20mAtrim.Location = new System.Drawing.Point(287, 134);
            factory20mAtrim.Name = "factory20mAtrim";
            factory20mAtrim.Size = new System.Drawing.Size(82, 18);
            factory20mAtrim.TabIndex = 253;
            factory20mAtrim.Text = "20mA微调";
            factory20mAtrim.UseVisualStyleBackColor = true;
            // 
            // factory4mAtrim
            // 
            factory4mAtrim.AutoSize = true;
            factory4mAtrim.Checked = true;
            factory4mAtrim.CheckState = System.Windows.Forms.CheckState.Checked;
            factory4mAtrim.Location = new System.Drawing.Point(287, 99);
            factory4mAtrim.Name = "factory4mAtrim";
            factory4mAtrim.Size = new System.Drawing.Size(75, 18);
            factory4mAtrim.TabIndex = 252;
            factory4mAtrim.Text = "4mA微调";
            factory4mAtrim.UseVisualStyleBackColor = true;
            // 
            // factoryPVzero
            // 
            factoryPVzero.AutoSize = true;
            factoryPVzero.Checked = true;
            factoryPVzero.CheckState = System.Windows.Forms.CheckState.Checked;
            factoryPVzero.Location = new System.Drawing.Point(134, 134);
            factoryPVzero.Name = "factoryPVzero";
            factoryPVzero.Size = new System.Drawing.Size(65, 18);
            factoryPVzero.TabIndex = 251;
            factoryPVzero.Text = "PV调零";
            factoryPVzero.UseVisualStyleBackColor = true;
            // 
            // factoryTestP5
            // 
            factoryTestP5.Location = new System.Drawing.Point(639, 48);
            factoryTestP5.Name = "factoryTestP5";
            factoryTestP5.Size = new System.Drawing.Size(72, 22);
            factoryTestP5.TabIndex = 246;
            factoryTestP5.TextChanged += factoryTestP_TextChanged;
            // 
            // factoryTestP4
            // 
            factoryTestP4.Location = new System.Drawing.Point(561, 48);
            factoryTestP4.Name = "factoryTestP4";
            factoryTestP4.Size = new System.Drawing.Size(72, 22);
            factoryTestP4.TabIndex = 245;
            factoryTestP4.TextChanged += factoryTestP_TextChanged;
            // 
            // factoryTestP3
            // 
            factoryTestP3.Location = new System.Drawing.Point(483, 48);
            factoryTestP3.Name = "factoryTestP3";
            factoryTestP3.Size = new System.Drawing.Size(72, 22);
            factoryTestP3.TabIndex = 244;
            factoryTestP3.TextChanged += factoryTestP_TextChanged;
            // 
            // factoryTestP2
            // 
            factoryTestP2.Location = new System.Drawing.Point(405, 48);
            factoryTestP2.Name = "factoryTestP2";
            factoryTestP2.Size = new System.Drawing.Size(72, 22);
            factoryTestP2.TabIndex = 243;
            factoryTestP2.TextChanged += factoryTestP_TextChanged;
            // 
            // factoryTestP1
            // 
            factoryTestP1.Location = new System.Drawing.Point(327, 48);
            factoryTestP1.Name = "factoryTestP1";
            factoryTestP1.Size = new System.Drawing.Size(72, 22);
            factoryTestP1.TabIndex = 242;
            factoryTestP1.TextChanged += factoryTestP_TextChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(284, 57);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(26, 14);
            label2.TabIndex = 46;
            label2.Text = "kPa";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(284, 22);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(26, 14);
            label4.TabIndex = 45;
            label4.Text = "kPa";
            // 
            // factoryTestLRV
            // 
            factoryTestLRV.Location = new System.Drawing.Point(201, 53);
            factoryTestLRV.Name = "factoryTestLRV";
            factoryTestLRV.Size = new System.Drawing.Size(79, 22);
            factoryTestLRV.TabIndex = 44;
            factoryTestLRV.TextChanged += factoryTestLRV_TextChanged;
            // 
            // factoryTestURV
            // 
            factoryTestURV.Location = new System.Drawing.Point(201, 18);
            factoryTestURV.Name = "factoryTestURV";
            factoryTestURV.Size = new System.Drawing.Size(79, 22);
            factoryTestURV.TabIndex = 43;
            factoryTestURV.TextChanged += factoryTestURV_TextChanged;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(131, 57);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(67, 14);
            label13.TabIndex = 42;
            label13.Text = "检测下限：";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(131, 22);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(67, 14);
            label14.TabIndex = 41;
            label14.Text = "检测上限：";
            // 
            // tabNavigationPage3
            // 
            tabNavigationPage3.Caption = "报告模板";
            tabNavigationPage3.Controls.Add(factoryTemplatePrint);
            tabNavigationPage3.Controls.Add(factoryTemplateLoad);
            tabNavigationPage3.Controls.Add(factoryTemplateGen);
            tabNavigationPage3.Controls.Add(factoryTemplateSave);
            tabNavigationPage3.Controls.Add(factoryTemplateSelect);
            tabNavigationPage3.Controls.Add(factoryTemplatePath);
            tabNavigationPage3.Controls.Add(label27);
            tabNavigationPage3.Controls.Add(factoryTemplateItem);
            tabNavigationPage3.Name = "tabNavigationPage3";
            tabNavigationPage3.Size = new System.Drawing.Size(826, 262);
            // 
            // factoryTemplatePrint
            // 
            factoryTemplatePrint.Location = new System.Drawing.Point(713, 156);
            factoryTemplatePrint.Name = "factoryTemplatePrint";
            factoryTemplatePrint.Size = new System.Drawing.Size(76, 33);
            factoryTemplatePrint.TabIndex = 239;
            factoryTemplatePrint.TabStop = false;
            factoryTemplatePrint.Text = "打印报告";
            factoryTemplatePrint.Click += factoryTemplatePrint_Click;
            // 
            // factoryTemplateLoad
            // 
            factoryTemplateLoad.Location = new System.Drawing.Point(452, 156);
            factoryTemplateLoad.Name = "factoryTemplateLoad";
            factoryTemplateLoad.Size = new System.Drawing.Size(76, 33);
            factoryTemplateLoad.TabIndex = 238;
            factoryTemplateLoad.TabStop = false;
            factoryTemplateLoad.Text = "加载数据";
            factoryTemplateLoad.Click += factoryTemplateLoad_Click;
            // 
            // factoryTemplateGen
            // 
            factoryTemplateGen.Location = new System.Drawing.Point(584, 156);
            factoryTemplateGen.Name = "factoryTemplateGen";
            factoryTemplateGen.Size = new System.Drawing.Size(76, 33);
            factoryTemplateGen.TabIndex = 237;
            factoryTemplateGen.TabStop = false;
            factoryTemplateGen.Text = "生成报告";
            factoryTemplateGen.Click += factoryTemplateGen_Click;
            // 
            // factoryTemplateSave
            // 
            factoryTemplateSave.Location = new System.Drawing.Point(584, 75);
            factoryTemplateSave.Name = "factoryTemplateSave";
            factoryTemplateSave.Size = new System.Drawing.Size(76, 33);
            factoryTemplateSave.TabIndex = 236;
            factoryTemplateSave.TabStop = false;
            factoryTemplateSave.Text = "保存模板";
            factoryTemplateSave.Click += factoryTemplateSave_Click;
            // 
            // factoryTemplateSelect
            // 
            factoryTemplateSelect.Location = new System.Drawing.Point(776, 27);
            factoryTemplateSelect.Name = "factoryTemplateSelect";
            factoryTemplateSelect.Size = new System.Drawing.Size(44, 24);
            factoryTemplateSelect.TabIndex = 235;
            factoryTemplateSelect.TabStop = false;
            factoryTemplateSelect.Text = "...";
            factoryTemplateSelect.Click += factoryTemplateSelect_Click;
            // 
            // factoryTemplatePath
            // 
            factoryTemplatePath.Location = new System.Drawing.Point(452, 28);
            factoryTemplatePath.Name = "factoryTemplatePath";
            factoryTemplatePath.ReadOnly = true;
            factoryTemplatePath.Size = new System.Drawing.Size(317, 22);
            factoryTemplatePath.TabIndex = 234;
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(407, 32);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(43, 14);
            label27.TabIndex = 233;
            label27.Text = "模板：";
            // 
            // factoryTemplateItem
            // 
            factoryTemplateItem.AllowUserToAddRows = false;
            factoryTemplateItem.AllowUserToDeleteRows = false;
            factoryTemplateItem.AllowUserToResizeRows = false;
            factoryTemplateItem.BackgroundColor = System.Drawing.Color.White;
            factoryTemplateItem.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            factoryTemplateItem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            factoryTemplateItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { name, value });
            factoryTemplateItem.Dock = System.Windows.Forms.DockStyle.Left;
            factoryTemplateItem.GridColor = System.Drawing.SystemColors.ActiveCaption;
            factoryTemplateItem.Location = new System.Drawing.Point(0, 0);
            factoryTemplateItem.MultiSelect = false;
            factoryTemplateItem.Name = "factoryTemplateItem";
            factoryTemplateItem.RowHeadersVisible = false;
            factoryTemplateItem.RowHeadersWidth = 50;
            factoryTemplateItem.RowTemplate.Height = 23;
            factoryTemplateItem.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            factoryTemplateItem.Size = new System.Drawing.Size(401, 262);
            factoryTemplateItem.TabIndex = 193;
            factoryTemplateItem.TabStop = false;
            // 
            // name
            // 
            name.DataPropertyName = "name";
            name.HeaderText = "";
            name.Name = "name";
            name.ReadOnly = true;
            name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            name.Width = 120;
            // 
            // value
            // 
            value.DataPropertyName = "value";
            value.HeaderText = "点击单元格编辑";
            value.Name = "value";
            value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            value.Width = 250;
            // 
            // factoryTitle
            // 
            factoryTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            factoryTitle.Dock = System.Windows.Forms.DockStyle.Top;
            factoryTitle.Location = new System.Drawing.Point(0, 0);
            factoryTitle.Name = "factoryTitle";
            factoryTitle.Size = new System.Drawing.Size(859, 22);
            factoryTitle.TabIndex = 14;
            factoryTitle.Text = "出厂配置";
            factoryTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FactoryTest
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(859, 336);
            Controls.Add(factoryPanel);
            Controls.Add(factoryTitle);
            Name = "FactoryTest";
            Text = "出厂配置";
            Resize += FactoryTest_Resize;
            factoryPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)factoryTabpage).EndInit();
            factoryTabpage.ResumeLayout(false);
            tabNavigationPage1.ResumeLayout(false);
            tabNavigationPage1.PerformLayout();
            tabNavigationPage2.ResumeLayout(false);
            tabNavigationPage2.PerformLayout();
            tabNavigationPage3.ResumeLayout(false);
            tabNavigationPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)factoryTemplateItem).EndInit();
            ResumeLayout(false);
        }
    }
}
