/*
 * Starts the WinForms application. It sets the default rendering, registers the DevExpress bonus
 * skins and applies the "DevExpress Style" skin. It then shows the Login dialog modally, and only
 * if login.mRet is true does it run the VLink main form with the role type and simulation flag
 * that Login collected. Two private helpers can find another process with the same name and post a
 * thread message to it.
 */
using System;
using System.Windows.Forms;

namespace VLink
{
    static class Program
    {

        /// <summary>
        /// Win32 PostThreadMessage places a message in the queue of the thread with the given id
        /// and returns without waiting; it returns false if the post fails.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]

        public static extern bool PostThreadMessage(int threadId, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it precedes the Login
            // dialog; otherwise WinForms throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);

            // Skins are registered and applied before Login is constructed, so both Login and the
            // main form pick up the chosen style.
            DevExpress.UserSkins.BonusSkins.Register();
            DevExpress.Skins.SkinManager.EnableFormSkins();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle("DevExpress Style");

            Login login = new Login();
            // ShowDialog blocks until Login closes, so mRet, mRoleType and mBSimulation are read
            // only after the user finishes there.
            login.ShowDialog();
            if (login.mRet)
            {
                // The message loop lasts as long as this form; if login failed, Main simply
                // returns and the process exits.
                Application.Run(new VLink(login.mRoleType, login.mBSimulation));
            }
            
        }
        /// <summary>
        /// Returns the first process with this process name and a different Id, provided the path
        /// test passes, or null when none matches.
        /// </summary>
        private static System.Diagnostics.Process RunningInstance()
        {
            System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(current.ProcessName);

            //遍历与当前进程名称相同的进程列表 
            foreach (System.Diagnostics.Process process in processes)
            {
                //如果实例已经存在则忽略当前进程 
                if (process.Id != current.Id)
                {
                    // The assembly path is normalised from forward slashes to backslashes so that
                    // it can equal the Windows path from MainModule.FileName of the current
                    // process.
                    if (System.Reflection.Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == current.MainModule.FileName)
                    {
                        //返回已经存在的进程
                        return process;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 关闭已经存在的进程
        /// </summary>
        /// <param name="instance">已存在的进程</param>
        private static void HandleRunningInstance(System.Diagnostics.Process instance)
        {

            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(instance.ProcessName);
            System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
            int threadID = 0;
            if (processes.Length > 0)
            {
                // The target is the first listed process unless that is the current one, in which
                // case it is the second; for example, a list [current, other] picks the first
                // thread of "other".
                if (processes[0].Id == current.Id)
                {
                    //当前进程是第一个进程,则其他进程已启动
                    threadID = System.Diagnostics.Process.GetProcessById(processes[1].Id).Threads[0].Id;
                }
                else
                {
                    //当前进程是后启动的
                    threadID = System.Diagnostics.Process.GetProcessById(processes[0].Id).Threads[0].Id;

                }

                // Posts message 0xCC00 with zero parameters to that process's first thread.
                PostThreadMessage(threadID, 0xCC00, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
