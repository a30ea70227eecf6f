/*
 * Keeps the app current by comparing its version code against a version file downloaded from
 * mAppUrl and handing off to a separate upgrader executable. A timer tick and a manual check both
 * call checkVerInfo, which saves the server's file as mIniName_ and keeps the local record in
 * mIniName. checkVerInfo also downloads a newer upgrader whenever the server's upgrader code is
 * higher. StartUpgradeProcess backs up the app, launches the upgrader with a pipe-joined argument
 * string and exits.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenvoVel;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        // start upger exe
        private void StartUpgradeProcess()
        {
            // Joins four values with '|' in a fixed order, for example "url|app|ini|ini_", and
            // passes them as the upgrader's single argument string.
            string param = mAppUrl + "|" + mAppName + "|" + mIniName + "|" + mIniName_;

            if (File.Exists(mRunDir + mUpgradeName))
            {
                // Overwrites any earlier backup; unlike the other paths, mAppName has no mRunDir
                // prefix, so it resolves against the current working directory.
                File.Copy(mAppName, mAppBakName, true);
                KillProcess(mUpgradeName);
                System.Diagnostics.Process.Start(mRunDir + mUpgradeName, param);
                // Runs only after the upgrader has started, so the app closes and leaves the
                // upgrade to that process.
                Application_Exit(true);
            }
            else
            {
                MessageBox.Show("升级文件缺失，无法完成版本升级。","提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        // check version info
        private Boolean checkVerInfo()
        {
            Boolean isNewVersion = false;

            if (!Upgrade.Download(mAppUrl, mIniName, mRunDir, mIniName_))
            {
                return isNewVersion;
            }

            string[] ay = File.ReadAllLines(mRunDir + mIniName_);
            // Rejects a server file with fewer than three lines, or whose first line lacks the
            // section name or whose second lacks the app version key.
            if (ay == null || ay.Length < 3 || !ay[0].Contains(INI_VER_SECTION) || !ay[1].Contains(APP_VERCODE_KEY))
            {
                return isNewVersion;
            }

            // Seeding the local file from the server copy makes both upgrader codes equal, so a
            // first run never downloads the upgrader.
            if (!File.Exists(mRunDir + mIniName))
            {
                File.Copy(mRunDir + mIniName_, mRunDir + mIniName, true);
            }

            try
            {
                // ==当前upgrade.exe版本号
                int nCurrUpgradeVerCode = Profile.ReadIntValue(INI_VER_SECTION, UPGRADE_VERCODE_KEY, mRunDir + mIniName);
                // 服务器上upgrade.exe版本号
                int nNewUpgradeVerCode = Profile.ReadIntValue(INI_VER_SECTION, UPGRADE_VERCODE_KEY, mRunDir + mIniName_);

                // For example, local code 3 and server code 4 downloads the upgrader and records 4
                // and the server's version name locally.
                if (nCurrUpgradeVerCode < nNewUpgradeVerCode)
                {
                    // update new version upgrade.exe
                    Upgrade.Download(mUpgradeExeUrl, mUpgradeName, mRunDir, mUpgradeName);
                    Profile.WriteIntValue(INI_VER_SECTION, UPGRADE_VERCODE_KEY, nNewUpgradeVerCode, mRunDir + mIniName);
                    Profile.WriteStringValue(INI_VER_SECTION, UPGRADE_VERNAME_KEY, Profile.ReadStringValue(INI_VER_SECTION, UPGRADE_VERNAME_KEY, mRunDir + mIniName_), mRunDir + mIniName);
                }

                UInt32 nCurrVerCode = (UInt32)SW_VER_CODE;
                // A negative code makes Convert.ToUInt32 throw an OverflowException; the empty
                // catch then returns false.
                UInt32 nNewVerCode = Convert.ToUInt32(Profile.ReadIntValue(INI_VER_SECTION, APP_VERCODE_KEY, mRunDir + mIniName_));

                // For example, SW_VER_CODE 10 and a server code of 11 reports a new version.
                if (nCurrVerCode < nNewVerCode)
                {
                    isNewVersion = true;   
                } 
            }
            catch {  }

            return isNewVersion;
        }

        private void verTimer_Tick(object sender, EventArgs e)  // check version 
        {
            // Stopped so that no tick fires while the blocking downloads run; it restarts at
            // TIMER_INTERVAL, which may differ from the first delay.
            verTimer.Stop();
            if (!File.Exists(mRunDir + "MathNet.Numerics.dll"))
            {
                Upgrade.Download(mAppUrl, "MathNet.Numerics.dll", mRunDir, "MathNet.Numerics.dll");
            }

            if (checkVerInfo())
            {
                string NewVersionCode = Profile.ReadStringValue(INI_VER_SECTION, APP_VERNAME_KEY, mRunDir + mIniName_);
                UpdateFormTitle("Calibration Tool   V1.7.0（发现新版本 V" + NewVersionCode + "）", true);
            }
            else
            {
                UpdateFormTitle("Calibration Tool   V1.7.0", false);
            }

            verTimer.Interval = TIMER_INTERVAL;
            verTimer.Start();
        }

        private void CheckVer_Click()
        {
            String strTips = "";
            WaitDlg Wt = new WaitDlg("检查版本...");
            Wt.Wait_Start(Wt);
            if (checkVerInfo())
            {
                // Release notes are appended to the prompt only when their download succeeds;
                // otherwise strTips stays empty.
                if (Upgrade.Download(mAppUrl, mUpdateInfoName, mRunDir, mUpdateInfoName))
                {
                    strTips = System.IO.File.ReadAllText(mRunDir + mUpdateInfoName);
                }
                // The wait dialog is closed in both branches before any message box appears.
                Wt.Wait_End();

                string NewVersionCode = Profile.ReadStringValue(INI_VER_SECTION, APP_VERNAME_KEY, mRunDir + mIniName_);

                if (DialogResult.Yes == MessageBox.Show("发现新版本，是否立即升级？ (V" + NewVersionCode + ")\r\n" + strTips, "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    StartUpgradeProcess();
                }
            }
            else
            {
                Wt.Wait_End();
                // Lets the user run the upgrader even when the server code is not higher.
                if (DialogResult.Yes == MessageBox.Show("未检测到新版，是否强制升级？ \r\n", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    StartUpgradeProcess();
                }
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created no components, so it is disposed only
            // when present.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
