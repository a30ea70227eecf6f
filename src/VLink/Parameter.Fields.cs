/*
 * Holds the Parameter form's static lookup tables: ordered lists of field headings for parameter
 * and configuration data, two workbook file names, five plan index constants and a public list of
 * template item names. Every field here is static, so all instances share it. The arrays are not
 * readonly, so a change made through one reference is seen everywhere.
 */
using System.Windows.Forms;

using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;

using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;



namespace VLink
{
    public partial class Parameter : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Parameter field headings in a fixed order. The calibration and test sections each give a
        /// point count, a lower limit and an upper limit, then numbered points: up to 7 for
        /// temperature and 20 for current. The last six entries name steps rather than values:
        /// writing parameters, current calibration, pressure calibration, backup, current test and
        /// pressure test.
        /// </summary>
        private static string[] mParamFieldHead = new string[] {
                    "传感器类型", "显示模式", "显示精度", "报警电流", "输出方式", "小信号切除"  ,"阻尼时间",
                    "密度", "容器高度", "滤波个数", "快速反应门限","长地址(HEX)","序列号前缀", "序列号起始",
                    "温度校准点数", "温度校准下限", "温度校准上限", "温度校准点1", "温度校准点2", "温度校准点3",
                    "温度校准点4", "温度校准点5", "温度校准点6", "温度校准点7",
                    "常温校准",  "电流校准点数", "电流校准下限", "电流校准上限", "电流校准点1", "电流校准点2",
                    "电流校准点3", "电流校准点4", "电流校准点5", "电流校准点6", "电流校准点7", "电流校准点8",
                    "电流校准点9", "电流校准点10", "电流校准点11", "电流校准点12", "电流校准点13", "电流校准点14",
                    "电流校准点15", "电流校准点16", "电流校准点17", "电流校准点18", "电流校准点19", "电流校准点20",
                    "温度测试点数", "温度测试下限", "温度测试上限", "温度测试点1", "温度测试点2", "温度测试点3",
                    "温度测试点4", "温度测试点5","温度测试点6", "温度测试点7",
                    "常温测试",  "电流测试点数", "电流测试下限", "电流测试上限", "电流测试点1", "电流测试点2",
                    "电流测试点3", "电流测试点4", "电流测试点5", "电流测试点6", "电流测试点7", "电流测试点8",
                    "电流测试点9", "电流测试点10", "电流测试点11", "电流测试点12", "电流测试点13", "电流测试点14",
                    "电流测试点15", "电流测试点16", "电流测试点17", "电流测试点18", "电流测试点19", "电流测试点20",
                    "温箱-判断次数", "温箱-间隔", "温箱-允许偏差","芯片-判断次数", "芯片-间隔", "芯片-允许偏差",
                    "传感器-等待时间", "压力稳定时间", "CPC-允许偏差","调整增益",

                    "写入参数","电流校准", "压力校准", "数据备份","电流测试","压力测试"};

        /// <summary>
        /// A shorter list in the same order as mParamFieldHead. It drops the temperature
        /// calibration count and limits, both room-temperature entries, and the timing and
        /// tolerance entries before 调整增益. From the entry after 序列号起始 on, the same index names
        /// different headings in the two lists.
        /// </summary>
        private static string[] mParamFieldHead_New = new string[] {
                    "传感器类型", "显示模式", "显示精度", "报警电流", "输出方式", "小信号切除"  ,"阻尼时间",
                    "密度", "容器高度", "滤波个数", "快速反应门限","长地址(HEX)","序列号前缀", "序列号起始",
                    "温度校准点1", "温度校准点2", "温度校准点3","温度校准点4", "温度校准点5", "温度校准点6", "温度校准点7",
                    "电流校准点数", "电流校准下限", "电流校准上限", "电流校准点1", "电流校准点2",
                    "电流校准点3", "电流校准点4", "电流校准点5", "电流校准点6", "电流校准点7", "电流校准点8",
                    "电流校准点9", "电流校准点10", "电流校准点11", "电流校准点12", "电流校准点13", "电流校准点14",
                    "电流校准点15", "电流校准点16", "电流校准点17", "电流校准点18", "电流校准点19", "电流校准点20",
                    "温度测试点数", "温度测试下限", "温度测试上限", "温度测试点1", "温度测试点2", "温度测试点3",
                    "温度测试点4", "温度测试点5","温度测试点6", "温度测试点7",
                    "电流测试点数", "电流测试下限", "电流测试上限", "电流测试点1", "电流测试点2",
                    "电流测试点3", "电流测试点4", "电流测试点5", "电流测试点6", "电流测试点7", "电流测试点8",
                    "电流测试点9", "电流测试点10", "电流测试点11", "电流测试点12", "电流测试点13", "电流测试点14",
                    "电流测试点15", "电流测试点16", "电流测试点17", "电流测试点18", "电流测试点19", "电流测试点20",
                    "调整增益",

                    "写入参数","电流校准", "压力校准", "数据备份","电流测试","压力测试"};
        /// <summary>
        /// Configuration headings: model, accuracy, and the sensor, transmitter and gain ranges.
        /// Then come a pressure calibration block and a pressure test block, each led by a count
        /// and lower and upper limits and followed by up to 21 points.
        /// </summary>
        private static string[] mCfgFieldHead = new string[] {
                    "产品型号", "准确度", "传感器上限", "传感器下限", "变送器上限", "变送器下限", "增益下限",
                    "增益上限","压力校准点数", "压力校准下限", "压力校准上限", "压力校准点1", "压力校准点2",
                    "压力校准点3", "压力校准点4", "压力校准点5", "压力校准点6", "压力校准点7", "压力校准点8",
                    "压力校准点9", "压力校准点10", "压力校准点11", "压力校准点12", "压力校准点13", "压力校准点14",
                    "压力校准点15", "压力校准点16", "压力校准点17", "压力校准点18", "压力校准点19", "压力校准点20",
                    "压力校准点21", "压力测试点数", "压力测试下限", "压力测试上限", "压力测试点1", "压力测试点2",
                    "压力测试点3", "压力测试点4", "压力测试点5", "压力测试点6", "压力测试点7", "压力测试点8",
                    "压力测试点9", "压力测试点10", "压力测试点11", "压力测试点12", "压力测试点13", "压力测试点14",
                    "压力测试点15", "压力测试点16", "压力测试点17", "压力测试点18", "压力测试点19", "压力测试点20",
                    "压力测试点21", "压力信号偏差报警门限", "控制类型" };
        private static string mOldFileName = "param_data.xlsx";
        /// <summary>
        /// Same name as the calib_param.xlsx file that Project copies from the 默认 folder into each
        /// new project.
        /// </summary>
        private static string mFileName = "calib_param.xlsx";

        /// <summary>
        /// Five plan indexes counted from zero, so each value is one less than its suffix: mPlan1
        /// is 0 and mPlan5 is 4.
        /// </summary>
        private static int mPlan1 = 0;
        private static int mPlan2 = 1;
        private static int mPlan3 = 2;
        private static int mPlan4 = 3;
        private static int mPlan5 = 4;

        /// <summary>
        /// Public, so other classes read these names directly. The items cover insulation, working
        /// temperature and humidity, measuring instrument details and appearance.
        /// </summary>
        public static string[] mTemplateParam = new string[] {
                                                    "绝缘电阻", "绝缘强度", "工作温度", "工作湿度",
                                                    "计量器具", "计量器具等级", "计量器具编号", "计量证书编号", "计量参考依据", "外观"
                                                };
    }
}
