/*
 * Shows a fixed-size login dialog where the operator picks a role from a drop-down and types a
 * password. Clicking the button or pressing Enter compares the text with the appSettings entry for
 * the selected index. A match sets the public result flags and closes the window, and a miss shows
 * a message. Callers read mRet and mBSimulation after the window has closed.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VLink
{
    public class Login : XtraForm
    {
        private ComboBox userType;
        private TextBox password;
        private SimpleButton btnLogin;
        /// <summary>
        /// Read by the caller after the window closes; stays false unless a password branch
        /// matched.
        /// </summary>
        public bool mRet = false;
        public byte mRoleType = 1;
        public bool mBSimulation = false;
        private IContainer components = null;

        public Login()
        {
            InitializeComponent();
            // Selects the second entry of Items; the indexes checked at login follow the Items
            // order, so reordering Items changes which password each role accepts.
            userType.SelectedIndex = 1;
            password.Focus();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Index 1 accepts either of two settings, tried in order with AdminPassword2 first. A
            // missing key yields null from AppSettings, which never equals the box text, so that
            // branch cannot match.
            if (userType.SelectedIndex == 1 && password.Text == System.Configuration.ConfigurationManager.AppSettings["AdminPassword2"])
            {
                mRet = true;
                Dispose();
                Close();
            }
            else if (userType.SelectedIndex == 1 && password.Text == System.Configuration.ConfigurationManager.AppSettings["AdminPassword"])
            {
                mRet = true;
                Dispose();
                Close();
            }
            else if (userType.SelectedIndex == 0 && password.Text == System.Configuration.ConfigurationManager.AppSettings["UserPassword"])
            {
                mRet = true;
                Dispose();
                Close();
            }
            else if (userType.SelectedIndex == 2 && password.Text == System.Configuration.ConfigurationManager.AppSettings["DemoPassword"])
            {
                // Only index 2, the third entry, turns on simulation; the other roles leave it
                // false.
                mBSimulation = true;
                mRet = true;
                Dispose();
                Close();
            }
            else
            {
                // mRet stays false and the window stays open so the operator can retry.
                MessageBox.Show("密码错误.");
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton routes Enter to btnLogin_Click. Equal minimum and maximum sizes fix the
        /// window size, and with the button out of the tab order, Tab moves only between the
        /// password box and the role list.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Login));
            userType = new ComboBox();
            password = new TextBox();
            btnLogin = new SimpleButton();
            SuspendLayout();
            // 
            // userType
            // 
            userType.DropDownStyle = ComboBoxStyle.DropDownList;
            userType.FormattingEnabled = true;
            userType.Items.AddRange(new object[] {
            "用户",
            "管理员",
            "演示版本"
            });
            userType.Location = new Point(242, 142);
            userType.Name = "userType";
            userType.Size = new Size(128, 22);
            userType.TabIndex = 1;
            // 
            // password
            // 
            password.Location = new Point(242, 171);
            password.Name = "password";
            password.PasswordChar = '*';
            password.Size = new Size(128, 22);
            password.TabIndex = 0;
            // 
            // btnLogin
            // 
            btnLogin.Location = new Point(380, 167);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new Size(64, 28);
            btnLogin.TabIndex = 28;
            btnLogin.TabStop = false;
            btnLogin.Text = "登 录";
            btnLogin.Click += btnLogin_Click;
            // 
            // Login
            // 
            AcceptButton = btnLogin;
            AutoScaleDimensions = new SizeF(7F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImageLayoutStore = ImageLayout.None;
            BackgroundImageStore = Properties.Resources.login_bg;
            ClientSize = new Size(590, 286);
            Controls.Add(btnLogin);
            Controls.Add(password);
            Controls.Add(userType);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MaximumSize = new Size(606, 325);
            MinimumSize = new Size(606, 325);
            Name = "Login";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "用户登录";
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
