// Stand-in for National Instruments Measurement Studio UI (NationalInstruments.UI.WindowsForms):
// a WinForms waveform graph drawn with GDI+. It shows its plots against the first X and Y axis,
// the Y minor grid, and the visible cursors; zooming, panning and dragging are not done.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace NationalInstruments.UI.WindowsForms
{
    public class WaveformPlotCollection : Collection<WaveformPlot>
    {
        private readonly Control mGraph;

        internal WaveformPlotCollection(Control graph)
        {
            mGraph = graph;
        }

        public void AddRange(WaveformPlot[] p)
        {
            foreach (WaveformPlot plot in p)
            {
                plot.Graph = mGraph;
                Add(plot);
            }
        }
    }

    public class XYCursorCollection : Collection<XYCursor>
    {
        private readonly Control mGraph;

        internal XYCursorCollection(Control graph)
        {
            mGraph = graph;
        }

        public void AddRange(XYCursor[] c)
        {
            foreach (XYCursor cursor in c)
            {
                cursor.Graph = mGraph;
                Add(cursor);
            }
        }
    }

    public class XAxisCollection : List<XAxis>
    {
    }

    public class YAxisCollection : List<YAxis>
    {
    }

    public class WaveformGraph : Control, ISupportInitialize
    {
        private static readonly Color[] sColors = { Color.Red, Color.Lime, Color.DeepSkyBlue, Color.Orange, Color.Magenta };

        public WaveformGraph()
        {
            Plots = new WaveformPlotCollection(this);
            Cursors = new XYCursorCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public WaveformPlotCollection Plots { get; private set; }

        public XYCursorCollection Cursors { get; private set; }

        public XAxisCollection XAxes { get; } = new XAxisCollection();

        public YAxisCollection YAxes { get; } = new YAxisCollection();

        public GraphInteractionModes InteractionMode { get; set; }

        /// <summary>
        /// Each plot gets its own colour from a fixed list; otherwise all plots are white.
        /// </summary>
        public bool UseColorGenerator { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (XAxes.Count == 0 || YAxes.Count == 0)
            {
                return;
            }
            Graphics g = e.Graphics;
            XAxis xAxis = XAxes[0];
            YAxis yAxis = YAxes[0];
            // A plot assigned to a different axis is left out of the scaling here yet is still
            // drawn against the first axes below, whereas Measurement Studio scales and draws each
            // plot against its own axes.
            Range xRange = xAxis.Scale(Plots.Where(p => (p.XAxis ?? xAxis) == xAxis).SelectMany(p => p.Points).Select(p => p.X));
            Range yRange = yAxis.Scale(Plots.Where(p => (p.YAxis ?? yAxis) == yAxis).SelectMany(p => p.Points).Select(p => p.Y));
            double[] xTicks = Ticks(xRange);
            double[] yTicks = Ticks(yRange);

            float labelWidth = yTicks.Max(v => g.MeasureString(yAxis.MajorDivisions.LabelFormat.Format(v), Font).Width);
            float xLabelWidth = g.MeasureString(xAxis.MajorDivisions.LabelFormat.Format(xRange.Maximum), Font).Width;
            RectangleF area = RectangleF.FromLTRB(labelWidth + 8, Font.Height, Width - xLabelWidth / 2 - 4, Height - Font.Height - 8);
            if (area.Width < 2 || area.Height < 2)
            {
                return;
            }
            Func<double, float> px = v => area.Left + (float)((v - xRange.Minimum) / (xRange.Maximum - xRange.Minimum) * area.Width);
            Func<double, float> py = v => area.Bottom - (float)((v - yRange.Minimum) / (yRange.Maximum - yRange.Minimum) * area.Height);

            g.FillRectangle(Brushes.Black, area);
            using (Pen grid = new Pen(Color.DimGray))
            using (Brush text = new SolidBrush(ForeColor))
            {
                if (yAxis.MinorDivisions.GridVisible && yTicks.Length > 1)
                {
                    grid.DashStyle = yAxis.MinorDivisions.GridLineStyle?.Dash ?? DashStyle.Solid;
                    double minor = (yTicks[1] - yTicks[0]) / 5;
                    for (double v = yTicks[0] - 4 * minor; v <= yRange.Maximum; v += minor)
                    {
                        if (v >= yRange.Minimum)
                        {
                            g.DrawLine(grid, area.Left, py(v), area.Right, py(v));
                        }
                    }
                }
                StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                foreach (double v in yTicks)
                {
                    g.DrawLine(Pens.Gray, area.Left - 4, py(v), area.Left, py(v));
                    g.DrawString(yAxis.MajorDivisions.LabelFormat.Format(v), Font, text, area.Left - 5, py(v), right);
                }
                StringFormat center = new StringFormat { Alignment = StringAlignment.Center };
                foreach (double v in xTicks)
                {
                    g.DrawLine(Pens.Gray, px(v), area.Bottom, px(v), area.Bottom + 4);
                    g.DrawString(xAxis.MajorDivisions.LabelFormat.Format(v), Font, text, px(v), area.Bottom + 5, center);
                }
            }
            g.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width, area.Height);

            g.SetClip(area);
            for (int i = 0; i < Plots.Count; i++)
            {
                PointF[] points = Plots[i].Points.Select(p => new PointF(px(p.X), py(p.Y))).ToArray();
                using (Pen pen = new Pen(UseColorGenerator ? sColors[i % sColors.Length] : Color.White))
                {
                    if (points.Length > 1)
                    {
                        g.DrawLines(pen, points);
                    }
                    else if (points.Length == 1)
                    {
                        g.DrawRectangle(pen, points[0].X - 1, points[0].Y - 1, 2, 2);
                    }
                }
            }
            foreach (XYCursor cursor in Cursors.Where(c => c.Visible))
            {
                PointD pos = cursor.Position();
                float x = px(pos.X), y = py(pos.Y);
                using (Pen pen = new Pen(cursor.Color))
                using (Brush brush = new SolidBrush(cursor.Color))
                {
                    g.DrawRectangle(pen, x - cursor.PointSize.Width / 2f, y - cursor.PointSize.Height / 2f, cursor.PointSize.Width, cursor.PointSize.Height);
                    pen.DashStyle = cursor.LineStyle?.Dash ?? DashStyle.Solid;
                    g.DrawLine(pen, x, area.Top, x, area.Bottom);
                    if (cursor.LabelVisible)
                    {
                        g.DrawString(cursor.LabelYFormat.Format(pos.Y), Font, brush, x + 4, y - Font.Height - 2);
                    }
                }
            }
            g.ResetClip();
        }

        /// <summary>
        /// Round values (1, 2 or 5 times a power of ten) inside the range, about five of them.
        /// </summary>
        private static double[] Ticks(Range range)
        {
            double span = range.Maximum - range.Minimum;
            double step = Math.Pow(10, Math.Floor(Math.Log10(span / 5)));
            if (span / step > 20)
            {
                step *= 5;
            }
            else if (span / step > 10)
            {
                step *= 2;
            }
            List<double> ticks = new List<double>();
            for (double v = Math.Ceiling(range.Minimum / step) * step; v <= range.Maximum + step * 1e-9; v += step)
            {
                ticks.Add(Math.Abs(v) < step * 1e-9 ? 0 : v);
            }
            return ticks.ToArray();
        }
    }
}
