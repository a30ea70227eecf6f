/*
 * Keeps the plan 2 and plan 3 parameter pages in step with each other and with the shared PubData
 * tables, and moves plan 3 settings to and from one spreadsheet row. When a range limit (URL or
 * LRL) is edited, its text is copied into the matching URV/LRV, gain, calibration and test boxes.
 * The values are parsed into PubData.Calib and PubData.Test at the plan index, and the
 * Update*PresData helpers then spread evenly spaced pressure points over up to 21 text boxes.
 * Point-count edits are clamped and stored before the same refresh. LoadPlan3Data fills the plan 3
 * controls from row mPlan3+1, and SavePlan3Data writes them back in the same column order while
 * copying the parsed values into PubData.
 */
using System;
using System.Windows.Forms;
using FenvoVel;
using DevExpress.XtraBars;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;

namespace VLink
{
    public partial class Parameter : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// 政府中文版参数设置界面参数界面更新
        /// </summary>
        public void ChangeControlsStatus2(bool status)
        {
            // The range, gain and other plan 2 editors follow status together; the point boxes are
            // handled in separate loops because only the active ones may be switched.
            this.param2URL.Enabled = status;
            this.param2LRL.Enabled = status;
            this.param2URV.Enabled = status;
            this.param2LRV.Enabled = status;
            this.gainLRL2.Enabled = status;
            this.gainURL2.Enabled = status;

            // The array initializer only compiles if PubData.CALIB_PRES_NUM is a constant equal to
            // 21, so index i always maps to box calib2Pres(i+1).
            TextBox[] calib2Pres = new TextBox[PubData.CALIB_PRES_NUM] {calib2Pres1, calib2Pres2, calib2Pres3,
                    calib2Pres4, calib2Pres5, calib2Pres6,
                    calib2Pres7, calib2Pres8, calib2Pres9,
                    calib2Pres10, calib2Pres11, calib2Pres12,
                    calib2Pres13, calib2Pres14, calib2Pres15,
                    calib2Pres16, calib2Pres17, calib2Pres18,
                    calib2Pres19, calib2Pres20, calib2Pres21};

            this.calib2PresLo.Enabled = status;
            this.calib2PresUp.Enabled = status;
            this.calib2PresNum.Enabled = status;
            // Only the first presNum point boxes follow status. The rest keep the disabled state
            // that UpdateCalib2PresData gave them, so enabling the page does not reopen unused
            // points.
            for (int i = 0; i < PubData.Calib.presNum[mPlan2]; i++)
            {
                calib2Pres[i].Enabled = status;
            }

            TextBox[] test2Pres = new TextBox[PubData.CALIB_PRES_NUM] {test2Pres1, test2Pres2, test2Pres3,
                    test2Pres4, test2Pres5, test2Pres6,
                    test2Pres7, test2Pres8, test2Pres9,
                    test2Pres10, test2Pres11, test2Pres12,
                    test2Pres13, test2Pres14, test2Pres15,
                    test2Pres16, test2Pres17, test2Pres18,
                    test2Pres19, test2Pres20, test2Pres21};

            this.test2PresLo.Enabled = status;
            this.test2PresUp.Enabled = status;
            this.test2PresNum.Enabled = status;
            // Same rule for the test points, bounded by the test count rather than the calibration
            // count.
            for (int i = 0; i < PubData.Test.presNum[mPlan2]; i++)
            {
                test2Pres[i].Enabled = status;
            }

            // Model, accuracy, offset and calibration-current editors are switched last; they have
            // no dependent boxes.
            this.paramModel2.Enabled = status;
            this.paramAccuracy2.Enabled = status;
            this.paramOffset2.Enabled = status;
            this.paramCalibCurrent2.Enabled = status;
        }



        /// <summary>
        /// 更新校准压力值
        /// </summary>
        private void UpdateCalib2PresData(int pointNum, float fUpper, float fLower)
        {
            // The array is rebuilt on every call and only gives indexed access to the 21 designer
            // boxes.
            TextBox[] calib2Pres = new TextBox[PubData.CALIB_PRES_NUM] {calib2Pres1, calib2Pres2, calib2Pres3,
                    calib2Pres4, calib2Pres5, calib2Pres6,
                    calib2Pres7, calib2Pres8, calib2Pres9,
                    calib2Pres10, calib2Pres11, calib2Pres12,
                    calib2Pres13, calib2Pres14, calib2Pres15,
                    calib2Pres16, calib2Pres17, calib2Pres18,
                    calib2Pres19, calib2Pres20, calib2Pres21};

            float fTmp;
            int i = 0;

            // With a single point the step is half the span, but only index 0 is written, so the
            // one enabled box shows fLower.
            if (pointNum == 1)
            {
                fTmp = (fUpper - fLower) / 2;
            }
            else
            {
                // Even spacing puts the first point at fLower and the last at fUpper. Example:
                // lower 0, upper 100 and 5 points give a step of 25, so boxes 1 to 5 show 0.000,
                // 25.000, 50.000, 75.000 and 100.000.
                fTmp = (fUpper - fLower) / (pointNum - 1);
            }


            // pointNum is at most 21 when it comes from the count handlers, which clamp it. A
            // count of 0, left by a failed parse, skips this loop, so every box ends up disabled
            // and empty.
            for (i = 0; i < pointNum; i++)
            {
                calib2Pres[i].Enabled = true;
                // "F3" formats with three decimals, so 12.5 shows as 12.500, and that text is what
                // a later save writes.
                calib2Pres[i].Text = (fLower + i * fTmp).ToString("F3");
            }

            // Continues from where the first loop stopped: boxes past the count are disabled and
            // cleared (boxes 6 to 21 in the 5-point case), so unused points hold empty text.
            for (; i < PubData.CALIB_PRES_NUM; i++)
            {
                calib2Pres[i].Enabled = false;
                calib2Pres[i].Text = "";
            }
        }


        /// <summary>
        /// The upper range limit feeds several boxes: full-scale gain, URV and both the calibration
        /// and test upper bounds take the same text, so the range is edited in one place.
        /// </summary>
        private void param2URL_TextChanged(object sender, EventArgs e)
        {
            gainURL2.Text = param2URL.Text;
            param2URV.Text = param2URL.Text;
            calib2PresUp.Text = param2URL.Text;

            // float.TryParse writes 0 on failure, so empty or non-numeric text stores an upper
            // bound of 0 before the points are recomputed.
            float.TryParse(calib2PresUp.Text, out PubData.Calib.presUpper[mPlan2]);
            UpdateCalib2PresData(PubData.Calib.presNum[mPlan2], PubData.Calib.presUpper[mPlan2], PubData.Calib.presLower[mPlan2]);

            // The test range receives the same upper bound and is recomputed with its own point
            // count, which can differ from the calibration count.
            test2PresUp.Text = param2URL.Text;

            float.TryParse(test2PresUp.Text, out PubData.Test.presUpper[mPlan2]);
            UpdateTest2PresData(PubData.Test.presNum[mPlan2], PubData.Test.presUpper[mPlan2], PubData.Test.presLower[mPlan2]);
        }

        private void param2LRL_TextChanged(object sender, EventArgs e)
        {
            // Mirrors the upper-limit handler: the zero gain, LRV and both lower bounds follow
            // LRL, and both point sets are re-spread.
            gainLRL2.Text = param2LRL.Text;
            param2LRV.Text = param2LRL.Text;
            calib2PresLo.Text = param2LRL.Text;

            float.TryParse(calib2PresLo.Text, out PubData.Calib.presLower[mPlan2]);
            UpdateCalib2PresData(PubData.Calib.presNum[mPlan2], PubData.Calib.presUpper[mPlan2], PubData.Calib.presLower[mPlan2]);

            test2PresLo.Text = param2LRL.Text;
            float.TryParse(test2PresLo.Text, out PubData.Test.presLower[mPlan2]);
            UpdateTest2PresData(PubData.Test.presNum[mPlan2], PubData.Test.presUpper[mPlan2], PubData.Test.presLower[mPlan2]);
        }

        /// <summary>
        /// A direct edit to a calibration bound re-spreads only the calibration points; the test
        /// range and the URL/LRL boxes stay as they are.
        /// </summary>
        private void calib2PresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calib2PresLo.Text, out PubData.Calib.presLower[mPlan2]);
            UpdateCalib2PresData(PubData.Calib.presNum[mPlan2], PubData.Calib.presUpper[mPlan2], PubData.Calib.presLower[mPlan2]);

        }

        private void calib2PresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calib2PresUp.Text, out PubData.Calib.presUpper[mPlan2]);
            UpdateCalib2PresData(PubData.Calib.presNum[mPlan2], PubData.Calib.presUpper[mPlan2], PubData.Calib.presLower[mPlan2]);

        }

        private void calib2PresNum_TextChanged(object sender, EventArgs e)
        {
            byte nPresNum;

            // A failed parse (empty text, a negative number, a fraction or anything above 255)
            // leaves nPresNum at 0, which disables and clears all calibration point boxes.
            byte.TryParse(calib2PresNum.Text, out nPresNum);

            // Counts from 22 to 255 are clamped to 21, and the box text is rewritten so the
            // display matches the stored count; typing 30 shows and stores 21.
            if (nPresNum > PubData.CALIB_PRES_NUM)
            {
                nPresNum = PubData.CALIB_PRES_NUM;
                calib2PresNum.Text = nPresNum.ToString();
            }
            // The count is stored before the refresh because the Update call reads it back from
            // PubData rather than from the local value.
            PubData.Calib.presNum[mPlan2] = nPresNum;
            UpdateCalib2PresData(PubData.Calib.presNum[mPlan2], PubData.Calib.presUpper[mPlan2], PubData.Calib.presLower[mPlan2]);

        }


        /// <summary>
        /// 更新测试压力值
        /// </summary>
        private void UpdateTest2PresData(int pointNum, float fUpper, float fLower)
        {
            // Uses the same even-spacing rule as the calibration helper, applied to the 21 test
            // point boxes.
            TextBox[] test2Pres = new TextBox[PubData.CALIB_PRES_NUM] { test2Pres1, test2Pres2, test2Pres3,
                    test2Pres4, test2Pres5, test2Pres6,
                    test2Pres7, test2Pres8, test2Pres9,
                    test2Pres10, test2Pres11, test2Pres12,
                    test2Pres13, test2Pres14, test2Pres15,
                    test2Pres16, test2Pres17, test2Pres18,
                    test2Pres19, test2Pres20, test2Pres21 };

            float fTmp;
            int i = 0;

            // A single test point again resolves to fLower alone, because only index 0 is written.
            if (pointNum == 1)
            {
                fTmp = (fUpper - fLower) / 2;
            }
            else
            {
                fTmp = (fUpper - fLower) / (pointNum - 1);
            }


            for (i = 0; i < pointNum; i++)
            {
                test2Pres[i].Enabled = true;
                test2Pres[i].Text = (fLower + i * fTmp).ToString("F3");
            }

            for (; i < PubData.CALIB_PRES_NUM; i++)
            {
                test2Pres[i].Enabled = false;
                test2Pres[i].Text = "";
            }
        }


        /// <summary>
        /// Editing a test bound refreshes only the test points; the calibration side is unaffected.
        /// </summary>
        private void test2PresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(test2PresLo.Text, out PubData.Test.presLower[mPlan2]);

            UpdateTest2PresData(PubData.Test.presNum[mPlan2], PubData.Test.presUpper[mPlan2], PubData.Test.presLower[mPlan2]);
        }

        private void test2PresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(test2PresUp.Text, out PubData.Test.presUpper[mPlan2]);

            UpdateTest2PresData(PubData.Test.presNum[mPlan2], PubData.Test.presUpper[mPlan2], PubData.Test.presLower[mPlan2]);
        }

        private void test2PresNum_TextChanged(object sender, EventArgs e)
        {
            byte nPresNum;

            // Parse failures and clamping behave exactly as in the calibration count handler: 0
            // clears every test box, and values above 21 are cut to 21.
            byte.TryParse(test2PresNum.Text, out nPresNum);

            if (nPresNum > PubData.CALIB_PRES_NUM)
            {
                nPresNum = PubData.CALIB_PRES_NUM;
                test2PresNum.Text = nPresNum.ToString();
            }
            // Stored first so that UpdateTest2PresData receives the clamped count through PubData.
            PubData.Test.presNum[mPlan2] = nPresNum;

            UpdateTest2PresData(PubData.Test.presNum[mPlan2], PubData.Test.presUpper[mPlan2], PubData.Test.presLower[mPlan2]);
        }

        /// <summary>
        /// Resets plan 3 to default counts: 13 calibration points and all 21 test points, with the
        /// bounds parsed from whatever the range boxes hold now (0 if they do not parse).
        /// </summary>
        private void hartParam3Init()
        {
            PubData.Calib.presNum[mPlan3] = 13;
            float.TryParse(calib3PresUp.Text, out PubData.Calib.presUpper[mPlan3]);
            float.TryParse(calib3PresLo.Text, out PubData.Calib.presLower[mPlan3]);
            // The combo's selection is dropped and its text is set from the stored count, the same
            // two-step pattern LoadPlan3Data uses for both count combos.
            calib3PresNum.SelectedItem = null;
            calib3PresNum.Text = PubData.Calib.presNum[mPlan3].ToString();

            PubData.Test.presNum[mPlan3] = PubData.CALIB_PRES_NUM;
            float.TryParse(test3PresUp.Text, out PubData.Test.presUpper[mPlan3]);
            float.TryParse(test3PresLo.Text, out PubData.Test.presLower[mPlan3]);
            test3PresNum.SelectedItem = null;
            test3PresNum.Text = PubData.Test.presNum[mPlan3].ToString();

            // The calibration-current option starts unchecked; PubData is only updated from it on
            // save.
            paramCalibCurrent3.Checked = false;
            
        }

        /// <summary>
        /// 加载Plan3配置参数
        /// </summary>
        public void LoadPlan3Data(NPOI.SS.UserModel.ISheet sheet)
        {
            TextBox[] calib3Pres = new TextBox[PubData.CALIB_PRES_NUM] {calib3Pres1, calib3Pres2, calib3Pres3,
                    calib3Pres4, calib3Pres5, calib3Pres6,
                    calib3Pres7, calib3Pres8, calib3Pres9,
                    calib3Pres10, calib3Pres11, calib3Pres12,
                    calib3Pres13, calib3Pres14, calib3Pres15,
                    calib3Pres16, calib3Pres17, calib3Pres18,
                    calib3Pres19, calib3Pres20, calib3Pres21};

            TextBox[] test3Pres = new TextBox[PubData.CALIB_PRES_NUM] {test3Pres1, test3Pres2, test3Pres3,
                    test3Pres4, test3Pres5, test3Pres6,
                    test3Pres7, test3Pres8, test3Pres9,
                    test3Pres10, test3Pres11, test3Pres12,
                    test3Pres13, test3Pres14, test3Pres15,
                    test3Pres16, test3Pres17, test3Pres18,
                    test3Pres19, test3Pres20, test3Pres21 };

            NPOI.SS.UserModel.IRow row;
            int j;
            int nColumnIndex = 0;

            // Any exception ends the load part-way and is swallowed, for example a
            // NullReferenceException when GetCell returns null for a missing cell. Fields already
            // set keep their new values.
            try
            {
                // Plan n is stored in row n+1. LastRowNum > mPlan3 means that row index lies
                // within the sheet; a null sheet or too few rows leaves the controls unchanged.
                if (sheet != null && sheet.LastRowNum > mPlan3)
                {
                    row = sheet.GetRow(mPlan3 + 1);
                    // Columns are read strictly in order through nColumnIndex: 0 model, 1
                    // accuracy, 2–5 URL/LRL/URV/LRV, 6–7 zero and full-scale gain, 8–10
                    // calibration count/low/high, 11–31 calibration points, 32–34 test
                    // count/low/high, 35–55 test points, 56 offset, 57 control type. SavePlan3Data
                    // writes this same order.
                    paramModel3.Text = row.GetCell(nColumnIndex++).ToString();

                    string tmp = row.GetCell(nColumnIndex++).ToString();
                    paramAccuracy3.Text = "";
                    // Only digits and dots are kept, so a cell such as "±0.25%" loads as "0.25".
                    foreach (char ch in tmp)
                    {
                        if (ch >= '0' && ch <= '9' || ch == '.')
                        {
                            paramAccuracy3.Text += ch;
                        }
                    }

                    // URL and LRL are set before URV, LRV and the gain boxes. The handlers in this
                    // class copy URL/LRL into those boxes, so loading them afterwards leaves the
                    // stored values in place.
                    param3URL.Text = row.GetCell(nColumnIndex++).ToString();
                    param3LRL.Text = row.GetCell(nColumnIndex++).ToString();
                    param3URV.Text = row.GetCell(nColumnIndex++).ToString();
                    param3LRV.Text = row.GetCell(nColumnIndex++).ToString();

                    gainLRL3.Text = row.GetCell(nColumnIndex++).ToString();
                    gainURL3.Text = row.GetCell(nColumnIndex++).ToString();

                    // The count, bounds and then each point are loaded in that order, so the saved
                    // point texts replace any points recomputed by the count and bound handlers.
                    calib3PresNum.SelectedItem = null;
                    calib3PresNum.Text = row.GetCell(nColumnIndex++).ToString();
                    calib3PresLo.Text = row.GetCell(nColumnIndex++).ToString();
                    calib3PresUp.Text = row.GetCell(nColumnIndex++).ToString();
                    for (j = 0; j < PubData.CALIB_PRES_NUM; j++)
                    {
                        calib3Pres[j].Text = row.GetCell(nColumnIndex++).ToString();
                    }

                    test3PresNum.SelectedItem = null;
                    test3PresNum.Text = row.GetCell(nColumnIndex++).ToString();
                    test3PresLo.Text = row.GetCell(nColumnIndex++).ToString();
                    test3PresUp.Text = row.GetCell(nColumnIndex++).ToString();
                    // The test section follows the 21 calibration point columns, starting at
                    // column 32.
                    for (j = 0; j < PubData.CALIB_PRES_NUM; j++)
                    {
                        test3Pres[j].Text = row.GetCell(nColumnIndex++).ToString();
                    }

                    // Offset and control type are optional trailing columns; rows with fewer cells
                    // keep the current offset and control selection.
                    if (nColumnIndex < row.Cells.Count)
                    {
                        paramOffset3.Text = row.GetCell(nColumnIndex++).ToString();
                        // Offset is the only loaded value parsed straight into PubData here; the
                        // others reach PubData on save or through the change handlers.
                        float.TryParse(paramOffset3.Text, out PubData.Param.offset[mPlan3]);
                    }

                    if (nColumnIndex < row.Cells.Count)
                    {
                        // Only the exact text 差压阀 selects CT_FA. Any other value, including an
                        // empty cell, selects CT_BENG and its radio option.
                        if (row.GetCell(nColumnIndex++).ToString() == "差压阀")
                        {
                            PubData.Param.ctrlType[mPlan3] = ControlValve.CT_FA;
                            paramCtrlType3_fa.Checked = true;
                        }
                        else
                        {
                            PubData.Param.ctrlType[mPlan3] = ControlValve.CT_BENG;
                            paramCtrlType3_beng.Checked = true;
                        }
                    }

                    // Loading always clears the calibration-current flag in PubData, whatever the
                    // checkbox shows.
                    PubData.Param.calibCurrent[mPlan3] = false;
                }
            }
            catch (Exception)
            { }
        }

        public bool SavePlan3Data(NPOI.SS.UserModel.ISheet sheet)
        {

            // Returns true only when every write below has finished. Any exception is shown in a
            // message box and leaves the result false.
            bool bRet = false;
            TextBox[] calib3Pres = new TextBox[PubData.CALIB_PRES_NUM] {calib3Pres1, calib3Pres2, calib3Pres3,
                    calib3Pres4, calib3Pres5, calib3Pres6,
                    calib3Pres7, calib3Pres8, calib3Pres9,
                    calib3Pres10, calib3Pres11, calib3Pres12,
                    calib3Pres13, calib3Pres14, calib3Pres15,
                    calib3Pres16, calib3Pres17, calib3Pres18,
                    calib3Pres19, calib3Pres20, calib3Pres21};

            TextBox[] test3Pres = new TextBox[PubData.CALIB_PRES_NUM] {test3Pres1, test3Pres2, test3Pres3,
                    test3Pres4, test3Pres5, test3Pres6,
                    test3Pres7, test3Pres8, test3Pres9,
                    test3Pres10, test3Pres11, test3Pres12,
                    test3Pres13, test3Pres14, test3Pres15,
                    test3Pres16, test3Pres17, test3Pres18,
                    test3Pres19, test3Pres20, test3Pres21 };

            NPOI.SS.UserModel.IRow row;

            int i;

            int nColumnIndex = 0;

            try
            {
                // A missing row for the plan is created with one cell per header entry, so the
                // GetCell calls below return cells instead of null.
                row = sheet.GetRow(mPlan3 + 1);
                if (row == null)
                {
                    row = sheet.CreateRow(mPlan3 + 1);
                    for (i = 0; i < mCfgFieldHead.Length; i++)
                    {
                        row.CreateCell(i);
                    }
                }

                //单元格不足 则补充单元格
                if (row.Cells.Count < mCfgFieldHead.Length)
                {
                    // A shorter existing row is padded with empty cells up to the header width. 58
                    // columns are written below, so a header shorter than that makes a GetCell
                    // return null and the save fails with a message.
                    for (i = row.Cells.Count; i < mCfgFieldHead.Length; i++)
                    {
                        row.CreateCell(i).SetCellValue("");
                    }
                }

                //型号
                row.GetCell(nColumnIndex++).SetCellValue(paramModel3.Text);
                // Each cell write is paired with storing the value in PubData, so a save also
                // updates the in-memory plan 3 settings; numbers that fail to parse are stored as
                // 0.
                PubData.Param.model[mPlan3] = paramModel3.Text;

                //精度
                row.GetCell(nColumnIndex++).SetCellValue(paramAccuracy3.Text);
                // The accuracy text is saved exactly as typed; only the PubData copy is numeric.
                float.TryParse(paramAccuracy3.Text, out PubData.Param.accuracy[mPlan3]);

                //URL LRL URV LRV
                row.GetCell(nColumnIndex++).SetCellValue(param3URL.Text);
                float.TryParse(param3URL.Text, out PubData.Param.URL[mPlan3]);

                row.GetCell(nColumnIndex++).SetCellValue(param3LRL.Text);
                float.TryParse(param3LRL.Text, out PubData.Param.LRL[mPlan3]);

                row.GetCell(nColumnIndex++).SetCellValue(param3URV.Text);
                float.TryParse(param3URV.Text, out PubData.Param.URV[mPlan3]);

                row.GetCell(nColumnIndex++).SetCellValue(param3LRV.Text);
                float.TryParse(param3LRV.Text, out PubData.Param.LRV[mPlan3]);

                //增益调整  零点 满度
                row.GetCell(nColumnIndex++).SetCellValue(gainLRL3.Text);
                float.TryParse(gainLRL3.Text, out PubData.Param.LRL_Gain[mPlan3]);

                row.GetCell(nColumnIndex++).SetCellValue(gainURL3.Text);
                float.TryParse(gainURL3.Text, out PubData.Param.URL_Gain[mPlan3]);

                //校准压力
                row.GetCell(nColumnIndex++).SetCellValue(calib3PresNum.Text);
                row.GetCell(nColumnIndex++).SetCellValue(calib3PresLo.Text);
                row.GetCell(nColumnIndex++).SetCellValue(calib3PresUp.Text);
                // byte.TryParse stores 0 for a count that is not a whole number from 0 to 255, so
                // a bad count becomes zero points in PubData.
                byte.TryParse(calib3PresNum.Text, out PubData.Calib.presNum[mPlan3]);
                float.TryParse(calib3PresUp.Text, out PubData.Calib.presUpper[mPlan3]);
                float.TryParse(calib3PresLo.Text, out PubData.Calib.presLower[mPlan3]);

                // All 21 point boxes are saved, including disabled empty ones, whose PubData
                // pressure becomes 0.
                for (i = 0; i < PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(nColumnIndex++).SetCellValue(calib3Pres[i].Text);
                    float.TryParse(calib3Pres[i].Text, out PubData.Calib.pressure[mPlan3, i]);
                }

                //测试压力
                row.GetCell(nColumnIndex++).SetCellValue(test3PresNum.Text);
                row.GetCell(nColumnIndex++).SetCellValue(test3PresLo.Text);
                row.GetCell(nColumnIndex++).SetCellValue(test3PresUp.Text);
                byte.TryParse(test3PresNum.Text, out PubData.Test.presNum[mPlan3]);
                float.TryParse(test3PresUp.Text, out PubData.Test.presUpper[mPlan3]);
                float.TryParse(test3PresLo.Text, out PubData.Test.presLower[mPlan3]);

                // The test points go to columns 35–55 and into PubData.Test.pressure in the same
                // loop.
                for (i = 0; i < PubData.CALIB_PRES_NUM; i++)
                {
                    row.GetCell(nColumnIndex++).SetCellValue(test3Pres[i].Text);
                    float.TryParse(test3Pres[i].Text, out PubData.Test.pressure[mPlan3, i]);
                }

                row.GetCell(nColumnIndex++).SetCellValue(paramOffset3.Text);
                float.TryParse(paramOffset3.Text, out PubData.Param.offset[mPlan3]);

                // The control type is written as text that LoadPlan3Data reads back: 差压阀 for CT_FA
                // when that option is checked, otherwise 真空泵 with CT_BENG.
                if (paramCtrlType3_fa.Checked)
                {
                    PubData.Param.ctrlType[mPlan3] = ControlValve.CT_FA;
                    row.GetCell(nColumnIndex++).SetCellValue("差压阀");
                }
                else
                {
                    PubData.Param.ctrlType[mPlan3] = ControlValve.CT_BENG;
                    row.GetCell(nColumnIndex++).SetCellValue("真空泵");
                }

                // The stored flag is the inverse of the checkbox: an unchecked box saves true.
                PubData.Param.calibCurrent[mPlan3] = !paramCalibCurrent3.Checked;

                bRet = true;
            }
            catch (Exception ex)
            {
                // Cells and PubData entries written before the exception stay changed; only the
                // return value reports the failure.
                MessageBox.Show(ex.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// 改变控件状态
        /// </summary>
        public void ChangeControlsStatus3(bool status)
        {
            // Plan 3 counterpart of ChangeControlsStatus2, with the same rule that only active
            // point boxes are switched.
            this.param3URL.Enabled = status;
            this.param3LRL.Enabled = status;
            this.param3URV.Enabled = status;
            this.param3LRV.Enabled = status;
            this.gainLRL3.Enabled = status;
            this.gainURL3.Enabled = status;

            TextBox[] calib3Pres = new TextBox[PubData.CALIB_PRES_NUM] {calib3Pres1, calib3Pres2, calib3Pres3,
                    calib3Pres4, calib3Pres5, calib3Pres6,
                    calib3Pres7, calib3Pres8, calib3Pres9,
                    calib3Pres10, calib3Pres11, calib3Pres12,
                    calib3Pres13, calib3Pres14, calib3Pres15,
                    calib3Pres16, calib3Pres17, calib3Pres18,
                    calib3Pres19, calib3Pres20, calib3Pres21};

            this.calib3PresLo.Enabled = status;
            this.calib3PresUp.Enabled = status;
            this.calib3PresNum.Enabled = status;
            // Boxes past the stored calibration count stay disabled even when status is true.
            for (int i = 0; i < PubData.Calib.presNum[mPlan3]; i++)
            {
                calib3Pres[i].Enabled = status;
            }

            TextBox[] test3Pres = new TextBox[PubData.CALIB_PRES_NUM] {test3Pres1, test3Pres2, test3Pres3,
                    test3Pres4, test3Pres5, test3Pres6,
                    test3Pres7, test3Pres8, test3Pres9,
                    test3Pres10, test3Pres11, test3Pres12,
                    test3Pres13, test3Pres14, test3Pres15,
                    test3Pres16, test3Pres17, test3Pres18,
                    test3Pres19, test3Pres20, test3Pres21};

            this.test3PresLo.Enabled = status;
            this.test3PresUp.Enabled = status;
            this.test3PresNum.Enabled = status;
            // Likewise bounded by the stored test count for plan 3.
            for (int i = 0; i < PubData.Test.presNum[mPlan3]; i++)
            {
                test3Pres[i].Enabled = status;
            }

            this.paramModel3.Enabled = status;
            this.paramAccuracy3.Enabled = status;
            this.paramOffset3.Enabled = status;
            this.paramCalibCurrent3.Enabled = status;
        }



        /// <summary>
        /// 更新校准压力值
        /// </summary>
        private void UpdateCalib3PresData(int pointNum, float fUpper, float fLower)
        {
            // Plan 3 counterpart of UpdateCalib2PresData with the same spacing, single-point and
            // clearing rules.
            TextBox[] calib3Pres = new TextBox[PubData.CALIB_PRES_NUM] {calib3Pres1, calib3Pres2, calib3Pres3,
                    calib3Pres4, calib3Pres5, calib3Pres6,
                    calib3Pres7, calib3Pres8, calib3Pres9,
                    calib3Pres10, calib3Pres11, calib3Pres12,
                    calib3Pres13, calib3Pres14, calib3Pres15,
                    calib3Pres16, calib3Pres17, calib3Pres18,
                    calib3Pres19, calib3Pres20, calib3Pres21};

            float fTmp;
            int i = 0;

            if (pointNum == 1)
            {
                fTmp = (fUpper - fLower) / 2;
            }
            else
            {
                // Example: lower 10, upper 40 and 4 points give a step of 10, so the points are
                // 10.000, 20.000, 30.000 and 40.000.
                fTmp = (fUpper - fLower) / (pointNum - 1);
            }


            for (i = 0; i < pointNum; i++)
            {
                calib3Pres[i].Enabled = true;
                calib3Pres[i].Text = (fLower + i * fTmp).ToString("F3");
            }

            for (; i < PubData.CALIB_PRES_NUM; i++)
            {
                calib3Pres[i].Enabled = false;
                calib3Pres[i].Text = "";
            }
        }


        /// <summary>
        /// Plan 3 version of the URL cascade: gain, URV and both upper bounds follow URL, then both
        /// point sets are recomputed.
        /// </summary>
        private void param3URL_TextChanged(object sender, EventArgs e)
        {
            gainURL3.Text = param3URL.Text;
            param3URV.Text = param3URL.Text;
            calib3PresUp.Text = param3URL.Text;

            float.TryParse(calib3PresUp.Text, out PubData.Calib.presUpper[mPlan3]);
            UpdateCalib3PresData(PubData.Calib.presNum[mPlan3], PubData.Calib.presUpper[mPlan3], PubData.Calib.presLower[mPlan3]);

            test3PresUp.Text = param3URL.Text;

            float.TryParse(test3PresUp.Text, out PubData.Test.presUpper[mPlan3]);
            UpdateTest3PresData(PubData.Test.presNum[mPlan3], PubData.Test.presUpper[mPlan3], PubData.Test.presLower[mPlan3]);
        }

        /// <summary>
        /// Plan 3 version of the LRL cascade into the zero gain, LRV and both lower bounds.
        /// </summary>
        private void param3LRL_TextChanged(object sender, EventArgs e)
        {
            gainLRL3.Text = param3LRL.Text;
            param3LRV.Text = param3LRL.Text;
            calib3PresLo.Text = param3LRL.Text;

            float.TryParse(calib3PresLo.Text, out PubData.Calib.presLower[mPlan3]);
            UpdateCalib3PresData(PubData.Calib.presNum[mPlan3], PubData.Calib.presUpper[mPlan3], PubData.Calib.presLower[mPlan3]);

            test3PresLo.Text = param3LRL.Text;
            float.TryParse(test3PresLo.Text, out PubData.Test.presLower[mPlan3]);
            UpdateTest3PresData(PubData.Test.presNum[mPlan3], PubData.Test.presUpper[mPlan3], PubData.Test.presLower[mPlan3]);
        }

        /// <summary>
        /// Only the calibration points of plan 3 are re-spread when this bound changes.
        /// </summary>
        private void calib3PresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calib3PresLo.Text, out PubData.Calib.presLower[mPlan3]);
            UpdateCalib3PresData(PubData.Calib.presNum[mPlan3], PubData.Calib.presUpper[mPlan3], PubData.Calib.presLower[mPlan3]);

        }

        private void calib3PresUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(calib3PresUp.Text, out PubData.Calib.presUpper[mPlan3]);
            UpdateCalib3PresData(PubData.Calib.presNum[mPlan3], PubData.Calib.presUpper[mPlan3], PubData.Calib.presLower[mPlan3]);

        }

        private void calib3PresNum_TextChanged(object sender, EventArgs e)
        {
            byte nPresNum;

            // A failed parse leaves 0, which clears and disables every plan 3 calibration point.
            byte.TryParse(calib3PresNum.Text, out nPresNum);

            // Counts above 21 are clamped and written back to the combo so the text and PubData
            // agree.
            if (nPresNum > PubData.CALIB_PRES_NUM)
            {
                nPresNum = PubData.CALIB_PRES_NUM;
                calib3PresNum.Text = nPresNum.ToString();
            }
            PubData.Calib.presNum[mPlan3] = nPresNum;
            UpdateCalib3PresData(PubData.Calib.presNum[mPlan3], PubData.Calib.presUpper[mPlan3], PubData.Calib.presLower[mPlan3]);

        }


        /// <summary>
        /// 更新测试压力值
        /// </summary>
        private void UpdateTest3PresData(int pointNum, float fUpper, float fLower)
        {
            // Same even-spacing rule for the 21 plan 3 test boxes.
            TextBox[] test3Pres = new TextBox[PubData.CALIB_PRES_NUM] {test3Pres1, test3Pres2, test3Pres3,
                    test3Pres4, test3Pres5, test3Pres6,
                    test3Pres7, test3Pres8, test3Pres9,
                    test3Pres10, test3Pres11, test3Pres12,
                    test3Pres13, test3Pres14, test3Pres15,
                    test3Pres16, test3Pres17, test3Pres18,
                    test3Pres19, test3Pres20, test3Pres21 };

            float fTmp;
            int i = 0;

            if (pointNum == 1)
            {
                fTmp = (fUpper - fLower) / 2;
            }
            else
            {
                fTmp = (fUpper - fLower) / (pointNum - 1);
            }


            for (i = 0; i < pointNum; i++)
            {
                test3Pres[i].Enabled = true;
                test3Pres[i].Text = (fLower + i * fTmp).ToString("F3");
            }

            // Test boxes past the count are disabled and emptied, so a save writes empty text and
            // PubData stores 0 for them.
            for (; i < PubData.CALIB_PRES_NUM; i++)
            {
                test3Pres[i].Enabled = false;
                test3Pres[i].Text = "";
            }
        }


        /// <summary>
        /// A plan 3 test lower-bound edit re-spreads only the test points, using the stored upper
        /// bound and count.
        /// </summary>
        private void test3PresLo_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(test3PresLo.Text, out PubData.Test.presLower[mPlan3]);

            UpdateTest3PresData(PubData.Test.presNum[mPlan3], PubData.Test.presUpper[mPlan3], PubData.Test.presLower[mPlan3]);
        }
    }
}
