// Stand-in for the .NET Framework's System.Windows.Forms.DataVisualization chart, which Mono does not
// implement: a WinForms chart drawn with GDI+. It shows every series against the first chart area's
// axes, with the first legend (docked right as a column, or along the top as a row).
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public class Chart : Control, ISupportInitialize
	{
		private static readonly Color[] Palette = new Color[]
		{
			Color.RoyalBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick, Color.MediumPurple,
			Color.Sienna, Color.DeepPink, Color.Gray, Color.Olive, Color.DarkCyan
		};

		public Chart()
		{
			this.ChartAreas = new ChartElementCollection<ChartArea>(this);
			this.Series = new ChartElementCollection<Series>(this);
			this.Legends = new ChartElementCollection<Legend>(this);
			base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.BackColor = Color.White;
		}

		public ChartElementCollection<ChartArea> ChartAreas { get; }

		public ChartElementCollection<Series> Series { get; }

		public ChartElementCollection<Legend> Legends { get; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			base.Invalidate();
		}

		private Color SeriesColor(int index)
		{
			Color color = this.Series[index].Color;
			// A series without a colour takes one of these ten fixed colours by its index, while
			// the real Chart draws from its Palette property, so default colours differ.
			return color.IsEmpty ? Palette[index % Palette.Length] : color;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.ChartAreas.Count == 0)
			{
				return;
			}
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle plot = Rectangle.Inflate(base.ClientRectangle, -10, -10);
			if (this.Legends.Count > 0 && this.Legends[0].Enabled && this.Series.Count > 0)
			{
				plot = this.DrawLegend(g, this.Legends[0].LegendStyle, plot);
			}
			// Only the first chart area is drawn, with its AxisX and AxisY, while the real Chart
			// lays out every area and can also draw secondary axes.
			Axis axisX = this.ChartAreas[0].AxisX;
			Axis axisY = this.ChartAreas[0].AxisY;
			double x0, x1, xStep, y0, y1, yStep;
			this.Scale(axisX, true, out x0, out x1, out xStep);
			this.Scale(axisY, false, out y0, out y1, out yStep);
			int labelWidth = (int)Ticks(y0, y1, yStep).Max((double v) => g.MeasureString(v.ToString(axisY.LabelStyle.Format), this.Font).Width);
			int fontHeight = this.Font.Height;
			plot = Rectangle.FromLTRB(plot.Left + labelWidth + 6, plot.Top + fontHeight / 2, plot.Right - 10, plot.Bottom - fontHeight - 6);
			if (plot.Width <= 0 || plot.Height <= 0)
			{
				return;
			}
			Func<double, float> px = (double x) => (float)(plot.Left + (x - x0) / (x1 - x0) * plot.Width);
			Func<double, float> py = (double y) => (float)(plot.Bottom - (y - y0) / (y1 - y0) * plot.Height);
			using (StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
			using (StringFormat below = new StringFormat { Alignment = StringAlignment.Center })
			using (Brush text = new SolidBrush(this.ForeColor))
			using (Pen gridPen = new Pen(Color.LightGray))
			{
				foreach (double v in Ticks(y0, y1, yStep))
				{
					g.DrawString(v.ToString(axisY.LabelStyle.Format), this.Font, text, plot.Left - 3, py(v), right);
				}
				foreach (double v in Ticks(x0, x1, xStep))
				{
					g.DrawString(v.ToString(axisX.LabelStyle.Format), this.Font, text, px(v), plot.Bottom + 3, below);
				}
				foreach (double v in axisX.MajorGrid.Enabled ? Ticks(x0, x1, GridStep(axisX, xStep)) : new double[0])
				{
					g.DrawLine(gridPen, px(v), plot.Top, px(v), plot.Bottom);
				}
				foreach (double v in axisY.MajorGrid.Enabled ? Ticks(y0, y1, GridStep(axisY, yStep)) : new double[0])
				{
					g.DrawLine(gridPen, plot.Left, py(v), plot.Right, py(v));
				}
				g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
				g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
				g.SetClip(plot);
				for (int k = 0; k < this.Series.Count; k++)
				{
					Series series = this.Series[k];
					PointF[] points = new PointF[series.Points.Count];
					for (int i = 0; i < points.Length; i++)
					{
						points[i] = new PointF(px(series.Points[i].XValue), py(series.Points[i].YValues[0]));
					}
					Color color = this.SeriesColor(k);
					// Only Line series get a connecting line, while other chart types such as
					// columns, which the real Chart draws, show here only as markers or labels.
					if (series.ChartType == SeriesChartType.Line && points.Length > 1)
					{
						using (Pen pen = new Pen(color, series.BorderWidth))
						{
							// Dot is the only dash style honoured here, and Dash, DashDot and
							// DashDotDot, which the real Chart draws, come out solid.
							pen.DashStyle = (series.BorderDashStyle == ChartDashStyle.Dot) ? DashStyle.Dot : DashStyle.Solid;
							g.DrawLines(pen, points);
						}
					}
					int size = series.MarkerSize;
					// Every marker is a filled circle and other MarkerStyle values draw nothing,
					// unlike the real Chart, which draws squares, diamonds and triangles.
					bool marked = series.MarkerStyle == MarkerStyle.Circle || series.ChartType == SeriesChartType.Point;
					using (Brush brush = new SolidBrush(color))
					{
						for (int i = 0; i < points.Length; i++)
						{
							if (marked)
							{
								g.FillEllipse(brush, points[i].X - size / 2f, points[i].Y - size / 2f, size, size);
							}
							if (series.IsValueShownAsLabel)
							{
								g.DrawString(series.Points[i].YValues[0].ToString(series.LabelFormat), this.Font, text, points[i].X, points[i].Y - size / 2f - fontHeight, below);
							}
						}
					}
				}
				g.ResetClip();
			}
		}

		// Lists the series names with their colours; returns what is left of bounds for the plot.
		private Rectangle DrawLegend(Graphics g, LegendStyle style, Rectangle bounds)
		{
			int lineHeight = this.Font.Height + 4;
			float[] widths = new float[this.Series.Count];
			for (int k = 0; k < widths.Length; k++)
			{
				widths[k] = 30f + g.MeasureString(this.Series[k].Name, this.Font).Width;
			}
			float x = (style == LegendStyle.Column) ? bounds.Right - widths.Max() : bounds.Left + (bounds.Width - widths.Sum()) / 2f;
			float y = bounds.Top;
			using (Brush text = new SolidBrush(this.ForeColor))
			{
				for (int k = 0; k < widths.Length; k++)
				{
					using (Pen pen = new Pen(this.SeriesColor(k), 3f))
					{
						g.DrawLine(pen, x + 4, y + lineHeight / 2f, x + 24, y + lineHeight / 2f);
					}
					g.DrawString(this.Series[k].Name, this.Font, text, x + 28, y + 2);
					if (style == LegendStyle.Column)
					{
						y += lineHeight;
					}
					else
					{
						x += widths[k];
					}
				}
			}
			return (style == LegendStyle.Column)
				? Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Right - (int)widths.Max() - 6, bounds.Bottom)
				: Rectangle.FromLTRB(bounds.Left, bounds.Top + lineHeight + 4, bounds.Right, bounds.Bottom);
		}

		// The axis range (Minimum/Maximum where set, else the data's) and its label interval.
		private void Scale(Axis axis, bool isX, out double min, out double max, out double step)
		{
			double low = double.PositiveInfinity;
			double high = double.NegativeInfinity;
			foreach (Series series in this.Series)
			{
				foreach (DataPoint point in series.Points)
				{
					double v = isX ? point.XValue : point.YValues[0];
					low = Math.Min(low, v);
					high = Math.Max(high, v);
				}
			}
			if (low > high)
			{
				low = 0.0;
				high = 1.0;
			}
			min = double.IsNaN(axis.Minimum) ? low : axis.Minimum;
			max = double.IsNaN(axis.Maximum) ? high : axis.Maximum;
			if (max <= min)
			{
				max = min + 1.0;
			}
			double raw = (max - min) / 8.0;
			double power = Math.Pow(10.0, Math.Floor(Math.Log10(raw)));
			double f = raw / power;
			step = ((f <= 1.0) ? 1.0 : (f <= 2.0) ? 2.0 : (f <= 5.0) ? 5.0 : 10.0) * power;
			if (axis.IsMarginVisible && double.IsNaN(axis.Minimum))
			{
				min = Math.Floor(min / step) * step;
			}
			if (axis.IsMarginVisible && double.IsNaN(axis.Maximum))
			{
				max = Math.Ceiling(max / step) * step;
			}
		}

		private static double GridStep(Axis axis, double labelStep)
		{
			double interval = axis.MajorGrid.Interval;
			return (double.IsNaN(interval) || interval <= 0.0) ? labelStep : interval;
		}

		// Whole multiples of step from min to max.
		private static IEnumerable<double> Ticks(double min, double max, double step)
		{
			for (int i = (int)Math.Ceiling(min / step - 1e-9); i * step <= max + step * 1e-9; i++)
			{
				yield return i * step;
			}
		}
	}
}
