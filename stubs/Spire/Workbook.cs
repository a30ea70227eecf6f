// Stand-in for Spire.Xls (e-iceblue): the Workbook / Worksheet / CellRange members the program
// calls, handed on to an NPOI XSSFWorkbook held in memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Spire.Xls
{
    public class Workbook
    {
        private XSSFWorkbook mWorkbook = new XSSFWorkbook();
        private System.Windows.Forms.PrintDialog mPrintDialog;
        private PrintDocument mPrintDocument;

        public WorksheetsCollection Worksheets { get; private set; } = new WorksheetsCollection();

        /// <summary>
        /// Reads the whole file into memory and closes it; the previous content is dropped.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                mWorkbook = new XSSFWorkbook(fs);
            }
            Worksheets = new WorksheetsCollection();
            for (int i = 0; i < mWorkbook.NumberOfSheets; i++)
            {
                Worksheets.Add(new Worksheet(mWorkbook.GetSheetAt(i)));
            }
        }

        public void SaveToFile(string fileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                mWorkbook.Write(fs);
            }
        }

        /// <summary>
        /// The dialog's printer settings become the document's, and the dialog is pointed at the
        /// document, as the caller reads the printer back through PrintDialog.Document.
        /// </summary>
        public System.Windows.Forms.PrintDialog PrintDialog
        {
            get { return mPrintDialog; }
            set
            {
                mPrintDialog = value;
                PrintDocument.PrinterSettings = value.PrinterSettings;
                value.Document = PrintDocument;
            }
        }

        /// <summary>
        /// Prints the used cells of the first sheet on one page, as it is at print time.
        /// </summary>
        public PrintDocument PrintDocument
        {
            get
            {
                if (mPrintDocument == null)
                {
                    mPrintDocument = new PrintDocument();
                    mPrintDocument.PrintPage += (s, e) => Worksheets[0].PrintPage(e);
                }
                return mPrintDocument;
            }
        }
    }

    public class WorksheetsCollection : List<Worksheet>
    {
    }

    public class Worksheet
    {
        private readonly ISheet mSheet;

        internal Worksheet(ISheet sheet)
        {
            mSheet = sheet;
            PageSetup = new PageSetup(sheet);
            Charts = new ChartsCollection();
            XSSFDrawing drawing = ((XSSFSheet)sheet).GetDrawingPatriarch();
            if (drawing != null)
            {
                foreach (XSSFChart chart in drawing.GetCharts())
                {
                    Charts.Add(new Chart(chart));
                }
            }
        }

        public PageSetup PageSetup { get; private set; }

        public ChartsCollection Charts { get; private set; }

        /// <summary>
        /// One range per used row, each spanning every used column.
        /// </summary>
        public CellRange[] Rows
        {
            get
            {
                CellRangeAddress used = UsedRange();
                CellRange[] rows = new CellRange[used == null ? 0 : used.LastRow - used.FirstRow + 1];
                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i] = new CellRange(mSheet, used.FirstRow + i, used.FirstColumn, used.FirstRow + i, used.LastColumn);
                }
                return rows;
            }
        }

        public CellRange[] Columns
        {
            get
            {
                CellRangeAddress used = UsedRange();
                return used == null ? new CellRange[0] : new CellRange(mSheet, used.FirstRow, used.FirstColumn, used.LastRow, used.LastColumn).Columns;
            }
        }

        /// <summary>
        /// The box around every cell the sheet holds, or null for an empty sheet.
        /// </summary>
        private CellRangeAddress UsedRange()
        {
            int firstCol = int.MaxValue, lastCol = -1;
            foreach (IRow row in mSheet)
            {
                if (row.LastCellNum > 0)
                {
                    firstCol = Math.Min(firstCol, row.FirstCellNum);
                    lastCol = Math.Max(lastCol, row.LastCellNum - 1);
                }
            }
            if (lastCol < 0)
            {
                return null;
            }
            return new CellRangeAddress(mSheet.FirstRowNum, mSheet.LastRowNum, firstCol, lastCol);
        }

        /// <summary>
        /// Draws the used cells as a grid of text inside the margins, shrunk to fit the page when
        /// the sheet is set to fit to pages.
        /// </summary>
        internal void PrintPage(PrintPageEventArgs e)
        {
            CellRangeAddress used = UsedRange();
            if (used == null)
            {
                return;
            }
            float[] x = new float[used.LastColumn - used.FirstColumn + 2];
            float[] y = new float[used.LastRow - used.FirstRow + 2];
            for (int c = 1; c < x.Length; c++)
            {
                x[c] = x[c - 1] + (float)mSheet.GetColumnWidthInPixels(used.FirstColumn + c - 1) * 0.75f;
            }
            for (int r = 1; r < y.Length; r++)
            {
                IRow row = mSheet.GetRow(used.FirstRow + r - 1);
                y[r] = y[r - 1] + (row != null ? row.HeightInPoints : mSheet.DefaultRowHeightInPoints);
            }
            Graphics g = e.Graphics;
            float left = (float)mSheet.GetMargin(MarginType.LeftMargin) * 72f;
            float top = (float)mSheet.GetMargin(MarginType.TopMargin) * 72f;
            float width = e.PageBounds.Width * 0.72f - left - (float)mSheet.GetMargin(MarginType.RightMargin) * 72f;
            float height = e.PageBounds.Height * 0.72f - top - (float)mSheet.GetMargin(MarginType.BottomMargin) * 72f;
            float scale = mSheet.FitToPage ? Math.Min(1f, Math.Min(width / x[x.Length - 1], height / y[y.Length - 1])) : 1f;
            // The drawing below is in points. The page unit says so, rather than a scale from the
            // printer's hundredths of an inch: Mono's print graphics applied such a scale twice to
            // the place of each string, and the text landed off its cells and off the page.
            g.PageUnit = GraphicsUnit.Point;
            g.TranslateTransform(left, top);
            g.ScaleTransform(scale, scale);

            List<CellRangeAddress> merged = mSheet.MergedRegions;
            for (int r = used.FirstRow; r <= used.LastRow; r++)
            {
                for (int c = used.FirstColumn; c <= used.LastColumn; c++)
                {
                    CellRangeAddress area = merged.Find(m => m.IsInRange(r, c)) ?? new CellRangeAddress(r, r, c, c);
                    if (area.FirstRow != r || area.FirstColumn != c)
                    {
                        continue;
                    }
                    int lastRow = Math.Min(area.LastRow, used.LastRow), lastCol = Math.Min(area.LastColumn, used.LastColumn);
                    RectangleF box = RectangleF.FromLTRB(x[c - used.FirstColumn], y[r - used.FirstRow], x[lastCol - used.FirstColumn + 1], y[lastRow - used.FirstRow + 1]);
                    g.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
                    ICell cell = mSheet.GetRow(r)?.GetCell(c);
                    if (cell == null)
                    {
                        continue;
                    }
                    IFont f = mSheet.Workbook.GetFontAt(cell.CellStyle.FontIndex);
                    StringFormat sf = new StringFormat(cell.CellStyle.WrapText ? 0 : StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center };
                    sf.Alignment = cell.CellStyle.Alignment == HorizontalAlignment.Center ? StringAlignment.Center
                        : cell.CellStyle.Alignment == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
                    using (Font font = new Font(f.FontName, (float)f.FontHeightInPoints, f.IsBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.World))
                    {
                        g.DrawString(new CellRange(mSheet, r, c, r, c).Value, font, Brushes.Black, box, sf);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A block of cells, from (row1, col1) to (row2, col2), zero-based.
    /// </summary>
    public class CellRange
    {
        private readonly ISheet mSheet;
        private readonly int mRow1, mCol1, mRow2, mCol2;

        internal CellRange(ISheet sheet, int row1, int col1, int row2, int col2)
        {
            mSheet = sheet;
            mRow1 = row1;
            mCol1 = col1;
            mRow2 = row2;
            mCol2 = col2;
        }

        public int Count
        {
            get { return (mRow2 - mRow1 + 1) * (mCol2 - mCol1 + 1); }
        }

        public CellRange[] Columns
        {
            get
            {
                CellRange[] columns = new CellRange[mCol2 - mCol1 + 1];
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i] = new CellRange(mSheet, mRow1, mCol1 + i, mRow2, mCol1 + i);
                }
                return columns;
            }
        }

        /// <summary>
        /// The merged region holding the first cell, or null when it is not merged.
        /// </summary>
        public CellRange MergeArea
        {
            get
            {
                CellRangeAddress area = mSheet.MergedRegions.Find(m => m.IsInRange(mRow1, mCol1));
                return area == null ? null : new CellRange(mSheet, area.FirstRow, area.FirstColumn, area.LastRow, area.LastColumn);
            }
        }

        /// <summary>
        /// The first cell's text: "" when blank, a number in plain form. Setting it stores a
        /// leading-apostrophe value as text without the apostrophe, a numeric string as a number
        /// and anything else as text.
        /// </summary>
        public string Value
        {
            get
            {
                ICell cell = mSheet.GetRow(mRow1)?.GetCell(mCol1);
                if (cell == null)
                {
                    return "";
                }
                CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                switch (type)
                {
                    case CellType.Numeric:
                        return cell.NumericCellValue.ToString("0.###############", CultureInfo.CurrentCulture);
                    case CellType.String:
                        return cell.StringCellValue;
                    case CellType.Boolean:
                        return cell.BooleanCellValue ? "TRUE" : "FALSE";
                    default:
                        return "";
                }
            }
            set
            {
                IRow row = mSheet.GetRow(mRow1) ?? mSheet.CreateRow(mRow1);
                ICell cell = row.GetCell(mCol1) ?? row.CreateCell(mCol1);
                double number;
                if (value.StartsWith("'"))
                {
                    cell.SetCellValue(value.Substring(1));
                }
                else if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number) && !double.IsNaN(number) && !double.IsInfinity(number))
                {
                    cell.SetCellValue(number);
                }
                else
                {
                    cell.SetCellValue(value);
                }
            }
        }
    }

    /// <summary>
    /// Fit-to-pages and margins (inches) of a sheet's print setup.
    /// </summary>
    public class PageSetup
    {
        private readonly ISheet mSheet;

        internal PageSetup(ISheet sheet)
        {
            mSheet = sheet;
        }

        public int FitToPagesWide
        {
            get { return mSheet.PrintSetup.FitWidth; }
            set { mSheet.FitToPage = true; mSheet.PrintSetup.FitWidth = (short)value; }
        }

        public int FitToPagesTall
        {
            get { return mSheet.PrintSetup.FitHeight; }
            set { mSheet.FitToPage = true; mSheet.PrintSetup.FitHeight = (short)value; }
        }

        public double TopMargin
        {
            get { return mSheet.GetMargin(MarginType.TopMargin); }
            set { mSheet.SetMargin(MarginType.TopMargin, value); }
        }

        public double BottomMargin
        {
            get { return mSheet.GetMargin(MarginType.BottomMargin); }
            set { mSheet.SetMargin(MarginType.BottomMargin, value); }
        }

        public double LeftMargin
        {
            get { return mSheet.GetMargin(MarginType.LeftMargin); }
            set { mSheet.SetMargin(MarginType.LeftMargin, value); }
        }

        public double RightMargin
        {
            get { return mSheet.GetMargin(MarginType.RightMargin); }
            set { mSheet.SetMargin(MarginType.RightMargin, value); }
        }
    }
}
