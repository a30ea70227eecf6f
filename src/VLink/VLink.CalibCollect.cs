/*
 * Runs the collection steps of a multi-channel calibration. It averages loop current and chip
 * temperature, waits for the sensor temperature to settle, sets and steadies a pressure source,
 * then averages pressure and sensor-temperature AD counts, reading each channel's raw values over
 * HART. All methods share mRunningData: its step number, indices, counters and timestamps hold
 * progress between calls. Each collect method takes at most one sample per call and returns true
 * only when a point is complete, so progress comes from calling it repeatedly.
 * TaskCalibrationSwChannelCB moves curStep, devIdx, planIdx and presIdx as channels are switched.
 * Finished points go into mCalibData and the reports.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using MathNet.Numerics;
using NationalInstruments.UI;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;
using System;

namespace VLink {
	public partial class VLink {
		/// <summary>
		/// Returns true once, after PubData.Check.currentCheckNum samples taken at least
		/// currentInterval seconds apart have been averaged and stored for the current point.
		/// Otherwise it returns false. Sampling starts only currentDelay seconds after
		/// currentSetTimestamp. For example, with a count of 5 and an interval of 2 s, a point
		/// finishes on the fifth sampling call, about 8 s after the first sample.
		/// </summary>
		bool CalibCollectCurrent() {
			bool ret = false;
			long delta;
			uint curTimestamp = FenvoVel.Common.GetTimeStampSeconds();

			//等待电流输出稳定再收集
			if (Math.Abs((long)(curTimestamp - mRunningData.currentSetTimestamp)) < FenvoVel.PubData.Check.currentDelay) {
				// While waiting, the live reading is kept in lastValue and nothing is counted, so
				// the settling readings never enter the average.
				Log_AppendLog("[电流校准]->等待电流稳定->" + mRunningData.ammeterAo.ToString("F4"));
				mRunningData.lastValue = mRunningData.ammeterAo;
				return ret;
			}

			// lastLogTimestamp only moves when a sample is taken, so calls that come earlier than
			// currentInterval do nothing and return false.
			if (!(Math.Abs((long)(curTimestamp - mRunningData.lastLogTimestamp)) < FenvoVel.PubData.Check.currentInterval)) {
				Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[电流校准]->[电流]->" + mRunningData.ammeterAo.ToString("F4") + ", [芯片温度]->" + mRunningData.chipTemp.ToString("F1"));

				mRunningData.totalCnt++;
				// totalCnt is raised first, so COM_CalAvg gets the count including the new sample.
				mRunningData.rawChipTempAvg = FenvoVel.Common.COM_CalAvg(mRunningData.rawChipTempAvg, mRunningData.chipTempRaw, mRunningData.totalCnt);
				mRunningData.currentAvg = FenvoVel.Common.COM_CalAvg(mRunningData.currentAvg, mRunningData.ammeterAo, mRunningData.totalCnt);
				Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->第[" + mRunningData.totalCnt + "]次保存值电流" + mRunningData.ammeterAo.ToString("F4"));

				if (mRunningData.totalCnt >= FenvoVel.PubData.Check.currentCheckNum) {
					// The first current point at a temperature stores the chip temperature as it
					// is. Later points replace it with the integer mean of the stored value and
					// the new average. For example, 2500 then 2521 gives 5021 / 2 = 2510 by long
					// division, and a third point of 2540 gives 2525. Later points therefore weigh
					// more.
					if (mRunningData.currentIdx == 0) {
						mCalibData[mRunningData.devIdx].calibChipTemp[mRunningData.tempIdx] = mRunningData.rawChipTempAvg;
					} else {
						//芯片温度两次平均
						delta = mCalibData[mRunningData.devIdx].calibChipTemp[mRunningData.tempIdx] + mRunningData.rawChipTempAvg;
						mCalibData[mRunningData.devIdx].calibChipTemp[mRunningData.tempIdx] = FenvoVel.Common.COM_ftoi(delta / 2);
					}
					// Each [tempIdx, currentIdx] cell holds one averaged current, so a repeated
					// point overwrites the earlier value.
					mCalibData[mRunningData.devIdx].calibCurrent[mRunningData.tempIdx, mRunningData.currentIdx] = mRunningData.currentAvg;

					string msg = "T" + (mRunningData.tempIdx + 1) + "A" + (mRunningData.currentIdx + 1) + "已完成";
					UpdateDataTable(mRunningData.devIdx, "calibCurrent", msg);
					Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[电流校准]->" + msg + ", [平均电流]->" + mRunningData.currentAvg.ToString("F4"));

					//重置计数值
					mRunningData.totalCnt = 0;
					ret = true;
				}

				mRunningData.lastLogTimestamp = curTimestamp;
			}
			//收集完成
			return ret;
		}

		/// <summary>
		/// Marks the sensor temperature steady when senTempDelay minutes have passed since
		/// tempSetTimestamp, or when a skip was requested. It then moves to the next step and
		/// prepares the pressure loop for this temperature.
		/// </summary>
		void CalibWaitSensorTemp() {
			uint curTimestamp = FenvoVel.Common.GetTimeStampSeconds();
			long delta = Math.Abs((long)(curTimestamp - mRunningData.tempSetTimestamp));

			if (!(Math.Abs((long)(curTimestamp - mRunningData.lastLogTimestamp)) < 10)) {
				// Remaining time is shown in whole minutes: delta is in seconds. For example,
				// senTempDelay 30 and delta 750 give 30 - 12 = 18.
				Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[压力校准]->[PAD]->" + mRunningData.presAdc + ", [TAD]->" + mRunningData.senTempAdc + "-----传感器温度剩余等待时间:" + (FenvoVel.PubData.Check.senTempDelay - delta / 60));
				mRunningData.lastLogTimestamp = curTimestamp;
			}

			// When skipping, the time really waited is compared with this temperature's share of
			// calibSenTemp. mLeftSeconds grows by any overrun, or shrinks by the unused part if it
			// stays positive. For example, a share of 1800 after 600 s waited takes 1200 off.
			if (mRunningData.bSkipWait) {
				mRunningData.bSkipWait = false;
				mRunningData.senTempSteady = true;
				int prev = FenvoVel.PubData.Seconds.calibSenTemp / FenvoVel.PubData.Calib.tempNum;

				if (delta > prev) {
					mLeftSeconds += (int)(delta - prev);
				} else {
					if (mLeftSeconds > prev - delta)
						mLeftSeconds -= (int)(prev - delta);
				}
			} else {
				// senTempDelay is in minutes, so it is scaled to seconds before the compare with
				// delta.
				if (delta >= FenvoVel.PubData.Check.senTempDelay * 60) {  //传感器温度等待稳定时间(分钟)
					mRunningData.senTempSteady = true;
				}
			}
			//压力源不启用传感器温度稳定判断,时间到了即进入下一步
			if (mRunningData.senTempSteady || !FenvoVel.PubData.Option.bStartTempbox) {
				Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[压力校准]->传感器温度稳定");

				// The plan, pressure and steadiness counters are reset here, so the pressure steps
				// start at the first plan and pressure point.
				mRunningData.curStep++;
				mRunningData.planIdx = 0;
				mRunningData.presIdx = 0;
				mRunningData.steadyCnt = 0;
				mRunningData.lastValue = 0;
				FenvoVel.PubData.CalibProgress.calibPress[mRunningData.tempIdx] = FenvoVel.PubData.CALIB_PROGRESS_DOING;
				FenvoVel.PubData.CalibProgress.calibPressStart[mRunningData.tempIdx] = FenvoVel.Common.GetTimeStampSeconds();
				mObjProgress.UpdateProgress();
			}
		}
		
		/// <summary>
		/// Chooses a valve state from the sign of setPressure. Positive gives 1 and zero gives 0.
		/// Negative gives -1 with the magnitude sent when the channel plan's ctrlType is 0;
		/// otherwise it gives 1 with the value left negative. On success it advances curStep and
		/// restarts the steadiness tracking.
		/// </summary>
		bool CalibSetPressure(float setPressure) {
			bool ret = true;
			int valveState = 0;

			if (setPressure > 0)
				valveState = 1;
			else if (setPressure < 0) {
				if (FenvoVel.PubData.Param.ctrlType[FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx]] == 0) {
					valveState = -1;
					setPressure = Math.Abs(setPressure);
				} else {
					valveState = 1;
				}
			}

			// The source is vented and the valve switched only when the state changes. After a
			// failed switch, lastValveState keeps its old value, so the next call tries again.
			if (valveState != mRunningData.lastValveState) {  //修改电磁阀状态
				FenvoVel.PressureGen.SetVentMode(FenvoVel.PubData.DevUart.presGen, FenvoVel.PubData.DevType.presGen);
				ret = FenvoVel.CtrlBoard.SwitchValveMode(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, valveState);
				if (ret) {
					mRunningData.lastValveState = valveState;
					// The 100 ms pause comes after a successful valve switch and before the new
					// pressure is set.
					FenvoVel.Common.COM_Sleep(100);
				}
			}

			// A failed valve switch short-circuits, so no pressure is sent and the task error
			// names the requested value.
			if (!ret || !FenvoVel.PressureGen.SetPressure(FenvoVel.PubData.DevUart.presGen, FenvoVel.PubData.DevType.presGen, setPressure)) {
				ret = false;
				TaskError(mTaskName[mRunningData.curTask], "设置压力失败: " + setPressure.ToString("F3") + "KPa");
			} else {   //设置压力成功
				Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[压力校准]->[设置压力]->" + setPressure.ToString("F3"));
				mRunningData.curStep++;
				mRunningData.steadyCnt = 0;
				mRunningData.lastValue = setPressure;
				// lastTimestamp starts the 120 s warning and 300 s error clocks used in
				// CalibPresSteadyCheck.
				mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
				mRunningData.presSteady = false;
			}
			return ret;
		}

		///<summary> 压力是否已经稳定 </summary>
		bool CalibPresSteadyCheck(float fDiff) {
			// Counts consecutive readings within pressDeviation and returns true when presCheckNum
			// is reached. Any reading outside the band resets the count to zero. For example, with
			// 3 needed, the differences 0.005, 0.02, 0.004, 0.003, 0.008 at a deviation of 0.01
			// give true on the fifth reading.
			bool ret = false;
			int pAD = mRunningData.presAdc;
			float cpcPres = mRunningData.cpcPres;
			if (Math.Abs(fDiff) <= FenvoVel.PubData.Check.pressDeviation) {
				mRunningData.steadyCnt++;
				if (mRunningData.steadyCnt >= FenvoVel.PubData.Check.presCheckNum) {
					Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[压力校准]->[CPC压力稳定]->" + cpcPres.ToString("F3") + ", " + pAD.ToString());

					mRunningData.totalCnt = 0;
					mRunningData.steadyCnt = 0;
					// lastTimestamp is reset with this flag, so the sensor-pressure wait in
					// CalibCollectPressure is measured from this moment.
					mRunningData.senPressSteady = false;  //需等待传感器压力稳定
					mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();

					UpdateStatusBar(5, "");
					ret = true;
				}
			} else {
				mRunningData.steadyCnt = 0;
				//当压力超过5分钟不稳定,报错
				if (!(Math.Abs((long)(FenvoVel.Common.GetTimeStampSeconds() - mRunningData.lastTimestamp)) < 300))
					TaskError(mTaskName[mRunningData.curTask], "压力长时间不能稳定,请检查气路.");
				else if (!(Math.Abs((long)(FenvoVel.Common.GetTimeStampSeconds() - mRunningData.lastTimestamp)) < 120)) {
					// Between 120 s and 300 s without steadiness, only a status warning and a beep
					// are given; the task goes on.
					UpdateStatusBar(5, "Error: 压力长时间不能稳定,请检查气路.");
					Beep(2047, 1000);
				}
			}
			return ret;
		}

		/// <summary>
		/// Steps through three waits, one per call, before sampling. First the source pressure must
		/// become steady, then senPressDelay seconds must pass, then presAdcDelay more seconds,
		/// doubled for a zero target. After that, readings within pressDeviation are averaged, and
		/// true is returned when presAdcCheckNum samples are stored.
		/// </summary>
		bool CalibCollectPressure(float dstPressure) {
			bool ret = false;
			uint curTimestamp = FenvoVel.Common.GetTimeStampSeconds();
			int sampInterval, diffTime, limitTime = FenvoVel.PubData.Check.presAdcDelay;
			long delta;
			float diff;

			if (!mRunningData.presSteady) {
				// Readings are logged at presInterval before the source is steady, and at
				// presAdcInterval afterwards.
				sampInterval = FenvoVel.PubData.Check.presInterval;
			} else {
				sampInterval = FenvoVel.PubData.Check.presAdcInterval;
			}

			if (!(Math.Abs((long)(curTimestamp - mRunningData.lastLogTimestamp)) < sampInterval)) {
				//压力源为正压阀,校准值恒正
				if (FenvoVel.PubData.Param.ctrlType[FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx]] == 0)
					dstPressure = Math.Abs(dstPressure);
				// diff is positive when the source reads above the target. For ctrlType 0 the
				// target was made positive first, to match the magnitude sent in CalibSetPressure.
				diff = mRunningData.cpcPres - dstPressure;

				Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[压力校准]->[CPC压力]:" + mRunningData.cpcPres.ToString("F4")
					+ ", [目标压力]:" + dstPressure.ToString("F4") + ", [实际误差]:" + diff.ToString("F4") + ", [允许误差]:" + FenvoVel.PubData.Check.pressDeviation.ToString("F4"));
				mRunningData.lastLogTimestamp = curTimestamp;

				// A zero target doubles the AD settle time. For example, presAdcDelay 30 becomes
				// 60 s.
				if (dstPressure == 0)
					limitTime *= 2;

				if (!mRunningData.presSteady) {        //检查压力是否稳定
					mRunningData.presSteady = CalibPresSteadyCheck(diff);
				} else if (!mRunningData.senPressSteady) {       //等待传感器压力稳定
					// Remaining seconds of the sensor-pressure wait. Zero or less, or a skip
					// request, ends the wait.
					diffTime = (int)(FenvoVel.PubData.Check.senPressDelay - (long)(curTimestamp - mRunningData.lastTimestamp));
					if (diffTime <= 0 || mRunningData.bSkipWait) {
						mRunningData.bSkipWait = false;
						mRunningData.senPressSteady = true;
						// Resetting lastTimestamp here makes the AD settle time below count from
						// the end of the sensor wait.
						mRunningData.lastTimestamp = curTimestamp;   //传感器压力已经稳定,重置计时
						Log_AppendLog("[压力校准]->传感器压力稳定");
					} else {
						Log_AppendLog("[压力校准]->等待传感器压力稳定, [剩余时间]->" + diffTime);
					}
				} else if (Math.Abs((long)(curTimestamp - mRunningData.lastTimestamp)) < limitTime) {
					Log_AppendLog("[压力校准]->等待AD值稳定, [压力AD]->" + mRunningData.presAdc);
				} else if (Math.Abs(diff) <= FenvoVel.PubData.Check.pressDeviation) {  //压力已经稳定
					mRunningData.totalCnt++;
					mRunningData.TAdcAvg = FenvoVel.Common.COM_CalAvg(mRunningData.TAdcAvg, mRunningData.senTempAdc, mRunningData.totalCnt);
					mRunningData.PAdcAvg = FenvoVel.Common.COM_CalAvg(mRunningData.PAdcAvg, mRunningData.presAdc, mRunningData.totalCnt);
					Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->第[" + mRunningData.totalCnt + "]次保存值PAD,TAD" + mRunningData.presAdc + "," + mRunningData.senTempAdc);
					if (mRunningData.totalCnt >= FenvoVel.PubData.Check.presAdcCheckNum) {
						string msg = "T" + (mRunningData.tempIdx + 1) + "P" + (mRunningData.presIdx + 1) + "已完成";
						UpdateDataTable(mRunningData.devIdx, "calibPres", msg);
						Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[压力校准]->" + msg + ", [压力AD]->" + mRunningData.PAdcAvg);

						// The sensor-temperature AD is combined across pressure points the same
						// way as chip temperature: it is stored at the first point, then halved
						// with each later average.
						if (mRunningData.presIdx == 0) {
							mCalibData[mRunningData.devIdx].calibSenTempAdc[mRunningData.tempIdx] = mRunningData.TAdcAvg;
						} else {
							//传感器温度AD两次平均
							delta = mCalibData[mRunningData.devIdx].calibSenTempAdc[mRunningData.tempIdx] + mRunningData.TAdcAvg;
							mCalibData[mRunningData.devIdx].calibSenTempAdc[mRunningData.tempIdx] = FenvoVel.Common.COM_ftoi(delta / 2);
						}
						mCalibData[mRunningData.devIdx].calibPresAdc[mRunningData.tempIdx, mRunningData.presIdx] = mRunningData.PAdcAvg;

						mRunningData.totalCnt = 0;
						// Restarting lastTimestamp means further calls made without a new
						// set-point wait the full AD settle time again.
						mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();  //压力设备稳定,记录PAD的时间
						ret = true;  //数据收集完一组
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Sends Cmd40_FixedAO with 0 to the channel's long address. A failure is logged and
		/// returns false; nothing else is changed.
		/// </summary>
		bool ExitFixedMode() {
			bool ret = true;

			if (!FenvoVel.HartCmd.Cmd40_FixedAO(FenvoVel.PubData.DeviceData.longAddr[mRunningData.devIdx], 0)) {
				ret = false;
				Log_AppendLog("[校准]->退出固定电流模式失败");
			}

			return ret;
		}

		/// <summary>
		/// Reads the channel's raw pressure AD, sensor-temperature AD, loop current and chip
		/// temperature with HART command 172. It stores them in mRunningData and shows them in the
		/// status bar, the table and the curves. It returns true on success, and also on one
		/// specific failure response.
		/// </summary>
		bool ReadDeviceAD() {
			bool ret = false;
			string text = "";
			float senTempMV;

			// Channels whose identifyID differs from the manufacturer constant are not read. The
			// status bar shows dashes and the configured test current, and the call still counts
			// as a success.
			if (FenvoVel.PubData.DeviceData.identifyID[mRunningData.devIdx] != FenvoVel.PubData.MFR_ZENTANIA_ID) {  //通道A006固件无数据
				text = ("CH: " + (mRunningData.devIdx + 1).ToString());
				text += (", P:--, T1:--, A: " + FenvoVel.PubData.Test.current[mRunningData.currentIdx].ToString("F3") + ", T2:--");
				UpdateStatusBar(4, text);
				return true;
			}

			ret = FenvoVel.HartCmd.Cmd172_ReadRawVal(FenvoVel.PubData.DeviceData.longAddr[mRunningData.devIdx]);
			if (ret) {
				text = "CH: " + (mRunningData.devIdx + 1).ToString();

				mRunningData.presAdc = FenvoVel.Hart.HART_PickInt32(FenvoVel.Hart.mHartFrame.data, FenvoVel.PubData.HartCmd.PRESSURE_AD_OFFSET);
				text += ", P: " + mRunningData.presAdc.ToString();

				mRunningData.senTempAdc = FenvoVel.Hart.HART_PickInt32(FenvoVel.Hart.mHartFrame.data, FenvoVel.PubData.HartCmd.SEN_TEMP_AD_OFFSET);
				text += ", T1: " + mRunningData.senTempAdc.ToString();

				mRunningData.meterAo = FenvoVel.Hart.HART_PickFloat(FenvoVel.Hart.mHartFrame.data, FenvoVel.PubData.HartCmd.CURRENT_OFFSET);
				text += ", A: " + mRunningData.meterAo.ToString("F3");

				mRunningData.chipTempRaw = FenvoVel.Hart.HART_PickInt32(FenvoVel.Hart.mHartFrame.data, FenvoVel.PubData.HartCmd.CHIP_TEMP_OFFSET);
				// chipTempRaw keeps the integer used for averaging; chipTemp is the value scaled
				// by CALIB_T_COEFF, used only for display and logs.
				mRunningData.chipTemp = (float)mRunningData.chipTempRaw / FenvoVel.PubData.CALIB_T_COEFF;
				text += ", T2: " + mRunningData.chipTemp.ToString("F1");

				//扩散硅变送器,无此偏移, 老固件无此偏移
				if (FenvoVel.Hart.mHartFrame.byteCount < (FenvoVel.PubData.HartCmd.REF_MV_OFFSET + 4))
					FenvoVel.PubData.DeviceData.refmV[mRunningData.devIdx] = 3000;
				else
					FenvoVel.PubData.DeviceData.refmV[mRunningData.devIdx] = FenvoVel.Hart.HART_PickInt32(FenvoVel.Hart.mHartFrame.data, FenvoVel.PubData.HartCmd.REF_MV_OFFSET);

				if (FenvoVel.PubData.Param.sensorType == 2 || FenvoVel.PubData.Param.sensorType == 6) {  //温度传感器，不进行数值转换
					// For sensorType 2 or 6 the AD count is divided by 4096. Other types scale by
					// refmV / 8388608. For example, 4194304 counts at a refmV of 3000 give
					// 1500.000.
					senTempMV = (float)mRunningData.senTempAdc / 4096;
				} else {
					senTempMV = (float)(mRunningData.senTempAdc) / 8388608 * (FenvoVel.PubData.DeviceData.refmV[mRunningData.devIdx]);
				}

				// The table cell is updated only when the channel's plan equals the plan being
				// worked on.
				if (FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx] == mRunningData.planIdx) {
					UpdateDataTable(mRunningData.devIdx, "tempmV", senTempMV.ToString("F3"));
				}

				//电子表调试
				if (FenvoVel.PubData.DebugEn.bAmmeter)
					mRunningData.ammeterAo = FenvoVel.PubData.Calib.current[mRunningData.currentIdx];

				Log_AppendLog("[校准]->" + text + ",[CPC]:" + mRunningData.cpcPres.ToString("F3") + ",[万用表]:" + mRunningData.ammeterAo.ToString("F4"));
				UpdateStatusBar(4, text);

				//展示第0通道的PAD,TAD
				if (mRunningData.devIdx == 0) {
					// Only channel 0 is plotted. Its pressure uses presGain[0] and refmV[0].
					float srcPress = (float)(mRunningData.presAdc) / 8388608 / mRunningData.presGain[0] * FenvoVel.PubData.DeviceData.refmV[0];
					mObjCurve.DrawCurvePAD(srcPress);
					mObjCurve.DrawCurveTAD(senTempMV);
				}
			} else {  //读设备失败，有可能是AD未稳定
				Log_AppendLog("[校准]->读变送器失败");

				// mRespLen is checked before respCode is read. Only response code 6 turns the
				// failed read into a success, so the step is not treated as an error.
				if (FenvoVel.Hart.mRespLen > 0 && FenvoVel.Hart.mHartFrame.respCode[0] == 6) {  //AD未稳定导致错误,不跳过
					Log_AppendLog("通道[" + (mRunningData.devIdx + 1) + "]->[校准]->AD未稳定");
					ret = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Ends pressure calibration at the current temperature. It vents the source, closes the
		/// valve, records lastValveState 0 so the next nonzero set-point switches it again, marks
		/// progress done and writes the reports and database.
		/// </summary>
		void TaskGotoNextStep() {
			mRunningData.curStep++;
			mRunningData.currentIdx = 0;
			mRunningData.planIdx = 0;
			mRunningData.presIdx = 0;
			FenvoVel.PressureGen.SetVentMode(FenvoVel.PubData.DevUart.presGen, FenvoVel.PubData.DevType.presGen);
			FenvoVel.CtrlBoard.SwitchValveMode(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0);  //关闭压力校准阀
			mRunningData.lastValveState = 0;  //释放压力校准阀

			FenvoVel.Common.COM_Sleep(200);

			FenvoVel.PubData.CalibProgress.calibPress[mRunningData.tempIdx] = FenvoVel.PubData.CALIB_PROGRESS_DONE;
			FenvoVel.PubData.CalibProgress.calibPressEnd[mRunningData.tempIdx] = FenvoVel.Common.GetTimeStampSeconds();

			mObjDetails.DetailsRefresh(mCalibData);
			mObjProgress.UpdateProgress();

			Report_WriteCalibResult(FenvoVel.PubData.deviceNum);
			Report_WriteProgress();
			Report_SaveDataBase();
		}

		/// <summary>
		/// Moves the state machine after a channel switch. bIsLastCh tells whether the switch went
		/// past the last channel. Steps not listed here are left unchanged.
		/// </summary>
		void TaskCalibrationSwChannelCB(bool bIsLastCh) {

			switch (mRunningData.curStep) {
				case 1:
					mRunningData.curStep++;
					mRunningData.steadyCnt = 0;
					mRunningData.lastValue = 0;
					mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
					// currentSetTimestamp is set to now, so CalibCollectCurrent waits currentDelay
					// again before sampling.
					mRunningData.currentSetTimestamp = mRunningData.lastTimestamp;
					mRunningData.chipTempSteady = false;
					mRunningData.totalCnt = 0;
					break;
				case 4:  //切换下一通道继续校准电流
					if (bIsLastCh) {
						// Jumps straight to step 6, as case 5 does on the last channel, and marks
						// current calibration done for this temperature.
						mRunningData.curStep = 6;   //当前通道已校准完成
						mRunningData.currentIdx = 0;
						mRunningData.presIdx = 0;

						FenvoVel.Common.COM_Sleep(200);
						FenvoVel.PubData.CalibProgress.calibCurrent[mRunningData.tempIdx] = FenvoVel.PubData.CALIB_PROGRESS_DONE;
						FenvoVel.PubData.CalibProgress.calibCurrentEnd[mRunningData.tempIdx] = FenvoVel.Common.GetTimeStampSeconds();
						mObjProgress.UpdateProgress();

						Report_WriteCalibResult(FenvoVel.PubData.deviceNum);
						Report_WriteProgress();
						Report_SaveDataBase();
					}
					break;
				case 5:
					if (bIsLastCh) {  //当到最后一个通道后，全部切换到下一个测试点
						mRunningData.curStep++;   //当前通道已校准完成
						mRunningData.currentIdx = 0;
						mRunningData.presIdx = 0;

						FenvoVel.Common.COM_Sleep(200);
						FenvoVel.PubData.CalibProgress.calibCurrent[mRunningData.tempIdx] = FenvoVel.PubData.CALIB_PROGRESS_DONE;
						FenvoVel.PubData.CalibProgress.calibCurrentEnd[mRunningData.tempIdx] = FenvoVel.Common.GetTimeStampSeconds();
						mObjProgress.UpdateProgress();

						Report_WriteCalibResult(FenvoVel.PubData.deviceNum);
						Report_WriteProgress();
						Report_SaveDataBase();
					} else {   //继续下一测试点
						mRunningData.currentIdx = 0;
						mRunningData.presIdx = 0;
						// Not the last channel: the step goes back to 4, and the log clock
						// restarts so the next sample waits a full interval.
						mRunningData.curStep = 4;
						mRunningData.lastLogTimestamp = FenvoVel.Common.GetTimeStampSeconds();
					}
					break;
				case 7:  //转到相同计划ID下一个有效的通道
					if (bIsLastCh) {  //最后的通道配置号也不同，转到下一个计划的配置号
						// Looks for the next plan that has valid channels. If none is left, step 9
						// is set and the valve is closed. If one is found, the step stays at 7
						// with the new planIdx.
						while (true) {
							mRunningData.planIdx++;
							if (mRunningData.planIdx >= FenvoVel.PubData.CALIB_PLAN_NUM) {  //所有计划都校准完成
								mRunningData.curStep = 9;
								mRunningData.currentIdx = 0;
								mRunningData.planIdx = 0;
								mRunningData.presIdx = 0;
								FenvoVel.PressureGen.SetVentMode(FenvoVel.PubData.DevUart.presGen, FenvoVel.PubData.DevType.presGen);
								FenvoVel.CtrlBoard.SwitchValveMode(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, 0);  //关闭压力校准阀
								mRunningData.lastValveState = 0;  //释放压力校准阀
								break;
							} else if (this.TaskGetValidNum(FenvoVel.PubData.deviceNum, mRunningData.planIdx) > 0) {
								break;
							}
						}
					} else {   //移到下一个通道
						// The scan starts at the current devIdx itself, so a channel that is
						// already selected and in the plan is kept.
						while (mRunningData.devIdx < FenvoVel.PubData.deviceNum) {
							if (FenvoVel.PubData.DeviceData.select[mRunningData.devIdx] && FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx] == mRunningData.planIdx)
								break;
							else
								mRunningData.devIdx++;
						}

						if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum) {
							// When no matching channel remains, devIdx is held at the last channel
							// and bSwNextChannel is raised.
							mRunningData.devIdx = (byte)(FenvoVel.PubData.deviceNum - 1);
							mRunningData.bSwNextChannel = true;
						}

						FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, mRunningData.devIdx, FenvoVel.SW_CMD_TYPE.SW_CH);
					}
					break;
				case 8:   //还原下一个配置号
					if (bIsLastCh) {
						// Goes to the next pressure point while one remains. For example, with
						// presNum 3, presIdx 1 becomes 2 and step 7 follows, while presIdx 2 moves
						// on to the next plan.
						if ((mRunningData.presIdx + 1) < FenvoVel.PubData.Calib.presNum[mRunningData.planIdx]) { //下一压力点
							mRunningData.presIdx++;
							mRunningData.curStep = 7;  //转到相同计划ID下一个有效的通道
						} else {  //当前计划已完成，转下一计划
							// Plans with no valid channels are skipped. If the search runs past
							// the last plan, pressure calibration ends through TaskGotoNextStep.
							if ((mRunningData.planIdx + 1) < FenvoVel.PubData.CALIB_PLAN_NUM) {  //是否还有新计划
								while (true) {
									mRunningData.planIdx++;
									if (mRunningData.planIdx >= FenvoVel.PubData.CALIB_PLAN_NUM) {  //所有计划都校准完成
										TaskGotoNextStep();
										break;
									} else if (this.TaskGetValidNum(FenvoVel.PubData.deviceNum, mRunningData.planIdx) > 0) {
										mRunningData.presIdx = 0;
										mRunningData.curStep = 7;  //需要校准,则转到相同计划ID下一个有效的通道
										break;
									}
								}
							} else {
								TaskGotoNextStep();
							}
						}
					} else {   //切换下一个通道
						while (mRunningData.devIdx < FenvoVel.PubData.deviceNum) {
							if (FenvoVel.PubData.DeviceData.select[mRunningData.devIdx] && FenvoVel.PubData.DeviceData.planID[mRunningData.devIdx] == mRunningData.planIdx) {
								UpdateDataTable(mRunningData.devIdx, "calibPres", "T" + (mRunningData.tempIdx + 1) + "P" + (mRunningData.presIdx + 1) + "正在执行...");
								// Both clocks restart for each channel, so a channel reached later
								// does not count time that passed on earlier channels.
								mRunningData.lastLogTimestamp = FenvoVel.Common.GetTimeStampSeconds();  //初始化每个通道的最后记录时间，有可能比其他通道跑的慢
								mRunningData.lastTimestamp = FenvoVel.Common.GetTimeStampSeconds();
								break;
							} else {
								mRunningData.devIdx++;
							}
						}

						if (mRunningData.devIdx >= FenvoVel.PubData.deviceNum) {
							mRunningData.devIdx = (byte)(FenvoVel.PubData.deviceNum - 1);
							mRunningData.bSwNextChannel = true;
						}

						FenvoVel.CtrlBoard.SwitchDevChannel(FenvoVel.PubData.DevUart.ctrlBoard, FenvoVel.PubData.DevType.ctrlBoard, mRunningData.devIdx, FenvoVel.SW_CMD_TYPE.SW_CH);
					}
					break;
				default:
					break;
			}
		}
	}

}
