/*
 * Shows four live charts on tabs of one window and lets any thread feed or clear them. Each public
 * Draw method takes one sample, moves itself to the UI thread when called from elsewhere, and
 * appends the sample to its plot, using a per-channel last-sample time to measure the gap since
 * the previous sample. A plot's first two samples fix its start time and step. The mouse-click
 * handlers then reuse that start and step to turn a click position into a cursor X value. The
 * public Clear methods and the clear buttons empty a plot, and once a plot's history is empty its
 * next sample sets the start time again.
 */
namespace VLink
{
    using DevExpress.XtraBars.Navigation;
    using DevExpress.XtraEditors;
    using NationalInstruments.UI;
    using NationalInstruments.UI.WindowsForms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class Curve : XtraForm
    {
        /// <summary>
        /// Time the previous AO sample was drawn. Like its three siblings, it is set only here in
        /// the constructor and by its Draw method, so clearing a plot does not reset it.
        /// </summary>
        private DateTime mAoLastDateTime;
        private IContainer components;
        private DateTime mPadLastDateTime;
        private DateTime mTadLastDateTime;
        private DateTime mTempLastDateTime;

        public Curve()
        {
            this.InitializeComponent();
            // Seeded with a fixed past date, so the first span measured by each Draw method is
            // very large. That span reaches only the first PlotYAppend, because DefaultIncrement
            // comes from the second sample.
            this.mAoLastDateTime = new DateTime(0x7b2, 1, 1, 0, 0, 0, 0);
            this.mPadLastDateTime = new DateTime(0x7b2, 1, 1, 0, 0, 0, 0);
            this.mTadLastDateTime = new DateTime(0x7b2, 1, 1, 0, 0, 0, 0);
            this.mTempLastDateTime = new DateTime(0x7b2, 1, 1, 0, 0, 0, 0);
        }

        private void btnCurveAoClear_Click(object sender, EventArgs e)
        {
            this.curveAO.ClearData();
        }

        private void btnCurvePadcClear_Click(object sender, EventArgs e)
        {
            this.curvePadc.ClearData();
        }

        private void btnCurveTadcClear_Click(object sender, EventArgs e)
        {
            this.curveTadc.ClearData();
        }

        private void btnCurveTempboxClear_Click(object sender, EventArgs e)
        {
            this.curveTempbox.ClearData();
        }

        /// <summary>
        /// Callable from any thread. Off the UI thread it queues itself with BeginInvoke and
        /// returns at once, so the clear runs later on the UI thread rather than before this call
        /// returns.
        /// </summary>
        public void ClearCurveAO()
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ClearCurveDelegate(this.ClearCurveAO));
            }
            else
            {
                this.curveAO.ClearData();
            }
        }

        /// <summary>
        /// Same marshalling as ClearCurveAO, for the PAD plot.
        /// </summary>
        public void ClearCurvePAD()
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ClearCurveDelegate(this.ClearCurvePAD));
            }
            else
            {
                this.curvePadc.ClearData();
            }
        }

        public void ClearCurveTAD()
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ClearCurveDelegate(this.ClearCurveTAD));
            }
            else
            {
                this.curveTadc.ClearData();
            }
        }

        public void ClearCurveTempbox()
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ClearCurveDelegate(this.ClearCurveTempbox));
            }
            else
            {
                this.curveTempbox.ClearData();
            }
        }

        /// <summary>
        /// Keeps the panel filling the client area below the title label. For example, a 22-pixel
        /// title in an 800 by 600 client area gives a panel at top 22, 800 wide and 578 high.
        /// </summary>
        private void Curve_Resize(object sender, EventArgs e)
        {
            this.curvePanel.Left = 0;
            this.curvePanel.Width = base.ClientSize.Width;
            this.curvePanel.Top = this.curveTitle.Height;
            this.curvePanel.Height = base.ClientSize.Height - this.curveTitle.Height;
        }

        /// <summary>
        /// The X axis comes from timing. The first sample into an empty plot sets DefaultStart to
        /// seconds since midnight, and the second sets DefaultIncrement to the gap between the two;
        /// later gaps go only to PlotYAppend. For example, samples at 10:00:00.0 and 10:00:00.5
        /// give DefaultStart 36000 and DefaultIncrement 0.5.
        /// </summary>
        public void DrawCurveAO(double value)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new DrawCurveDelegate(this.DrawCurveAO), new object[] { value });
            }
            else
            {
                // The gap is measured before the field is updated. DateTime.Now is read again on
                // the next line, so the stored time can be slightly later than the one used for
                // this span.
                TimeSpan span = DateTime.Now - this.mAoLastDateTime;
                this.mAoLastDateTime = DateTime.Now;
                if (this.curveAO.HistoryCount == 0)
                {
                    this.curveAO.DefaultStart = DateTime.Now.TimeOfDay.TotalSeconds;
                }
                else if (this.curveAO.HistoryCount == 1)
                {
                    this.curveAO.DefaultIncrement = span.TotalSeconds;
                }
                this.curveAO.PlotYAppend(value, span);
            }
        }

        /// <summary>
        /// Same timing scheme as DrawCurveAO, using its own last-sample field and plot.
        /// </summary>
        public void DrawCurvePAD(double value)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new DrawCurveDelegate(this.DrawCurvePAD), new object[] { value });
            }
            else
            {
                TimeSpan span = DateTime.Now - this.mPadLastDateTime;
                this.mPadLastDateTime = DateTime.Now;
                if (this.curvePadc.HistoryCount == 0)
                {
                    this.curvePadc.DefaultStart = DateTime.Now.TimeOfDay.TotalSeconds;
                }
                else if (this.curvePadc.HistoryCount == 1)
                {
                    this.curvePadc.DefaultIncrement = span.TotalSeconds;
                }
                this.curvePadc.PlotYAppend(value, span);
            }
        }

        /// <summary>
        /// Same timing scheme as DrawCurveAO, for the TAD plot.
        /// </summary>
        public void DrawCurveTAD(double value)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new DrawCurveDelegate(this.DrawCurveTAD), new object[] { value });
            }
            else
            {
                TimeSpan span = DateTime.Now - this.mTadLastDateTime;
                this.mTadLastDateTime = DateTime.Now;
                if (this.curveTadc.HistoryCount == 0)
                {
                    this.curveTadc.DefaultStart = DateTime.Now.TimeOfDay.TotalSeconds;
                }
                else if (this.curveTadc.HistoryCount == 1)
                {
                    this.curveTadc.DefaultIncrement = span.TotalSeconds;
                }
                this.curveTadc.PlotYAppend(value, span);
            }
        }

        /// <summary>
        /// Same timing scheme as DrawCurveAO, for the temperature-box plot.
        /// </summary>
        public void DrawCurveTempbox(double value)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new DrawCurveDelegate(this.DrawCurveTempbox), new object[] { value });
            }
            else
            {
                TimeSpan span = DateTime.Now - this.mTempLastDateTime;
                this.mTempLastDateTime = DateTime.Now;
                if (this.curveTempbox.HistoryCount == 0)
                {
                    this.curveTempbox.DefaultStart = DateTime.Now.TimeOfDay.TotalSeconds;
                }
                else if (this.curveTempbox.HistoryCount == 1)
                {
                    this.curveTempbox.DefaultIncrement = span.TotalSeconds;
                }
                this.curveTempbox.PlotYAppend(value, span);
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds four matching tab pages, each holding a clear button and a graph with one plot,
        /// one hidden yellow cursor and its own axes. Each plot keeps a bounded history, and every
        /// X axis labels its values as HH:mm:ss. Only the first graph enables zooming, panning and
        /// cursor dragging. The first Y axis is fixed at 0 to 24, the second starts at -50 to 50,
        /// and the other two keep library defaults.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Curve));
            this.curveTitle = new System.Windows.Forms.Label();
            this.curvePanel = new System.Windows.Forms.Panel();
            this.tabCurve = new DevExpress.XtraBars.Navigation.TabPane();
            this.tabNavigationPage1 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.btnCurveAoClear = new System.Windows.Forms.Button();
            this.waveformGraph1 = new NationalInstruments.UI.WindowsForms.WaveformGraph();
            this.xyCursor1 = new NationalInstruments.UI.XYCursor();
            this.curveAO = new NationalInstruments.UI.WaveformPlot();
            this.xAxis1 = new NationalInstruments.UI.XAxis();
            this.yAxis1 = new NationalInstruments.UI.YAxis();
            this.tabNavigationPage2 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.btnCurvePadcClear = new System.Windows.Forms.Button();
            this.waveformGraph2 = new NationalInstruments.UI.WindowsForms.WaveformGraph();
            this.xyCursor2 = new NationalInstruments.UI.XYCursor();
            this.curvePadc = new NationalInstruments.UI.WaveformPlot();
            this.xAxis2 = new NationalInstruments.UI.XAxis();
            this.yAxis2 = new NationalInstruments.UI.YAxis();
            this.tabNavigationPage3 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.btnCurveTadcClear = new System.Windows.Forms.Button();
            this.waveformGraph3 = new NationalInstruments.UI.WindowsForms.WaveformGraph();
            this.xyCursor3 = new NationalInstruments.UI.XYCursor();
            this.curveTadc = new NationalInstruments.UI.WaveformPlot();
            this.xAxis3 = new NationalInstruments.UI.XAxis();
            this.yAxis3 = new NationalInstruments.UI.YAxis();
            this.tabNavigationPage4 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.btnCurveTempboxClear = new System.Windows.Forms.Button();
            this.waveformGraph4 = new NationalInstruments.UI.WindowsForms.WaveformGraph();
            this.xyCursor4 = new NationalInstruments.UI.XYCursor();
            this.curveTempbox = new NationalInstruments.UI.WaveformPlot();
            this.xAxis4 = new NationalInstruments.UI.XAxis();
            this.yAxis4 = new NationalInstruments.UI.YAxis();
            this.curvePanel.SuspendLayout();
            this.tabCurve.BeginInit();
            this.tabCurve.SuspendLayout();
            this.tabNavigationPage1.SuspendLayout();
            this.waveformGraph1.BeginInit();
            this.xyCursor1.BeginInit();
            this.tabNavigationPage2.SuspendLayout();
            this.waveformGraph2.BeginInit();
            this.xyCursor2.BeginInit();
            this.tabNavigationPage3.SuspendLayout();
            this.waveformGraph3.BeginInit();
            this.xyCursor3.BeginInit();
            this.tabNavigationPage4.SuspendLayout();
            this.waveformGraph4.BeginInit();
            this.xyCursor4.BeginInit();
            base.SuspendLayout();
            this.curveTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.curveTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.curveTitle.Location = new System.Drawing.Point(0, 0);
            this.curveTitle.Name = "curveTitle";
            this.curveTitle.Size = new System.Drawing.Size(0x3ec, 0x16);
            this.curveTitle.TabIndex = 11;
            this.curveTitle.Text = "实时曲线  ";
            this.curveTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.curvePanel.Anchor = AnchorStyles.Top;
            this.curvePanel.Controls.Add(this.tabCurve);
            this.curvePanel.Location = new System.Drawing.Point(2, 0x17);
            this.curvePanel.Name = "curvePanel";
            this.curvePanel.Size = new System.Drawing.Size(0x3e8, 0x17d);
            this.curvePanel.TabIndex = 12;
            this.tabCurve.AllowResize = false;
            this.tabCurve.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | (AnchorStyles.Left | AnchorStyles.Right);
            this.tabCurve.Controls.Add(this.tabNavigationPage1);
            this.tabCurve.Controls.Add(this.tabNavigationPage2);
            this.tabCurve.Controls.Add(this.tabNavigationPage3);
            this.tabCurve.Controls.Add(this.tabNavigationPage4);
            this.tabCurve.Location = new System.Drawing.Point(3, 3);
            this.tabCurve.Name = "tabCurve";
            this.tabCurve.Pages.AddRange(new NavigationPageBase[] { this.tabNavigationPage1, this.tabNavigationPage2, this.tabNavigationPage3, this.tabNavigationPage4 });
            this.tabCurve.RegularSize = new System.Drawing.Size(0x3e5, 0x177);
            this.tabCurve.SelectedPage = this.tabNavigationPage1;
            this.tabCurve.Size = new System.Drawing.Size(0x3e5, 0x177);
            this.tabCurve.TabIndex = 13;
            this.tabNavigationPage1.Caption = "CH1-电流";
            this.tabNavigationPage1.Controls.Add(this.btnCurveAoClear);
            this.tabNavigationPage1.Controls.Add(this.waveformGraph1);
            this.tabNavigationPage1.Name = "tabNavigationPage1";
            this.tabNavigationPage1.Size = new System.Drawing.Size(0x3d3, 0x149);
            this.btnCurveAoClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCurveAoClear.Location = new System.Drawing.Point(0x386, 14);
            this.btnCurveAoClear.Name = "btnCurveAoClear";
            this.btnCurveAoClear.Size = new System.Drawing.Size(0x41, 0x1d);
            this.btnCurveAoClear.TabIndex = 1;
            this.btnCurveAoClear.Text = "清除";
            this.btnCurveAoClear.UseVisualStyleBackColor = true;
            this.btnCurveAoClear.Click += new System.EventHandler(this.btnCurveAoClear_Click);
            this.waveformGraph1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | (AnchorStyles.Left | AnchorStyles.Right);
            this.waveformGraph1.Cursors.AddRange(new NationalInstruments.UI.XYCursor[] { this.xyCursor1 });
            this.waveformGraph1.InteractionMode = (NationalInstruments.UI.GraphInteractionModes.ZoomX | NationalInstruments.UI.GraphInteractionModes.ZoomY | NationalInstruments.UI.GraphInteractionModes.ZoomAroundPoint | NationalInstruments.UI.GraphInteractionModes.PanX) | (NationalInstruments.UI.GraphInteractionModes.PanY | NationalInstruments.UI.GraphInteractionModes.DragCursor | NationalInstruments.UI.GraphInteractionModes.DragAnnotationCaption | NationalInstruments.UI.GraphInteractionModes.EditRange);
            this.waveformGraph1.Location = new System.Drawing.Point(0, 0);
            this.waveformGraph1.Name = "waveformGraph1";
            this.waveformGraph1.Plots.AddRange(new NationalInstruments.UI.WaveformPlot[] { this.curveAO });
            this.waveformGraph1.Size = new System.Drawing.Size(0x37c, 0x149);
            this.waveformGraph1.TabIndex = 0;
            this.waveformGraph1.UseColorGenerator = true;
            this.waveformGraph1.XAxes.AddRange(new NationalInstruments.UI.XAxis[] { this.xAxis1 });
            this.waveformGraph1.YAxes.AddRange(new NationalInstruments.UI.YAxis[] { this.yAxis1 });
            this.waveformGraph1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.waveformGraph1_MouseClick);
            this.waveformGraph1.MouseLeave += new System.EventHandler(this.waveformGraph1_MouseLeave);
            this.xyCursor1.Color = System.Drawing.Color.Yellow;
            this.xyCursor1.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.xyCursor1.LabelVisible = true;
            this.xyCursor1.LabelYFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "0.######");
            this.xyCursor1.LineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.xyCursor1.Plot = this.curveAO;
            this.xyCursor1.PointSize = new System.Drawing.Size(5, 5);
            this.xyCursor1.Visible = false;
            this.xyCursor1.XPosition = 1.0;
            this.xyCursor1.YPosition = 0.0;
            this.curveAO.HistoryCapacity = 0x186a0;
            this.curveAO.PointSize = new System.Drawing.Size(3, 3);
            this.curveAO.XAxis = this.xAxis1;
            this.curveAO.YAxis = this.yAxis1;
            this.xAxis1.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.DateTime, "HH:mm:ss");
            this.xAxis1.Mode = NationalInstruments.UI.AxisMode.AutoScaleExact;
            this.yAxis1.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F6");
            this.yAxis1.MinorDivisions.GridLineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.yAxis1.MinorDivisions.GridVisible = true;
            this.yAxis1.Mode = NationalInstruments.UI.AxisMode.Fixed;
            this.yAxis1.Range = new NationalInstruments.UI.Range(0.0, 24.0);
            this.tabNavigationPage2.Caption = "CH1-PmV";
            this.tabNavigationPage2.Controls.Add(this.btnCurvePadcClear);
            this.tabNavigationPage2.Controls.Add(this.waveformGraph2);
            this.tabNavigationPage2.Name = "tabNavigationPage2";
            this.tabNavigationPage2.Size = new System.Drawing.Size(0x3d3, 0x149);
            this.btnCurvePadcClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCurvePadcClear.Location = new System.Drawing.Point(0x386, 14);
            this.btnCurvePadcClear.Name = "btnCurvePadcClear";
            this.btnCurvePadcClear.Size = new System.Drawing.Size(0x41, 0x1d);
            this.btnCurvePadcClear.TabIndex = 3;
            this.btnCurvePadcClear.Text = "清除";
            this.btnCurvePadcClear.UseVisualStyleBackColor = true;
            this.btnCurvePadcClear.Click += new System.EventHandler(this.btnCurvePadcClear_Click);
            this.waveformGraph2.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | (AnchorStyles.Left | AnchorStyles.Right);
            this.waveformGraph2.Cursors.AddRange(new NationalInstruments.UI.XYCursor[] { this.xyCursor2 });
            this.waveformGraph2.Location = new System.Drawing.Point(0, 0);
            this.waveformGraph2.Name = "waveformGraph2";
            this.waveformGraph2.Plots.AddRange(new NationalInstruments.UI.WaveformPlot[] { this.curvePadc });
            this.waveformGraph2.Size = new System.Drawing.Size(0x37c, 0x149);
            this.waveformGraph2.TabIndex = 2;
            this.waveformGraph2.UseColorGenerator = true;
            this.waveformGraph2.XAxes.AddRange(new NationalInstruments.UI.XAxis[] { this.xAxis2 });
            this.waveformGraph2.YAxes.AddRange(new NationalInstruments.UI.YAxis[] { this.yAxis2 });
            this.waveformGraph2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.waveformGraph2_MouseClick);
            this.waveformGraph2.MouseLeave += new System.EventHandler(this.waveformGraph2_MouseLeave);
            this.xyCursor2.Color = System.Drawing.Color.Yellow;
            this.xyCursor2.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.xyCursor2.LabelVisible = true;
            this.xyCursor2.LabelYFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "0.###");
            this.xyCursor2.LineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.xyCursor2.Plot = this.curvePadc;
            this.xyCursor2.PointSize = new System.Drawing.Size(5, 5);
            this.xyCursor2.Visible = false;
            this.xyCursor2.XPosition = 1.0;
            this.xyCursor2.YPosition = 0.0;
            this.curvePadc.HistoryCapacity = 0x186a0;
            this.curvePadc.PointSize = new System.Drawing.Size(3, 3);
            this.curvePadc.ToolTipYFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F3");
            this.curvePadc.XAxis = this.xAxis2;
            this.curvePadc.YAxis = this.yAxis2;
            this.xAxis2.InteractionMode = NationalInstruments.UI.ScaleInteractionMode.None;
            this.xAxis2.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.DateTime, "HH:mm:ss");
            this.xAxis2.Mode = NationalInstruments.UI.AxisMode.AutoScaleExact;
            this.yAxis2.EditRangeNumericFormatMode = NationalInstruments.UI.NumericFormatMode.CreateSimpleDoubleMode(3);
            this.yAxis2.InteractionMode = NationalInstruments.UI.ScaleInteractionMode.None;
            this.yAxis2.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F3");
            this.yAxis2.MinorDivisions.GridLineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.yAxis2.MinorDivisions.GridVisible = true;
            this.yAxis2.Range = new NationalInstruments.UI.Range(-50.0, 50.0);
            this.tabNavigationPage3.Caption = "CH1-TmV";
            this.tabNavigationPage3.Controls.Add(this.btnCurveTadcClear);
            this.tabNavigationPage3.Controls.Add(this.waveformGraph3);
            this.tabNavigationPage3.Name = "tabNavigationPage3";
            this.tabNavigationPage3.Size = new System.Drawing.Size(0x3d3, 0x149);
            this.btnCurveTadcClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCurveTadcClear.Location = new System.Drawing.Point(0x386, 14);
            this.btnCurveTadcClear.Name = "btnCurveTadcClear";
            this.btnCurveTadcClear.Size = new System.Drawing.Size(0x41, 0x1d);
            this.btnCurveTadcClear.TabIndex = 5;
            this.btnCurveTadcClear.Text = "清除";
            this.btnCurveTadcClear.UseVisualStyleBackColor = true;
            this.btnCurveTadcClear.Click += new System.EventHandler(this.btnCurveTadcClear_Click);
            this.waveformGraph3.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | (AnchorStyles.Left | AnchorStyles.Right);
            this.waveformGraph3.Cursors.AddRange(new NationalInstruments.UI.XYCursor[] { this.xyCursor3 });
            this.waveformGraph3.Location = new System.Drawing.Point(0, 0);
            this.waveformGraph3.Name = "waveformGraph3";
            this.waveformGraph3.Plots.AddRange(new NationalInstruments.UI.WaveformPlot[] { this.curveTadc });
            this.waveformGraph3.Size = new System.Drawing.Size(0x37c, 0x149);
            this.waveformGraph3.TabIndex = 4;
            this.waveformGraph3.UseColorGenerator = true;
            this.waveformGraph3.XAxes.AddRange(new NationalInstruments.UI.XAxis[] { this.xAxis3 });
            this.waveformGraph3.YAxes.AddRange(new NationalInstruments.UI.YAxis[] { this.yAxis3 });
            this.waveformGraph3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.waveformGraph3_MouseClick);
            this.waveformGraph3.MouseLeave += new System.EventHandler(this.waveformGraph3_MouseLeave);
            this.xyCursor3.Color = System.Drawing.Color.Yellow;
            this.xyCursor3.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.xyCursor3.LabelVisible = true;
            this.xyCursor3.LabelYFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "0.###");
            this.xyCursor3.LineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.xyCursor3.Plot = this.curveTadc;
            this.xyCursor3.PointSize = new System.Drawing.Size(5, 5);
            this.xyCursor3.Visible = false;
            this.xyCursor3.XPosition = 1.0;
            this.xyCursor3.YPosition = 0.0;
            this.curveTadc.HistoryCapacity = 0x186a0;
            this.curveTadc.PointSize = new System.Drawing.Size(3, 3);
            this.curveTadc.ToolTipYFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F3");
            this.curveTadc.XAxis = this.xAxis3;
            this.curveTadc.YAxis = this.yAxis3;
            this.xAxis3.InteractionMode = NationalInstruments.UI.ScaleInteractionMode.None;
            this.xAxis3.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.DateTime, "HH:mm:ss");
            this.xAxis3.Mode = NationalInstruments.UI.AxisMode.AutoScaleExact;
            this.yAxis3.EditRangeNumericFormatMode = NationalInstruments.UI.NumericFormatMode.CreateSimpleDoubleMode(3);
            this.yAxis3.InteractionMode = NationalInstruments.UI.ScaleInteractionMode.None;
            this.yAxis3.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F3");
            this.yAxis3.MinorDivisions.GridLineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.yAxis3.MinorDivisions.GridVisible = true;
            this.tabNavigationPage4.Caption = "温箱";
            this.tabNavigationPage4.Controls.Add(this.btnCurveTempboxClear);
            this.tabNavigationPage4.Controls.Add(this.waveformGraph4);
            this.tabNavigationPage4.Name = "tabNavigationPage4";
            this.tabNavigationPage4.Size = new System.Drawing.Size(0x3d3, 0x149);
            this.btnCurveTempboxClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCurveTempboxClear.Location = new System.Drawing.Point(0x386, 14);
            this.btnCurveTempboxClear.Name = "btnCurveTempboxClear";
            this.btnCurveTempboxClear.Size = new System.Drawing.Size(0x41, 0x1d);
            this.btnCurveTempboxClear.TabIndex = 5;
            this.btnCurveTempboxClear.Text = "清除";
            this.btnCurveTempboxClear.UseVisualStyleBackColor = true;
            this.btnCurveTempboxClear.Click += new System.EventHandler(this.btnCurveTempboxClear_Click);
            this.waveformGraph4.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | (AnchorStyles.Left | AnchorStyles.Right);
            this.waveformGraph4.Cursors.AddRange(new NationalInstruments.UI.XYCursor[] { this.xyCursor4 });
            this.waveformGraph4.Location = new System.Drawing.Point(0, 0);
            this.waveformGraph4.Name = "waveformGraph4";
            this.waveformGraph4.Plots.AddRange(new NationalInstruments.UI.WaveformPlot[] { this.curveTempbox });
            this.waveformGraph4.Size = new System.Drawing.Size(0x37c, 0x149);
            this.waveformGraph4.TabIndex = 4;
            this.waveformGraph4.UseColorGenerator = true;
            this.waveformGraph4.XAxes.AddRange(new NationalInstruments.UI.XAxis[] { this.xAxis4 });
            this.waveformGraph4.YAxes.AddRange(new NationalInstruments.UI.YAxis[] { this.yAxis4 });
            this.waveformGraph4.MouseClick += new System.Windows.Forms.MouseEventHandler(this.waveformGraph4_MouseClick);
            this.waveformGraph4.MouseLeave += new System.EventHandler(this.waveformGraph4_MouseLeave);
            this.xyCursor4.Color = System.Drawing.Color.Yellow;
            this.xyCursor4.HorizontalCrosshairMode = NationalInstruments.UI.CursorCrosshairMode.None;
            this.xyCursor4.LabelVisible = true;
            this.xyCursor4.LabelYFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "0.###");
            this.xyCursor4.LineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.xyCursor4.Plot = this.curveTempbox;
            this.xyCursor4.PointSize = new System.Drawing.Size(5, 5);
            this.xyCursor4.Visible = false;
            this.xyCursor4.XPosition = 1.0;
            this.xyCursor4.YPosition = 0.0;
            this.curveTempbox.HistoryCapacity = 0x186a0;
            this.curveTempbox.PointSize = new System.Drawing.Size(3, 3);
            this.curveTempbox.XAxis = this.xAxis4;
            this.curveTempbox.YAxis = this.yAxis4;
            this.xAxis4.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.DateTime, "HH:mm:ss");
            this.xAxis4.Mode = NationalInstruments.UI.AxisMode.AutoScaleExact;
            this.yAxis4.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F3");
            this.yAxis4.MinorDivisions.GridLineStyle = NationalInstruments.UI.LineStyle.Dot;
            this.yAxis4.MinorDivisions.GridVisible = true;
            base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.AutoScroll = true;
            base.ClientSize = new System.Drawing.Size(0x3ec, 0x196);
            base.Controls.Add(this.curvePanel);
            base.Controls.Add(this.curveTitle);
            base.Icon = (System.Drawing.Icon) resources.GetObject("$this.Icon");
            base.MinimizeBox = false;
            base.Name = "Curve";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "实时曲线";
            base.Resize += new System.EventHandler(this.Curve_Resize);
            this.curvePanel.ResumeLayout(false);
            this.tabCurve.EndInit();
            this.tabCurve.ResumeLayout(false);
            this.tabNavigationPage1.ResumeLayout(false);
            this.waveformGraph1.EndInit();
            this.xyCursor1.EndInit();
            this.tabNavigationPage2.ResumeLayout(false);
            this.waveformGraph2.EndInit();
            this.xyCursor2.EndInit();
            this.tabNavigationPage3.ResumeLayout(false);
            this.waveformGraph3.EndInit();
            this.xyCursor3.EndInit();
            this.tabNavigationPage4.ResumeLayout(false);
            this.waveformGraph4.EndInit();
            this.xyCursor4.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Places the cursor at the X value matching the click, assuming evenly spaced samples
        /// across the whole graph width. For example, DefaultStart 36000, width 800, a click at X
        /// 200, 40 samples and increment 0.5 give 36000 + 0.25 × 40 × 0.5 = 36005. Only a hidden
        /// cursor is moved, so later clicks leave it in place until the mouse leaves.
        /// </summary>
        private void waveformGraph1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.xyCursor1.Visible && (this.curveAO.HistoryCount > 0))
            {
                this.xyCursor1.XPosition = this.curveAO.DefaultStart + (((((float) e.X) / ((float) this.waveformGraph1.Width)) * this.curveAO.HistoryCount) * this.curveAO.DefaultIncrement);
                this.xyCursor1.Visible = true;
            }
        }

        /// <summary>
        /// Hiding the cursor is what allows the next click to place it again.
        /// </summary>
        private void waveformGraph1_MouseLeave(object sender, EventArgs e)
        {
            this.xyCursor1.Visible = false;
        }

        /// <summary>
        /// Same click-to-X mapping as waveformGraph1_MouseClick, for the PAD plot.
        /// </summary>
        private void waveformGraph2_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.xyCursor2.Visible && (this.curvePadc.HistoryCount > 0))
            {
                this.xyCursor2.XPosition = this.curvePadc.DefaultStart + (((((float) e.X) / ((float) this.waveformGraph2.Width)) * this.curvePadc.HistoryCount) * this.curvePadc.DefaultIncrement);
                this.xyCursor2.Visible = true;
            }
        }

        private void waveformGraph2_MouseLeave(object sender, EventArgs e)
        {
            this.xyCursor2.Visible = false;
        }

        /// <summary>
        /// Same click-to-X mapping as waveformGraph1_MouseClick, for the TAD plot.
        /// </summary>
        private void waveformGraph3_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.xyCursor3.Visible && (this.curveTadc.HistoryCount > 0))
            {
                this.xyCursor3.XPosition = this.curveTadc.DefaultStart + (((((float) e.X) / ((float) this.waveformGraph3.Width)) * this.curveTadc.HistoryCount) * this.curveTadc.DefaultIncrement);
                this.xyCursor3.Visible = true;
            }
        }

        private void waveformGraph3_MouseLeave(object sender, EventArgs e)
        {
            this.xyCursor3.Visible = false;
        }

        /// <summary>
        /// Same click-to-X mapping as waveformGraph1_MouseClick, for the temperature-box plot.
        /// </summary>
        private void waveformGraph4_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.xyCursor4.Visible && (this.curveTempbox.HistoryCount > 0))
            {
                this.xyCursor4.XPosition = this.curveTempbox.DefaultStart + (((((float) e.X) / ((float) this.waveformGraph4.Width)) * this.curveTempbox.HistoryCount) * this.curveTempbox.DefaultIncrement);
                this.xyCursor4.Visible = true;
            }
        }

        private void waveformGraph4_MouseLeave(object sender, EventArgs e)
        {
            this.xyCursor4.Visible = false;
        }

        /// <summary>
        /// These three are public, unlike the other controls, so code outside the form can reach
        /// the title, panel and tab pane directly.
        /// </summary>
        public System.Windows.Forms.Label curveTitle;
        public System.Windows.Forms.Panel curvePanel;
        public DevExpress.XtraBars.Navigation.TabPane tabCurve;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage1;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage2;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage3;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage4;
        private NationalInstruments.UI.WindowsForms.WaveformGraph waveformGraph1;
        private NationalInstruments.UI.WaveformPlot curveAO;
        private NationalInstruments.UI.XAxis xAxis1;
        private NationalInstruments.UI.YAxis yAxis1;
        private System.Windows.Forms.Button btnCurveAoClear;
        private NationalInstruments.UI.XYCursor xyCursor1;
        private System.Windows.Forms.Button btnCurvePadcClear;
        private NationalInstruments.UI.WindowsForms.WaveformGraph waveformGraph2;
        private NationalInstruments.UI.XYCursor xyCursor2;
        private NationalInstruments.UI.WaveformPlot curvePadc;
        private NationalInstruments.UI.XAxis xAxis2;
        private NationalInstruments.UI.YAxis yAxis2;
        private System.Windows.Forms.Button btnCurveTadcClear;
        private NationalInstruments.UI.WindowsForms.WaveformGraph waveformGraph3;
        private NationalInstruments.UI.XYCursor xyCursor3;
        private NationalInstruments.UI.WaveformPlot curveTadc;
        private NationalInstruments.UI.XAxis xAxis3;
        private NationalInstruments.UI.YAxis yAxis3;
        private System.Windows.Forms.Button btnCurveTempboxClear;
        private NationalInstruments.UI.WindowsForms.WaveformGraph waveformGraph4;
        private NationalInstruments.UI.XYCursor xyCursor4;
        private NationalInstruments.UI.WaveformPlot curveTempbox;
        private NationalInstruments.UI.XAxis xAxis4;
        private NationalInstruments.UI.YAxis yAxis4;

        /// <summary>
        /// Signatures used to queue the Clear and Draw methods back onto the UI thread through
        /// BeginInvoke.
        /// </summary>
        public delegate void ClearCurveDelegate();

        public delegate void DrawCurveDelegate(double value);
    }
}
