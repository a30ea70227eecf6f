// Stand-in for Spire.Xls charts: the first value axis of a chart already in the workbook, read and
// written in the chart part through NPOI's CT_ValAx.
using System.Collections.Generic;
using System.Linq;
using NPOI.OpenXmlFormats.Dml.Chart;
using NPOI.XSSF.UserModel;
using Spire.Xls.Charts;

namespace Spire.Xls
{
    public class ChartsCollection : List<Chart>
    {
    }

    public class Chart
    {
        internal Chart(XSSFChart chart)
        {
            // The vertical value axis; a scatter chart's horizontal axis is a value axis too.
            List<CT_ValAx> axes = chart.GetCTChart().plotArea.valAx;
            CT_ValAx axis = axes.FirstOrDefault(a => a.axPos != null && (a.axPos.val == ST_AxPos.l || a.axPos.val == ST_AxPos.r)) ?? axes.FirstOrDefault();
            PrimaryValueAxis = axis == null ? null : new ValueAxis(axis);
        }

        public ValueAxis PrimaryValueAxis { get; private set; }
    }
}

namespace Spire.Xls.Charts
{
    /// <summary>
    /// Scaling bounds and units of one value axis; 0 reads as unset.
    /// </summary>
    public class ValueAxis
    {
        private readonly CT_ValAx mAxis;

        internal ValueAxis(CT_ValAx axis)
        {
            mAxis = axis;
        }

        public double MinValue
        {
            get { return mAxis.scaling.min?.val ?? 0; }
            set { (mAxis.scaling.min ?? mAxis.scaling.AddNewMin()).val = value; }
        }

        public double MaxValue
        {
            get { return mAxis.scaling.max?.val ?? 0; }
            set { (mAxis.scaling.max ?? mAxis.scaling.AddNewMax()).val = value; }
        }

        public double MajorUnit
        {
            get { return mAxis.majorUnit?.val ?? 0; }
            set { (mAxis.majorUnit ?? (mAxis.majorUnit = new CT_AxisUnit())).val = value; }
        }

        public double MinorUnit
        {
            get { return mAxis.minorUnit?.val ?? 0; }
            set { (mAxis.minorUnit ?? (mAxis.minorUnit = new CT_AxisUnit())).val = value; }
        }
    }
}
