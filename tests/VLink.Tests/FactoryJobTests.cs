/*
 * Runs the demo main form's current calibration and factory test jobs through its private handlers
 * by reflection, checks the saved results workbook, and unit-tests the verdict and 4 mA trim retry
 * methods against shared parameters. Further tests save FactoryTest's settings to a project file
 * and load them back, including a file with its last three columns removed. StartOnPage gives each
 * form its own temp project, simulated devices and lowered waits. The PubData.Check snapshot is
 * taken when xUnit creates an instance for a test, and Dispose writes it back. Each test disposes
 * its form in finally, and long jobs are awaited by pumping the message loop until a condition
 * holds or the timeout passes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenvoVel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace VLink.Tests
{
    /// <summary>
    /// The main form's current calibration and factory test jobs, run in the demo through the
    /// form's own handlers, with the settle waits shrunk through the settings the code reads.
    /// </summary>
    public class FactoryJobTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The waits are shared settings: each test leaves them as it found them for other tests.
        readonly object[] mChecks = typeof(PubData.Check).GetFields().Select(f => f.GetValue(null)).ToArray();

        public void Dispose()
        {
            // Writes each captured value back to the field at the same index.
            FieldInfo[] fields = typeof(PubData.Check).GetFields();
            for (int i = 0; i < fields.Length; i++)
                fields[i].SetValue(null, mChecks[i]);
        }

        /// <summary>
        /// Works on the object's runtime type, so private members of the form or of a page form are
        /// reachable; Get throws InvalidCastException when the field's value is not a T.
        /// </summary>
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);
        static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        static string TempProject()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // Ends with a separator because the code joins project paths and file names by plain
            // concatenation, as with the factory settings file further down.
            return dir + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The demo main form on a temp project with two transmitters behind a switch board, a
        /// pressure controller and an ammeter (all simulated), on the given page, with short waits.
        /// </summary>
        static global::VLink.VLink StartOnPage(int page, string prj)
        {
            // Every device type box gets its second entry and devNum gets two transmitters, then
            // the device settings are saved into the project folder before any job starts.
            global::VLink.VLink form = Dialogs.StartDemo();
            Get<Project>(form, "mObjProject").mCurPrjPath = prj;
            Device dev = Get<Device>(form, "mObjDevice");
            Get<ComboBox>(dev, "devPresGenType").SelectedIndex = 1;
            Get<ComboBox>(dev, "devAmmeterType").SelectedIndex = 1;
            Get<ComboBox>(dev, "devCtrlBoardType").SelectedIndex = 1;
            Get<ComboBox>(dev, "devNum").Text = "2";
            dev.SaveData(prj);
            // Current and pressure checks are each taken once, with no delay or interval, to keep
            // the jobs within the pump timeouts.
            PubData.Check.currentDelay = PubData.Check.currentInterval = 0;
            PubData.Check.currentCheckNum = PubData.Check.presCheckNum = PubData.Check.presAdcCheckNum = 1;
            PubData.Check.presInterval = PubData.Check.presAdcInterval = PubData.Check.presAdcDelay = PubData.Check.senPressDelay = 0;
            // The page index picks the work mode that scan and start act on: 1 is current
            // calibration and 2 is factory test.
            Get<DevExpress.XtraBars.Navigation.TabPane>(form, "tabPane1").SelectedPageIndex = page;
            return form;
        }

        static PubData.RunningData Run(global::VLink.VLink form) => Get<PubData.RunningData>(form, "mRunningData");

        [Fact]
        public void CurrentCalibrationMeasuresEveryPointAndEndsStopped()
        {
            global::VLink.VLink form = StartOnPage(1, TempProject());
            try
            {
                // Scanning must find both transmitters and mark each row's status with the online
                // text.
                Call(form, "barBtnScan_ItemClick", null, null);
                DataTable table = Get<DataTable>(form, "mCurrentCalibDataTable");
                Assert.Equal(2, table.Rows.Count);
                Assert.All(table.Rows.Cast<DataRow>(), r => Assert.Equal("在线", r["aoCalib_Status"]));

                // Waits up to 30 s for task 3, then expects state 0 and every trim point column,
                // from aoCalib_rA1 up to the maximum count, to hold a number. A failure message
                // names the channel and the point.
                Call(form, "barOptStart_ItemClick", null, null);
                Dialogs.Pump(() => Run(form).curTask == 3, 30000);

                Assert.Equal(0, Run(form).curState);
                foreach (DataRow r in table.Rows)
                    for (int i = 1; i <= PubData.USER_TRIM_A_MAX_NUM; i++)
                        Assert.True(float.TryParse(r["aoCalib_rA" + i].ToString(), out _), "CH" + r["aoCalib_Ch"] + " point " + i);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void FactoryTestRunsBothStrokesAndSavesTheResultsFile()
        {
            string prj = TempProject();
            global::VLink.VLink form = StartOnPage(2, prj);
            try
            {
                FactoryTest ft = Get<FactoryTest>(form, "mObjFactory");
                // Range 0 to 100, with every trim and zero option off and only the pressure test
                // on.
                Get<TextBox>(ft, "factoryTestURV").Text = "100";
                Get<TextBox>(ft, "factoryTestLRV").Text = "0";
                foreach (string box in new[] { "factory4mAtrim", "factory20mAtrim", "factoryPVzero", "factoryLowerTrim", "factoryUpperTrim" })
                    Get<CheckBox>(ft, box).Checked = false;
                Get<CheckBox>(ft, "factoryPressTest").Checked = true;

                Call(form, "barBtnScan_ItemClick", null, null);
                // A click on the select column's header selects nothing.
                DataGridView grid = Get<DataGridView>(form, "testDataList");
                Call(form, "testDataList_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns["t_select"].Index, -1));
                Call(form, "barOptStart_ItemClick", null, null);
                // The end of the run hands the closed results file to the report page.
                Dialogs.Pump(() => Get<string>(ft, "mTestReportPath") != null, 60000);

                // The results folder is the project path plus today's date and "_Test", and the
                // file name carries the range in three decimals, so exactly one matching file must
                // exist.
                Assert.Equal(0, Run(form).curState);
                string[] files = Directory.GetFiles(prj + DateTime.Now.ToString("yyyy-MM-dd") + "_Test", "Test-*-(0.000~100.000).xlsx");
                Assert.Single(files);
                ISheet sheet;
                using (FileStream fs = File.OpenRead(files[0]))
                    sheet = new XSSFWorkbook(fs).GetSheet("测试报告");
                DataTable table = Get<DataTable>(form, "mTestDataTable");
                // Cells are found by DataTable column index, so the sheet must keep the table's
                // column order; row 1 holds the first transmitter and row 2 the second.
                IRow saved = sheet.GetRow(1);
                // The simulated ammeter reads 4 mA at every point, so only the 0 kPa point fits.
                Assert.Equal("4.000", saved.GetCell(table.Columns.IndexOf("U_A1")).StringCellValue);
                Assert.Equal("4.000", saved.GetCell(table.Columns.IndexOf("D_A5")).StringCellValue);
                Assert.Equal("NG", saved.GetCell(table.Columns.IndexOf("result")).StringCellValue);
                Assert.Equal("4.000", sheet.GetRow(2).GetCell(table.Columns.IndexOf("U_A5")).StringCellValue);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void VerdictIsOkUpToTheAllowedDeviationOfTheSpan()
        {
            global::VLink.VLink form = Dialogs.StartDemo();
            try
            {
                // Set before TestDataTableInit, so the table is built with two rows.
                PubData.deviceNum = 2;
                Call(form, "TestDataTableInit");
                DataTable table = Get<DataTable>(form, "mTestDataTable");
                PubData.FactoryParam.requiredAccuracy = 0.001f;
                // Every test point gets an expected current of 4 + 4j mA. Row 0 reads +0.016 off
                // at every point and passes, while row 1 reads −0.017 off and fails, with maxErr
                // keeping the sign and three decimals.
                for (int j = 0; j < PubData.FACTORY_TEST_POINT_NUM; j++)
                {
                    PubData.FactoryParam.current[j] = 4 + 4 * j;
                    table.Rows[0]["U_A" + (j + 1)] = table.Rows[0]["D_A" + (j + 1)] = (4 + 4 * j + 0.016).ToString("F3");
                    table.Rows[1]["U_A" + (j + 1)] = table.Rows[1]["D_A" + (j + 1)] = (4 + 4 * j - 0.017).ToString("F3");
                }
                // Both rows are selected so that both get a verdict.
                PubData.DeviceData.select[0] = PubData.DeviceData.select[1] = true;

                Call(form, "ReportCalcMistake");

                Assert.Equal("OK", table.Rows[0]["result"]);
                Assert.Equal("NG", table.Rows[1]["result"]);
                Assert.Equal("-0.017", table.Rows[1]["maxErr"]);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void TrimOutOfToleranceRetriesUntilTheRetryCountThenLeavesFixedCurrent()
        {
            global::VLink.VLink form = Dialogs.StartDemo();
            try
            {
                // Step 3 is set up with a measured average of 4.5 mA, well outside the 0.001
                // accuracy, a retry limit of 1, and a sample count equal to the current check
                // count.
                PubData.RunningData run = Run(form);
                PubData.DeviceData.select[0] = true;
                PubData.FactoryParam.requiredAccuracy = 0.001f;
                PubData.FactoryParam.retryNum = 1;
                run.curStep = 3;
                run.retryNum = 0;
                run.totalCnt = PubData.Check.currentCheckNum;
                run.currentAvg = 4.5f;

                // The first out-of-tolerance result returns false, counts one retry and sends the
                // step back to 1.
                Assert.False((bool)Call(form, "FTest4mATrim", (byte)0));
                Assert.Equal(1, run.retryNum);
                Assert.Equal(1, run.curStep);

                // With the retry count now at the limit, the same reading returns true and the
                // step resets to 0.
                run.curStep = 3;
                Assert.True((bool)Call(form, "FTest4mATrim", (byte)0));
                Assert.Equal(0, run.curStep);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void FactorySettingsSurviveSaveAndLoad()
        {
            string prj = TempProject();
            // Each FactoryTest gets a throwaway grid and table. Loading from the still-empty
            // folder comes first, then the range, the PV zero option and the retry choice are
            // edited.
            using (FactoryTest saved = new FactoryTest(new DataGridView(), new DataTable()))
            {
                saved.LoadConfigData(prj);
                Get<TextBox>(saved, "factoryTestURV").Text = "200";
                Get<TextBox>(saved, "factoryTestLRV").Text = "-100";
                Get<CheckBox>(saved, "factoryPVzero").Checked = false;
                Get<ComboBox>(saved, "factoryRetryNum").SelectedIndex = 3;
                Assert.True(saved.SaveConfigData(prj));
            }
            // Saving also updates the shared parameters. With the range −100 to 200, the span is
            // 300, so the second test point is −100 + 0.25 × 300 = −25, and the fourth retry entry
            // gives 3.
            Assert.Equal(-25f, PubData.FactoryParam.testPoint[1]);
            Assert.Equal(3, PubData.FactoryParam.retryNum);

            using (FactoryTest loaded = new FactoryTest(new DataGridView(), new DataTable()))
            {
                loaded.LoadConfigData(prj);
                Assert.Equal("200", Get<TextBox>(loaded, "factoryTestURV").Text);
                // The third point is at half the span, −100 + 150, and is shown with three
                // decimals.
                Assert.Equal("50.000", Get<TextBox>(loaded, "factoryTestP3").Text);
                Assert.False(Get<CheckBox>(loaded, "factoryPVzero").Checked);
                Assert.Equal("3", Get<ComboBox>(loaded, "factoryRetryNum").Text);
            }

            // An older file, whose rows lack the last three columns, still loads and saves.
            XSSFWorkbook older;
            // Strips the last three cells from the first two rows of the saved file and writes it
            // back; each removal shortens the row, so LastCellNum − 1 always finds the next cell.
            using (FileStream fs = File.OpenRead(prj + "factory_test_param.xlsx"))
                older = new XSSFWorkbook(fs);
            foreach (IRow row in new[] { older.GetSheetAt(0).GetRow(0), older.GetSheetAt(0).GetRow(1) })
                for (int k = 0; k < 3; k++)
                    row.RemoveCell(row.GetCell(row.LastCellNum - 1));
            using (FileStream fs = File.Create(prj + "factory_test_param.xlsx"))
                older.Write(fs);
            // Any message box raised while loading or saving the shorter file is answered with its
            // first button.
            using (new Dialogs())
            using (FactoryTest loaded = new FactoryTest(new DataGridView(), new DataTable()))
            {
                loaded.LoadConfigData(prj);
                Assert.Equal("200", Get<TextBox>(loaded, "factoryTestURV").Text);
                Assert.True(loaded.SaveConfigData(prj));
            }
        }
    }
}
