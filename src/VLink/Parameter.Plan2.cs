/*
 * Moves the settings of two measurement plans between this form and a spreadsheet row, and keeps
 * the shared FenvoVel.PubData arrays in step with the form. Each plan lives in sheet row mPlan1 +
 * 1 or mPlan2 + 1, one field per cell, in a column order that SavePlan1Data, LoadPlan2Data and
 * SavePlan2Data all follow: model, accuracy, four range values, two gains, the calibration
 * count/low/high and points, the test count/low/high and points, offset, control type. The plan 1
 * text-changed handlers copy range limits into dependent boxes, parse them into PubData and
 * regenerate evenly spaced pressure points through UpdatecalibPresData or UpdatetestPresData.
 * ChangeControlsStatus1 relies on the point counts those handlers store.
 */
using DevExpress.XtraEditors;
using System;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;
using System.Management;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace VLink
{
    public partial class Parameter : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Writes every plan 1 input into its sheet row and, field by field, into the PubData slots
        /// indexed by mPlan1, returning true only if the whole row was written without an
        /// exception.
        /// </summary>
        public bool SavePlan1Data(NPOI.SS.UserModel.ISheet sheet)
        {
            // Box i holds pressure point i, so this array order sets both the column order and the
            // pressure array index.
            TextBox[] textBoxCalib = { calibPres1, calibPres2, calibPres3, calibPres4, calibPres5, calibPres6,
                calibPres7, calibPres8, calibPres9, calibPres10, calibPres11, calibPres12,
                calibPres13, calibPres14, calibPres15, calibPres16, calibPres17, calibPres18,
                calibPres19, calibPres20, calibPres21,
            };
            TextBox[] textBoxTest = { testPres1, testPres2, testPres3, testPres4, testPres5, testPres6,
                testPres7, testPres8, testPres9, testPres10, testPres11, testPres12,
                testPres13, testPres14, testPres15, testPres16, testPres17, testPres18,
                testPres19, testPres20, testPres21,
            };
            NPOI.SS.UserModel.IRow row;
            bool bSave = false;
            int i;
            int cellIdx = 0;

            try
            {
                // Row 0 is left to the header, so plan n is stored one row lower, at index n + 1.
                row = sheet.GetRow(mPlan1 + 1);
                if (row == null)
                {
                    // A new row gets an empty cell for each header field, so the GetCell calls
                    // below find a cell instead of null.
                    row = sheet.CreateRow(mPlan1 + 1);
                    for (i = 0; i < mCfgFieldHead.Length;i++ )
                    {
                        row.CreateCell(i);
                    }
                }

                // An existing row with fewer cells than headers is padded from its current cell
                // count up to the header count. The writes below use 16 + 2 × CALIB_PRES_NUM
                // cells, so the header count must be at least that.
                if (row.Cells.Count < mCfgFieldHead.Length)
                {
                    for (i = row.Cells.Count; i < mCfgFieldHead.Length; i++)
                    {
                        row.CreateCell(i).SetCellValue("");
                    }
                }

                // cellIdx advances once per written field; adding or reordering a field here
                // shifts every later column and must be matched in the load code.
                row.GetCell(cellIdx++).SetCellValue(paramModel1.Text);
                FenvoVel.PubData.Param.model[mPlan1] = paramModel1.Text;

                row.GetCell(cellIdx++).SetCellValue(paramAccuracy1.Text);
                // float.TryParse sets its out target to 0 when the text does not parse, so an
                // empty or invalid box stores 0 in PubData while the raw text still goes to the
                // cell.
                float.TryParse(paramAccuracy1.Text, out FenvoVel.PubData.Param.accuracy[mPlan1]);

                row.GetCell(cellIdx++).SetCellValue(paramURL.Text);
                float.TryParse(paramURL.Text, out FenvoVel.PubData.Param.URL[mPlan1]);

                row.GetCell(cellIdx++).SetCellValue(paramLRL.Text);
                float.TryParse(paramLRL.Text, out FenvoVel.PubData.Param.LRL[mPlan1]);

                row.GetCell(cellIdx++).SetCellValue(paramURV.Text);
                float.TryParse(paramURV.Text, out FenvoVel.PubData.Param.URV[mPlan1]);

                row.GetCell(cellIdx++).SetCellValue(paramLRV.Text);
                float.TryParse(paramLRV.Text, out FenvoVel.PubData.Param.LRV[mPlan1]);

                row.GetCell(cellIdx++).SetCellValue(gainLRL.Text);
                float.TryParse(gainLRL.Text, out FenvoVel.PubData.Param.LRL_Gain[mPlan1]);

                row.GetCell(cellIdx++).SetCellValue(gainURL.Text);
                float.TryParse(gainURL.Text, out FenvoVel.PubData.Param.URL_Gain[mPlan1]);

                // Cells are written as count, low, high, the order LoadPlan2Data reads them back;
                // the parse order below can differ because each goes to its own array.
                row.GetCell(cellIdx++).SetCellValue(calibPresNum.Text);
                row.GetCell(cellIdx++).SetCellValue(calibPresLo.Text);
                row.GetCell(cellIdx++).SetCellValue(calibPresUp.Text);
                // byte.TryParse yields 0 for text that is not a whole number from 0 to 255, for
                // example "300" or "5.5".
                byte.TryParse(calibPresNum.Text, out FenvoVel.PubData.Calib.presNum[mPlan1]);
                float.TryParse(calibPresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan1]);
                float.TryParse(calibPresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan1]);

                // All CALIB_PRES_NUM boxes are saved, not just the active ones; the disabled,
                // blank ones become empty cells and 0 pressures.
                for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(cellIdx++).SetCellValue(textBoxCalib[i].Text);
                    float.TryParse(textBoxCalib[i].Text, out FenvoVel.PubData.Calib.pressure[mPlan1, i]);
                }

                row.GetCell(cellIdx++).SetCellValue(testPresNum.Text);
                row.GetCell(cellIdx++).SetCellValue(testPresLo.Text);
                row.GetCell(cellIdx++).SetCellValue(testPresUp.Text);
                byte.TryParse(testPresNum.Text, out FenvoVel.PubData.Test.presNum[mPlan1]);
                float.TryParse(testPresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan1]);
                float.TryParse(testPresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan1]);

                for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(cellIdx++).SetCellValue(textBoxTest[i].Text);
                    float.TryParse(textBoxTest[i].Text, out FenvoVel.PubData.Test.pressure[mPlan1, i]);
                }

                row.GetCell(cellIdx++).SetCellValue(paramOffset1.Text);
                float.TryParse(paramOffset1.Text, out FenvoVel.PubData.Param.offset[mPlan1]);

                // The control type is stored as one of two fixed text labels; LoadPlan2Data maps
                // the first label to CT_FA and any other text to CT_BENG.
                if(paramCtrlType1_fa.Checked)
                {
                    FenvoVel.PubData.Param.ctrlType[mPlan1] = FenvoVel.ControlValve.CT_FA;
                    row.GetCell(cellIdx++).SetCellValue("差压阀");
                }
                else
                {
                    FenvoVel.PubData.Param.ctrlType[mPlan1] = FenvoVel.ControlValve.CT_BENG;
                    row.GetCell(cellIdx++).SetCellValue("真空泵");
                }
                // PubData receives the opposite of the check box state.
                FenvoVel.PubData.Param.calibCurrent[mPlan1] = !paramCalibCurrent1.Checked;
                bSave = true;
            }
            catch (Exception ex)
            {
               // Cells and PubData values written before the failing step stay changed, and the
               // method returns false.
               MessageBox.Show(ex.ToString());
            }

            return bSave;
        }

        /// <summary>
        /// Enables or disables every plan 1 input. Only the first presNum point boxes are touched,
        /// so boxes beyond the count stay disabled as UpdatecalibPresData left them. The stored
        /// count must not exceed the 21-box arrays, which the count handlers keep by clamping to
        /// CALIB_PRES_NUM.
        /// </summary>
        public void ChangeControlsStatus1(bool status)
        {
            paramURL.Enabled = status;
            paramLRL.Enabled = status;
            paramURV.Enabled = status;
            paramLRV.Enabled = status;
            gainLRL.Enabled = status;
            gainURL.Enabled = status;

            TextBox[] textBoxCalib = { calibPres1, calibPres2, calibPres3, calibPres4, calibPres5, calibPres6,
                calibPres7, calibPres8, calibPres9, calibPres10, calibPres11, calibPres12,
                calibPres13, calibPres14, calibPres15, calibPres16, calibPres17, calibPres18,
                calibPres19, calibPres20, calibPres21,
            };
            calibPresLo.Enabled = status;
            calibPresUp.Enabled = status;
            calibPresNum.Enabled = status;
            for (int i = 0; i < FenvoVel.PubData.Calib.presNum[mPlan1]; i++)
            {
                textBoxCalib[i].Enabled = status;
            }

            TextBox[] textBoxTest = { testPres1, testPres2, testPres3, testPres4, testPres5, testPres6,
                testPres7, testPres8, testPres9, testPres10, testPres11, testPres12,
                testPres13, testPres14, testPres15, testPres16, testPres17, testPres18,
                testPres19, testPres20, testPres21,
            };
            testPresLo.Enabled = status;
            testPresUp.Enabled = status;
            testPresNum.Enabled = status;
            for (int i = 0; i < FenvoVel.PubData.Test.presNum[mPlan1]; i++)
            {
                textBoxTest[i].Enabled = status;
            }

            paramModel1.Enabled = status;
            paramAccuracy1.Enabled = status;
            paramOffset1.Enabled = status;
            paramCalibCurrent1.Enabled = status;
        }

        /// <summary>
        /// Fills the first pointNum calibration boxes with evenly spaced values from fLower to
        /// fUpper, three decimals each, and clears and disables the rest. Example: pointNum 5,
        /// fLower 0, fUpper 100 gives step 25 and the texts 0.000, 25.000, 50.000, 75.000, 100.000.
        /// </summary>
        private void UpdatecalibPresData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] textBoxCalib = { calibPres1, calibPres2, calibPres3, calibPres4, calibPres5, calibPres6,
                calibPres7, calibPres8, calibPres9, calibPres10, calibPres11, calibPres12,
                calibPres13, calibPres14, calibPres15, calibPres16, calibPres17, calibPres18,
                calibPres19, calibPres20, calibPres21,
            };
            float fStep;
            int i = 0;

            // With one point, pointNum - 1 would be 0 and the float step would be infinite, and 0
            // × infinity gives NaN for the single box; this branch keeps the step finite so that
            // box shows fLower. With pointNum 0 no box is filled.
            if (pointNum == 1)
            {
                fStep = (fUpper - fLower) / 2;
            }
            else
            {
                fStep = (fUpper - fLower) / (pointNum - 1);
            }

            for (i = 0; i < pointNum; i++)
            {
                textBoxCalib[i].Enabled = true;
                textBoxCalib[i].Text = (fLower + i * fStep).ToString("F3");
            }

            // i continues from pointNum, so every box past the active count is blanked and locked.
            for (; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
            {
                textBoxCalib[i].Enabled = false;
                textBoxCalib[i].Text = "";
            }
        }

        /// <summary>
        /// Upper range limit changed: mirrors it into the upper gain, URV and both upper pressure
        /// limits, then regenerates both point lists.
        /// </summary>
        private void paramURL_TextChanged(object sender, EventArgs e)
        {
            gainURL.Text = paramURL.Text;
            paramURV.Text = paramURL.Text;
            calibPresUp.Text = paramURL.Text;
            // The limit box text is set before parsing, so the parse and the regeneration use the
            // new value; the other plan values passed in come from PubData as last stored.
            float.TryParse(calibPresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan1]);
            UpdatecalibPresData(FenvoVel.PubData.Calib.presNum[mPlan1], FenvoVel.PubData.Calib.presUpper[mPlan1], FenvoVel.PubData.Calib.presLower[mPlan1]);
            testPresUp.Text = paramURL.Text;
            float.TryParse(testPresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan1]);
            UpdatetestPresData(FenvoVel.PubData.Test.presNum[mPlan1], FenvoVel.PubData.Test.presUpper[mPlan1], FenvoVel.PubData.Test.presLower[mPlan1]);
        }

        /// <summary>
        /// Lower range limit changed: mirrors it into the lower gain, LRV and both lower pressure
        /// limits, then regenerates both point lists from the new lower bound.
        /// </summary>
        private void paramLRL_TextChanged(object sender, EventArgs e)
        {
            gainLRL.Text = paramLRL.Text;
            paramLRV.Text = paramLRL.Text;
            calibPresLo.Text = paramLRL.Text;

            float.TryParse(calibPresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan1]);
            UpdatecalibPresData(FenvoVel.PubData.Calib.presNum[mPlan1], FenvoVel.PubData.Calib.presUpper[mPlan1], FenvoVel.PubData.Calib.presLower[mPlan1]);
            testPresLo.Text = paramLRL.Text;
            float.TryParse(testPresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan1]);
            UpdatetestPresData(FenvoVel.PubData.Test.presNum[mPlan1], FenvoVel.PubData.Test.presUpper[mPlan1], FenvoVel.PubData.Test.presLower[mPlan1]);
        }

        /// <summary>
        /// Parses the new lower limit into PubData and regenerates the calibration points; text
        /// that does not parse acts as 0.
        /// </summary>
        private void calibPresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calibPresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan1]);
            UpdatecalibPresData(FenvoVel.PubData.Calib.presNum[mPlan1], FenvoVel.PubData.Calib.presUpper[mPlan1], FenvoVel.PubData.Calib.presLower[mPlan1]);
        }

        /// <summary>
        /// Parses the new upper limit into PubData and regenerates the calibration points.
        /// </summary>
        private void calibPresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calibPresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan1]);
            UpdatecalibPresData(FenvoVel.PubData.Calib.presNum[mPlan1], FenvoVel.PubData.Calib.presUpper[mPlan1], FenvoVel.PubData.Calib.presLower[mPlan1]);
        }

        /// <summary>
        /// Takes the new calibration point count, stores it in PubData and regenerates the points.
        /// Text that does not parse as a byte gives 0, which clears and disables every point box.
        /// </summary>
        private void calibPresNum_TextChanged(object sender, EventArgs e)
        {
            byte pointNum;
            byte.TryParse(calibPresNum.Text, out pointNum);
            // Counts above CALIB_PRES_NUM are cut back and the box text corrected, so the stored
            // count never indexes past the point boxes in UpdatecalibPresData or
            // ChangeControlsStatus1.
            if (pointNum > FenvoVel.PubData.CALIB_PRES_NUM)
            {
                pointNum = FenvoVel.PubData.CALIB_PRES_NUM;
                calibPresNum.Text = pointNum.ToString();
            }
            FenvoVel.PubData.Calib.presNum[mPlan1] = pointNum;
            UpdatecalibPresData(FenvoVel.PubData.Calib.presNum[mPlan1], FenvoVel.PubData.Calib.presUpper[mPlan1], FenvoVel.PubData.Calib.presLower[mPlan1]);
        }

        /// <summary>
        /// Same spacing rule as UpdatecalibPresData, applied to the test point boxes; the pointNum
        /// == 1 branch has the same purpose.
        /// </summary>
        private void UpdatetestPresData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] textBoxTest = { testPres1, testPres2, testPres3, testPres4, testPres5, testPres6,
                testPres7, testPres8, testPres9, testPres10, testPres11, testPres12,
                testPres13, testPres14, testPres15, testPres16, testPres17, testPres18,
                testPres19, testPres20, testPres21,
            };
            float fStep;
            int i = 0;

            if (pointNum == 1)
            {
                fStep = (fUpper - fLower) / 2;
            }
            else
            {
                fStep = (fUpper - fLower) / (pointNum - 1);
            }

            for (i = 0; i < pointNum; i++)
            {
                textBoxTest[i].Enabled = true;
                textBoxTest[i].Text = (fLower + i * fStep).ToString("F3");
            }

            for (; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
            {
                textBoxTest[i].Enabled = false;
                textBoxTest[i].Text = "";
            }
        }

        /// <summary>
        /// Parses the new test lower limit into PubData and regenerates the test points.
        /// </summary>
        private void testPresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(testPresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan1]);
            UpdatetestPresData(FenvoVel.PubData.Test.presNum[mPlan1], FenvoVel.PubData.Test.presUpper[mPlan1], FenvoVel.PubData.Test.presLower[mPlan1]);
        }

        /// <summary>
        /// Parses the new test upper limit into PubData and regenerates the test points.
        /// </summary>
        private void testPresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(testPresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan1]);
            UpdatetestPresData(FenvoVel.PubData.Test.presNum[mPlan1], FenvoVel.PubData.Test.presUpper[mPlan1], FenvoVel.PubData.Test.presLower[mPlan1]);
        }

        /// <summary>
        /// Same parse, clamp and store steps as calibPresNum_TextChanged, for the test point count.
        /// </summary>
        private void testPresNum_TextChanged(object sender, EventArgs e)
        {
            byte pointNum;
            byte.TryParse(testPresNum.Text, out pointNum);
            if (pointNum > FenvoVel.PubData.CALIB_PRES_NUM)
            {
                pointNum = FenvoVel.PubData.CALIB_PRES_NUM;
                testPresNum.Text = pointNum.ToString();
            }
            FenvoVel.PubData.Test.presNum[mPlan1] = pointNum;
            UpdatetestPresData(FenvoVel.PubData.Test.presNum[mPlan1], FenvoVel.PubData.Test.presUpper[mPlan1], FenvoVel.PubData.Test.presLower[mPlan1]);
        }

        /// <summary>
        /// Resets plan 2 to defaults: 13 calibration points, CALIB_PRES_NUM test points, limits
        /// read from the plan 2 limit boxes (0 where they do not parse), and the current check box
        /// cleared.
        /// </summary>
        private void hartParam2Init()
        {
            
            FenvoVel.PubData.Calib.presNum[mPlan2] = 13;
            float.TryParse(calib2PresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan2]);
            float.TryParse(calib2PresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan2]);
            // Any current list selection is cleared before the count text is written into the box.
            calib2PresNum.SelectedItem = null;
            calib2PresNum.Text = FenvoVel.PubData.Calib.presNum[mPlan2].ToString();

            FenvoVel.PubData.Test.presNum[mPlan2] = FenvoVel.PubData.CALIB_PRES_NUM;
            float.TryParse(test2PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan2]);
            float.TryParse(test2PresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan2]);
            test2PresNum.SelectedItem = null;
            test2PresNum.Text = FenvoVel.PubData.Test.presNum[mPlan2].ToString();

            paramCalibCurrent2.Checked = false;
        }

        /// <summary>
        /// Fills the plan 2 controls from sheet row mPlan2 + 1 in the column order SavePlan2Data
        /// writes. Most values go only into the controls; PubData is set here just for offset,
        /// control type and calibCurrent. The catch is empty, so a missing row or cell stops
        /// loading silently and leaves controls already filled as they are.
        /// </summary>
        public void LoadPlan2Data(NPOI.SS.UserModel.ISheet sheet)
        {
            TextBox[] textBoxCalib = { calib2Pres1, calib2Pres2, calib2Pres3, calib2Pres4, calib2Pres5, calib2Pres6,
                calib2Pres7, calib2Pres8, calib2Pres9, calib2Pres10, calib2Pres11, calib2Pres12,
                calib2Pres13, calib2Pres14, calib2Pres15, calib2Pres16, calib2Pres17, calib2Pres18,
                calib2Pres19, calib2Pres20, calib2Pres21,
            };
            TextBox[] textBoxTest = { test2Pres1, test2Pres2, test2Pres3, test2Pres4, test2Pres5, test2Pres6,
                test2Pres7, test2Pres8, test2Pres9, test2Pres10, test2Pres11, test2Pres12,
                test2Pres13, test2Pres14, test2Pres15, test2Pres16, test2Pres17, test2Pres18,
                test2Pres19, test2Pres20, test2Pres21,
            };
            NPOI.SS.UserModel.IRow row;
            int i;
            int cellIdx = 0;

            try
            {
                // LastRowNum is the zero-based index of the last row, so LastRowNum > mPlan2 means
                // index mPlan2 + 1 is within the sheet.
                if ((sheet != null ) && (sheet.LastRowNum > mPlan2))
                {
                    row = sheet.GetRow(mPlan2 + 1);

                    paramModel2.Text = row.GetCell(cellIdx++).ToString();

                    // Keeps only digits and dots, so a stored "0.5%" shows as "0.5".
                    string sAccuracy = row.GetCell(cellIdx++).ToString();
                    paramAccuracy2.Text = "";

                    foreach (char c in sAccuracy)
                    {
                        if ((c >= '0' && c <= '9') || c == '.')
                        {
                            paramAccuracy2.Text += c;
                        }
                    }

                    param2URL.Text = row.GetCell(cellIdx++).ToString();
                    param2LRL.Text = row.GetCell(cellIdx++).ToString();
                    param2URV.Text = row.GetCell(cellIdx++).ToString();
                    param2LRV.Text = row.GetCell(cellIdx++).ToString();
                    gainLRL2.Text = row.GetCell(cellIdx++).ToString();
                    gainURL2.Text = row.GetCell(cellIdx++).ToString();

                    // Clearing the selection first lets the count text read from the cell be
                    // written into the box.
                    calib2PresNum.SelectedItem = null;
                    calib2PresNum.Text = row.GetCell(cellIdx++).ToString();
                    calib2PresLo.Text = row.GetCell(cellIdx++).ToString();
                    calib2PresUp.Text = row.GetCell(cellIdx++).ToString();
                    for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                    {
                        textBoxCalib[i].Text = row.GetCell(cellIdx++).ToString();
                    }
                    test2PresNum.SelectedItem = null;
                    test2PresNum.Text = row.GetCell(cellIdx++).ToString();
                    test2PresLo.Text = row.GetCell(cellIdx++).ToString();
                    test2PresUp.Text = row.GetCell(cellIdx++).ToString();
                    for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                    {
                        textBoxTest[i].Text = row.GetCell(cellIdx++).ToString();
                    }



                    // Offset and control type are read only if the row has enough cells, so a row
                    // with fewer trailing cells still loads and leaves those values unchanged.
                    if (cellIdx < row.Cells.Count)
                    {
                        paramOffset2.Text = row.GetCell(cellIdx++).ToString();
                        float.TryParse(paramOffset2.Text, out FenvoVel.PubData.Param.offset[mPlan2]);
                    }

                    if (cellIdx < row.Cells.Count)
                    {
                        string ctrlType = row.GetCell(cellIdx++).ToString();
                        // Only an exact match with the valve label selects CT_FA; empty or other
                        // text falls back to CT_BENG.
                        if( ctrlType == "差压阀")
                        {
                            FenvoVel.PubData.Param.ctrlType[mPlan2] = FenvoVel.ControlValve.CT_FA;
                            paramCtrlType2_fa.Checked = true;
                        }
                        else
                        {
                            FenvoVel.PubData.Param.ctrlType[mPlan2] = FenvoVel.ControlValve.CT_BENG;
                            paramCtrlType2_beng.Checked = true;
                        }
                    }
                    // calibCurrent is set to false whatever the row holds.
                    FenvoVel.PubData.Param.calibCurrent[mPlan2] = false;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Plan 2 version of SavePlan1Data: same row creation and padding, same column order and
        /// the same parse-to-0 behaviour, using the plan 2 controls and mPlan2 as both the row base
        /// and the PubData index.
        /// </summary>
        public bool SavePlan2Data(NPOI.SS.UserModel.ISheet sheet)
        {
            TextBox[] textBoxCalib2 = { calib2Pres1, calib2Pres2, calib2Pres3, calib2Pres4, calib2Pres5, calib2Pres6,
                calib2Pres7, calib2Pres8, calib2Pres9, calib2Pres10, calib2Pres11, calib2Pres12,
                calib2Pres13, calib2Pres14, calib2Pres15, calib2Pres16, calib2Pres17, calib2Pres18,
                calib2Pres19, calib2Pres20, calib2Pres21,
            };
            TextBox[] textBoxTest2 = { test2Pres1, test2Pres2, test2Pres3, test2Pres4, test2Pres5, test2Pres6,
                test2Pres7, test2Pres8, test2Pres9, test2Pres10, test2Pres11, test2Pres12,
                test2Pres13, test2Pres14, test2Pres15, test2Pres16, test2Pres17, test2Pres18,
                test2Pres19, test2Pres20, test2Pres21,
            };
            NPOI.SS.UserModel.IRow row;
            bool bSave = false;
            int i;
            int cellIdx = 0;

            try
            {
                // Row index mPlan2 + 1 is the row LoadPlan2Data reads.
                row = sheet.GetRow(mPlan2 + 1);
                if (row == null)
                {
                    row = sheet.CreateRow(mPlan2 + 1);
                    for (i = 0; i < mCfgFieldHead.Length; i++)
                    {
                        row.CreateCell(i);
                    }
                }

                if (row.Cells.Count < mCfgFieldHead.Length)
                {
                    for (i = row.Cells.Count; i < mCfgFieldHead.Length; i++)
                    {
                        row.CreateCell(i).SetCellValue("");
                    }
                }

                row.GetCell(cellIdx++).SetCellValue(paramModel2.Text);
                FenvoVel.PubData.Param.model[mPlan2] = paramModel2.Text;

                row.GetCell(cellIdx++).SetCellValue(paramAccuracy2.Text);
                float.TryParse(paramAccuracy2.Text, out FenvoVel.PubData.Param.accuracy[mPlan2]);

                row.GetCell(cellIdx++).SetCellValue(param2URL.Text);
                float.TryParse(param2URL.Text, out FenvoVel.PubData.Param.URL[mPlan2]);

                row.GetCell(cellIdx++).SetCellValue(param2LRL.Text);
                float.TryParse(param2LRL.Text, out FenvoVel.PubData.Param.LRL[mPlan2]);

                row.GetCell(cellIdx++).SetCellValue(param2URV.Text);
                float.TryParse(param2URV.Text, out FenvoVel.PubData.Param.URV[mPlan2]);

                row.GetCell(cellIdx++).SetCellValue(param2LRV.Text);
                float.TryParse(param2LRV.Text, out FenvoVel.PubData.Param.LRV[mPlan2]);

                row.GetCell(cellIdx++).SetCellValue(gainLRL2.Text);
                float.TryParse(gainLRL2.Text, out FenvoVel.PubData.Param.LRL_Gain[mPlan2]);

                row.GetCell(cellIdx++).SetCellValue(gainURL2.Text);
                float.TryParse(gainURL2.Text, out FenvoVel.PubData.Param.URL_Gain[mPlan2]);

                row.GetCell(cellIdx++).SetCellValue(calib2PresNum.Text);
                row.GetCell(cellIdx++).SetCellValue(calib2PresLo.Text);
                row.GetCell(cellIdx++).SetCellValue(calib2PresUp.Text);
                byte.TryParse(calib2PresNum.Text, out FenvoVel.PubData.Calib.presNum[mPlan2]);
                float.TryParse(calib2PresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan2]);
                float.TryParse(calib2PresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan2]);

                for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(cellIdx++).SetCellValue(textBoxCalib2[i].Text);
                    float.TryParse(textBoxCalib2[i].Text, out FenvoVel.PubData.Calib.pressure[mPlan2, i]);
                }

                row.GetCell(cellIdx++).SetCellValue(test2PresNum.Text);
                row.GetCell(cellIdx++).SetCellValue(test2PresLo.Text);
                row.GetCell(cellIdx++).SetCellValue(test2PresUp.Text);
                byte.TryParse(test2PresNum.Text, out FenvoVel.PubData.Test.presNum[mPlan2]);
                float.TryParse(test2PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan2]);
                float.TryParse(test2PresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan2]);

                for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(cellIdx++).SetCellValue(textBoxTest2[i].Text);
                    float.TryParse(textBoxTest2[i].Text, out FenvoVel.PubData.Test.pressure[mPlan2, i]);
                }

                row.GetCell(cellIdx++).SetCellValue(paramOffset2.Text);
                float.TryParse(paramOffset2.Text, out FenvoVel.PubData.Param.offset[mPlan2]);

                if(paramCtrlType2_fa.Checked)
                {
                    FenvoVel.PubData.Param.ctrlType[mPlan2] = FenvoVel.ControlValve.CT_FA;
                    row.GetCell(cellIdx++).SetCellValue("差压阀");
                }
                else
                {
                    FenvoVel.PubData.Param.ctrlType[mPlan2] = FenvoVel.ControlValve.CT_BENG;
                    row.GetCell(cellIdx++).SetCellValue("真空泵");
                }
                // As for plan 1, PubData receives the opposite of the check box state.
                FenvoVel.PubData.Param.calibCurrent[mPlan2] = !paramCalibCurrent2.Checked;

                bSave = true;
            }
            catch (Exception ex)
            {
                // The message shows the full exception; cells and PubData values written before
                // the failure remain, and false is returned.
                MessageBox.Show(ex.ToString());
            }

            return bSave;
        }
    }
}
