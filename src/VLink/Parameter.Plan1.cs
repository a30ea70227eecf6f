/*
 * Keeps the parameter form's temperature, current-output and plan 1 inputs in step with the shared
 * PubData state, and rewrites an open report workbook to match. Text-changed handlers parse box
 * text straight into PubData fields. The temperature-change confirm handler compacts the
 * calibration temperature list, records in mbDeleteTempIdx which already-calibrated points were
 * deleted, and lowers CalibProgress.calibTempIdx by that count. UpdateReportFile reads those same
 * values to reset progress flags and shift surviving result columns left, so its layout is right
 * only when they describe the change already applied. LoadPlan1Data fills the plan 1 controls from
 * one sheet row in a fixed column order.
 */
namespace VLink
{
    using DevExpress.XtraEditors;
    using NPOI.SS.UserModel;
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using FenvoVel;

    public partial class Parameter : XtraForm
    {
        /// <summary>
        /// Parses the upper bound straight into PubData.Test.currentUpper. Text that does not
        /// parse, such as an empty box or "-", stores 0 because float.TryParse zeroes its out value
        /// on failure, and the AO data is then refreshed with that 0.
        /// </summary>
        private void testAoUp_TextChanged(object sender, EventArgs e)
        {
            float.TryParse(this.testAoUp.Text, out PubData.Test.currentUpper);
            this.UpdateTestAoData(PubData.Test.currentNum, PubData.Test.currentUpper, PubData.Test.currentLower);
        }

        /// <summary>
        /// A failed parse, including negative values and values above 255, leaves 0. Values above
        /// PubData.CALIB_CURRENT_NUM are clamped and written back to the box. That assignment
        /// raises this handler again, but the second pass sees the clamped value, so it does not
        /// loop.
        /// </summary>
        private void testAoNum_TextChanged(object sender, EventArgs e)
        {
            byte result = 0;
            byte.TryParse(testAoNum.Text, out result);
            if (result > PubData.CALIB_CURRENT_NUM)
            {
                result = PubData.CALIB_CURRENT_NUM;
                testAoNum.Text = result.ToString();
            }
            PubData.Test.currentNum = result;
            UpdateTestAoData(PubData.Test.currentNum, PubData.Test.currentUpper, PubData.Test.currentLower);
        }

        /// <summary>
        /// One handler serves all seven calibration temperature boxes, and it acts only on the box
        /// that raised the event.
        /// </summary>
        private void calibTemp_TextChanged(object sender, EventArgs e)
        {
            float result;
            TextBox[] textBoxArray = new TextBox[] { calibTemp1, calibTemp2, calibTemp3, calibTemp4, calibTemp5, calibTemp6, calibTemp7 };
            for (int i = 0; i < textBoxArray.Length; i++)
            {
                if (textBoxArray[i] == ((TextBox)sender))
                {
                    // Empty text and a lone "-" pass so the user can clear a box or start typing a
                    // negative value. Any other text that is not a float is reported and wiped,
                    // and wiping raises this handler again with "", which passes.
                    if (((textBoxArray[i].Text != "") && (textBoxArray[i].Text != "-")) && !float.TryParse(textBoxArray[i].Text, out result))
                    {
                        MessageBox.Show("无效的数值: " + textBoxArray[i].Text);
                        textBoxArray[i].Text = "";
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the current calibration temperature list and progress flags into four named
        /// sheets ("参数", "校准参数", "校准进度", "校准结果") and compacts the per-temperature result columns.
        /// Any failure, such as a missing sheet, row or cell, is caught and logged, so earlier
        /// sheets may already be changed when a later one fails.
        /// </summary>
        public void UpdateReportFile(IWorkbook workbook)
        {
            if (workbook == null)
            {
                return;
            }
            try
            {
                int num2;
                int num3;
                string str2;
                int num = 0;
                // Holds result values per device row. It is filled while the result sheet is read
                // and written back afterwards, so writing into the same columns does not overwrite
                // values that are still to be read.
                PubData.CalibData[] dataArray = new PubData.CalibData[PubData.DEVICE_MAX_NUM];
                for (num3 = 0; num3 < PubData.DEVICE_MAX_NUM; num3++)
                {
                    dataArray[num3] = new PubData.CalibData();
                }
                ISheet sheet1 = workbook.GetSheet("参数");
                IRow row = sheet1.GetRow(0);
                IRow row2 = sheet1.GetRow(1);
                // Finds the header "温度校准点数" in row 0 and writes into row 1 below it. The point
                // count goes at that column, the next two columns are left as they are, then one
                // temperature per column follows, with blanks up to CALIB_TEMP_NUM. For a header
                // at column 5 with tempNum 3, the count goes to 5, the temperatures to 8, 9 and
                // 10, and blanks start at 11.
                for (num2 = 0; num2 < row.Cells.Count; num2++)
                {
                    if (row.Cells[num2].ToString().Equals("温度校准点数"))
                    {
                        row2.Cells[num2++].SetCellValue(PubData.Calib.tempNum);
                        num2++;
                        num2++;
                        int num4 = 0;
                        while (num4 < PubData.Calib.tempNum)
                        {
                            row2.Cells[num2++].SetCellValue(PubData.Calib.temp[num4]);
                            num4++;
                        }
                        while (num4 < PubData.CALIB_TEMP_NUM)
                        {
                            row2.Cells[num2++].SetCellValue("");
                            num4++;
                        }
                        break;
                    }
                }
                ISheet sheet = workbook.GetSheet("校准参数");
                // Every data row of "校准参数" gets the same layout from column 0: the count, then
                // tempNum temperatures, then blanks, so stale temperatures from a longer list are
                // cleared.
                for (num3 = 1; num3 <= sheet.LastRowNum; num3++)
                {
                    row2 = sheet.GetRow(num3);
                    num2 = 0;
                    row2.Cells[num2++].SetCellValue(PubData.Calib.tempNum);
                    for (int i = 0; i < PubData.Calib.tempNum; i++)
                    {
                        row2.Cells[num2++].SetCellValue(PubData.Calib.temp[i]);
                    }
                    for (int j = PubData.Calib.tempNum; j < PubData.CALIB_TEMP_NUM; j++)
                    {
                        row2.Cells[num2++].SetCellValue("");
                    }
                }
                // Progress is rebuilt from calibTempIdx. Points below it are marked done, the rest
                // of the tempNum points wait, and slots beyond tempNum are unselected. With
                // tempNum 4 and calibTempIdx 2, slots 0-1 are done, 2-3 wait and the rest are
                // unselected. num3 carries on from the for loop into the while loop.
                for (num3 = 0; num3 < PubData.Calib.tempNum; num3++)
                {
                    if (num3 < PubData.CalibProgress.calibTempIdx)
                    {
                        PubData.CalibProgress.calibCurrent[num3] = PubData.CALIB_PROGRESS_DONE;
                        PubData.CalibProgress.calibPress[num3] = PubData.CALIB_PROGRESS_DONE;
                    }
                    else
                    {
                        PubData.CalibProgress.calibCurrent[num3] = PubData.CALIB_PROGRESS_WAIT;
                        PubData.CalibProgress.calibPress[num3] = PubData.CALIB_PROGRESS_WAIT;
                    }
                }
                while (num3 < PubData.CALIB_TEMP_NUM)
                {
                    PubData.CalibProgress.calibCurrent[num3] = PubData.CALIB_PROGRESS_UNSELECT;
                    PubData.CalibProgress.calibPress[num3] = PubData.CALIB_PROGRESS_UNSELECT;
                    num3++;
                }
                PubData.CalibProgress.writeCalib = PubData.CALIB_PROGRESS_WAIT;
                // Every selected test point and the writeCalib step are reset to waiting, whatever
                // their earlier progress was.
                for (num3 = 0; num3 < PubData.Test.tempNum; num3++)
                {
                    PubData.CalibProgress.testCurrent[num3] = PubData.CALIB_PROGRESS_WAIT;
                    PubData.CalibProgress.testPress[num3] = PubData.CALIB_PROGRESS_WAIT;
                }
                while (num3 < PubData.CALIB_TEMP_NUM)
                {
                    PubData.CalibProgress.testCurrent[num3] = PubData.CALIB_PROGRESS_UNSELECT;
                    PubData.CalibProgress.testPress[num3] = PubData.CALIB_PROGRESS_UNSELECT;
                    num3++;
                }
                // Row 1 of "校准进度" is rebuilt with CreateCell in a fixed order: calcGain,
                // writeParam, a current/pressure pair per calibration slot, dataBackup, a
                // current/pressure pair per test slot, then writeCalib. The column positions
                // therefore depend on CALIB_TEMP_NUM.
                sheet = workbook.GetSheet("校准进度");
                row2 = sheet.GetRow(1);
                num2 = 0;
                row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.calcGain);
                row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.writeParam);
                for (int k = 0; k < PubData.CALIB_TEMP_NUM; k++)
                {
                    row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.calibCurrent[k]);
                    row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.calibPress[k]);
                }
                row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.dataBackup);
                for (int m = 0; m < PubData.CALIB_TEMP_NUM; m++)
                {
                    row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.testCurrent[m]);
                    row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.testPress[m]);
                }
                row2.CreateCell(num2++).SetCellValue(PubData.CalibProgress.writeCalib);
                sheet = workbook.GetSheet("校准结果");
                row = sheet.GetRow(0);
                // Reads the result columns of each kept temperature point into dataArray slot num,
                // skips points flagged in mbDeleteTempIdx, and stops after calibTempIdx kept
                // points. With three calibrated points, T2 deleted and calibTempIdx lowered to 2,
                // T1 goes to slot 0 and T3 to slot 1, and then the loop stops.
                for (num3 = 0; num3 < PubData.Calib.tempNum; num3++)
                {
                    if (!mbDeleteTempIdx[num3])
                    {
                        string valueToSearch = "T" + (num3 + 1) + "-芯片温度";
                        for (num2 = 0; num2 < row.Cells.Count; num2++)
                        {
                            if (row.Cells[num2].ToString().Equals(valueToSearch))
                            {
                                // Row 0 holds the headers, so device num5 reads from sheet row
                                // num5 + 1. The chip temperature column is followed by one current
                                // column for each of PubData.Calib.currentNum. An empty cell
                                // leaves the slot's previous value.
                                for (int num5 = 0; num5 < sheet.LastRowNum; num5++)
                                {
                                    IRow row3 = sheet.GetRow(num5 + 1);
                                    str2 = row3.Cells[num2].ToString();
                                    if (str2 != "")
                                    {
                                        int.TryParse(str2, out dataArray[num5].calibChipTemp[num]);
                                    }
                                    for (int n = 0; n < PubData.Calib.currentNum; n++)
                                    {
                                        str2 = row3.Cells[num2 + n + 1].ToString();
                                        if (str2 != "")
                                        {
                                            float.TryParse(str2, out dataArray[num5].calibCurrent[num, n]);
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        valueToSearch = "T" + (num3 + 1) + "-TAD";
                        // The TAD search starts where the chip temperature search stopped, not at
                        // column 0, so it finds only a TAD header to the right of the matching
                        // chip temperature header. If that header was not found, num2 is already
                        // past the end and no TAD data is read.
                        while (num2 < row.Cells.Count)
                        {
                            if (row.Cells[num2].ToString().Equals(valueToSearch))
                            {
                                for (int num7 = 0; num7 < sheet.LastRowNum; num7++)
                                {
                                    IRow row4 = sheet.GetRow(num7 + 1);
                                    str2 = row4.Cells[num2].ToString();
                                    if (str2 != "")
                                    {
                                        int.TryParse(str2, out dataArray[num7].calibSenTempAdc[num]);
                                    }
                                    // The number of pressure ADC columns varies per device. It is
                                    // taken from presNum for the plan that the device row uses in
                                    // PubData.DeviceData.planID.
                                    for (int num9 = 0; num9 < PubData.Calib.presNum[(int)PubData.DeviceData.planID[num7]]; num9++)
                                    {
                                        str2 = row4.Cells[num2 + num9 + 1].ToString();
                                        if (str2 != "")
                                        {
                                            int.TryParse(str2, out dataArray[num7].calibPresAdc[num, num9]);
                                        }
                                    }
                                }
                                break;
                            }
                            num2++;
                        }
                        num++;
                        if (num >= PubData.CalibProgress.calibTempIdx)
                        {
                            break;
                        }
                    }
                }
                // Writes the compacted slots back under headers T1 to Tnum, so in the example
                // above T3's values now sit in the T2 columns. Columns of later points are not
                // touched here.
                for (num3 = 0; num3 < num; num3++)
                {
                    string str3 = "T" + (num3 + 1) + "-芯片温度";
                    for (num2 = 0; num2 < row.Cells.Count; num2++)
                    {
                        if (row.Cells[num2].ToString().Equals(str3))
                        {
                            for (int num10 = 0; num10 < sheet.LastRowNum; num10++)
                            {
                                IRow row4 = sheet.GetRow(num10 + 1);
                                row4.Cells[num2].SetCellValue(dataArray[num10].calibChipTemp[num3]);
                                for (int num11 = 0; num11 < PubData.Calib.currentNum; num11++)
                                {
                                    row4.Cells[num2 + num11 + 1].SetCellValue(dataArray[num10].calibCurrent[num3, num11]);
                                }
                            }
                            break;
                        }
                    }
                    str3 = "T" + (num3 + 1) + "-TAD";
                    // As in the reading pass, the TAD columns are searched from the chip
                    // temperature column onwards.
                    while (num2 < row.Cells.Count)
                    {
                        if (row.Cells[num2].ToString().Equals(str3))
                        {
                            for (int num12 = 0; num12 < sheet.LastRowNum; num12++)
                            {
                                IRow row4 = sheet.GetRow(num12 + 1);
                                row4.Cells[num2].SetCellValue(dataArray[num12].calibSenTempAdc[num3]);
                                for (int num13 = 0; num13 < PubData.Calib.presNum[(int)PubData.DeviceData.planID[num12]]; num13++)
                                {
                                    row4.Cells[num2 + num13 + 1].SetCellValue(dataArray[num12].calibPresAdc[num3, num13]);
                                }
                            }
                            break;
                        }
                        num2++;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write("update report fail: " + exception.Message, MsgType.Information);
            }
        }

        /// <summary>
        /// After the user confirms, records which calibrated points are deleted, rebuilds the
        /// calibration temperature list from the boxes in order, and re-locks the boxes and delete
        /// checkboxes around the new calibTempIdx. It also re-enables the test temperature inputs.
        /// </summary>
        private void btnTempChangeConfirm_Click(object sender, EventArgs e)
        {
            TextBox[] source = new TextBox[] { calibTemp1, calibTemp2, calibTemp3, calibTemp4, calibTemp5, calibTemp6, calibTemp7 };
            CheckBox[] boxArray2 = new CheckBox[] { calibDeleteT1, calibDeleteT2, calibDeleteT3, calibDeleteT4, calibDeleteT5, calibDeleteT6, calibDeleteT7 };
            byte tempNum = 0;
            if (DialogResult.Yes == MessageBox.Show("调整后不可恢复, 确认调整吗？\r\n(调整后可重新选择测试温度点)", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                WaitDlg dlg = new WaitDlg("调整数据...");
                dlg.Wait_Start(dlg);
                mDeleteTempNum = 0;
                mAddTempNum = 0;
                // A deleted point has its box cleared, so the parse loop below drops it.
                // mAddTempNum counts boxes that hold text and have no visible delete checkbox.
                for (int i = 0; i < boxArray2.Length; i++)
                {
                    mbDeleteTempIdx[i] = boxArray2[i].Checked;
                    if (mbDeleteTempIdx[i])
                    {
                        mDeleteTempNum = (byte)(mDeleteTempNum + 1);
                        source[i].Text = "";
                    }
                    if (!boxArray2[i].Visible && (source[i].Text != ""))
                    {
                        mAddTempNum = (byte)(mAddTempNum + 1);
                    }
                }
                // Boxes are packed in order: each box that parses fills the next free temp slot,
                // and empty or invalid boxes are skipped. Boxes "20", "", "-10" give temp[0] 20,
                // temp[1] -10 and tempNum 2. The boxes are then rewritten with one decimal as
                // "20.0", "-10.0" and "".
                for (int j = 0; j < source.Length; j++)
                {
                    if (float.TryParse(source[j].Text, out PubData.Calib.temp[tempNum]))
                    {
                        tempNum = (byte)(tempNum + 1);
                    }
                }
                for (int k = 0; k < tempNum; k++)
                {
                    source[k].Text = PubData.Calib.temp[k].ToString("F1");
                }
                for (int m = tempNum; m < PubData.CALIB_TEMP_NUM; m++)
                {
                    source[m].Text = "";
                }
                PubData.Calib.tempNum = tempNum;
                TextBox[] box2 = new TextBox[] { testTemp1, testTemp2, testTemp3, testTemp4, testTemp5, testTemp6, testTemp7 };
                testTempLo.Enabled = true;
                testTempUp.Enabled = true;
                testTempNum.Enabled = true;
                for (int n = 0; n < PubData.Test.tempNum; n++)
                {
                    box2[n].Enabled = true;
                }
                // The layout code here shows delete checkboxes only for the first calibTempIdx
                // points, so subtracting the deleted count leaves calibTempIdx equal to the number
                // of calibrated points that remain.
                PubData.CalibProgress.calibTempIdx = (byte)(PubData.CalibProgress.calibTempIdx - mDeleteTempNum);
                // Applies the same layout as UpdateCalibTempChangeStatus(true): calibrated points
                // are locked with an unticked delete checkbox, and the rest stay editable.
                for (int num7 = 0; num7 < PubData.CalibProgress.calibTempIdx; num7++)
                {
                    source[num7].Enabled = false;
                    boxArray2[num7].Visible = true;
                    boxArray2[num7].Checked = false;
                }
                for (int num8 = PubData.CalibProgress.calibTempIdx; num8 < PubData.CALIB_TEMP_NUM; num8++)
                {
                    source[num8].Enabled = true;
                    boxArray2[num8].Visible = false;
                    boxArray2[num8].Checked = false;
                }
                if (PubData.CalibProgress.calibTempIdx > 0)
                {
                    calibDelTempTip.Visible = true;
                    btnTempChangeConfirm.Visible = true;
                }
                mbChanged = true;
                dlg.Wait_End();
            }
        }

        /// <summary>
        /// With bVisible true, it locks the boxes of points already calibrated (below
        /// calibTempIdx), shows their delete checkboxes unticked and leaves the remaining boxes
        /// editable. The tip and confirm button are shown only when at least one point is
        /// calibrated; otherwise they are left as they were. With bVisible false, all checkboxes
        /// are hidden and unticked, and the tip and button are hidden.
        /// </summary>
        public void UpdateCalibTempChangeStatus(bool bVisible)
        {
            TextBox[] source = new TextBox[] { calibTemp1, calibTemp2, calibTemp3, calibTemp4, calibTemp5, calibTemp6, calibTemp7 };
            CheckBox[] boxArray2 = new CheckBox[] { calibDeleteT1, calibDeleteT2, calibDeleteT3, calibDeleteT4, calibDeleteT5, calibDeleteT6, calibDeleteT7 };
            if (bVisible)
            {
                for (int i = 0; i < PubData.CalibProgress.calibTempIdx; i++)
                {
                    source[i].Enabled = false;
                    boxArray2[i].Visible = true;
                    boxArray2[i].Checked = false;
                }
                for (int j = PubData.CalibProgress.calibTempIdx; j < PubData.CALIB_TEMP_NUM; j++)
                {
                    source[j].Enabled = true;
                    boxArray2[j].Visible = false;
                    boxArray2[j].Checked = false;
                }
                if (PubData.CalibProgress.calibTempIdx > 0)
                {
                    calibDelTempTip.Visible = true;
                    btnTempChangeConfirm.Visible = true;
                }
            }
            else
            {
                for (int k = 0; k < boxArray2.Length; k++)
                {
                    boxArray2[k].Visible = false;
                    boxArray2[k].Checked = false;
                }
                calibDelTempTip.Visible = false;
                btnTempChangeConfirm.Visible = false;
            }
        }

        private void ckOptTestPres_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The button is disabled while the sample report opens and is enabled again afterwards.
        /// The PDF is expected beside the executable and is opened through Process.Start with its
        /// path.
        /// </summary>
        private void btnParamViewReport_Click(object sender, EventArgs e)
        {
            this.btnParamViewReport.Enabled = false;
            if (System.IO.File.Exists(Application.StartupPath + @"\TestReport.pdf"))
            {
                Process.Start(Application.StartupPath + @"\TestReport.pdf");
            }
            else
            {
                MessageBox.Show("报告样例不存在，无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            this.btnParamViewReport.Enabled = true;
        }

        /// <summary>
        /// Resets plan 1 (index mPlan1) to seven calibration pressure points and CALIB_PRES_NUM
        /// test points. The ranges already typed in the boxes are kept, and range text that does
        /// not parse stores 0. SelectedItem is cleared before Text is set, so the shown count is
        /// the text written next rather than a list entry.
        /// </summary>
        private void hartParam1Init()
        {
            PubData.Calib.presNum[mPlan1] = 7;
            float.TryParse(calibPresUp.Text, out PubData.Calib.presUpper[mPlan1]);
            float.TryParse(calibPresLo.Text, out PubData.Calib.presLower[mPlan1]);
            this.calibPresNum.SelectedItem = null;
            this.calibPresNum.Text = PubData.Calib.presNum[mPlan1].ToString();
            PubData.Test.presNum[mPlan1] = PubData.CALIB_PRES_NUM;
            float.TryParse(this.testPresUp.Text, out PubData.Test.presUpper[mPlan1]);
            float.TryParse(this.testPresLo.Text, out PubData.Test.presLower[mPlan1]);
            this.testPresNum.SelectedItem = null;
            this.testPresNum.Text = PubData.Test.presNum[mPlan1].ToString();
            this.paramCalibCurrent1.Checked = false;
        }

        /// <summary>
        /// Reads row mPlan1 + 1, so row 0 is a header, and the LastRowNum check makes sure that row
        /// exists. Cells are read strictly left to right through index, so the columns must be in
        /// this order: model, accuracy, URL, LRL, URV, LRV, gain LRL, gain URL, calibration count,
        /// lower, upper, CALIB_PRES_NUM calibration pressures, test count, lower, upper,
        /// CALIB_PRES_NUM test pressures, then the optional offset and control type.
        /// </summary>
        public void LoadPlan1Data(ISheet sheet)
        {
            int index = 0;
            IRow row;
            TextBox[] boxArray = new TextBox[] { this.calibPres1, this.calibPres2, this.calibPres3, this.calibPres4, this.calibPres5, this.calibPres6, this.calibPres7, this.calibPres8, this.calibPres9, this.calibPres10, this.calibPres11, this.calibPres12, this.calibPres13, this.calibPres14, this.calibPres15, this.calibPres16, this.calibPres17, this.calibPres18, this.calibPres19, this.calibPres20, this.calibPres21 };
            TextBox[] boxArray2 = new TextBox[] { this.testPres1, this.testPres2, this.testPres3, this.testPres4, this.testPres5, this.testPres6, this.testPres7, this.testPres8, this.testPres9, this.testPres10, this.testPres11, this.testPres12, this.testPres13, this.testPres14, this.testPres15, this.testPres16, this.testPres17, this.testPres18, this.testPres19, this.testPres20, this.testPres21 };
            try
            {
                if ((sheet != null) && (sheet.LastRowNum > mPlan1))
                {
                    row = sheet.GetRow(mPlan1 + 1);
                    this.paramModel1.Text = row.GetCell(index++).ToString();
                    string str = row.GetCell(index++).ToString();
                    this.paramAccuracy1.Text = "";
                    // Keeps only digits and '.', so an accuracy such as "±0.075%" becomes "0.075".
                    // A value with several dots keeps all of them.
                    foreach (char ch in str)
                    {
                        if (((ch >= '0') && (ch <= '9')) || (ch == '.'))
                        {
                            this.paramAccuracy1.Text = this.paramAccuracy1.Text + ch;
                        }
                    }
                    this.paramURL.Text = row.GetCell(index++).ToString();
                    this.paramLRL.Text = row.GetCell(index++).ToString();
                    this.paramURV.Text = row.GetCell(index++).ToString();
                    this.paramLRV.Text = row.GetCell(index++).ToString();
                    this.gainLRL.Text = row.GetCell(index++).ToString();
                    this.gainURL.Text = row.GetCell(index++).ToString();
                    this.calibPresNum.SelectedItem = null;
                    this.calibPresNum.Text = row.GetCell(index++).ToString();
                    this.calibPresLo.Text = row.GetCell(index++).ToString();
                    this.calibPresUp.Text = row.GetCell(index++).ToString();
                    for (int i = 0; i < PubData.CALIB_PRES_NUM; i++)
                    {
                        boxArray[i].Text = row.GetCell(index++).ToString();
                    }
                    this.testPresNum.SelectedItem = null;
                    this.testPresNum.Text = row.GetCell(index++).ToString();
                    this.testPresLo.Text = row.GetCell(index++).ToString();
                    this.testPresUp.Text = row.GetCell(index++).ToString();
                    for (int j = 0; j < PubData.CALIB_PRES_NUM; j++)
                    {
                        boxArray2[j].Text = row.GetCell(index++).ToString();
                    }
                    // The last two columns are optional and are read only while the row still has
                    // cells. Offset text that does not parse stores 0.
                    if (index < row.Cells.Count)
                    {
                        paramOffset1.Text = row.GetCell(index++).ToString();
                        float.TryParse(paramOffset1.Text, out PubData.Param.offset[mPlan1]);
                    }
                    if (index < row.Cells.Count)
                    {
                        // Any control type text other than "差压阀", including an empty cell, selects
                        // CT_BENG.
                        if (row.GetCell(index++).ToString() == "差压阀")
                        {
                            PubData.Param.ctrlType[mPlan1] = FenvoVel.ControlValve.CT_FA;
                            paramCtrlType1_fa.Checked = true;
                        }
                        else
                        {
                            PubData.Param.ctrlType[mPlan1] = FenvoVel.ControlValve.CT_BENG;
                            paramCtrlType1_beng.Checked = true;
                        }
                    }
                    // Calibration current is set only when the row was read. Any exception, such
                    // as a missing cell, is logged, so the fields may be left partly filled.
                    PubData.Param.calibCurrent[mPlan1] = true;
                }
            }
            catch (Exception exception)
            {
                Log.Write("load plan1 data fail: " + exception.Message, MsgType.Information);
            }
        }
    }
}
