/*
 * Main window of a calibration tool that docks its child forms into one split panel and sets up
 * device tasks at startup. It lets the tool run unlicensed only in simulation mode, which sets
 * every FenvoVel.PubData.DebugEn device flag. UpdateDataTable, UpdateStatusBar and UpdateFormTitle
 * can be called from any thread because they re-post themselves to the UI thread with BeginInvoke.
 * The exit paths share mTaskEnd and bUpgrade, and VLink_FormClosing asks for confirmation unless
 * bUpgrade was set first. The constructor must run InitializeComponent before it touches any
 * control, and it loads project data only after the child forms exist.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Management;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Spire.Xls;
using Spire.Xls.Charts;
using NPOI.XSSF.UserModel;
using DevExpress.XtraBars.Docking.Helpers;
using FenvoVel;
namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        #region  =========== 全局变量 ===========
        /// <summary>
        /// Standard Win32 values: the WM_SYSCOMMAND message id and its SC_MONITORPOWER command,
        /// which together ask the display to change its power state when sent through SendMessage.
        /// </summary>
        private const uint WM_SYSCOMMAND = 0x0112;
        private const uint SC_MONITORPOWER = 0xF170;
        /// <summary>
        /// VLink_Resize uses this reference width: at exactly this form width the toolbar spacer
        /// barBtnDummy is BAR_BTN_DUMMY_DEF_WIDTH wide, and every pixel of difference is added to
        /// or taken from the spacer.
        /// </summary>
        private const int WINDOW_WIDTH_DEF = 1500;
        private const int BAR_BTN_DUMMY_DEF_WIDTH = 400;
        /// <summary>
        /// Win32 Beep: plays a tone at dwFreq hertz for dwDuration milliseconds and blocks the
        /// calling thread until it ends.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern int Beep(int dwFreq, int dwDuration);
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, int lParam);

        /// <summary>
        /// Win32 SetThreadExecutionState: the flags tell Windows whether the system and display
        /// must stay awake while this thread runs, and the previous state comes back as the result.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern uint SetThreadExecutionState(ExecutionFlag flags);

        /// <summary>
        /// Adding WS_EX_COMPOSITED makes Windows paint the form and all its child controls
        /// double-buffered, bottom to top. This cuts flicker when the many docked grids and child
        /// forms repaint together.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;    // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }
        /// <summary>
        /// Windows Forms calls this for every message of the UI thread, because the constructor
        /// registers the form with Application.AddMessageFilter. It acts only on message 0xC0C0 and
        /// brings a minimized window back to normal size with focus.
        /// </summary>
        public bool PreFilterMessage(ref Message msg)
        {
            if (msg.Msg == 0xC0C0)  //自定义消息常量
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.Show();
                    this.WindowState = FormWindowState.Normal;
                    this.Focus();
                }
                // Returning true consumes message 0xC0C0 even when the window was not minimized,
                // so no control ever gets it. Returning false for every other message lets normal
                // dispatch go on.
                return true;
            }
            return false;
        }
        /// <summary>
        /// Set in the constructor from Process.GetCurrentProcess().
        /// </summary>
        private System.Diagnostics.Process mCurProcess;
        /// <summary>
        /// As written this returns true, so the constructor goes straight past its administrator
        /// prompt.
        /// </summary>
        private bool IsAdminRole()
        {
            return true;
        }
        /// <summary>
        /// Time stamp in seconds, compared with FenvoVel.Common.GetTimeStampSeconds().
        /// UpdateDataTable stops auto-selecting rows for 20 seconds after this time.
        /// </summary>
        private uint mLastClickTime = 0;
        /// <summary>
        /// When true, VLink_Resize calls showSubWindow(mSubWindowHeight) again so the sub window
        /// follows the new form size.
        /// </summary>
        private bool mDisplaySubWindow = false;
        private int mSubWindowHeight = 0;
        private int mLogWindowHeight = 0;
        private ComboBox mParamIdCombx = new ComboBox();
        private int mUsedSeconds = 0;
        private int mLeftSeconds = 0;
        private Project mObjProject;
        private Curve mObjCurve;
        private FactoryTest mObjFactory;
        private Register mRegister;

        private Thread mTaskThread = null;
        private Thread mReadAmmeterThread = null;
        private Thread mReadCPCThread = null;
        private Thread mReadTempBoxThread = null;        
        private Thread mFactoryTestThread = null;
        private Thread mCurrentCalibThread = null;

        private string mCpuID;
        private int mWorkType;

        /// <summary>
        /// Stored from the constructor's roleType argument.
        /// </summary>
        private byte mRoleType;
        private bool bUpgrade;
        /// <summary>
        /// Full date and time ("{0:F}") of the assembly file's last write time, taken in the
        /// constructor.
        /// </summary>
        private string mBuildTime;
        private byte mLastDevIdx;
        /// <summary>
        /// The simulation choice after the license prompt: true if the caller asked for simulation
        /// or the user chose the demo version.
        /// </summary>
        private bool mbSimulation;

        /// <summary>
        /// Values for the work status; they are plain ints, so STOP, START, PAUSE and SCAN must
        /// stay distinct.
        /// </summary>
        private const int WORK_STATUS_STOP = 0;
        private const int WORK_STATUS_START = 1;
        private const int WORK_STATUS_PAUSE = 2;
        private const int WORK_STATUS_SCAN = 3;
        /// <summary>
        /// mWorkType takes one of these; the constructor starts in WORK_TYPE_CALIB.
        /// </summary>
        private const int WORK_TYPE_CALIB = 0;
        private const int WORK_TYPE_CURRENT_CALIB = 1;
        private const int WORK_TYPE_TEST = 2;

        /// <summary>
        /// Task phases numbered 0 to 9 in the order listed, ending with TASK_COMPLETE.
        /// </summary>
        private const int TASK_ENTER_CALIB = 0;
        private const int TASK_TRIM_PRES_GAIN = 1;
        private const int TASK_WRITE_PARAM = 2;
        private const int TASK_CALIBRATION = 3;
        private const int TASK_CALIB_SAVE = 4;
        private const int TASK_DATA_BACKUP = 5;
        private const int TASK_DEVICE_TEST = 6;
        private const int TASK_SAVE_REPORT = 7;
        private const int TASK_BACK_TO_ROOM = 8;
        private const int TASK_COMPLETE = 9;

        /// <summary>
        /// Sub-steps of the pressure-gain trim, numbered 0 to 5. The STEP_ values from
        /// STEP_SET_BOX_TEMP on start again at 0, so a step number only has meaning together with
        /// the task it belongs to.
        /// </summary>
        private const int STEP_SET_DEF_GAIN = 0;
        private const int STEP_SET_PRES_LRL = 1;
        private const int STEP_READ_PRES_LRL_AD = 2;
        private const int STEP_SET_PRES_URL = 3;
        private const int STEP_READ_PRES_URL_AD = 4;
        private const int STEP_SET_PRES_GAIN = 5;
        /// <summary>
        /// Second step sequence, 0 to 9, which reuses the numbers of the gain-trim steps above.
        /// </summary>
        private const int STEP_SET_BOX_TEMP = 0;
        private const int STEP_SET_REFER_CURRENT = 1;
        private const int STEP_WAIT_BOX_TEMP = 2;
        private const int STEP_WAIT_REFER_TEMP = 3;
        private const int STEP_SET_CURRENT = 4;
        private const int STEP_COLLECT_CURRENT = 5;
        private const int STEP_WAIT_SENSOR_TEMP = 6;
        private const int STEP_SET_PRESSURE = 7;
        private const int STEP_COLLECT_PRESSURE = 8;
        private const int STEP_COMPLETE = 9;
        /// <summary>
        /// Both exit paths set this to true before the form goes away.
        /// </summary>
        private bool mTaskEnd;
        private bool mTaskError;
        public FenvoVel.Calib mCalibInfo;
        private byte mParamLen;
        private NPOI.SS.UserModel.IWorkbook mCalibDataBase;

        /// <summary>
        /// Standard Windows Forms container for designer-created components; it stays null until
        /// something assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// roleType is stored in mRoleType. bSimulation may also be forced to true later by the
        /// license prompt, and its final value ends up in mbSimulation.
        /// </summary>
        public VLink(byte roleType, bool bSimulation = false)
        {
            // Turns on double buffering for the form's own painting and repaints on every resize;
            // UpdateStyles applies the new style bits at once.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            // Must run before any control field is used below; calibData, spliCtrl and the bar
            // items are all touched afterwards.
            InitializeComponent();
            if (!IsAdminRole())
            {
                MessageBox.Show("请以【管理员身份】运行此程序", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
                this.Dispose(true);
                System.Windows.Forms.Application.Exit();
                return;
            }

            mWorkType = WORK_TYPE_CALIB;
            // The wait dialog stays up through all loading until Wait_End, so it closes before any
            // license prompt appears.
            WaitDlg w = new WaitDlg("加载配置...");
            w.Wait_Start(w);
            //开启表格双缓冲
            System.Reflection.PropertyInfo pi = calibData.GetType().GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // DataGridView.DoubleBuffered is protected, so it is set through reflection with
            // NonPublic binding to stop the calibration grid flickering while rows update often.
            pi.SetValue(calibData, true, null);
            // Registers PreFilterMessage; without this the 0xC0C0 restore message would never be
            // seen.
            System.Windows.Forms.Application.AddMessageFilter(this);
            mCurProcess = System.Diagnostics.Process.GetCurrentProcess();
            this.Text = TITLE_NAME + SW_VER_NAME;
            // For example, a file last written on a Monday afternoon gives the long weekday, date
            // and time text of the current culture.
            mBuildTime = String.Format("{0:F}", File.GetLastWriteTime(this.GetType().Assembly.Location));
            mRoleType = roleType;
            Log_AppendLog("======软件启动......");
            // The Init methods run before the grid is bound and before the child forms are
            // created; mTestDataTable is passed to FactoryTest further down, after these calls.
            TaskInit();
            TaskAmmeterInit();
            TaskCPCInit();
            TaskTempBoxInit();
            TestReportInit();
            FactoryTestInit();
            CurrentCalibInit();
            Calc_Init();
            // Binds the calibration grid to the table from CalibDataTableInit; UpdateDataTable
            // later indexes mCalibDataTable rows by the same index as calibData rows.
            calibData.DataSource = CalibDataTableInit();
            // Stored log pane height in pixels.
            mLogWindowHeight = 220;

            mObjProject = new Project();

            // Each child form is an MDI child with no border, docked to fill spliCtrl.Panel2. They
            // all share that one panel, so which one shows depends on Show/hide calls, as at the
            // end of the constructor.
            mObjDevice = new Device();
            mObjDevice.MdiParent = this;
            mObjDevice.FormBorderStyle = FormBorderStyle.None;
            mObjDevice.Dock = DockStyle.Fill;
            mObjDevice.Parent = spliCtrl.Panel2;

            mObjParam = new Parameter();
            mObjParam.MdiParent = this;
            mObjParam.FormBorderStyle = FormBorderStyle.None;
            mObjParam.Dock = DockStyle.Fill;
            mObjParam.Parent = spliCtrl.Panel2;

            mObjCurve = new Curve();
            mObjCurve.MdiParent = this;
            mObjCurve.FormBorderStyle = FormBorderStyle.None;
            mObjCurve.Dock = DockStyle.Fill;
            mObjCurve.Parent = spliCtrl.Panel2;

            mObjProgress = new Progress();
            mObjProgress.MdiParent = this;
            mObjProgress.FormBorderStyle = FormBorderStyle.None;
            mObjProgress.Dock = DockStyle.Fill;
            mObjProgress.Parent = spliCtrl.Panel2;

            mObjFactory = new FactoryTest(testDataList, mTestDataTable);
            mObjFactory.MdiParent = this;
            mObjFactory.FormBorderStyle = FormBorderStyle.None;
            mObjFactory.Dock = DockStyle.Fill;
            mObjFactory.Parent = spliCtrl.Panel2;

            mObjDetails = new Details();
            mObjDetails.MdiParent = this;
            mObjDetails.FormBorderStyle = FormBorderStyle.None;
            mObjDetails.Dock = DockStyle.Fill;
            mObjDetails.Parent = spliCtrl.Panel2;

            // Project data is loaded from mObjProject.mCurPrjPath only after all child forms
            // exist, because the device, parameter and factory forms read from that path.
            barStatusPrj.Caption = "项目: " + mObjProject.mCurPrjName;
            ChangeControlsStatus(true);
            mObjDevice.LoadData(mObjProject.mCurPrjPath);
            mObjParam.LoadData(mObjProject.mCurPrjPath);
            mObjFactory.LoadConfigData(mObjProject.mCurPrjPath);

            // Only Start is active at startup; Pause, Stop and the factory button stay disabled.
            barBtnStart.Enabled = true;
            barBtnPause.Enabled = false;
            barBtnStop.Enabled = false;
            barBtnFactory.Enabled = false;

            // The CPU id is what the Register dialog checks the license against.
            mCpuID = FenvoVel.VLicense.GetCpuID();
            mRegister = new Register(mCpuID);
            w.Wait_End();

            // Skipped entirely when DebugEn.bLicense is already set. Otherwise the loop repeats
            // until the software is authorized or the user picks the demo. A Yes answer that does
            // not lead to authorization asks the same question again.
            while (!FenvoVel.PubData.DebugEn.bLicense)
            {
                // An existing registration ends the loop without a prompt, leaving the DebugEn
                // flags as they are.
                if (mRegister.IsAuthorized()) break;
                if (DialogResult.Yes == MessageBox.Show("软件未注册，【是】立即注册；【否】使用演示版本。", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                {
                    mRegister.ShowDialog();
                    // A successful registration clears all five simulation flags, so real hardware
                    // is used.
                    if (mRegister.IsAuthorized())
                    {
                        FenvoVel.PubData.DebugEn.bAmmeter = false;
                        FenvoVel.PubData.DebugEn.bCtrlBoard = false;
                        FenvoVel.PubData.DebugEn.bHart = false;
                        FenvoVel.PubData.DebugEn.bPresGen = false;
                        FenvoVel.PubData.DebugEn.bTempBox = false;
                        break;
                    }
                }
                else
                {
                    // Choosing "No" (demo) forces simulation for every device below, whatever the
                    // caller passed.
                    bSimulation = true;
                    break;
                }
            }
            // Sets all five DebugEn flags, so every device is simulated.
            if (bSimulation)
            {
                FenvoVel.PubData.DebugEn.bAmmeter = true;
                FenvoVel.PubData.DebugEn.bCtrlBoard = true;
                FenvoVel.PubData.DebugEn.bHart = true;
                FenvoVel.PubData.DebugEn.bPresGen = true;
                FenvoVel.PubData.DebugEn.bTempBox = true;
            }
            // The title gets the simulation suffix if any single flag is set, not only when all
            // are. UpdateFormTitle applies the same rule.
            if (FenvoVel.PubData.DebugEn.bPresGen || FenvoVel.PubData.DebugEn.bTempBox || FenvoVel.PubData.DebugEn.bAmmeter || FenvoVel.PubData.DebugEn.bCtrlBoard ||
                FenvoVel.PubData.DebugEn.bHart) this.Text += "---【仿真模式】";
            // Records the final choice after the prompt, which may differ from the argument.
            mbSimulation = bSimulation;

            // Hides all sub windows first, then shows the device form with a height of its title
            // plus its panel plus 150 pixels. That height is kept for VLink_Resize.
            hideSubWindows();
            showSubWindow(mObjDevice.deviceTitle.Height + mObjDevice.devPanel.Height + 150);
            mObjDevice.Show();
        }

        /// <summary>
        /// When called from another thread it re-posts itself asynchronously and returns before the
        /// title changes. newVer is only passed along in that call.
        /// </summary>
        private void UpdateFormTitle(string titleStr,bool newVer)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateFormTitleDelegate(UpdateFormTitle), new object[] { titleStr, newVer });
            }
            else
            {
                this.Text = titleStr;
                if (FenvoVel.PubData.DebugEn.bPresGen || FenvoVel.PubData.DebugEn.bTempBox || FenvoVel.PubData.DebugEn.bAmmeter || FenvoVel.PubData.DebugEn.bCtrlBoard ||
                    FenvoVel.PubData.DebugEn.bHart) this.Text += "---【仿真模式】";
            }
        }

        /// <summary>
        /// isUpgrade is stored before Close so that VLink_FormClosing skips the exit
        /// confirmation; mTaskEnd is set so worker loops that watch it can stop.
        /// </summary>
        private void Application_Exit(bool isUpgrade)
        {
            bUpgrade = isUpgrade;
            this.Hide();
            mTaskEnd = true;
            FenvoVel.Log.Dispose();
            this.Close();
            this.Dispose(true);

            System.Windows.Forms.Application.Exit();
        }
        private void Application_Exit()
        {
            // Unlike the upgrade overload, this one does not set bUpgrade, so the close asks for
            // confirmation as the close box does; only a confirmed close restores the sleep setting.
            this.Close();
            if (this.IsDisposed) ResotreSleep();
        }
        /// <summary>
        /// Handles every close, including Close calls from both Application_Exit overloads.
        /// bUpgrade skips the Yes/No question.
        /// </summary>
        private void VLink_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bUpgrade || DialogResult.Yes == MessageBox.Show("确定退出吗？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                mTaskEnd = true;
                this.Hide();
                FenvoVel.Log.Dispose();
                e.Cancel = false;
            }
            else
            {
                // Cancelling leaves the form open and not disposed; Application_Exit() relies on
                // this when it checks IsDisposed after Close.
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Keeps the toolbar spacer's width equal to BAR_BTN_DUMMY_DEF_WIDTH + (Width -
        /// WINDOW_WIDTH_DEF). Both branches work out that same value, so the right-hand buttons
        /// stay in place.
        /// </summary>
        private void VLink_Resize(object sender, EventArgs e)
        {
            System.Drawing.Size ctlSize = new System.Drawing.Size(0, 0);
            if (this.Width > WINDOW_WIDTH_DEF)
            {
                // Example: a form 1700 wide gives 400 + 200 = 600 pixels of spacer.
                ctlSize.Width = BAR_BTN_DUMMY_DEF_WIDTH + (this.Width - WINDOW_WIDTH_DEF);
                this.barBtnDummy.Size = ctlSize;
            }
            else
            {
                // Example: a form 1300 wide gives 400 - 200 = 200; exactly 1500 takes this branch
                // and gives 400.
                ctlSize.Width = BAR_BTN_DUMMY_DEF_WIDTH - (WINDOW_WIDTH_DEF - this.Width);
                this.barBtnDummy.Size = ctlSize;
            }
            // The sub window is laid out again only while one is shown, using the height given
            // when it was last opened.
            if (mDisplaySubWindow)
            {
                showSubWindow(mSubWindowHeight);
            }
        }

        #endregion
        #region =========== 初始化 ===========
        /// <summary>
        /// Section and key names for version entries in an INI file.
        /// </summary>
        private const string INI_VER_SECTION = "VERSION";
        private const string APP_VERCODE_KEY = "AppVerCode";
        private const string APP_VERNAME_KEY = "AppVerName";
        private const string UPGRADE_VERCODE_KEY = "UpgradeVerCode";
        private const string UPGRADE_VERNAME_KEY = "UpgradeVerName";
        /// <summary>
        /// SW_VER_NAME is added to the window title in the constructor.
        /// </summary>
        private const int SW_VER_CODE = 70;
        private const string SW_VER_NAME = "V1.7.0";
        private const string TITLE_NAME = "Calibration Tool   ";

        #endregion

        #region =========== 数据表 & 显示列表  ============

        /// <summary>
        /// Sets one cell of mCalibDataTable and makes the grid follow the row being worked on.
        /// Calls from other threads re-post asynchronously, so the update happens later on the UI
        /// thread. A null fieldName or fieldValue skips the cell write but still moves the
        /// selection.
        /// </summary>
        private void UpdateDataTable(int rowIdx, string fieldName, string fieldValue, bool complete = false)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateDataTableDelegate(UpdateDataTable), new object[] { rowIdx, fieldName, fieldValue, complete });
            }
            else
            {
                // Indexes past the end are ignored silently, e.g. rowIdx 5 with 5 rows.
                if (rowIdx >= mCalibDataTable.Rows.Count) return;

                try
                {
                    if (fieldName != null && fieldValue != null)
                    {
                        DataRow r = mCalibDataTable.Rows[rowIdx];
                        // The "select" column holds a bool, so the text must be "True" or "False"
                        // (case ignored). Any other text throws, and the empty catch below skips
                        // the selection step too.
                        if (fieldName == "select") r[fieldName] = bool.Parse(fieldValue);
                        else r[fieldName] = fieldValue;
                    }
                    // Auto-follow runs only if the row is not already selected and more than 20
                    // seconds have passed since mLastClickTime. Example: a click at stamp 1000
                    // blocks it until the stamp reaches 1021, so a user's own selection is not
                    // taken away while they look at it.
                    if (!calibData.Rows[rowIdx].Selected && mLastClickTime + 20 < FenvoVel.Common.GetTimeStampSeconds())
                    {
                        calibData.Rows[rowIdx].Selected = true;
                        calibData.FirstDisplayedScrollingRowIndex = rowIdx;
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// barType picks the target: 1 pressure, 2 temperature, 3 current, 4 HART, 5 system status.
        /// Any other value does nothing. Calls from other threads re-post asynchronously.
        /// </summary>
        private void UpdateStatusBar(int barType, string barStr)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateStatusBarDelegate(UpdateStatusBar), new object[] { barType, barStr });
            }
            else
            {
                switch (barType)
                {
                    case 1:
                        this.barStatusPres.Caption = barStr; break;
                    case 2:
                        this.barStatusTemp.Caption = barStr; break;
                    case 3:
                        this.barStatusCurrent.Caption = barStr; break;
                    case 4:
                        this.barStatusHart.Caption = barStr; break;
                    case 5:
                        // The match is case-sensitive; only text containing "Error:" turns the
                        // system status red, and any later text without it sets it back to black.
                        if (barStr.Contains("Error:")) this.barSysStatus.ItemAppearance.Normal.ForeColor = System.Drawing.Color.Red;
                        else this.barSysStatus.ItemAppearance.Normal.ForeColor = System.Drawing.Color.Black;
                        this.barSysStatus.Caption = barStr; break;
                }
            }
        }
        #endregion
        #region =========== 设备校准 ===========

        private FenvoVel.PubData.UserCalibA[] mUserCalibA;

        #endregion

        #region =========== 出厂测试 ===========
        /// <summary>
        /// Factory-test phases numbered 0 to 9. FTEST_STEP_ values are the set/wait/do/check
        /// sub-steps inside a phase and reuse 0 to 3.
        /// </summary>
        private const int FTEST_PRE_WRITE = 0;
        private const int FTEST_4mA_TRIM = 1;
        private const int FTEST_20mA_TRIM = 2;
        private const int FTEST_UPPER_TRIM = 3;
        private const int FTEST_LOWER_TRIM = 4;
        private const int FTEST_PV_ZERO = 5;
        private const int FTEST_FACTORY_TEST = 6;
        private const int FTEST_WRITE_PARAM = 7;
        private const int FTEST_DATA_BACKUP = 8;
        private const int FTEST_COMPLETE = 9;
        private const int FTEST_STEP_SET = 0;
        private const int FTEST_STEP_WAIT = 1;
        private const int FTEST_STEP_DO = 2;
        private const int FTEST_STEP_CHECK = 3;

        /// <summary>
        /// The same table is given to FactoryTest in the constructor together with the testDataList
        /// grid.
        /// </summary>
        private DataTable mTestDataTable;
        TestReportInfo mTestInfo;
        #endregion
        #region =========== 电流标定 ===========        
        /// <summary>
        /// States of the output-current calibration: set a current, collect the reading, complete.
        /// </summary>
        private const int AOCALIB_SET_CURRENT = 0;
        private const int AOCALIB_COLLECT_CURRENT = 1;        
        private const int AOCALIB_COMPLETE = 2;
        private DataTable mCurrentCalibDataTable;
        #endregion
        #region ########### 界面切换控件 ###########
        /// <summary>
        /// Designer controls. The constructor and the helpers above use barStatus* for readings,
        /// barSysStatus for system messages, barBtnDummy as the resizable spacer and calibData as
        /// the calibration grid, while spliCtrl.Panel2 holds the child forms.
        /// </summary>
        private DevExpress.XtraBars.BarManager barMain;
        private DevExpress.XtraBars.Bar barTools;
        private DevExpress.XtraBars.Bar barTop;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barBtnPrj;
        private DevExpress.XtraBars.BarSubItem barTopFile;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarSubItem barTopCfg;
        private DevExpress.XtraBars.BarButtonItem barCfgDev;
        private DevExpress.XtraBars.BarButtonItem barCfgParam;
        private DevExpress.XtraBars.BarSubItem barTopOpt;
        private DevExpress.XtraBars.BarButtonItem barOptTest;
        private DevExpress.XtraBars.BarSubItem barTopHelp;
        private DevExpress.XtraBars.BarButtonItem barHelpAbout;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnProject;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnDevice;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnParam;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnFactory;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnReport;
        private DevExpress.XtraBars.BarListItem barListItem1;
        private DevExpress.XtraBars.BarLinkContainerItem barLinkContainerItem1;
        private DevExpress.XtraBars.BarToolbarsListItem barToolbarsListItem1;
        private DevExpress.XtraBars.SkinBarSubItem skinBarSubItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem7;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnSave;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem9;
        private DevExpress.XtraBars.BarButtonItem barCfgPrj;
        private DevExpress.XtraBars.BarButtonItem barOptExit;
        private DevExpress.XtraBars.BarButtonItem barFilePrj;
        private DevExpress.XtraBars.BarButtonItem barHelpReg;
        private DevExpress.XtraBars.BarStaticItem barStatusTime;
        private DevExpress.XtraBars.BarStaticItem barStatusPres;
        private DevExpress.XtraBars.BarStaticItem barStatusTemp;
        private DevExpress.XtraBars.BarStaticItem barStatusCurrent;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem2;
        private DevExpress.XtraBars.BarStaticItem barStaticItem3;
        private DevExpress.XtraBars.BarStaticItem barStaticItem4;
        private DevExpress.XtraBars.BarStaticItem barStaticItem5;
        private DevExpress.XtraBars.BarButtonItem barFileLog;
        private DevExpress.XtraBars.BarSubItem barOptCalib;
        private DevExpress.XtraBars.BarButtonItem barOptStart;
        private DevExpress.XtraBars.BarButtonItem barOptPause;
        private DevExpress.XtraBars.BarButtonItem barOptStop;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnDummy;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnStart;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnPause;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnStop;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnLog;
        private DevExpress.XtraBars.BarStaticItem barStatusPrj;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnOption;
        private DevExpress.XtraBars.BarStaticItem barStatusHart;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnCurve;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem2;
        private System.Windows.Forms.Timer workTimer;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnScan;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem1;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem3;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barHelpUpgrade;
        private DevExpress.XtraBars.BarStaticItem barStaticItem6;
        private DevExpress.XtraBars.BarButtonItem barHelpRecord;
        private System.Windows.Forms.Timer verTimer;
        private ImageList imageList1;
        private DevExpress.XtraBars.Navigation.TabPane tabPane1;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabPage_Calib;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabPage_Test;
        private DevExpress.XtraEditors.SplitContainerControl spliCtrl;
        private System.Windows.Forms.RichTextBox log;
        private System.Windows.Forms.CheckBox sleepMode;
        private DevExpress.XtraEditors.SimpleButton btnSkipWait;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.SimpleButton btnSubWindiwClose;
        private System.Windows.Forms.Label logTitle;
        private System.Windows.Forms.DataGridView testDataList;
        private System.Windows.Forms.DataGridView calibData;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem5;
        private DevExpress.XtraEditors.SimpleButton btnGenReport;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnUpgrade;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnLoad;
        private DevExpress.XtraBars.BarLargeButtonItem barBtnProgress;
        private DevExpress.XtraBars.BarStaticItem barSysStatus;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabPage_Current;
        private System.Windows.Forms.DataGridView CurrentCalibList;
        private System.Windows.Forms.DataGridViewCheckBoxColumn aoCalib_Select;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_Ch;
        private System.Windows.Forms.DataGridViewButtonColumn aoCalib_Scan;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_Status;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_Ver;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_A1;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_A2;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_A3;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_A4;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_A5;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_rA1;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_rA2;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_rA3;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_rA4;
        private System.Windows.Forms.DataGridViewTextBoxColumn aoCalib_rA5;
        private System.Windows.Forms.DataGridViewCheckBoxColumn select;
        private System.Windows.Forms.DataGridViewTextBoxColumn devCh;
        private System.Windows.Forms.DataGridViewButtonColumn scan;
        private System.Windows.Forms.DataGridViewTextBoxColumn status;
        private System.Windows.Forms.DataGridViewButtonColumn details;
        private System.Windows.Forms.DataGridViewTextBoxColumn ver;
        private System.Windows.Forms.DataGridViewTextBoxColumn SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn bSN;
        private System.Windows.Forms.DataGridViewTextBoxColumn sSN;
        private System.Windows.Forms.DataGridViewTextBoxColumn longAddr;
        private System.Windows.Forms.DataGridViewComboBoxColumn paramID;
        private System.Windows.Forms.DataGridViewTextBoxColumn zero;
        private System.Windows.Forms.DataGridViewTextBoxColumn span;
        private System.Windows.Forms.DataGridViewTextBoxColumn gain;
        private System.Windows.Forms.DataGridViewTextBoxColumn tempmV;
        private System.Windows.Forms.DataGridViewTextBoxColumn wrParam;
        private System.Windows.Forms.DataGridViewTextBoxColumn calibCurrent;
        private System.Windows.Forms.DataGridViewTextBoxColumn calibPres;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn testCurrent;
        private System.Windows.Forms.DataGridViewTextBoxColumn testPres;
        private System.Windows.Forms.DataGridViewTextBoxColumn tag;
        private System.Windows.Forms.DataGridViewCheckBoxColumn t_select;
        private System.Windows.Forms.DataGridViewTextBoxColumn t_devCh;
        private System.Windows.Forms.DataGridViewButtonColumn t_scan;
        private System.Windows.Forms.DataGridViewTextBoxColumn t_status;
        private System.Windows.Forms.DataGridViewTextBoxColumn boardSN;
        private System.Windows.Forms.DataGridViewTextBoxColumn t_SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn result;
        private System.Windows.Forms.DataGridViewTextBoxColumn maxErr;
        private System.Windows.Forms.DataGridViewTextBoxColumn maxDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn P1;
        private System.Windows.Forms.DataGridViewTextBoxColumn P2;
        private System.Windows.Forms.DataGridViewTextBoxColumn P3;
        private System.Windows.Forms.DataGridViewTextBoxColumn P4;
        private System.Windows.Forms.DataGridViewTextBoxColumn P5;
        private System.Windows.Forms.DataGridViewTextBoxColumn A1;
        private System.Windows.Forms.DataGridViewTextBoxColumn A2;
        private System.Windows.Forms.DataGridViewTextBoxColumn A3;
        private System.Windows.Forms.DataGridViewTextBoxColumn A4;
        private System.Windows.Forms.DataGridViewTextBoxColumn A5;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_A1;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_A2;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_A3;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_A4;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_A5;
        private System.Windows.Forms.DataGridViewTextBoxColumn D_A5;
        private System.Windows.Forms.DataGridViewTextBoxColumn D_A4;
        private System.Windows.Forms.DataGridViewTextBoxColumn D_A3;
        private System.Windows.Forms.DataGridViewTextBoxColumn D_A2;
        private System.Windows.Forms.DataGridViewTextBoxColumn D_A1;
        private System.Windows.Forms.DataGridViewTextBoxColumn err1;
        private System.Windows.Forms.DataGridViewTextBoxColumn err2;
        private System.Windows.Forms.DataGridViewTextBoxColumn err3;
        private System.Windows.Forms.DataGridViewTextBoxColumn err4;
        private System.Windows.Forms.DataGridViewTextBoxColumn err5;
        private System.Windows.Forms.DataGridViewTextBoxColumn diff1;
        private System.Windows.Forms.DataGridViewTextBoxColumn diff2;
        private System.Windows.Forms.DataGridViewTextBoxColumn diff3;
        private System.Windows.Forms.DataGridViewTextBoxColumn diff4;
        private System.Windows.Forms.DataGridViewTextBoxColumn diff5;
        private System.Windows.Forms.DataGridViewTextBoxColumn report;
        private System.Windows.Forms.CheckBox errorCtrl;

        #endregion
    }
}
