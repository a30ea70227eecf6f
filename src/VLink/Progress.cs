/*
 * Shows calibration progress as a grid with one row per stage. Each row keeps delegates that read
 * the stage state and its start and end timestamps from PubData.CalibProgress when the grid is
 * refreshed. ProgUpdateState rebuilds the rows and must run before UpdateProgress, which refreshes
 * the cells by row index and can be called from any thread. Resizing centres the grid panel under
 * the title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoVel;

namespace VLink
{
    /// <summary>
    /// Calibration progress page: one row per stage of the run, with its state and times, read
    /// from PubData.CalibProgress.
    /// </summary>
    public class Progress : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The stage holds getters rather than values, so each refresh reads whatever
        /// PubData.CalibProgress holds at that moment.
        /// </summary>
        private class Stage
        {
            public Func<byte> state;
            public Func<uint> start;
            public Func<uint> end;
        }

        /// <summary>
        /// Indexed by the CALIB_PROGRESS_* value: UNSELECT 0, WAIT 1, DONE 2, DOING 3.
        /// </summary>
        private static string[] mStateName = { "未选择", "等待", "完成", "进行中" };
        /// <summary>
        /// Same index as mStateName; a state outside the table gets a white row.
        /// </summary>
        private static Color[] mStateColor = { Color.LightGray, Color.White, Color.LightGreen, Color.Yellow };

        public Label progressTitle;
        public Panel progressPanel;
        private DataGridView progressGrid;
        /// <summary>
        /// Entry i drives grid row i, so AddStage must be the only place that adds to either list.
        /// </summary>
        private List<Stage> mStages = new List<Stage>();

        public Progress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the stage rows in run order for the temperatures of this run, then shows their
        /// states.
        /// </summary>
        public void ProgUpdateState()
        {
            // Both lists are cleared together to stay aligned; otherwise a second call would
            // append a second set of rows.
            mStages.Clear();
            progressGrid.Rows.Clear();
            AddStage("调整增益", () => PubData.CalibProgress.calcGain, () => PubData.CalibProgress.calcGainStart, () => PubData.CalibProgress.calcGainEnd);
            AddStage("写入参数", () => PubData.CalibProgress.writeParam, () => PubData.CalibProgress.writeParamStart, () => PubData.CalibProgress.writeParamEnd);
            // Calibration temperatures come from PubData.Calib and test temperatures from
            // PubData.Test, so the counts can differ. The row count is 4 + 2 × calibration count +
            // 2 × test count; with 3 and 2 temperatures that gives 14 rows.
            for (int i = 0; i < PubData.Calib.tempNum; i++)
            {
                // A C# for variable is shared by every iteration, so the lambdas need this copy;
                // capturing i would make each of them read tempNum, one past the last index.
                int t = i;
                // For i = 0 at 25 degrees the prefix is "T1(25.0℃) ".
                string name = "T" + (i + 1) + "(" + PubData.Calib.temp[i].ToString("F1") + "℃) ";
                AddStage(name + "电流校准", () => PubData.CalibProgress.calibCurrent[t], () => PubData.CalibProgress.calibCurrentStart[t], () => PubData.CalibProgress.calibCurrentEnd[t]);
                AddStage(name + "压力校准", () => PubData.CalibProgress.calibPress[t], () => PubData.CalibProgress.calibPressStart[t], () => PubData.CalibProgress.calibPressEnd[t]);
            }
            AddStage("保存校准", () => PubData.CalibProgress.writeCalib, () => PubData.CalibProgress.writeCalibStart, () => PubData.CalibProgress.writeCalibEnd);
            AddStage("数据备份", () => PubData.CalibProgress.dataBackup, () => PubData.CalibProgress.dataBackupStart, () => PubData.CalibProgress.dataBackupEnd);
            for (int i = 0; i < PubData.Test.tempNum; i++)
            {
                int t = i;
                string name = "T" + (i + 1) + "(" + PubData.Test.temp[i].ToString("F1") + "℃) ";
                AddStage(name + "电流测试", () => PubData.CalibProgress.testCurrent[t], () => PubData.CalibProgress.testCurrentStart[t], () => PubData.CalibProgress.testCurrentEnd[t]);
                AddStage(name + "压力测试", () => PubData.CalibProgress.testPress[t], () => PubData.CalibProgress.testPressStart[t], () => PubData.CalibProgress.testPressEnd[t]);
            }
            UpdateProgress();
        }

        /// <summary>
        /// May be called from worker threads; it then queues itself on the UI thread.
        /// </summary>
        public void UpdateProgress()
        {
            if (InvokeRequired)
            {
                // BeginInvoke returns at once, and the grid changes later when the queued call
                // runs on the UI thread.
                BeginInvoke(new MethodInvoker(UpdateProgress));
                return;
            }
            for (int i = 0; i < mStages.Count; i++)
            {
                byte state = mStages[i].state();
                DataGridViewRow row = progressGrid.Rows[i];
                // A state with no name shows its number instead, so 7 is shown as "7".
                row.Cells[1].Value = state < mStateName.Length ? mStateName[state] : state.ToString();
                row.Cells[2].Value = TimeText(mStages[i].start());
                row.Cells[3].Value = TimeText(mStages[i].end());
                row.DefaultCellStyle.BackColor = state < mStateColor.Length ? mStateColor[state] : Color.White;
            }
        }

        private void AddStage(string name, Func<byte> state, Func<uint> start, Func<uint> end)
        {
            mStages.Add(new Stage { state = state, start = start, end = end });
            // The state and time cells stay empty until UpdateProgress fills them.
            progressGrid.Rows.Add(name, "", "", "");
        }

        /// <summary>
        /// Timestamps are Common.GetTimeStampSeconds values (seconds since 1970, UTC); 0 means not
        /// yet.
        /// </summary>
        private static string TimeText(uint timestamp)
        {
            if (timestamp == 0)
            {
                return "";
            }
            // The year is dropped. For timestamp 3600 in a UTC+0 zone the text is "01-01
            // 01:00:00".
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp).ToLocalTime().ToString("MM-dd HH:mm:ss");
        }

        private void Progress_Resize(object sender, EventArgs e)
        {
            progressPanel.Top = progressTitle.Height;
            // Uses the outer form width. With a width of 900 and a panel of 700, Left is 100; a
            // narrower form pins the panel to the left edge.
            progressPanel.Left = Width > progressPanel.Width ? (Width - progressPanel.Width) / 2 : 0;
        }

        /// <summary>
        /// The column order here sets the cell indexes 1 to 3 used by UpdateProgress. The panel
        /// starts at y 22, which matches the title height.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressTitle = new Label();
            this.progressPanel = new Panel();
            this.progressGrid = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)this.progressGrid).BeginInit();
            this.progressPanel.SuspendLayout();
            this.SuspendLayout();

            this.progressTitle.BackColor = SystemColors.ActiveCaption;
            this.progressTitle.Dock = DockStyle.Top;
            this.progressTitle.Name = "progressTitle";
            this.progressTitle.Size = new Size(700, 22);
            this.progressTitle.Text = "校准进度";
            this.progressTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.progressGrid.Name = "progressGrid";
            this.progressGrid.Dock = DockStyle.Fill;
            this.progressGrid.ReadOnly = true;
            this.progressGrid.AllowUserToAddRows = false;
            this.progressGrid.AllowUserToDeleteRows = false;
            this.progressGrid.RowHeadersVisible = false;
            this.progressGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.progressGrid.Columns.Add("stage", "项目");
            this.progressGrid.Columns.Add("state", "状态");
            this.progressGrid.Columns.Add("start", "开始时间");
            this.progressGrid.Columns.Add("end", "结束时间");

            this.progressPanel.Anchor = AnchorStyles.Top;
            this.progressPanel.Controls.Add(this.progressGrid);
            this.progressPanel.Location = new Point(0, 22);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new Size(700, 400);

            this.ClientSize = new Size(700, 425);
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.progressTitle);
            this.MinimizeBox = false;
            this.Name = "Progress";
            this.Text = "校准进度";
            this.Resize += new EventHandler(this.Progress_Resize);
            ((System.ComponentModel.ISupportInitialize)this.progressGrid).EndInit();
            this.progressPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
