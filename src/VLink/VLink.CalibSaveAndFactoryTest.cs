using System;

using System.Windows.Forms;
using System.Threading;

using System.Drawing;

using System.Xml.Serialization;
using FenvoVel;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;

using System.Runtime;

using System.Data;
using System.Globalization;
using DevExpress.Utils;
using System.Linq;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        #region 校准模块 -------------------------------------------------------------------------
        #region
        private bool TaskCalibDataSave(byte devIdx)
        {
            if (!PubData.DeviceData.select[devIdx])
            {
                return true;
            }
            bool bOk = false;
            WaitUserChangeCh(devIdx);
            Log_AppendLog("[切换通道]->"+(devIdx+1).ToString(), true);
            bool ret = FenvoVel.CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH);
            if (ret)
            {
                UpdateDataTable(devIdx,null, null);
                dataInit();

                int tempCnt;
                byte NumByte = 0;

                if (PubData.Option.calibCurrent && PubData.Param.calibCurrent[PubData.DeviceData.planID[devIdx]])
                {
                    ret = FenvoVel.HartCmd.Cmd160_CancelAOTrim(PubData.DeviceData.longAddr[devIdx]);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 删除电流微调失败", true);
                        return false;
                    }

                    NumByte = buildACalibTData(PubData.Calib.tempNum);
                    ret = FenvoVel.HartCmd.Cmd201_WriteATempComp(PubData.DeviceData.longAddr[devIdx], mCalibDataBuf, NumByte);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [电流校准]->写温度校准点及对应AD失败", true);
                        return false;
                    }
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [电流校准]->写温度校准点及对应AD完成", true);
                    FenvoVel.Common.COM_Sleep(200);

                    NumByte = buildACalibAData();
                    ret = FenvoVel.HartCmd.Cmd203_WriteATempComp(PubData.DeviceData.longAddr[devIdx], mCalibDataBuf, NumByte);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [电流校准]->写电流校准点及校准值失败", true);
                        return false;
                    }
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [电流校准]->写电流校准点及校准值完成", true);
                    FenvoVel.Common.COM_Sleep(200);

                    for (tempCnt = 0; tempCnt < PubData.Calib.tempNum; tempCnt++)
                    {
                        NumByte = buildTACalibData((byte)tempCnt);
                        ret = FenvoVel.HartCmd.Cmd205_WriteATempComp(PubData.DeviceData.longAddr[devIdx], mCalibDataBuf, NumByte);
                        if (!ret)
                        {
                            Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [电流校准]->写实测电流值失败", true);
                            return false;
                        }
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], T" + (tempCnt + 1).ToString() + ", [电流校准]->写实测电流值完成", true);
                        FenvoVel.Common.COM_Sleep(200);
                    }

                    ret = FenvoVel.HartCmd.Cmd208_SaveATempComp(PubData.DeviceData.longAddr[devIdx], mRoleType);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [电流校准]->保存失败", true);
                        return false;
                    }
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [电流校准]->校准数据已保存", true);
                    FenvoVel.Common.COM_Sleep(200);
                }

                if (PubData.Option.calibPres && PubData.Calib.presNum[PubData.DeviceData.planID[devIdx]] > 0)
                {
                    ret = FenvoVel.HartCmd.Cmd163_CancelTrim(PubData.DeviceData.longAddr[devIdx]);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 删除传感器微调失败", true);
                        return false;
                    }
                    ret = FenvoVel.HartCmd.Cmd164_CancelZero(PubData.DeviceData.longAddr[devIdx]);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 删除主量调零失败", true);
                        return false;
                    }

                    ret = FenvoVel.HartCmd.Cmd137_DeleteUserTrim(PubData.DeviceData.longAddr[devIdx]);
                    
                    NumByte = buildTCalibData(PubData.Calib.tempNum);
                    ret= FenvoVel.HartCmd.Cmd211_WritePTempComp(PubData.DeviceData.longAddr[devIdx], mCalibDataBuf, NumByte);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [压力校准]->写温度信息失败", true);
                        return false;
                    }
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [压力校准]->写温度信息完成", true);
                    FenvoVel.Common.COM_Sleep(200);

                    NumByte = buildPCalibData(devIdx);
                    ret = FenvoVel.HartCmd.Cmd213_WritePTempComp(PubData.DeviceData.longAddr[devIdx], mCalibDataBuf, NumByte);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [压力校准]->写压力信息失败", true);
                        return false;
                    }
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [压力校准]->写压力信息完成", true);
                    FenvoVel.Common.COM_Sleep(200);

                    for (tempCnt = 0; tempCnt < PubData.Calib.tempNum; tempCnt++)
                    {
                        NumByte = buildTPCalibData((byte)tempCnt);
                        ret = FenvoVel.HartCmd.Cmd215_WritePTempComp(PubData.DeviceData.longAddr[devIdx], mCalibDataBuf, NumByte);
                        if (!ret)
                        {
                            Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [压力校准]->写压力AD失败", true);
                            return false;
                        }
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], T" + (tempCnt + 1).ToString() + ", [压力校准]->写压力AD完成", true);
                        FenvoVel.Common.COM_Sleep(200);
                    }

                    ret = FenvoVel.HartCmd.Cmd218_SavePTempComp(PubData.DeviceData.longAddr[devIdx], mRoleType);
                    if (!ret)
                    {
                        Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [压力校准]->保存压力校准数据失败", true);
                        return false;
                    }
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], [压力校准]->校准数据已保存", true);
                    FenvoVel.Common.COM_Sleep(200);

                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 保存压力校准数据完成", true);
                }

                ret = FenvoVel.HartCmd.Cmd170_ExitCalib(PubData.DeviceData.longAddr[devIdx]);
                if (!ret)
                {
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 退出校准模式失败", true);
                    return false;
                }
                Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 退出校准模式完成", true);

                ret = FenvoVel.HartCmd.Cmd42_Reset(PubData.DeviceData.longAddr[devIdx]);
                if (!ret)
                {
                    Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 变送器复位失败", true);
                    return false;
                }
                Log_AppendLog("[保存校准]->通道[" + (devIdx + 1).ToString() + "], 变送器已复位，校准已生效", true);

                bOk = true;
            }
            else
            {
                TaskError("[保存校准]", "切换通道异常");
            }
            return bOk;
        }
        #endregion
        #endregion

        #region 回常温模块 -----------------------------------------------------------------------

        private void BackToRoomSetTempBox(float setTemp)
        {
            bool ret = FenvoVel.TempBox.SetTemperature(PubData.DevUart.tempBox, PubData.DevType.tempBox, setTemp);
            if (!ret)
            {
                TaskError(mTaskName[mRunningData.curTask], "设置温度失败");
                return;
            }
            Log_AppendLog("[回常温]->[设置温箱温度]->" + setTemp.ToString("F1"), true);

            mRunningData.curStep = 2;
            mRunningData.steadyCnt = 0;

            mRunningData.currentIdx = 0;
            mRunningData.presIdx = 0;
            mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
            mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
            mRunningData.tempBoxSteady = false;
        }

        private bool BackToRoomTempBoxSteadyCheck(float dstTemp, float curTemp)
        {
            bool bOk = false;
            if (Math.Abs(curTemp - dstTemp) <= PubData.Check.tempBoxDeviation)
            {
                mRunningData.steadyCnt++;
                Log_AppendLog("[回常温]->[温箱温度]->" + curTemp.ToString("F1") + ", [稳定次数]->" + mRunningData.steadyCnt.ToString(), true);
                if (mRunningData.steadyCnt >= 1)
                {
                    Log_AppendLog("[回常温]->[温箱温度稳定]->" + curTemp.ToString("F1"), true);
                    bOk = true;
                }
            }
            else
            {
                mRunningData.steadyCnt = 0;
            }

            return bOk;
        }

        private bool BackToRoomWaitTempBox(float dstTemp)
        {
            bool bFinish = false;
            UInt32 curTimestamp = FenvoVel.Common.GetTimeStampSeconds();

            if (Math.Abs((long)(curTimestamp - mRunningData.lastLogTimestamp)) >= 10)
            {
                Log_AppendLog("[回常温]->[温箱温度]->" + mRunningData.tempBoxTemp.ToString("F1"), true);
                mRunningData.lastLogTimestamp = curTimestamp;
            }

            if (mRunningData.bSkipWait || Math.Abs((long)(curTimestamp - mRunningData.lastTimestamp)) >= PubData.Check.tempBoxInterval)
            {
                mRunningData.bSkipWait = false;
                mRunningData.tempBoxSteady = BackToRoomTempBoxSteadyCheck(dstTemp, mRunningData.tempBoxTemp);
                mRunningData.lastTimestamp = curTimestamp;
            }

            if (mRunningData.tempBoxSteady)
            {
                mRunningData.curStep = 9;

                mRunningData.steadyCnt = 0;
                mRunningData.lastValue = 0;
                mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.tempSetTimestamp = mRunningData.lastTimestamp;
                mRunningData.senTempSteady = false;
                bFinish = true;
            }

            return bFinish;
        }

        private void TaskBackToRoom()
        {
            switch (mRunningData.curStep)
            {
                case 0:
                BackToRoomSetTempBox(25);
                break;

                case 2:
                if (!mRunningData.tempBoxSteady)
                {
                    BackToRoomWaitTempBox(25);
                }
                else
                {
                    mRunningData.curStep=9;
                }
                break;

                case 9:
                 mRunningData.curStep = 0;
                 mRunningData.curTask++;

                 mRunningData.tempIdx = 0;

                 mRunningData.currentIdx = 0;
                 mRunningData.presIdx = 0;

                 TaskSetChannel(0);
                 Log_AppendLog("[回常温]--------------------完成--------------------", true);
                break;
            }
        }

        private int TaskBackToRoomTime()
        {
            int ret = 10 * 60;
            PubData.Seconds.backToRoom = ret;
            
            Log_AppendLog("[用时->回常温]-> " + ret.ToString(), true);
            return ret;
        }
        #endregion
#if true
        #region 五功能自动跳闸相关 -----------------------------------------------------------------
        #region 跳闸页面相关函数 -----------------------------------------------------------------

        private void FactoryTestInit()
        {
            mTestDataTable = new System.Data.DataTable();

            mTestDataTable.Columns.Add("t_select", System.Type.GetType("System.Boolean"));
            mTestDataTable.Columns.Add("t_devCh", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("t_scan", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("t_status", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("boardSN", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("t_SN", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("result", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("maxErr", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("maxDiff", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("P1", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("P2", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("P3", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("P4", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("P5", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("A1", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("A2", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("A3", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("A4", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("A5", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("U_A1", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("U_A2", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("U_A3", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("U_A4", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("U_A5", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("D_A5", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("D_A4", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("D_A3", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("D_A2", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("D_A1", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("err1", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("err2", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("err3", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("err4", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("err5", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("diff1", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("diff2", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("diff3", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("diff4", System.Type.GetType("System.String"));
            mTestDataTable.Columns.Add("diff5", System.Type.GetType("System.String"));

            mTestDataTable.Columns.Add("report", System.Type.GetType("System.String"));
            testDataList.DataSource = mTestDataTable;

            mFactoryTestThread = new Thread(FactoryTestThreadFunc);
            mFactoryTestThread.IsBackground = true;
            mFactoryTestThread.Start();
        }
  

        private void testDataList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            String filed = testDataList.Columns[e.ColumnIndex].Name;
            if (filed == "t_select" && e.RowIndex >= 0 && PubData.DeviceData.online[e.RowIndex])
            {
                DataRow row = mTestDataTable.Rows[e.RowIndex];
                if (mRunningData.curState == WORK_STATUS_STOP)
                {
                    PubData.DeviceData.select[e.RowIndex] = !PubData.DeviceData.select[e.RowIndex];
                }
                else if (mRunningData.curState == WORK_STATUS_PAUSE && PubData.DeviceData.select[e.RowIndex])
                {
                    if (DialogResult.Yes == MessageBox.Show("确定取消通道【" + (e.RowIndex + 1).ToString()  + "】吗？取消后本次不能重新添加。","询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) 
                    {
                        PubData.DeviceData.select[e.RowIndex] = false;
                        row["t_status"] = "跳过";
                    }
                }
                row[filed] = PubData.DeviceData.select[e.RowIndex];
            }
            else if (filed == "t_scan" && mRunningData.curState == WORK_STATUS_STOP)
            {
                WaitDlg waitDlg = new WaitDlg("扫描CH" + e.RowIndex.ToString() + "...");
                waitDlg.Wait_Start(waitDlg);
                FTestScanAfterChangeCh((byte)e.RowIndex);
                waitDlg.Wait_End();
            }
        }

        private void FTestUpdateDataTable(int rowIdx, string fieldName, string fieldValue, bool complete=false)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateDataTableDelegate(FTestUpdateDataTable), new object[] { rowIdx, fieldName, fieldValue ,complete});
                return;
            }
            if (rowIdx >= mTestDataTable.Rows.Count)
            {
                return;
            }
            try
            {
                if (fieldName != null && fieldValue != null)
                {
                    DataRow row = mTestDataTable.Rows[rowIdx];
                    if (fieldName == "t_select")
                    {
                        row[fieldName] = bool.Parse(fieldValue);
                    }
                    else
                    {
                        row[fieldName] = fieldValue;
                    }
                }
                testDataList.Rows[rowIdx].Selected = true;
                testDataList.FirstDisplayedScrollingRowIndex = rowIdx;

                if (complete)
                {
                    barBtnScan.Enabled = true;
                    barBtnStart.Enabled = true;
                    barBtnPause.Enabled = false;
                    barBtnStop.Enabled = false;
                    barBtnProject.Enabled = true;
                    barBtnLoad.Enabled = true;
                    barBtnSave.Enabled = true;
                    barBtnUpgrade.Enabled = true;
                    mObjDevice.ChangeControlsStatus(true);
                    mObjParam.ChangeControlsStatus(true);
                    mObjFactory.ChangeControlsStatus(true);
                    hideSubWindows();
                    showSubWindow(mObjFactory.factoryTitle.Height + mObjFactory.factoryPanel.Height);
                    mObjFactory.Show();
                    mObjFactory.SetSelectedPage(2);
                }   
            }
            catch
            { }
        }

        private void TestDataTableInit()
        {
            DateTime currentTime = DateTime.Now;
            String timeString = currentTime.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo);
            mTestDataTable.Rows.Clear();
            for (int i = 1; i <= PubData.deviceNum; i++)
            {
                DataRow row = mTestDataTable.NewRow();
                row["t_select"] = false;
                row["t_devCh"] = "通道" + i.ToString();
                row["t_scan"] = "扫描";
                row["t_status"] = "";

                row["boardSN"] = "";
                row["t_SN"] = timeString + i.ToString("X4");
                row["result"] = "";
                row["maxErr"] = "";
                row["maxDiff"] = "";

                row["P1"] = "";
                row["P2"] = "";
                row["P3"] = "";
                row["P4"] = "";
                row["P5"] = "";

                row["A1"] = "";
                row["A2"] = "";
                row["A3"] = "";
                row["A4"] = "";
                row["A5"] = "";

                row["U_A1"] = "";
                row["U_A2"] = "";
                row["U_A3"] = "";
                row["U_A4"] = "";
                row["U_A5"] = "";

                row["D_A5"] = "";
                row["D_A4"] = "";
                row["D_A3"] = "";
                row["D_A2"] = "";
                row["D_A1"] = "";

                row["err1"] = "";
                row["err2"] = "";
                row["err3"] = "";
                row["err4"] = "";
                row["err5"] = "";

                row["diff1"] = "";
                row["diff2"] = "";
                row["diff3"] = "";
                row["diff4"] = "";
                row["diff5"] = "";

                row["report"] = "";
                mTestDataTable.Rows.Add(row);
            }
        }

        private void TestDataTableUpdata()
        {
            for (int i = 0; i < PubData.deviceNum; i++)
            {
                if (!PubData.DeviceData.select[i]) continue;
                PubData.DeviceData.planID[i] = 0; //跳过
                DataRow row = mTestDataTable.Rows[i];
                row["P1"] = PubData.FactoryParam.testPoint[0].ToString(PubData.Check.cpcAccuracy);
                row["P2"] = PubData.FactoryParam.testPoint[1].ToString(PubData.Check.cpcAccuracy);
                row["P3"] = PubData.FactoryParam.testPoint[2].ToString(PubData.Check.cpcAccuracy);
                row["P4"] = PubData.FactoryParam.testPoint[3].ToString(PubData.Check.cpcAccuracy);
                row["P5"] = PubData.FactoryParam.testPoint[4].ToString(PubData.Check.cpcAccuracy);

                row["A1"] = PubData.FactoryParam.current[0].ToString("F3");
                row["A2"] = PubData.FactoryParam.current[1].ToString("F3");
                row["A3"] = PubData.FactoryParam.current[2].ToString("F3");
                row["A4"] = PubData.FactoryParam.current[3].ToString("F3");
                row["A5"] = PubData.FactoryParam.current[4].ToString("F3");
            }
        }

        private bool FactoryTestStart()
        {
            if (mRunningData.curState == WORK_STATUS_STOP)
            {
                WaitDlg waitDlg = new WaitDlg("正在启动...");
                waitDlg.Wait_Start(waitDlg);
                mRunningData.bPresManualCtrl = (PubData.DevType.presGen == 0);//自校
                mRunningData.bAmmeterManualCtrl = (PubData.DevType.ammeter == 0); //自校
                if (PubData.FactoryParam.pvZero || PubData.FactoryParam.trimUpper || 
                    PubData.FactoryParam.trimLower || PubData.FactoryParam.pressTest )
                {
                    bool ret = FenvoVel.PressureGen.SetVentMode(PubData.DevUart.presGen, PubData.DevType.presGen);
                    if (ret == false)
                    {
                        waitDlg.Wait_End();
                        Log_AppendLog("切换压力控制器失败", true);
                        MessageBox.Show("切换压力控制器失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    ret = FenvoVel.CtrlBoard.SwitchValveMode(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, 0);
                    if (ret == false)
                    {
                        waitDlg.Wait_End();
                        Log_AppendLog("切换阀岛失败", true);
                        MessageBox.Show("切换阀岛失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }

                if (PubData.FactoryParam.pvZero || PubData.FactoryParam.trimUpper ||
                    PubData.FactoryParam.trimLower || PubData.FactoryParam.pressTest || PubData.FactoryParam.trim4mA || PubData.FactoryParam.trim20mA 
                    )
                {
                    bool ret = FenvoVel.Ammeter.InitConfig(PubData.DevUart.ammeter, PubData.DevType.ammeter);
                    if (ret == false)
                    {
                        waitDlg.Wait_End();
                        Log_AppendLog("配置万用表失败", true);
                        MessageBox.Show("配置万用表失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
                waitDlg.Wait_End();
               

                mRunningData.curTask = 0;
                mRunningData.curStep = 0;
                mRunningData.bSwNextChannel = false;
                mRunningData.devIdx = 0;
                mRunningData.direction = 0;
                mRunningData.currentIdx = 0;
                mRunningData.presIdx = 0;
                mRunningData.lastTimestamp = 0;
                mRunningData.steadyCnt = 0;
                mRunningData.lastValveState = 0;
                mRunningData.currentSteady = false;
                mRunningData.totalCnt = 0;
                mRunningData.retryNum = 0;
                mRunningData.pauseTimestamp = FenvoVel.Common.GetTimeStampSeconds();
                for (mRunningData.devIdx = 0; mRunningData.devIdx < PubData.deviceNum; mRunningData.devIdx++)
                {
                    if (PubData.DeviceData.select[mRunningData.devIdx])
                    { 
                        WaitUserChangeCh(mRunningData.devIdx);
                        FenvoVel.CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, mRunningData.devIdx, SW_CMD_TYPE.SW_CH);
                        break;
                    } 
                }
                mObjCurve.ClearCurveAO();
                mObjCurve.ClearCurvePAD();
                mObjCurve.ClearCurveTAD();
                mObjCurve.ClearCurveTempbox();
            }
            else
            {
                UInt32 pauseTime = FenvoVel.Common.GetTimeStampSeconds() - mRunningData.pauseTimestamp;
                mRunningData.lastTimestamp += pauseTime;
                mRunningData.tempSetTimestamp += pauseTime;
                mRunningData.currentSetTimestamp += pauseTime;
                if (!PubData.DeviceData.select[mRunningData.devIdx])
                {
                    mRunningData.bSwNextChannel = true;
                }
            }

            mRunningData.bWaitUserConfirm = false;
            mRunningData.bUserConfirmed = false;
            mRunningData.errCount = 0;
            this.mTaskError = false;

            logTitle.Text = "运行日志";
            logTitle.BackColor = SystemColors.ActiveCaption;

            mRunningData.curState = WORK_STATUS_START;
            FenvoVel.CtrlBoard.SetAlarmLedStatus(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, false, false, true, false);
            return true;
        }

        private void FTestUpdateTaskStep(bool bIsLastCh)
        {
            if (bIsLastCh)
            {
                Log_AppendLog(mTestTaskName[mRunningData.curTask] + "-----------------完成-----------------", true);
                mRunningData.curTask++;
                mRunningData.curStep = 0;
                FTestUpdateDataTable(mRunningData.devIdx,null, null);
            } 
        }

        private bool FTestSwitchChannel()
        {
            bool bOk = true;
            byte devIdx = (byte)(mRunningData.devIdx+ 1); 
            bool thisIsLast = false;
            if (!mRunningData.bSwNextChannel) return true;
            for (; devIdx < PubData.deviceNum; devIdx++)
            {
                if (PubData.DeviceData.select[devIdx])
                {
                    break;
                }
            }

            if (devIdx >= PubData.deviceNum)
            {
                devIdx = 0;
                thisIsLast = true;
            }
            for ( ; devIdx < PubData.deviceNum; devIdx++)
            {
                if (PubData.DeviceData.select[devIdx])
                {
                    break;
                }
            }

            if (devIdx == PubData.deviceNum)
            {
                mRunningData.errCount = 0;
                mRunningData.curState = WORK_STATUS_PAUSE;
                UpdateErrTip("！！！！没有可用通道，暂停！！！！");
                workTimer.Stop();
                return false;
            }
            Log_AppendLog("[切换通道]->" + (devIdx+1).ToString(), true);
            bool ret = FenvoVel.CtrlBoard.SwitchDevChannel(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, devIdx, SW_CMD_TYPE.SW_CH);
            if (ret)
            {
                mRunningData.bSwNextChannel = false;
                mRunningData.devIdx = devIdx;
                FTestUpdateDataTable(mRunningData.devIdx, null, null);
                switch (mRunningData.curTask)
                {
                    case 0x00:
                    case 0x01:
                    case 0x02:
                    case 0x03:
                    case 0x04:
                    case 0x05:
                    case 0x07:
                    case 0x08:
                        FTestUpdateTaskStep(thisIsLast);
                        break;

                    case 0x06:
                        FTestPressChangeCh(thisIsLast);
                        break;

                    case 0x09:
                        break;
                }
            }
            else
            {
                bOk = false;
                TaskError(mTaskName[mRunningData.curTask], "切换通道失败");
            }
            return bOk;
        }

        private void FTestComplete()
        {
            workTimer.Stop();
            bool ret = FenvoVel.PressureGen.SetVentMode(PubData.DevUart.presGen, PubData.DevType.presGen);
            FenvoVel.Common.COM_Sleep(500);
            ret = FenvoVel.CtrlBoard.SwitchValveMode(PubData.DevUart.ctrlBoard, PubData.DevType.ctrlBoard, 0); //不知道为什么会卡在这里
            mRunningData.bScanned = false;
            mRunningData.curState = WORK_STATUS_STOP;
            ReportCalcMistake();
            FTestUpdateDataTable(0,null, null, true);
            FTestUpdateDataTable(0, null, null,true); //要test两遍才有用 为什么?
            ReportSaveReport(mObjProject.mCurPrjPath);
        }

        #endregion
        #endregion
#endif
    }
}
