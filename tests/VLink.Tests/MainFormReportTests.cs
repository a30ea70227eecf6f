/*
 * Drives the main form's private report and database routines through reflection and checks that
 * what they write to Excel can be read back. WriteDatabase fills the static PubData settings and
 * the form's calibration buffers for a small two-device run, then calls the report writers and
 * saves the database. The first two tests reload that file through the progress loader,
 * Calc_LoadData and CalibDataLoadFromFile. PubData is static and shared by every test, so each
 * test sets the values it depends on before use. The last test checks the byte layout that
 * buildTPCalibData puts in the form's static buffer.
 */
using System.IO;
using System.Reflection;
using FenvoVel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

public class MainFormReportTests
{
    /// <summary>
    /// Includes NonPublic so Call and Get reach the form's private members as well as its public
    /// ones.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Looks a method up by name alone, so a name that matches nothing makes GetMethod return null
    /// and the call fail with a NullReferenceException. Invoke does not narrow a boxed int to byte
    /// or ushort, so callers cast literals to the exact parameter type.
    /// </summary>
    static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);
    static object Get(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);

    static global::VLink.VLink NewForm() => global::VLink.Tests.Dialogs.StartDemo();

    /// <summary>
    /// Two devices, the first selected, 2 temperatures x 2 currents x 3 pressures, written into a
    /// fresh database the way a run starts and then saves it.
    /// </summary>
    static string WriteDatabase(global::VLink.VLink form)
    {
        // A fresh random folder name per call keeps runs from overwriting each other's workbooks;
        // this method does not create the folder itself.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        PubData.RunningData run = (PubData.RunningData)Get(form, "mRunningData");
        run.fileDir = dir;
        run.databasePath = Path.Combine(dir, "Calib_Database.xlsx");
        // Only the first device gets a report path, and the second device is left unselected; a
        // later test expects no CH02.xlsx to appear.
        run.reportPath[0] = Path.Combine(dir, "CH01.xlsx");

        // The device count is set before the data table is rebuilt and the database is initialised
        // for two devices.
        PubData.deviceNum = 2;
        Call(form, "CalibDataTableRebuild");
        Call(form, "Report_DataBaseInit", 2);
        // The progress arrays are static and keep values from earlier tests, so they are cleared
        // before the three marker states below are set.
        foreach (byte[] state in new[] { PubData.CalibProgress.calibCurrent, PubData.CalibProgress.calibPress, PubData.CalibProgress.testCurrent, PubData.CalibProgress.testPress })
            System.Array.Clear(state, 0, state.Length);
        PubData.DeviceData.select[0] = true;
        PubData.DeviceData.select[1] = false;
        PubData.DeviceData.planID[0] = PubData.DeviceData.planID[1] = 0;
        ((System.Data.DataTable)Get(form, "mCalibDataTable")).Rows[0]["select"] = true;
        PubData.Param.LRV[0] = 0;
        PubData.Param.URV[0] = 100;
        PubData.Calib.tempNum = 2;
        PubData.Calib.temp[0] = 20;
        PubData.Calib.temp[1] = 60;
        PubData.Calib.currentNum = 2;
        PubData.Calib.current[0] = 4;
        PubData.Calib.current[1] = 20;
        PubData.Calib.presNum[0] = 3;
        for (int p = 0; p < 3; p++)
            PubData.Calib.pressure[0, p] = p * 50;
        PubData.Test.tempNum = 1;
        PubData.Test.temp[0] = 25;
        PubData.Test.presNum[0] = 1;
        PubData.Test.pressure[0, 0] = 50;
        PubData.Option.calibPres = true;
        PubData.Option.testPres = true;
        // Three different states on three different arrays let the readback test tell them apart.
        PubData.CalibProgress.calibCurrent[0] = PubData.CALIB_PROGRESS_DONE;
        PubData.CalibProgress.calibPress[1] = PubData.CALIB_PROGRESS_WAIT;
        PubData.CalibProgress.testPress[0] = PubData.CALIB_PROGRESS_DOING;

        PubData.CalibData data = ((PubData.CalibData[])Get(form, "mCalibData"))[0];
        for (int t = 0; t < 2; t++)
        {
            // Chip temperatures of 2000 and 6000; the readback test expects 6000 for the second
            // temperature.
            data.calibChipTemp[t] = 2000 + t * 4000;
            data.calibCurrent[t, 0] = 4.5f;
            // Read back in realAoVal scaled by 10000, so 19.5 becomes 195000 at [1, 1].
            data.calibCurrent[t, 1] = 19.5f;
            data.calibSenTempAdc[t] = 100000 + t * 300000;
            for (int p = 0; p < 3; p++)
                data.calibPresAdc[t, p] = -500000 + p * 1000000 + t * 1000;
        }

        // The file is read back only after this whole sequence, ending with Report_SaveDataBase,
        // has run.
        Call(form, "Report_WriteDevParam", 2);
        Call(form, "Report_WriteCalibParam", 2);
        Call(form, "Report_WriteTestParam", 2);
        Call(form, "Report_WriteTaskInfo");
        Call(form, "Report_WriteProgress");
        Call(form, "Report_WriteCalibResult", 2);
        Call(form, "Report_WriteCurrentTest", (byte)0, 25f, 24.5f, 12f, 12.008f, (ushort)30000);
        // The two trailing ADC values, 500500 and 100500, come back as testPressAdc[0] and
        // testSenAdc[0].
        Call(form, "Report_WritePressTest", (byte)0, 25f, 24.6f, 50f, 50f, 50.02f, 12.01f, 12.026f, 500500, 100500);
        Call(form, "Report_SaveDataBase");
        return run.databasePath;
    }

    [Fact]
    public void DatabaseIsReadBackByProgressLoaderAndCalculation()
    {
        using (global::VLink.VLink form = NewForm())
        {
            string path = WriteDatabase(form);

            // Progress is zeroed after saving, so the assertions below can only pass if
            // CalibDataLoadProgress restores the states from the workbook.
            PubData.CalibProgress.calibCurrent[0] = PubData.CalibProgress.calibPress[1] = PubData.CalibProgress.testPress[0] = 0;
            IWorkbook wb;
            using (FileStream fs = File.OpenRead(path))
                wb = new XSSFWorkbook(fs);
            Call(form, "CalibDataLoadProgress", wb);
            Assert.Equal(PubData.CALIB_PROGRESS_DONE, PubData.CalibProgress.calibCurrent[0]);
            Assert.Equal(PubData.CALIB_PROGRESS_WAIT, PubData.CalibProgress.calibPress[1]);
            Assert.Equal(PubData.CALIB_PROGRESS_DOING, PubData.CalibProgress.testPress[0]);
            Assert.Equal(2, PubData.Calib.tempNum);

            // Calc_LoadData reads the same file into mCalibInfo, a different structure from the
            // form's mCalibData buffers.
            form.Calc_LoadData(path);
            Calib info = form.mCalibInfo;
            Assert.Equal(2, info.deviceNum);
            Assert.True(info.mCalibData[0].bValid);
            // Device 2 was never selected, so its entry is expected to be marked invalid.
            Assert.False(info.mCalibData[1].bValid);
            Assert.Equal(6000, info.mCalibData[0].chipTemp[1]);
            Assert.Equal(195000, info.mCalibData[0].realAoVal[1, 1]);
            Assert.Equal(400000, info.mCalibData[0].senTempAdc[1]);
            Assert.Equal(1501000, info.mCalibData[0].senPressAdc[1, 2]);
            Assert.Equal(50.0, info.mCalibData[0].CPCPress[0]);
            Assert.Equal(500500, info.mCalibData[0].testPressAdc[0]);
            Assert.Equal(100500, info.mCalibData[0].testSenAdc[0]);
        }
    }

    [Fact]
    public void LoadingTheDatabaseRestoresResultsAndRebuildsAMissingDeviceReport()
    {
        using (global::VLink.VLink form = NewForm())
        {
            string path = WriteDatabase(form);
            string devReport = ((PubData.RunningData)Get(form, "mRunningData")).reportPath[0];
            Assert.True(File.Exists(devReport));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(path), "CH02.xlsx")));
            // Deleting the device report lets the test check that loading the database writes the
            // report again.
            File.Delete(devReport);
            PubData.CalibData data = ((PubData.CalibData[])Get(form, "mCalibData"))[0];
            // Cleared so that the assertion below proves the value came from the file.
            data.calibChipTemp[0] = 0;

            ((global::VLink.Parameter)Get(form, "mObjParam")).mbChanged = false;
            Assert.True((bool)Call(form, "CalibDataLoadFromFile", path));

            Assert.Equal(2000, data.calibChipTemp[0]);
            System.Data.DataTable table = (System.Data.DataTable)Get(form, "mCalibDataTable");
            Assert.Equal(true, table.Rows[0]["select"]);
            Assert.Equal(2, table.Rows[1]["devCh"]);
            Assert.True(File.Exists(devReport));
            System.Data.DataTable[] details = (System.Data.DataTable[])Get(Get(form, "mObjDetails"), "mPressTable");
            Assert.Equal("0.12", details[0].Rows[0]["精度(%)"].ToString());
        }
    }

    [Fact]
    public void PressureAdBufferCarriesIndexCountAndAds()
    {
        using (global::VLink.VLink form = NewForm())
        {
            PubData.RunningData run = (PubData.RunningData)Get(form, "mRunningData");
            // Device index 3 uses plan 1, whose pressure count is 2, so temperature row 4 of that
            // device yields two ADC values.
            run.devIdx = 3;
            PubData.DeviceData.planID[3] = 1;
            PubData.Calib.presNum[1] = 2;
            PubData.CalibData data = ((PubData.CalibData[])Get(form, "mCalibData"))[3];
            data.calibPresAdc[4, 0] = -123456;
            data.calibPresAdc[4, 1] = 7654321;

            Call(form, "dataInit");
            // Ten bytes: the temperature index, the point count, then two 4-byte ADC values that
            // HART_PickInt32 reads back at offsets 2 and 6. buf[10] staying 0 shows that nothing
            // is written past the returned length.
            byte len = (byte)Call(form, "buildTPCalibData", (byte)4);
            // The buffer is a private static field, so it is read with a null target.
            byte[] buf = (byte[])typeof(global::VLink.VLink).GetField("mCalibDataBuf", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

            Assert.Equal(10, len);
            Assert.Equal(4, buf[0]);
            Assert.Equal(2, buf[1]);
            Assert.Equal(-123456, Hart.HART_PickInt32(buf, 2));
            Assert.Equal(7654321, Hart.HART_PickInt32(buf, 6));
            Assert.Equal(0, buf[10]);
        }
    }
}
