/*
 * Runs the main form's private report and database methods by reflection on a demo window, then
 * opens the files they write with NPOI and checks cells, chart axes and message texts. For the
 * length of one test body, WithForm points the program folder at the test output, where the
 * templates sit, and then puts the startup path back. WriteDatabase fills PubData and the form's
 * tables with a small two-transmitter calibration and saves it through the program's own writers,
 * and later steps load that database back. PubData is static and shared between tests, so each
 * test sets the fields it relies on. Each test object works in its own random temp folder, which
 * Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using FenvoVel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace VLink.Tests
{
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Public, non-public, instance and static members all match, so Call and Get reach private
        /// fields and methods alike.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The trailing separator matters because the program's methods build file paths by
        /// appending names, for example dir + "CH01.xlsx".
        /// </summary>
        readonly string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;

        public ReportTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// GetMethod is matched by name alone, so an overloaded name throws
        /// AmbiguousMatchException. Arguments must match the parameter types exactly, hence the
        /// (byte) casts and float literals below, and exceptions come back wrapped in
        /// TargetInvocationException.
        /// </summary>
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);
        static object Get(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);
        /// <summary>
        /// mRunDir is static, so the value set here applies to every VLink instance until it is
        /// reset.
        /// </summary>
        static void SetRunDir(string dir) => typeof(global::VLink.VLink).GetField("mRunDir", Any).SetValue(null, dir);

        static ISheet Sheet0(string path)
        {
            using (FileStream fs = File.OpenRead(path))
                return new XSSFWorkbook(fs).GetSheetAt(0);
        }

        static string[] Cells(ISheet sheet, int row, int first, int count) =>
            Enumerable.Range(first, count).Select(c => sheet.GetRow(row).GetCell(c).ToString()).ToArray();

        /// <summary>
        /// Runs body on the demo main form whose program folder is the test output, where the
        /// templates are copied, and returns the texts of the message boxes it answered.
        /// </summary>
        static List<string> WithForm(Action<global::VLink.VLink> body)
        {
            // StartDemo disposes its own licence Dialogs before this one starts, so the returned
            // list holds only the boxes raised by body.
            using (global::VLink.VLink form = Dialogs.StartDemo())
            using (Dialogs dialogs = new Dialogs())
            {
                SetRunDir(AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar);
                try { body(form); }
                finally { SetRunDir(Application.StartupPath + "\\"); }
                return dialogs.Seen;
            }
        }

        /// <summary>
        /// Two transmitters, the first selected, tested at 25 °C on 0 and 100 kPa, written by the
        /// program's own database writers.
        /// </summary>
        static string WriteDatabase(global::VLink.VLink form, string dir)
        {
            PubData.RunningData run = (PubData.RunningData)Get(form, "mRunningData");
            // The database and the channel-1 report are pointed into dir, so every file written
            // lands in the test folder.
            run.fileDir = dir;
            run.databasePath = dir + "Calib_Database.xlsx";
            run.reportPath[0] = dir + "CH01.xlsx";
            PubData.deviceNum = 2;
            Call(form, "CalibDataTableRebuild");
            // Starting the database copies the parameter page into PubData, so the plan comes after.
            Call(form, "Report_DataBaseInit", 2);
            DataTable table = (DataTable)Get(form, "mCalibDataTable");
            // Only the first row is selected, which matches select[0] being true and select[1]
            // false below.
            table.Rows[0]["select"] = true;
            table.Rows[0]["SN"] = "SN0001";
            table.Rows[1]["SN"] = "SN0002";
            PubData.DeviceData.select[0] = true;
            PubData.DeviceData.select[1] = false;
            PubData.DeviceData.planID[0] = PubData.DeviceData.planID[1] = 0;
            // A range of 0 to 100 is what produces the "0.0~100.0kPa" text checked in the test
            // report.
            PubData.Param.LRL[0] = PubData.Param.LRV[0] = 0;
            PubData.Param.URL[0] = PubData.Param.URV[0] = 100;
            PubData.Calib.tempNum = PubData.Test.tempNum = 1;
            PubData.Calib.temp[0] = PubData.Test.temp[0] = 25;
            PubData.Calib.currentNum = PubData.Test.currentNum = 0;
            // One temperature (25) and two pressure points (0 and 100), with no current points and
            // with pressure calibration and test both on.
            PubData.Calib.presNum[0] = PubData.Test.presNum[0] = 2;
            PubData.Calib.pressure[0, 1] = PubData.Test.pressure[0, 1] = 100;
            PubData.Calib.pressure[0, 0] = PubData.Test.pressure[0, 0] = 0;
            PubData.Option.calibCurrent = PubData.Option.testCurrent = false;
            PubData.Option.calibPres = PubData.Option.testPres = true;
            PubData.CalibData data = ((PubData.CalibData[])Get(form, "mCalibData"))[0];
            data.calibSenTempAdc[0] = 100000;
            // These ADC values at 0 and 100 kPa reappear as the curve's Y values in
            // ReportFormDrawsPadCurvesOfDatabaseChannels.
            data.calibPresAdc[0, 0] = -500000;
            data.calibPresAdc[0, 1] = 500000;

            foreach (string writer in new[] { "Report_WriteDevParam", "Report_WriteCalibParam", "Report_WriteTestParam", "Report_WriteCalibResult" })
                Call(form, writer, 2);
            Call(form, "Report_WriteTaskInfo");
            // Two pressure-test rows for channel 0, reading 4.008 at 0 kPa and 19.99 at 100 kPa
            // against 4 and 20, which give the errors 0.008 and -0.01 checked later.
            Call(form, "Report_WritePressTest", (byte)0, 25f, 25f, 0f, 0f, 0f, 4f, 4.008f, -500000, 100000);
            Call(form, "Report_WritePressTest", (byte)0, 25f, 25f, 100f, 100f, 100f, 20f, 19.99f, 500000, 100000);
            Call(form, "Report_SaveDataBase");
            return run.databasePath;
        }

        [Fact]
        public void TestReportFromCalibrationDatabaseHoldsEachSelectedTransmitter()
        {
            List<string> messages = WithForm(form =>
            {
                string db = WriteDatabase(form, mDir);
                // The database written above is loaded back, and test reports are generated into
                // mDir.
                Assert.True((bool)Call(form, "loadTestData", db));
                Assert.True((bool)Call(form, "testGenReport", mDir));
            });

            // The reports go into a folder named by today's date, in the form yyyy-MM-dd-Report.
            string folder = mDir + DateTime.Now.ToString("yyyy-MM-dd") + "-Report" + Path.DirectorySeparatorChar;
            Assert.Equal(new[] { "测试报告已生成，路径：" + mDir + DateTime.Now.ToString("yyyy-MM-dd") + "-Report" }, messages);
            // Only the selected transmitter, SN0001, gets a report.
            Assert.False(File.Exists(folder + "SN0002.xlsx"));
            ISheet sheet = Sheet0(folder + "SN0001.xlsx");
            Assert.Equal("SN0001", Cells(sheet, 1, 1, 1)[0]);
            Assert.Equal("0.0~100.0kPa", Cells(sheet, 2, 1, 1)[0]);
            Assert.Equal("25", Cells(sheet, 3, 1, 1)[0]);
            Assert.Equal(new[] { "0", "100" }, Cells(sheet, 4, 1, 2));
            Assert.Equal(new[] { "4", "20" }, Cells(sheet, 5, 1, 2));
            Assert.Equal(new[] { "4.008", "19.99" }, Cells(sheet, 6, 1, 2));
            Assert.Equal(new[] { "0.008", "-0.01" }, Cells(sheet, 7, 1, 2));
            Assert.Equal("-0.06", Cells(sheet, 8, 1, 1)[0]);
            Assert.Equal("", Cells(sheet, 9, 1, 1)[0]);
        }

        [Fact]
        public void FactoryReportFromResultsFileHoldsValuesAndVerdict()
        {
            WithForm(form =>
            {
                PubData.deviceNum = 2;
                Call(form, "TestDataTableInit");
                DataTable table = (DataTable)Get(form, "mTestDataTable");
                PubData.FactoryParam.requiredAccuracy = 0.001f;
                for (int j = 0; j < 5; j++)
                {
                    // Five test points, 0, 25, 50, 75 and 100, with expected currents 4, 8, 12, 16
                    // and 20.
                    PubData.FactoryParam.testPoint[j] = j * 25;
                    PubData.FactoryParam.current[j] = 4 + j * 4;
                }
                for (int i = 0; i < 2; i++)
                {
                    PubData.DeviceData.select[i] = true;
                    table.Rows[i]["t_select"] = true;
                }
                Call(form, "TestDataTableUpdata");
                for (int j = 1; j <= 5; j++)
                {
                    // The second transmitter reads 0.05 high at point 3, both up and down; the
                    // first reads 0.004 high going up and exact going down.
                    float a = 4 * j + (j == 3 ? 0.05f : 0);
                    table.Rows[0]["U_A" + j] = (4 * j + 0.004).ToString("F3");
                    table.Rows[0]["D_A" + j] = (4 * j).ToString("F3");
                    table.Rows[1]["U_A" + j] = table.Rows[1]["D_A" + j] = a.ToString("F3");
                }
                Call(form, "ReportCalcMistake");
                Call(form, "ReportSaveReport", mDir);

                global::VLink.FactoryTest factory = (global::VLink.FactoryTest)Get(form, "mObjFactory");
                // The template is copied from the default project folder in the test output.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "默认", "report_template.xlsx"), mDir + "report_template.xlsx");
                factory.LoadConfigData(mDir);
                Assert.True((bool)Call(factory, "generateReport", mDir + "report_template.xlsx"));

                ISheet results = Sheet0((string)Get(factory, "mTestReportPath"));
                // The first transmitter passes: it has a maximum error of 0.004 and an up/down
                // difference of 0.004. The second fails: it has an error of 0.050 and no
                // difference.
                Assert.Equal(new[] { "OK", "0.004", "0.004" }, Cells(results, 1, 6, 3));
                Assert.Equal(new[] { "NG", "0.050", "0.000" }, Cells(results, 2, 6, 3));
                // The last column of the results row holds the path of that transmitter's own
                // report.
                ISheet report = Sheet0(results.GetRow(2).GetCell(table.Columns.Count - 1).ToString());
                Assert.Equal(table.Rows[1]["t_SN"].ToString(), Cells(report, 1, 3, 1)[0]);
                // Point 3 (50 kPa, 12 mA) shows 12.05 up and down, an error of 0.05, no
                // difference, and 0.00313, which matches 0.05 over the 16 mA span (0.003125).
                Assert.Equal(new[] { "50", "12", "12.05", "12.05", "0.05", "0", "0.00313" }, Cells(report, 13, 0, 7));
                Assert.Equal(new[] { "0.05", "最大回差(mA)", "0" }, Cells(report, 16, 1, 3));
                var axis = ((XSSFSheet)report).GetDrawingPatriarch().GetCharts()[0].GetCTChart().plotArea.valAx[0];
                // The chart's value axis minimum equals the negative of the requiredAccuracy set
                // above.
                Assert.Equal(-0.001, axis.scaling.min.val);
            });
        }

        [Fact]
        public void ReportFormDrawsPadCurvesOfDatabaseChannels()
        {
            WithForm(form =>
            {
                string db = WriteDatabase(form, mDir);
                using (global::VLink.Report report = new global::VLink.Report(mDir))
                {
                    Assert.True((bool)Call(report, "loadReportData", db));
                    ((ComboBox)Get(report, "configType")).SelectedIndex = 0;
                    // This builds the temperature check boxes for the chosen configuration type,
                    // and checking the first one selects the single 25 °C curve.
                    Call(report, "updateCheckBox");
                    ((CheckBox[])Get(report, "mCbTemp"))[0].Checked = true;
                    report.RebuildPADCurve();

                    Series series = ((Chart)Get(report, "Curve1")).Series.Single();
                    Assert.Equal("S1_T1", series.Name);
                    // X holds the two pressures, and Y holds the ADC values written by
                    // WriteDatabase.
                    Assert.Equal(new[] { 0.0, 100.0 }, series.Points.Select(p => p.XValue));
                    Assert.Equal(new[] { -500000.0, 500000.0 }, series.Points.Select(p => p.YValues[0]));
                }
            });
        }

        [Fact]
        public void MissingTemplatesAndGeneratorAreReported()
        {
            List<string> messages = WithForm(form =>
            {
                // The program folder becomes the empty test folder, so no template is found and
                // the first message is raised.
                SetRunDir(mDir);
                Call(form, "btnGenReport_Click", null, EventArgs.Empty);

                PubData.deviceNum = 1;
                Call(form, "TestDataTableInit");
                DataRow row = ((DataTable)Get(form, "mTestDataTable")).Rows[0];
                row["t_select"] = true;
                row["maxErr"] = row["maxDiff"] = "0.001";
                global::VLink.FactoryTest factory = (global::VLink.FactoryTest)Get(form, "mObjFactory");
                factory.LoadConfigData(mDir);
                // No template has been chosen, which raises the second message after the first.
                Call(factory, "factoryTemplateGen_Click", null, EventArgs.Empty);
            });
            Assert.Equal(new[] { "报告模板不存在。", "请先选择报告模板。" }, messages);
        }

        [Fact]
        public void FileWithoutExpectedSheetsIsRefused()
        {
            WithForm(form =>
            {
                PubData.deviceNum = 1;
                Call(form, "TestDataTableInit");
                Call(form, "ReportSaveReport", mDir);
                string results = (string)Get(Get(form, "mObjFactory"), "mTestReportPath");

                // The results file lacks the database's sheets, so it is refused.
                Assert.False((bool)Call(form, "loadTestData", results));
                string notAWorkbook = Path.Combine(mDir, "bad.xlsx");
                // A plain text file with an xlsx name cannot be opened as a workbook and must be
                // refused rather than throw.
                File.WriteAllText(notAWorkbook, "not a workbook");
                Assert.False((bool)Call(form, "loadTestData", notAWorkbook));
            using (global::VLink.Report report = new global::VLink.Report(mDir))
                Assert.False((bool)Call(report, "loadReportData", results));
            });
        }
    }
}
