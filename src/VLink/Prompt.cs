/*
 * Asks the user to confirm a calibration run. The constructor fills the check boxes from the
 * caller's defaults, and only the OK handler copies their states into the public fields and sets
 * bRet. Cancel, Escape or closing the window leaves bRet and every option field false. The
 * controls are built in code through the AddCheck and AddButton helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VLink
{
    /// <summary>
    /// Confirmation before a calibration run: shows the estimated time and lets the user change
    /// the chamber/vent options and choose which old compensations to delete. The caller reads
    /// the public fields after ShowDialog; bRet is false when cancelled.
    /// </summary>
    public class Prompt : DevExpress.XtraEditors.XtraForm
    {
        public bool bRet = false;
        public bool bStartTempbox;
        /// <summary>
        /// The option fields are written only on OK, so they are meaningful only when bRet is true.
        /// </summary>
        public bool bStopTempbox;
        public bool bCpcVent;
        public bool bBackToRoom;
        public bool bDelAoLinear;
        public bool bDelAoTemp;
        public bool bDelPressLinear;
        public bool bDelPressTemp;

        private Label promptTime;
        private CheckBox ckStartTempbox, ckBackToRoom, ckStopTempbox, ckCpcVent;
        private CheckBox ckDelAoLinear, ckDelAoTemp, ckDelPressLinear, ckDelPressTemp;
        private Button btnPromptOk, btnPromptCancel;

        /// <summary>
        /// bDelEnable lets the user pick the delete-old-compensation options; otherwise they stay
        /// off.
        /// </summary>
        public Prompt(int leftSeconds, bool startTempbox, bool backToRoom, bool stopTempbox, bool cpcVent, bool bDelEnable)
        {
            InitializeComponent();
            // Whole hours and minutes only. For 5430 seconds this shows 1 hour and 30 minutes;
            // leftover seconds are dropped.
            promptTime.Text = "预计用时: " + (leftSeconds / 3600) + "小时" + (leftSeconds % 3600 / 60) + "分钟，确定开始吗？";
            ckStartTempbox.Checked = startTempbox;
            ckBackToRoom.Checked = backToRoom;
            ckStopTempbox.Checked = stopTempbox;
            ckCpcVent.Checked = cpcVent;
            // The delete boxes start unchecked. When disabled they cannot be checked, so their
            // fields come back false.
            ckDelAoLinear.Enabled = bDelEnable;
            ckDelAoTemp.Enabled = bDelEnable;
            ckDelPressLinear.Enabled = bDelEnable;
            ckDelPressTemp.Enabled = bDelEnable;
        }

        private void btnPromptOk_Click(object sender, EventArgs e)
        {
            bStartTempbox = ckStartTempbox.Checked;
            bBackToRoom = ckBackToRoom.Checked;
            bStopTempbox = ckStopTempbox.Checked;
            bCpcVent = ckCpcVent.Checked;
            bDelAoLinear = ckDelAoLinear.Checked;
            bDelAoTemp = ckDelAoTemp.Checked;
            bDelPressLinear = ckDelPressLinear.Checked;
            bDelPressTemp = ckDelPressTemp.Checked;
            bRet = true;
            // Closing the form ends ShowDialog and returns control to the caller.
            Close();
        }

        private void btnPromptCancel_Click(object sender, EventArgs e)
        {
            bRet = false;
            Close();
        }

        private CheckBox AddCheck(string name, string caption, int x, int y)
        {
            CheckBox check = new CheckBox();
            check.Name = name;
            check.Text = caption;
            // Every check box gets the same fixed 170 by 24 size.
            check.SetBounds(x, y, 170, 24);
            Controls.Add(check);
            return check;
        }

        private Button AddButton(string name, string caption, int x, EventHandler click)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = caption;
            // Every button sits on the same row at y 205, below the last check box row at y 140.
            button.SetBounds(x, 205, 80, 28);
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.promptTime = new Label();
            this.promptTime.Name = "promptTime";
            this.promptTime.SetBounds(20, 15, 340, 24);
            this.Controls.Add(this.promptTime);

            this.ckStartTempbox = AddCheck("ckStartTempbox", "启用温箱", 20, 50);
            this.ckStopTempbox = AddCheck("ckStopTempbox", "完成后关闭温箱", 20, 80);
            this.ckBackToRoom = AddCheck("ckBackToRoom", "完成后回到室温", 20, 110);
            this.ckCpcVent = AddCheck("ckCpcVent", "完成后压力控制器排气", 20, 140);
            this.ckDelAoLinear = AddCheck("ckDelAoLinear", "删除电流线性", 200, 50);
            this.ckDelAoTemp = AddCheck("ckDelAoTemp", "删除电流温补", 200, 80);
            this.ckDelPressLinear = AddCheck("ckDelPressLinear", "删除压力线性", 200, 110);
            this.ckDelPressTemp = AddCheck("ckDelPressTemp", "删除压力温补", 200, 140);
            this.btnPromptOk = AddButton("btnPromptOk", "开始", 90, new EventHandler(this.btnPromptOk_Click));
            this.btnPromptCancel = AddButton("btnPromptCancel", "取消", 210, new EventHandler(this.btnPromptCancel_Click));

            this.AcceptButton = this.btnPromptOk;
            this.CancelButton = this.btnPromptCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Prompt";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "开始校准";
            // Sized after the border and title, as Mono takes a caption set later out of the client area.
            this.ClientSize = new Size(390, 250);
            this.ResumeLayout(false);
        }
    }
}
