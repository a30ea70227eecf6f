/*
 * Loads transmitter calibration and test results from Excel workbooks and draws them as curves on
 * one chart, filtered by temperature and channel check boxes. btnSelectFile_Click calls
 * loadReportData, which reads the chosen workbook and then, for each selected channel, opens that
 * channel's own workbook and passes it to loadCalibData and loadTestData. Both fill the shared
 * mReportData arrays, indexed by channel, temperature and point. updateCheckBox then shows the
 * channels of the current 32-channel page and calibration configuration. It also sets the point
 * counts, and RebuildCurves uses those counts to redraw the chart type chosen in curveType. Every
 * check box and combo box handler ends by redrawing through the same dispatcher.
 */
using DevExpress.XtraEditors;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using FenvoVel;

namespace VLink
{
	public class Report : XtraForm
	{
		/// <summary>
		/// Curve type codes; they equal the item order in curveType, so curveType.SelectedIndex is
		/// passed to RebuildCurves unchanged.
		/// </summary>
		private const int CURVE_PAD = 0;

		private const int CURVE_DEVIATION = 1;

		private const int CURVE_AO_DEVIATION = 2;

		private const int CURVE_PV_DEVIATION = 3;

		/// <summary>
		/// Project folder, used only as the open dialog's starting directory.
		/// </summary>
		private string mPrjPath;

		/// <summary>
		/// Holds the workbook opened most recently; loadReportData overwrites it with each channel
		/// workbook in turn, so after loading it holds the last channel's file.
		/// </summary>
		private IWorkbook mWorkbook;

		/// <summary>
		/// Temperature check boxes in T1..T7 order; index k is the temperature index in
		/// mReportData, and each box's ForeColor is the colour for that temperature's series.
		/// </summary>
		private CheckBox[] mCbTemp;

		/// <summary>
		/// The 32 channel check boxes of one page; box i stands for channel i +
		/// chGroup.SelectedIndex * 32.
		/// </summary>
		private CheckBox[] mCbDevice;

		/// <summary>
		/// All parsed data, allocated once at full size in the constructor; the *Num fields say how
		/// much of each array is valid.
		/// </summary>
		private PubData.CalibReportData mReportData;

		/// <summary>
		/// Channel workbook file names without a directory, indexed by channel; they are resolved
		/// against the folder of the workbook the user picked.
		/// </summary>
		private string[] mReportFile;

		/// <summary>
		/// Pressure point count of the first visible channel; every plotted channel uses it, not
		/// its own count.
		/// </summary>
		private int mCurCalibPressNum;

		/// <summary>
		/// Test pressure point count of the first visible channel, applied to all plotted channels
		/// the same way as mCurCalibPressNum.
		/// </summary>
		private int mCurTestPressNum;

		private Panel panel1;

		private CheckBox cb_T7;

		private CheckBox cb_T6;

		private CheckBox cb_T5;

		private CheckBox cb_T4;

		private CheckBox cb_T3;

		private CheckBox cb_T2;

		private CheckBox cb_T1;

		private GroupBox groupBox2;

		private CheckBox cb_CH32;

		private CheckBox cb_CH31;

		private CheckBox cb_CH30;

		private CheckBox cb_CH29;

		private CheckBox cb_CH28;

		private CheckBox cb_CH27;

		private CheckBox cb_CH26;

		private CheckBox cb_CH25;

		private CheckBox cb_CH24;

		private CheckBox cb_CH23;

		private CheckBox cb_CH22;

		private CheckBox cb_CH21;

		private CheckBox cb_CH20;

		private CheckBox cb_CH19;

		private CheckBox cb_CH18;

		private CheckBox cb_CH17;

		private CheckBox cb_CH16;

		private CheckBox cb_CH15;

		private CheckBox cb_CH14;

		private CheckBox cb_CH13;

		private CheckBox cb_CH12;

		private CheckBox cb_CH11;

		private CheckBox cb_CH10;

		private CheckBox cb_CH09;

		private CheckBox cb_CH08;

		private CheckBox cb_CH07;

		private CheckBox cb_CH06;

		private CheckBox cb_CHAll;

		private CheckBox cb_CH05;

		private CheckBox cb_CH04;

		private CheckBox cb_CH03;

		private CheckBox cb_CH02;

		private CheckBox cb_CH01;

		private GroupBox groupBox1;

		private CheckBox cb_TAll;

		private System.Windows.Forms.DataVisualization.Charting.Chart Curve1;

		private TextBox filePath;

		private Label label1;

		private SimpleButton btnSelectFile;

		private ComboBox curveType;

		private Label label3;

		private ComboBox deviationType;

		private Label deviationLabel;

		private SimpleButton btnPhoto;

		private ComboBox configType;

		private Label label2;

		private CheckBox showCurveValue;

		/// <summary>
		/// Selects which page of 32 channels the channel check boxes stand for.
		/// </summary>
		private ComboBox chGroup;

		private SimpleButton btnGenerateReport;

		private IContainer components = null;

		public Report(string prjPath)
		{
			this.InitializeComponent();
			// The order of these lists sets the index mapping used everywhere: mCbTemp[k] is
			// temperature k and mCbDevice[i] is channel i on the current page.
			CheckBox[] array = new CheckBox[]
			{
				this.cb_T1,
				this.cb_T2,
				this.cb_T3,
				this.cb_T4,
				this.cb_T5,
				this.cb_T6,
				this.cb_T7
			};
			CheckBox[] array2 = new CheckBox[]
			{
				this.cb_CH01,
				this.cb_CH02,
				this.cb_CH03,
				this.cb_CH04,
				this.cb_CH05,
				this.cb_CH06,
				this.cb_CH07,
				this.cb_CH08,
				this.cb_CH09,
				this.cb_CH10,
				this.cb_CH11,
				this.cb_CH12,
				this.cb_CH13,
				this.cb_CH14,
				this.cb_CH15,
				this.cb_CH16,
				this.cb_CH17,
				this.cb_CH18,
				this.cb_CH19,
				this.cb_CH20,
				this.cb_CH21,
				this.cb_CH22,
				this.cb_CH23,
				this.cb_CH24,
				this.cb_CH25,
				this.cb_CH26,
				this.cb_CH27,
				this.cb_CH28,
				this.cb_CH29,
				this.cb_CH30,
				this.cb_CH31,
				this.cb_CH32
			};
			this.mPrjPath = prjPath;
			// Axis styling set once; the rebuild methods later change only label formats and axis
			// limits.
			this.Curve1.ChartAreas[0].AxisX.MajorGrid.Interval = 0.5;
			this.Curve1.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
			this.Curve1.ChartAreas[0].AxisX.IsMarginVisible = false;
			this.Curve1.ChartAreas[0].AxisX.TitleForeColor = Color.Crimson;
			this.Curve1.ChartAreas[0].AxisY.LabelStyle.Format = "N3";
			this.Curve1.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
			this.Curve1.ChartAreas[0].AxisY.TitleForeColor = Color.Crimson;
			this.Curve1.ChartAreas[0].AxisY.TextOrientation = TextOrientation.Horizontal;
			this.mCbTemp = new CheckBox[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				this.mCbTemp[i] = array[i];
			}
			this.mCbDevice = new CheckBox[array2.Length];
			for (int i = 0; i < array2.Length; i++)
			{
				this.mCbDevice[i] = array2[i];
			}
			// Arrays get their maximum size so later loads never reallocate; the counts start at
			// zero, so every rebuild draws nothing until a file is loaded.
			this.mReportFile = new string[PubData.DEVICE_MAX_NUM];
			this.mReportData = new PubData.CalibReportData();
			this.mReportData.mDeviceNum = 0;
			this.mReportData.bPressCalib = false;
			this.mReportData.bCurrentCalib = false;
			this.mReportData.bPressTest = false;
			this.mReportData.bCurrentTest = false;
			this.mReportData.bChSelect = new bool[PubData.DEVICE_MAX_NUM];
			this.mReportData.mConfigId = new int[PubData.DEVICE_MAX_NUM];
			this.mReportData.mCalibTempNum = 0;
			this.mReportData.mCalibTemps = new float[PubData.CALIB_TEMP_NUM];
			this.mReportData.mCalibPressNum = new int[PubData.DEVICE_MAX_NUM];
			this.mReportData.mCalibPress = new float[PubData.DEVICE_MAX_NUM, PubData.CALIB_PRES_NUM];
			this.mReportData.mCalibPAD = new int[PubData.DEVICE_MAX_NUM, PubData.CALIB_TEMP_NUM, PubData.CALIB_PRES_NUM];
			this.mReportData.mTestTempNum = 0;
			this.mReportData.mTestTemps = new float[PubData.CALIB_TEMP_NUM];
			this.mReportData.mTestPressNum = new int[PubData.DEVICE_MAX_NUM];
			this.mReportData.mTestPress = new float[PubData.DEVICE_MAX_NUM, PubData.CALIB_PRES_NUM];
			this.mReportData.mDeviation = new float[PubData.DEVICE_MAX_NUM, PubData.CALIB_TEMP_NUM, PubData.CALIB_PRES_NUM];
			this.mReportData.mReadPress = new float[PubData.DEVICE_MAX_NUM, PubData.CALIB_PRES_NUM];
			this.mReportData.mPressDeviation = new float[PubData.DEVICE_MAX_NUM, PubData.CALIB_TEMP_NUM, PubData.CALIB_PRES_NUM];
			this.mReportData.mTestCurrentNum = 0;
			this.mReportData.mTestCurrent = new float[PubData.CALIB_CURRENT_NUM];
			this.mReportData.mCurrentDeviation = new float[PubData.DEVICE_MAX_NUM, PubData.CALIB_TEMP_NUM, PubData.CALIB_CURRENT_NUM];
			// These assignments fire the handlers wired in InitializeComponent. With mDeviceNum
			// still 0, the redraws only clear the chart, and chGroup's handler labels the channel
			// boxes 01..32.
			this.curveType.SelectedIndex = 0;
			this.deviationType.SelectedIndex = 2;
			this.chGroup.SelectedIndex = 0;
		}

		/// <summary>
		/// Reads one channel's calibration points and AD table from the workbook into mReportData
		/// at index chNo. Each sheet has a header row 0 and a value row 1, and the column cursor is
		/// moved by hand across fixed-width blocks. Returns false, with the temperature count
		/// reset, if any step throws, for example when a sheet is missing and GetSheet yields null.
		/// </summary>
		private bool loadCalibData(IWorkbook workbook, int chNo)
		{
			bool result = true;
			try
			{
				ISheet sheet = workbook.GetSheet("校准参数");
				IRow row = sheet.GetRow(0);
				IRow row2 = sheet.GetRow(1);
				// The cursor is also advanced inside the branches, so one pass of this loop can
				// consume a whole block of columns.
				for (int num = 0; num < row.Cells.Count; num++)
				{
					if (row.GetCell(num).ToString().Equals("温度校准点数"))
					{
						// The count sits under the header cell and the temperatures follow in the
						// next columns; if TryParse fails the count becomes 0 and no temperatures
						// are read.
						int.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mCalibTempNum);
						for (int i = 0; i < this.mReportData.mCalibTempNum; i++)
						{
							float.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mCalibTemps[i]);
						}
						// Skips unused slots so the cursor lands where the loop's increment moves
						// it just past a block of 1 + CALIB_TEMP_NUM columns. For a count of 3 at
						// column c, the temperatures are read from c+1..c+3 and the next header is
						// checked at c+CALIB_TEMP_NUM+1.
						num += PubData.CALIB_TEMP_NUM - this.mReportData.mCalibTempNum - 1;
					}
					else if (row.GetCell(num).ToString().Equals("压力校准点数"))
					{
						int.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mCalibPressNum[chNo]);
						for (int i = 0; i < this.mReportData.mCalibPressNum[chNo]; i++)
						{
							float.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mCalibPress[chNo, i]);
						}
						// The pressure block ends the scan, so headers to its right on this sheet
						// are never examined.
						break;
					}
				}
				sheet = workbook.GetSheet("校准结果");
				row = sheet.GetRow(0);
				row2 = sheet.GetRow(1);
				for (int num = 0; num < row.Cells.Count; num++)
				{
					if (row.GetCell(num).ToString().Equals("校准配置"))
					{
						// Any text other than the five known configurations maps to configuration
						// 0, so such channels show under the first configType entry.
						switch (row2.GetCell(num).ToString())
						{
						case "配置1":
							this.mReportData.mConfigId[chNo] = 0;
							break;
						case "配置2":
							this.mReportData.mConfigId[chNo] = 1;
							break;
						case "配置3":
							this.mReportData.mConfigId[chNo] = 2;
							break;
						case "配置4":
							this.mReportData.mConfigId[chNo] = 3;
							break;
						case "配置5":
							this.mReportData.mConfigId[chNo] = 4;
							break;
						default:
							this.mReportData.mConfigId[chNo] = 0;
							break;
						}
					}
					else if (row.GetCell(num).ToString().Equals("T1-TAD"))
					{
						// Each temperature occupies 1 + CALIB_PRES_NUM columns: one leading column
						// is skipped, the used pressure columns are read and the rest are jumped
						// over. With 4 pressures from header column h, temperature 0 reads
						// h+1..h+4 and temperature 1 starts at h+1+CALIB_PRES_NUM.
						for (int i = 0; i < this.mReportData.mCalibTempNum; i++)
						{
							num++;
							for (int j = 0; j < this.mReportData.mCalibPressNum[chNo]; j++)
							{
								int.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mCalibPAD[chNo, i, j]);
							}
							num += PubData.CALIB_PRES_NUM - this.mReportData.mCalibPressNum[chNo];
						}
						break;
					}
				}
				// mCalibTempNum is a single value shared by all channels, so clearing it here
				// hides the PAD curve for every channel.
				if (!this.mReportData.bPressCalib)
				{
					this.mReportData.mCalibTempNum = 0;
					this.mReportData.mCalibPressNum[chNo] = 0;
					return result;
				}
				// Bubble sort of pressures into ascending order, swapping the matching AD column
				// for every temperature so each pair stays aligned. The first and last pressures
				// later become the X-axis limits. A pass with no swap ends the sort, so [50, 0,
				// 100] becomes [0, 50, 100] after one swapping pass and one clean pass.
				for (int k = 0; k < this.mReportData.mCalibPressNum[chNo] - 1; k++)
				{
					bool flag = true;
					for (int l = 0; l < this.mReportData.mCalibPressNum[chNo] - k - 1; l++)
					{
						if (this.mReportData.mCalibPress[chNo, l] > this.mReportData.mCalibPress[chNo, l + 1])
						{
							flag = false;
							float num3 = this.mReportData.mCalibPress[chNo, l];
							this.mReportData.mCalibPress[chNo, l] = this.mReportData.mCalibPress[chNo, l + 1];
							this.mReportData.mCalibPress[chNo, l + 1] = num3;
							for (int i = 0; i < this.mReportData.mCalibTempNum; i++)
							{
								int num4 = this.mReportData.mCalibPAD[chNo, i, l];
								this.mReportData.mCalibPAD[chNo, i, l] = this.mReportData.mCalibPAD[chNo, i, l + 1];
								this.mReportData.mCalibPAD[chNo, i, l + 1] = num4;
							}
						}
					}
					if (flag)
					{
						break;
					}
				}
			}
			catch
			{
				this.mReportData.mCalibTempNum = 0;
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Reads one channel's test temperatures, current and pressure points, and their error
		/// columns, using the same header-row and value-row block layout as loadCalibData. It
		/// relies on the task flags that loadReportData read first. Returns false, with the test
		/// counts cleared, if anything throws.
		/// </summary>
		private bool loadTestData(IWorkbook workbook, int chNo)
		{
			bool result = true;
			bool flag = true;
			// With neither test task enabled the counts are cleared and no sheet is opened, so a
			// workbook without test sheets still loads.
			if (!this.mReportData.bPressTest && !this.mReportData.bCurrentTest)
			{
				this.mReportData.mTestTempNum = 0;
				this.mReportData.mTestPressNum[chNo] = 0;
				this.mReportData.mTestCurrentNum = 0;
				return result;
			}
			try
			{
				ISheet sheet = workbook.GetSheet("测试参数");
				IRow row = sheet.GetRow(0);
				IRow row2 = sheet.GetRow(1);
				for (int num = 0; num < row.Cells.Count; num++)
				{
					if (row.GetCell(num).ToString().Equals("温度测试点数"))
					{
						int.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mTestTempNum);
						for (int i = 0; i < this.mReportData.mTestTempNum; i++)
						{
							float.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mTestTemps[i]);
						}
						// Same cursor arithmetic as the calibration temperatures: the block is 1 +
						// CALIB_TEMP_NUM columns wide.
						num += PubData.CALIB_TEMP_NUM - this.mReportData.mTestTempNum - 1;
					}
					else if (row.GetCell(num).ToString().Equals("电流测试点数"))
					{
						if (this.mReportData.bCurrentTest)
						{
							int.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mTestCurrentNum);
							for (int j = 0; j < this.mReportData.mTestCurrentNum; j++)
							{
								float.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mTestCurrent[j]);
							}
							// Both branches move the cursor the same distance, CALIB_CURRENT_NUM
							// plus the loop increment, so the columns after the current block line
							// up whether or not currents are read.
							num += PubData.CALIB_CURRENT_NUM - this.mReportData.mTestCurrentNum - 1;
						}
						else
						{
							num += PubData.CALIB_CURRENT_NUM;
						}
					}
					else if (row.GetCell(num).ToString().Equals("压力测试点数"))
					{
						if (this.mReportData.bPressTest)
						{
							int.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mTestPressNum[chNo]);
							for (int k = 0; k < this.mReportData.mTestPressNum[chNo]; k++)
							{
								float.TryParse(row2.GetCell(num++).ToString(), out this.mReportData.mTestPress[chNo, k]);
							}
						}
						break;
					}
				}
				if (this.mReportData.bCurrentTest)
				{
					// The sheet name carries the 1-based channel number, so channel index 0 reads
					// the sheet ending in CH1.
					ISheet sheet2 = workbook.GetSheet("电流测试-CH" + (chNo + 1).ToString());
					row = sheet2.GetRow(0);
					for (int num2 = 0; num2 < row.Cells.Count; num2++)
					{
						if (row.GetCell(num2).ToString().Equals("误差(mA)"))
						{
							// Data rows start at row 1 in temperature-major order: temperature l
							// and current m are read from row 1 + l * mTestCurrentNum + m. With 3
							// currents, temperature 1 and current 2 come from row 6.
							int num3 = 1;
							for (int l = 0; l < this.mReportData.mTestTempNum; l++)
							{
								for (int m = 0; m < this.mReportData.mTestCurrentNum; m++)
								{
									row2 = sheet2.GetRow(num3);
									if (row2 != null)
									{
										float.TryParse(row2.GetCell(num2).ToString(), out this.mReportData.mCurrentDeviation[chNo, l, m]);
									}
									else
									{
										// A missing row counts as zero error rather than failing
										// the load.
										this.mReportData.mCurrentDeviation[chNo, l, m] = 0f;
									}
									num3++;
								}
							}
							break;
						}
					}
					// mTestCurrent is shared by all channels, yet it is sorted again for each
					// channel. Only this channel's error columns move with it, which keeps them
					// aligned with the sorted currents.
					for (int k = 0; k < this.mReportData.mTestCurrentNum; k++)
					{
						flag = true;
						for (int n = 0; n < this.mReportData.mTestCurrentNum - k - 1; n++)
						{
							if (this.mReportData.mTestCurrent[n] > this.mReportData.mTestCurrent[n + 1])
							{
								flag = false;
								float num4 = this.mReportData.mTestCurrent[n];
								this.mReportData.mTestCurrent[n] = this.mReportData.mTestCurrent[n + 1];
								this.mReportData.mTestCurrent[n + 1] = num4;
								for (int i = 0; i < this.mReportData.mTestTempNum; i++)
								{
									num4 = this.mReportData.mCurrentDeviation[chNo, i, n];
									this.mReportData.mCurrentDeviation[chNo, i, n] = this.mReportData.mCurrentDeviation[chNo, i, n + 1];
									this.mReportData.mCurrentDeviation[chNo, i, n + 1] = num4;
								}
							}
						}
						if (flag)
						{
							break;
						}
					}
				}
				if (this.mReportData.bPressTest)
				{
					ISheet sheet2 = workbook.GetSheet("压力测试-CH" + (chNo + 1).ToString());
					row = sheet2.GetRow(0);
					// The scan stops only at the second header it looks for, so the first header's
					// column is read only if it lies to the left of the second.
					for (int num2 = 0; num2 < row.Cells.Count; num2++)
					{
						if (row.GetCell(num2).ToString().Equals("PV精度(%)"))
						{
							// Same row layout as the current sheet: row 1 + l * pressure count +
							// m.
							int num3 = 1;
							for (int l = 0; l < this.mReportData.mTestTempNum; l++)
							{
								for (int m = 0; m < this.mReportData.mTestPressNum[chNo]; m++)
								{
									row2 = sheet2.GetRow(num3);
									if (row2 != null)
									{
										float.TryParse(row2.GetCell(num2).ToString(), out this.mReportData.mPressDeviation[chNo, l, m]);
									}
									else
									{
										this.mReportData.mPressDeviation[chNo, l, m] = 0f;
									}
									num3++;
								}
							}
						}
						else if (row.GetCell(num2).ToString().Equals("精度(%)"))
						{
							int num3 = 1;
							for (int l = 0; l < this.mReportData.mTestTempNum; l++)
							{
								for (int m = 0; m < this.mReportData.mTestPressNum[chNo]; m++)
								{
									row2 = sheet2.GetRow(num3);
									if (row2 != null)
									{
										float.TryParse(row2.GetCell(num2).ToString(), out this.mReportData.mDeviation[chNo, l, m]);
									}
									else
									{
										this.mReportData.mDeviation[chNo, l, m] = 0f;
									}
									num3++;
								}
							}
							break;
						}
					}
					// Sorts this channel's test pressures ascending and moves both error arrays
					// with them, so the axis limits and the reference lines follow increasing
					// pressure.
					for (int k = 0; k < this.mReportData.mTestPressNum[chNo]; k++)
					{
						flag = true;
						for (int n = 0; n < this.mReportData.mTestPressNum[chNo] - k - 1; n++)
						{
							if (this.mReportData.mTestPress[chNo, n] > this.mReportData.mTestPress[chNo, n + 1])
							{
								flag = false;
								float num4 = this.mReportData.mTestPress[chNo, n];
								this.mReportData.mTestPress[chNo, n] = this.mReportData.mTestPress[chNo, n + 1];
								this.mReportData.mTestPress[chNo, n + 1] = num4;
								for (int i = 0; i < this.mReportData.mTestTempNum; i++)
								{
									num4 = this.mReportData.mPressDeviation[chNo, i, n];
									this.mReportData.mPressDeviation[chNo, i, n] = this.mReportData.mPressDeviation[chNo, i, n + 1];
									this.mReportData.mPressDeviation[chNo, i, n + 1] = num4;
									num4 = this.mReportData.mDeviation[chNo, i, n];
									this.mReportData.mDeviation[chNo, i, n] = this.mReportData.mDeviation[chNo, i, n + 1];
									this.mReportData.mDeviation[chNo, i, n + 1] = num4;
								}
							}
						}
						if (flag)
						{
							break;
						}
					}
				}
			}
			catch
			{
				this.mReportData.mTestTempNum = 0;
				this.mReportData.mTestPressNum[chNo] = 0;
				this.mReportData.mTestCurrentNum = 0;
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Opens the workbook the user picked and fills mReportData for every selected channel. A
		/// workbook with the parameter sheet describes many channels and names each channel's own
		/// file. Otherwise the workbook is a single channel file, and it is also the file that is
		/// read. Returns false if any step throws or any channel fails to load; btnSelectFile_Click
		/// ignores the result.
		/// </summary>
		private bool loadReportData(string filePath)
		{
			bool result = true;
			ISheet sheet = null;
			string directoryName = Path.GetDirectoryName(filePath);
			try
			{
				// FileShare.ReadWrite lets the file be read while another program holds it open;
				// the stream is closed as soon as NPOI has read it.
				FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				this.mWorkbook = new XSSFWorkbook(fileStream);
				fileStream.Close();
				IRow row2;
				sheet = this.mWorkbook.GetSheet("参数");
				if (sheet != null)
				{
					sheet = this.mWorkbook.GetSheet("校准结果");
					// LastRowNum is the index of the last row, so with a header in row 0 and
					// channels in rows 1..n it equals n. Row i + 1 then holds channel i.
					this.mReportData.mDeviceNum = sheet.LastRowNum;
					for (int i = 0; i < this.mReportData.mDeviceNum; i++)
					{
						IRow row = sheet.GetRow(i + 1);
						// Column 0 holds the selection flag; any text that bool.TryParse does not
						// accept leaves the channel unselected.
						bool.TryParse(row.GetCell(0).ToString(), out this.mReportData.bChSelect[i]);
					}
					sheet = this.mWorkbook.GetSheet("变送器参数");
					row2 = sheet.GetRow(0);
					int num = 0;
					// If no header matches, num ends at the cell count and the guard below leaves
					// every file name unset, so no channel is loaded.
					while (num < row2.Cells.Count)
					{
						if (row2.GetCell(num).ToString() == "ReportPath")
						{
							break;
						}
						num++;
					}
					for (int i = 0; i < this.mReportData.mDeviceNum; i++)
					{
						if (this.mReportData.bChSelect[i])
						{
							if (num < row2.Cells.Count)
							{
								IRow row = sheet.GetRow(i + 1);
								// Only the file name is kept, so channel files are looked for in
								// the folder of the picked workbook, whatever directory the cell
								// names.
								this.mReportFile[i] = Path.GetFileName(row.GetCell(num).ToString());
							}
						}
					}
					// Raises chGroup_SelectedIndexChanged only if the page changes; any redraw it
					// causes runs before the channel data below is read.
					this.chGroup.SelectedIndex = 0;
				}
				else
				{
					sheet = this.mWorkbook.GetSheet("校准结果");
					IRow row = sheet.GetRow(1);
					int num2;
					// A single channel file stores its 1-based channel number in row 1, column 1.
					// Setting mDeviceNum to that number makes the loop below reach it. Channel 37
					// gives index 36 and page 36 / 32 = 1.
					int.TryParse(row.GetCell(1).ToString(), out num2);
					this.mReportData.mDeviceNum = num2;
					num2--;
					bool.TryParse(row.GetCell(0).ToString(), out this.mReportData.bChSelect[num2]);
					this.mReportFile[num2] = Path.GetFileName(filePath);
					this.chGroup.SelectedIndex = num2 / 32;
				}
				// The task flags must be read before the per-channel loop, because loadCalibData
				// and loadTestData decide what to parse from them. The scan stops at the
				// pressure-test header.
				sheet = this.mWorkbook.GetSheet("校准任务");
				row2 = sheet.GetRow(0);
				IRow row3 = sheet.GetRow(1);
				for (int i = 0; i < row2.Cells.Count; i++)
				{
					if (row2.GetCell(i).ToString().Equals("电流校准"))
					{
						bool.TryParse(row3.GetCell(i).ToString(), out this.mReportData.bCurrentCalib);
					}
					else if (row2.GetCell(i).ToString().Equals("压力校准"))
					{
						bool.TryParse(row3.GetCell(i).ToString(), out this.mReportData.bPressCalib);
					}
					else if (row2.GetCell(i).ToString().Equals("电流测试"))
					{
						bool.TryParse(row3.GetCell(i).ToString(), out this.mReportData.bCurrentTest);
					}
					else if (row2.GetCell(i).ToString().Equals("压力测试"))
					{
						bool.TryParse(row3.GetCell(i).ToString(), out this.mReportData.bPressTest);
						break;
					}
				}
				for (int i = 0; i < this.mReportData.mDeviceNum; i++)
				{
					if (this.mReportData.bChSelect[i])
					{
						// A missing channel file is skipped without setting result to false.
						if (File.Exists(directoryName + "\\" + this.mReportFile[i]))
						{
							fileStream = new FileStream(directoryName + "\\" + this.mReportFile[i], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
							this.mWorkbook = new XSSFWorkbook(fileStream);
							fileStream.Close();
							// The || short-circuits, so when calibration parsing fails the test
							// data for that channel is not read.
							if (!this.loadCalibData(this.mWorkbook, i) || !this.loadTestData(this.mWorkbook, i))
							{
								result = false;
							}
						}
					}
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Picks a workbook, reloads everything and sets up the selection controls and the first
		/// curve to show. Previous selections are cleared first, because loadReportData only sets
		/// the flags of channels it finds.
		/// </summary>
		private void btnSelectFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = this.mPrjPath;
			openFileDialog.Filter = "文件|*.xlsx";
			openFileDialog.RestoreDirectory = true;
			openFileDialog.FilterIndex = 1;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				WaitDlg waitDlg = new WaitDlg("请稍候...");
				waitDlg.Wait_Start(waitDlg);
				for (int i = 0; i < this.mReportData.bChSelect.Length; i++)
				{
					this.mReportData.bChSelect[i] = false;
				}
				for (int i = 0; i < this.mCbDevice.Length; i++)
				{
					this.mCbDevice[i].Visible = false;
					this.mCbDevice[i].Checked = false;
				}
				this.loadReportData(openFileDialog.FileName);
				this.filePath.Text = openFileDialog.FileName;
				// Resetting to configuration 0 may raise configType_SelectedIndexChanged; the
				// configuration of the first selected channel on the current page then replaces
				// it.
				this.configType.SelectedIndex = 0;
				for (int i = 0; i < this.mCbDevice.Length; i++)
				{
					if (this.mReportData.bChSelect[i + this.chGroup.SelectedIndex * 32])
					{
						this.configType.SelectedIndex = this.mReportData.mConfigId[i + this.chGroup.SelectedIndex * 32];
						break;
					}
				}
				// This pre-checks the matching channels; updateCheckBox then repeats the same
				// selection and also sets the point counts the rebuild methods need.
				this.cb_CHAll.Checked = true;
				for (int i = 0; i < this.mCbDevice.Length; i++)
				{
					if (this.mReportData.bChSelect[i + this.chGroup.SelectedIndex * 32])
					{
						if (this.mReportData.mConfigId[i + this.chGroup.SelectedIndex * 32] == this.configType.SelectedIndex)
						{
							this.mCbDevice[i].Visible = true;
							this.mCbDevice[i].Checked = true;
						}
					}
				}
				this.updateCheckBox();
				// The first enabled task decides the opening curve: pressure calibration shows
				// P-AD, then pressure test shows deviation, then current test shows current error.
				if (this.mReportData.bPressCalib)
				{
					this.curveType.SelectedIndex = 0;
					// Setting Checked from code does not raise the Click handlers, so the
					// temperature boxes are set here and the curve is rebuilt explicitly.
					this.cb_TAll.Checked = true;
					for (int i = 0; i < this.mReportData.mCalibTempNum; i++)
					{
						this.mCbTemp[i].Checked = this.cb_TAll.Checked;
					}
					this.RebuildPADCurve();
				}
				else if (this.mReportData.bPressTest)
				{
					// Changing curveType repopulates deviationType through its handler, so the
					// spec index is set again after it.
					this.curveType.SelectedIndex = 1;
					this.deviationType.SelectedIndex = 2;
					this.cb_TAll.Checked = true;
					for (int i = 0; i < this.mReportData.mTestTempNum; i++)
					{
						this.mCbTemp[i].Checked = this.cb_TAll.Checked;
					}
					this.RebuildDeviationCurve();
				}
				else if (this.mReportData.bCurrentTest)
				{
					this.curveType.SelectedIndex = 2;
					this.deviationType.SelectedIndex = 3;
					this.cb_TAll.Checked = true;
					for (int i = 0; i < this.mReportData.mTestTempNum; i++)
					{
						this.mCbTemp[i].Checked = this.cb_TAll.Checked;
					}
					this.RebuildAoCurve();
				}
				waitDlg.Wait_End();
			}
		}

		/// <summary>
		/// Maps a curve type code to its rebuild method; any other value leaves the chart
		/// unchanged.
		/// </summary>
		private void RebuildCurves(int type)
		{
			if (type != CURVE_PAD)
			{
				if (type != CURVE_DEVIATION)
				{
					if (type != CURVE_AO_DEVIATION)
					{
						if (type == CURVE_PV_DEVIATION)
						{
							this.RebuildPvCurve();
						}
					}
					else
					{
						this.RebuildAoCurve();
					}
				}
				else
				{
					this.RebuildDeviationCurve();
				}
			}
			else
			{
				this.RebuildPADCurve();
			}
		}

		/// <summary>
		/// Replacing Items and setting SelectedIndex fires deviationType_SelectedIndexChanged,
		/// which already redraws once before the final RebuildCurves call below.
		/// </summary>
		private void curveType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The current-error scale is in uA and defaults to index 3, "4", giving a Y axis of
			// -8..8. The percentage scales default to index 2, "0.075", giving -0.15..0.15.
			if (this.curveType.SelectedIndex == CURVE_AO_DEVIATION)
			{
				this.deviationLabel.Text = "误差(uA):";
				this.deviationType.Items.Clear();
				this.deviationType.Items.AddRange(new object[]
				{
					"1",
					"2",
					"3",
					"4",
					"5",
					"6",
					"7",
					"8",
					"10"
				});
				this.deviationType.SelectedIndex = 3;
				this.deviationType.Visible = true;
				this.deviationLabel.Visible = true;
			}
			else if (this.curveType.SelectedIndex == CURVE_DEVIATION || this.curveType.SelectedIndex == CURVE_PV_DEVIATION)
			{
				this.deviationLabel.Text = "规格(%FS):";
				this.deviationType.Items.Clear();
				this.deviationType.Items.AddRange(new object[]
				{
					"0.035",
					"0.05",
					"0.075",
					"0.1",
					"0.2",
					"0.4",
					"0.5",
					"1"
				});
				this.deviationType.SelectedIndex = 2;
				this.deviationType.Visible = true;
				this.deviationLabel.Visible = true;
			}
			else
			{
				this.deviationType.Visible = false;
				this.deviationLabel.Visible = false;
			}
			this.RebuildCurves(this.curveType.SelectedIndex);
		}

		/// <summary>
		/// Redraws with the newly picked spec; the P-AD curve does not use a spec, so nothing
		/// happens for it.
		/// </summary>
		private void deviationType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.curveType.SelectedIndex == CURVE_DEVIATION)
			{
				this.RebuildDeviationCurve();
				return;
			}
			if (this.curveType.SelectedIndex == CURVE_AO_DEVIATION)
			{
				this.RebuildAoCurve();
				return;
			}
			if (this.curveType.SelectedIndex == CURVE_PV_DEVIATION)
			{
				this.RebuildPvCurve();
			}
		}

		/// <summary>
		/// deviationType is not a drop-down list, so typed text also redraws. Text that does not
		/// parse gives a spec of 0, and the Y axis then becomes 0..1 through the equal-limits
		/// check.
		/// </summary>
		private void deviationType_TextUpdate(object sender, EventArgs e)
		{
			if (this.curveType.SelectedIndex == CURVE_DEVIATION)
			{
				this.RebuildDeviationCurve();
				return;
			}
			if (this.curveType.SelectedIndex == CURVE_AO_DEVIATION)
			{
				this.RebuildAoCurve();
				return;
			}
			if (this.curveType.SelectedIndex == CURVE_PV_DEVIATION)
			{
				this.RebuildPvCurve();
			}
		}

		/// <summary>
		/// Plots AD value against calibration pressure, one line per checked channel and checked
		/// temperature. The X axis spans the first checked channel's pressures and the Y axis the
		/// smallest to largest AD plotted.
		/// </summary>
		public void RebuildPADCurve()
		{
			int firstCh = -1;
			// Starts high and low so the first plotted point sets both limits. If nothing is
			// plotted, min is pulled down to max below and the axis becomes 0..1.
			float minPad = 8388607f;
			float maxPad = 0f;
			int pad = 0;
			if (this.mReportData.mDeviceNum == 0 || this.mCurCalibPressNum == 0)
			{
				this.Curve1.Series.Clear();
				return;
			}
			for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
			{
				if (i < this.mReportData.mCalibTempNum)
				{
					// The temperature boxes are relabelled with this curve's own temperatures, one
					// decimal place, because calibration and test temperatures can differ.
					this.mCbTemp[i].Text = this.mReportData.mCalibTemps[i].ToString("F1");
					this.mCbTemp[i].Visible = true;
				}
				else
				{
					this.mCbTemp[i].Visible = false;
				}
			}
			try
			{
				this.Curve1.Series.Clear();
				this.Curve1.ChartAreas[0].AxisY.LabelStyle.Format = "N0";
				this.Curve1.ChartAreas[0].AxisX.LabelStyle.Format = "N3";
				for (int j = 0; j < this.mCbDevice.Length; j++)
				{
					if (this.mCbDevice[j].Checked)
					{
						int ch = j + this.chGroup.SelectedIndex * 32;
						if (firstCh == -1)
						{
							firstCh = ch;
						}
						for (int k = 0; k < this.mReportData.mCalibTempNum; k++)
						{
							if (this.mCbTemp[k].Checked)
							{
								// Names combine the 1-based channel and temperature, for example
								// S5_T2, so every series in the chart has a distinct name.
								Series series = new Series(string.Concat(new string[]
								{
									"S",
									(ch + 1).ToString(),
									"_T",
									(k + 1).ToString()
								}));
								series.ChartType = SeriesChartType.Line;
								// The colour comes from the temperature box, so one temperature
								// has the same colour across channels.
								series.Color = this.mCbTemp[k].ForeColor;
								series.MarkerStyle = MarkerStyle.Circle;
								series.MarkerSize = 5;
								// Uses the first visible channel's point count for every channel.
								for (int l = 0; l < this.mCurCalibPressNum; l++)
								{
									pad = this.mReportData.mCalibPAD[ch, k, l];
									if (pad < minPad)
									{
										minPad = pad;
									}
									if (pad > maxPad)
									{
										maxPad = pad;
									}
									series.Points.AddXY(this.mReportData.mCalibPress[ch, l], pad);
								}
								series.IsValueShownAsLabel = this.showCurveValue.Checked;
								this.Curve1.Series.Add(series);
							}
						}
					}
				}
			}
			catch
			{
			}
			if (firstCh != -1 && this.mCurCalibPressNum > 0)
			{
				this.Curve1.ChartAreas[0].AxisX.Minimum = this.mReportData.mCalibPress[firstCh, 0];
				this.Curve1.ChartAreas[0].AxisX.Maximum = this.mReportData.mCalibPress[firstCh, this.mCurCalibPressNum - 1];
				// Equal limits would give a zero-width axis, so the maximum is pushed up by 1.
				if (this.Curve1.ChartAreas[0].AxisX.Minimum == this.Curve1.ChartAreas[0].AxisX.Maximum)
				{
					Axis axisX = this.Curve1.ChartAreas[0].AxisX;
					axisX.Maximum = axisX.Maximum + 1.0;
				}
			}
			if (minPad > maxPad)
			{
				minPad = maxPad;
			}
			this.Curve1.ChartAreas[0].AxisY.Minimum = minPad;
			this.Curve1.ChartAreas[0].AxisY.Maximum = maxPad;
			if (this.Curve1.ChartAreas[0].AxisY.Minimum == this.Curve1.ChartAreas[0].AxisY.Maximum)
			{
				Axis axisY = this.Curve1.ChartAreas[0].AxisY;
				axisY.Maximum = axisY.Maximum + 1.0;
			}
		}

		/// <summary>
		/// Plots the test error column against test pressure for each checked channel and
		/// temperature. It adds a dotted zero line and solid lines at plus and minus the spec typed
		/// in deviationType, along the first checked channel's pressures. The Y axis spans twice
		/// the spec each way.
		/// </summary>
		private void RebuildDeviationCurve()
		{
			int firstCh = -1;
			float yLimit = 0f;
			float spec = 0f;
			if (this.mReportData.mDeviceNum == 0 || this.mCurTestPressNum == 0)
			{
				this.Curve1.Series.Clear();
				return;
			}
			for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
			{
				if (i < this.mReportData.mTestTempNum)
				{
					this.mCbTemp[i].Text = this.mReportData.mTestTemps[i].ToString("F1");
					this.mCbTemp[i].Visible = true;
				}
				else
				{
					this.mCbTemp[i].Visible = false;
				}
			}
			float.TryParse(this.deviationType.Text, out spec);
			yLimit = spec;
			this.Curve1.Series.Clear();
			this.Curve1.ChartAreas[0].AxisY.LabelStyle.Format = "N3";
			this.Curve1.ChartAreas[0].AxisX.LabelStyle.Format = "N3";
			for (int j = 0; j < this.mCbDevice.Length; j++)
			{
				if (this.mCbDevice[j].Checked)
				{
					int ch = j + this.chGroup.SelectedIndex * 32;
					if (firstCh == -1)
					{
						firstCh = ch;
					}
					for (int k = 0; k < this.mReportData.mTestTempNum; k++)
					{
						if (this.mCbTemp[k].Checked)
						{
							Series series = new Series(string.Concat(new string[]
							{
								"S",
								(ch + 1).ToString(),
								"_T",
								(k + 1).ToString()
							}));
							series.ChartType = SeriesChartType.Line;
							series.Color = this.mCbTemp[k].ForeColor;
							series.MarkerStyle = MarkerStyle.Circle;
							series.MarkerSize = 5;
							series.LabelFormat = "N3";
							for (int l = 0; l < this.mCurTestPressNum; l++)
							{
								series.Points.AddXY(this.mReportData.mTestPress[ch, l], this.mReportData.mDeviation[ch, k, l]);
							}
							series.IsValueShownAsLabel = this.showCurveValue.Checked;
							this.Curve1.Series.Add(series);
						}
					}
				}
			}
			// The reference series names include the spec text so they stay distinct from the
			// S<channel>_T<temp> data series.
			Series series2 = new Series("S0" + this.deviationType.Text);
			Series series3 = new Series("S+" + this.deviationType.Text);
			Series series4 = new Series("S-" + this.deviationType.Text);
			series2.ChartType = SeriesChartType.Line;
			series2.Color = Color.Red;
			series2.BorderWidth = 1;
			series2.BorderDashStyle = ChartDashStyle.Dot;
			series3.ChartType = SeriesChartType.Line;
			series3.Color = Color.Red;
			series3.BorderWidth = 3;
			series4.ChartType = SeriesChartType.Line;
			series4.Color = Color.Red;
			series4.BorderWidth = 3;
			// With no channel checked, the reference series stay empty but are still added.
			for (int m = 0; firstCh != -1 && m < this.mCurTestPressNum; m++)
			{
				series2.Points.AddXY(this.mReportData.mTestPress[firstCh, m], 0.0);
				series3.Points.AddXY(this.mReportData.mTestPress[firstCh, m], spec);
				series4.Points.AddXY(this.mReportData.mTestPress[firstCh, m], spec * -1.0);
			}
			this.Curve1.Series.Add(series2);
			this.Curve1.Series.Add(series3);
			this.Curve1.Series.Add(series4);
			if (firstCh != -1 && this.mCurTestPressNum > 0)
			{
				this.Curve1.ChartAreas[0].AxisX.Minimum = this.mReportData.mTestPress[firstCh, 0];
				this.Curve1.ChartAreas[0].AxisX.Maximum = this.mReportData.mTestPress[firstCh, this.mCurTestPressNum - 1];
				if (this.Curve1.ChartAreas[0].AxisX.Minimum == this.Curve1.ChartAreas[0].AxisX.Maximum)
				{
					Axis axisX = this.Curve1.ChartAreas[0].AxisX;
					axisX.Maximum = axisX.Maximum + 1.0;
				}
			}
			// Doubling leaves headroom beyond the limit lines: a spec of 0.075 gives a Y axis of
			// -0.15..0.15.
			yLimit *= 2f;
			this.Curve1.ChartAreas[0].AxisY.Minimum = yLimit * -1.0;
			this.Curve1.ChartAreas[0].AxisY.Maximum = yLimit;
			if (this.Curve1.ChartAreas[0].AxisY.Minimum == this.Curve1.ChartAreas[0].AxisY.Maximum)
			{
				Axis axisY = this.Curve1.ChartAreas[0].AxisY;
				axisY.Maximum = axisY.Maximum + 1.0;
			}
		}

		/// <summary>
		/// Plots current error against test current for each checked channel and temperature, with
		/// the same zero and plus/minus spec reference lines. It uses the shared current list and
		/// current count rather than the per-channel pressure counts, so it checks only that some
		/// channel was loaded.
		/// </summary>
		public void RebuildAoCurve()
		{
			float yLimit = 0f;
			float spec = 0f;
			if (this.mReportData.mDeviceNum == 0)
			{
				this.Curve1.Series.Clear();
				return;
			}
			for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
			{
				if (i < this.mReportData.mTestTempNum)
				{
					this.mCbTemp[i].Text = this.mReportData.mTestTemps[i].ToString("F1");
					this.mCbTemp[i].Visible = true;
				}
				else
				{
					this.mCbTemp[i].Visible = false;
				}
			}
			float.TryParse(this.deviationType.Text, out spec);
			yLimit = spec;
			this.Curve1.Series.Clear();
			this.Curve1.ChartAreas[0].AxisY.LabelStyle.Format = "N1";
			this.Curve1.ChartAreas[0].AxisX.LabelStyle.Format = "N4";
			for (int j = 0; j < this.mCbDevice.Length; j++)
			{
				if (this.mCbDevice[j].Checked)
				{
					int ch = j + this.chGroup.SelectedIndex * 32;
					for (int k = 0; k < this.mReportData.mTestTempNum; k++)
					{
						if (this.mCbTemp[k].Checked)
						{
							Series series = new Series(string.Concat(new string[]
							{
								"S",
								(ch + 1).ToString(),
								"_T",
								(k + 1).ToString()
							}));
							series.ChartType = SeriesChartType.Line;
							series.Color = this.mCbTemp[k].ForeColor;
							series.MarkerStyle = MarkerStyle.Circle;
							series.MarkerSize = 5;
							series.LabelFormat = "N3";
							for (int l = 0; l < this.mReportData.mTestCurrentNum; l++)
							{
								// Errors read from the mA column are multiplied by 1000, so they
								// are drawn in uA like the spec selected under the uA label.
								series.Points.AddXY(this.mReportData.mTestCurrent[l], this.mReportData.mCurrentDeviation[ch, k, l] * 1000f);
							}
							series.IsValueShownAsLabel = this.showCurveValue.Checked;
							this.Curve1.Series.Add(series);
						}
					}
				}
			}
			Series series2 = new Series("S0" + this.deviationType.Text);
			Series series3 = new Series("S+" + this.deviationType.Text);
			Series series4 = new Series("S-" + this.deviationType.Text);
			series2.ChartType = SeriesChartType.Line;
			series2.Color = Color.Red;
			series2.BorderWidth = 1;
			series2.BorderDashStyle = ChartDashStyle.Dot;
			series3.ChartType = SeriesChartType.Line;
			series3.Color = Color.Red;
			series3.BorderWidth = 3;
			series4.ChartType = SeriesChartType.Line;
			series4.Color = Color.Red;
			series4.BorderWidth = 3;
			for (int m = 0; m < this.mReportData.mTestCurrentNum; m++)
			{
				series2.Points.AddXY(this.mReportData.mTestCurrent[m], 0.0);
				series3.Points.AddXY(this.mReportData.mTestCurrent[m], spec);
				series4.Points.AddXY(this.mReportData.mTestCurrent[m], spec * -1.0);
			}
			this.Curve1.Series.Add(series2);
			this.Curve1.Series.Add(series3);
			this.Curve1.Series.Add(series4);
			if (this.mReportData.mTestCurrentNum > 0)
			{
				// The X axis is widened to whole numbers in either order of the current list:
				// 3.8..20.5 gives 3..21.
				if (this.mReportData.mTestCurrent[0] < this.mReportData.mTestCurrent[this.mReportData.mTestCurrentNum - 1])
				{
					this.Curve1.ChartAreas[0].AxisX.Minimum = Math.Floor(this.mReportData.mTestCurrent[0]);
					this.Curve1.ChartAreas[0].AxisX.Maximum = Math.Ceiling(this.mReportData.mTestCurrent[this.mReportData.mTestCurrentNum - 1]);
				}
				else
				{
					this.Curve1.ChartAreas[0].AxisX.Minimum = Math.Floor(this.mReportData.mTestCurrent[this.mReportData.mTestCurrentNum - 1]);
					this.Curve1.ChartAreas[0].AxisX.Maximum = Math.Ceiling(this.mReportData.mTestCurrent[0]);
				}
				if (this.Curve1.ChartAreas[0].AxisX.Minimum == this.Curve1.ChartAreas[0].AxisX.Maximum)
				{
					Axis axisX = this.Curve1.ChartAreas[0].AxisX;
					axisX.Maximum = axisX.Maximum + 1.0;
				}
			}
			yLimit *= 2f;
			this.Curve1.ChartAreas[0].AxisY.Minimum = yLimit * -1.0;
			this.Curve1.ChartAreas[0].AxisY.Maximum = yLimit;
			if (this.Curve1.ChartAreas[0].AxisY.Minimum == this.Curve1.ChartAreas[0].AxisY.Maximum)
			{
				Axis axisY = this.Curve1.ChartAreas[0].AxisY;
				axisY.Maximum = axisY.Maximum + 1.0;
			}
		}

		/// <summary>
		/// Same as RebuildDeviationCurve, except that the points come from the PV error column that
		/// loadTestData stores in mPressDeviation.
		/// </summary>
		private void RebuildPvCurve()
		{
			int firstCh = -1;
			float yLimit = 0f;
			float spec = 0f;
			if (this.mReportData.mDeviceNum == 0 || this.mCurTestPressNum == 0)
			{
				this.Curve1.Series.Clear();
				return;
			}
			for (int i = 0; i < PubData.CALIB_TEMP_NUM; i++)
			{
				if (i < this.mReportData.mTestTempNum)
				{
					this.mCbTemp[i].Text = this.mReportData.mTestTemps[i].ToString("F1");
					this.mCbTemp[i].Visible = true;
				}
				else
				{
					this.mCbTemp[i].Visible = false;
				}
			}
			float.TryParse(this.deviationType.Text, out spec);
			yLimit = spec;
			this.Curve1.Series.Clear();
			this.Curve1.ChartAreas[0].AxisY.LabelStyle.Format = "N3";
			this.Curve1.ChartAreas[0].AxisX.LabelStyle.Format = "N3";
			for (int j = 0; j < this.mCbDevice.Length; j++)
			{
				if (this.mCbDevice[j].Checked)
				{
					int ch = j + this.chGroup.SelectedIndex * 32;
					if (firstCh == -1)
					{
						firstCh = ch;
					}
					for (int k = 0; k < this.mReportData.mTestTempNum; k++)
					{
						if (this.mCbTemp[k].Checked)
						{
							Series series = new Series(string.Concat(new string[]
							{
								"S",
								(ch + 1).ToString(),
								"_T",
								(k + 1).ToString()
							}));
							series.ChartType = SeriesChartType.Line;
							series.Color = this.mCbTemp[k].ForeColor;
							series.MarkerStyle = MarkerStyle.Circle;
							series.MarkerSize = 5;
							series.LabelFormat = "N3";
							for (int l = 0; l < this.mCurTestPressNum; l++)
							{
								series.Points.AddXY(this.mReportData.mTestPress[ch, l], this.mReportData.mPressDeviation[ch, k, l]);
							}
							series.IsValueShownAsLabel = this.showCurveValue.Checked;
							this.Curve1.Series.Add(series);
						}
					}
				}
			}
			Series series2 = new Series("S0" + this.deviationType.Text);
			Series series3 = new Series("S+" + this.deviationType.Text);
			Series series4 = new Series("S-" + this.deviationType.Text);
			series2.ChartType = SeriesChartType.Line;
			series2.Color = Color.Red;
			series2.BorderWidth = 1;
			series2.BorderDashStyle = ChartDashStyle.Dot;
			series3.ChartType = SeriesChartType.Line;
			series3.Color = Color.Red;
			series3.BorderWidth = 3;
			series4.ChartType = SeriesChartType.Line;
			series4.Color = Color.Red;
			series4.BorderWidth = 3;
			for (int m = 0; firstCh != -1 && m < this.mCurTestPressNum; m++)
			{
				series2.Points.AddXY(this.mReportData.mTestPress[firstCh, m], 0.0);
				series3.Points.AddXY(this.mReportData.mTestPress[firstCh, m], spec);
				series4.Points.AddXY(this.mReportData.mTestPress[firstCh, m], spec * -1.0);
			}
			this.Curve1.Series.Add(series2);
			this.Curve1.Series.Add(series3);
			this.Curve1.Series.Add(series4);
			if (firstCh != -1 && this.mCurTestPressNum > 0)
			{
				this.Curve1.ChartAreas[0].AxisX.Minimum = this.mReportData.mTestPress[firstCh, 0];
				this.Curve1.ChartAreas[0].AxisX.Maximum = this.mReportData.mTestPress[firstCh, this.mCurTestPressNum - 1];
				if (this.Curve1.ChartAreas[0].AxisX.Minimum == this.Curve1.ChartAreas[0].AxisX.Maximum)
				{
					Axis axisX = this.Curve1.ChartAreas[0].AxisX;
					axisX.Maximum = axisX.Maximum + 1.0;
				}
			}
			yLimit *= 2f;
			this.Curve1.ChartAreas[0].AxisY.Minimum = yLimit * -1.0;
			this.Curve1.ChartAreas[0].AxisY.Maximum = yLimit;
			if (this.Curve1.ChartAreas[0].AxisY.Minimum == this.Curve1.ChartAreas[0].AxisY.Maximum)
			{
				Axis axisY = this.Curve1.ChartAreas[0].AxisY;
				axisY.Maximum = axisY.Maximum + 1.0;
			}
		}

		/// <summary>
		/// Click is raised after the box has toggled. Unchecking any temperature clears "all".
		/// Checking one sets "all" only if every temperature in use for the current curve is now
		/// checked.
		/// </summary>
		private void cb_T_Click(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			bool flag = true;
			if (!checkBox.Checked)
			{
				this.cb_TAll.Checked = false;
			}
			else
			{
				int num;
				if (this.curveType.SelectedIndex == CURVE_PAD)
				{
					num = this.mReportData.mCalibTempNum;
				}
				else
				{
					num = this.mReportData.mTestTempNum;
				}
				// With no temperatures loaded, the first box alone decides the "all" state.
				if (num == 0)
				{
					num = 1;
				}
				for (int i = 0; i < num; i++)
				{
					if (!this.mCbTemp[i].Checked)
					{
						flag = false;
						break;
					}
				}
				this.cb_TAll.Checked = flag;
			}
			this.RebuildCurves(this.curveType.SelectedIndex);
		}

		/// <summary>
		/// Applies the "all" state to the temperature boxes in use for the current curve type and
		/// redraws; a count of 0 still sets the first box.
		/// </summary>
		private void cb_TAll_Click(object sender, EventArgs e)
		{
			int num;
			if (this.curveType.SelectedIndex == CURVE_PAD)
			{
				num = this.mReportData.mCalibTempNum;
			}
			else
			{
				num = this.mReportData.mTestTempNum;
			}
			if (num == 0)
			{
				num = 1;
			}
			for (int i = 0; i < num; i++)
			{
				this.mCbTemp[i].Checked = this.cb_TAll.Checked;
			}
			this.RebuildCurves(this.curveType.SelectedIndex);
		}

		/// <summary>
		/// After a channel box is clicked, "all" stays set only if every unchecked box is hidden,
		/// meaning its channel is unselected or belongs to another configuration.
		/// </summary>
		private void cb_CH_Click(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			bool flag = true;
			if (!checkBox.Checked)
			{
				this.cb_CHAll.Checked = false;
			}
			else
			{
				for (int i = 0; i < this.mCbDevice.Length; i++)
				{
					if (!this.mCbDevice[i].Checked)
					{
						if (this.mReportData.bChSelect[i + this.chGroup.SelectedIndex * 32])
						{
							if (this.mReportData.mConfigId[i + this.chGroup.SelectedIndex * 32] == this.configType.SelectedIndex)
							{
								flag = false;
								break;
							}
						}
					}
				}
				this.cb_CHAll.Checked = flag;
			}
			this.RebuildCurves(this.curveType.SelectedIndex);
		}

		/// <summary>
		/// Only the boxes that updateCheckBox shows, meaning selected channels of the chosen
		/// configuration, follow the "all" box.
		/// </summary>
		private void cb_CHAll_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < this.mCbDevice.Length; i++)
			{
				if (this.mReportData.bChSelect[i + this.chGroup.SelectedIndex * 32])
				{
					if (this.mReportData.mConfigId[i + this.chGroup.SelectedIndex * 32] == this.configType.SelectedIndex)
					{
						this.mCbDevice[i].Checked = this.cb_CHAll.Checked;
					}
				}
			}
			this.RebuildCurves(this.curveType.SelectedIndex);
		}

		/// <summary>
		/// Shows and checks the current page's channels that are selected and match configType, and
		/// hides and clears the rest. It takes the point counts from the lowest such channel, or
		/// zero if there is none, so the rebuild clears the chart. It then redraws the current
		/// curve.
		/// </summary>
		private void updateCheckBox()
		{
			int num = -1;
			this.cb_CHAll.Checked = true;
			for (int i = 0; i < this.mCbDevice.Length; i++)
			{
				if (this.mReportData.bChSelect[i + this.chGroup.SelectedIndex * 32] && this.mReportData.mConfigId[i + this.chGroup.SelectedIndex * 32] == this.configType.SelectedIndex)
				{
					this.mCbDevice[i].Visible = true;
					this.mCbDevice[i].Checked = true;
					if (num == -1)
					{
						num = i + this.chGroup.SelectedIndex * 32;
					}
				}
				else
				{
					this.mCbDevice[i].Visible = false;
					this.mCbDevice[i].Checked = false;
				}
			}
			if (num == -1)
			{
				this.mCurCalibPressNum = 0;
				this.mCurTestPressNum = 0;
			}
			else
			{
				this.mCurCalibPressNum = this.mReportData.mCalibPressNum[num];
				this.mCurTestPressNum = this.mReportData.mTestPressNum[num];
			}
			this.RebuildCurves(this.curveType.SelectedIndex);
		}

		private void configType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.updateCheckBox();
		}

		private void showCurveValue_CheckedChanged(object sender, EventArgs e)
		{
			this.RebuildCurves(this.curveType.SelectedIndex);
		}

		/// <summary>
		/// Relabels the boxes with 1-based channel numbers for the chosen page: on page 1 the first
		/// box reads "33". Only 1..9 get a leading zero.
		/// </summary>
		private void chGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			int num = 1;
			while (num <= this.mCbDevice.Length)
			{
				this.mCbDevice[num - 1].Text = (num + this.chGroup.SelectedIndex * 32).ToString().PadLeft(2, '0');
				num++;
			}
			this.updateCheckBox();
		}

		/// <summary>
		/// Saves a PNG screenshot of the form's screen area. The button stays disabled while the
		/// dialog and the capture run.
		/// </summary>
		private void btnPhoto_Click(object sender, EventArgs e)
		{
			this.btnPhoto.Enabled = false;
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "文件|*.png";
			saveFileDialog.FilterIndex = 1;
			saveFileDialog.RestoreDirectory = true;
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// The pause gives the closed save dialog time to vanish from the screen, because
				// CopyFromScreen copies whatever pixels are visible there, including other
				// windows.
				Thread.Sleep(500);
				Bitmap bitmap = new Bitmap(base.Width, base.Height);
				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.CompositingQuality = CompositingQuality.HighQuality;
				graphics.CopyFromScreen(base.Left, base.Top, 0, 0, base.Size);
				bitmap.Save(saveFileDialog.FileName.ToString());
				MessageBox.Show("保存成功");
			}
			this.btnPhoto.Enabled = true;
		}

		/// <summary>
		/// Starts the report generator found under the application folder with the selected
		/// workbook path. Double quotes are removed from the path so it stays a single quoted
		/// argument.
		/// </summary>
		private void btnGenerateReport_Click(object sender, EventArgs e)
		{
			if (this.filePath.Text != "")
			{
				if (File.Exists(Application.StartupPath + "\\TestReport\\main\\main.exe"))
				{
					Common.COMM_RunProcess(Application.StartupPath + "\\TestReport\\main\\main.exe", "-c \"" + this.filePath.Text.Replace("\"", "") + "\"");
					return;
				}
				MessageBox.Show("报告生成系统不存在.");
				return;
			}
			else
			{
				MessageBox.Show("请先选择校准报告.");
			}
		}

		/// <summary>
		/// Disposes the designer's component container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls and wires their handlers. Check boxes react to Click,
		/// so only user clicks redraw, while the combo boxes react to SelectedIndexChanged, which
		/// code changes also raise. The chart starts with one default series that the first rebuild
		/// clears.
		/// </summary>
		private void InitializeComponent()
		{
			ChartArea chartArea = new ChartArea();
			Legend legend = new Legend();
			Series series = new Series();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Report));
			this.panel1 = new Panel();
			this.btnGenerateReport = new SimpleButton();
			this.showCurveValue = new CheckBox();
			this.configType = new ComboBox();
			this.label2 = new Label();
			this.btnPhoto = new SimpleButton();
			this.deviationType = new ComboBox();
			this.deviationLabel = new Label();
			this.curveType = new ComboBox();
			this.label3 = new Label();
			this.Curve1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.btnSelectFile = new SimpleButton();
			this.filePath = new TextBox();
			this.groupBox2 = new GroupBox();
			this.chGroup = new ComboBox();
			this.cb_CH32 = new CheckBox();
			this.cb_CH31 = new CheckBox();
			this.cb_CH30 = new CheckBox();
			this.cb_CH29 = new CheckBox();
			this.cb_CH28 = new CheckBox();
			this.cb_CH27 = new CheckBox();
			this.cb_CH26 = new CheckBox();
			this.cb_CH25 = new CheckBox();
			this.cb_CH24 = new CheckBox();
			this.cb_CH23 = new CheckBox();
			this.cb_CH22 = new CheckBox();
			this.cb_CH21 = new CheckBox();
			this.cb_CH20 = new CheckBox();
			this.cb_CH19 = new CheckBox();
			this.cb_CH18 = new CheckBox();
			this.cb_CH17 = new CheckBox();
			this.cb_CH16 = new CheckBox();
			this.cb_CH15 = new CheckBox();
			this.cb_CH14 = new CheckBox();
			this.cb_CH13 = new CheckBox();
			this.cb_CH12 = new CheckBox();
			this.cb_CH11 = new CheckBox();
			this.cb_CH10 = new CheckBox();
			this.cb_CH09 = new CheckBox();
			this.cb_CH08 = new CheckBox();
			this.cb_CH07 = new CheckBox();
			this.cb_CH06 = new CheckBox();
			this.cb_CHAll = new CheckBox();
			this.cb_CH05 = new CheckBox();
			this.cb_CH04 = new CheckBox();
			this.cb_CH03 = new CheckBox();
			this.cb_CH02 = new CheckBox();
			this.cb_CH01 = new CheckBox();
			this.label1 = new Label();
			this.groupBox1 = new GroupBox();
			this.cb_TAll = new CheckBox();
			this.cb_T1 = new CheckBox();
			this.cb_T7 = new CheckBox();
			this.cb_T2 = new CheckBox();
			this.cb_T6 = new CheckBox();
			this.cb_T3 = new CheckBox();
			this.cb_T5 = new CheckBox();
			this.cb_T4 = new CheckBox();
			this.panel1.SuspendLayout();
			((ISupportInitialize)this.Curve1).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.panel1.AutoScroll = true;
			this.panel1.Controls.Add(this.btnGenerateReport);
			this.panel1.Controls.Add(this.showCurveValue);
			this.panel1.Controls.Add(this.configType);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.btnPhoto);
			this.panel1.Controls.Add(this.deviationType);
			this.panel1.Controls.Add(this.deviationLabel);
			this.panel1.Controls.Add(this.curveType);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.Curve1);
			this.panel1.Controls.Add(this.btnSelectFile);
			this.panel1.Controls.Add(this.filePath);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(1253, 702);
			this.panel1.TabIndex = 19;
			this.btnGenerateReport.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnGenerateReport.Location = new Point(1097, 615);
			this.btnGenerateReport.Name = "btnGenerateReport";
			this.btnGenerateReport.Size = new Size(58, 26);
			this.btnGenerateReport.TabIndex = 53;
			this.btnGenerateReport.TabStop = false;
			this.btnGenerateReport.Text = "生成报告";
			this.btnGenerateReport.Visible = false;
			this.btnGenerateReport.Click += new EventHandler(this.btnGenerateReport_Click);
			this.showCurveValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.showCurveValue.ForeColor = Color.FromArgb(32, 31, 53);
			this.showCurveValue.Location = new Point(1047, 289);
			this.showCurveValue.Name = "showCurveValue";
			this.showCurveValue.Size = new Size(94, 18);
			this.showCurveValue.TabIndex = 52;
			this.showCurveValue.Text = "显示曲线值";
			this.showCurveValue.UseVisualStyleBackColor = true;
			this.showCurveValue.CheckedChanged += new EventHandler(this.showCurveValue_CheckedChanged);
			this.configType.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.configType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.configType.FormattingEnabled = true;
			this.configType.Items.AddRange(new object[]
			{
				"配置1",
				"配置2",
				"配置3",
				"配置4",
				"配置5"
			});
			this.configType.Location = new Point(1116, 247);
			this.configType.Name = "configType";
			this.configType.Size = new Size(76, 22);
			this.configType.TabIndex = 51;
			this.configType.SelectedIndexChanged += new EventHandler(this.configType_SelectedIndexChanged);
			this.label2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.label2.AutoSize = true;
			this.label2.Location = new Point(1044, 251);
			this.label2.Name = "label2";
			this.label2.Size = new Size(59, 14);
			this.label2.TabIndex = 50;
			this.label2.Text = "校准配置:";
			this.btnPhoto.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnPhoto.Enabled = false;
			this.btnPhoto.Location = new Point(1098, 672);
			this.btnPhoto.Name = "btnPhoto";
			this.btnPhoto.Size = new Size(58, 26);
			this.btnPhoto.TabIndex = 49;
			this.btnPhoto.TabStop = false;
			this.btnPhoto.Text = "截屏保存";
			this.btnPhoto.Visible = false;
			this.btnPhoto.Click += new EventHandler(this.btnPhoto_Click);
			this.deviationType.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.deviationType.FormattingEnabled = true;
			this.deviationType.Items.AddRange(new object[]
			{
				"0.035",
				"0.05",
				"0.075",
				"0.1",
				"0.2",
				"0.4",
				"0.5",
				"1"
			});
			this.deviationType.Location = new Point(1189, 46);
			this.deviationType.Name = "deviationType";
			this.deviationType.Size = new Size(61, 22);
			this.deviationType.TabIndex = 48;
			this.deviationType.Visible = false;
			this.deviationType.SelectedIndexChanged += new EventHandler(this.deviationType_SelectedIndexChanged);
			this.deviationType.TextUpdate += new EventHandler(this.deviationType_TextUpdate);
			this.deviationLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.deviationLabel.AutoSize = true;
			this.deviationLabel.Location = new Point(1118, 50);
			this.deviationLabel.Name = "deviationLabel";
			this.deviationLabel.Size = new Size(70, 14);
			this.deviationLabel.TabIndex = 47;
			this.deviationLabel.Text = "规格(%FS):";
			this.deviationLabel.Visible = false;
			this.curveType.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.curveType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.curveType.FormattingEnabled = true;
			this.curveType.Items.AddRange(new object[]
			{
				"P-AD曲线",
				"误差曲线",
				"电流误差",
				"PV误差"
			});
			this.curveType.Location = new Point(1037, 46);
			this.curveType.Name = "curveType";
			this.curveType.Size = new Size(76, 22);
			this.curveType.TabIndex = 46;
			this.curveType.SelectedIndexChanged += new EventHandler(this.curveType_SelectedIndexChanged);
			this.label3.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.label3.AutoSize = true;
			this.label3.Location = new Point(996, 50);
			this.label3.Name = "label3";
			this.label3.Size = new Size(35, 14);
			this.label3.TabIndex = 45;
			this.label3.Text = "类型:";
			this.Curve1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			chartArea.Name = "ChartArea1";
			this.Curve1.ChartAreas.Add(chartArea);
			legend.Enabled = false;
			legend.LegendStyle = LegendStyle.Column;
			legend.Name = "Legend1";
			this.Curve1.Legends.Add(legend);
			this.Curve1.Location = new Point(3, 3);
			this.Curve1.Name = "Curve1";
			series.ChartArea = "ChartArea1";
			series.Legend = "Legend1";
			series.Name = "Series1";
			this.Curve1.Series.Add(series);
			this.Curve1.Size = new Size(982, 696);
			this.Curve1.TabIndex = 26;
			this.btnSelectFile.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnSelectFile.Location = new Point(1206, 12);
			this.btnSelectFile.Name = "btnSelectFile";
			this.btnSelectFile.Size = new Size(31, 21);
			this.btnSelectFile.TabIndex = 29;
			this.btnSelectFile.Text = "...";
			this.btnSelectFile.Click += new EventHandler(this.btnSelectFile_Click);
			this.filePath.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.filePath.Location = new Point(1037, 11);
			this.filePath.Name = "filePath";
			this.filePath.Size = new Size(164, 22);
			this.filePath.TabIndex = 28;
			this.groupBox2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.groupBox2.Controls.Add(this.chGroup);
			this.groupBox2.Controls.Add(this.cb_CH32);
			this.groupBox2.Controls.Add(this.cb_CH31);
			this.groupBox2.Controls.Add(this.cb_CH30);
			this.groupBox2.Controls.Add(this.cb_CH29);
			this.groupBox2.Controls.Add(this.cb_CH28);
			this.groupBox2.Controls.Add(this.cb_CH27);
			this.groupBox2.Controls.Add(this.cb_CH26);
			this.groupBox2.Controls.Add(this.cb_CH25);
			this.groupBox2.Controls.Add(this.cb_CH24);
			this.groupBox2.Controls.Add(this.cb_CH23);
			this.groupBox2.Controls.Add(this.cb_CH22);
			this.groupBox2.Controls.Add(this.cb_CH21);
			this.groupBox2.Controls.Add(this.cb_CH20);
			this.groupBox2.Controls.Add(this.cb_CH19);
			this.groupBox2.Controls.Add(this.cb_CH18);
			this.groupBox2.Controls.Add(this.cb_CH17);
			this.groupBox2.Controls.Add(this.cb_CH16);
			this.groupBox2.Controls.Add(this.cb_CH15);
			this.groupBox2.Controls.Add(this.cb_CH14);
			this.groupBox2.Controls.Add(this.cb_CH13);
			this.groupBox2.Controls.Add(this.cb_CH12);
			this.groupBox2.Controls.Add(this.cb_CH11);
			this.groupBox2.Controls.Add(this.cb_CH10);
			this.groupBox2.Controls.Add(this.cb_CH09);
			this.groupBox2.Controls.Add(this.cb_CH08);
			this.groupBox2.Controls.Add(this.cb_CH07);
			this.groupBox2.Controls.Add(this.cb_CH06);
			this.groupBox2.Controls.Add(this.cb_CHAll);
			this.groupBox2.Controls.Add(this.cb_CH05);
			this.groupBox2.Controls.Add(this.cb_CH04);
			this.groupBox2.Controls.Add(this.cb_CH03);
			this.groupBox2.Controls.Add(this.cb_CH02);
			this.groupBox2.Controls.Add(this.cb_CH01);
			this.groupBox2.Location = new Point(996, 326);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(245, 238);
			this.groupBox2.TabIndex = 25;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "变送器";
			this.chGroup.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.chGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			this.chGroup.FormattingEnabled = true;
			this.chGroup.Items.AddRange(new object[]
			{
				"01~32",
				"33~64",
				"64~96",
				"97~128"
			});
			this.chGroup.Location = new Point(120, 27);
			this.chGroup.Name = "chGroup";
			this.chGroup.Size = new Size(76, 22);
			this.chGroup.TabIndex = 57;
			this.chGroup.SelectedIndexChanged += new EventHandler(this.chGroup_SelectedIndexChanged);
			this.cb_CH32.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH32.AutoSize = true;
			this.cb_CH32.Location = new Point(57, 207);
			this.cb_CH32.Name = "cb_CH32";
			this.cb_CH32.Size = new Size(40, 18);
			this.cb_CH32.TabIndex = 56;
			this.cb_CH32.Text = "32";
			this.cb_CH32.UseVisualStyleBackColor = true;
			this.cb_CH32.Visible = false;
			this.cb_CH32.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH31.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH31.AutoSize = true;
			this.cb_CH31.Location = new Point(9, 207);
			this.cb_CH31.Name = "cb_CH31";
			this.cb_CH31.Size = new Size(40, 18);
			this.cb_CH31.TabIndex = 55;
			this.cb_CH31.Text = "31";
			this.cb_CH31.UseVisualStyleBackColor = true;
			this.cb_CH31.Visible = false;
			this.cb_CH31.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH30.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH30.AutoSize = true;
			this.cb_CH30.Location = new Point(201, 183);
			this.cb_CH30.Name = "cb_CH30";
			this.cb_CH30.Size = new Size(40, 18);
			this.cb_CH30.TabIndex = 54;
			this.cb_CH30.Text = "30";
			this.cb_CH30.UseVisualStyleBackColor = true;
			this.cb_CH30.Visible = false;
			this.cb_CH30.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH29.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH29.AutoSize = true;
			this.cb_CH29.Location = new Point(153, 183);
			this.cb_CH29.Name = "cb_CH29";
			this.cb_CH29.Size = new Size(40, 18);
			this.cb_CH29.TabIndex = 53;
			this.cb_CH29.Text = "29";
			this.cb_CH29.UseVisualStyleBackColor = true;
			this.cb_CH29.Visible = false;
			this.cb_CH29.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH28.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH28.AutoSize = true;
			this.cb_CH28.Location = new Point(105, 183);
			this.cb_CH28.Name = "cb_CH28";
			this.cb_CH28.Size = new Size(40, 18);
			this.cb_CH28.TabIndex = 52;
			this.cb_CH28.Text = "28";
			this.cb_CH28.UseVisualStyleBackColor = true;
			this.cb_CH28.Visible = false;
			this.cb_CH28.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH27.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH27.AutoSize = true;
			this.cb_CH27.Location = new Point(57, 183);
			this.cb_CH27.Name = "cb_CH27";
			this.cb_CH27.Size = new Size(40, 18);
			this.cb_CH27.TabIndex = 51;
			this.cb_CH27.Text = "27";
			this.cb_CH27.UseVisualStyleBackColor = true;
			this.cb_CH27.Visible = false;
			this.cb_CH27.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH26.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH26.AutoSize = true;
			this.cb_CH26.Location = new Point(9, 183);
			this.cb_CH26.Name = "cb_CH26";
			this.cb_CH26.Size = new Size(40, 18);
			this.cb_CH26.TabIndex = 50;
			this.cb_CH26.Text = "26";
			this.cb_CH26.UseVisualStyleBackColor = true;
			this.cb_CH26.Visible = false;
			this.cb_CH26.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH25.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH25.AutoSize = true;
			this.cb_CH25.Location = new Point(201, 159);
			this.cb_CH25.Name = "cb_CH25";
			this.cb_CH25.Size = new Size(40, 18);
			this.cb_CH25.TabIndex = 49;
			this.cb_CH25.Text = "25";
			this.cb_CH25.UseVisualStyleBackColor = true;
			this.cb_CH25.Visible = false;
			this.cb_CH25.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH24.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH24.AutoSize = true;
			this.cb_CH24.Location = new Point(153, 159);
			this.cb_CH24.Name = "cb_CH24";
			this.cb_CH24.Size = new Size(40, 18);
			this.cb_CH24.TabIndex = 48;
			this.cb_CH24.Text = "24";
			this.cb_CH24.UseVisualStyleBackColor = true;
			this.cb_CH24.Visible = false;
			this.cb_CH24.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH23.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH23.AutoSize = true;
			this.cb_CH23.Location = new Point(105, 159);
			this.cb_CH23.Name = "cb_CH23";
			this.cb_CH23.Size = new Size(40, 18);
			this.cb_CH23.TabIndex = 47;
			this.cb_CH23.Text = "23";
			this.cb_CH23.UseVisualStyleBackColor = true;
			this.cb_CH23.Visible = false;
			this.cb_CH23.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH22.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH22.AutoSize = true;
			this.cb_CH22.Location = new Point(57, 159);
			this.cb_CH22.Name = "cb_CH22";
			this.cb_CH22.Size = new Size(40, 18);
			this.cb_CH22.TabIndex = 46;
			this.cb_CH22.Text = "22";
			this.cb_CH22.UseVisualStyleBackColor = true;
			this.cb_CH22.Visible = false;
			this.cb_CH22.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH21.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH21.AutoSize = true;
			this.cb_CH21.Location = new Point(9, 159);
			this.cb_CH21.Name = "cb_CH21";
			this.cb_CH21.Size = new Size(40, 18);
			this.cb_CH21.TabIndex = 45;
			this.cb_CH21.Text = "21";
			this.cb_CH21.UseVisualStyleBackColor = true;
			this.cb_CH21.Visible = false;
			this.cb_CH21.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH20.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH20.AutoSize = true;
			this.cb_CH20.Location = new Point(201, 135);
			this.cb_CH20.Name = "cb_CH20";
			this.cb_CH20.Size = new Size(40, 18);
			this.cb_CH20.TabIndex = 44;
			this.cb_CH20.Text = "20";
			this.cb_CH20.UseVisualStyleBackColor = true;
			this.cb_CH20.Visible = false;
			this.cb_CH20.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH19.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH19.AutoSize = true;
			this.cb_CH19.Location = new Point(153, 135);
			this.cb_CH19.Name = "cb_CH19";
			this.cb_CH19.Size = new Size(40, 18);
			this.cb_CH19.TabIndex = 43;
			this.cb_CH19.Text = "19";
			this.cb_CH19.UseVisualStyleBackColor = true;
			this.cb_CH19.Visible = false;
			this.cb_CH19.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH18.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH18.AutoSize = true;
			this.cb_CH18.Location = new Point(105, 135);
			this.cb_CH18.Name = "cb_CH18";
			this.cb_CH18.Size = new Size(40, 18);
			this.cb_CH18.TabIndex = 42;
			this.cb_CH18.Text = "18";
			this.cb_CH18.UseVisualStyleBackColor = true;
			this.cb_CH18.Visible = false;
			this.cb_CH18.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH17.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH17.AutoSize = true;
			this.cb_CH17.Location = new Point(57, 135);
			this.cb_CH17.Name = "cb_CH17";
			this.cb_CH17.Size = new Size(40, 18);
			this.cb_CH17.TabIndex = 41;
			this.cb_CH17.Text = "17";
			this.cb_CH17.UseVisualStyleBackColor = true;
			this.cb_CH17.Visible = false;
			this.cb_CH17.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH16.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH16.AutoSize = true;
			this.cb_CH16.Location = new Point(9, 135);
			this.cb_CH16.Name = "cb_CH16";
			this.cb_CH16.Size = new Size(40, 18);
			this.cb_CH16.TabIndex = 40;
			this.cb_CH16.Text = "16";
			this.cb_CH16.UseVisualStyleBackColor = true;
			this.cb_CH16.Visible = false;
			this.cb_CH16.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH15.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH15.AutoSize = true;
			this.cb_CH15.Location = new Point(201, 111);
			this.cb_CH15.Name = "cb_CH15";
			this.cb_CH15.Size = new Size(40, 18);
			this.cb_CH15.TabIndex = 39;
			this.cb_CH15.Text = "15";
			this.cb_CH15.UseVisualStyleBackColor = true;
			this.cb_CH15.Visible = false;
			this.cb_CH15.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH14.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH14.AutoSize = true;
			this.cb_CH14.Location = new Point(153, 111);
			this.cb_CH14.Name = "cb_CH14";
			this.cb_CH14.Size = new Size(40, 18);
			this.cb_CH14.TabIndex = 38;
			this.cb_CH14.Text = "14";
			this.cb_CH14.UseVisualStyleBackColor = true;
			this.cb_CH14.Visible = false;
			this.cb_CH14.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH13.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH13.AutoSize = true;
			this.cb_CH13.Location = new Point(105, 111);
			this.cb_CH13.Name = "cb_CH13";
			this.cb_CH13.Size = new Size(40, 18);
			this.cb_CH13.TabIndex = 37;
			this.cb_CH13.Text = "13";
			this.cb_CH13.UseVisualStyleBackColor = true;
			this.cb_CH13.Visible = false;
			this.cb_CH13.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH12.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH12.AutoSize = true;
			this.cb_CH12.Location = new Point(57, 111);
			this.cb_CH12.Name = "cb_CH12";
			this.cb_CH12.Size = new Size(40, 18);
			this.cb_CH12.TabIndex = 36;
			this.cb_CH12.Text = "12";
			this.cb_CH12.UseVisualStyleBackColor = true;
			this.cb_CH12.Visible = false;
			this.cb_CH12.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH11.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH11.AutoSize = true;
			this.cb_CH11.Location = new Point(9, 111);
			this.cb_CH11.Name = "cb_CH11";
			this.cb_CH11.Size = new Size(40, 18);
			this.cb_CH11.TabIndex = 35;
			this.cb_CH11.Text = "11";
			this.cb_CH11.UseVisualStyleBackColor = true;
			this.cb_CH11.Visible = false;
			this.cb_CH11.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH10.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH10.AutoSize = true;
			this.cb_CH10.Location = new Point(201, 87);
			this.cb_CH10.Name = "cb_CH10";
			this.cb_CH10.Size = new Size(40, 18);
			this.cb_CH10.TabIndex = 34;
			this.cb_CH10.Text = "10";
			this.cb_CH10.UseVisualStyleBackColor = true;
			this.cb_CH10.Visible = false;
			this.cb_CH10.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH09.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH09.AutoSize = true;
			this.cb_CH09.Location = new Point(153, 87);
			this.cb_CH09.Name = "cb_CH09";
			this.cb_CH09.Size = new Size(40, 18);
			this.cb_CH09.TabIndex = 33;
			this.cb_CH09.Text = "09";
			this.cb_CH09.UseVisualStyleBackColor = true;
			this.cb_CH09.Visible = false;
			this.cb_CH09.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH08.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH08.AutoSize = true;
			this.cb_CH08.Location = new Point(105, 87);
			this.cb_CH08.Name = "cb_CH08";
			this.cb_CH08.Size = new Size(40, 18);
			this.cb_CH08.TabIndex = 32;
			this.cb_CH08.Text = "08";
			this.cb_CH08.UseVisualStyleBackColor = true;
			this.cb_CH08.Visible = false;
			this.cb_CH08.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH07.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH07.AutoSize = true;
			this.cb_CH07.Location = new Point(57, 87);
			this.cb_CH07.Name = "cb_CH07";
			this.cb_CH07.Size = new Size(40, 18);
			this.cb_CH07.TabIndex = 31;
			this.cb_CH07.Text = "07";
			this.cb_CH07.UseVisualStyleBackColor = true;
			this.cb_CH07.Visible = false;
			this.cb_CH07.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH06.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH06.AutoSize = true;
			this.cb_CH06.Location = new Point(9, 87);
			this.cb_CH06.Name = "cb_CH06";
			this.cb_CH06.Size = new Size(40, 18);
			this.cb_CH06.TabIndex = 30;
			this.cb_CH06.Text = "06";
			this.cb_CH06.UseVisualStyleBackColor = true;
			this.cb_CH06.Visible = false;
			this.cb_CH06.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CHAll.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CHAll.AutoSize = true;
			this.cb_CHAll.Location = new Point(9, 29);
			this.cb_CHAll.Name = "cb_CHAll";
			this.cb_CHAll.Size = new Size(50, 18);
			this.cb_CHAll.TabIndex = 29;
			this.cb_CHAll.Text = "全选";
			this.cb_CHAll.UseVisualStyleBackColor = true;
			this.cb_CHAll.Click += new EventHandler(this.cb_CHAll_Click);
			this.cb_CH05.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH05.AutoSize = true;
			this.cb_CH05.Location = new Point(201, 63);
			this.cb_CH05.Name = "cb_CH05";
			this.cb_CH05.Size = new Size(40, 18);
			this.cb_CH05.TabIndex = 28;
			this.cb_CH05.Text = "05";
			this.cb_CH05.UseVisualStyleBackColor = true;
			this.cb_CH05.Visible = false;
			this.cb_CH05.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH04.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH04.AutoSize = true;
			this.cb_CH04.Location = new Point(153, 63);
			this.cb_CH04.Name = "cb_CH04";
			this.cb_CH04.Size = new Size(40, 18);
			this.cb_CH04.TabIndex = 27;
			this.cb_CH04.Text = "04";
			this.cb_CH04.UseVisualStyleBackColor = true;
			this.cb_CH04.Visible = false;
			this.cb_CH04.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH03.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH03.AutoSize = true;
			this.cb_CH03.Location = new Point(105, 63);
			this.cb_CH03.Name = "cb_CH03";
			this.cb_CH03.Size = new Size(40, 18);
			this.cb_CH03.TabIndex = 26;
			this.cb_CH03.Text = "03";
			this.cb_CH03.UseVisualStyleBackColor = true;
			this.cb_CH03.Visible = false;
			this.cb_CH03.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH02.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH02.AutoSize = true;
			this.cb_CH02.Location = new Point(57, 63);
			this.cb_CH02.Name = "cb_CH02";
			this.cb_CH02.Size = new Size(40, 18);
			this.cb_CH02.TabIndex = 25;
			this.cb_CH02.Text = "02";
			this.cb_CH02.UseVisualStyleBackColor = true;
			this.cb_CH02.Visible = false;
			this.cb_CH02.Click += new EventHandler(this.cb_CH_Click);
			this.cb_CH01.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_CH01.AutoSize = true;
			this.cb_CH01.Location = new Point(9, 63);
			this.cb_CH01.Name = "cb_CH01";
			this.cb_CH01.Size = new Size(40, 18);
			this.cb_CH01.TabIndex = 24;
			this.cb_CH01.Text = "01";
			this.cb_CH01.UseVisualStyleBackColor = true;
			this.cb_CH01.Visible = false;
			this.cb_CH01.Click += new EventHandler(this.cb_CH_Click);
			this.label1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.label1.AutoSize = true;
			this.label1.Location = new Point(996, 15);
			this.label1.Name = "label1";
			this.label1.Size = new Size(35, 14);
			this.label1.TabIndex = 27;
			this.label1.Text = "文件:";
			this.groupBox1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.cb_TAll);
			this.groupBox1.Controls.Add(this.cb_T1);
			this.groupBox1.Controls.Add(this.cb_T7);
			this.groupBox1.Controls.Add(this.cb_T2);
			this.groupBox1.Controls.Add(this.cb_T6);
			this.groupBox1.Controls.Add(this.cb_T3);
			this.groupBox1.Controls.Add(this.cb_T5);
			this.groupBox1.Controls.Add(this.cb_T4);
			this.groupBox1.Location = new Point(996, 89);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(245, 144);
			this.groupBox1.TabIndex = 24;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "温度(℃)";
			this.cb_TAll.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_TAll.Location = new Point(9, 28);
			this.cb_TAll.Name = "cb_TAll";
			this.cb_TAll.Size = new Size(75, 18);
			this.cb_TAll.TabIndex = 24;
			this.cb_TAll.Text = "全选";
			this.cb_TAll.UseVisualStyleBackColor = true;
			this.cb_TAll.Click += new EventHandler(this.cb_TAll_Click);
			this.cb_T1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_T1.ForeColor = Color.RoyalBlue;
			this.cb_T1.Location = new Point(9, 64);
			this.cb_T1.Name = "cb_T1";
			this.cb_T1.Size = new Size(66, 18);
			this.cb_T1.TabIndex = 17;
			this.cb_T1.Text = "T1";
			this.cb_T1.UseVisualStyleBackColor = true;
			this.cb_T1.Visible = false;
			this.cb_T1.Click += new EventHandler(this.cb_T_Click);
			this.cb_T7.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_T7.ForeColor = Color.Crimson;
			this.cb_T7.Location = new Point(9, 114);
			this.cb_T7.Name = "cb_T7";
			this.cb_T7.Size = new Size(66, 18);
			this.cb_T7.TabIndex = 23;
			this.cb_T7.Text = "T7";
			this.cb_T7.UseVisualStyleBackColor = true;
			this.cb_T7.Visible = false;
			this.cb_T7.Click += new EventHandler(this.cb_T_Click);
			this.cb_T2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_T2.ForeColor = Color.DarkViolet;
			this.cb_T2.Location = new Point(93, 64);
			this.cb_T2.Name = "cb_T2";
			this.cb_T2.Size = new Size(66, 18);
			this.cb_T2.TabIndex = 18;
			this.cb_T2.Text = "T2";
			this.cb_T2.UseVisualStyleBackColor = true;
			this.cb_T2.Visible = false;
			this.cb_T2.Click += new EventHandler(this.cb_T_Click);
			this.cb_T6.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_T6.ForeColor = Color.HotPink;
			this.cb_T6.Location = new Point(170, 89);
			this.cb_T6.Name = "cb_T6";
			this.cb_T6.Size = new Size(66, 18);
			this.cb_T6.TabIndex = 22;
			this.cb_T6.Text = "T6";
			this.cb_T6.UseVisualStyleBackColor = true;
			this.cb_T6.Visible = false;
			this.cb_T6.Click += new EventHandler(this.cb_T_Click);
			this.cb_T3.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_T3.ForeColor = Color.Blue;
			this.cb_T3.Location = new Point(170, 64);
			this.cb_T3.Name = "cb_T3";
			this.cb_T3.Size = new Size(66, 18);
			this.cb_T3.TabIndex = 19;
			this.cb_T3.Text = "T3";
			this.cb_T3.UseVisualStyleBackColor = true;
			this.cb_T3.Visible = false;
			this.cb_T3.Click += new EventHandler(this.cb_T_Click);
			this.cb_T5.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_T5.ForeColor = Color.Orange;
			this.cb_T5.Location = new Point(93, 89);
			this.cb_T5.Name = "cb_T5";
			this.cb_T5.Size = new Size(66, 18);
			this.cb_T5.TabIndex = 21;
			this.cb_T5.Text = "T5";
			this.cb_T5.UseVisualStyleBackColor = true;
			this.cb_T5.Visible = false;
			this.cb_T5.Click += new EventHandler(this.cb_T_Click);
			this.cb_T4.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cb_T4.ForeColor = Color.Peru;
			this.cb_T4.Location = new Point(9, 89);
			this.cb_T4.Name = "cb_T4";
			this.cb_T4.Size = new Size(66, 18);
			this.cb_T4.TabIndex = 20;
			this.cb_T4.Text = "T4";
			this.cb_T4.UseVisualStyleBackColor = true;
			this.cb_T4.Visible = false;
			this.cb_T4.Click += new EventHandler(this.cb_T_Click);
			base.AutoScaleDimensions = new SizeF(7f, 14f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(1253, 702);
			base.Controls.Add(this.panel1);
			this.DoubleBuffered = true;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MinimizeBox = false;
			base.Name = "Report";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "数据曲线";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((ISupportInitialize)this.Curve1).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
