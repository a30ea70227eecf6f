// Stand-in for the .NET Framework's System.Windows.Forms.DataVisualization chart, which Mono does not
// implement: the chart areas, axes, series and legends a Chart is configured with. Chart.cs draws them.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public enum SeriesChartType { Line, Point }

	public enum MarkerStyle { None, Circle }

	public enum ChartDashStyle { Solid, Dot }

	public enum TextOrientation { Auto, Horizontal }

	public enum LegendStyle { Column, Row }

	public abstract class ChartElement
	{
		internal Chart Chart;

		public string Name { get; set; } = "";

		internal void Changed()
		{
			this.Chart?.Invalidate();
		}
	}

	// Ties each element added to the chart that shows it, so adding or clearing repaints the chart.
	public class ChartElementCollection<T> : Collection<T> where T : ChartElement
	{
		private readonly Chart mChart;

		internal ChartElementCollection(Chart chart)
		{
			this.mChart = chart;
		}

		protected override void InsertItem(int index, T item)
		{
			item.Chart = this.mChart;
			base.InsertItem(index, item);
			this.mChart.Invalidate();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			this.mChart.Invalidate();
		}
	}

	public class LabelStyle
	{
		public string Format { get; set; } = "";
	}

	public class Grid
	{
		public bool Enabled { get; set; } = true;

		// NaN: one grid line per axis label.
		public double Interval { get; set; } = double.NaN;
	}

	public class Axis
	{
		private readonly ChartArea mArea;
		private double mMinimum = double.NaN;
		private double mMaximum = double.NaN;

		internal Axis(ChartArea area)
		{
			this.mArea = area;
		}

		// NaN: fitted to the data.
		public double Minimum
		{
			get { return this.mMinimum; }
			set { this.mMinimum = value; this.mArea.Changed(); }
		}

		public double Maximum
		{
			get { return this.mMaximum; }
			set { this.mMaximum = value; this.mArea.Changed(); }
		}

		// With a margin, a range fitted to the data is widened to whole label intervals.
		public bool IsMarginVisible { get; set; } = true;

		// The axis title's look; the stand-in draws no axis titles (the report sets none).
		public Color TitleForeColor { get; set; } = Color.Black;

		public TextOrientation TextOrientation { get; set; }

		public LabelStyle LabelStyle { get; } = new LabelStyle();

		public Grid MajorGrid { get; } = new Grid();
	}

	public class ChartArea : ChartElement
	{
		public ChartArea()
		{
			this.AxisX = new Axis(this);
			this.AxisY = new Axis(this);
		}

		public Axis AxisX { get; }

		public Axis AxisY { get; }
	}

	public class Legend : ChartElement
	{
		public bool Enabled { get; set; } = true;

		public LegendStyle LegendStyle { get; set; }
	}

	public class DataPoint
	{
		public DataPoint(double x, double y)
		{
			this.XValue = x;
			this.YValues = new double[] { y };
		}

		public double XValue { get; }

		public double[] YValues { get; }
	}

	public class DataPointCollection : Collection<DataPoint>
	{
		private readonly Series mSeries;

		internal DataPointCollection(Series series)
		{
			this.mSeries = series;
		}

		public int AddXY(double xValue, double yValue)
		{
			base.Add(new DataPoint(xValue, yValue));
			this.mSeries.Changed();
			return base.Count - 1;
		}
	}

	public class Series : ChartElement
	{
		public Series()
		{
			this.Points = new DataPointCollection(this);
		}

		public Series(string name) : this()
		{
			base.Name = name;
		}

		// Only the chart's first area and first legend are drawn, so these names are kept only.
		public string ChartArea { get; set; } = "";

		public string Legend { get; set; } = "";

		public SeriesChartType ChartType { get; set; }

		// Empty: the chart's palette colour for the series' index.
		public Color Color { get; set; } = Color.Empty;

		public MarkerStyle MarkerStyle { get; set; }

		public int MarkerSize { get; set; } = 5;

		public int BorderWidth { get; set; } = 1;

		public ChartDashStyle BorderDashStyle { get; set; }

		public string LabelFormat { get; set; } = "";

		public bool IsValueShownAsLabel { get; set; }

		public DataPointCollection Points { get; }
	}
}
