/*
 * Exercises the Parameter form. Typing a range and a point count fills in the plan's pressure
 * points, and SaveData and LoadData round-trip fields and options through calib_param.xlsx in a
 * project folder. The tests also edit that workbook with NPOI between save and load. This checks
 * that a blank cell does not shift later columns and that an older layout is rewritten on load.
 * The last test expects a non-hex long address to make saving fail and leave a line in the day's
 * log.
 */
using System.IO;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using VLink;
using Xunit;

public class ParameterTests
{
    /// <summary>
    /// Searches nested containers; a name that matches nothing throws IndexOutOfRangeException on
    /// [0].
    /// </summary>
    static Control C(Form f, string name) => f.Controls.Find(name, true)[0];

    static string NewProjectDir()
    {
        // Ends with a separator because the tests join file names to it with plain string
        // concatenation.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void RangeAndCountSpreadPlanPoints()
    {
        using (Parameter f = new Parameter())
        {
            C(f, "paramLRL").Text = "0";
            C(f, "paramURL").Text = "100";
            C(f, "calibPresNum").Text = "5";

            // A range of 0 to 100 with 5 points gives a step of (100 - 0) / (5 - 1) = 25, so point
            // 2 is 25.000 and point 5 is 100.000. Points past the count are blanked and disabled.
            Assert.Equal("100", C(f, "gainURL").Text);
            Assert.Equal("25.000", C(f, "calibPres2").Text);
            Assert.Equal("100.000", C(f, "calibPres5").Text);
            Assert.Equal("", C(f, "calibPres6").Text);
            Assert.False(C(f, "calibPres6").Enabled);
            // The test points follow a 5.000 step and reach 100.000 at point 21.
            Assert.Equal("5.000", C(f, "testPres2").Text);
            Assert.Equal("100.000", C(f, "testPres21").Text);
        }
    }

    [Fact]
    public void SaveThenLoadRoundTripsPlansAndOptions()
    {
        string dir = NewProjectDir();
        using (Parameter f = new Parameter())
        {
            C(f, "paramLongAddr").Text = "1F";
            C(f, "paramModel3").Text = "M3";
            // Plan 3, with an upper limit of 200 and 3 points, is expected to reload as points 0,
            // 100 and 200, with point 4 blank.
            C(f, "param3URL").Text = "200";
            C(f, "calib3PresNum").Text = "3";
            ((RadioButton)C(f, "paramCtrlType3_beng")).Checked = true;
            ((CheckBox)C(f, "ckOptTrimGain")).Checked = true;
            C(f, "appearance").Text = "良好";
            Assert.True(f.SaveData(dir));
        }
        using (Parameter g = new Parameter())
        {
            g.LoadData(dir);
            Assert.Equal("1F", C(g, "paramLongAddr").Text);
            Assert.Equal("M3", C(g, "paramModel3").Text);
            // The limit is typed into param3URL but read back from param3URV, so loading is
            // expected to show it in the URV box.
            Assert.Equal("200", C(g, "param3URV").Text);
            Assert.Equal("100.000", C(g, "calib3Pres2").Text);
            Assert.Equal("", C(g, "calib3Pres4").Text);
            Assert.True(((RadioButton)C(g, "paramCtrlType3_beng")).Checked);
            Assert.True(((CheckBox)C(g, "ckOptTrimGain")).Checked);
            // An option that was never ticked must come back unticked.
            Assert.False(((CheckBox)C(g, "ckOptWrParams")).Checked);
            Assert.Equal("良好", C(g, "appearance").Text);
        }
    }

    [Fact]
    public void ABlankCellKeepsTheLaterFieldsInTheirColumnsThroughLoadAndSave()
    {
        string dir = NewProjectDir();
        using (Parameter f = new Parameter())
        {
            C(f, "paramLongAddr").Text = "1F";
            C(f, "paramSNPrefix").Text = "SN";
            C(f, "paramSN2").Text = "0042";
            Assert.True(f.SaveData(dir));
        }
        XSSFWorkbook wb;
        using (FileStream fs = File.OpenRead(dir + "calib_param.xlsx"))
            wb = new XSSFWorkbook(fs);
        IRow row = wb.GetSheet("参数").GetRow(1);
        // Removes the cell at index 12 of the first data row, which the test expects to hold the
        // serial prefix; the serial in column 13 must stay where it is.
        row.RemoveCell(row.GetCell(12));
        using (FileStream fs = File.Create(dir + "calib_param.xlsx"))
            wb.Write(fs);

        using (Parameter g = new Parameter())
        {
            g.LoadData(dir);
            // The removed cell loads as empty text instead of pulling later values one column to
            // the left.
            Assert.Equal("", C(g, "paramSNPrefix").Text);
            Assert.Equal("0042", C(g, "paramSN2").Text);
            Assert.True(g.SaveData(dir));
        }
        using (FileStream fs = File.OpenRead(dir + "calib_param.xlsx"))
            wb = new XSSFWorkbook(fs);
        // After the second save the serial is still in column 13, so the blank was written back in
        // place.
        Assert.Equal("0042", wb.GetSheet("参数").GetRow(1).GetCell(13).ToString());
    }

    [Fact]
    public void LoadMigratesOldLayout()
    {
        string dir = NewProjectDir();
        // An empty param_data.xlsx is created, and the load is expected to delete it.
        File.WriteAllText(dir + "param_data.xlsx", "");
        XSSFWorkbook old = new XSSFWorkbook();
        IRow head = old.CreateSheet("参数").CreateRow(0), row = old.GetSheet("参数").CreateRow(1);
        string[] texts = { "单晶硅-表压", "PV值", "3位小数", "22.5mA", "线性" };
        // Builds the older 98-column parameter row: text in columns 0 to 4, "1A" in column 11, "1"
        // elsewhere, and booleans in columns 91 to 97.
        for (int i = 0; i < 98; i++)
        {
            head.CreateCell(i).SetCellValue("h" + i);
            if (i >= 91)
                row.CreateCell(i).SetCellValue(true);
            else
                row.CreateCell(i).SetCellValue(i < 5 ? texts[i] : i == 11 ? "1A" : "1");
        }
        // The older layout keeps five plan sheets, 配置1 to 配置5, each holding 54 cells whose first
        // is "10" and whose last is "7".
        for (int k = 1; k <= 5; k++)
        {
            ISheet plan = old.CreateSheet("配置" + k);
            plan.CreateRow(0).CreateCell(0).SetCellValue("传感器上限");
            IRow r = plan.CreateRow(1);
            for (int i = 0; i < 54; i++)
                r.CreateCell(i).SetCellValue(i == 0 ? "10" : i == 53 ? "7" : "0");
        }
        using (FileStream fs = File.Create(dir + "calib_param.xlsx"))
            old.Write(fs);

        using (Parameter f = new Parameter())
            f.LoadData(dir);

        Assert.False(File.Exists(dir + "param_data.xlsx"));
        XSSFWorkbook wb;
        using (FileStream fs = File.OpenRead(dir + "calib_param.xlsx"))
            wb = new XSSFWorkbook(fs);
        Assert.Null(wb.GetSheet("配置1"));
        // The 98 columns become 84, and the boolean from old column 91 is found at 77, a shift of
        // 14.
        Assert.Equal(84, wb.GetSheet("参数").GetRow(0).Cells.Count);
        Assert.True(wb.GetSheet("参数").GetRow(1).GetCell(77).BooleanCellValue);
        IRow plan1 = wb.GetSheet("配置").GetRow(1);
        // The migrated plan row gains two leading cells, a model name and 0.075, so old cell 0
        // moves to 2 and old cell 53 moves to 55.
        Assert.Equal("Model", plan1.GetCell(0).ToString());
        Assert.Equal("0.075", plan1.GetCell(1).ToString());
        Assert.Equal("10", plan1.GetCell(2).ToString());
        Assert.Equal("7", plan1.GetCell(55).ToString());
    }

    [Fact]
    public void NonHexLongAddressFailsTheSave()
    {
        using (Parameter f = new Parameter())
        {
            C(f, "paramLongAddr").Text = "XYZ";
            XSSFWorkbook wb = new XSSFWorkbook();
            // The failed save is expected to stop before it writes the plan sheet.
            Assert.False(f.SaveDataToWorkbook(wb));
            Assert.Null(wb.GetSheet("配置"));
        }
        // The log is read from the Log folder under the program folder, in the file named by
        // today's date.
        string log = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Log", System.DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        // FileShare.ReadWrite lets the file open while another handle may still hold it for
        // writing.
        using (StreamReader r = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            Assert.Contains("save param to workbook fail", r.ReadToEnd());
    }
}
