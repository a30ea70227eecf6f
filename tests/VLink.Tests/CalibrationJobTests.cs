/*
 * Drives the demo main form through its private click handlers, reached by reflection, and checks
 * scanning, a full calibration run with a reload of its saved database, stopping, pausing on
 * errors and the remaining-time sum. The constructor builds a fresh form on a random temp project.
 * It sets up the device and parameter pages, saves them, and then lowers the shared wait settings;
 * Dispose stops any run still going, sets the form's end flag, disposes the form and writes the
 * wait settings back. While a handler blocks in a modal loop, timers answer its dialogs: Dialogs
 * handles message boxes and Answering handles other forms. Long runs are awaited by pumping the
 * message loop until the running state changes or the time runs out.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenvoVel;
using Xunit;

namespace VLink.Tests
{
    /// <summary>
    /// The calibration work mode driven through the main form's own handlers, in the demo, with a
    /// configuration of two transmitters, one temperature, two currents and two pressures.
    /// </summary>
    public sealed class CalibrationJobTests : IDisposable
    {
        /// <summary>
        /// Lets Get and Call reach private fields and handlers as well as public ones.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly global::VLink.VLink mForm;
        readonly string mPrj;
        // The shared wait settings, put back as found when the test ends.
        static readonly FieldInfo[] CheckFields = typeof(PubData.Check).GetFields();
        /// <summary>
        /// Taken when the instance is created, before the constructor lowers the waits, so Dispose
        /// can write every public static field of PubData.Check back from the same index.
        /// </summary>
        readonly object[] mCheck = CheckFields.Select(f => f.GetValue(null)).ToArray();

        /// <summary>
        /// A name with no matching field makes GetField return null, and the call then throws a
        /// NullReferenceException.
        /// </summary>
        object Get(string name) => typeof(global::VLink.VLink).GetField(name, Any).GetValue(mForm);
        object Call(string name, params object[] args) => typeof(global::VLink.VLink).GetMethod(name, Any).Invoke(mForm, args);
        /// <summary>
        /// Handlers get a null sender and null event args, so any handler driven this way must not
        /// read either of them.
        /// </summary>
        void Click(string handler) => Call(handler, null, null);
        /// <summary>
        /// Fetched again on every use, so each assertion sees the form's current running data.
        /// </summary>
        PubData.RunningData Run => (PubData.RunningData)Get("mRunningData");
        static void Set(Form page, string name, object value)
        {
            // Searches nested controls and takes the first match; a name that is not found throws
            // an IndexOutOfRangeException.
            Control c = page.Controls.Find(name, true)[0];
            // A check box needs a bool and any other control a string for its Text; a value of the
            // other type throws an InvalidCastException.
            if (c is CheckBox box) box.Checked = (bool)value; else c.Text = (string)value;
        }

        public CalibrationJobTests()
        {
            mForm = Dialogs.StartDemo();
            mForm.Show();
            // Backslash-ended like the program's own project paths (Application.StartupPath + "\\").
            mPrj = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "\\";
            Directory.CreateDirectory(mPrj);
            ((Project)Get("mObjProject")).mCurPrjPath = mPrj;

            // Each device type box gets its second entry, and devNum is set to two transmitters;
            // the temperature box settles with no delay, one check and no interval.
            Form dev = (Form)Get("mObjDevice");
            ((ComboBox)dev.Controls.Find("devPresGenType", true)[0]).SelectedIndex = 1;
            ((ComboBox)dev.Controls.Find("devTempBoxType", true)[0]).SelectedIndex = 1;
            ((ComboBox)dev.Controls.Find("devAmmeterType", true)[0]).SelectedIndex = 1;
            ((ComboBox)dev.Controls.Find("devCtrlBoardType", true)[0]).SelectedIndex = 1;
            Set(dev, "devNum", "2");
            Set(dev, "devTempBoxDelay", "0");
            Set(dev, "devTempBoxCheckNum", "1");
            Set(dev, "devTempBoxInterval", "0");

            // Parameter page: one calibration temperature of 25, two current points, a 0 to 100
            // range and two pressure points, with current and pressure calibration both switched
            // on.
            Form param = (Form)Get("mObjParam");
            Set(param, "paramLongAddr", "1");
            Set(param, "paramSNPrefix", "SN");
            Set(param, "paramSN2", "001");
            Set(param, "calibTemp1", "25");
            Set(param, "calibAoNum", "2");
            Set(param, "paramLRL", "0");
            Set(param, "paramURL", "100");
            Set(param, "calibPresNum", "2");
            Set(param, "ckOptCalibCurrent", true);
            Set(param, "ckOptCalibPres", true);
            // Any message box the save handler shows is answered with its first button.
            using (new Dialogs())
                Click("barBtnSave_ItemClick");

            // Each check is taken once, with no interval or delay, so that a full run finishes
            // inside the pump timeouts.
            PubData.Check.chipTempCheckNum = PubData.Check.currentCheckNum = PubData.Check.presCheckNum = PubData.Check.presAdcCheckNum = 1;
            PubData.Check.chipTempInterval = PubData.Check.currentInterval = PubData.Check.presInterval = PubData.Check.presAdcInterval = 0;
            PubData.Check.currentDelay = PubData.Check.presAdcDelay = PubData.Check.senPressDelay = PubData.Check.senTempDelay = 0;
        }

        public void Dispose()
        {
            // Only a form whose state is not 0 is stopped, and the message box whose text holds
            // the given key gets Yes.
            if (Run.curState != 0)
                using (new Dialogs("确定停止吗", "Yes"))
                    Click("barOptStop_ItemClick");
            typeof(global::VLink.VLink).GetField("mTaskEnd", Any).SetValue(mForm, true);
            mForm.Dispose();
            // Restores each shared wait field from the snapshot, index by index.
            for (int i = 0; i < CheckFields.Length; i++)
                CheckFields[i].SetValue(null, mCheck[i]);
        }

        /// <summary>Runs a handler while its modal forms (other than message boxes) get answered.</summary>
        static void Answering(Action handler, Action<Form> answer)
        {
            // Ticks arrive on the UI thread only while the handler's modal loop pumps messages.
            // The answer callback gets every open form and must ignore the ones it does not
            // handle; disposal stops the timer once the handler returns.
            using (Timer t = new Timer { Interval = 100 })
            {
                // The open forms are copied first, because answering one can close it and change
                // Application.OpenForms during the loop.
                t.Tick += (s, e) => Array.ForEach(Application.OpenForms.Cast<Form>().ToArray(), answer);
                t.Start();
                handler();
            }
        }

        /// <summary>
        /// First throws when no button has that exact text.
        /// </summary>
        static void Press(Form f, string button) => f.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();

        /// <summary>
        /// Clicks Start and, once the Prompt form opens, presses its button with the given text.
        /// </summary>
        void Start() => Answering(() => Click("barOptStart_ItemClick"), f => { if (f is Prompt) Press(f, "开始"); });

        /// <summary>Load data as the operator does it: the file dialog gets the database's name, '/'-separated as Mono's dialog returns it.</summary>
        void Load(string file) => Answering(() => { using (new Dialogs()) Click("barBtnLoad_ItemClick"); }, f =>
        {
            // Only the file dialog is answered here; message boxes are left to the Dialogs opened
            // inside the handler.
            if (f.GetType().Name != "DialogForm") return;
            // The file name goes into the last combo box whose type is exactly ComboBox, with
            // backslashes turned to '/'.
            f.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = file.Replace('\\', '/');
            Press(f, "Open");
        });

        /// <summary>
        /// Each tab index is paired with the table that its scan fills: 0 the calibration grid, 1
        /// current calibration, 2 factory test. Two transmitters are configured, so two rows are
        /// expected.
        /// </summary>
        [Theory]
        [InlineData(0, "mCalibDataTable")]
        [InlineData(1, "mCurrentCalibDataTable")]
        [InlineData(2, "mTestDataTable")]
        public void ScanFillsTheGridOfEachWorkMode(int page, string table)
        {
            ((DevExpress.XtraBars.Navigation.TabPane)Get("tabPane1")).SelectedPageIndex = page;
            Click("barBtnScan_ItemClick");

            Assert.Equal(2, ((DataTable)Get(table)).Rows.Count);
            Assert.True(Run.bScanned);
        }

        [Fact]
        public void CalibrationRunsToCompleteAndItsDataLoadsBack()
        {
            // Waits up to 120 s for the run to return to state 0. It then expects the database and
            // both report files, one per transmitter, and the completion text in the second row's
            // pressure column.
            Click("barBtnScan_ItemClick");
            Start();
            Assert.Equal(1, Run.curState);
            Dialogs.Pump(() => Run.curState == 0, 120000);

            Assert.Equal(0, Run.curState);
            Assert.True(File.Exists(Run.databasePath));
            Assert.True(File.Exists(Run.reportPath[0]) && File.Exists(Run.reportPath[1]));
            DataTable grid = (DataTable)Get("mCalibDataTable");
            Assert.Equal("T1P2已完成", grid.Rows[1]["calibPres"]);

            // The second transmitter's serial is kept for comparison. The grid is cleared so that
            // the rows seen afterwards can only come from the load.
            string sn = PubData.DeviceData.deviceSN[1];
            grid.Rows.Clear();
            Load(Run.databasePath);
            Assert.True(Run.bLoadFromFile);
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal(sn, grid.Rows[1]["SN"]);

            // A run started on the loaded data has every step done, so it goes straight to complete.
            Start();
            Assert.Equal(1, Run.curState);
            Dialogs.Pump(() => Run.curState == 0, 30000);
            Assert.Equal(0, Run.curState);
        }

        [Fact]
        public void StopDuringARunStopsIt()
        {
            // Waits until the run reaches task 3, then stops it, answering the confirmation with
            // Yes. Task and step are sampled after 1 s and compared again 2 s later, which shows
            // nothing keeps advancing the stopped run.
            Click("barBtnScan_ItemClick");
            Start();
            Dialogs.Pump(() => Run.curTask >= 3, 20000);
            Assert.Equal(1, Run.curState);
            using (new Dialogs("确定停止吗", "Yes"))
                Click("barOptStop_ItemClick");

            Assert.Equal(0, Run.curState);
            Assert.False(Run.bScanned);
            Dialogs.Pump(() => false, 1000);
            int task = Run.curTask, step = Run.curStep;
            Dialogs.Pump(() => false, 2000);
            Assert.Equal(task, Run.curTask);
            Assert.Equal(step, Run.curStep);
        }

        [Fact]
        public void ThreeTaskErrorsPauseTheRun()
        {
            // The first two TaskError calls leave the run in state 1. The third pauses it: state
            // becomes 2, the error count resets to 0 and workTimer is disabled.
            Click("barBtnScan_ItemClick");
            Start();
            Call("TaskError", "", "e1");
            Call("TaskError", "", "e2");
            Assert.Equal(1, Run.curState);
            Call("TaskError", "", "e3");

            Assert.Equal(2, Run.curState);
            Assert.Equal(0, Run.errCount);
            Assert.False(((Timer)Get("workTimer")).Enabled);
        }

        [Fact]
        public void RemainingTimeSumsTheSlotsFromTheCurrentTaskOn()
        {
            // Each slot gets a distinct power of two, so the sum shows which slots were counted.
            // From task 0 all eight count, 1+2+…+128 = 255. From task 3, calib onward gives 248.
            // Task 7 counts backToRoom alone, and 9, past the last slot, gives 0.
            PubData.Seconds.scan = 1; PubData.Seconds.trimGain = 2; PubData.Seconds.wrParams = 4;
            PubData.Seconds.calib = 8; PubData.Seconds.saveCalibData = 16; PubData.Seconds.backup = 32;
            PubData.Seconds.test = 64; PubData.Seconds.backToRoom = 128;

            Assert.Equal(255, mForm.CalcTaskTime(0));
            Assert.Equal(8 + 16 + 32 + 64 + 128, mForm.CalcTaskTime(3));
            Assert.Equal(128, mForm.CalcTaskTime(7));
            Assert.Equal(0, mForm.CalcTaskTime(9));
        }
    }
}
