// Stand-in for National Instruments Measurement Studio UI (NationalInstruments.UI): the plot, axis,
// cursor and format types a WaveformGraph is configured with. The graph draws them; see
// WaveformGraph.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace NationalInstruments.UI
{
    public enum AxisMode
    {
        AutoScaleExact,
        Fixed
    }

    public enum CursorCrosshairMode
    {
        None
    }

    public enum FormatStringMode
    {
        Numeric,
        DateTime
    }

    [Flags]
    public enum GraphInteractionModes
    {
        ZoomX = 1,
        ZoomY = 2,
        ZoomAroundPoint = 4,
        PanX = 8,
        PanY = 16,
        DragCursor = 32,
        DragAnnotationCaption = 64,
        EditRange = 128
    }

    public enum ScaleInteractionMode
    {
        None
    }

    /// <summary>
    /// A .NET format for a number, or for a time given in seconds since 1904-01-01 (so seconds since
    /// midnight show as the time of day).
    /// </summary>
    public class FormatString
    {
        private readonly FormatStringMode mMode;
        private readonly string mFormat;

        public FormatString(FormatStringMode mode, string format)
        {
            mMode = mode;
            mFormat = format;
        }

        internal string Format(double value)
        {
            if (mMode == FormatStringMode.DateTime)
            {
                return new DateTime(1904, 1, 1).AddSeconds(value).ToString(mFormat, CultureInfo.CurrentCulture);
            }
            return value.ToString(mFormat, CultureInfo.CurrentCulture);
        }
    }

    public class LineStyle
    {
        public static readonly LineStyle Dot = new LineStyle(DashStyle.Dot);

        internal readonly DashStyle Dash;

        private LineStyle(DashStyle dash)
        {
            Dash = dash;
        }
    }

    /// <summary>
    /// Format of the range editor's numbers; this graph has no range editor, so it holds nothing.
    /// </summary>
    public class NumericFormatMode
    {
        public static NumericFormatMode CreateSimpleDoubleMode(int decimalDigits)
        {
            return new NumericFormatMode();
        }
    }

    public class Range
    {
        internal readonly double Minimum;
        internal readonly double Maximum;

        public Range(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }
    }

    public class AxisMajorDivisions
    {
        public FormatString LabelFormat { get; set; } = new FormatString(FormatStringMode.Numeric, "G5");
    }

    public class AxisMinorDivisions
    {
        public LineStyle GridLineStyle { get; set; }

        public bool GridVisible { get; set; }
    }

    /// <summary>
    /// Shared by XAxis and YAxis. A Fixed axis shows Range; AutoScaleExact shows exactly the span
    /// of its plots' data.
    /// </summary>
    public abstract class Axis
    {
        internal Range mRange = new Range(0.0, 10.0);

        public AxisMode Mode { get; set; }

        public AxisMajorDivisions MajorDivisions { get; } = new AxisMajorDivisions();

        public ScaleInteractionMode InteractionMode { get; set; }

        internal Range Scale(IEnumerable<double> values)
        {
            if (Mode == AxisMode.Fixed)
            {
                return mRange;
            }
            double min = double.MaxValue, max = double.MinValue;
            foreach (double v in values)
            {
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            if (min > max)
            {
                return mRange;
            }
            return min == max ? new Range(min - 0.5, max + 0.5) : new Range(min, max);
        }
    }

    public class XAxis : Axis
    {
    }

    public class YAxis : Axis
    {
        public Range Range
        {
            set { mRange = value; }
        }

        public AxisMinorDivisions MinorDivisions { get; } = new AxisMinorDivisions();

        public NumericFormatMode EditRangeNumericFormatMode { get; set; }
    }

    /// <summary>
    /// Points at evenly or unevenly spaced x: the first at DefaultStart, each next one the given
    /// increment after the previous. At most HistoryCapacity points are kept, the oldest dropped.
    /// </summary>
    public class WaveformPlot
    {
        internal readonly List<PointD> Points = new List<PointD>();
        internal Control Graph;

        public double DefaultStart { get; set; }

        public double DefaultIncrement { get; set; } = 1.0;

        public int HistoryCapacity { get; set; } = 1000;

        public int HistoryCount
        {
            get { return Points.Count; }
        }

        public Size PointSize { get; set; }

        public FormatString ToolTipYFormat { get; set; }

        public XAxis XAxis { get; set; }

        public YAxis YAxis { get; set; }

        public void PlotYAppend(double yValue, TimeSpan increment)
        {
            double x = Points.Count == 0 ? DefaultStart : Points[Points.Count - 1].X + increment.TotalSeconds;
            Points.Add(new PointD(x, yValue));
            if (Points.Count > HistoryCapacity)
            {
                Points.RemoveRange(0, Points.Count - HistoryCapacity);
            }
            Graph?.Invalidate();
        }

        public void ClearData()
        {
            Points.Clear();
            Graph?.Invalidate();
        }
    }

    internal struct PointD
    {
        internal readonly double X;
        internal readonly double Y;

        internal PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// A vertical line at XPosition. With a Plot holding points it sits on the plot point nearest
    /// to XPosition, and its label shows that point's Y.
    /// </summary>
    public class XYCursor : ISupportInitialize
    {
        private double mXPosition;
        private bool mVisible = true;
        internal Control Graph;

        public Color Color { get; set; } = Color.White;

        public CursorCrosshairMode HorizontalCrosshairMode { get; set; }

        public bool LabelVisible { get; set; }

        public FormatString LabelYFormat { get; set; } = new FormatString(FormatStringMode.Numeric, "G5");

        public LineStyle LineStyle { get; set; }

        public WaveformPlot Plot { get; set; }

        public Size PointSize { get; set; } = new Size(5, 5);

        public double YPosition { get; set; }

        public double XPosition
        {
            get { return mXPosition; }
            set { mXPosition = value; Graph?.Invalidate(); }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; Graph?.Invalidate(); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The point the cursor is drawn at.
        /// </summary>
        internal PointD Position()
        {
            if (Plot == null || Plot.Points.Count == 0)
            {
                return new PointD(mXPosition, YPosition);
            }
            PointD nearest = Plot.Points[0];
            foreach (PointD p in Plot.Points)
            {
                if (Math.Abs(p.X - mXPosition) < Math.Abs(nearest.X - mXPosition))
                {
                    nearest = p;
                }
            }
            return nearest;
        }
    }
}
