/*
 * Shared static tables and types for the VLink form. They hold Chinese display labels for task
 * steps, device, calibration and test parameters, result-table columns and test-log columns. The
 * file also holds byte buffers and calibration arrays sized by PubData constants, file names and
 * addresses for self-upgrade, and delegate signatures for log, message box, table, status-bar and
 * title updates. All of these are static, so every VLink instance reads and writes the same
 * arrays. TestReportInfo is a separate plain holder for the settings and readings of one test
 * report.
 */
using FenvoVel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        /// <summary>
        /// The show parameter defaults to true, so callers may pass only the log text.
        /// </summary>
        public delegate void AppendLogDelegate(string logStr, bool show = true);
        /// <summary>
        /// Ten step labels in run order, ending with the completion label.
        /// </summary>
        static string[] mTaskName =
            {"[进入校准模式]", "[调整增益]", "[写入参数]", "[校准]", "[保存校准]", "[数据备份]", "[测试]", "[输出报告]", "[回常温]", "[完成]"};
        /// <summary>
        /// Raw parameter byte buffer of fixed length 100.
        /// </summary>
        private static byte[] mParamBuf = new byte[100];

        /// <summary>
        /// Twenty-seven parameter names; the last two, ReportPath and TestReportPath, are
        /// report-path keys rather than device settings.
        /// </summary>
        public static string[] mDevParam =
        {
            "识别号", "厂家ID", "类型ID", "设备ID", "传感器类型", "变送器序列号", "位号",
            "单位", "传感器上限","传感器下限", "变送器上限", "变送器下限", "增益上限", "增益下限", "增益", "显示模式",
            "显示精度", "报警电流", "输出方式", "小信号切除", "阻尼时间", "密度", "容器高度", "滤波个数", "快速反应门限"
            ,"ReportPath","TestReportPath"
        };

        /// <summary>
        /// The layout is 51 entries: temperature count at index 0 with points at 1 to 7, current
        /// count at 8 with points at 9 to 28, and pressure count at 29 with points at 30 to 50. The
        /// trailing comma is legal in C# and adds no entry.
        /// </summary>
        public static string[] mCalibParam =
        {
            "温度校准点数", "温度校准点1", "温度校准点2",
            "温度校准点3", "温度校准点4", "温度校准点5",
			"温度校准点6", "温度校准点7",
            "电流校准点数", "电流校准点1", "电流校准点2", "电流校准点3", "电流校准点4",
            "电流校准点5", "电流校准点6", "电流校准点7", "电流校准点8", "电流校准点9", "电流校准点10",
            "电流校准点11","电流校准点12", "电流校准点13", "电流校准点14", "电流校准点15", "电流校准点16",
            "电流校准点17", "电流校准点18", "电流校准点19", "电流校准点20", "压力校准点数", "压力校准点1",
            "压力校准点2", "压力校准点3", "压力校准点4", "压力校准点5",
			"压力校准点6", "压力校准点7",
			"压力校准点8", "压力校准点9", "压力校准点10",
			"压力校准点11","压力校准点12", "压力校准点13", "压力校准点14", "压力校准点15", "压力校准点16",
			"压力校准点17", "压力校准点18", "压力校准点19", "压力校准点20", "压力校准点21",

        };

        /// <summary>
        /// Uses the same 51-entry layout as mCalibParam, with test points in place of calibration
        /// points.
        /// </summary>
        public static string[] mTestParam =
        {
            "温度测试点数", "温度测试点1", "温度测试点2",
            "温度测试点3", "温度测试点4", "温度测试点5",
            "温度测试点6", "温度测试点7","电流测试点数", "电流测试点1", "电流测试点2", "电流测试点3", "电流测试点4",
            "电流测试点5", "电流测试点6", "电流测试点7", "电流测试点8", "电流测试点9", "电流测试点10",
            "电流测试点11","电流测试点12", "电流测试点13", "电流测试点14", "电流测试点15", "电流测试点16",
            "电流测试点17", "电流测试点18", "电流测试点19", "电流测试点20","压力测试点数", "压力测试点1",
            "压力测试点2", "压力测试点3", "压力测试点4", "压力测试点5",
            "压力测试点6", "压力测试点7",
            "压力测试点8", "压力测试点9", "压力测试点10",
            "压力测试点11","压力测试点12", "压力测试点13", "压力测试点14", "压力测试点15", "压力测试点16",
            "压力测试点17", "压力测试点18", "压力测试点19", "压力测试点20", "压力测试点21",

        };

        /// <summary>
        /// Seven task labels, from gain adjustment through pressure test.
        /// </summary>
        public static string[] mTaskInfo = { "调整增益", "写入参数", "电流校准", "压力校准", "数据备份", "电流测试", "压力测试" };

        /// <summary>
        /// There are 32 step keys. Gain is at 0 and WriteParam at 1. A CalibA/CalibP pair follows
        /// for each of T1 to T7, so CalibA_Tn sits at 2+2(n-1); for example, CalibA_T3 is at 6 and
        /// CalibP_T3 at 7. Backup is at 16, TestA_Tn at 17+2(n-1), and WriteCalib at 31.
        /// </summary>
        public static string[] mCalibProgress = { "Gain", "WriteParam",
                "CalibA_T1", "CalibP_T1", "CalibA_T2", "CalibP_T2", "CalibA_T3", "CalibP_T3", "CalibA_T4", "CalibP_T4", "CalibA_T5", "CalibP_T5","CalibA_T6", "CalibP_T6", "CalibA_T7", "CalibP_T7",
                "Backup","TestA_T1","TestP_T1","TestA_T2","TestP_T2","TestA_T3","TestP_T3","TestA_T4","TestP_T4","TestA_T5","TestP_T5","TestA_T6","TestP_T6","TestA_T7","TestP_T7",
                "WriteCalib"};

        /// <summary>
        /// There are 323 column names. Twenty-two general columns come first. Seven current blocks
        /// of 21 columns follow (chip temperature plus 20 measured currents), with block Tn
        /// starting at 22+21(n-1); for example, T2-芯片温度 is at 43. Seven pressure blocks of 22
        /// columns follow (TAD plus 21 PAD), starting at 169+22(n-1); for example, T2-TAD is at
        /// 191.
        /// </summary>
        public static string[] mCalibResult =
        {
            "选择", "通道", "扫描", "状态", "详情", "版本", "变送器序列号", "主板序列号", "传感器/工装编号", "长帧地址",
            "校准配置", "下限mV", "上限mV", "增益", "温度mV", "写入参数", "电流校准", "压力校准", "数据备份", "电流测试",
            "压力测试", "位号",
            "T1-芯片温度", "T1A1-实测电流", "T1A2-实测电流", "T1A3-实测电流", "T1A4-实测电流", "T1A5-实测电流", "T1A6-实测电流",
            "T1A7-实测电流", "T1A8-实测电流", "T1A9-实测电流", "T1A10-实测电流", "T1A11-实测电流", "T1A12-实测电流", "T1A13-实测电流",
            "T1A14-实测电流", "T1A15-实测电流", "T1A16-实测电流", "T1A17-实测电流", "T1A18-实测电流", "T1A19-实测电流", "T1A20-实测电流",
            "T2-芯片温度", "T2A1-实测电流", "T2A2-实测电流", "T2A3-实测电流", "T2A4-实测电流", "T2A5-实测电流", "T2A6-实测电流",
            "T2A7-实测电流", "T2A8-实测电流", "T2A9-实测电流", "T2A10-实测电流", "T2A11-实测电流", "T2A12-实测电流", "T2A13-实测电流",
            "T2A14-实测电流", "T2A15-实测电流", "T2A16-实测电流", "T2A17-实测电流", "T2A18-实测电流", "T2A19-实测电流", "T2A20-实测电流",
            "T3-芯片温度", "T3A1-实测电流", "T3A2-实测电流", "T3A3-实测电流", "T3A4-实测电流", "T3A5-实测电流", "T3A6-实测电流",
            "T3A7-实测电流", "T3A8-实测电流", "T3A9-实测电流", "T3A10-实测电流", "T3A11-实测电流", "T3A12-实测电流", "T3A13-实测电流",
            "T3A14-实测电流", "T3A15-实测电流", "T3A16-实测电流", "T3A17-实测电流", "T3A18-实测电流", "T3A19-实测电流", "T3A20-实测电流",
            "T4-芯片温度", "T4A1-实测电流", "T4A2-实测电流", "T4A3-实测电流", "T4A4-实测电流", "T4A5-实测电流", "T4A6-实测电流",
            "T4A7-实测电流", "T4A8-实测电流", "T4A9-实测电流", "T4A10-实测电流", "T4A11-实测电流", "T4A12-实测电流", "T4A13-实测电流",
            "T4A14-实测电流", "T4A15-实测电流", "T4A16-实测电流", "T4A17-实测电流", "T4A18-实测电流", "T4A19-实测电流", "T4A20-实测电流",
            "T5-芯片温度", "T5A1-实测电流", "T5A2-实测电流", "T5A3-实测电流", "T5A4-实测电流", "T5A5-实测电流", "T5A6-实测电流",
            "T5A7-实测电流", "T5A8-实测电流", "T5A9-实测电流", "T5A10-实测电流", "T5A11-实测电流", "T5A12-实测电流", "T5A13-实测电流",
            "T5A14-实测电流", "T5A15-实测电流", "T5A16-实测电流", "T5A17-实测电流", "T5A18-实测电流", "T5A19-实测电流", "T5A20-实测电流",
            "T6-芯片温度", "T6A1-实测电流", "T6A2-实测电流", "T6A3-实测电流", "T6A4-实测电流", "T6A5-实测电流", "T6A6-实测电流",
            "T6A7-实测电流", "T6A8-实测电流", "T6A9-实测电流", "T6A10-实测电流", "T6A11-实测电流", "T6A12-实测电流", "T6A13-实测电流",
            "T6A14-实测电流", "T6A15-实测电流", "T6A16-实测电流", "T6A17-实测电流", "T6A18-实测电流", "T6A19-实测电流", "T6A20-实测电流",
            "T7-芯片温度", "T7A1-实测电流", "T7A2-实测电流", "T7A3-实测电流", "T7A4-实测电流", "T7A5-实测电流", "T7A6-实测电流",
            "T7A7-实测电流", "T7A8-实测电流", "T7A9-实测电流", "T7A10-实测电流", "T7A11-实测电流", "T7A12-实测电流", "T7A13-实测电流",
            "T7A14-实测电流", "T7A15-实测电流", "T7A16-实测电流", "T7A17-实测电流", "T7A18-实测电流", "T7A19-实测电流", "T7A20-实测电流",
            "T1-TAD", "T1P1-PAD", "T1P2-PAD", "T1P3-PAD", "T1P4-PAD", "T1P5-PAD", "T1P6-PAD", "T1P7-PAD",
            "T1P8-PAD", "T1P9-PAD", "T1P10-PAD", "T1P11-PAD", "T1P12-PAD", "T1P13-PAD", "T1P14-PAD",
            "T1P15-PAD", "T1P16-PAD", "T1P17-PAD", "T1P18-PAD", "T1P19-PAD", "T1P20-PAD", "T1P21-PAD",
            "T2-TAD", "T2P1-PAD", "T2P2-PAD", "T2P3-PAD", "T2P4-PAD", "T2P5-PAD", "T2P6-PAD", "T2P7-PAD",
            "T2P8-PAD", "T2P9-PAD", "T2P10-PAD", "T2P11-PAD", "T2P12-PAD", "T2P13-PAD", "T2P14-PAD",
            "T2P15-PAD", "T2P16-PAD", "T2P17-PAD", "T2P18-PAD", "T2P19-PAD", "T2P20-PAD", "T2P21-PAD",
            "T3-TAD", "T3P1-PAD", "T3P2-PAD", "T3P3-PAD", "T3P4-PAD", "T3P5-PAD", "T3P6-PAD", "T3P7-PAD",
            "T3P8-PAD", "T3P9-PAD", "T3P10-PAD", "T3P11-PAD", "T3P12-PAD", "T3P13-PAD", "T3P14-PAD",
            "T3P15-PAD", "T3P16-PAD", "T3P17-PAD", "T3P18-PAD", "T3P19-PAD", "T3P20-PAD", "T3P21-PAD",
            "T4-TAD", "T4P1-PAD", "T4P2-PAD", "T4P3-PAD", "T4P4-PAD", "T4P5-PAD", "T4P6-PAD", "T4P7-PAD",
            "T4P8-PAD", "T4P9-PAD", "T4P10-PAD", "T4P11-PAD", "T4P12-PAD", "T4P13-PAD", "T4P14-PAD",
            "T4P15-PAD", "T4P16-PAD", "T4P17-PAD", "T4P18-PAD", "T4P19-PAD", "T4P20-PAD", "T4P21-PAD",
            "T5-TAD", "T5P1-PAD", "T5P2-PAD", "T5P3-PAD", "T5P4-PAD", "T5P5-PAD", "T5P6-PAD", "T5P7-PAD",
            "T5P8-PAD", "T5P9-PAD", "T5P10-PAD", "T5P11-PAD", "T5P12-PAD", "T5P13-PAD", "T5P14-PAD",
            "T5P15-PAD", "T5P16-PAD", "T5P17-PAD", "T5P18-PAD", "T5P19-PAD", "T5P20-PAD", "T5P21-PAD",
            "T6-TAD", "T6P1-PAD", "T6P2-PAD", "T6P3-PAD", "T6P4-PAD", "T6P5-PAD", "T6P6-PAD", "T6P7-PAD",
            "T6P8-PAD", "T6P9-PAD", "T6P10-PAD", "T6P11-PAD", "T6P12-PAD", "T6P13-PAD", "T6P14-PAD",
            "T6P15-PAD", "T6P16-PAD", "T6P17-PAD", "T6P18-PAD", "T6P19-PAD", "T6P20-PAD", "T6P21-PAD",
            "T7-TAD", "T7P1-PAD", "T7P2-PAD", "T7P3-PAD", "T7P4-PAD", "T7P5-PAD", "T7P6-PAD", "T7P7-PAD",
            "T7P8-PAD", "T7P9-PAD", "T7P10-PAD", "T7P11-PAD", "T7P12-PAD", "T7P13-PAD", "T7P14-PAD",
            "T7P15-PAD", "T7P16-PAD", "T7P17-PAD", "T7P18-PAD", "T7P19-PAD", "T7P20-PAD", "T7P21-PAD"
        };

        /// <summary>
        /// Calibration data byte buffer of fixed length 250.
        /// </summary>
        private static byte[] mCalibDataBuf = new byte[250];
        /// <summary>
        /// Per-temperature arrays are sized by PubData.CALIB_TEMP_NUM, so changing that constant
        /// resizes all of them together.
        /// </summary>
        public static float[] calibTemp = new float[PubData.CALIB_TEMP_NUM];

        public static int[] senTempAdc = new int[PubData.CALIB_TEMP_NUM];
        public static int[] chipTemp = new int[PubData.CALIB_TEMP_NUM];
        public static int[] CalibPress = new int[PubData.CALIB_PRES_NUM];
        /// <summary>
        /// Indexed as [temperature point, pressure point].
        /// </summary>
        public static int[,] pressureAdc = new int[PubData.CALIB_TEMP_NUM, PubData.CALIB_PRES_NUM];
        public static int[] CalibCurrent = new int[PubData.CALIB_CURRENT_NUM];
        /// <summary>
        /// Indexed as [temperature point, current point], in the same way as pressureAdc.
        /// </summary>
        public static float[,] realCurrent = new float[PubData.CALIB_TEMP_NUM, PubData.CALIB_CURRENT_NUM];

        /// <summary>
        /// 测试项
        /// </summary>
        private static string[] mTestTaskName =
        {
            "[写测试量程]", "[4mA微调]", "[20mA微调]",
            "[高点微调]", "[低点微调]", "[PV清零]",
            "[压力点检测]", "[写入参数]", "[数据备份]", "[完成]"
        };
        /// <summary>
        /// 校准电流
        /// </summary>
        private static float[] mCalibCurrent = { 4, 8, 12, 16, 20 };

        /// <summary>
        /// 电流校准缓冲区
        /// </summary>
        private static byte[] mCurrentCalibBuf = new byte[250];
        /// <summary>
        /// 电流测试项
        /// </summary>
        public static string[] mCurrentTest = {"时间","温箱温度","芯片温度","设定电流","万用表电流","误差(mA)","精度(%)","DAC"};

        /// <summary>
        /// Fourteen column names for one pressure-test log row.
        /// </summary>
        public static string[] mPressTest = { "时间", "温箱温度", "传感器温度","设定压力", "CPC压力", "读取压力", "理论电流", "读取电流", "实测电流","电流误差","PV精度(%)" 
                                            ,"精度(%)","PAD","TAD"};

        /// <summary>
        /// The trailing backslash lets the file names below be appended directly.
        /// </summary>
        private static string mRunDir = Application.StartupPath + "\\";
        /// <summary>
        /// The fallback applies only when the UpgradeUrl key is absent, because ?? replaces null
        /// and not an empty value.
        /// </summary>
        private static string mURL = System.Configuration.ConfigurationManager.AppSettings["UpgradeUrl"] ?? "http://upgrade-tool.example/";
        /// <summary>
        /// These addresses are built by plain concatenation, so the configured UpgradeUrl must end
        /// with "/"; otherwise the sub-path joins onto the last segment.
        /// </summary>
        private static string mUpgradeExeUrl = mURL + "upgrade/";
        private static string mAppUrl = mURL + "Calibration/";
        private static string mUpgradeName = "upgrade.exe";
        private static string mAppName = "VLink.exe";
        private static string mAppBakName = "VLink_bak.exe";
        private static string mIniName = "config.ini";
        private static string mIniName_ = "config_.ini";
        private static string mUpdateInfoName = "update_info.txt";
        private static int TIMER_INTERVAL = 600000; //600000ms = 10分钟
        /// <summary>
        /// Bit flags that can be combined with OR. The uint base type lets 0x80000000 fit without
        /// overflow.
        /// </summary>
        private enum ExecutionFlag : uint
        {
            System = 0x00000001,
            Display = 0x00000002,
            Continus = 0x80000000,
        }

        public delegate void MessageBoxUserDelegate(int type, string msg);
        /// <summary>
        /// The complete parameter defaults to false; each call identifies one cell by row index and
        /// field name.
        /// </summary>
        public delegate void UpdateDataTableDelegate(int rowIdx, string fieldName, string fieldValue, bool complete = false);
        public delegate void UpdateBarTimeDelegate(int usedMinute, int leftMinute);
        public delegate void UpdateBarErrTipDelegate(string tipStr);
        public delegate void UpdateStatusBarDelegate(int barType,string barStr);
        public delegate void UpdateFormTitleDelegate(string titleStr,bool newVer);
    }

    /// <summary>
    /// Plain data holder. None of its arrays is allocated here, so each stays null until a caller
    /// assigns it.
    /// </summary>
    public class TestReportInfo
    {
        public int deviceNum;           //待测设备数量
        public int tempNum;             //环境温度点个数
        public int PressNum;            //压力点个数
        public bool pressTest;
        public float URV;//量程上限（用来计算误差范围）
        public float LRV;//量程下限（用来计算误差范围）
        public int[] chNo;              //设备长帧地址
        public bool[] select;           //选择设备(true/false)
        public string[] deviceSN;       //待测设备SN
        public float[] tempVal;      //选择温度设定值
        public float[] pressVal;      //选择压力设定值

        public float[, ,] actual;       //实际采集（电流采集）,三维数组
    }
}
