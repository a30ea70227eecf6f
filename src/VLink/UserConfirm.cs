using System;
using System.Drawing;
using System.Windows.Forms;

namespace VLink
{
    /// <summary>
    /// Asks the operator to act by hand during a run: type 0 set the pressure, 1 set the
    /// temperature, 2 type in the measured current (returned in mCurrent), 3 switch the channel.
    /// Only OK closes it.
    /// </summary>
    public class UserConfirm : DevExpress.XtraEditors.XtraForm
    {
        public float mCurrent = 0;

        private static string[] mTitle = { "手动设置压力", "手动设置温度", "输入实测电流", "切换通道" };
        private int mType;
        private Label confirmMsg, confirmUnit;
        private TextBox confirmCurrent;
        private Button btnConfirmOk;

        public UserConfirm(int type, string msg)
        {
            // The title comes before the layout: under Mono a caption added after ClientSize is set
            // takes its height out of the client area and cuts off the OK button.
            Text = type < mTitle.Length ? mTitle[type] : "确认";
            InitializeComponent();
            mType = type;
            confirmMsg.Text = msg;
            confirmCurrent.Visible = type == 2;
            confirmUnit.Visible = type == 2;
        }

        private void btnConfirmOk_Click(object sender, EventArgs e)
        {
            if (mType == 2 && !float.TryParse(confirmCurrent.Text, out mCurrent))
            {
                MessageBox.Show("请输入正确的电流值。");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.confirmMsg = new Label();
            this.confirmMsg.Name = "confirmMsg";
            this.confirmMsg.SetBounds(20, 15, 360, 50);
            this.confirmCurrent = new TextBox();
            this.confirmCurrent.Name = "confirmCurrent";
            this.confirmCurrent.SetBounds(120, 70, 120, 22);
            this.confirmUnit = new Label();
            this.confirmUnit.Name = "confirmUnit";
            this.confirmUnit.Text = "mA";
            this.confirmUnit.SetBounds(245, 70, 40, 22);
            this.btnConfirmOk = new Button();
            this.btnConfirmOk.Name = "btnConfirmOk";
            this.btnConfirmOk.Text = "确定";
            this.btnConfirmOk.SetBounds(160, 105, 80, 28);
            this.btnConfirmOk.Click += new EventHandler(this.btnConfirmOk_Click);
            this.Controls.Add(this.confirmMsg);
            this.Controls.Add(this.confirmCurrent);
            this.Controls.Add(this.confirmUnit);
            this.Controls.Add(this.btnConfirmOk);

            this.AcceptButton = this.btnConfirmOk;
            this.ClientSize = new Size(400, 145);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "UserConfirm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
