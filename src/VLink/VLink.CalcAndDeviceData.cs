/*
 * Turns calibration spreadsheets into per-channel pressure readings, builds the HART parameter
 * frames written to a device, and moves a channel into or out of calibration mode. Calc_Init
 * creates the shared mCalibInfo. Calc_LoadData fills it from a workbook and sorts it with
 * calibDataSort, then calls Calc_Press for every test row and saves the results to a copy of the
 * file. Calc_Press corrects the pressure ADC for temperature before it interpolates against the
 * calibration pressures. The BuildDeviceData methods each refill the shared mParamBuf from index 0
 * and leave its length in mParamLen.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;

using MathNet.Numerics;
using MathNet.Numerics.Interpolation;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using FenvoVel;
using Microsoft.Win32;
using NationalInstruments.UI;
using DevExpress.XtraEditors;
namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        #region
        /// <summary>
        /// Runs a fixed test: it fits coefficients for four sets of temperature ADC tables, blends
        /// them into one set, and evaluates that set against two fixed sets of test readings.
        /// </summary>
        public void Calc_Coeff()
        {
            // Five temperature points that every ADC table below is fitted against.
            float[] TVal = { -40.0F, -20, 0.0F, 20, 40.0F };
            int[] s32TAdc25 = { -1331422, -708840, -77828, 558258, 1195354 };
            int[] s32TAdc23 = { -1238776, -661965, -76510, 514438, 1107246 };
            int[] s32TAdc21 = { -1160052, -622324, -75884, 476344, 1031009 };
            int[] s32TAdc19 = { -1095864, -589996, -75598, 444618, 967567 };
            int i, k;

            int aoNum = 4;
            int tempNum = 5;

            // Calls the Calc_Coeff overload with the point count, one ADC table and the
            // temperatures; the returned array is read at indexes 0 to 4.
            float[] param1 = Calc_Coeff(tempNum, s32TAdc25, TVal);
            float[] param2 = Calc_Coeff(tempNum, s32TAdc23, TVal);
            float[] param3 = Calc_Coeff(tempNum, s32TAdc21, TVal);
            float[] param4 = Calc_Coeff(tempNum, s32TAdc19, TVal);

            // Has 20 slots, but only indexes 0 to 4 are set below; the others keep the default 0
            // of a new float array.
            float[] param = new float[aoNum * tempNum];

            // Each coefficient comes from passing three (x, y) pairs and a query x to
            // _calibParabInterp, in the same argument order Calc_Press uses, with the y values
            // taken from param1, param3 and param4.
            param[0] = (float)_calibParabInterp(0.23030340671539307, param1[0], 0.18840384483337402, param3[0], 0.16790950298309326, param4[0], 0.20964038372039795);
            param[1] = (float)_calibParabInterp(0.23030340671539307, param1[1], 0.18840384483337402, param3[1], 0.16790950298309326, param4[1], 0.20964038372039795);
            param[2] = (float)_calibParabInterp(0.23030340671539307, param1[2], 0.18840384483337402, param3[2], 0.16790950298309326, param4[2], 0.20964038372039795);
            param[3] = (float)_calibParabInterp(0.23030340671539307, param1[3], 0.18840384483337402, param3[3], 0.16790950298309326, param4[3], 0.20964038372039795);
            param[4] = (float)_calibParabInterp(0.23030340671539307, param1[4], 0.18840384483337402, param3[4], 0.16790950298309326, param4[4], 0.20964038372039795);

            // Nine expected outputs, each paired by index with a temperature ADC and a pressure
            // ADC reading in the arrays below.
            float[] dfAOTest = { 10.0f, 40.0f, 70.0f, 100.0f, 130.0f, 160.0f, 190.0f, 220.0f, 250.0f };
            int[] s32TADTest = { 4677578, 4677791, 4678056, 4678417, 4678785, 4679208, 4679774, 4680354, 4680951 };
            int[] s32PADTest = { 106332, 378868, 650755, 921963, 1192508, 1462334, 1731426, 1999884, 2267520 };
            int[] s32TAdcTest100 = { 4954765, 4955043, 4955385, 4955737, 4956087, 4956538, 4957034, 4957569, 4958145 };
            int[] s32PAdcTest100 = { 101336, 373207, 644527, 915279, 1185520, 1455134, 1724175, 1992631, 2260438 };

            double pt, pp;
            double dfV = 0;
            double dfError;
            int l, n;
            for (i = 0; i < 9; i++)
            {
                dfV = 0;
                // Dividing by 8388608 (2^23) scales a signed 24-bit ADC count to roughly -1..1.
                pt = s32TADTest[i] / 8388608.0;
                pp = s32PADTest[i] / 8388608.0;
                // The two inner loops advance k 20 times, so this loop runs once; k = l * 4 + n,
                // so coefficient k multiplies pt^n * pp^l.
                for (k = 0; k < aoNum * tempNum; )
                {
                    for (l = 0; l <= 4; l++)
                    {
                        for (n = 0; n <= 3; n++)
                        {
                            // Only k 0 to 4 are nonzero: constant, pt, pt^2, pt^3 and pp terms.
                            dfV += param[k++] * Math.Pow(pt, n) * Math.Pow(pp, l);
                        }
                    }
                }
                // Error as a percentage of 80; for example dfV 41.6 against 40 gives 1.6 / 80 *
                // 100 = 2%.
                dfError = (dfV - dfAOTest[i]) / 80.0 * 100.0;
            }
            // Repeats the same evaluation with the second set of readings, against the same
            // expected outputs.
            for (i = 0; i < 9; i++)
            {
                dfV = 0;
                pt = s32TAdcTest100[i] / 8388608.0;
                pp = s32PAdcTest100[i] / 8388608.0;
                for (k = 0; k < aoNum * tempNum; )
                {
                    for (l = 0; l <= 4; l++)
                    {
                        for (n = 0; n <= 3; n++)
                        {
                            dfV += param[k++] * Math.Pow(pt, n) * Math.Pow(pp, l);
                        }
                    }
                }
                dfError = (dfV - dfAOTest[i]) / 80.0 * 100.0;
            }
        }

        #region 计算算法函数

        /// <summary>
        /// Must run before Calc_LoadData or Calc_Press, since both read mCalibInfo.
        /// </summary>
        public void Calc_Init()
        {
            mCalibInfo = new Calib();
        }


        /// <summary>
        /// Reads calibration settings and per-device data from an .xlsx file, recomputes pressure
        /// for each test row, marks which of two estimates is closer, and saves the workbook under
        /// a new name.
        /// </summary>
        public void Calc_LoadData(string filePath)
        {
            IWorkbook workbook;
            ISheet sheet;
            IRow row, row1;
            double val1 = 0.0, val2 = 0.0;
            int cc1, cc2;
            int index = 0;
            float paramVal;
            int adcVal;
            // The stream is closed once XSSFWorkbook has loaded it, and all later edits are made
            // in memory; FileShare.ReadWrite lets the file be opened while another program holds
            // it.
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            workbook = new XSSFWorkbook(fileStream);
            fileStream.Close();
            // Header names are on row 0 and values on row 1; each block is a count cell followed
            // by a fixed number of value columns.
            sheet = workbook.GetSheet("校准参数");
            row = sheet.GetRow(0);
            for (int c = 0; c < row.Cells.Count; c++)
            {
                if (row.GetCell(c).ToString().Equals("温度校准点数"))
                {
                    row1 = sheet.GetRow(1);
                    // A failed parse leaves the count at 0, so that block loads no points; counts
                    // must not exceed the array sizes in Calib.
                    int.TryParse(row1.GetCell(c).ToString(), out mCalibInfo.tempNum);
                    index = c + 1;
                    for (int i = 0; i < mCalibInfo.tempNum; i++)
                    {
                        float.TryParse(row1.GetCell(index++).ToString(), out paramVal);
                        // Values are scaled by the coefficient and truncated to int, so fractions
                        // below one scaled unit are lost.
                        mCalibInfo.calibTempVal[i] = (int)((paramVal * Calib.CALIB_T_COEFF));
                    }
                    // Together with the loop's c++, this skips the count column and
                    // CALIB_T_MAX_NUM value columns to reach the next header.
                    c += Calib.CALIB_T_MAX_NUM;
                }
                else if (row.GetCell(c).ToString().Equals("电流校准点数"))
                {
                    row1 = sheet.GetRow(1);
                    int.TryParse(row1.GetCell(c).ToString(), out mCalibInfo.aoNum);
                    index = c + 1;
                    for (int i = 0; i < mCalibInfo.aoNum; i++)
                    {
                        float.TryParse(row1.GetCell(index++).ToString(), out paramVal);
                        mCalibInfo.calibAoVal[i] = (int)((paramVal * Calib.CALIB_A_COEFF));
                    }
                    c += Calib.CALIB_A_MAX_NUM;
                }
                else if (row.GetCell(c).ToString().Equals("压力校准点数"))
                {
                    row1 = sheet.GetRow(1);
                    int.TryParse(row1.GetCell(c).ToString(), out mCalibInfo.pressNum);
                    index = c + 1;
                    for (int i = 0; i < mCalibInfo.pressNum; i++)
                    {
                        float.TryParse(row1.GetCell(index++).ToString(), out paramVal);
                        mCalibInfo.calibPressVal[i] = (int)((paramVal * Calib.CALIB_P_COEFF));
                    }
                    // The scan stops here, so the pressure block must come after the temperature
                    // and current blocks.
                    break;
                }
            }
            sheet = workbook.GetSheet("校准结果");
            row = sheet.GetRow(0);
            // LastRowNum is the 0-based index of the last row, so with one header row and no gaps
            // it equals the number of device rows.
            mCalibInfo.deviceNum = sheet.LastRowNum;
            for (int c = 0; c < row.Cells.Count; c++)
            {
                if (row.GetCell(c).ToString().Equals("选择"))
                {
                    for (int i = 0; i < mCalibInfo.deviceNum; i++)
                    {
                        row1 = sheet.GetRow(i + 1);
                        // A cell that does not parse as a bool leaves bValid false.
                        bool.TryParse(row1.GetCell(c).ToString(), out mCalibInfo.mCalibData[i].bValid);
                    }
                }
                else if (row.GetCell(c).ToString().Equals("T1-芯片温度AD") || row.GetCell(c).ToString().Equals("T1-芯片温度"))
                {
                    // From this column each row holds, for each temperature, the chip temperature
                    // and then CALIB_A_MAX_NUM current columns. After that come blocks holding the
                    // sensor temperature and then CALIB_P_MAX_NUM pressure ADC columns. With
                    // CALIB_A_MAX_NUM set to 5 and aoNum 4, the second temperature starts at c +
                    // 6.
                    for (int i = 0; i < mCalibInfo.deviceNum; i++)
                    {
                        index = c;
                        row1 = sheet.GetRow(i + 1);
                        for (int t = 0; t < mCalibInfo.tempNum; t++)
                        {
                            int.TryParse(row1.GetCell(index++).ToString(), out adcVal);
                            mCalibInfo.mCalibData[i].chipTemp[t] = adcVal;
                            for (int a = 0; a < mCalibInfo.aoNum; a++)
                            {
                                float.TryParse(row1.GetCell(index++).ToString(), out paramVal);
                                mCalibInfo.mCalibData[i].realAoVal[t, a] = (int)(paramVal * Calib.CALIB_A_COEFF);
                            }
                            // Skips the unused current columns so that each temperature block
                            // keeps a width of 1 + CALIB_A_MAX_NUM.
                            index += Calib.CALIB_A_MAX_NUM - mCalibInfo.aoNum;
                        }
                        // These two lines skip the unused temperature blocks, (CALIB_T_MAX_NUM -
                        // tempNum) * (1 + CALIB_A_MAX_NUM) columns in all.
                        index += Calib.CALIB_T_MAX_NUM - mCalibInfo.tempNum;
                        index += (Calib.CALIB_T_MAX_NUM - mCalibInfo.tempNum) * Calib.CALIB_A_MAX_NUM;
                        for (int t = 0; t < mCalibInfo.tempNum; t++)
                        {
                            int.TryParse(row1.GetCell(index++).ToString(), out adcVal);
                            mCalibInfo.mCalibData[i].senTempAdc[t] = adcVal;
                            for (int p = 0; p < mCalibInfo.pressNum; p++)
                            {
                                int.TryParse(row1.GetCell(index++).ToString(), out adcVal);
                                mCalibInfo.mCalibData[i].senPressAdc[t, p] = adcVal;
                            }
                            // Skips the unused pressure columns so that each sensor block keeps a
                            // width of 1 + CALIB_P_MAX_NUM.
                            index += Calib.CALIB_P_MAX_NUM - mCalibInfo.pressNum;
                        }
                    }
                    // The scan ends here, so any selection column must sit to the left of the data
                    // block to be read.
                    break;
                }
            }

            // Sorting must finish before Calc_Press runs, since the interpolation below reads the
            // calibration points in ascending order.
            calibDataSort();

            //分通道采集压力
            for (int i = 0; i < mCalibInfo.deviceNum; i++)
            {
                // Each device index i uses its own sheet; device 0 reads the sheet named with the
                // suffix CH1.
                sheet = workbook.GetSheet("压力测试-CH" + (i + 1));
                row = sheet.GetRow(0);
                for (int c = 0; c < row.Cells.Count; c++)
                {
                    // The reference pressures must sit left of the PAD column, because the scan
                    // breaks after PAD and the comparison reads these values.
                    if (row.GetCell(c).ToString().Equals("CPC压力"))
                    {
                        for (int k1 = 1; k1 <= sheet.LastRowNum; k1++)
                        {
                            row1 = sheet.GetRow(k1);
                            double.TryParse(row1.GetCell(c).ToString(), out mCalibInfo.mCalibData[i].CPCPress[k1 - 1]);
                        }
                    }
                    else if (row.GetCell(c).ToString().Equals("PAD"))
                    {
                        for (int k1 = 1; k1 <= sheet.LastRowNum; k1++)
                        {
                            row1 = sheet.GetRow(k1);
                            int.TryParse(row1.GetCell(c).ToString(), out mCalibInfo.mCalibData[i].testPressAdc[k1 - 1]);
                            int.TryParse(row1.GetCell(c + 1).ToString(), out mCalibInfo.mCalibData[i].testSenAdc[k1 - 1]);
                            // The PAD column holds the pressure ADC and the next column holds the
                            // sensor temperature ADC; the return value and the out value are two
                            // estimates from Calc_Press.
                            val1 = Calc_Press(i, mCalibInfo.mCalibData[i].testSenAdc[k1 - 1],
                                mCalibInfo.mCalibData[i].testPressAdc[k1 - 1], out val2);
                            row1.CreateCell(c + 2).SetCellValue(val1);
                            row1.CreateCell(c + 3).SetCellValue(val2);
                            // Scaling by 10000 and truncating to int makes two errors that differ
                            // by less than 0.0001 compare equal, so neither column is marked.
                            cc1 = (int)(Math.Abs(val1 - mCalibInfo.mCalibData[i].CPCPress[k1 - 1]) * 10000.0);
                            cc2 = (int)(Math.Abs(val2 - mCalibInfo.mCalibData[i].CPCPress[k1 - 1]) * 10000.0);
                            // A 1 at c + 5 means the out estimate was closer; a 1 at c + 4 means
                            // the returned estimate was closer.
                            if (cc1 > cc2)
                            {
                                row1.CreateCell(c + 5).SetCellValue(1);
                            }
                            else if (cc1 < cc2)
                            {
                                row1.CreateCell(c + 4).SetCellValue(1);
                            }
                            else
                            {

                            }
                        }
                        break;
                    }
                }
            }
            // The output name gets a "-" before the extension, so data.xlsx becomes data-.xlsx;
            // the path must contain a dot.
            int dotPos = filePath.LastIndexOf('.');
            FileStream fileStream1 = new FileStream(filePath.Substring(0, dotPos) + "-." + filePath.Substring(dotPos + 1), FileMode.Create);
            workbook.Write(fileStream1);
            fileStream1.Close();
        }

        /// <summary>
        /// Puts the pressure points and then the temperature points into ascending order with
        /// bubble sorts that stop early once a pass makes no swap. Every swap also moves the
        /// matching sensor ADC entries for all devices, so each ADC value stays paired with its
        /// point. chipTemp and realAoVal are not reordered.
        /// </summary>
        private void calibDataSort()
        {
            int Loop1Count = 0;
            int Loop2Count = 0;
            int k;
            bool bValid = true;
            // Swapping two pressure points also swaps those two columns of senPressAdc for every
            // device and temperature.
            for (Loop1Count = 0; Loop1Count < mCalibInfo.pressNum - 1; Loop1Count++)
            {
                bValid = true;
                for (Loop2Count = 0; Loop2Count < mCalibInfo.pressNum - Loop1Count - 1; Loop2Count++)
                {
                    if (mCalibInfo.calibPressVal[Loop2Count] > mCalibInfo.calibPressVal[Loop2Count + 1])
                    {
                        bValid = false;
                        k = mCalibInfo.calibPressVal[Loop2Count];
                        mCalibInfo.calibPressVal[Loop2Count] = mCalibInfo.calibPressVal[Loop2Count + 1];
                        mCalibInfo.calibPressVal[Loop2Count + 1] = k;
                        for (int c = 0; c < mCalibInfo.deviceNum; c++)
                        {
                            for (int t = 0; t < mCalibInfo.tempNum; t++)
                            {
                                k = mCalibInfo.mCalibData[c].senPressAdc[t, Loop2Count];
                                mCalibInfo.mCalibData[c].senPressAdc[t, Loop2Count] = mCalibInfo.mCalibData[c].senPressAdc[t, Loop2Count + 1];
                                mCalibInfo.mCalibData[c].senPressAdc[t, Loop2Count + 1] = k;
                            }
                        }
                    }
                }
                if (bValid)
                {
                    break;
                }
            }

            // Swapping two temperature points also swaps senTempAdc and whole rows of senPressAdc.
            for (Loop1Count = 0; Loop1Count < mCalibInfo.tempNum - 1; Loop1Count++)
            {
                bValid = true;
                for (Loop2Count = 0; Loop2Count < mCalibInfo.tempNum - Loop1Count - 1; Loop2Count++)
                {
                    if (mCalibInfo.calibTempVal[Loop2Count] > mCalibInfo.calibTempVal[Loop2Count + 1])
                    {
                        bValid = false;
                        k = mCalibInfo.calibTempVal[Loop2Count];
                        mCalibInfo.calibTempVal[Loop2Count] = mCalibInfo.calibTempVal[Loop2Count + 1];
                        mCalibInfo.calibTempVal[Loop2Count + 1] = k;
                        for (int c = 0; c < mCalibInfo.deviceNum; c++)
                        {
                            k = mCalibInfo.mCalibData[c].senTempAdc[Loop2Count];
                            mCalibInfo.mCalibData[c].senTempAdc[Loop2Count] = mCalibInfo.mCalibData[c].senTempAdc[Loop2Count + 1];
                            mCalibInfo.mCalibData[c].senTempAdc[Loop2Count + 1] = k;
                            for (int p = 0; p < mCalibInfo.pressNum; p++)
                            {
                                k = mCalibInfo.mCalibData[c].senPressAdc[Loop2Count, p];
                                mCalibInfo.mCalibData[c].senPressAdc[Loop2Count, p] = mCalibInfo.mCalibData[c].senPressAdc[Loop2Count + 1, p];
                                mCalibInfo.mCalibData[c].senPressAdc[Loop2Count + 1, p] = k;
                            }
                        }
                    }
                }
                if (bValid)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 计算压力值
        /// </summary>
        public double Calc_Press(int ch, int s32TAd, int s32PAd, out double dfPress)
        {
            // Scratch arrays: s32Temp first holds one temperature row of pressure ADCs and is then
            // overwritten from index 0 with temperature-corrected ADCs; s32Press holds the
            // matching calibration pressures.
            int[] s32Temp = new int[Calib.CALIB_P_MAX_NUM];
            int[] s32Press = new int[Calib.CALIB_P_MAX_NUM];
            double pressure1 = 0;
            double pressure2 = 0;
            int s32TempPos, startIdx, endIdx;
            int[] s32PStartPos = new int[3] { 0, 0, 0 };
            int Loop;
            int pts_num = 0;

            dfPress = 0;
            // With no temperature points the method returns 0 and dfPress stays 0.
            if (mCalibInfo.tempNum <= 0)
            {
                return pressure1;
            }
            // With one temperature there is no temperature correction, only a lookup of the
            // pressure ADC along row 0 through Common.COMM_Linear; dfPress stays 0.
            if (mCalibInfo.tempNum == 1)
            {
                for (int p = 0; p < mCalibInfo.pressNum; p++)
                {
                    s32Temp[p] = mCalibInfo.mCalibData[ch].senPressAdc[0, p];
                }
                pressure1 = Common.COMM_Linear(s32PAd, s32Temp, mCalibInfo.calibPressVal, mCalibInfo.pressNum);
                return pressure1 / Calib.CALIB_P_COEFF;
            }

            // With two temperatures, the start position of the pressure ADC is found in each row,
            // and the window spans from one point below the lower position to two points above the
            // higher one.
            if (mCalibInfo.tempNum == 2)
            {
                for (Loop = 0; Loop < 2; Loop++)
                {
                    for (int p = 0; p < mCalibInfo.pressNum; p++)
                    {
                        s32Temp[p] = mCalibInfo.mCalibData[ch].senPressAdc[Loop, p];
                    }
                    s32PStartPos[Loop] = Common.COMM_GetStartPos(s32PAd, s32Temp, mCalibInfo.pressNum);
                }
                startIdx = Math.Min(s32PStartPos[0], s32PStartPos[1]);
                endIdx = Math.Max(s32PStartPos[0], s32PStartPos[1]);
                // With both positions at 2 and pressNum 6, the window becomes 1 to 4 and yields 4
                // points; with both at 0 it is 0 to 2 and yields 3 points.
                if (startIdx > 0) startIdx--;
                for (Loop = startIdx; Loop < mCalibInfo.pressNum && Loop < endIdx + 3; Loop++)
                {
                    // Interpolates linearly between the two temperature rows at s32TAd, which
                    // gives the pressure ADC expected at the current temperature for calibration
                    // point Loop.
                    s32Temp[pts_num] = (int)Common.COMM_LinearInterp(mCalibInfo.mCalibData[ch].senTempAdc[0], mCalibInfo.mCalibData[ch].senPressAdc[0, Loop],
                        mCalibInfo.mCalibData[ch].senTempAdc[1], mCalibInfo.mCalibData[ch].senPressAdc[1, Loop], s32TAd);
                    s32Press[pts_num] = mCalibInfo.calibPressVal[Loop];
                    pts_num++;
                }
            }
            else
            {
                // With three or more temperatures, rows s32TempPos to s32TempPos + 2 are read, so
                // the position must leave two rows above it.
                s32TempPos = Common.COMM_GetStartPos(s32TAd, mCalibInfo.mCalibData[ch].senTempAdc, mCalibInfo.tempNum);
                for (Loop = 0; Loop < 3; Loop++)
                {
                    for (int p = 0; p < mCalibInfo.pressNum; p++)
                    {
                        s32Temp[p] = mCalibInfo.mCalibData[ch].senPressAdc[s32TempPos + Loop, p];
                    }
                    s32PStartPos[Loop] = Common.COMM_GetStartPos(s32PAd, s32Temp, mCalibInfo.pressNum);
                }
                startIdx = Math.Min(Math.Min(s32PStartPos[0], s32PStartPos[1]), s32PStartPos[2]);
                endIdx = Math.Max(Math.Max(s32PStartPos[0], s32PStartPos[1]), s32PStartPos[2]);
                if (startIdx > 0) startIdx--;
                for (Loop = startIdx; Loop < mCalibInfo.pressNum && Loop < endIdx + 3; Loop++)
                {
                    // Fits across the three temperature rows around s32TAd to correct each
                    // pressure point for temperature.
                    s32Temp[pts_num] = (int)_calibParabInterp(mCalibInfo.mCalibData[ch].senTempAdc[s32TempPos],
                        mCalibInfo.mCalibData[ch].senPressAdc[s32TempPos, Loop], mCalibInfo.mCalibData[ch].senTempAdc[s32TempPos + 1],
                        mCalibInfo.mCalibData[ch].senPressAdc[s32TempPos + 1, Loop], mCalibInfo.mCalibData[ch].senTempAdc[s32TempPos + 2],
                        mCalibInfo.mCalibData[ch].senPressAdc[s32TempPos + 2, Loop], s32TAd);
                    s32Press[pts_num] = mCalibInfo.calibPressVal[Loop];
                    pts_num++;
                }
            }
            // Two points allow only a linear result, and dfPress stays 0.
            if (pts_num == 2)
            {
                pressure1 = Common.COMM_LinearInterp(s32Temp[0], s32Press[0], s32Temp[1], s32Press[1], s32PAd);
            }
            else
            {
                // The first estimate uses points 0 to 2; with exactly three points dfPress equals
                // it.
                pressure1 = _calibParabInterp(s32Temp[0], s32Press[0], s32Temp[1], s32Press[1], s32Temp[2], s32Press[2], s32PAd);
                if (pts_num == 3)
                {
                    dfPress = pressure1 / Calib.CALIB_P_COEFF;
                }
                else
                {
                    // With four or more points a second estimate from points 1 to 3 is averaged
                    // with the first into dfPress; points past index 3 are not used.
                    pressure2 = _calibParabInterp(s32Temp[1], s32Press[1], s32Temp[2], s32Press[2], s32Temp[3], s32Press[3], s32PAd);
                    dfPress = (pressure1 + pressure2) / 2 / Calib.CALIB_P_COEFF;
                }
            }
            // The result is divided back from the scaled integer units by CALIB_P_COEFF.
            return pressure1 / Calib.CALIB_P_COEFF;
        }
        #endregion

        /// <summary>
        /// 写参数用时
        /// </summary>
        private int TaskWriteParamTime()
        {
            int val = 0;

            // Five per selected-or-not device when parameter writing is enabled, otherwise 0; for
            // 8 devices this is 40.
            if (PubData.Option.wrParams)
            {
                val = PubData.deviceNum * 5;
            }
            PubData.Seconds.wrParams = val;
            Log_AppendLog("[用时->写入参数]-> " + val.ToString(), true);
            return val;
        }

        /// <summary>
        /// Builds an 8-byte frame, or a 10-byte frame when bModifyID is set: manufacturer ID,
        /// device type ID, a 3-byte device ID, the literal 7, sensorType, the literal 1, then an
        /// optional 2-byte distributor.
        /// </summary>
        private void BuildDeviceData1(byte devIdx, int devID)
        {
            mParamLen = 0;

            // When IDs are modified, the new values are stored back into PubData.DeviceData as
            // well as written into this frame.
            if (PubData.Param.bModifyID)
            {
                if (PubData.Param.distributor < 256)
                {
                    PubData.DeviceData
                   .mfrID[devIdx] = (byte)(PubData.Param.distributor & 0xFF);
                    PubData.DeviceData
                    .devTypeID[devIdx] = (byte)(PubData.Param.expandDevType & 0xFF);
                }
                else
                {
                    // For distributors of 256 or more, the manufacturer byte comes from bits 8 to
                    // 15 of expandDevType; 0x1234 gives a manufacturer ID of 0x12 and a device
                    // type ID of 0x34.
                    PubData.DeviceData
                   .mfrID[devIdx] = (byte)((PubData.Param.expandDevType >> 8) & 0xFF);
                    PubData.DeviceData
                   .devTypeID[devIdx] = (byte)(PubData.Param.expandDevType & 0xFF);
                }
            }
            mParamBuf[mParamLen++] = PubData.DeviceData.mfrID[devIdx];      //制造商ID
            mParamBuf[mParamLen++] = PubData.DeviceData.devTypeID[devIdx];  //设备类型ID
            Hart.HART_PutInt24(mParamBuf, mParamLen, devID);                //设备ID
            mParamLen += 3;
            mParamBuf[mParamLen++] = 7;
            mParamBuf[mParamLen++] = PubData.Param.sensorType;              //压力类型
            mParamBuf[mParamLen++] = 1;
            if (PubData.Param.bModifyID)
            {
                Hart.HART_PutInt16(mParamBuf, mParamLen, (short)PubData.Param.distributor);
                mParamLen += 2;
            }
        }

        /// <summary>
        /// Builds a 17-byte frame: five single-byte settings followed by damp, density and height
        /// as 4-byte floats.
        /// </summary>
        private void BuildDeviceData2()
        {
            mParamLen = 0;

            mParamBuf[mParamLen++] = PubData.Param.displayMode;         //变送单元显示模式
            mParamBuf[mParamLen++] = PubData.Param.alarmMode;           //变送单元保护模式
            mParamBuf[mParamLen++] = PubData.Param.transFun;            //变送单元传输函数平方根
            mParamBuf[mParamLen++] = PubData.Param.dotNum;              //变送单元小数点位数
            mParamBuf[mParamLen++] = PubData.Param.filterNum;           //变送单元过滤次数
            Hart.HART_PutFloat(mParamBuf, mParamLen, PubData.Param.damp);
            mParamLen += 4;
            Hart.HART_PutFloat(mParamBuf, mParamLen, PubData.Param.density);
            mParamLen += 4;
            Hart.HART_PutFloat(mParamBuf, mParamLen, PubData.Param.height);
            mParamLen += 4;
        }

        /// <summary>
        /// Writes SN into a 24-byte field padded with zeros; the padding covers only SN values of
        /// 24 bytes or fewer.
        /// </summary>
        private void BuildDeviceData3(byte[] SN)
        {
            mParamLen = 0;

            Array.Clear(mParamBuf, mParamLen, 24);
            Array.Copy(SN, 0, mParamBuf, mParamLen, SN.Length);
            mParamLen += 24;
        }

        /// <summary>
        /// Builds a 21-byte frame: the unit byte, then URL, LRL, URV, LRV and the cutoff value of
        /// plan planID, each as a 4-byte float.
        /// </summary>
        private void BuildDeviceData4(int planID)
        {
            mParamLen = 0;

            mParamBuf[mParamLen++] = PubData.Param.unitValue;         //变送单元 输入和输出单位
            Hart.HART_PutFloat(mParamBuf, mParamLen, PubData.Param.URL[planID]);
            mParamLen += 4;
            Hart.HART_PutFloat(mParamBuf, mParamLen, PubData.Param.LRL[planID]);
            mParamLen += 4;
            Hart.HART_PutFloat(mParamBuf, mParamLen, PubData.Param.URV[planID]);
            mParamLen += 4;
            Hart.HART_PutFloat(mParamBuf, mParamLen, PubData.Param.LRV[planID]);
            mParamLen += 4;

            float differ = PubData.Param.URL[planID] - PubData.Param.LRL[planID];
            // The cutoff is a percentage of the range limits; URL 100, LRL 0 and cutOffPercent 1
            // give 1.0.
            float dfCutOffVal = differ * PubData.Param.cutOffPercent * 0.01F;
            Hart.HART_PutFloat(mParamBuf, mParamLen, dfCutOffVal);
            mParamLen += 4;
        }

        /// <summary>
        /// Builds a 48-byte frame of three zero-padded fields: SN in bytes 0 to 23, boardSN in
        /// bytes 24 to 35 and sensorSN in bytes 36 to 47.
        /// </summary>
        private void BuildDeviceData5(byte[] SN, byte[] boardSN, byte[] sensorSN, byte devIdx)
        {
            mParamLen = 0;

            Array.Clear(mParamBuf, mParamLen, 48);
            Array.Copy(SN, 0, mParamBuf, mParamLen, SN.Length);
            mParamLen += 24;
            Array.Copy(boardSN, 0, mParamBuf, mParamLen, boardSN.Length);
            mParamLen += 12;
            Array.Copy(sensorSN, 0, mParamBuf, mParamLen, sensorSN.Length);
            mParamLen += 12;
        }

        /// <summary>
        /// Unselected channels return true so that a loop over all channels carries on. A selected
        /// channel goes through the user wait, the log and the table refresh, then the control
        /// board switch, and only after a successful switch is HART command 170 sent with the
        /// reference current.
        /// </summary>
        private bool TaskEnterCalibMode(byte devIdx)
        {
            bool bFlag = false;

            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1).ToString(), true);
            UpdateDataTable(devIdx, null, null, false);

            // A failed switch is reported through TaskError and returns false without sending the
            // command.
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                if (!HartCmd.Cmd170_EnterCalib(PubData.DeviceData.longAddr[devIdx], PubData.referCurrent))
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "], 进入校准模式失败", true);
                    return false;
                }
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "], 已进入校准模式", true);
                bFlag = true;
            }
            else
            {
                TaskError("[进入校准模式]", "切换通道失败");
            }

            return bFlag;
        }

        /// <summary>
        /// Mirrors TaskEnterCalibMode: unselected channels count as done, the channel is switched
        /// first, and then the exit command is sent to the device's long address.
        /// </summary>
        private bool TaskExitCalibMode(byte devIdx)
        {
            bool bFlag = false;

            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1).ToString(), true);
            UpdateDataTable(devIdx, null, null, false);

            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                if (!HartCmd.Cmd170_ExitCalib(PubData.DeviceData.longAddr[devIdx]))
                {
                    Log_AppendLog("通道[" + (devIdx + 1).ToString() + "], 退出校准模式失败", true);
                    return false;
                }
                Log_AppendLog("通道[" + (devIdx + 1).ToString() + "], 退出校准模式完成", true);
                bFlag = true;
            }
            else
            {
                TaskError("[退出校准模式]", "切换通道失败");
            }

            return bFlag;
        }
        #endregion
    }
}
