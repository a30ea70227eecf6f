/*
 * Keeps the plan-four pressure settings in step between the form's controls, the shared
 * FenvoVel.PubData arrays and one spreadsheet row; it also holds a few plan-three and plan-five
 * members. Text-change handlers parse a box into the PubData slot indexed by the plan field, then
 * rebuild the evenly spaced pressure-point boxes from the stored count, upper and lower values.
 * LoadPlan4Data fills the controls from row mPlan4 + 1, and SavePlan4Data writes the controls back
 * to that row and mirrors them into PubData. Both walk the cells in the same fixed column order,
 * so a column added to one must be added to the other at the same position. ChangeControlsStatus4
 * enables or disables the whole group.
 */
using System;
using System.Linq;

using System.Windows.Forms;

using DevExpress.XtraEditors;


using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;

namespace VLink
{
    public partial class Parameter : DevExpress.XtraEditors.XtraForm
    {
        private void test3PresUp_TextChanged(object sender, EventArgs e)
        {
            // float.TryParse writes 0 into the array element when the text does not parse, so an
            // empty box or a lone "-" sets the plan-three upper bound to 0 before the points are
            // rebuilt.
            float.TryParse(test3PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan3]);
            UpdateTest3PresData(FenvoVel.PubData.Test.presNum[mPlan3], FenvoVel.PubData.Test.presUpper[mPlan3], FenvoVel.PubData.Test.presLower[mPlan3]);
        }

        private void test3PresNum_TextChanged(object sender, EventArgs e)
        {
            // byte.TryParse yields 0 for empty, negative or above-255 text, so such input means no
            // points. Counts above CALIB_PRES_NUM are clamped and written back into the box.
            byte value;
            byte.TryParse(test3PresNum.Text, out value);
            if (value > FenvoVel.PubData.CALIB_PRES_NUM)
            {
                value = FenvoVel.PubData.CALIB_PRES_NUM;
                test3PresNum.Text = value.ToString();
            }
            FenvoVel.PubData.Test.presNum[mPlan3] = value;
            UpdateTest3PresData(FenvoVel.PubData.Test.presNum[mPlan3], FenvoVel.PubData.Test.presUpper[mPlan3], FenvoVel.PubData.Test.presLower[mPlan3]);
        }

        /// <summary>
        /// Resets plan four to 13 calibration points and the full CALIB_PRES_NUM test points, and
        /// takes the bounds from whatever the bound boxes already hold.
        /// </summary>
        private void hartParam4Init()
        {
            FenvoVel.PubData.Calib.presNum[mPlan4] = 13;
            float.TryParse(calib4PresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan4]);
            float.TryParse(calib4PresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan4]);
            // Clearing the selection before assigning Text makes the box show the stored count
            // rather than a previously chosen list entry.
            calib4PresNum.SelectedItem = null;
            calib4PresNum.Text = FenvoVel.PubData.Calib.presNum[mPlan4].ToString();

            FenvoVel.PubData.Test.presNum[mPlan4] = FenvoVel.PubData.CALIB_PRES_NUM;
            float.TryParse(test4PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan4]);
            float.TryParse(test4PresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan4]);
            test4PresNum.SelectedItem = null;
            test4PresNum.Text = FenvoVel.PubData.Test.presNum[mPlan4].ToString();

            // SavePlan4Data stores the inverse of this box, so leaving it unchecked saves
            // calibCurrent as true.
            paramCalibCurrent4.Checked = false;
        }

        /// <summary>
        /// Reads row mPlan4 + 1 in the column order SavePlan4Data writes. Any exception, such as a
        /// null row or missing cell, ends the load silently, leaving the earlier fields filled and
        /// the later ones unchanged.
        /// </summary>
        public void LoadPlan4Data(ISheet sheet)
        {
            // Position in these arrays is the point index, so box k maps to column 11 + k for
            // calibration points and to column 14 + CALIB_PRES_NUM + k for test points. The loops
            // index up to CALIB_PRES_NUM, so that constant cannot exceed the 21 boxes listed.
            TextBox[] calib = { calib4Pres1, calib4Pres2, calib4Pres3, calib4Pres4, calib4Pres5, calib4Pres6, calib4Pres7, calib4Pres8, calib4Pres9, calib4Pres10, calib4Pres11, calib4Pres12, calib4Pres13, calib4Pres14, calib4Pres15, calib4Pres16, calib4Pres17, calib4Pres18, calib4Pres19, calib4Pres20, calib4Pres21 };
            TextBox[] test = { test4Pres1, test4Pres2, test4Pres3, test4Pres4, test4Pres5, test4Pres6, test4Pres7, test4Pres8, test4Pres9, test4Pres10, test4Pres11, test4Pres12, test4Pres13, test4Pres14, test4Pres15, test4Pres16, test4Pres17, test4Pres18, test4Pres19, test4Pres20, test4Pres21 };

            IRow row;
            int i;
            int nThCell = 0;
            try
            {
                // LastRowNum is zero-based, so the test guarantees that row mPlan4 + 1 is within
                // range. For example, if mPlan4 is 3, row 4 is read and LastRowNum must be at
                // least 4.
                if (sheet != null && (sheet.LastRowNum > mPlan4))
                {
                    row = sheet.GetRow(mPlan4 + 1);
                    paramModel4.Text = row.GetCell(nThCell++).ToString();
                    string acc = row.GetCell(nThCell++).ToString();
                    paramAccuracy4.Text = "";
                    // Keeps only digits and dots, so a cell holding "±0.25%" becomes "0.25". A
                    // value with two dots passes through unchanged and later parses as 0 on save.
                    foreach (char c in acc)
                    {
                        if ((c >= '0' && c <= '9') || c == '.')
                            paramAccuracy4.Text += c;
                    }
                    param4URL.Text = row.GetCell(nThCell++).ToString();
                    param4LRL.Text = row.GetCell(nThCell++).ToString();
                    param4URV.Text = row.GetCell(nThCell++).ToString();
                    param4LRV.Text = row.GetCell(nThCell++).ToString();
                    gainLRL4.Text = row.GetCell(nThCell++).ToString();
                    gainURL4.Text = row.GetCell(nThCell++).ToString();
                    calib4PresNum.SelectedItem = null;
                    // Count, lower and upper come before the point cells. The count box is filled
                    // first, so the point values read below can overwrite points generated from
                    // it.
                    calib4PresNum.Text = row.GetCell(nThCell++).ToString();
                    calib4PresLo.Text = row.GetCell(nThCell++).ToString();
                    calib4PresUp.Text = row.GetCell(nThCell++).ToString();
                    // All CALIB_PRES_NUM point cells are read whatever the stored count is,
                    // because SavePlan4Data always writes that many.
                    for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                        calib[i].Text = row.GetCell(nThCell++).ToString();
                    test4PresNum.SelectedItem = null;
                    test4PresNum.Text = row.GetCell(nThCell++).ToString();
                    test4PresLo.Text = row.GetCell(nThCell++).ToString();
                    test4PresUp.Text = row.GetCell(nThCell++).ToString();
                    for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                        test[i].Text = row.GetCell(nThCell++).ToString();
                    // Offset and control type are optional trailing columns. row.Cells.Count is
                    // compared with the running column index, so a row that ends earlier keeps the
                    // current offset and control type.
                    if (nThCell < row.Cells.Count)
                    {
                        paramOffset4.Text = row.GetCell(nThCell++).ToString();
                        float.TryParse(paramOffset4.Text, out FenvoVel.PubData.Param.offset[mPlan4]);
                    }
                    if (nThCell < row.Cells.Count)
                    {
                        // Only the exact label that SavePlan4Data writes for the fa radio button
                        // selects CT_FA. Any other text, including an empty cell, selects CT_BENG.
                        if (row.GetCell(nThCell++).ToString() == "差压阀")
                        {
                            FenvoVel.PubData.Param.ctrlType[mPlan4] = FenvoVel.ControlValve.CT_FA;
                            paramCtrlType4_fa.Checked = true;
                        }
                        else
                        {
                            FenvoVel.PubData.Param.ctrlType[mPlan4] = FenvoVel.ControlValve.CT_BENG;
                            paramCtrlType4_beng.Checked = true;
                        }
                    }
                    // After a load the calibrate-current flag is forced to false without touching
                    // paramCalibCurrent4, so the box and the flag can disagree until the next
                    // save.
                    FenvoVel.PubData.Param.calibCurrent[mPlan4] = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when every cell was written. Any exception is shown in a message box
        /// and yields false, and PubData fields set before the failure keep their new values. Each
        /// cell write is paired with a parse into PubData, so the shared state matches what was
        /// saved.
        /// </summary>
        public bool SavePlan4Data(ISheet sheet)
        {
            TextBox[] calib = { calib4Pres1, calib4Pres2, calib4Pres3, calib4Pres4, calib4Pres5, calib4Pres6, calib4Pres7, calib4Pres8, calib4Pres9, calib4Pres10, calib4Pres11, calib4Pres12, calib4Pres13, calib4Pres14, calib4Pres15, calib4Pres16, calib4Pres17, calib4Pres18, calib4Pres19, calib4Pres20, calib4Pres21 };
            TextBox[] test = { test4Pres1, test4Pres2, test4Pres3, test4Pres4, test4Pres5, test4Pres6, test4Pres7, test4Pres8, test4Pres9, test4Pres10, test4Pres11, test4Pres12, test4Pres13, test4Pres14, test4Pres15, test4Pres16, test4Pres17, test4Pres18, test4Pres19, test4Pres20, test4Pres21 };

            IRow row;
            bool bRtn = false;
            int i;
            int nThCell = 0;
            try
            {
                // A missing row is created with one empty cell per mCfgFieldHead entry.
                // mCfgFieldHead.Length must be at least 16 + 2 × CALIB_PRES_NUM, the number of
                // cells written below. Otherwise GetCell returns null and the save ends in the
                // catch block.
                row = sheet.GetRow(mPlan4 + 1);
                if (row == null)
                {
                    row = sheet.CreateRow(mPlan4 + 1);
                    for (i = 0; i < mCfgFieldHead.Length; i++)
                        row.CreateCell(i);
                }
                // Padding starts at Cells.Count, so it fills the tail correctly only when the
                // existing cells run contiguously from column 0.
                if (row.Cells.Count < mCfgFieldHead.Length)
                {
                    for (i = row.Cells.Count; i < mCfgFieldHead.Length; i++)
                        row.CreateCell(i).SetCellValue("");
                }
                row.GetCell(nThCell++).SetCellValue(paramModel4.Text);
                FenvoVel.PubData.Param.model[mPlan4] = paramModel4.Text;
                row.GetCell(nThCell++).SetCellValue(paramAccuracy4.Text);
                float.TryParse(paramAccuracy4.Text, out FenvoVel.PubData.Param.accuracy[mPlan4]);
                row.GetCell(nThCell++).SetCellValue(param4URL.Text);
                float.TryParse(param4URL.Text, out FenvoVel.PubData.Param.URL[mPlan4]);
                row.GetCell(nThCell++).SetCellValue(param4LRL.Text);
                float.TryParse(param4LRL.Text, out FenvoVel.PubData.Param.LRL[mPlan4]);
                row.GetCell(nThCell++).SetCellValue(param4URV.Text);
                float.TryParse(param4URV.Text, out FenvoVel.PubData.Param.URV[mPlan4]);
                row.GetCell(nThCell++).SetCellValue(param4LRV.Text);
                float.TryParse(param4LRV.Text, out FenvoVel.PubData.Param.LRV[mPlan4]);
                row.GetCell(nThCell++).SetCellValue(gainLRL4.Text);
                float.TryParse(gainLRL4.Text, out FenvoVel.PubData.Param.LRL_Gain[mPlan4]);
                row.GetCell(nThCell++).SetCellValue(gainURL4.Text);
                float.TryParse(gainURL4.Text, out FenvoVel.PubData.Param.URL_Gain[mPlan4]);
                // The cell order here is count, lower, upper, which must match the order
                // LoadPlan4Data reads them in, even though the parses below take upper before
                // lower.
                row.GetCell(nThCell++).SetCellValue(calib4PresNum.Text);
                row.GetCell(nThCell++).SetCellValue(calib4PresLo.Text);
                row.GetCell(nThCell++).SetCellValue(calib4PresUp.Text);
                byte.TryParse(calib4PresNum.Text, out FenvoVel.PubData.Calib.presNum[mPlan4]);
                float.TryParse(calib4PresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan4]);
                float.TryParse(calib4PresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan4]);
                // Every calibration box is saved and parsed, including disabled blank ones, whose
                // empty text stores 0 in Calib.pressure.
                for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(nThCell++).SetCellValue(calib[i].Text);
                    float.TryParse(calib[i].Text, out FenvoVel.PubData.Calib.pressure[mPlan4, i]);
                }
                row.GetCell(nThCell++).SetCellValue(test4PresNum.Text);
                row.GetCell(nThCell++).SetCellValue(test4PresLo.Text);
                row.GetCell(nThCell++).SetCellValue(test4PresUp.Text);
                byte.TryParse(test4PresNum.Text, out FenvoVel.PubData.Test.presNum[mPlan4]);
                float.TryParse(test4PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan4]);
                float.TryParse(test4PresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan4]);
                for (i = 0; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(nThCell++).SetCellValue(test[i].Text);
                    float.TryParse(test[i].Text, out FenvoVel.PubData.Test.pressure[mPlan4, i]);
                }
                row.GetCell(nThCell++).SetCellValue(paramOffset4.Text);
                float.TryParse(paramOffset4.Text, out FenvoVel.PubData.Param.offset[mPlan4]);
                // The control type is stored as a text label, and LoadPlan4Data recognises only
                // the fa label. Changing either string breaks the round trip.
                if (paramCtrlType4_fa.Checked == true)
                {
                    FenvoVel.PubData.Param.ctrlType[mPlan4] = FenvoVel.ControlValve.CT_FA;
                    row.GetCell(nThCell++).SetCellValue("差压阀");
                }
                else
                {
                    FenvoVel.PubData.Param.ctrlType[mPlan4] = FenvoVel.ControlValve.CT_BENG;
                    row.GetCell(nThCell++).SetCellValue("真空泵");
                }
                // The stored flag is the inverse of the check box. Checked means calibCurrent is
                // false.
                FenvoVel.PubData.Param.calibCurrent[mPlan4] = !paramCalibCurrent4.Checked;

                bRtn = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return bRtn;
        }

        /// <summary>
        /// The point boxes are switched only up to the stored count. Boxes beyond it keep the
        /// disabled state the Update methods gave them, even when status is true.
        /// </summary>
        public void ChangeControlsStatus4(bool status)
        {
            param4URL.Enabled = status;
            param4LRL.Enabled = status;
            param4URV.Enabled = status;
            param4LRV.Enabled = status;
            gainLRL4.Enabled = status;
            gainURL4.Enabled = status;
            TextBox[] calib = { calib4Pres1, calib4Pres2, calib4Pres3, calib4Pres4, calib4Pres5, calib4Pres6, calib4Pres7, calib4Pres8, calib4Pres9, calib4Pres10, calib4Pres11, calib4Pres12, calib4Pres13, calib4Pres14, calib4Pres15, calib4Pres16, calib4Pres17, calib4Pres18, calib4Pres19, calib4Pres20, calib4Pres21 };
            calib4PresLo.Enabled = status;
            calib4PresUp.Enabled = status;
            calib4PresNum.Enabled = status;
            int i;
            for (i = 0; i < FenvoVel.PubData.Calib.presNum[mPlan4]; i++)
                calib[i].Enabled = status;

            TextBox[] test = { test4Pres1, test4Pres2, test4Pres3, test4Pres4, test4Pres5, test4Pres6, test4Pres7, test4Pres8, test4Pres9, test4Pres10, test4Pres11, test4Pres12, test4Pres13, test4Pres14, test4Pres15, test4Pres16, test4Pres17, test4Pres18, test4Pres19, test4Pres20, test4Pres21 };
            test4PresLo.Enabled = status;
            test4PresUp.Enabled = status;
            test4PresNum.Enabled = status;
            for (i = 0; i < FenvoVel.PubData.Test.presNum[mPlan4]; i++)
                test[i].Enabled = status;

            paramModel4.Enabled = status;
            paramAccuracy4.Enabled = status;
            paramOffset4.Enabled = status;
            paramCalibCurrent4.Enabled = status;
        }

        /// <summary>
        /// Spreads pointNum values evenly from fLower to fUpper. With lower 0, upper 100 and 5
        /// points, the interval is 25, giving 0.000, 25.000, 50.000, 75.000 and 100.000. pointNum
        /// must not exceed the 21 boxes; the count handlers enforce this by clamping to
        /// CALIB_PRES_NUM.
        /// </summary>
        private void Updatecalib4PresData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] calib = { calib4Pres1, calib4Pres2, calib4Pres3, calib4Pres4, calib4Pres5, calib4Pres6, calib4Pres7, calib4Pres8, calib4Pres9, calib4Pres10, calib4Pres11, calib4Pres12, calib4Pres13, calib4Pres14, calib4Pres15, calib4Pres16, calib4Pres17, calib4Pres18, calib4Pres19, calib4Pres20, calib4Pres21 };

            float fInterval;
            int i = 0;

            // A single point would divide by zero, so the interval is halved instead. Only i = 0
            // is used, so one point shows just the lower bound. With zero points the first loop
            // never runs and every box is cleared.
            if (pointNum == 1)
                fInterval = (fUpper - fLower) / 2f;
            else
                fInterval = (fUpper - fLower) / (pointNum - 1);
            for (i = 0; i < pointNum; i++)
            {
                calib[i].Enabled = true;
                // ToString("F3") uses the current culture, so the decimal separator follows the
                // system settings, as the float.TryParse calls do.
                calib[i].Text = (fLower + i * fInterval).ToString("F3");
            }
            // Continues from the first unused index and disables and blanks the remaining boxes,
            // so stale values from a larger count do not stay visible.
            for (; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
            {
                calib[i].Enabled = false;
                calib[i].Text = "";
            }
        }

        /// <summary>
        /// The upper range limit is copied into the gain, the range value and both pressure-upper
        /// boxes, and then both point lists are rebuilt. Each parse into PubData comes before its
        /// Update call because Update reads the stored values, not the box text.
        /// </summary>
        private void param4URL_TextChanged(object sender, EventArgs e)
        {
            gainURL4.Text = param4URL.Text;
            param4URV.Text = param4URL.Text;
            calib4PresUp.Text = param4URL.Text;
            float.TryParse(calib4PresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan4]);
            Updatecalib4PresData(FenvoVel.PubData.Calib.presNum[mPlan4], FenvoVel.PubData.Calib.presUpper[mPlan4], FenvoVel.PubData.Calib.presLower[mPlan4]);
            test4PresUp.Text = param4URL.Text;
            float.TryParse(test4PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan4]);
            Updatetest4PresData(FenvoVel.PubData.Test.presNum[mPlan4], FenvoVel.PubData.Test.presUpper[mPlan4], FenvoVel.PubData.Test.presLower[mPlan4]);
        }

        /// <summary>
        /// The mirror of the URL handler for the lower limit. It feeds the gain, the range value
        /// and both pressure-lower boxes, and rebuilds both point lists.
        /// </summary>
        private void param4LRL_TextChanged(object sender, EventArgs e)
        {
            gainLRL4.Text = param4LRL.Text;
            param4LRV.Text = param4LRL.Text;
            calib4PresLo.Text = param4LRL.Text;
            float.TryParse(calib4PresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan4]);
            Updatecalib4PresData(FenvoVel.PubData.Calib.presNum[mPlan4], FenvoVel.PubData.Calib.presUpper[mPlan4], FenvoVel.PubData.Calib.presLower[mPlan4]);
            test4PresLo.Text = param4LRL.Text;
            float.TryParse(test4PresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan4]);
            Updatetest4PresData(FenvoVel.PubData.Test.presNum[mPlan4], FenvoVel.PubData.Test.presUpper[mPlan4], FenvoVel.PubData.Test.presLower[mPlan4]);
        }

        private void calib4PresLo_TextChanged(object sender, EventArgs e)
        {
            // As in the plan-three handler, unparsable text stores 0 as the calibration lower
            // bound before the points are regenerated.
            float.TryParse(calib4PresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan4]);
            Updatecalib4PresData(FenvoVel.PubData.Calib.presNum[mPlan4], FenvoVel.PubData.Calib.presUpper[mPlan4], FenvoVel.PubData.Calib.presLower[mPlan4]);
        }

        private void calib4PresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calib4PresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan4]);
            Updatecalib4PresData(FenvoVel.PubData.Calib.presNum[mPlan4], FenvoVel.PubData.Calib.presUpper[mPlan4], FenvoVel.PubData.Calib.presLower[mPlan4]);
        }

        /// <summary>
        /// Clamping here keeps Updatecalib4PresData from indexing past the calib array. Rewriting
        /// Text shows the user the value that was actually kept.
        /// </summary>
        private void calib4PresNum_TextChanged(object sender, EventArgs e)
        {
            byte value;
            byte.TryParse(calib4PresNum.Text, out value);
            if (value > FenvoVel.PubData.CALIB_PRES_NUM)
            {
                value = FenvoVel.PubData.CALIB_PRES_NUM;
                calib4PresNum.Text = value.ToString();
            }
            FenvoVel.PubData.Calib.presNum[mPlan4] = value;
            Updatecalib4PresData(FenvoVel.PubData.Calib.presNum[mPlan4], FenvoVel.PubData.Calib.presUpper[mPlan4], FenvoVel.PubData.Calib.presLower[mPlan4]);
        }

        /// <summary>
        /// Uses the same spacing rule as Updatecalib4PresData, applied to the test boxes. With
        /// lower 10, upper 20 and 3 points, the interval is 5, giving 10.000, 15.000 and 20.000.
        /// </summary>
        private void Updatetest4PresData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] test = { test4Pres1, test4Pres2, test4Pres3, test4Pres4, test4Pres5, test4Pres6, test4Pres7, test4Pres8, test4Pres9, test4Pres10, test4Pres11, test4Pres12, test4Pres13, test4Pres14, test4Pres15, test4Pres16, test4Pres17, test4Pres18, test4Pres19, test4Pres20, test4Pres21 };

            float fInterval;
            int i = 0;

            if (pointNum == 1)
                fInterval = (fUpper - fLower) / 2f;
            else
                fInterval = (fUpper - fLower) / (pointNum - 1);
            for (i = 0; i < pointNum; i++)
            {
                test[i].Enabled = true;
                test[i].Text = (fLower + i * fInterval).ToString("F3");
            }
            // Boxes from pointNum up to CALIB_PRES_NUM are disabled and emptied. SavePlan4Data
            // still writes them, as empty cells that parse to 0.
            for (; i < FenvoVel.PubData.CALIB_PRES_NUM; i++)
            {
                test[i].Enabled = false;
                test[i].Text = "";
            }
        }

        private void test4PresLo_TextChanged(object sender, EventArgs e)
        {
            // The test lower bound is stored from the box text, or 0 if it does not parse, and the
            // test point list is rebuilt from the stored values.
            float.TryParse(test4PresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan4]);
            Updatetest4PresData(FenvoVel.PubData.Test.presNum[mPlan4], FenvoVel.PubData.Test.presUpper[mPlan4], FenvoVel.PubData.Test.presLower[mPlan4]);
        }

        private void test4PresUp_TextChanged(object sender, EventArgs e)
        {
            // The test upper bound is stored the same way before the rebuild. Its points move only
            // when it differs from the lower bound, since equal bounds give a zero interval.
            float.TryParse(test4PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan4]);
            Updatetest4PresData(FenvoVel.PubData.Test.presNum[mPlan4], FenvoVel.PubData.Test.presUpper[mPlan4], FenvoVel.PubData.Test.presLower[mPlan4]);
        }

        private void test4PresNum_TextChanged(object sender, EventArgs e)
        {
            byte value;
            // Clamps the test point count to CALIB_PRES_NUM. Empty or non-numeric text gives 0,
            // which clears and disables every test box.
            byte.TryParse(test4PresNum.Text, out value);
            if (value > FenvoVel.PubData.CALIB_PRES_NUM)
            {
                value = FenvoVel.PubData.CALIB_PRES_NUM;
                test4PresNum.Text = value.ToString();
            }
            FenvoVel.PubData.Test.presNum[mPlan4] = value;
            Updatetest4PresData(FenvoVel.PubData.Test.presNum[mPlan4], FenvoVel.PubData.Test.presUpper[mPlan4], FenvoVel.PubData.Test.presLower[mPlan4]);
        }

        /// <summary>
        /// Applies the plan-four defaults to plan five: 13 calibration points, CALIB_PRES_NUM test
        /// points, bounds taken from the current boxes, and the calibrate-current box unchecked.
        /// </summary>
        private void hartParam5Init()
        {
            FenvoVel.PubData.Calib.presNum[mPlan5] = 13;
            float.TryParse(calib5PresUp.Text, out FenvoVel.PubData.Calib.presUpper[mPlan5]);
            float.TryParse(calib5PresLo.Text, out FenvoVel.PubData.Calib.presLower[mPlan5]);
            calib5PresNum.SelectedItem = null;
            calib5PresNum.Text = FenvoVel.PubData.Calib.presNum[mPlan5].ToString();

            FenvoVel.PubData.Test.presNum[mPlan5] = FenvoVel.PubData.CALIB_PRES_NUM;
            float.TryParse(test5PresUp.Text, out FenvoVel.PubData.Test.presUpper[mPlan5]);
            float.TryParse(test5PresLo.Text, out FenvoVel.PubData.Test.presLower[mPlan5]);
            test5PresNum.SelectedItem = null;
            test5PresNum.Text = FenvoVel.PubData.Test.presNum[mPlan5].ToString();

            paramCalibCurrent5.Checked = false;
        }
    }
}
