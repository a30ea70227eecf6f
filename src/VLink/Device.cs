/*
 * Builds the instrument settings panel in code, keeps it in step with a one-row spreadsheet in the
 * project folder, and copies its values into the shared PubData fields. LoadData applies defaults,
 * overrides them from the file, refreshes the port lists and then publishes to PubData. SaveData
 * checks that each instrument in use has a port, publishes, then rewrites the file. GetUart reuses
 * an existing serial connection while its port name is unchanged. The column order is shared by
 * mFieldHead, LoadData and SaveData, so all three must change together.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using FenvoVel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace VLink
{
    /// <summary>
    /// Instrument setup page: models, serial ports, transmitter count and chamber/range checks.
    /// It is the only place that sets PubData.DevType, PubData.DevUart and the Check fields below.
    /// </summary>
    public class Device : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The name is joined straight onto prjPath with no separator added, so prjPath must end
        /// with one: "C:\proj\" gives "C:\proj\device_param.xlsx".
        /// </summary>
        private static string mFileName = "device_param.xlsx";

        /// <summary>
        /// Header of the single sheet; the value row below it follows the same order.
        /// </summary>
        private static string[] mFieldHead = {
            "压力控制器", "压力控制器串口", "压力控制器波特率", "CPC6050通道",
            "温箱", "温箱串口", "电流表", "电流表串口", "切换板", "切换板串口", "HART串口",
            "变送器数量", "压控阀使能",
            "温箱稳定时间(分钟)", "温箱稳定次数", "温箱检测间隔(秒)", "温箱允许偏差(℃)",
            "自动切换通道", "通道A下限", "通道A上限", "通道B下限", "通道B上限"
        };

        // The item index of each model list is the driver's type constant (PRE_GEN_*, TEMP_BOX_*,
        // AMMETER_*, CTRL_BOX_*), so the order must not change.
        private static string[] mPresGenName = { "手动", "CPC4000", "CPC6000", "CPC6050", "Beamex POC8", "ConST82X", "PACE5000", "ConST860" };
        private static string[] mTempBoxName = { "手动", "CC08T", "CC09T", "CC10T", "建恒", "庆声", "CC11T", "ESPEC" };
        private static string[] mAmmeterName = { "手动", "8808A", "DM3058", "34401A", "VC8246B", "34970A", "VC8155", "VC8265", "VC8165" };
        private static string[] mCtrlBoardName = { "无", "CC08C", "CC09C" };
        /// <summary>
        /// Offered choices only: the baud box is editable, so other numbers can be typed, and
        /// UpdatePubData parses whatever text it holds.
        /// </summary>
        private static string[] mBaudRate = { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
        private const int HART_BAUD_RATE = 1200;
        /// <summary>
        /// Used as the pressure controller's default and as the opening rate of the chamber,
        /// ammeter and switch-board ports.
        /// </summary>
        private const int DEF_BAUD_RATE = 9600;

        public Label deviceTitle;
        public Panel devPanel;
        private ComboBox devPresGenType, devPresGenPort, devPresGenBaud, devCpc6050Ch;
        private ComboBox devTempBoxType, devTempBoxPort, devAmmeterType, devAmmeterPort;
        private ComboBox devCtrlBoardType, devCtrlBoardPort, devHartPort, devNum;
        private CheckBox devValveEn, devAutoChEn;
        private TextBox devTempBoxDelay, devTempBoxCheckNum, devTempBoxInterval, devTempBoxDeviation;
        private TextBox devChALRV, devChAURV, devChBLRV, devChBURV;
        /// <summary>
        /// The five port boxes, in the order built by InitializeComponent; SetDefaults and LoadData
        /// walk this array, so it must exist before either runs.
        /// </summary>
        private ComboBox[] mPorts;

        public Device()
        {
            // Creates every control and fills mPorts, so it must run before LoadData.
            InitializeComponent();
        }

        public void LoadData(string prjPath)
        {
            string fileName = prjPath + mFileName;

            // Defaults go in first so a missing file, or a read that stops partway, still leaves
            // every field with a value.
            SetDefaults();
            try
            {
                if (File.Exists(fileName))
                {
                    // FileShare.ReadWrite lets the read succeed even while another handle has the
                    // file open for writing.
                    FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    IWorkbook workbook = new XSSFWorkbook(fs);
                    fs.Close();
                    // Row 0 holds the headers and row 1 the values; a missing row gives null, and
                    // the resulting exception ends up in the catch below.
                    IRow dataRow = workbook.GetSheetAt(0).GetRow(1);
                    // j steps through the columns in mFieldHead order and must match the write
                    // order in SaveData.
                    int j = 0;
                    // The model boxes are drop-down lists, so the stored index is restored
                    // directly; an index outside the list throws and stops the load at this field.
                    devPresGenType.SelectedIndex = int.Parse(dataRow.GetCell(j++).ToString());
                    // A saved port may not be present now; FillPorts below adds it back to the
                    // list so it stays selected.
                    devPresGenPort.Text = dataRow.GetCell(j++).ToString();
                    devPresGenBaud.Text = dataRow.GetCell(j++).ToString();
                    devCpc6050Ch.SelectedIndex = int.Parse(dataRow.GetCell(j++).ToString());
                    devTempBoxType.SelectedIndex = int.Parse(dataRow.GetCell(j++).ToString());
                    devTempBoxPort.Text = dataRow.GetCell(j++).ToString();
                    devAmmeterType.SelectedIndex = int.Parse(dataRow.GetCell(j++).ToString());
                    devAmmeterPort.Text = dataRow.GetCell(j++).ToString();
                    devCtrlBoardType.SelectedIndex = int.Parse(dataRow.GetCell(j++).ToString());
                    devCtrlBoardPort.Text = dataRow.GetCell(j++).ToString();
                    devHartPort.Text = dataRow.GetCell(j++).ToString();
                    devNum.Text = dataRow.GetCell(j++).ToString();
                    // Reading BooleanCellValue depends on SaveData having stored this column as a
                    // boolean cell.
                    devValveEn.Checked = dataRow.GetCell(j++).BooleanCellValue;
                    devTempBoxDelay.Text = dataRow.GetCell(j++).ToString();
                    devTempBoxCheckNum.Text = dataRow.GetCell(j++).ToString();
                    devTempBoxInterval.Text = dataRow.GetCell(j++).ToString();
                    devTempBoxDeviation.Text = dataRow.GetCell(j++).ToString();
                    devAutoChEn.Checked = dataRow.GetCell(j++).BooleanCellValue;
                    devChALRV.Text = dataRow.GetCell(j++).ToString();
                    devChAURV.Text = dataRow.GetCell(j++).ToString();
                    devChBLRV.Text = dataRow.GetCell(j++).ToString();
                    devChBURV.Text = dataRow.GetCell(j++).ToString();
                }
            }
            catch (Exception ex)
            {
                // Fields read before the failure keep their loaded values; the rest keep the defaults.
                Log.Write("load device param fail: " + ex.Message, MsgType.Information);
            }
            // Rebuilt after loading so each list holds the ports present now plus the loaded name.
            foreach (ComboBox port in mPorts)
            {
                FillPorts(port);
            }
            UpdatePubData();
        }

        /// <summary>
        /// Returns false, with a message box, when a port is missing or the write fails; on a
        /// missing port nothing is published and the file is left unchanged.
        /// </summary>
        public bool SaveData(string prjPath)
        {
            // An instrument in use needs a port, unless it is simulated.
            string missing = "";
            // Example: CPC6000 (index 2) selected, port box empty, simulation off, so " 压力控制器" is
            // added to the message. The HART check below has no model condition, so it applies on
            // every save.
            if (devPresGenType.SelectedIndex != PressureGen.PRE_GEN_MANUAL && devPresGenPort.Text == "" && !PubData.DebugEn.bPresGen) missing += " 压力控制器";
            if (devTempBoxType.SelectedIndex != TempBox.TEMP_BOX_MANUAL && devTempBoxPort.Text == "" && !PubData.DebugEn.bTempBox) missing += " 温箱";
            if (devAmmeterType.SelectedIndex != Ammeter.AMMETER_MANUAL && devAmmeterPort.Text == "" && !PubData.DebugEn.bAmmeter) missing += " 电流表";
            if (devCtrlBoardType.SelectedIndex != CtrlBoard.CTRL_BOX_NONE && devCtrlBoardPort.Text == "" && !PubData.DebugEn.bCtrlBoard) missing += " 切换板";
            if (devHartPort.Text == "" && !PubData.DebugEn.bHart) missing += " HART";
            if (missing != "")
            {
                MessageBox.Show("请选择串口:" + missing);
                return false;
            }

            try
            {
                // Publishing happens before the write, so PubData follows the form even if the
                // file cannot be written.
                UpdatePubData();

                IWorkbook workbook = new XSSFWorkbook();
                // LoadData reads the sheet by position, not by this name.
                ISheet sheet = workbook.CreateSheet("设备");
                IRow headRow = sheet.CreateRow(0);
                IRow dataRow = sheet.CreateRow(1);
                for (int i = 0; i < mFieldHead.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(mFieldHead[i]);
                }
                int j = 0;
                // Model choices are saved as list indexes, which is why the list order must stay
                // fixed.
                dataRow.CreateCell(j++).SetCellValue(devPresGenType.SelectedIndex);
                dataRow.CreateCell(j++).SetCellValue(devPresGenPort.Text);
                dataRow.CreateCell(j++).SetCellValue(devPresGenBaud.Text);
                dataRow.CreateCell(j++).SetCellValue(devCpc6050Ch.SelectedIndex);
                dataRow.CreateCell(j++).SetCellValue(devTempBoxType.SelectedIndex);
                dataRow.CreateCell(j++).SetCellValue(devTempBoxPort.Text);
                dataRow.CreateCell(j++).SetCellValue(devAmmeterType.SelectedIndex);
                dataRow.CreateCell(j++).SetCellValue(devAmmeterPort.Text);
                dataRow.CreateCell(j++).SetCellValue(devCtrlBoardType.SelectedIndex);
                dataRow.CreateCell(j++).SetCellValue(devCtrlBoardPort.Text);
                dataRow.CreateCell(j++).SetCellValue(devHartPort.Text);
                dataRow.CreateCell(j++).SetCellValue(devNum.Text);
                dataRow.CreateCell(j++).SetCellValue(devValveEn.Checked);
                dataRow.CreateCell(j++).SetCellValue(devTempBoxDelay.Text);
                dataRow.CreateCell(j++).SetCellValue(devTempBoxCheckNum.Text);
                dataRow.CreateCell(j++).SetCellValue(devTempBoxInterval.Text);
                dataRow.CreateCell(j++).SetCellValue(devTempBoxDeviation.Text);
                dataRow.CreateCell(j++).SetCellValue(devAutoChEn.Checked);
                dataRow.CreateCell(j++).SetCellValue(devChALRV.Text);
                dataRow.CreateCell(j++).SetCellValue(devChAURV.Text);
                dataRow.CreateCell(j++).SetCellValue(devChBLRV.Text);
                dataRow.CreateCell(j++).SetCellValue(devChBURV.Text);

                // FileMode.Create replaces any existing file with the new workbook.
                FileStream fs = new FileStream(prjPath + mFileName, FileMode.Create);
                workbook.Write(fs);
                fs.Close();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("设备配置保存失败: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Affects every control directly on devPanel, labels included.
        /// </summary>
        public void ChangeControlsStatus(bool bStatus)
        {
            foreach (Control ctl in devPanel.Controls)
            {
                ctl.Enabled = bStatus;
            }
        }

        /// <summary>
        /// 0 when the count box does not hold a number; the caller rejects it.
        /// </summary>
        public int DeviceGetNum()
        {
            // TryParse leaves num at 0 when the text is not a whole number.
            int num;
            int.TryParse(devNum.Text, out num);
            return num;
        }

        /// <summary>
        /// The count box is editable, so any number can be shown, not only the listed items.
        /// </summary>
        public void DeviceUpdateNum(int num)
        {
            devNum.Text = num.ToString();
        }

        private void SetDefaults()
        {
            // Every port box starts with the first name reported by the system, or empty when no
            // port exists.
            string[] ports = SerialPort.GetPortNames();
            foreach (ComboBox port in mPorts)
            {
                port.Text = ports.Length > 0 ? ports[0] : "";
            }
            devPresGenType.SelectedIndex = PressureGen.PRE_GEN_MANUAL;
            devPresGenBaud.Text = DEF_BAUD_RATE.ToString();
            devCpc6050Ch.SelectedIndex = 0;
            devTempBoxType.SelectedIndex = TempBox.TEMP_BOX_MANUAL;
            devAmmeterType.SelectedIndex = Ammeter.AMMETER_MANUAL;
            devCtrlBoardType.SelectedIndex = CtrlBoard.CTRL_BOX_NONE;
            devNum.Text = "1";
            devValveEn.Checked = false;
            // The chamber delay default comes from PubData rather than a literal, unlike its
            // neighbours.
            devTempBoxDelay.Text = PubData.Check.tempBoxDelayDef.ToString();
            devTempBoxCheckNum.Text = "5";
            devTempBoxInterval.Text = "10";
            devTempBoxDeviation.Text = "0.5";
            devAutoChEn.Checked = false;
            devChALRV.Text = "0";
            devChAURV.Text = "0";
            devChBLRV.Text = "0";
            devChBURV.Text = "0";
        }

        /// <summary>
        /// Each TryParse writes 0 into its target when the text does not parse; for example, a
        /// deviation of "abc" sets tempBoxDeviation to 0, replacing the earlier value.
        /// </summary>
        private void UpdatePubData()
        {
            int baudRate;
            // baudRate is 0 when the box holds no number, and that value is still passed to
            // GetUart.
            int.TryParse(devPresGenBaud.Text, out baudRate);

            PubData.DevType.presGen = devPresGenType.SelectedIndex;
            PubData.DevType.tempBox = devTempBoxType.SelectedIndex;
            PubData.DevType.ammeter = devAmmeterType.SelectedIndex;
            PubData.DevType.ctrlBoard = devCtrlBoardType.SelectedIndex;
            PubData.DevType.cpc6050ch = devCpc6050Ch.SelectedIndex;
            // The chamber and ammeter drivers set their own baud rate before each exchange.
            PubData.DevUart.presGen = GetUart(PubData.DevUart.presGen, devPresGenPort.Text, baudRate);
            PubData.DevUart.tempBox = GetUart(PubData.DevUart.tempBox, devTempBoxPort.Text, DEF_BAUD_RATE);
            PubData.DevUart.ammeter = GetUart(PubData.DevUart.ammeter, devAmmeterPort.Text, DEF_BAUD_RATE);
            PubData.DevUart.ctrlBoard = GetUart(PubData.DevUart.ctrlBoard, devCtrlBoardPort.Text, DEF_BAUD_RATE);
            // The HART modem port is opened at the fixed 1200 baud regardless of the pressure
            // controller setting.
            PubData.DevUart.device = GetUart(PubData.DevUart.device, devHartPort.Text, HART_BAUD_RATE);
            // HART modems frame each byte with odd parity.
            if (PubData.DevUart.device != null)
            {
                PubData.DevUart.device.mSerialPort.Parity = Parity.Odd;
            }
            PubData.deviceNum = DeviceGetNum();
            PubData.bValveEn = devValveEn.Checked;
            int.TryParse(devTempBoxDelay.Text, out PubData.Check.tempBoxDelay);
            int.TryParse(devTempBoxCheckNum.Text, out PubData.Check.tempBoxCheckNum);
            int.TryParse(devTempBoxInterval.Text, out PubData.Check.tempBoxInterval);
            float.TryParse(devTempBoxDeviation.Text, out PubData.Check.tempBoxDeviation);
            PubData.Check.autoChEn = devAutoChEn.Checked;
            float.TryParse(devChALRV.Text, out PubData.Check.chALRV);
            float.TryParse(devChAURV.Text, out PubData.Check.chAURV);
            float.TryParse(devChBLRV.Text, out PubData.Check.chBLRV);
            float.TryParse(devChBURV.Text, out PubData.Check.chBURV);
        }

        /// <summary>
        /// Keeps the existing Uart while its port is unchanged, since a running task may be using
        /// it (the main form saves again right after a start). No port gives null.
        /// </summary>
        private static Uart GetUart(Uart uart, string portName, int baudRate)
        {
            if (portName == "")
            {
                return null;
            }
            // Example: the old Uart is on COM3. Choosing COM4 creates a new Uart(COM4, rate),
            // while keeping COM3 only updates the baud rate on the existing one.
            if (uart == null || uart.mSerialPort.PortName != portName)
            {
                return new Uart(portName, baudRate);
            }
            // The rate is changed in place on the port the running code already holds.
            uart.mSerialPort.BaudRate = baudRate;
            return uart;
        }

        /// <summary>
        /// Lists the present ports plus the chosen one, which may be absent now and stays chosen.
        /// </summary>
        private static void FillPorts(ComboBox port)
        {
            // The text is saved before the items are cleared and restored afterwards, so the
            // rebuild does not drop the current choice.
            string text = port.Text;
            port.Items.Clear();
            port.Items.AddRange(SerialPort.GetPortNames());
            // Example: a saved COM7 that is unplugged now is appended after the present ports and
            // stays selected.
            if (text != "" && !port.Items.Contains(text))
            {
                port.Items.Add(text);
            }
            port.Text = text;
        }

        /// <summary>
        /// Attached to every port box by AddPort.
        /// </summary>
        private void devPort_DropDown(object sender, EventArgs e)
        {
            // Ports plugged in after start-up appear when the list opens.
            FillPorts((ComboBox)sender);
        }

        private void Device_Resize(object sender, EventArgs e)
        {
            // Keeps the panel just below the docked title.
            devPanel.Top = deviceTitle.Height;
            // Centres the panel horizontally: a width of 1000 with the 900-wide panel gives Left =
            // 50, and a narrower form pins the panel to 0.
            devPanel.Left = Width > devPanel.Width ? (Width - devPanel.Width) / 2 : 0;
        }

        /// <summary>
        /// Editable boxes use DropDown, which accepts typed text. The others use DropDownList,
        /// which limits the value to the items, so SelectedIndex carries the meaning.
        /// </summary>
        private ComboBox AddCombo(string name, string[] items, bool editable, int x, int y, int width)
        {
            ComboBox combo = new ComboBox();
            combo.Name = name;
            combo.DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            combo.Items.AddRange(items);
            combo.SetBounds(x, y, width, 22);
            devPanel.Controls.Add(combo);
            return combo;
        }

        private ComboBox AddPort(string name, int x, int y)
        {
            // Port boxes start with no items; FillPorts fills them at load and each time the list
            // opens.
            ComboBox port = AddCombo(name, new string[0], true, x, y, 90);
            port.DropDown += new EventHandler(devPort_DropDown);
            return port;
        }

        private TextBox AddText(string name, int x, int y)
        {
            TextBox text = new TextBox();
            text.Name = name;
            text.SetBounds(x, y, 90, 22);
            devPanel.Controls.Add(text);
            return text;
        }

        private CheckBox AddCheck(string name, string caption, int x, int y)
        {
            CheckBox check = new CheckBox();
            check.Name = name;
            check.Text = caption;
            check.SetBounds(x, y, 200, 22);
            devPanel.Controls.Add(check);
            return check;
        }

        private void AddLabel(string caption, int x, int y)
        {
            Label label = new Label();
            label.Text = caption;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label.SetBounds(x, y, 120, 22);
            devPanel.Controls.Add(label);
        }

        /// <summary>
        /// Lays out the whole form in code. The count box lists 1 to PubData.DEVICE_MAX_NUM, but it
        /// is editable, so DeviceGetNum may still return any number or 0.
        /// </summary>
        private void InitializeComponent()
        {
            string[] numItems = new string[PubData.DEVICE_MAX_NUM];
            for (int i = 0; i < numItems.Length; i++)
            {
                numItems[i] = (i + 1).ToString();
            }

            this.deviceTitle = new Label();
            this.devPanel = new Panel();
            this.devPanel.SuspendLayout();
            this.SuspendLayout();

            this.deviceTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.deviceTitle.Dock = DockStyle.Top;
            this.deviceTitle.Name = "deviceTitle";
            this.deviceTitle.Size = new System.Drawing.Size(900, 22);
            this.deviceTitle.Text = "设备配置";
            this.deviceTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.devPanel.Anchor = AnchorStyles.Top;
            this.devPanel.Name = "devPanel";
            this.devPanel.Location = new System.Drawing.Point(0, 22);
            this.devPanel.Size = new System.Drawing.Size(900, 190);

            // Left column: each instrument's model, then its port (and baud rate).
            AddLabel("压力控制器", 0, 10);
            devPresGenType = AddCombo("devPresGenType", mPresGenName, false, 125, 10, 110);
            devPresGenPort = AddPort("devPresGenPort", 240, 10);
            devPresGenBaud = AddCombo("devPresGenBaud", mBaudRate, true, 335, 10, 70);
            AddLabel("温箱", 0, 40);
            devTempBoxType = AddCombo("devTempBoxType", mTempBoxName, false, 125, 40, 110);
            devTempBoxPort = AddPort("devTempBoxPort", 240, 40);
            AddLabel("电流表", 0, 70);
            devAmmeterType = AddCombo("devAmmeterType", mAmmeterName, false, 125, 70, 110);
            devAmmeterPort = AddPort("devAmmeterPort", 240, 70);
            AddLabel("切换板", 0, 100);
            devCtrlBoardType = AddCombo("devCtrlBoardType", mCtrlBoardName, false, 125, 100, 110);
            devCtrlBoardPort = AddPort("devCtrlBoardPort", 240, 100);
            AddLabel("HART调制解调器", 0, 130);
            devHartPort = AddPort("devHartPort", 240, 130);
            AddLabel("CPC6050通道", 0, 160);
            devCpc6050Ch = AddCombo("devCpc6050Ch", new string[] { "A", "B" }, false, 125, 160, 110);
            mPorts = new ComboBox[] { devPresGenPort, devTempBoxPort, devAmmeterPort, devCtrlBoardPort, devHartPort };

            // Middle column: transmitters and chamber steadiness.
            AddLabel("变送器数量", 410, 10);
            devNum = AddCombo("devNum", numItems, true, 535, 10, 90);
            AddLabel("温箱稳定时间(分钟)", 410, 40);
            devTempBoxDelay = AddText("devTempBoxDelay", 535, 40);
            AddLabel("温箱稳定次数", 410, 70);
            devTempBoxCheckNum = AddText("devTempBoxCheckNum", 535, 70);
            AddLabel("温箱检测间隔(秒)", 410, 100);
            devTempBoxInterval = AddText("devTempBoxInterval", 535, 100);
            AddLabel("温箱允许偏差(℃)", 410, 130);
            devTempBoxDeviation = AddText("devTempBoxDeviation", 535, 130);
            devValveEn = AddCheck("devValveEn", "压控阀使能", 535, 160);

            // Right column: the two-range pressure controller channels.
            devAutoChEn = AddCheck("devAutoChEn", "自动切换量程通道", 780, 10);
            AddLabel("通道A下限", 655, 40);
            devChALRV = AddText("devChALRV", 780, 40);
            AddLabel("通道A上限", 655, 70);
            devChAURV = AddText("devChAURV", 780, 70);
            AddLabel("通道B下限", 655, 100);
            devChBLRV = AddText("devChBLRV", 780, 100);
            AddLabel("通道B上限", 655, 130);
            devChBURV = AddText("devChBURV", 780, 130);

            this.ClientSize = new System.Drawing.Size(900, 215);
            this.Controls.Add(this.devPanel);
            this.Controls.Add(this.deviceTitle);
            this.MinimizeBox = false;
            this.Name = "Device";
            this.Text = "设备配置";
            this.Resize += new EventHandler(this.Device_Resize);
            this.devPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
