/*
 * Moves the plan-five settings and the report template settings between an NPOI workbook, the
 * form's edit boxes and the PubData tables. LoadPlan5Data and SavePlan5Data walk one row of the
 * plan sheet, at index mPlan5 + 1, using a running column counter, so both must keep the same
 * column order: model, accuracy, four range limits, two gain limits, calibration count/lower/upper
 * and its points, test count/lower/upper and its points, offset, then control type. Saving also
 * parses each box into PubData. The TextChanged handlers keep the limits in step and rebuild the
 * evenly spaced pressure points whenever a bound or point count changes. The template methods keep
 * a separate sheet with a header row of mTemplateParam names and a single value row tied to ten
 * boxes.
 */
using System;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using DevExpress.XtraEditors;

using FenvoVel;

using NPOI.HSSF.UserModel;

namespace VLink
{
    public partial class Parameter : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Fills the plan-five boxes from the sheet row mPlan5 + 1, reading columns in the same
        /// order SavePlan5Data writes them. Any exception, such as GetCell returning null for a
        /// missing cell, is swallowed. Loading then stops at that field, so the boxes filled before
        /// it keep their new text and calibCurrent is not reset.
        /// </summary>
        public void LoadPlan5Data(ISheet sheet)   //加载计划五数据
        {
            // Running column index shared by every read below; each GetCell(i++) consumes the next
            // column.
            byte i = 0;
            try
            {
                // LastRowNum > mPlan5 guarantees that row mPlan5 + 1 exists; otherwise the boxes
                // are left untouched.
                if ((sheet != null) && (sheet.LastRowNum > mPlan5))
                {
                    IRow Cur_Row = sheet.GetRow(mPlan5 + 1);
                    paramModel5.Text = Cur_Row.GetCell(i++).ToString();

                    // The accuracy cell may hold extra characters; only digits and dots are kept,
                    // so "0.1%" becomes "0.1".
                    string sTemp = Cur_Row.GetCell(i++).ToString();
                    paramAccuracy5.Text = "";                           //精度
                    foreach (char var in sTemp)
                    {
                        if ((var >= '0' && var <= '9') || (var == '.'))
                            paramAccuracy5.Text += var;
                    }

                    param5URL.Text = Cur_Row.GetCell(i++).ToString();
                    param5LRL.Text = Cur_Row.GetCell(i++).ToString();
                    param5URV.Text = Cur_Row.GetCell(i++).ToString();
                    param5LRV.Text = Cur_Row.GetCell(i++).ToString();
                    gainLRL5.Text = Cur_Row.GetCell(i++).ToString();
                    gainURL5.Text = Cur_Row.GetCell(i++).ToString();

                    // Clears any list selection so that the box shows the loaded text.
                    calib5PresNum.SelectedItem = null;
                    calib5PresNum.Text = Cur_Row.GetCell(i++).ToString();
                    calib5PresLo.Text = Cur_Row.GetCell(i++).ToString();
                    calib5PresUp.Text = Cur_Row.GetCell(i++).ToString();

                    TextBox[] calibPres = { calib5Pres1, calib5Pres2, calib5Pres3, calib5Pres4, calib5Pres5, 
											calib5Pres6, calib5Pres7, calib5Pres8, calib5Pres9, calib5Pres10, 
											calib5Pres11, calib5Pres12, calib5Pres13, calib5Pres14, calib5Pres15, 
											calib5Pres16, calib5Pres17, calib5Pres18, calib5Pres19, calib5Pres20, 
											calib5Pres21 };

                    // Reads one cell per calibration point into the 21-box array, so
                    // CALIB_PRES_NUM must not exceed 21.
                    for (int j = 0; j < PubData.CALIB_PRES_NUM; j++)
                        calibPres[j].Text = Cur_Row.GetCell(i++).ToString();

                    test5PresNum.SelectedItem = null;
                    test5PresNum.Text = Cur_Row.GetCell(i++).ToString();
                    test5PresLo.Text = Cur_Row.GetCell(i++).ToString();
                    test5PresUp.Text = Cur_Row.GetCell(i++).ToString();

                    TextBox[] testPres = { test5Pres1, test5Pres2, test5Pres3, test5Pres4, test5Pres5, 
											test5Pres6, test5Pres7, test5Pres8, test5Pres9, test5Pres10, 
											test5Pres11, test5Pres12, test5Pres13, test5Pres14, test5Pres15, 
											test5Pres16, test5Pres17, test5Pres18, test5Pres19, test5Pres20, 
											test5Pres21 };

                    for (int j = 0; j < PubData.CALIB_PRES_NUM; j++)
                        testPres[j].Text = Cur_Row.GetCell(i++).ToString();

                    // Offset and control type sit after all point columns and are read only when
                    // the row holds more cells than have been consumed, so shorter rows still load
                    // their earlier fields.
                    if (i < Cur_Row.Cells.Count)
                    {
                        paramOffset5.Text = Cur_Row.GetCell(i++).ToString();
                        // A failed parse stores 0 in the offset table.
                        float.TryParse(paramOffset5.Text, out PubData.Param.offset[mPlan5]);
                    }

                    if (i < Cur_Row.Cells.Count)
                    {
                        // Any text other than the differential-valve label, including an empty
                        // cell, selects the pump control type.
                        if (Cur_Row.GetCell(i++).ToString() == "差压阀")
                        {
                            PubData.Param.ctrlType[mPlan5] = ControlValve.CT_FA;             //差压阀
                            paramCtrlType5_fa.Checked = true;
                        }
                        else
                        {
                            PubData.Param.ctrlType[mPlan5] = ControlValve.CT_BENG;             //真空泵
                            paramCtrlType5_beng.Checked = true;
                        }
                    }

                    PubData.Param.calibCurrent[mPlan5] = false;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes the plan-five boxes into row mPlan5 + 1 and parses each value into the PubData
        /// tables at index mPlan5. It returns true only when every step succeeds. On an exception
        /// it shows the exception text and returns false, leaving any cells and tables written so
        /// far.
        /// </summary>
        public bool SavePlan5Data(ISheet sheet)                            //保存计划五数据
        {
            TextBox[] calibPres = { calib5Pres1, calib5Pres2, calib5Pres3, calib5Pres4, calib5Pres5, 
									calib5Pres6, calib5Pres7, calib5Pres8, calib5Pres9, calib5Pres10, 
									calib5Pres11, calib5Pres12, calib5Pres13, calib5Pres14, calib5Pres15, 
									calib5Pres16, calib5Pres17, calib5Pres18, calib5Pres19, calib5Pres20, 
									calib5Pres21 };

            TextBox[] testPres = { test5Pres1, test5Pres2, test5Pres3, test5Pres4, test5Pres5, 
									test5Pres6, test5Pres7, test5Pres8, test5Pres9, test5Pres10, 
									test5Pres11, test5Pres12, test5Pres13, test5Pres14, test5Pres15, 
									test5Pres16, test5Pres17, test5Pres18, test5Pres19, test5Pres20, 
									test5Pres21 };

            bool fResult = false;
            byte i = 0;
            try
            {
                //创建 row 设置列格式
                IRow row = sheet.GetRow(mPlan5 + 1);
                // A new row gets one blank cell per header name, so the GetCell calls below find
                // cells instead of null.
                if (row == null)
                {
                    row = sheet.CreateRow(mPlan5 + 1);
                    for (int cellIndex = 0; cellIndex < mCfgFieldHead.Length; cellIndex++)
                        row.CreateCell(cellIndex);
                }
                // An existing row written with fewer columns is padded with empty cells up to the
                // header count.
                if (row.Cells.Count < mCfgFieldHead.Length)
                {
                    for (int cellIndex = row.Cells.Count; cellIndex < mCfgFieldHead.Length; cellIndex++)
                        row.CreateCell(cellIndex).SetCellValue("");
                }

                // The sheet keeps the raw text, while PubData gets the parsed value. For a float
                // or byte TryParse that fails, such as an empty box, the table entry becomes 0.
                row.GetCell(i++).SetCellValue(paramModel5.Text);
                PubData.Param.model[mPlan5] = paramModel5.Text;

                row.GetCell(i++).SetCellValue(paramAccuracy5.Text);
                float.TryParse(paramAccuracy5.Text, out PubData.Param.accuracy[mPlan5]);

                row.GetCell(i++).SetCellValue(param5URL.Text);
                float.TryParse(param5URL.Text, out PubData.Param.URL[mPlan5]);

                row.GetCell(i++).SetCellValue(param5LRL.Text);
                float.TryParse(param5LRL.Text, out PubData.Param.LRL[mPlan5]);

                row.GetCell(i++).SetCellValue(param5URV.Text);
                float.TryParse(param5URV.Text, out PubData.Param.URV[mPlan5]);

                row.GetCell(i++).SetCellValue(param5LRV.Text);
                float.TryParse(param5LRV.Text, out PubData.Param.LRV[mPlan5]);

                row.GetCell(i++).SetCellValue(gainLRL5.Text);
                float.TryParse(gainLRL5.Text, out PubData.Param.LRL_Gain[mPlan5]);

                row.GetCell(i++).SetCellValue(gainURL5.Text);
                float.TryParse(gainURL5.Text, out PubData.Param.URL_Gain[mPlan5]);

                // Count, lower and upper are written in this order because LoadPlan5Data reads
                // them back in the same order.
                row.GetCell(i++).SetCellValue(calib5PresNum.Text);
                row.GetCell(i++).SetCellValue(calib5PresLo.Text);
                row.GetCell(i++).SetCellValue(calib5PresUp.Text);

                byte.TryParse(calib5PresNum.Text, out PubData.Calib.presNum[mPlan5]);
                float.TryParse(calib5PresUp.Text, out PubData.Calib.presUpper[mPlan5]);
                float.TryParse(calib5PresLo.Text, out PubData.Calib.presLower[mPlan5]);

                // Writes each calibration point cell and its parsed pressure side by side, for all
                // CALIB_PRES_NUM boxes, including disabled empty ones, which parse to 0.
                for (int j = 0; j < PubData.CALIB_PRES_NUM; j++)
                {
                    row.GetCell(i++).SetCellValue(calibPres[j].Text);
                    float.TryParse(calibPres[j].Text, out PubData.Calib.pressure[mPlan5, j]);
                }

                row.GetCell(i++).SetCellValue(test5PresNum.Text);
                row.GetCell(i++).SetCellValue(test5PresLo.Text);
                row.GetCell(i++).SetCellValue(test5PresUp.Text);

                byte.TryParse(test5PresNum.Text, out PubData.Test.presNum[mPlan5]);
                float.TryParse(test5PresUp.Text, out PubData.Test.presUpper[mPlan5]);
                float.TryParse(test5PresLo.Text, out PubData.Test.presLower[mPlan5]);

                for (int j = 0; j < PubData.CALIB_PRES_NUM; j++)
                {
                    row.GetCell(i++).SetCellValue(testPres[j].Text);
                    float.TryParse(testPres[j].Text, out PubData.Test.pressure[mPlan5, j]);
                }

                // The offset and control-type cells are the last two columns, the ones
                // LoadPlan5Data treats as optional.
                row.GetCell(i++).SetCellValue(paramOffset5.Text);
                float.TryParse(paramOffset5.Text, out PubData.Param.offset[mPlan5]);

                if (paramCtrlType5_fa.Checked)
                {
                    PubData.Param.ctrlType[mPlan5] = ControlValve.CT_FA;             //差压阀
                    row.GetCell(i++).SetCellValue("差压阀");
                }
                else
                {
                    PubData.Param.ctrlType[mPlan5] = ControlValve.CT_BENG;             //真空泵
                    row.GetCell(i++).SetCellValue("真空泵");
                }

                // The stored flag is the inverse of the checkbox: a checked box saves false.
                PubData.Param.calibCurrent[mPlan5] = !paramCalibCurrent5.Checked;

                fResult = true;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
            return fResult;
        }

        /// <summary>
        /// Enables or disables every plan-five input. Only the first presNum point boxes of each
        /// list are switched; the remaining boxes keep their current state, which
        /// Updatecalib5PresData and Updatetest5PresData set to disabled. presNum must not exceed
        /// 21, the array length.
        /// </summary>
        public void ChangeControlsStatus5(bool status)                      //更新计划五相关控件状态
        {
            param5URL.Enabled = status;
            param5LRL.Enabled = status;
            param5URV.Enabled = status;
            param5LRV.Enabled = status;
            gainLRL5.Enabled = status;
            gainURL5.Enabled = status;

            TextBox[] calibPres = { calib5Pres1, calib5Pres2, calib5Pres3, calib5Pres4, calib5Pres5, 
									calib5Pres6, calib5Pres7, calib5Pres8, calib5Pres9, calib5Pres10, 
									calib5Pres11, calib5Pres12, calib5Pres13, calib5Pres14, calib5Pres15, 
									calib5Pres16, calib5Pres17, calib5Pres18, calib5Pres19, calib5Pres20, 
									calib5Pres21 };

            calib5PresLo.Enabled = status;
            calib5PresUp.Enabled = status;
            calib5PresNum.Enabled = status;
            for (int i = 0; i < PubData.Calib.presNum[mPlan5]; i++)
            {
                calibPres[i].Enabled = status;
            }

            TextBox[] testPres = { test5Pres1, test5Pres2, test5Pres3, test5Pres4, test5Pres5, 
									test5Pres6, test5Pres7, test5Pres8, test5Pres9, test5Pres10, 
									test5Pres11, test5Pres12, test5Pres13, test5Pres14, test5Pres15, 
									test5Pres16, test5Pres17, test5Pres18, test5Pres19, test5Pres20, 
									test5Pres21 };

            test5PresLo.Enabled = status;
            test5PresUp.Enabled = status;
            test5PresNum.Enabled = status;
            for (int i = 0; i < PubData.Test.presNum[mPlan5]; i++)
            {
                testPres[i].Enabled = status;
            }

            paramModel5.Enabled = status;
            paramAccuracy5.Enabled = status;
            paramOffset5.Enabled = status;
            paramCalibCurrent5.Enabled = status;

        }

        /// <summary>
        /// Spreads pointNum calibration pressures evenly from fLower to fUpper, enables those
        /// boxes, and clears and disables the rest. With lower 0, upper 100 and 5 points, the step
        /// is 100 / 4 = 25, giving 0.000, 25.000, 50.000, 75.000 and 100.000.
        /// </summary>
        private void Updatecalib5PresData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] calibPres = { calib5Pres1, calib5Pres2, calib5Pres3, calib5Pres4, calib5Pres5, 
									calib5Pres6, calib5Pres7, calib5Pres8, calib5Pres9, calib5Pres10, 
									calib5Pres11, calib5Pres12, calib5Pres13, calib5Pres14, calib5Pres15, 
									calib5Pres16, calib5Pres17, calib5Pres18, calib5Pres19, calib5Pres20, 
									calib5Pres21 };

            float fTemp;                                                        //小数点格式的压力
            int i = 0;
            // A single point would divide by zero below; the step here is never used, since only i
            // = 0 is written, showing fLower alone.
            if (pointNum == 1)
            {
                fTemp = (fUpper - fLower) / 2;
            }
            else
            {
                // With pointNum 0 the divisor is -1, but the first loop does not run, so every box
                // is cleared and disabled.
                fTemp = (fUpper - fLower) / (pointNum - 1);
            }

            for (i = 0; i < pointNum; i++)
            {
                calibPres[i].Enabled = true;
                // The F3 format shows each pressure with three decimals.
                calibPres[i].Text = (fLower + i * fTemp).ToString("F3");
            }
            // Continues from the first unused index so that boxes left over from a larger earlier
            // count are emptied.
            for (; i < PubData.CALIB_PRES_NUM; i++)
            {
                calibPres[i].Enabled = false;
                calibPres[i].Text = "";
            }
        }

        /// <summary>
        /// Copies the upper range limit into the gain upper, upper range value, and calibration and
        /// test upper boxes. It then regenerates both point lists.
        /// </summary>
        private void param5URL_TextChanged(object sender, EventArgs e)
        {
            gainURL5.Text = param5URL.Text;
            param5URV.Text = param5URL.Text;
            calib5PresUp.Text = param5URL.Text;
            // The parse must come before the rebuild, because Updatecalib5PresData reads the upper
            // bound from PubData, not from the box.
            float.TryParse(calib5PresUp.Text, out PubData.Calib.presUpper[mPlan5]);
            Updatecalib5PresData(PubData.Calib.presNum[mPlan5], PubData.Calib.presUpper[mPlan5], PubData.Calib.presLower[mPlan5]);

            test5PresUp.Text = param5URL.Text;
            float.TryParse(test5PresUp.Text, out PubData.Test.presUpper[mPlan5]);
            Updatetest5PresData(PubData.Test.presNum[mPlan5], PubData.Test.presUpper[mPlan5], PubData.Test.presLower[mPlan5]);
        }

        /// <summary>
        /// Mirror of param5URL_TextChanged for the lower limit: copies it into the gain lower,
        /// lower range value and both lower bound boxes, then rebuilds both point lists.
        /// </summary>
        private void param5LRL_TextChanged(object sender, EventArgs e)
        {
            gainLRL5.Text = param5LRL.Text;
            param5LRV.Text = param5LRL.Text;
            calib5PresLo.Text = param5LRL.Text;
            float.TryParse(calib5PresLo.Text, out PubData.Calib.presLower[mPlan5]);
            Updatecalib5PresData(PubData.Calib.presNum[mPlan5], PubData.Calib.presUpper[mPlan5], PubData.Calib.presLower[mPlan5]);

            test5PresLo.Text = param5LRL.Text;
            float.TryParse(test5PresLo.Text, out PubData.Test.presLower[mPlan5]);
            Updatetest5PresData(PubData.Test.presNum[mPlan5], PubData.Test.presUpper[mPlan5], PubData.Test.presLower[mPlan5]);
        }


        /// <summary>
        /// An unparsable lower bound becomes 0 before the points are rebuilt.
        /// </summary>
        private void calib5PresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calib5PresLo.Text, out PubData.Calib.presLower[mPlan5]);
            Updatecalib5PresData(PubData.Calib.presNum[mPlan5], PubData.Calib.presUpper[mPlan5], PubData.Calib.presLower[mPlan5]);
        }

        private void calib5PresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calib5PresUp.Text, out PubData.Calib.presUpper[mPlan5]);
            Updatecalib5PresData(PubData.Calib.presNum[mPlan5], PubData.Calib.presUpper[mPlan5], PubData.Calib.presLower[mPlan5]);
        }

        /// <summary>
        /// Turns the typed count into PubData's calibration point count and rebuilds the list.
        /// Empty text, non-numbers and values above 255 fail the byte parse and give 0, which
        /// clears every point box.
        /// </summary>
        private void calib5PresNum_TextChanged(object sender, EventArgs e)
        {
            byte tempNum;
            byte.TryParse(calib5PresNum.Text, out tempNum);
            // Counts above CALIB_PRES_NUM are cut down, and the box is rewritten so that it shows
            // the value actually used.
            if (tempNum > PubData.CALIB_PRES_NUM)
            {
                tempNum = PubData.CALIB_PRES_NUM;
                calib5PresNum.Text = tempNum.ToString();
            }
            PubData.Calib.presNum[mPlan5] = tempNum;
            Updatecalib5PresData(PubData.Calib.presNum[mPlan5], PubData.Calib.presUpper[mPlan5], PubData.Calib.presLower[mPlan5]);
        }

        /// <summary>
        /// Same spacing rule as Updatecalib5PresData, applied to the test point boxes; pointNum
        /// must not exceed 21.
        /// </summary>
        private void Updatetest5PresData(int pointNum, float fUpper, float fLower)
        {
            TextBox[] testPres = { test5Pres1, test5Pres2, test5Pres3, test5Pres4, test5Pres5, 
									test5Pres6, test5Pres7, test5Pres8, test5Pres9, test5Pres10, 
									test5Pres11, test5Pres12, test5Pres13, test5Pres14, test5Pres15, 
									test5Pres16, test5Pres17, test5Pres18, test5Pres19, test5Pres20, 
									test5Pres21 };

            float fTemp;                                                        //小数点格式的压力
            int i = 0;
            if (pointNum == 1)
            {
                fTemp = (fUpper - fLower) / 2;
            }
            else
            {
                fTemp = (fUpper - fLower) / (pointNum - 1);
            }

            for (i = 0; i < pointNum; i++)
            {
                testPres[i].Enabled = true;
                testPres[i].Text = (fLower + i * fTemp).ToString("F3");
            }
            for (; i < PubData.CALIB_PRES_NUM; i++)
            {
                testPres[i].Enabled = false;
                testPres[i].Text = "";
            }
        }

        /// <summary>
        /// An unparsable lower test bound becomes 0 before the test points are rebuilt.
        /// </summary>
        private void test5PresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(test5PresLo.Text, out PubData.Test.presLower[mPlan5]);
            Updatetest5PresData(PubData.Test.presNum[mPlan5], PubData.Test.presUpper[mPlan5], PubData.Test.presLower[mPlan5]);
        }

        private void test5PresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(test5PresUp.Text, out PubData.Test.presUpper[mPlan5]);
            Updatetest5PresData(PubData.Test.presNum[mPlan5], PubData.Test.presUpper[mPlan5], PubData.Test.presLower[mPlan5]);
        }

        /// <summary>
        /// Same clamping as calib5PresNum_TextChanged, applied to the test point count; bad text
        /// gives 0 and clears all test boxes.
        /// </summary>
        private void test5PresNum_TextChanged(object sender, EventArgs e)
        {
            byte tempNum;
            byte.TryParse(test5PresNum.Text, out tempNum);
            if (tempNum > PubData.CALIB_PRES_NUM)
            {
                tempNum = PubData.CALIB_PRES_NUM;
                test5PresNum.Text = tempNum.ToString();
            }
            PubData.Test.presNum[mPlan5] = tempNum;
            Updatetest5PresData(PubData.Test.presNum[mPlan5], PubData.Test.presUpper[mPlan5], PubData.Test.presLower[mPlan5]);
        }

        private void hartParamTemplateInit()
        {
          
        }

        /// <summary>
        /// Adds the template sheet only if the workbook lacks one, with row 0 holding the
        /// mTemplateParam names and row 1 holding empty cells. An existing sheet is left unchanged,
        /// and any exception is swallowed.
        /// </summary>
        public void CreateTemplateSheet(IWorkbook workbook)
        {
            try
            {
                ISheet template = workbook.GetSheet("模板参数");
                if (template == null)
                { 
                    //创建sheet数据
                    template = workbook.CreateSheet("模板参数");

                    //创建 row 设置列格式
                    IRow row0 = template.CreateRow(0);
                    IRow row1 = template.CreateRow(1);

                    for (int cellIndex = 0; cellIndex < mTemplateParam.Length; cellIndex++)
                    {
                        row0.CreateCell(cellIndex).SetCellValue(mTemplateParam[cellIndex]);
                        row1.CreateCell(cellIndex).SetCellValue("");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the ten template boxes from row 1 of the template sheet, cell i into box i. The
        /// sheet must have at least two rows. A missing cell throws, and the exception is
        /// swallowed, so boxes after that cell keep their old text.
        /// </summary>
        public void LoadTemplateData(IWorkbook workbook)
        {
            TextBox[] TemplateViews = { insulationResis, insulationStrength, workTemp, workHumi,
                                        measuringDev, measuringGrade, measuringCode, measuringCertifi,
                                        testBasis, appearance
                                      };

            try
            {
                ISheet template = workbook.GetSheet("模板参数");            //模板信息
                if (template != null && template.LastRowNum >= 1)
                {
                    IRow curRow = template.GetRow(1);
                    for (int i = 0; i < TemplateViews.Length; i++)
                        TemplateViews[i].Text = curRow.GetCell(i).ToString();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes the header names into row 0 and the ten box texts into row 1 of the template
        /// sheet, creating the sheet with blank cells if it is absent. It returns true on success.
        /// On an exception it shows the exception text and returns false.
        /// </summary>
        public bool SaveTemplateData(IWorkbook workbook)
        {
            TextBox[] TemplateViews = { insulationResis, insulationStrength, workTemp, workHumi,
                                        measuringDev, measuringGrade, measuringCode, measuringCertifi, 
                                        testBasis, appearance
                                      };
            bool fResult = false;
            ISheet template;
            IRow row0,row1;
            try
            {
                template = workbook.GetSheet("模板参数");                   //保存模板信息

                //创建 sheet数据，row 设置列格式
                if (template == null)
                {
                    template = workbook.CreateSheet("模板参数");

                    row0 = template.CreateRow(0);
                    row1 = template.CreateRow(1);
                    for (int cellIndex = 0; cellIndex < mTemplateParam.Length; cellIndex++)
                    {
                        row0.CreateCell(cellIndex);
                        row1.CreateCell(cellIndex);
                    }
                }
                else
                {
                    // An existing sheet must already have rows 0 and 1 with mTemplateParam.Length
                    // cells each; a missing row or cell throws and lands in the catch.
                    row0 = template.GetRow(0);
                    row1 = template.GetRow(1);
                }

                // TemplateViews is indexed by the header count, so mTemplateParam must have no
                // more than ten names.
                for (int cellIndex = 0; cellIndex < mTemplateParam.Length; cellIndex++)
                {
                    row0.GetCell(cellIndex).SetCellValue(mTemplateParam[cellIndex]);
                    row1.GetCell(cellIndex).SetCellValue(TemplateViews[cellIndex].Text);
                }
                fResult = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return fResult;
        }

        /// <summary>
        /// Enables or disables all ten template boxes together.
        /// </summary>
        public void ChangeControlsTemplateStatus(bool status)           //修改控件状态
        {
            TextBox[] TemplateViews = { insulationResis, insulationStrength, workTemp, workHumi,
                                        measuringDev, measuringGrade, measuringCode, measuringCertifi,
                                        testBasis, appearance
                                      };

            for (int i = 0; i < TemplateViews.Length; i++)
                TemplateViews[i].Enabled = status;
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, not from a finalizer,
        /// then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
