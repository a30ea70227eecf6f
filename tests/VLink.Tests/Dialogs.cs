using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace VLink.Tests
{
    /// <summary>
    /// Answers the program's message boxes as a person would, while a test waits in a modal loop
    /// on the UI thread: a box whose text holds a rule's key gets that rule's button, any other
    /// box its first button. Answered texts are kept for the test to check.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer mTimer = new Timer { Interval = 100 };
        public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();

        public Dialogs(params string[] keyThenButton)
        {
            mTimer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    string text = (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    Button[] buttons = f.Controls.OfType<Button>().ToArray();
                    string want = null;
                    for (int i = 0; i + 1 < keyThenButton.Length; i += 2)
                    {
                        if (text.Contains(keyThenButton[i])) { want = keyThenButton[i + 1]; break; }
                    }
                    Seen.Add(text);
                    (buttons.FirstOrDefault(b => b.Text == want) ?? buttons[0]).PerformClick();
                }
            };
            mTimer.Start();
        }

        /// <summary>
        /// The main form as Program starts it after a login, in the demo: the licence prompt is
        /// answered No (run the demo), since no licence key exists here.
        /// </summary>
        public static global::VLink.VLink StartDemo(byte role = 1)
        {
            using (new Dialogs("软件未注册", "No"))
            {
                return new global::VLink.VLink(role, false);
            }
        }

        public static void Pump(Func<bool> done, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }
}
