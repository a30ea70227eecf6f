/*
 * Opens the sub-forms on their own and checks how they move data between controls, files and the
 * static PubData state. Device settings are saved to a temporary folder and loaded into a second
 * form, which must fill in PubData's instrument types, serial ports and check values; with no
 * file, loading must fall back to defaults. Progress, Details and UserConfirm are checked on the
 * rows, tables and values they show or return. A last test only opens and closes each form. xUnit
 * builds a new instance for each test, so each test gets its own folder, created in the
 * constructor and deleted in Dispose.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FenvoVel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace VLink.Tests
{
    public class SubFormTests : IDisposable
    {
        /// <summary>
        /// The trailing separator lets file names be appended by string concatenation.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "subform_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public SubFormTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            // Deletes recursively, so any files the forms wrote are removed along with the folder.
            Directory.Delete(mDir, true);
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Searches nested containers; a name that matches nothing throws on [0], and a control
            // of another type throws on the cast.
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void DeviceSaveThenLoadRoundTripsIntoPubData()
        {
            using (Device dev = new Device())
            {
                // Loads from the still-empty folder before the fields are edited.
                dev.LoadData(mDir);
                Find<ComboBox>(dev, "devPresGenType").SelectedIndex = PressureGen.PRE_GEN_CPC6050;
                Find<ComboBox>(dev, "devPresGenPort").Text = "COM3";
                Find<ComboBox>(dev, "devPresGenBaud").Text = "57600";
                Find<ComboBox>(dev, "devCpc6050Ch").SelectedIndex = 1;
                Find<ComboBox>(dev, "devTempBoxType").SelectedIndex = TempBox.TEMP_BOX_ESPEC_A;
                Find<ComboBox>(dev, "devTempBoxPort").Text = "COM4";
                Find<ComboBox>(dev, "devAmmeterType").SelectedIndex = Ammeter.AMMETER_34401A;
                Find<ComboBox>(dev, "devAmmeterPort").Text = "COM5";
                Find<ComboBox>(dev, "devCtrlBoardType").SelectedIndex = CtrlBoard.CTRL_BOX_CC09C;
                Find<ComboBox>(dev, "devCtrlBoardPort").Text = "COM6";
                Find<ComboBox>(dev, "devHartPort").Text = "COM7";
                // The device count is set through DeviceUpdateNum instead of a control, and the
                // reload must report 16.
                dev.DeviceUpdateNum(16);
                Find<CheckBox>(dev, "devValveEn").Checked = true;
                Find<TextBox>(dev, "devTempBoxDelay").Text = "20";
                Find<TextBox>(dev, "devTempBoxCheckNum").Text = "6";
                Find<TextBox>(dev, "devTempBoxInterval").Text = "15";
                Find<TextBox>(dev, "devTempBoxDeviation").Text = "0.3";
                Find<CheckBox>(dev, "devAutoChEn").Checked = true;
                Find<TextBox>(dev, "devChALRV").Text = "-100";
                Find<TextBox>(dev, "devChAURV").Text = "700";
                Find<TextBox>(dev, "devChBLRV").Text = "-10";
                Find<TextBox>(dev, "devChBURV").Text = "70";
                Assert.True(dev.SaveData(mDir));
            }
            // Static state is zeroed and the ports are set to null, so the checks below can only
            // pass if the second LoadData writes them from the file.
            PubData.DevType.presGen = PubData.DevType.tempBox = PubData.DevType.ammeter = PubData.DevType.ctrlBoard = PubData.DevType.cpc6050ch = 0;
            PubData.DevUart.presGen = PubData.DevUart.tempBox = PubData.DevUart.ammeter = PubData.DevUart.ctrlBoard = PubData.DevUart.device = null;
            PubData.deviceNum = 0;

            using (Device dev = new Device())
            {
                dev.LoadData(mDir);
                Assert.Equal(16, dev.DeviceGetNum());
            }
            Assert.Equal(PressureGen.PRE_GEN_CPC6050, PubData.DevType.presGen);
            Assert.Equal(1, PubData.DevType.cpc6050ch);
            Assert.Equal(TempBox.TEMP_BOX_ESPEC_A, PubData.DevType.tempBox);
            Assert.Equal(Ammeter.AMMETER_34401A, PubData.DevType.ammeter);
            Assert.Equal(CtrlBoard.CTRL_BOX_CC09C, PubData.DevType.ctrlBoard);
            Assert.Equal("COM3", PubData.DevUart.presGen.mSerialPort.PortName);
            Assert.Equal(57600, PubData.DevUart.presGen.mSerialPort.BaudRate);
            Assert.Equal("COM4", PubData.DevUart.tempBox.mSerialPort.PortName);
            Assert.Equal("COM5", PubData.DevUart.ammeter.mSerialPort.PortName);
            Assert.Equal("COM6", PubData.DevUart.ctrlBoard.mSerialPort.PortName);
            Assert.Equal("COM7", PubData.DevUart.device.mSerialPort.PortName);
            // The HART port's baud rate is never entered, yet 1200 is expected after loading.
            Assert.Equal(1200, PubData.DevUart.device.mSerialPort.BaudRate);
            Assert.Equal(16, PubData.deviceNum);
            Assert.True(PubData.bValveEn);
            Assert.Equal(20, PubData.Check.tempBoxDelay);
            Assert.Equal(6, PubData.Check.tempBoxCheckNum);
            Assert.Equal(15, PubData.Check.tempBoxInterval);
            Assert.Equal(0.3f, PubData.Check.tempBoxDeviation);
            Assert.True(PubData.Check.autoChEn);
            // Compared as one array, so a mismatch shows all four range limits at once.
            Assert.Equal(new float[] { -100, 700, -10, 70 }, new float[] { PubData.Check.chALRV, PubData.Check.chAURV, PubData.Check.chBLRV, PubData.Check.chBURV });
        }

        [Fact]
        public void DeviceWithoutFileGivesDefaults()
        {
            // Non-default values are set first, so the test shows that loading without a file
            // overwrites each of them.
            PubData.DevType.presGen = PressureGen.PRE_GEN_PACE5000;
            PubData.DevType.ammeter = Ammeter.AMMETER_8808A;
            PubData.deviceNum = 8;
            PubData.bValveEn = true;
            PubData.Check.autoChEn = true;
            using (Device dev = new Device())
            {
                dev.LoadData(mDir);
            }
            Assert.Equal(PressureGen.PRE_GEN_MANUAL, PubData.DevType.presGen);
            Assert.Equal(TempBox.TEMP_BOX_MANUAL, PubData.DevType.tempBox);
            Assert.Equal(Ammeter.AMMETER_MANUAL, PubData.DevType.ammeter);
            Assert.Equal(CtrlBoard.CTRL_BOX_NONE, PubData.DevType.ctrlBoard);
            // The device count falls back to 1, not 0.
            Assert.Equal(1, PubData.deviceNum);
            Assert.False(PubData.bValveEn);
            Assert.False(PubData.Check.autoChEn);
        }

        [Fact]
        public void ProgressShowsStageStateAfterUpdate()
        {
            // With one calibration temperature and no test temperatures, the grid is expected to
            // hold six rows. Rows 0 to 3 show, in order, the states set for calcGain, writeParam,
            // calibCurrent[0] and calibPress[0].
            PubData.CalibProgress.calcGain = PubData.CALIB_PROGRESS_DONE;
            PubData.CalibProgress.writeParam = PubData.CALIB_PROGRESS_UNSELECT;
            PubData.Calib.tempNum = 1;
            PubData.CalibProgress.calibCurrent[0] = PubData.CALIB_PROGRESS_WAIT;
            PubData.CalibProgress.calibPress[0] = PubData.CALIB_PROGRESS_WAIT;
            PubData.Test.tempNum = 0;
            using (Progress progress = new Progress())
            {
                progress.ProgUpdateState();
                // The state changes after ProgUpdateState, so UpdateProgress must refresh the grid
                // by itself. A running step with a start time also gets a non-empty time column.
                PubData.CalibProgress.calibPress[0] = PubData.CALIB_PROGRESS_DOING;
                PubData.CalibProgress.calibPressStart[0] = 1700000000;
                progress.UpdateProgress();

                DataGridView grid = Find<DataGridView>(progress, "progressGrid");
                Assert.Equal(6, grid.Rows.Count);
                Assert.Equal("完成", grid.Rows[0].Cells[1].Value);
                Assert.Equal("未选择", grid.Rows[1].Cells[1].Value);
                Assert.Equal("等待", grid.Rows[2].Cells[1].Value);
                Assert.Equal("进行中", grid.Rows[3].Cells[1].Value);
                Assert.NotEqual("", grid.Rows[3].Cells[2].Value);
            }
        }

        [Fact]
        public void DetailsLoadsChannelReport()
        {
            // The report is for channel 3, which the form opens as device index 2.
            string file = mDir + "CH03_report.xlsx";
            IWorkbook wb = new XSSFWorkbook();
            IRow head = wb.CreateSheet("校准结果").CreateRow(0);
            IRow row = wb.GetSheet("校准结果").CreateRow(1);
            // The result sheet takes its headers from VLink.mCalibResult and starts with every
            // cell blank, so only the cells filled below carry values.
            for (int i = 0; i < VLink.mCalibResult.Length; i++)
            {
                head.CreateCell(i).SetCellValue(VLink.mCalibResult[i]);
                row.CreateCell(i).SetCellValue("");
            }
            row.GetCell(Array.IndexOf(VLink.mCalibResult, "变送器序列号")).SetCellValue("SN001");
            row.GetCell(Array.IndexOf(VLink.mCalibResult, "T1-芯片温度")).SetCellValue(2512);
            row.GetCell(Array.IndexOf(VLink.mCalibResult, "T1A1-实测电流")).SetCellValue(4.0012);
            row.GetCell(Array.IndexOf(VLink.mCalibResult, "T1-TAD")).SetCellValue(1234);
            row.GetCell(Array.IndexOf(VLink.mCalibResult, "T1P1-PAD")).SetCellValue(5678);
            // Sheet names carry the one-based channel number, so device index 2 uses CH3.
            ISheet current = wb.CreateSheet("电流测试-CH3");
            head = current.CreateRow(0);
            row = current.CreateRow(1);
            for (int i = 0; i < VLink.mCurrentTest.Length; i++)
            {
                head.CreateCell(i).SetCellValue(VLink.mCurrentTest[i]);
                // Each current-test cell holds its own column index, so a 万用表电流 value of "4" shows
                // that this column is at index 4.
                row.CreateCell(i).SetCellValue(i);
            }
            // The pressure sheet has only a header row and is expected to give an empty table.
            wb.CreateSheet("压力测试-CH3").CreateRow(0);
            using (FileStream fs = new FileStream(file, FileMode.Create))
            {
                wb.Write(fs);
            }

            using (Details details = new Details())
            {
                details.DetailsSetDeviceId(2);
                details.DetailsLoadData(file, 2);

                DataTable calib = (DataTable)Find<DataGridView>(details, "detailsCalibGrid").DataSource;
                // Headers such as T1A1-实测电流 are split into a row name, A1-实测电流, and a temperature
                // column, T1. With only T1 filled, the table has just the name column and T1.
                Assert.Equal(new[] { "芯片温度", "A1-实测电流", "TAD", "P1-PAD" }, new[] { calib.Rows[0][0], calib.Rows[1][0], calib.Rows[2][0], calib.Rows[3][0] });
                Assert.Equal(2, calib.Columns.Count);
                Assert.Equal("2512", calib.Rows[0]["T1"]);
                // Numbers from the sheet come back as text.
                Assert.Equal("4.0012", calib.Rows[1]["T1"]);
                Assert.Equal("5678", calib.Rows[3]["T1"]);
                DataTable currentTable = (DataTable)Find<DataGridView>(details, "detailsCurrentGrid").DataSource;
                Assert.Single(currentTable.Rows);
                Assert.Equal("4", currentTable.Rows[0]["万用表电流"]);
                Assert.Empty(((DataTable)Find<DataGridView>(details, "detailsPressGrid").DataSource).Rows);
                // The serial number from the result sheet appears in the title.
                Assert.Contains("SN001", details.detailsTitle.Text);
            }
        }

        [Fact]
        public void UserConfirmHandsBackTypedCurrent()
        {
            using (UserConfirm dlg = new UserConfirm(2, "请输入实际电流值，然后点击‘确定’"))
            {
                // The dialog is shown first because PerformClick does nothing on a button that
                // cannot be selected, such as one on a hidden form.
                dlg.Show();
                Find<TextBox>(dlg, "confirmCurrent").Text = "12.345";
                Find<Button>(dlg, "btnConfirmOk").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                // The typed text is parsed into mCurrent as a float.
                Assert.Equal(12.345f, dlg.mCurrent);
            }
        }

        [Fact]
        public void EachFormOpensAndCloses()
        {
            // Each form is shown, closed and disposed in turn; the test passes if none of them
            // throws.
            Form[] forms = { new Device(), new Progress(), new Details(), new About("V1.7.0", "2024"),
                new Prompt(3700, true, false, true, true, true), new UserConfirm(3, "请切换到通道【1】") };
            foreach (Form form in forms)
            {
                form.Show();
                form.Close();
                form.Dispose();
            }
        }
    }
}
