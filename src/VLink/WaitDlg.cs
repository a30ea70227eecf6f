/*
 * Shows a small waiting form with an animated label from a background thread. Wait_Start runs
 * Wait_Thread on a background thread, and that thread shows the form and polls about every 100 ms.
 * Each poll calls Wait_Cartoon, which copies mTitle into the label and closes the form once
 * waitExit is set. Wait_UpdateTitle changes the text that the next poll displays. Wait_End sets
 * waitExit and blocks until the thread finishes, so Wait_Start must have run first.
 */
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace VLink
{
    public class WaitDlg : XtraForm
    {
        public String mTitle;
        private Thread waitThread = null;
        public bool waitExit = false;
        private System.ComponentModel.IContainer components = null;
        public WaitDlg(string showText = "加载配置...")
        {
            InitializeComponent();
            mTitle = showText;
            label_gif.Text = showText;
        }




        /// <summary>
        /// Blocks the caller in 120 ms sleeps until the wait thread exits; waitThread is null
        /// unless Wait_Start ran.
        /// </summary>
        public void Wait_End()
        {
            waitExit = true;
            while (waitThread.IsAlive)
            {
                System.Threading.Thread.Sleep(120);
            }
        }

        public void Wait_Start(WaitDlg obj)
        {
            // obj is both the delegate target and the thread argument; IsBackground keeps this
            // thread from holding the process open.
            waitThread = new System.Threading.Thread(new ParameterizedThreadStart(obj.Wait_Thread));
            waitThread.IsBackground = true;
            waitThread.Start(obj);
        }

        public void Wait_UpdateTitle(String title)
        {
            mTitle = title;
        }
        /// <summary>
        /// Returns true only when this call closed the form. When it marshals through Invoke, the
        /// marshalled result is discarded and false is returned.
        /// </summary>
        public bool Wait_Cartoon(Object obj)
        {
            bool bClosed = false;
            WaitDlg dlg = (WaitDlg)obj;
            if (dlg.label_gif.InvokeRequired)
            {
                waitingFunc func = dlg.Wait_Cartoon;
                dlg.Invoke(func, new object[] { dlg });//使用主线程去调用
            }
            else
            {
                label_gif.Text = mTitle;
                dlg.label_gif.Refresh();
                if (dlg.waitExit)
                {
                    dlg.Close();
                    bClosed = true;
                }
            }
            return bClosed;
        }

        /// <summary>
        /// Show is called on this thread, so the thread owns the form. DoEvents pumps its messages
        /// because no Application.Run loop exists here.
        /// </summary>
        public void Wait_Thread(Object obj)
        {
            WaitDlg dlg = (WaitDlg)obj; //拿到调用窗口
            dlg.Show();//加载waiting form  
            while (true)
            {
                if (Wait_Cartoon(obj))
                {
                    break;
                }
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }

        }

        /// <summary>
        /// Signature that matches Wait_Cartoon so it can be passed to Invoke.
        /// </summary>
        public delegate bool waitingFunc(Object obj);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitDlg));
            this.label_gif = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_gif
            // 
            this.label_gif.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_gif.BackColor = System.Drawing.Color.White;
            this.label_gif.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.label_gif.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label_gif.Image = global::VLink.Properties.Resources.waiting;
            this.label_gif.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label_gif.Location = new System.Drawing.Point(0, 1);
            this.label_gif.Margin = new System.Windows.Forms.Padding(0);
            this.label_gif.Name = "label_gif";
            this.label_gif.Size = new System.Drawing.Size(128, 98);
            this.label_gif.TabIndex = 3;
            this.label_gif.Text = "加载配置...";
            this.label_gif.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // WaitDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(128, 101);
            this.ControlBox = false;
            this.Controls.Add(this.label_gif);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(144, 159);
            this.MinimizeBox = false;
            this.Name = "WaitDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
        public System.Windows.Forms.Label label_gif;
    }
}
