/*
 * A fixed-size dialog that checks and records registration for one machine code. The constructor
 * derives the expected license string from the given code with VLicense.Generate and compares it
 * with the saved setting, starting the form locked as registered on a match. The click handler
 * accepts input only when the company is filled and the typed code equals that expected string,
 * then saves both to settings and closes. Callers read IsAuthorized after construction or after
 * the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace VLink
{
    public class Register : XtraForm
    {
        public bool bRegisted = false;
        public string mLicenseStr;

        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        private TextBox pc_code;
        private TextBox reg_code;
        private Button btnRegister;
        private TextBox reg_company;
        private Label label3;
        private IContainer components = null;

        public Register(string cpuID)
        {
            InitializeComponent();

            reg_company.Text = Properties.Settings.Default.Company;
            pc_code.Text = cpuID;
            // Computed once; the click handler compares against this cached value.
            mLicenseStr = FenvoVel.VLicense.Generate(pc_code.Text);
            if (mLicenseStr.Equals(Properties.Settings.Default.LicenseStr))
            {
                bRegisted = true;
                reg_code.Text = mLicenseStr;
                btnRegister.Text = "已注册";
                reg_company.Enabled = false;
                reg_code.Enabled = false;
                btnRegister.Enabled = false;
                // Registered but no saved company: the company box and button reopen, and since
                // reg_code still holds the matching string, a click then only needs a company
                // name.
                if (reg_company.Text == "")
                {
                    reg_company.Enabled = true;
                    btnRegister.Enabled = true;
                }
            }
            else
            {
                bRegisted = false;
                reg_code.Text = "";
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // Both controls stay off while checking; each failing branch turns them back on.
            btnRegister.Enabled = false;
            reg_code.Enabled = false;

            if (reg_company.Text == "")
            {
                MessageBox.Show("厂家不能为空。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                btnRegister.Enabled = true;
                reg_code.Enabled = true;
            }
            else if (!reg_code.Text.Equals(mLicenseStr))
            {
                MessageBox.Show("无效的注册码。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                reg_code.Text = "";
                btnRegister.Enabled = true;
                reg_code.Enabled = true;
            }
            else
            {
                Properties.Settings.Default.Company = reg_company.Text;
                Properties.Settings.Default.LicenseStr = reg_code.Text;
                // Without Save the values would last only for this run.
                Properties.Settings.Default.Save();
                bRegisted = true;
                MessageBox.Show("注册成功。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }

        public bool IsAuthorized()
        {
            return bRegisted;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Register));
            pictureBox1 = new PictureBox();
            label1 = new Label();
            label2 = new Label();
            pc_code = new TextBox();
            reg_code = new TextBox();
            btnRegister = new Button();
            reg_company = new TextBox();
            label3 = new Label();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();

            pictureBox1.BackgroundImage = Properties.Resources.logo_64;
            pictureBox1.BackgroundImageLayout = ImageLayout.Center;
            pictureBox1.Location = new Point(30, 50);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(70, 74);
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;

            label1.AutoSize = true;
            label1.Location = new Point(155, 84);
            label1.Name = "label1";
            label1.Size = new Size(55, 14);
            label1.TabIndex = 2;
            label1.Text = "机器码：";

            label2.AutoSize = true;
            label2.Location = new Point(155, 123);
            label2.Name = "label2";
            label2.Size = new Size(55, 14);
            label2.TabIndex = 3;
            label2.Text = "注册码：";

            pc_code.Location = new Point(216, 80);
            pc_code.Name = "pc_code";
            pc_code.ReadOnly = true;
            pc_code.Size = new Size(232, 22);
            pc_code.TabIndex = 4;

            reg_code.Location = new Point(216, 119);
            reg_code.MaxLength = 32;
            reg_code.Name = "reg_code";
            reg_code.PasswordChar = '*';
            reg_code.Size = new Size(152, 22);
            reg_code.TabIndex = 5;

            btnRegister.Location = new Point(374, 116);
            btnRegister.Name = "btnRegister";
            btnRegister.Size = new Size(74, 29);
            btnRegister.TabIndex = 6;
            btnRegister.Text = "注册";
            btnRegister.UseVisualStyleBackColor = true;
            btnRegister.Click += new EventHandler(btnRegister_Click);

            reg_company.Location = new Point(216, 41);
            reg_company.MaxLength = 80;
            reg_company.Name = "reg_company";
            reg_company.Size = new Size(232, 22);
            reg_company.TabIndex = 8;

            label3.AutoSize = true;
            label3.Location = new Point(167, 45);
            label3.Name = "label3";
            label3.Size = new Size(43, 14);
            label3.TabIndex = 7;
            label3.Text = "厂家：";

            AutoScaleDimensions = new SizeF(7f, 14f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(484, 191);
            Controls.Add(reg_company);
            Controls.Add(label3);
            Controls.Add(btnRegister);
            Controls.Add(reg_code);
            Controls.Add(pc_code);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MaximumSize = new Size(500, 230);
            MinimizeBox = false;
            MinimumSize = new Size(500, 230);
            Name = "Register";
            StartPosition = FormStartPosition.CenterParent;
            Text = "注册";
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
