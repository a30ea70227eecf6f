/*
 * Shows one transmitter channel's data in three read-only grids: calibration points, current test
 * rows and pressure test rows. DetailsLoadData fills per-channel tables from a report workbook
 * read with NPOI, and DetailsCleanData empties them. DetailsRefresh stores the live run data
 * instead. DetailsBuildDataTable binds the chosen channel's tables, moving the call to the UI
 * thread when needed. Compact drops empty rows and temperature columns, so the calibration grid
 * shows only points that hold values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenvoVel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace VLink
{
    /// <summary>
    /// One transmitter's calibration details: the calibration points (chip temperature, currents,
    /// TAD and PADs per temperature) and its current and pressure test rows. Data is kept per
    /// device; the page shows the device set by DetailsSetDeviceId.
    /// </summary>
    public class Details : DevExpress.XtraEditors.XtraForm
    {
        public Label detailsTitle;
        public Panel detailsPanel;
        private TabControl detailsTab;
        private DataGridView detailsCalibGrid, detailsCurrentGrid, detailsPressGrid;

        /// <summary>
        /// Channel shown; it indexes every per-device array, so it must stay below
        /// PubData.DEVICE_MAX_NUM.
        /// </summary>
        private int mDevIdx = 0;
        /// <summary>
        /// Set by DetailsRefresh; only the array reference is stored, so the next build reads
        /// whatever the array holds then.
        /// </summary>
        private PubData.CalibData[] mLiveData;
        /// <summary>
        /// Null means nothing has been loaded for that channel, and the build falls back to an
        /// empty table.
        /// </summary>
        private DataTable[] mCalibTable = new DataTable[PubData.DEVICE_MAX_NUM];
        private DataTable[] mCurrentTable = new DataTable[PubData.DEVICE_MAX_NUM];
        private DataTable[] mPressTable = new DataTable[PubData.DEVICE_MAX_NUM];
        private string[] mDeviceSN = new string[PubData.DEVICE_MAX_NUM];

        public Details()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only records the channel; the grids show the old one until DetailsBuildDataTable runs.
        /// </summary>
        public void DetailsSetDeviceId(int devIdx)
        {
            mDevIdx = devIdx;
        }

        /// <summary>
        /// Shows the current device: its calibration points from the live run data when bLive,
        /// otherwise from its loaded report. May be called from worker threads.
        /// </summary>
        public void DetailsBuildDataTable(bool bLive)
        {
            // BeginInvoke queues the call on the UI thread and returns at once, so a worker caller
            // does not wait for the grids.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(DetailsBuildDataTable), bLive);
                return;
            }
            // Live mode replaces only the calibration grid; the test grids still come from the
            // loaded report.
            DataTable calib = bLive ? BuildLiveTable() : mCalibTable[mDevIdx];
            detailsCalibGrid.DataSource = calib ?? NewCalibTable();
            // With no loaded sheet, ReadTestSheet(null, ...) returns an empty table with the
            // header columns, so the grid still shows its headers.
            detailsCurrentGrid.DataSource = mCurrentTable[mDevIdx] ?? ReadTestSheet(null, VLink.mCurrentTest);
            detailsPressGrid.DataSource = mPressTable[mDevIdx] ?? ReadTestSheet(null, VLink.mPressTest);
            // Channels are shown 1-based: mDevIdx 0 appears as 通道1. The serial is appended only
            // when the report held one.
            detailsTitle.Text = "变送器详情 - 通道" + (mDevIdx + 1) + (string.IsNullOrEmpty(mDeviceSN[mDevIdx]) ? "" : "  序列号: " + mDeviceSN[mDevIdx]);
        }

        public void DetailsRefresh(PubData.CalibData[] calibData)
        {
            mLiveData = calibData;
            DetailsBuildDataTable(true);
        }

        /// <summary>
        /// Reads one channel's report workbook: the single 校准结果 row and its 电流测试-CHn and
        /// 压力测试-CHn sheets (n = devIdx + 1). A missing or unreadable report leaves the device
        /// empty.
        /// </summary>
        public void DetailsLoadData(string reportFile, int devIdx)
        {
            // Cleared first, so a missing or unreadable report leaves the channel empty instead of
            // showing the previous report.
            mCalibTable[devIdx] = null;
            mCurrentTable[devIdx] = null;
            mPressTable[devIdx] = null;
            mDeviceSN[devIdx] = null;
            try
            {
                if (File.Exists(reportFile))
                {
                    // FileShare.ReadWrite lets the report be read while another process has it
                    // open. The stream is closed once the workbook has been built from it.
                    FileStream fs = new FileStream(reportFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    IWorkbook workbook = new XSSFWorkbook(fs);
                    fs.Close();
                    mCalibTable[devIdx] = ReadCalibResult(workbook.GetSheet("校准结果"), out mDeviceSN[devIdx]);
                    // Sheet names depend on the channel: devIdx 2 reads 电流测试-CH3 and 压力测试-CH3.
                    mCurrentTable[devIdx] = ReadTestSheet(workbook.GetSheet("电流测试-CH" + (devIdx + 1)), VLink.mCurrentTest);
                    mPressTable[devIdx] = ReadTestSheet(workbook.GetSheet("压力测试-CH" + (devIdx + 1)), VLink.mPressTest);
                }
            }
            catch (Exception ex)
            {
                Log.Write("load details fail: " + ex.Message, MsgType.Information);
            }
            // Only the channel on screen is redrawn; other channels are stored until they are
            // selected.
            if (devIdx == mDevIdx)
            {
                DetailsBuildDataTable(false);
            }
        }

        /// <summary>
        /// Forgets a device's data when it is scanned again.
        /// </summary>
        public void DetailsCleanData(byte devIdx)
        {
            mCalibTable[devIdx] = null;
            mCurrentTable[devIdx] = null;
            mPressTable[devIdx] = null;
            mDeviceSN[devIdx] = null;
            if (devIdx == mDevIdx)
            {
                DetailsBuildDataTable(false);
            }
        }

        /// <summary>
        /// Rows: chip temperature, A1..A20, TAD, P1..P21; columns: the item, then T1..T7.
        /// </summary>
        private static DataTable NewCalibTable()
        {
            // Column 0 holds the item label, and columns 1..CALIB_TEMP_NUM hold one temperature
            // each, all as strings.
            DataTable table = new DataTable();
            table.Columns.Add("项目");
            for (int t = 1; t <= PubData.CALIB_TEMP_NUM; t++)
            {
                table.Columns.Add("T" + t);
            }
            // The row order matters: row 0 is the chip temperature, rows 1..CALIB_CURRENT_NUM are
            // the currents, TAD is at 1 + CALIB_CURRENT_NUM and the PADs start at 2 +
            // CALIB_CURRENT_NUM. ReadCalibResult and BuildLiveTable count rows the same way.
            // Unfilled cells stay DBNull, which reads as "".
            table.Rows.Add("芯片温度");
            for (int a = 1; a <= PubData.CALIB_CURRENT_NUM; a++)
            {
                table.Rows.Add("A" + a + "-实测电流");
            }
            table.Rows.Add("TAD");
            for (int p = 1; p <= PubData.CALIB_PRES_NUM; p++)
            {
                table.Rows.Add("P" + p + "-PAD");
            }
            return table;
        }

        /// <summary>
        /// Finds each value by its mCalibResult header name in the sheet's first data row.
        /// </summary>
        private static DataTable ReadCalibResult(ISheet sheet, out string deviceSN)
        {
            DataTable table = NewCalibTable();
            deviceSN = null;
            // A usable sheet needs a header row and a data row; LastRowNum below 1 means at most
            // the header exists.
            if (sheet == null || sheet.LastRowNum < 1)
            {
                return table;
            }
            DataFormatter formatter = new DataFormatter();
            Dictionary<string, string> values = new Dictionary<string, string>();
            IRow headRow = sheet.GetRow(0);
            IRow dataRow = sheet.GetRow(1);
            // Maps each header's text to the formatted cell under it in row 1; a repeated header
            // keeps the later column's value.
            foreach (ICell head in headRow.Cells)
            {
                values[head.ToString()] = formatter.FormatCellValue(dataRow.GetCell(head.ColumnIndex));
            }
            values.TryGetValue("变送器序列号", out deviceSN);
            for (int t = 1; t <= PubData.CALIB_TEMP_NUM; t++)
            {
                // row restarts at 0 for each temperature, so the header T3A2-实测电流 lands in row 2,
                // column 3.
                int row = 0;
                SetValue(table, row++, t, values, "T" + t + "-芯片温度");
                for (int a = 1; a <= PubData.CALIB_CURRENT_NUM; a++)
                {
                    SetValue(table, row++, t, values, "T" + t + "A" + a + "-实测电流");
                }
                SetValue(table, row++, t, values, "T" + t + "-TAD");
                for (int p = 1; p <= PubData.CALIB_PRES_NUM; p++)
                {
                    SetValue(table, row++, t, values, "T" + t + "P" + p + "-PAD");
                }
            }
            return Compact(table);
        }

        private static void SetValue(DataTable table, int row, int col, Dictionary<string, string> values, string header)
        {
            string value;
            // A header missing from the sheet leaves its cell DBNull, and Compact counts that cell
            // as empty.
            if (values.TryGetValue(header, out value))
            {
                table.Rows[row][col] = value;
            }
        }

        /// <summary>
        /// The stages of the current device that have started, from the live run data.
        /// </summary>
        private DataTable BuildLiveTable()
        {
            DataTable table = NewCalibTable();
            if (mLiveData == null || mDevIdx >= mLiveData.Length || mLiveData[mDevIdx] == null)
            {
                return table;
            }
            PubData.CalibData data = mLiveData[mDevIdx];
            // The number of PAD rows follows this channel's plan, while temperatures and currents
            // use the global counts.
            int presNum = PubData.Calib.presNum[PubData.DeviceData.planID[mDevIdx]];
            for (int t = 0; t < PubData.Calib.tempNum; t++)
            {
                // Temperature t's chip temperature and currents appear once its current stage is
                // in progress or done; its pressure stage is checked separately.
                if (Started(PubData.CalibProgress.calibCurrent[t]))
                {
                    table.Rows[0][t + 1] = data.calibChipTemp[t].ToString();
                    for (int a = 0; a < PubData.Calib.currentNum; a++)
                    {
                        // F4 gives four decimals, so 12.5 shows as 12.5000.
                        table.Rows[1 + a][t + 1] = data.calibCurrent[t, a].ToString("F4");
                    }
                }
                if (Started(PubData.CalibProgress.calibPress[t]))
                {
                    // The TAD row uses CALIB_CURRENT_NUM, not currentNum, so it matches
                    // NewCalibTable's layout even when a plan uses fewer currents.
                    table.Rows[1 + PubData.CALIB_CURRENT_NUM][t + 1] = data.calibSenTempAdc[t].ToString();
                    for (int p = 0; p < presNum; p++)
                    {
                        table.Rows[2 + PubData.CALIB_CURRENT_NUM + p][t + 1] = data.calibPresAdc[t, p].ToString();
                    }
                }
            }
            return Compact(table);
        }

        private static bool Started(byte state)
        {
            return state == PubData.CALIB_PROGRESS_DOING || state == PubData.CALIB_PROGRESS_DONE;
        }

        /// <summary>
        /// Drops the rows and temperature columns that hold no value.
        /// </summary>
        private static DataTable Compact(DataTable table)
        {
            // Runs backwards, so RemoveAt never shifts a row that is still to be checked. The
            // label column is not tested, so a row that holds only its label counts as empty.
            for (int r = table.Rows.Count - 1; r >= 0; r--)
            {
                bool empty = true;
                for (int c = 1; c < table.Columns.Count; c++)
                {
                    empty &= table.Rows[r][c].ToString() == "";
                }
                if (empty)
                {
                    table.Rows.RemoveAt(r);
                }
            }
            // Column 0 is kept. A column is empty when none of the remaining rows holds a value in
            // it, so once every row is removed, all temperature columns go too.
            for (int c = table.Columns.Count - 1; c >= 1; c--)
            {
                bool empty = true;
                foreach (DataRow row in table.Rows)
                {
                    empty &= row[c].ToString() == "";
                }
                if (empty)
                {
                    table.Columns.RemoveAt(c);
                }
            }
            return table;
        }

        /// <summary>
        /// The data rows of a test sheet, in the columns of the header the program writes. A
        /// missing sheet gives no rows.
        /// </summary>
        private static DataTable ReadTestSheet(ISheet sheet, string[] head)
        {
            DataTable table = new DataTable();
            foreach (string name in head)
            {
                table.Columns.Add(name);
            }
            if (sheet == null)
            {
                return table;
            }
            DataFormatter formatter = new DataFormatter();
            // Row 0 is the header. Rows never created come back null and are skipped. Cells are
            // taken by position, not by header name, and cells beyond head.Length are ignored.
            for (int r = 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                DataRow dataRow = table.NewRow();
                for (int c = 0; c < head.Length; c++)
                {
                    dataRow[c] = formatter.FormatCellValue(row.GetCell(c));
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }

        private void Details_Resize(object sender, EventArgs e)
        {
            // Puts the panel under the title, centred when the form is wider than the panel,
            // otherwise at the left edge.
            detailsPanel.Top = detailsTitle.Height;
            detailsPanel.Left = Width > detailsPanel.Width ? (Width - detailsPanel.Width) / 2 : 0;
        }

        /// <summary>
        /// Each grid fills its own tab page and is read-only, with no row adding or deleting; tabs
        /// appear in the order of the calls.
        /// </summary>
        private DataGridView AddGrid(string name, string caption)
        {
            DataGridView grid = new DataGridView();
            grid.Name = name;
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            TabPage page = new TabPage(caption);
            page.Controls.Add(grid);
            detailsTab.TabPages.Add(page);
            return grid;
        }

        /// <summary>
        /// The panel is anchored to the top rather than docked, so Details_Resize positions it
        /// whenever the form's size changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.detailsTitle = new Label();
            this.detailsPanel = new Panel();
            this.detailsTab = new TabControl();
            this.detailsPanel.SuspendLayout();
            this.SuspendLayout();

            this.detailsTitle.BackColor = SystemColors.ActiveCaption;
            this.detailsTitle.Dock = DockStyle.Top;
            this.detailsTitle.Name = "detailsTitle";
            this.detailsTitle.Size = new Size(1000, 22);
            this.detailsTitle.Text = "变送器详情";
            this.detailsTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.detailsTab.Dock = DockStyle.Fill;
            this.detailsTab.Name = "detailsTab";
            this.detailsCalibGrid = AddGrid("detailsCalibGrid", "校准数据");
            this.detailsCurrentGrid = AddGrid("detailsCurrentGrid", "电流测试");
            this.detailsPressGrid = AddGrid("detailsPressGrid", "压力测试");

            this.detailsPanel.Anchor = AnchorStyles.Top;
            this.detailsPanel.Controls.Add(this.detailsTab);
            this.detailsPanel.Location = new Point(0, 22);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new Size(1000, 400);

            this.ClientSize = new Size(1000, 425);
            this.Controls.Add(this.detailsPanel);
            this.Controls.Add(this.detailsTitle);
            this.MinimizeBox = false;
            this.Name = "Details";
            this.Text = "变送器详情";
            this.Resize += new EventHandler(this.Details_Resize);
            this.detailsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
