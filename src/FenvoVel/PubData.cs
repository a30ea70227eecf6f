/*
 * Shared static state and lookup helpers: nested static classes hold settings, point tables,
 * progress flags and per-device arrays that the rest of the program reads and writes in place.
 * Array lengths come from the count fields near the top, which each nested class reads once when
 * it is first used. The unit helpers map a selector index to a HART unit code, and a code back to
 * an index or a label. PresUnitConvert converts values between units by way of pascals, using
 * mCoeffOther2Pa together with Param.density, Param.height and Param.flowCoeff. The remaining
 * helpers map small codes to display labels and return an empty string for codes outside their
 * tables.
 */
using System;

namespace FenvoVel
{
    /// <summary>
    /// Every field and helper here is static, so each value is a single program-wide copy reached
    /// as PubData.Name. The nested non-static classes (Convert, CalibReportData, CalibDetails,
    /// CalibData, UserCalibP, UserCalibA, RunningData, CalibInfo) are the parts that get
    /// instantiated, and each instance owns its own arrays.
    /// </summary>
    public class PubData
    {
        /// <summary>
        /// All six switches start false. They are mutable static fields rather than constants, so
        /// code can change them at run time.
        /// </summary>
        public static class DebugEn
        {
            public static bool bLicense = false;
            public static bool bAmmeter = false;
            public static bool bCtrlBoard = false;
            public static bool bHart = false;
            public static bool bPresGen = false;
            public static bool bTempBox = false;
        }

        public static byte MFR_ZENTANIA_ID = 248;

        /// <summary>
        /// Length of every per-device array in DeviceData, so a device slot index must lie in
        /// 0..127. Those arrays are sized when DeviceData is first used, and changing this field
        /// afterwards does not resize them.
        /// </summary>
        public static byte DEVICE_MAX_NUM = 128;

        //沿温 7 点
        public static byte CALIB_TEMP_NUM = 7;

        //20 点
        public static byte CALIB_CURRENT_NUM = 20;

        //21 点
        public const byte CALIB_PRES_NUM = 21;

        /// <summary>
        /// Sets the length of press and collect in every new UserCalibP, so UserCalibP.pNum has
        /// room for at most 15 points.
        /// </summary>
        public static byte USER_TRIM_P_MAX_NUM = 15;

        /// <summary>
        /// Sets the length of UserCalibA's arrays and is also its default aNum. The UserCalibA
        /// constructor writes indexes 0 to 4, so any value below 5 makes construction throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static byte USER_TRIM_A_MAX_NUM = 5;

        //差压
        public const byte SENSOR_D_B = 0;
        /// <summary>
        /// Codes 0 to 3 give the gauge-pressure labels and codes 4 to 7 the absolute-pressure
        /// labels for the same four sensor kinds, as GetSensorTypeStr shows. These are const
        /// because GetSensorTypeStr uses them as switch case labels, and C# only allows constants
        /// there.
        /// </summary>
        public const byte SENSOR_K_B = 1;
        public const byte SENSOR_C_B = 2;
        public const byte SENSOR_EH_B = 3;
        //绝压
        public const byte SENSOR_D_A = 4;
        public const byte SENSOR_K_A = 5;
        public const byte SENSOR_C_A = 6;
        public const byte SENSOR_EH_A = 7;

        public static int CALIB_T_COEFF = 100;

        public static int CALIB_P_COEFF = 1000;

        public static int CALIB_A_COEFF = 10000;

        /// <summary>
        /// Length of both FactoryParam.testPoint and FactoryParam.current, so one index 0..4 can
        /// address either array.
        /// </summary>
        public static int FACTORY_TEST_POINT_NUM = 5;

        /// <summary>
        /// Number of plans. It sizes every per-plan array in Param, Calib and Test, so any plan
        /// index into those arrays must be 0..4. The arrays keep the length they were given at
        /// first use even if this field changes later.
        /// </summary>
        public static int CALIB_PLAN_NUM = 5;

        /// <summary>
        /// Progress codes stored in CalibProgress's status bytes. The numbers do not follow step
        /// order (WAIT 1, DONE 2, DOING 3), so compare them with == rather than by size. UNSELECT
        /// is 0, which is also what a new byte array holds, so CalibProgress's per-temperature
        /// arrays start out unselected.
        /// </summary>
        public static byte CALIB_PROGRESS_UNSELECT = 0;
        public static byte CALIB_PROGRESS_WAIT = 1;
        public static byte CALIB_PROGRESS_DOING = 3;
        public static byte CALIB_PROGRESS_DONE = 2;

        // Combo box indexes of the factory test page, in the order of its item lists.
        public enum UnitTable { UNIT_PA, UNIT_KPA }
        public enum FunctableTable { FUNCTION_LINEAR }
        public enum DisplayTable { DISPLAY_ACUAL_VALUE }
        public enum DotTable { DOT_0, DOT_1, DOT_2, DOT_3 }
        public enum AlarmTable { ALARM_MODE_22DOT5MA }
        public enum FuncTable { FUNC_DISABLE }
        /// <summary>
        /// The two members line up by position with the first two entries of GetDeviationValue's
        /// table, 0.00035 and 0.0005.
        /// </summary>
        public enum FactoryTable { FACTORY_MAX_DEVITION_0035, FACTORY_MAX_DEVITION_005 }

        // Valve pattern passed as presMode to CtrlBoard.SwitchValveMode; 0 closes the valves.
        public enum ValveMode { calib = 0 }

        // Status bar columns of UpdateStatusBar.
        public static class STATUS_COLUMN
        {
            public const int UART_2 = 4;
        }

        /// <summary>
        /// These unit codes are static int rather than const, so they cannot be switch case labels
        /// and are compared with ==, as the unit helpers do. Every value fits in a byte (the
        /// largest is 241), which the (byte) casts in the lookup tables rely on.
        /// </summary>
        public static class HartUnit
        {
            public static int UNIT_Pa = 11;
            public static int UNIT_kPa = 12;
            public static int UNIT_MPa = 237;
            public static int UNIT_psi = 6;
            public static int UNIT_bar = 7;
            public static int UNIT_mbar = 8;
            public static int UNIT_torr = 13;
            public static int UNIT_ATM = 14;
            public static int UNIT_InH2O = 1;
            public static int UNIT_InHg = 2;
            public static int UNIT_FtH2O = 3;
            public static int UNIT_mmH2O = 4;
            public static int UNIT_mmHg = 5;
            public static int UNIT_mH2O = 240;
            public static int UNIT_mHg = 241;
            public static int UNIT_g_cm2 = 9;
            public static int UNIT_kg_cm2 = 10;
            public static int UNIT_m = 45;
            public static int UNIT_cm = 48;
            public static int UNIT_mm = 49;
            public static int UNIT_g_cm3 = 91;
            public static int UNIT_kg_m3 = 92;
            public static int UNIT_m3_h = 19;
        }

        /// <summary>
        /// Maps a selector index to its unit code by position; for example, index 2 gives UNIT_MPa,
        /// 237. A negative index returns 0, a code no table entry uses. An index of 23 or more
        /// passes the check below and throws IndexOutOfRangeException.
        /// </summary>
        public static byte GetUnitValue(int selectIdx)
        {
            // Same 23 HART unit codes, in the same order, as the tables in GetUnitSelectIdx and
            // GetUnitString; the position is the unit selector index. Reordering one table without
            // the others breaks the round trip from index to code and back.
            byte[] unitVal = new byte[]{
                (byte)HartUnit.UNIT_Pa, (byte)HartUnit.UNIT_kPa, (byte)HartUnit.UNIT_MPa, (byte)HartUnit.UNIT_psi, (byte)HartUnit.UNIT_bar,
                (byte)HartUnit.UNIT_mbar, (byte)HartUnit.UNIT_torr, (byte)HartUnit.UNIT_ATM, (byte)HartUnit.UNIT_InH2O, (byte)HartUnit.UNIT_InHg,
                (byte)HartUnit.UNIT_FtH2O, (byte)HartUnit.UNIT_mmH2O, (byte)HartUnit.UNIT_mmHg, (byte)HartUnit.UNIT_mH2O, (byte)HartUnit.UNIT_mHg,
                (byte)HartUnit.UNIT_g_cm2, (byte)HartUnit.UNIT_kg_cm2, (byte)HartUnit.UNIT_m, (byte)HartUnit.UNIT_cm, (byte)HartUnit.UNIT_mm,
                (byte)HartUnit.UNIT_g_cm3, (byte)HartUnit.UNIT_kg_m3, (byte)HartUnit.UNIT_m3_h,
            };
            if (0 <= selectIdx)
            {
                return unitVal[selectIdx];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Inverse of GetUnitValue, using a linear search for the code's position; for example, 12
        /// (UNIT_kPa) gives 1. A code that is not in the table also gives 0, the same index as Pa,
        /// so the result cannot tell an unknown code apart from Pa.
        /// </summary>
        public static int GetUnitSelectIdx(byte unitVal)
        {
            byte[] mUnitList = new byte[]{
                (byte)HartUnit.UNIT_Pa, (byte)HartUnit.UNIT_kPa, (byte)HartUnit.UNIT_MPa, (byte)HartUnit.UNIT_psi, (byte)HartUnit.UNIT_bar,
                (byte)HartUnit.UNIT_mbar, (byte)HartUnit.UNIT_torr, (byte)HartUnit.UNIT_ATM, (byte)HartUnit.UNIT_InH2O, (byte)HartUnit.UNIT_InHg,
                (byte)HartUnit.UNIT_FtH2O, (byte)HartUnit.UNIT_mmH2O, (byte)HartUnit.UNIT_mmHg, (byte)HartUnit.UNIT_mH2O, (byte)HartUnit.UNIT_mHg,
                (byte)HartUnit.UNIT_g_cm2, (byte)HartUnit.UNIT_kg_cm2, (byte)HartUnit.UNIT_m, (byte)HartUnit.UNIT_cm, (byte)HartUnit.UNIT_mm,
                (byte)HartUnit.UNIT_g_cm3, (byte)HartUnit.UNIT_kg_m3, (byte)HartUnit.UNIT_m3_h,
            };
            // Starting at 0 is what makes an unknown code fall back to the first entry, Pa.
            int idx = 0;
            for (int i = 0; i < mUnitList.Length; i++)
            {
                if (mUnitList[i] == unitVal)
                {
                    idx = i;
                    // Keeps the first match. The table holds no duplicate codes, so there is only
                    // ever one.
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Finds the code's position in u8Unit and returns the label at the same position in
        /// unitStr, so both arrays must keep the same order and the same length of 23. For example,
        /// 237 is at position 2 and gives "MPa". An unknown code returns the empty string, not
        /// null.
        /// </summary>
        public static string GetUnitString(byte unitVal)
        {
            byte[] u8Unit = new byte[]{
                (byte)HartUnit.UNIT_Pa, (byte)HartUnit.UNIT_kPa, (byte)HartUnit.UNIT_MPa, (byte)HartUnit.UNIT_psi, (byte)HartUnit.UNIT_bar,
                (byte)HartUnit.UNIT_mbar, (byte)HartUnit.UNIT_torr, (byte)HartUnit.UNIT_ATM, (byte)HartUnit.UNIT_InH2O, (byte)HartUnit.UNIT_InHg,
                (byte)HartUnit.UNIT_FtH2O, (byte)HartUnit.UNIT_mmH2O, (byte)HartUnit.UNIT_mmHg, (byte)HartUnit.UNIT_mH2O, (byte)HartUnit.UNIT_mHg,
                (byte)HartUnit.UNIT_g_cm2, (byte)HartUnit.UNIT_kg_cm2, (byte)HartUnit.UNIT_m, (byte)HartUnit.UNIT_cm, (byte)HartUnit.UNIT_mm,
                (byte)HartUnit.UNIT_g_cm3, (byte)HartUnit.UNIT_kg_m3, (byte)HartUnit.UNIT_m3_h,
            };
            string[] unitStr = new string[]{
                "Pa","kPa","MPa","psi","bar","mbar","Torr","atm","inH2O","inHg","ftH2O","mmH2O","mmHg","mH2O","mHg",
                "g/cm2","kg/cm2","m","cm","mm","g/cm3","kg/m3","m3/h"
            };
            string unitString = "";
            for (int i = 0; i < u8Unit.Length; i++)
            {
                if (u8Unit[i] == unitVal)
                {
                    unitString = unitStr[i];
                    break;
                }
            }
            return unitString;
        }

        /// <summary>
        /// Pairs a unit code with the factor that turns one of that unit into pascals. Inside
        /// PubData this nested name hides System.Convert from the using directive, so a call such
        /// as Convert.ToInt32 written here would resolve to this class and fail to compile; write
        /// System.Convert instead.
        /// </summary>
        public class Convert
        {
            public int unit;
            public double fCoeff;
        }

        /// <summary>
        /// Factors for PresUnitConvert, searched linearly by unit code. Pa has no entry because
        /// PresUnitConvert skips the lookup for it. For the length, density and m3/h units the
        /// factor is only part of the formula, since PresUnitConvert also applies Param.density,
        /// Param.height or Param.flowCoeff.
        /// </summary>
        public static Convert[] mCoeffOther2Pa =
        {
            new Convert{ unit = HartUnit.UNIT_kPa, fCoeff = 1000.0 },
            new Convert{ unit = HartUnit.UNIT_MPa, fCoeff = 1000000.0 },
            new Convert{ unit = HartUnit.UNIT_psi, fCoeff = 6894.757 },
            new Convert{ unit = HartUnit.UNIT_bar, fCoeff = 100000.0 },
            new Convert{ unit = HartUnit.UNIT_mbar, fCoeff = 100.0 },
            new Convert{ unit = HartUnit.UNIT_torr, fCoeff = 133.322 },
            new Convert{ unit = HartUnit.UNIT_ATM, fCoeff = 101324.9966 },
            new Convert{ unit = HartUnit.UNIT_InH2O, fCoeff = 248.92 },
            new Convert{ unit = HartUnit.UNIT_InHg, fCoeff = 3382.8228 },
            new Convert{ unit = HartUnit.UNIT_FtH2O, fCoeff = 2987.04 },
            new Convert{ unit = HartUnit.UNIT_mmH2O, fCoeff = 9.8 },
            new Convert{ unit = HartUnit.UNIT_mmHg, fCoeff = 133.182 },
            new Convert{ unit = HartUnit.UNIT_mH2O, fCoeff = 9800.0 },
            new Convert{ unit = HartUnit.UNIT_mHg, fCoeff = 133182.0 },
            new Convert{ unit = HartUnit.UNIT_g_cm2, fCoeff = 98.0 },
            new Convert{ unit = HartUnit.UNIT_kg_cm2, fCoeff = 98000.0 },
            new Convert{ unit = HartUnit.UNIT_m, fCoeff = 9800.0 },
            new Convert{ unit = HartUnit.UNIT_cm, fCoeff = 98.0 },
            new Convert{ unit = HartUnit.UNIT_mm, fCoeff = 9.8 },
            new Convert{ unit = HartUnit.UNIT_g_cm3, fCoeff = 9800.0 },
            new Convert{ unit = HartUnit.UNIT_kg_m3, fCoeff = 9.8 },
            new Convert{ unit = HartUnit.UNIT_m3_h, fCoeff = 1.0 },
        };

        /// <summary>
        /// Converts in two steps: the first block turns the source value into Pa and the second
        /// turns Pa into the target unit, so one factor table covers every pair of units. For
        /// example, 1 bar to kPa gives 1 × 100000 = 100000 Pa, then 100000 / 1000 = 100 kPa. The
        /// arithmetic is done in double and cast back to float. The level, density and flow units
        /// read Param, so Param must be set before such values are converted.
        /// </summary>
        public static float PresUnitConvert(float fRawValue, int srcUnit, int dstUnit)
        {
            float fValue = fRawValue;
            // Equal units return the input untouched, so the level and flow formulas never run for
            // a no-op conversion.
            if (srcUnit == dstUnit)
            {
                return fValue;
            }
            // A Pa source is already in pascals. A source code that the loop does not find also
            // passes through unchanged, as if it were Pa.
            if (srcUnit != HartUnit.UNIT_Pa)
            {
                for (int i = 0; i < mCoeffOther2Pa.Length; i++)
                {
                    if (srcUnit == mCoeffOther2Pa[i].unit)
                    {
                        // Level units are also scaled by density: with density 1.0, 2 m gives 2 ×
                        // 9800 × 1 = 19600 Pa. When density is 0 this test fails, the next two
                        // tests cannot match these units, and the else branch applies the factor
                        // alone.
                        if ((srcUnit == HartUnit.UNIT_m ||
                             srcUnit == HartUnit.UNIT_cm ||
                             srcUnit == HartUnit.UNIT_mm) && PubData.Param.density != 0d)
                        {
                            fValue = (float)(fRawValue * mCoeffOther2Pa[i].fCoeff * PubData.Param.density);
                        }
                        else if ((srcUnit == HartUnit.UNIT_g_cm3 ||
                                  srcUnit == HartUnit.UNIT_kg_m3) && PubData.Param.height != 0d)
                        {
                            // Density units are scaled by height in the same way. With height 0
                            // they also fall through to the factor alone.
                            fValue = (float)(fRawValue * mCoeffOther2Pa[i].fCoeff * PubData.Param.height);
                        }
                        else if (srcUnit == HartUnit.UNIT_m3_h)
                        {
                            // Flow uses the square law Pa = (Q / flowCoeff)² × density. For
                            // example, Q 2, flowCoeff 1 and density 1000 give 4 × 1000 = 4000 Pa.
                            // When flowCoeff is 0 the value is kept as it is.
                            if (PubData.Param.flowCoeff != 0d)
                            {
                                fValue = (float)(System.Math.Pow((fRawValue / PubData.Param.flowCoeff), 2) * PubData.Param.density);
                            }
                        }
                        else
                        {
                            fValue = (float)(fRawValue * mCoeffOther2Pa[i].fCoeff);
                        }
                        // Stops at the matching entry; each unit code appears once in
                        // mCoeffOther2Pa.
                        break;
                    }
                }
            }
            // The reverse step divides by the same factor, and by density or height where the
            // source step multiplied by them. A factor-only unit therefore converts to Pa and back
            // to its starting value, up to float rounding.
            if (dstUnit != HartUnit.UNIT_Pa)
            {
                for (int i = 0; i < mCoeffOther2Pa.Length; i++)
                {
                    if (dstUnit == mCoeffOther2Pa[i].unit)
                    {
                        if ((dstUnit == HartUnit.UNIT_m ||
                             dstUnit == HartUnit.UNIT_cm ||
                             dstUnit == HartUnit.UNIT_mm) && PubData.Param.density != 0d)
                        {
                            fValue = (float)(fValue / mCoeffOther2Pa[i].fCoeff / PubData.Param.density);
                        }
                        else if ((dstUnit == HartUnit.UNIT_g_cm3 ||
                                  dstUnit == HartUnit.UNIT_kg_m3) && PubData.Param.height != 0d)
                        {
                            fValue = (float)(fValue / mCoeffOther2Pa[i].fCoeff / PubData.Param.height);
                        }
                        else if (dstUnit == HartUnit.UNIT_m3_h)
                        {
                            if (PubData.Param.flowCoeff != 0d)
                            {
                                // Inverse of the square law: Q = flowCoeff × √(Pa / density). With
                                // flowCoeff 1 and density 1000, 4000 Pa gives √4 = 2.
                                fValue = (float)(PubData.Param.flowCoeff * System.Math.Sqrt(fValue / PubData.Param.density));
                            }
                        }
                        else
                        {
                            fValue = (float)(fValue / mCoeffOther2Pa[i].fCoeff);
                        }
                        break;
                    }
                }
            }
            // A target unit found in no entry leaves the value as the source step produced it,
            // which is in pascals.
            return fValue;
        }

        /// <summary>
        /// Only 0x21 gets the first label; every other byte, including unknown types, gets the
        /// second.
        /// </summary>
        public static string GetDeviceTypeStr(byte devType)
        {
            if (0x21 == devType)
            {
                return "VL3051";
            }
            else
            {
                return "VL2051";
            }
        }

        /// <summary>
        /// Maps a SENSOR_* code to its label. Codes above 7 match no case and return the empty
        /// string.
        /// </summary>
        public static string GetSensorTypeStr(byte sensorType)
        {
            string pName = "";

            //差压
            switch (sensorType)
            {
                case PubData.SENSOR_D_B:
                    pName = "单晶硅-表压";
                    break;
                case PubData.SENSOR_K_B:
                    pName = "扩散硅-表压";
                    break;
                case PubData.SENSOR_C_B:
                    pName = "电容-表压";
                    break;
                case PubData.SENSOR_EH_B:
                    pName = "EH数字传感器-表压";
                    break;
                case PubData.SENSOR_D_A:
                    pName = "单晶硅-绝压";
                    break;
                case PubData.SENSOR_K_A:
                    pName = "扩散硅-绝压";
                    break;
                case PubData.SENSOR_C_A:
                    pName = "电容-绝压";
                    break;
                case PubData.SENSOR_EH_A:
                    pName = "EH数字传感器-绝压";
                    break;
            }

            return pName;
        }

        /// <summary>
        /// GetDisplayModeStr, GetDisplayDotStr, GetAlarmModeStr and GetTranCodeStr share one
        /// pattern: the byte indexes a label table, and anything past its end returns the empty
        /// string. A byte cannot be negative, so only the upper bound is checked. For example,
        /// displayMode 3 is past the three labels and gives "".
        /// </summary>
        public static string GetDisplayModeStr(byte displayMode)
        {
            string[] desc = new string[]{
                "PV值", 
                "电流值", 
                "工程量",
            };

            if(displayMode < desc.Length)
            {
                return desc[displayMode];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Each label names a number of decimal places: 0 to 3 each have a label, and 4 or more
        /// gives the empty string.
        /// </summary>
        public static string GetDisplayDotStr(byte dotNum)
        {
            string[] desc = new string[]{
                "不显示小数",
                "1位小数",
                "2位小数",
                "3位小数",
            };

            if (dotNum < desc.Length)
            {
                return desc[dotNum];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Only codes 0 and 1 have labels.
        /// </summary>
        public static string GetAlarmModeStr(byte alarmMode)
        {
            string[] desc = new string[]{
                "高报",
                "低报",
            };

            if (alarmMode < desc.Length)
            {
                return desc[alarmMode];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Codes 0 to 2 have labels. This is a separate table from GetDisplayModeStr, even though
        /// both end with the same label.
        /// </summary>
        public static string GetTranCodeStr(byte codeMode)
        {
            string[] desc = new string[]{
                "线性",
                "开方",
                "工程量",
            };

            if (codeMode < desc.Length)
            {
                return desc[codeMode];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Maps a deviation selector index to an allowed deviation. Indexes 0 to 7 read the table.
        /// Any other index, negative or too large, returns 0.00075, the same value as index 2, so
        /// the result cannot show whether the selection was valid.
        /// </summary>
        public static float GetDeviationValue(int selectIdx)
        {
            float[] deviation = new float[]{
                0.00035f,
                0.0005f,
                0.00075f,
                0.001f,
                0.002f,
                0.004f,
                0.005f,
                0.01f,
            };
            // The upper bound 7 is written out rather than taken from deviation.Length, so it must
            // change whenever the table does.
            if((0 <= selectIdx) && (selectIdx <= 7))
            {
                return deviation[selectIdx];
            }
            else
            {
                return 0.00075f;
            }
        }

        /// <summary>
        /// Only bStartTempbox, bStopTempbox and bCpcVent start true; every other switch starts
        /// false until it is changed.
        /// </summary>
        public static class Option
        {
            //加载后立即写参数
            public static bool wrParams = false;
            //加载后立即砸增益
            public static bool trimGain = false;
            //生成LRV/URV自动进行量程电流校准
            public static bool calibCurrent = false;
            //生成LRV/URV自动进行零点压力校准
            public static bool calibPres = false;
            //自动备份校验点数据
            public static bool dataBackup = false;

            //5.1标定后进行电流测试
            public static bool testCurrent = false;
            //5.1标定后进行压力测试
            public static bool testPres = false;
            //5.1标定后进行测试报告
            public static bool testReport = false;

            //5.5AO线性度补偿
            public static bool delAoLinear = false;

            //5.5去除AO温漂
            public static bool delAoTempComp = false;

            //5.6压力校准度补偿
            public static bool delPressLinear = false;

            //5.6去除压力校准温漂
            public static bool delPressTempComp = false;

            //启动温箱
            public static bool bStartTempbox = true;

            //关闭温箱
            public static bool bStopTempbox = true;

            //压控阀通大气
            public static bool bCpcVent = true;

            //检定完成后回到室温
            public static bool bBackToRoom = false;
        }

        /// <summary>
        /// The fields without an initializer (autoChEn, the channel A and B range values, and the
        /// four tempBox fields without a Def suffix) hold 0 or false until assigned.
        /// tempBoxDelayDef and chipTempDelayDef keep their own defaults alongside them.
        /// </summary>
        public static class Check
        {
            //是否启用多通道
            public static bool autoChEn;

            //量程通道A
            public static float chALRV;
            public static float chAURV;

            //量程通道B
            public static float chBLRV;
            public static float chBURV;

            public static int presCheckNum = 3;
            public static int presInterval = 3;
            public static float pressDeviation = 0.002f;

            public static int tempBoxDelay;
            public static int tempBoxCheckNum;
            public static int tempBoxInterval;
            public static float tempBoxDeviation;
            //温箱过冲
            public static float tempBoxOvershoot = 0.0f;

            //压力精度值来源
            public static string cpcAccuracy = "F3";

            public static int tempBoxDelayDef = 30;

            public static int chipTempDelayDef = 40;
            public static int chipTempCheckNum = 10;
            public static int chipTempInterval = 15;
            public static float chipTempDeviation = 0.2f;

            public static int currentDelay = 6;
            public static int currentCheckNum = 3;
            public static int currentInterval = 3;
            public static int presAdcDelay = 6;
            public static int presAdcCheckNum = 3;
            public static int presAdcInterval = 3;
            public static int senTempDelay = 90;
            public static int senPressDelay = 10;
        }

        /// <summary>
        /// Scalar fields start at 0, false or null. Each array has one entry per plan, indexed
        /// 0..CALIB_PLAN_NUM−1, and is allocated once when Param is first used.
        /// </summary>
        public static class Param
        {
            public static byte unitValue;
            public static int longAddr;
            public static byte displayMode;
            public static byte dotNum;
            public static byte alarmMode;
            public static byte transFun;
            public static byte sensorType;
            public static float damp;
            public static float cutOffPercent;
            public static int serialID;
            public static int SNsuffixLen;

            public static string password;
            public static string tag;
            /// <summary>
            /// height and density are read by PresUnitConvert. While either is 0, its default, the
            /// units that depend on it convert by factor alone.
            /// </summary>
            public static float height;
            public static string snPrefix;
            public static float density;

            //多方案
            public static string[] model = new string[CALIB_PLAN_NUM];
            public static float[] accuracy = new float[CALIB_PLAN_NUM];
            public static float[] URL = new float[CALIB_PLAN_NUM];
            public static float[] LRL = new float[CALIB_PLAN_NUM];
            public static float[] URL_Gain = new float[CALIB_PLAN_NUM];
            public static float[] LRL_Gain = new float[CALIB_PLAN_NUM];
            public static float[] URV = new float[CALIB_PLAN_NUM];
            public static float[] LRV = new float[CALIB_PLAN_NUM];
            public static float[] offset = new float[CALIB_PLAN_NUM];
            public static byte[] ctrlType = new byte[CALIB_PLAN_NUM];
            public static bool[] calibCurrent = new bool[CALIB_PLAN_NUM];

            public static byte filterNum;
            public static float jumpVal;

            public static byte ble;

            public static bool bGenerateSN;
            public static bool bModifyID;

            public static ushort distributor;
            public static ushort expandDevType;

            /// <summary>
            /// Starts at 1 rather than 0, so the flow conversion in PresUnitConvert does its
            /// arithmetic before anything sets this field. At 0 the flow branches leave the value
            /// unchanged.
            /// </summary>
            public static float flowCoeff = 1f;
        }

        /// <summary>
        /// Each array has room for the largest allowed count, while tempNum, currentNum and
        /// presNum[plan] hold separate counts. Nothing here checks those counts against the array
        /// lengths.
        /// </summary>
        public static class Calib
        {
            public static byte tempNum;
            public static byte completeTempNum = 0;
            public static float[] temp = new float[CALIB_TEMP_NUM];

            public static byte currentNum;
            public static float[] current = new float[CALIB_CURRENT_NUM];
            public static float currentUpper;
            public static float currentLower;

            //多方案
            public static byte[] presNum = new byte[CALIB_PLAN_NUM];
            /// <summary>
            /// Indexed [plan, point]: the row is the plan and the column is one of up to 21
            /// pressure points. presNum, presUpper and presLower use the same plan index.
            /// </summary>
            public static float[,] pressure = new float[CALIB_PLAN_NUM, CALIB_PRES_NUM];
            public static float[] presUpper = new float[CALIB_PLAN_NUM];
            public static float[] presLower = new float[CALIB_PLAN_NUM];

            //电流校准时已确定 进入压力校准时不能更改
            public static byte presGain;
        }

        /// <summary>
        /// Same layout as Calib, for the test lists, with tempUpper and tempLower added for the
        /// temperature list.
        /// </summary>
        public static class Test
        {
            public static byte tempNum;
            public static float[] temp = new float[CALIB_TEMP_NUM];
            public static float tempUpper;
            public static float tempLower;

            public static byte currentNum;
            public static float[] current = new float[CALIB_CURRENT_NUM];
            public static float currentUpper;
            public static float currentLower;

            //多方案
            public static byte[] presNum = new byte[CALIB_PLAN_NUM];
            public static float[,] pressure = new float[CALIB_PLAN_NUM, CALIB_PRES_NUM];
            public static float[] presUpper = new float[CALIB_PLAN_NUM];
            public static float[] presLower = new float[CALIB_PLAN_NUM];
        }

        /// <summary>
        /// Each stage has a status byte holding a CALIB_PROGRESS_* code plus a start and an end
        /// uint. The per-temperature arrays have CALIB_TEMP_NUM (7) entries, so calibTempIdx and
        /// testTempIdx must stay below 7 when used to index them.
        /// </summary>
        public static class CalibProgress
        {
            /// <summary>
            /// Set to UNSELECT explicitly; the per-temperature arrays get the same value
            /// implicitly, because new byte arrays are zeroed and UNSELECT is 0.
            /// </summary>
            public static byte calcGain = CALIB_PROGRESS_UNSELECT;
            public static uint calcGainStart;
            public static uint calcGainEnd;

            public static byte writeParam = CALIB_PROGRESS_UNSELECT;
            public static uint writeParamStart;
            public static uint writeParamEnd;

            //校准温度索引
            public static byte calibTempIdx = 0;
            public static byte[] calibCurrent = new byte[CALIB_TEMP_NUM];
            public static uint[] calibCurrentStart = new uint[CALIB_TEMP_NUM];
            public static uint[] calibCurrentEnd = new uint[CALIB_TEMP_NUM];
            public static byte[] calibPress = new byte[CALIB_TEMP_NUM];
            public static uint[] calibPressStart = new uint[CALIB_TEMP_NUM];
            public static uint[] calibPressEnd = new uint[CALIB_TEMP_NUM];

            public static byte writeCalib = CALIB_PROGRESS_UNSELECT;
            public static uint writeCalibStart;
            public static uint writeCalibEnd;

            public static byte dataBackup = CALIB_PROGRESS_UNSELECT;
            public static uint dataBackupStart;
            public static uint dataBackupEnd;

            public static byte testTempIdx = 0;
            public static byte[] testCurrent = new byte[CALIB_TEMP_NUM];
            public static uint[] testCurrentStart = new uint[CALIB_TEMP_NUM];
            public static uint[] testCurrentEnd = new uint[CALIB_TEMP_NUM];
            public static byte[] testPress = new byte[CALIB_TEMP_NUM];
            public static uint[] testPressStart = new uint[CALIB_TEMP_NUM];
            public static uint[] testPressEnd = new uint[CALIB_TEMP_NUM];
        }

        /// <summary>
        /// Scalar fields start at 0, false or null. Only the two test arrays are allocated here.
        /// </summary>
        public static class FactoryParam
        {
            public static byte unit;
            public static float URL;
            public static float LRL;
            public static float URV;
            public static float LRV;
            public static byte funCode;
            public static byte displayMode;
            public static byte dotNum;
            public static byte alarmMode;
            public static float density;
            public static float height;
            public static float damp;
            public static byte filter;
            public static float jumpVal;
            public static string tag;
            public static string longTag;
            public static string msg;
            public static string desc;
            public static string date;
            public static byte writeProtect;

            public static float testURV;
            public static float testLRV;

            public static float[] testPoint = new float[FACTORY_TEST_POINT_NUM];
            public static float[] current = new float[FACTORY_TEST_POINT_NUM];

            public static bool pressTest;
            public static bool writeParam;

            public static bool pvZero;
            public static bool trim4mA;
            public static bool trim20mA;

            public static bool trimLower;
            public static bool trimLRL;
            public static float trimLowerVal;
            public static bool trimUpper;
            public static bool trimURL;
            public static float trimUpperVal;

            public static float requiredAccuracy;
            public static int retryNum;
            
            public static string templatePath;
        }

        /// <summary>
        /// Parallel arrays with one slot per device: index i refers to the same device in every
        /// array, so adding or clearing a device means touching each array at that index. Value
        /// arrays start at 0 or false, and string arrays start at null.
        /// </summary>
        public static class DeviceData
        {
            public static bool[] select = new bool[DEVICE_MAX_NUM];
            public static bool[] online = new bool[DEVICE_MAX_NUM];
            public static byte[] planID = new byte[DEVICE_MAX_NUM];
            public static byte[] mfrID = new byte[DEVICE_MAX_NUM];
            public static byte[] devTypeID = new byte[DEVICE_MAX_NUM];
            public static byte[] identifyID = new byte[DEVICE_MAX_NUM];
            public static short[] gain = new short[DEVICE_MAX_NUM];
            /// <summary>
            /// A jagged array: the outer array holds only references, so each element is null until
            /// the static constructor below fills it.
            /// </summary>
            public static byte[][] longAddr = new byte[DEVICE_MAX_NUM][];
            public static byte[] devUnit = new byte[DEVICE_MAX_NUM];
            public static byte[] unitBackup = new byte[DEVICE_MAX_NUM];
            public static float[] URVBackup = new float[DEVICE_MAX_NUM];
            public static float[] LRVBackup = new float[DEVICE_MAX_NUM];
            public static string[] deviceSN = new string[DEVICE_MAX_NUM];
            public static string[] tag = new string[DEVICE_MAX_NUM];
            public static string[] userSN = new string[DEVICE_MAX_NUM];
            public static string[] boardSN = new string[DEVICE_MAX_NUM];
            public static int[] refmV = new int[DEVICE_MAX_NUM];

            /// <summary>
            /// Runs once, before DeviceData is first used, and gives each of the 128 slots its own
            /// 5-byte buffer, so code can write longAddr[i][k] without a null check. Nothing here
            /// stops a slot from being replaced by a buffer of a different length.
            /// </summary>
            static DeviceData()
            {
                for (int i = 0; i < longAddr.Length; i++)
                {
                    longAddr[i] = new byte[5];
                }
            }
        }

        /// <summary>
        /// Declares its arrays but allocates none of them, so the code that fills a report must
        /// create each array, with the sizes given in the field comments, before writing to it.
        /// </summary>
        public class CalibReportData
        {
            //压力模块数量
            public int mDeviceNum;
            //是否校准压力 false=不校准
            public bool bPressCalib;
            //是否校准电流 false=不校准
            public bool bCurrentCalib;
            //是否进行压力示值误差检定 false=不检定
            public bool bPressTest;
            //是否进行电流示值误差检定 false=不检定
            public bool bCurrentTest;

            /// <summary>
            /// Neither array has a fixed length here; the code that creates them decides it.
            /// </summary>
            public bool[] bChSelect;
            public int[] mConfigId;

            //Cnt Index 0~5  校准温度点数
            public int mCalibTempNum;
            //是否为室温
            public bool bCalibTempRoom;
            //校准温度  0:通道A  1:通道B
            public float[] mCalibTemps;
            //Cnt Index 0~5  校准压力点数
            public int[] mCalibPressNum;
            //标定压力
            public float[,] mCalibPress;
            //mCalibPAD 传感器芯片码值  导出：多通道
            //导出2扩散硅0x009A0000
            public int[, ,] mCalibPAD;

            //Cnt Index 0~6  温度检定点数
            public int mTestTempNum;
            //是否为室温
            public bool bTestTempRoom;
            //检定温度 0:通道A  1:通道B
            public float[] mTestTemps;
            //Cnt Index 0~5  压力检定点数
            public int[] mTestPressNum;
            //检定压力
            public float[,] mTestPress;

            //误差 mDeviation CH0~1  TempIndex 0~6 testPresIndex 0~5  导出：多通道
            public float[, ,] mDeviation;
            //实测压力  mReadPress CH0~1 TestPresIndex 0~5  导出：多通道
            public float[,] mReadPress;
            //压力偏差
            public float[, ,] mPressDeviation;

            //Cnt Index 0~1  检定电流点数
            public int mTestCurrentNum;
            //检定电流
            public float[] mTestCurrent;
            //mCurrentDeviation index CH0~1  TempIndex 0~6  CurrentIndex 0~1
            public float[, ,] mCurrentDeviation;
        }

        //文件纠错时，需要
        public class CalibDetails
        {
            public string filePath;
            public bool bCalibMode;
            public bool bCalibTempRoom = false;
            public int calibTempNum = 0;
            public float[] calibTemps = new float[CALIB_TEMP_NUM];
            public int[] calibTAD = new int[CALIB_TEMP_NUM];
            public int calibPressNum = 0;
            public float[] calibPress = new float[CALIB_PRES_NUM];
            /// <summary>
            /// Rows have the same count as calibTemps and calibTAD (7), and columns the same count
            /// as calibPress (21).
            /// </summary>
            public int[,] calibPAD = new int[CALIB_TEMP_NUM, CALIB_PRES_NUM];
        }

        /// <summary>
        /// Each new instance allocates its own arrays in the constructor. Rows are by temperature
        /// index (7), and columns by pressure point (21) or current point (20).
        /// </summary>
        public class CalibData
        {
            public int[] calibSenTempAdc;
            public int[,] calibPresAdc;
            public int[] calibChipTemp;
            public float[,] calibCurrent;

            public float[,] testP2A;    //根据校准结果计算的输出值更新压力测试表中压力测试点对应的输出电流 计算误差用到

            public CalibData()
            {
                calibSenTempAdc = new int[CALIB_TEMP_NUM];
                calibChipTemp = new int[CALIB_TEMP_NUM];
                calibCurrent = new float[CALIB_TEMP_NUM, CALIB_CURRENT_NUM];
                calibPresAdc = new int[CALIB_TEMP_NUM, CALIB_PRES_NUM];
                testP2A = new float[CALIB_TEMP_NUM, CALIB_PRES_NUM];
            }
        }

        /// <summary>
        /// pNum starts at 0 and can reach at most 15, the length of press and collect. lower and
        /// upper start at 0.
        /// </summary>
        public class UserCalibP
        {
            public byte pNum = 0;
            public float lower = 0f;
            public float upper = 0f;
            public float[] press = new float[USER_TRIM_P_MAX_NUM];
            public float[] collect = new float[USER_TRIM_P_MAX_NUM];
        }

        /// <summary>
        /// The defaults are five set points, 4, 8, 12, 16 and 20, spaced 4 apart, and aNum starts
        /// at 5 to cover all of them.
        /// </summary>
        public class UserCalibA
        {
            public byte aNum = USER_TRIM_A_MAX_NUM;
            public float[] calibVal = new float[USER_TRIM_A_MAX_NUM];
            public float[] actual = new float[USER_TRIM_A_MAX_NUM];

            public UserCalibA()
            {
                calibVal[0] = 4f;
                calibVal[1] = 8f;
                calibVal[2] = 12f;
                calibVal[3] = 16f;
                calibVal[4] = 20f;
            }
        }

        /// <summary>
        /// Mutable state of one run, held per instance. The array fields (presZeroAdc, presSpanAdc,
        /// presGain, reportPath, testReportPath) are not allocated here and stay null until
        /// assigned. Index fields such as planIdx, devIdx, tempIdx, currentIdx and presIdx must
        /// stay within the lengths of the arrays they are used to index.
        /// </summary>
        public class RunningData
        {
            public int curState;          //工作流程状态机当前状态
            
            public int curTask;           //当前执行任务

            public int curStep;           //当前任务步骤

            public bool inCalibMode;      //true=校准模式进行中 false=校准模式已退出 正在采集数据
            
            public bool bSwNextChannel;   //通道已切换下一个

            public bool bSkipWait;
            
            public bool bScanned;
            
            public bool bLoadFromFile;

            public int errCount;

            public byte planIdx;

            public byte devIdx;
            
            public byte tempIdx;      //温度索引
            
            public byte currentIdx;   //电流索引
            
            public byte presIdx;      //压力索引
            
            public int steadyCnt;     //稳定判断计数

            public uint lastLogTimestamp;
            
            public uint lastTimestamp;
            
            public float lastValue;

            public uint pauseTimestamp;  //暂停时间戳

            public uint tempSetTimestamp;    //温箱温度已设定时间戳

            public uint currentSetTimestamp; //电流已设定时间戳

            public bool tempBoxSteady;

            //芯片温度基本稳定
            public bool chipTempSteady;

            //压力已稳定
            public bool presSteady;

            public bool senTempSteady;

            public bool senPressSteady;
            
            public bool bPresManualCtrl;
            
            public bool bTempManualCtrl;
            
            public bool bAmmeterManualCtrl;

            public bool bWaitUserConfirm;

            public bool bUserConfirmed;

            //压力发生器读值
            public float cpcPres;

            //温箱读值
            public float tempBoxTemp;

            //智能数字功率计读值
            public float ammeterAo;

            public int presAdc;

            public int senTempAdc;

            public int chipTempRaw;

            public ushort currentDac;

            //所有变送器平均值

            public float meterPres;
            
            public float meterAo;
            
            public float sensorTemp;
            
            public float chipTemp;

            //current direction
            public int direction;

            public int lastValveState;

            //电流值已稳定
            public bool currentSteady;
            
            public int totalCnt;

            //校准所得数据
            
            public int[] presZeroAdc;
            
            public int[] presSpanAdc;
            
            public short[] presGain;
            
            public int rawChipTempAvg;
            
            public int TAdcAvg;
            
            public int PAdcAvg;
            
            public float senTempAvg;
            
            public float senPressAvg;
            
            public float AoAvg;
            
            public float currentAvg;
            
            public float precisionAvg;
            
            public float pressAvg;//PA
            
            public string fileDir;
            
            public string databasePath;
            
            public string[] reportPath;
            
            public string[] testReportPath;
            
            public int retryNum;

            public uint lastErrorTime = 0;
        }

        /// <summary>
        /// pad and press are not allocated here. pNum is a separate count that the code does not
        /// tie to their lengths.
        /// </summary>
        public class CalibInfo
        {
            public int tad;
            public int pNum;
            public int[] pad;
            public float[] press;
        }

        public static class DevType
        {
            public static int presGen;
            public static int tempBox;
            public static int ammeter;
            public static int ctrlBoard;
            public static int cpc6050ch;
        }

        /// <summary>
        /// Each reference starts null and must be assigned before a member is called on it.
        /// </summary>
        public static class DevUart
        {
            public static Uart presGen;
            public static Uart tempBox;
            public static Uart ammeter;
            public static Uart ctrlBoard;
            public static Uart device;
        }

        /// <summary>
        /// Per-stage integer counters, all 0 until assigned.
        /// </summary>
        public static class Seconds
        {
            public static int scan;
            public static int wrParams;
            public static int trimGain;
            public static int calib;
            public static int calibTempBox;
            public static int calibChipTemp;
            public static int calibSenTemp;
            public static int saveCalibData;
            public static int backup;
            public static int test;
            public static int testTempBox;
            public static int testChipTemp;
            public static int testSenTemp;
            public static int backToRoom;
        }

        /// <summary>
        /// Offsets of the values in a response. The first six are 4 apart (0 to 20), then the gaps
        /// shrink to 2 (24, 26, 28), so an offset changed here must still fit the spacing of its
        /// neighbours.
        /// </summary>
        public static class HartCmd
        {
            public static int CHIP_TEMP_OFFSET = 0;           //芯片温度
            public static int SEN_TEMP_OFFSET = 4;            //温度传感器温度
            public static int SEN_TEMP_AD_OFFSET = 8;            //温度传感器温度
            public static int PRESSURE_OFFSET = 12;           //差压
            public static int PRESSURE_AD_OFFSET = 16;            //差压 ADC值
            public static int CURRENT_OFFSET = 20;            //采样电流值
            public static int CURRENT_DAC_OFFSET = 24;            //采样电流值 DAC输出值
            public static int PRESS_GAIN_OFFSET = 26;             //压力增益档位
            public static int REF_MV_OFFSET = 28;
        }

        public static byte u8RespCode1 = 0;
        public static byte u8RespCode2 = 0;
        /// <summary>
        /// 12 is the midpoint of the 4 to 20 span of UserCalibA's default set points.
        /// </summary>
        public static float referCurrent = 12.0f;
        //仪器数量
        public static int deviceNum = 0;

        //压控阀是否使能
        public static bool bValveEn = false;
    }
}
