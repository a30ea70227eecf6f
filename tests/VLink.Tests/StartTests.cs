/*
 * Starts the program in its demo mode and checks the startup state and the exit menu. The first
 * test expects a demo start to turn on simulation for every instrument and to mark the title. The
 * second expects the exit item to ask once and to close the form only on Yes.
 */
using System.Linq;
using System.Windows.Forms;
using FenvoVel;
using Xunit;

namespace VLink.Tests
{
    public class StartTests
    {
        [Fact]
        public void UnregisteredCopyStartsAsTheDemoWithEveryDeviceSimulated()
        {
            // Two flags are cleared first, so the assertion shows that the start sets them.
            PubData.DebugEn.bHart = PubData.DebugEn.bPresGen = false;
            global::VLink.VLink form = Dialogs.StartDemo();
            try
            {
                Assert.True(PubData.DebugEn.bHart && PubData.DebugEn.bPresGen && PubData.DebugEn.bTempBox && PubData.DebugEn.bAmmeter && PubData.DebugEn.bCtrlBoard);
                Assert.EndsWith("【仿真模式】", form.Text);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ExitFromTheMenuAsksAndNoKeepsTheProgramRunning()
        {
            global::VLink.VLink form = Dialogs.StartDemo();
            try
            {
                form.Show();
                // Walks the tool strips of each top-level control down to their menu items and
                // takes the first drop-down entry titled 退出程序.
                ToolStripItem exit = form.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<ToolStrip>()).SelectMany(s => s.Items.OfType<ToolStripMenuItem>())
                    .SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Text == "退出程序");
                // Dialogs is given the caption and the reply; the test expects exactly one
                // question to be recorded in Seen.
                using (Dialogs d = new Dialogs("确定退出", "No"))
                {
                    exit.PerformClick();
                    Assert.Equal(new[] { "确定退出吗？" }, d.Seen);
                }
                Assert.True(form.Visible && !form.IsDisposed);

                using (Dialogs d = new Dialogs("确定退出", "Yes"))
                {
                    exit.PerformClick();
                }
                Assert.True(form.IsDisposed);
            }
            finally
            {
                // Also runs after the Yes path has disposed the form; calling Dispose again on a
                // disposed form does nothing.
                form.Dispose();
            }
        }
    }
}
