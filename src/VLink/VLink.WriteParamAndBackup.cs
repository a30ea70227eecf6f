/*
 * Runs per-channel production steps on a bank of HART transmitters and keeps an Excel workbook
 * (mCalibDataBase, built with NPOI) of their settings. Each Task method returns true at once for
 * an unselected channel. Otherwise it calls WaitUserChangeCh, switches the control board to that
 * channel, and sends HART commands to the channel's entry in PubData.DeviceData.longAddr, logging
 * each step and updating the grid. TaskWriteParam builds each payload in the shared mParamBuf and
 * mParamLen just before sending it, and it changes the stored long address partway through, so its
 * steps must stay in order. The Report methods create or load the workbook with one header row per
 * sheet, then write each device into row devIdx + 1 of the parameter sheets.
 */
using System;
using System.IO;

using System.Text;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

using FenvoVel;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        #region 任务处理

        /// <summary>
        /// 任务：写入参数
        /// </summary>
        private bool TaskWriteParam(byte devIdx)
        {
            bool bSuccess = false;

            // Unselected channels count as done, so a caller looping over all channels moves past
            // them, and their grid cells are left untouched.
            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }
            // The wrParam cell is set to running before any device traffic, so every later failure
            // return leaves the cell showing that text instead of 已完成.
            UpdateDataTable(devIdx, "wrParam", "正在执行...", false);
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1), true);
            //切换通道
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                // Builds the first payload from PubData.Param.longAddr offset by the channel
                // index: channel 0 gets the base value and channel 3 gets the base plus 3.
                BuildDeviceData1(devIdx, PubData.Param.longAddr + devIdx);
                //写入mfr
                if (HartCmd.Cmd121_WriteMfr(PubData.DeviceData.longAddr[devIdx], mParamBuf, mParamLen))
                {
                    // The first five payload bytes become this channel's long address only after
                    // the device accepts the write. Every later command in this method uses the
                    // new address, and so does the serial number that Report_WriteDevParam builds
                    // from bytes 2 to 4.
                    PubData.DeviceData.longAddr[devIdx][0] = mParamBuf[0];
                    PubData.DeviceData.longAddr[devIdx][1] = mParamBuf[1];
                    PubData.DeviceData.longAddr[devIdx][2] = mParamBuf[2];
                    PubData.DeviceData.longAddr[devIdx][3] = mParamBuf[3];
                    PubData.DeviceData.longAddr[devIdx][4] = mParamBuf[4];
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数1]->成功", true);
                }
                else
                {
                    Log_AppendLog("[写入参数]->通道[" + (devIdx + 1) + "]->[写入参数1]->失败", true);
                    return false;
                }

                // Each BuildDeviceData call overwrites the shared mParamBuf and mParamLen, so each
                // build must be followed by its own send before the next build.
                BuildDeviceData2();
                if (HartCmd.Cmd123_WriteParam(PubData.DeviceData.longAddr[devIdx], mParamBuf, mParamLen))
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数2]->成功", true);
                }
                else
                {
                    Log_AppendLog("[写入参数]->通道[" + (devIdx + 1) + "]->[写入参数2]->失败", true);
                    return false;
                }
                //写入序列号
                byte[] sn = Encoding.ASCII.GetBytes(
                    mCalibDataTable.Rows[devIdx]["SN"].ToString());
                // The SN column text is turned into ASCII bytes, and Encoding.ASCII replaces any
                // non-ASCII character with '?'. The same sn array is used again in the fifth
                // payload.
                BuildDeviceData3(sn);
                if (HartCmd.Cmd125_WriteUserSN(PubData.DeviceData.longAddr[devIdx], mParamBuf, mParamLen))
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数3]->成功", true);
                }
                else
                {
                    Log_AppendLog("[写入参数]->通道[" + (devIdx + 1) + "]->[写入参数3]->失败", true);
                    return false;
                }
                //写入量程
                BuildDeviceData4(PubData.DeviceData.planID[devIdx]);
                // The range payload is chosen by the channel's plan ID. Unlike the other payload
                // writes, a rejected range write is only logged and the sequence carries on.
                if (HartCmd.Cmd127_WriteRange(PubData.DeviceData.longAddr[devIdx], mParamBuf, mParamLen))
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数4]->成功", true);
                }
                else
                {
                    Log_AppendLog("[写入参数]->通道[" + (devIdx + 1) + "]->[写入参数4]->失败", true);
                }

                //写入设备SN
                byte[] sn1 = Encoding.ASCII.GetBytes(
                    mCalibDataTable.Rows[devIdx]["bSN"].ToString());
                byte[] sn2 = Encoding.ASCII.GetBytes(
                    mCalibDataTable.Rows[devIdx]["sSN"].ToString());
                // The fifth payload combines the user SN from above with the bSN and sSN column
                // values and the channel index.
                BuildDeviceData5(sn, sn1, sn2, devIdx);
                if (HartCmd.Cmd131_WriteDeviceSN(PubData.DeviceData.longAddr[devIdx], mParamBuf, mParamLen))
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数5]->成功", true);
                }
                else
                {
                    Log_AppendLog("[写入参数]->通道[" + (devIdx + 1) + "]->[写入参数5]->失败", true);
                    return false;
                }
                //写入截止百分比
                if (HartCmd.Cmd150_WriteCatoffPercent(PubData.DeviceData.longAddr[devIdx], PubData.Param.cutOffPercent * 0.01f))
                {
                    // Reached only when the cut-off write succeeds. The percent setting is sent as
                    // a fraction, so 5 goes out as 0.05, and a failed write is neither logged nor
                    // fatal.
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数6]->成功", true);
                }
                //写入准确度
                if (HartCmd.Cmd143_WriteAccuracy(PubData.DeviceData.longAddr[devIdx], PubData.Param.accuracy[PubData.DeviceData.planID[devIdx]] * 0.01f))
                {
                    // Accuracy is looked up by the channel's plan ID and scaled the same way, so
                    // 0.1 percent is sent as 0.001. A failure here is silent too.
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数7]->成功", true);
                }
                //写入抗干扰
                if (HartCmd.Cmd251_WriteJumpVal(PubData.DeviceData.longAddr[devIdx], PubData.Param.jumpVal, 0))
                {
                    // The anti-interference setting first goes out with command 251 (jump value,
                    // 0). Command 145, with filter count and jump value, is tried only when 251 is
                    // rejected. If both fail, the step is logged but does not abort.
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数8]->成功", true);
                }
                else if (HartCmd.Cmd145_WriteFilterFast(PubData.DeviceData.longAddr[devIdx], PubData.Param.filterNum, PubData.Param.jumpVal))
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数8]->成功", true);
                }
                else
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数8]->失败", true);
                }
                


                //写入TAG
                String time = System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                // The tag payload is laid out by hand instead of through a BuildDeviceData call:
                // mParamLen is reset and then advanced by each field's width, giving 6 + 12 + 3 =
                // 21 bytes.
                mParamLen = 0;
                // HART packed ASCII fits four characters into three bytes, so this 6-byte field
                // holds an 8-character tag.
                Hart.HART_PutPackedASCII(mParamBuf, mParamLen, PubData.DeviceData.tag[devIdx], 6);
                mParamLen += 6;
                // An empty string fills the 12-byte (16-character) field that follows the tag.
                Hart.HART_PutPackedASCII(mParamBuf, mParamLen, "", 12);
                mParamLen += 12;
                // The date string comes from DateTime.Now formatted as yyyy-MM-dd with the
                // invariant culture, so its shape does not depend on the PC's regional settings.
                // It packs into the final 3 bytes.
                Hart.HART_PutDate(mParamBuf, mParamLen, time);
                mParamLen += 3;
                if (HartCmd.Cmd18_WriteTag(PubData.DeviceData.longAddr[devIdx], mParamBuf, mParamLen))
                {
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数9]->成功", true);
                }
                else
                {
                    // A rejected tag write aborts like the other fatal payload writes, before the
                    // poll address and clear steps run.
                    Log_AppendLog("通道[" + (devIdx + 1) + "]->[写入参数9]->失败", true);
                    return false;
                }
                //reset to poll addr 0
                HartCmd.Cmd6_WritePollAddr(PubData.DeviceData.longAddr[devIdx], 0, 1);

                // The poll-address reset above has its result ignored. In the four optional clears
                // that follow, a failed linear clear is neither logged nor fatal, while a failed
                // temperature-compensation clear logs and returns false.
                if (PubData.Option.delAoLinear == true)
                {
                    if (HartCmd.Cmd227_ClearALinear(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除电流线性->成功", true);
                    }
                }
                if (PubData.Option.delPressLinear == true)
                {
                    if (HartCmd.Cmd237_ClearPLinear(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除压力线性->成功", true);
                    }
                }
                if (PubData.Option.delAoTempComp == true)
                {
                    if (HartCmd.Cmd207_ClearATempComp(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除电流温补->成功", true);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除电流温补->失败", true);
                        return false;
                    }
                }
                if (PubData.Option.delPressTempComp == true)
                {
                    if (HartCmd.Cmd217_ClearPTempComp(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除压力温补->成功", true);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除压力温补->失败", true);
                        return false;
                    }
                }
                // Reached only when every fatal step succeeded. The 200 ms pause runs after the
                // cell is marked done and before the method returns true.
                UpdateDataTable(devIdx, "wrParam", "已完成", false);
                bSuccess = true;
                Common.COM_Sleep(200);
            }
            else
            {
                // A failed channel switch goes through TaskError, and the method returns false
                // with the grid cell still showing the running text.
                TaskError("[写入参数]", "切换通道失败");
            }
            return bSuccess;
        }

        /// <summary>
        /// 任务：清除校准参数
        /// </summary>
        private bool TaskClearData(byte devIdx)
        {
            bool bSuccess = false;

            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }
            // Unlike TaskWriteParam, nothing is written to the grid before the channel switch.
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1), true);
            //切换通道
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                // These are the same four option checks as at the end of TaskWriteParam, with the
                // same split: linear clears never fail the task, temperature-compensation clears
                // do.
                if (PubData.Option.delAoLinear == true)
                {
                    if (HartCmd.Cmd227_ClearALinear(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除电流线性->成功", true);
                    }
                }
                if (PubData.Option.delPressLinear == true)
                {
                    if (HartCmd.Cmd237_ClearPLinear(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除压力线性->成功", true);
                    }
                }
                if (PubData.Option.delAoTempComp == true)
                {
                    if (HartCmd.Cmd207_ClearATempComp(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除电流温补->成功", true);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除电流温补->失败", true);
                        return false;
                    }
                }
                if (PubData.Option.delPressTempComp == true)
                {
                    if (HartCmd.Cmd217_ClearPTempComp(PubData.DeviceData.longAddr[devIdx]))
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除压力温补->成功", true);
                    }
                    else
                    {
                        Log_AppendLog("通道[" + (devIdx + 1) + "]->删除压力温补->失败", true);
                        return false;
                    }
                }
                // Completion is recorded in the wrParam column that TaskWriteParam also uses. The
                // pause here is 2000 ms instead of 200 ms.
                UpdateDataTable(devIdx, "wrParam", "已完成", false);
                bSuccess = true;
                Common.COM_Sleep(2000);
            }
            else
            {
                TaskError("[删除校准数据]", "切换通道失败");
            }
            return bSuccess;
        }
        /// <summary>
        /// 任务：数据备份-用时
        /// </summary>
        private int TaskDataBackupTime()
        {
            int time = 0;

            // Three seconds are budgeted per device, so 8 devices give 24. With backup turned off
            // the estimate is 0.
            if (PubData.Option.dataBackup)
            {
                time = PubData.deviceNum * 3;
            }
            // The estimate is stored in PubData.Seconds.backup as well as returned, so readers of
            // that field see the same figure.
            PubData.Seconds.backup = time;
            Log_AppendLog("[用时->数据备份]-> " + time, true);
            return time;
        }


        /// <summary>
        /// 任务：数据备份
        /// </summary>
        private bool TaskDataBackup(byte devIdx)
        {
            bool bSuccess = false;

            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }

            // Backup uses its own dataBackup grid column, separate from wrParam.
            UpdateDataTable(devIdx, "dataBackup", "正在执行...", false);
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1), true);
            //切换通道
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                // Command 39 is sent with argument 0. A rejection returns false directly, without
                // TaskError, leaving the cell at its running text.
                if (!HartCmd.Cmd39_BackUpRecover(PubData.DeviceData.longAddr[devIdx], 0))
                {
                    Log_AppendLog("[数据备份]->通道[" + (devIdx + 1) + "], 失败", true);
                    return false;
                }
                UpdateDataTable(devIdx, "dataBackup", "已完成", false);
                Log_AppendLog("[数据备份]->通道[" + (devIdx + 1) + "], 完成", true);
                Common.COM_Sleep(200);
                bSuccess = true;
            }
            else
            {
                TaskError("[数据备份]", "切换通道失败");
            }

            return bSuccess;
        }

        /// <summary>
        /// 任务：设备复位
        /// </summary>
        private bool TaskDeviceReset(byte devIdx)
        {
            bool bSuccess = false;

            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->" + (devIdx + 1), true);
            //切换通道
            if (CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH))
            {
                // The two clear commands are sent without checking their results, so only the
                // reset command decides success. No grid cell is updated either way.
                HartCmd.Cmd246_ClearPressTemp(PubData.DeviceData.longAddr[devIdx]);
                HartCmd.Cmd249_ClearRunTime(PubData.DeviceData.longAddr[devIdx]);
                if(!HartCmd.Cmd42_Reset(PubData.DeviceData.longAddr[devIdx]))
                {
                    // A rejected reset returns false without any log line.
                    return false;
                }
                bSuccess = true;
            }
            else
            {
                TaskError("[设备复位]", "切换通道失败");
            }

            return bSuccess;
        }

        #endregion

        #region Excel表格操作

        /// <summary>
        /// 恢复日志文件
        /// </summary>
        private void Report_DataBaseLoad(string oldPath, string newPath)
        {
            try
            {
                // The source file is copied over newPath first, replacing any file there, and only
                // the copy is opened by NPOI.
                File.Copy(oldPath, newPath, true);
                // The copy is opened read-only with FileShare.ReadWrite, so it can be read even
                // while another process has it open for writing. XSSFWorkbook loads the package in
                // its constructor, so the stream is closed right after.
                FileStream fileStream = new FileStream(
                    newPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                mCalibDataBase = new XSSFWorkbook(fileStream);
                fileStream.Close();
            }
            catch (Exception e)
            {
                // A failed copy or parse is only logged, and mCalibDataBase keeps the workbook it
                // held before.
                Log_AppendLog1("Report_DataBaseLoad: " + e.Message, false);
            }
        }

        /// <summary>
        /// 读取日志文件
        /// </summary>
        private IWorkbook Report_LoadData(string filePath)
        {
            try
            {
                //导入原来的数据
                FileStream fileStream = new FileStream(
                    filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                // mCalibDataBase is replaced with the file's contents. The header change below
                // alters only the in-memory workbook, not the file on disk.
                mCalibDataBase = new XSSFWorkbook(fileStream);
                fileStream.Close();
                //处理旧文件中没有的列
                ISheet iSheet = null;
                IRow iRow = null;
                iSheet = mCalibDataBase.GetSheet("校准结果");
                iRow = iSheet.GetRow(0);
                // Older files may have fewer result columns than mCalibResult has names. When the
                // header is short, the existing cells are rewritten with the current names and the
                // missing ones are appended: 10 cells against 12 names rewrites cells 0 to 9 and
                // creates 10 and 11. A header that is as long or longer is left as it is.
                if (iRow.Cells.Count < mCalibResult.Length)
                {
                    int idx;
                    for (idx = 0; idx < iRow.Cells.Count; idx++)
                    {
                        iRow.GetCell(idx).SetCellValue(mCalibResult[idx]);
                    }
                    //写入新的列
                    for (; idx < mCalibResult.Length; idx++)
                    {
                        iRow.CreateCell(idx).SetCellValue(mCalibResult[idx]);
                    }
                }
            }
            catch (Exception e)
            {
                // mCalibDataBase is returned even after an error, so the caller gets the previous
                // workbook if loading failed, or the loaded one if only the header update failed.
                Log_AppendLog1("Report_LoadOldFile: " + e.Message, false);
            }
            return mCalibDataBase;
        }

        /// <summary>
        /// 初始化校准日志文件
        /// </summary>
        private void Report_DataBaseInit(int deviceNum)
        {
            //new file
            try
            {
                ISheet iSheet = null;
                IRow iRow = null;
                int tableIdx;
                // A fresh workbook replaces mCalibDataBase, and mObjParam writes its own content
                // into it before the fixed sheets are added.
                mCalibDataBase = new XSSFWorkbook();
                mObjParam.SaveDataToWorkbook(mCalibDataBase);

                // Each fixed sheet gets only header row 0, taken from its name array. The
                // Report_Write methods fill data rows from row 1, and Report_LoadData expects the
                // 校准结果 sheet to exist.
                iSheet = mCalibDataBase.CreateSheet("变送器参数");
                iRow = iSheet.CreateRow(0);
                for (tableIdx = 0; tableIdx < mDevParam.Length; tableIdx++)
                {
                    iRow.CreateCell(tableIdx).SetCellValue(mDevParam[tableIdx]);
                }

                iSheet = mCalibDataBase.CreateSheet("校准参数");
                iRow = iSheet.CreateRow(0);
                for (tableIdx = 0; tableIdx < mCalibParam.Length; tableIdx++)
                {
                    iRow.CreateCell(tableIdx).SetCellValue(mCalibParam[tableIdx]);
                }

                iSheet = mCalibDataBase.CreateSheet("测试参数");
                iRow = iSheet.CreateRow(0);
                for (tableIdx = 0; tableIdx < mTestParam.Length; tableIdx++)
                {
                    iRow.CreateCell(tableIdx).SetCellValue(mTestParam[tableIdx]);
                }

                iSheet = mCalibDataBase.CreateSheet("校准任务");
                iRow = iSheet.CreateRow(0);
                for (tableIdx = 0; tableIdx < mTaskInfo.Length; tableIdx++)
                {
                    iRow.CreateCell(tableIdx).SetCellValue(mTaskInfo[tableIdx]);
                }

                iSheet = mCalibDataBase.CreateSheet("校准进度");
                iRow = iSheet.CreateRow(0);
                for (tableIdx = 0; tableIdx < mCalibProgress.Length; tableIdx++)
                {
                    iRow.CreateCell(tableIdx).SetCellValue(mCalibProgress[tableIdx]);
                }

                iSheet = mCalibDataBase.CreateSheet("校准结果");
                iRow = iSheet.CreateRow(0);
                for (tableIdx = 0; tableIdx < mCalibResult.Length; tableIdx++)
                {
                    iRow.CreateCell(tableIdx).SetCellValue(mCalibResult[tableIdx]);
                }

                // Channel sheets are numbered from 1, so deviceNum 2 adds 电流测试-CH1, 压力测试-CH1,
                // 电流测试-CH2 and 压力测试-CH2, each with only a header row.
                for (int devIdx = 1; devIdx <= deviceNum; devIdx++)
                {
                    iSheet = mCalibDataBase.CreateSheet("电流测试-CH" + devIdx);
                    iRow = iSheet.CreateRow(0);
                    for (tableIdx = 0; tableIdx < mCurrentTest.Length; tableIdx++)
                    {
                        iRow.CreateCell(tableIdx).SetCellValue(mCurrentTest[tableIdx]);
                    }

                    iSheet = mCalibDataBase.CreateSheet("压力测试-CH" + devIdx);
                    iRow = iSheet.CreateRow(0);
                    for (tableIdx = 0; tableIdx < mPressTest.Length; tableIdx++)
                    {
                        iRow.CreateCell(tableIdx).SetCellValue(mPressTest[tableIdx]);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception stops the remaining sheets from being created and is only logged,
                // leaving a partly built workbook in mCalibDataBase.
                Log_AppendLog1("Report_DataBaseInit: " + e.Message, false);
            }
        }
        /// <summary>
        /// 写变送器参数表
        /// </summary>
        private void Report_WriteDevParam(int deviceNum)
        {
            ISheet iSheet;
            IRow iRow;
            int serialNum, planID, cellIdx = 0;

            try
            {
                //参数表
                iSheet = mCalibDataBase.GetSheet("变送器参数");
                for (int devIdx = 0; devIdx < deviceNum; devIdx++)
                {
                    planID = PubData.DeviceData.planID[devIdx];
                    // Row 0 is the header, so device devIdx goes in row devIdx + 1, and that row
                    // already exists once LastRowNum exceeds devIdx. With only the header,
                    // LastRowNum is 0, so device 0 creates row 1. With rows up to 3, device 2
                    // reuses row 3.
                    if (!(iSheet.LastRowNum > devIdx))
                    {
                        iRow = iSheet.CreateRow(devIdx + 1);
                    }
                    else
                    {
                        iRow = iSheet.GetRow(devIdx + 1);
                    }
                    // CreateCell on a reused row replaces the cell already at that index, so
                    // writing a device again overwrites its old values. The column order must
                    // match the mDevParam header names.
                    cellIdx = 0;
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.DeviceData.identifyID[devIdx]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.DeviceData.mfrID[devIdx]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.DeviceData.devTypeID[devIdx]);
                    // The serial number is long-address bytes 2, 3 and 4 read as a big-endian
                    // 24-bit value: bytes 0x01, 0x02, 0x03 give 0x010203, written as the text
                    // 66051.
                    serialNum = (PubData.DeviceData.longAddr[devIdx][2] << 16)
                        | (PubData.DeviceData.longAddr[devIdx][3] << 8)
                        | (PubData.DeviceData.longAddr[devIdx][4]);
                    iRow.CreateCell(cellIdx++).SetCellValue(serialNum.ToString());
                    // Sensor type, unit, display, alarm and transfer settings come from global
                    // parameters, so every device row gets the same text. Range and gain limits
                    // are picked by the device's plan ID.
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.GetSensorTypeStr(PubData.Param.sensorType));
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.DeviceData.deviceSN[devIdx]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.DeviceData.tag[devIdx]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.GetUnitString(PubData.Param.unitValue));
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.URL[planID]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.LRL[planID]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.URV[planID]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.LRV[planID]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.URL_Gain[planID]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.LRL_Gain[planID]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.DeviceData.gain[devIdx]);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.GetDisplayModeStr(PubData.Param.displayMode));
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.GetDisplayDotStr(PubData.Param.dotNum));
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.GetAlarmModeStr(PubData.Param.alarmMode));
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.GetTranCodeStr(PubData.Param.transFun));
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.cutOffPercent);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.damp);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.density);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.height);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.filterNum);
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Param.jumpVal);
                    // The last data column is this device's report path, followed by one empty
                    // cell.
                    iRow.CreateCell(cellIdx++).SetCellValue(mRunningData.reportPath[devIdx]);
                    iRow.CreateCell(cellIdx++).SetCellValue("");
                }
            }
            catch (Exception e)
            {
                Log_AppendLog1("Report_WriteDevParam: " + e.Message, false);
            }
        }

        /// <summary>
        /// 写校准参数表
        /// </summary>
        private void Report_WriteCalibParam(int deviceNum)
        {
            ISheet iSheet = null;
            IRow iRow = null;
            int cellIdx = 0;
            int areaNum;
            int planID;
            try
            {
                iSheet = mCalibDataBase.GetSheet("校准参数");
                for (int devIdx = 0; devIdx < deviceNum; devIdx++)
                {
                    planID = PubData.DeviceData.planID[devIdx];
                    if (!(iSheet.LastRowNum > devIdx))
                    {
                        iRow = iSheet.CreateRow(devIdx + 1);
                    }
                    else
                    {
                        iRow = iSheet.GetRow(devIdx + 1);
                    }
                    cellIdx = 0;
                    //温度
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Calib.tempNum);
                    // Each group is a count, then that many values, then blank cells up to the
                    // group's fixed maximum. This keeps each group at the same columns whatever
                    // the count: tempNum 3 with CALIB_TEMP_NUM 5 fills cells 1 to 3, blanks cells
                    // 4 and 5, and puts the current count in cell 6.
                    for (areaNum = 0; areaNum < PubData.Calib.tempNum; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue(PubData.Calib.temp[areaNum]);
                    }
                    for (; areaNum < PubData.CALIB_TEMP_NUM; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue("");
                    }
                    //电流
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Calib.currentNum);
                    for (areaNum = 0; areaNum < PubData.Calib.currentNum; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue(PubData.Calib.current[areaNum]);
                    }
                    for (; areaNum < PubData.CALIB_CURRENT_NUM; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue("");
                    }

                    //压力
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Calib.presNum[planID]);
                    // Pressure points come from the plan's row of the two-dimensional array, so
                    // devices on different plans get different pressure lists while temperature
                    // and current values are shared.
                    for (areaNum = 0; areaNum < PubData.Calib.presNum[planID]; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue(PubData.Calib.pressure[planID, areaNum]);
                    }
                    for (; areaNum < PubData.CALIB_PRES_NUM; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue("");
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops writing at the current device and is only logged. Rows
                // already written stay in the workbook.
                Log_AppendLog1("Report_WriteCalibParam: " + e.Message, false);
            }




        }

        /// <summary>
        /// 写入测试参数表
        /// </summary>
        private void Report_WriteTestParam(int deviceNum)
        {
            ISheet iSheet = null;
            IRow iRow = null;
            int cellIdx = 0;
            int areaNum;
            int planID;
            try
            {
                // This sheet uses the same fixed-width layout as the calibration sheet, filled
                // from PubData.Test. Its padding also uses the CALIB_* maxima, so both sheets put
                // each group in the same columns.
                iSheet = mCalibDataBase.GetSheet("测试参数");
                for (int devIdx = 0; devIdx < deviceNum; devIdx++)
                {
                    planID = PubData.DeviceData.planID[devIdx];
                    if (!(iSheet.LastRowNum > devIdx))
                    {
                        iRow = iSheet.CreateRow(devIdx + 1);
                    }
                    else
                    {
                        iRow = iSheet.GetRow(devIdx + 1);
                    }
                    cellIdx = 0;
                    //温度
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Test.tempNum);
                    for (areaNum = 0; areaNum < PubData.Test.tempNum; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue(PubData.Test.temp[areaNum]);
                    }
                    for (; areaNum < PubData.CALIB_TEMP_NUM; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue("");
                    }
                    //电流
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Test.currentNum);
                    for (areaNum = 0; areaNum < PubData.Test.currentNum; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue(PubData.Test.current[areaNum]);
                    }
                    for (; areaNum < PubData.CALIB_CURRENT_NUM; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue("");
                    }

                    //压力
                    iRow.CreateCell(cellIdx++).SetCellValue(PubData.Test.presNum[planID]);
                    // Test pressure points are also taken from the device's plan row, padded with
                    // blanks up to CALIB_PRES_NUM.
                    for (areaNum = 0; areaNum < PubData.Test.presNum[planID]; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue(PubData.Test.pressure[planID, areaNum]);
                    }
                    for (; areaNum < PubData.CALIB_PRES_NUM; areaNum++)
                    {
                        iRow.CreateCell(cellIdx++).SetCellValue("");
                    }
                }
            }
            catch (Exception e)
            {
                // As with the calibration sheet, a failure is only logged and the rows written
                // before it are kept.
                Log_AppendLog1("Report_WriteTestParam: " + e.Message, false);
            }



            
        }
        #endregion
    }
}
