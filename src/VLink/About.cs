/*
 * A fixed dialog that shows the program name and the version and build time passed in by the
 * caller; its button closes it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VLink
{
    /// <summary>
    /// Shows the program's name, version and build time.
    /// </summary>
    public class About : DevExpress.XtraEditors.XtraForm
    {
        private Label aboutName, aboutVersion, aboutBuildTime;
        private Button btnAboutOk;

        /// <summary>
        /// InitializeComponent must run first, because it creates the labels these lines fill.
        /// </summary>
        public About(string version, string buildTime)
        {
            InitializeComponent();
            aboutVersion.Text = "版本: " + version;
            aboutBuildTime.Text = "编译时间: " + buildTime;
        }

        /// <summary>
        /// Each label spans the dialog's width at height y, with centred text.
        /// </summary>
        private Label AddLabel(string name, int y)
        {
            Label label = new Label();
            label.Name = name;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.SetBounds(10, y, 320, 24);
            Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.aboutName = AddLabel("aboutName", 20);
            this.aboutName.Font = new Font(this.Font.FontFamily, 12f, FontStyle.Bold);
            this.aboutName.Text = "Calibration Tool";
            this.aboutVersion = AddLabel("aboutVersion", 55);
            this.aboutBuildTime = AddLabel("aboutBuildTime", 80);
            this.btnAboutOk = new Button();
            this.btnAboutOk.Name = "btnAboutOk";
            this.btnAboutOk.Text = "确定";
            this.btnAboutOk.DialogResult = DialogResult.OK;
            this.btnAboutOk.SetBounds(130, 115, 80, 28);
            this.Controls.Add(this.btnAboutOk);

            this.AcceptButton = this.btnAboutOk;
            this.ClientSize = new Size(340, 155);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "关于";
            this.ResumeLayout(false);
        }
    }
}
