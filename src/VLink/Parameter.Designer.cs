using System.Windows.Forms;
using PubData = FenvoVel.PubData;
using Label = System.Windows.Forms.Label;

namespace VLink
{
    partial class Parameter
    {
        private TextBox calibPres1, calibPres2, calibPres3, calibPres4, calibPres5, calibPres6, calibPres7, calibPres8, calibPres9, calibPres10, calibPres11,
            calibPres12, calibPres13, calibPres14, calibPres15, calibPres16, calibPres17, calibPres18, calibPres19, calibPres20, calibPres21;
        private TextBox calib2Pres1, calib2Pres2, calib2Pres3, calib2Pres4, calib2Pres5, calib2Pres6, calib2Pres7, calib2Pres8, calib2Pres9, calib2Pres10, calib2Pres11,
            calib2Pres12, calib2Pres13, calib2Pres14, calib2Pres15, calib2Pres16, calib2Pres17, calib2Pres18, calib2Pres19, calib2Pres20, calib2Pres21;
        private TextBox calib3Pres1, calib3Pres2, calib3Pres3, calib3Pres4, calib3Pres5, calib3Pres6, calib3Pres7, calib3Pres8, calib3Pres9, calib3Pres10, calib3Pres11,
            calib3Pres12, calib3Pres13, calib3Pres14, calib3Pres15, calib3Pres16, calib3Pres17, calib3Pres18, calib3Pres19, calib3Pres20, calib3Pres21;
        private TextBox calib4Pres1, calib4Pres2, calib4Pres3, calib4Pres4, calib4Pres5, calib4Pres6, calib4Pres7, calib4Pres8, calib4Pres9, calib4Pres10, calib4Pres11,
            calib4Pres12, calib4Pres13, calib4Pres14, calib4Pres15, calib4Pres16, calib4Pres17, calib4Pres18, calib4Pres19, calib4Pres20, calib4Pres21;
        private TextBox calib5Pres1, calib5Pres2, calib5Pres3, calib5Pres4, calib5Pres5, calib5Pres6, calib5Pres7, calib5Pres8, calib5Pres9, calib5Pres10, calib5Pres11,
            calib5Pres12, calib5Pres13, calib5Pres14, calib5Pres15, calib5Pres16, calib5Pres17, calib5Pres18, calib5Pres19, calib5Pres20, calib5Pres21;
        private TextBox testPres1, testPres2, testPres3, testPres4, testPres5, testPres6, testPres7, testPres8, testPres9, testPres10, testPres11,
            testPres12, testPres13, testPres14, testPres15, testPres16, testPres17, testPres18, testPres19, testPres20, testPres21;
        private TextBox test2Pres1, test2Pres2, test2Pres3, test2Pres4, test2Pres5, test2Pres6, test2Pres7, test2Pres8, test2Pres9, test2Pres10, test2Pres11,
            test2Pres12, test2Pres13, test2Pres14, test2Pres15, test2Pres16, test2Pres17, test2Pres18, test2Pres19, test2Pres20, test2Pres21;
        private TextBox test3Pres1, test3Pres2, test3Pres3, test3Pres4, test3Pres5, test3Pres6, test3Pres7, test3Pres8, test3Pres9, test3Pres10, test3Pres11,
            test3Pres12, test3Pres13, test3Pres14, test3Pres15, test3Pres16, test3Pres17, test3Pres18, test3Pres19, test3Pres20, test3Pres21;
        private TextBox test4Pres1, test4Pres2, test4Pres3, test4Pres4, test4Pres5, test4Pres6, test4Pres7, test4Pres8, test4Pres9, test4Pres10, test4Pres11,
            test4Pres12, test4Pres13, test4Pres14, test4Pres15, test4Pres16, test4Pres17, test4Pres18, test4Pres19, test4Pres20, test4Pres21;
        private TextBox test5Pres1, test5Pres2, test5Pres3, test5Pres4, test5Pres5, test5Pres6, test5Pres7, test5Pres8, test5Pres9, test5Pres10, test5Pres11,
            test5Pres12, test5Pres13, test5Pres14, test5Pres15, test5Pres16, test5Pres17, test5Pres18, test5Pres19, test5Pres20, test5Pres21;
        private ComboBox calibPresNum, calib2PresNum, calib3PresNum, calib4PresNum, calib5PresNum, testPresNum, test2PresNum, test3PresNum, test4PresNum, test5PresNum;
        private TextBox calibPresUp, calib2PresUp, calib3PresUp, calib4PresUp, calib5PresUp, testPresUp, test2PresUp, test3PresUp, test4PresUp, test5PresUp;
        private TextBox calibPresLo, calib2PresLo, calib3PresLo, calib4PresLo, calib5PresLo, testPresLo, test2PresLo, test3PresLo, test4PresLo, test5PresLo;
        private TextBox paramURL, paramLRL, paramURV, paramLRV, param2URL, param2LRL, param2URV, param2LRV, param3URL, param3LRL, param3URV, param3LRV,
            param4URL, param4LRL, param4URV, param4LRV, param5URL, param5LRL, param5URV, param5LRV;
        private TextBox gainURL, gainLRL, gainURL2, gainLRL2, gainURL3, gainLRL3, gainURL4, gainLRL4, gainURL5, gainLRL5;
        private TextBox paramModel1, paramModel2, paramModel3, paramModel4, paramModel5;
        private TextBox paramAccuracy1, paramAccuracy2, paramAccuracy3, paramAccuracy4, paramAccuracy5;
        private TextBox paramOffset1, paramOffset2, paramOffset3, paramOffset4, paramOffset5;
        private CheckBox paramCalibCurrent1, paramCalibCurrent2, paramCalibCurrent3, paramCalibCurrent4, paramCalibCurrent5;
        private RadioButton paramCtrlType1_fa, paramCtrlType1_beng, paramCtrlType2_fa, paramCtrlType2_beng, paramCtrlType3_fa, paramCtrlType3_beng,
            paramCtrlType4_fa, paramCtrlType4_beng, paramCtrlType5_fa, paramCtrlType5_beng;
        private CheckBox calibDeleteT1, calibDeleteT2, calibDeleteT3, calibDeleteT4, calibDeleteT5, calibDeleteT6, calibDeleteT7;
        private Label calibDelTempTip;
        private Button btnTempChangeConfirm;
        private Button btnParamViewReport;
        private CheckBox ckOptTestReport, paramGenerateSN, paramModifyID;
        private TextBox paramMfrID, paramDevTypeID;
        private TextBox insulationResis, insulationStrength, workTemp, workHumi, measuringDev, measuringGrade, measuringCode, measuringCertifi, testBasis, appearance;

        private void InitializeComponent()
        {
            TextBox[] p, t;
            TabControl paramTabs = new TabControl();
            TabPage pageParam = new TabPage("工艺参数");
            TabPage pageCalib = new TabPage("校准/测试点");
            TabPage pageOption = new TabPage("选项");
            TabPage pageTemplate = new TabPage("报告模板");
            this.paramTitle = new Label();
            this.paramPanel = new Panel();
            this.SuspendLayout();
            // 
            // pageParam
            // 
            this.paramSensorType = Field(pageParam, Choices("单晶硅-表压", "扩散硅-表压", "电容-表压", "EH数字传感器-表压", "单晶硅-绝压", "扩散硅-绝压", "电容-绝压", "EH数字传感器-绝压"), "paramSensorType", "传感器类型", 0, 0);
            this.paramUnit = Field(pageParam, Choices("Pa", "kPa", "MPa", "psi", "bar", "mbar", "Torr", "atm", "inH2O", "inHg", "ftH2O", "mmH2O", "mmHg", "mH2O", "mHg",
                "g/cm2", "kg/cm2", "m", "cm", "mm", "g/cm3", "kg/m3", "m3/h"), "paramUnit", "单位", 1, 0);
            this.paramDisplayMode = Field(pageParam, Choices("PV值", "电流值", "工程量"), "paramDisplayMode", "显示模式", 2, 0);
            this.paramDisplayDot = Field(pageParam, Choices("不显示小数", "1位小数", "2位小数", "3位小数"), "paramDisplayDot", "显示精度", 3, 0);
            this.paramAlarm = Field(pageParam, Choices("高报", "低报"), "paramAlarm", "报警电流", 0, 1);
            this.paramFun = Field(pageParam, Choices("线性", "开方", "工程量"), "paramFun", "输出方式", 1, 1);
            this.paramLowCut = Field(pageParam, new TextBox(), "paramLowCut", "小信号切除", 2, 1);
            this.paramDamp = Field(pageParam, new TextBox(), "paramDamp", "阻尼时间", 3, 1);
            this.paramDensity = Field(pageParam, new TextBox(), "paramDensity", "密度", 0, 2);
            this.paramHeight = Field(pageParam, new TextBox(), "paramHeight", "容器高度", 1, 2);
            this.paramFilter = Field(pageParam, new TextBox(), "paramFilter", "滤波个数", 2, 2);
            this.paramJump = Field(pageParam, new TextBox(), "paramJump", "快速反应门限", 3, 2);
            this.paramLongAddr = Field(pageParam, new TextBox(), "paramLongAddr", "长地址(HEX)", 0, 3);
            this.paramLongAddr.Text = "0";
            this.paramSNPrefix = Field(pageParam, new TextBox(), "paramSNPrefix", "序列号前缀", 1, 3);
            this.paramSN2 = Field(pageParam, new TextBox(), "paramSN2", "序列号起始", 2, 3);
            this.paramGenerateSN = Put(pageParam, new CheckBox(), "paramGenerateSN", "生成序列号", 745, 108, 120);
            this.paramModifyID = Put(pageParam, new CheckBox(), "paramModifyID", "修改厂商ID", 10, 140, 120);
            this.paramMfrID = Field(pageParam, new TextBox(), "paramMfrID", "厂商ID(HEX)", 1, 4);
            this.paramDevTypeID = Field(pageParam, new TextBox(), "paramDevTypeID", "设备类型(HEX)", 2, 4);
            // 
            // pageCalib
            // 
            Caption(pageCalib, "校准温度", 10, 12);
            p = Points(pageCalib, "calibTemp", 7, 7, 100, 12);
            this.calibTemp1 = p[0]; this.calibTemp2 = p[1]; this.calibTemp3 = p[2]; this.calibTemp4 = p[3]; this.calibTemp5 = p[4]; this.calibTemp6 = p[5]; this.calibTemp7 = p[6];
            this.calibDeleteT1 = DeleteBox(pageCalib, 1);
            this.calibDeleteT2 = DeleteBox(pageCalib, 2);
            this.calibDeleteT3 = DeleteBox(pageCalib, 3);
            this.calibDeleteT4 = DeleteBox(pageCalib, 4);
            this.calibDeleteT5 = DeleteBox(pageCalib, 5);
            this.calibDeleteT6 = DeleteBox(pageCalib, 6);
            this.calibDeleteT7 = DeleteBox(pageCalib, 7);
            this.calibDelTempTip = Put(pageCalib, new Label(), "calibDelTempTip", "勾选要删除的已校准温度点", 725, 15, 160);
            this.calibDelTempTip.Visible = false;
            this.btnTempChangeConfirm = Put(pageCalib, new Button(), "btnTempChangeConfirm", "确认调整", 885, 10, 90);
            this.btnTempChangeConfirm.Visible = false;
            Range(pageCalib, "电流校准", "calibAo", PubData.CALIB_CURRENT_NUM, 70, out this.calibAoNum, out this.calibAoLo, out this.calibAoUp);
            this.calibAoLo.Text = "4";
            this.calibAoUp.Text = "20";
            p = Points(pageCalib, "calibAO", 20, 10, 10, 100);
            this.calibAO1 = p[0]; this.calibAO2 = p[1]; this.calibAO3 = p[2]; this.calibAO4 = p[3]; this.calibAO5 = p[4]; this.calibAO6 = p[5]; this.calibAO7 = p[6];
            this.calibAO8 = p[7]; this.calibAO9 = p[8]; this.calibAO10 = p[9]; this.calibAO11 = p[10]; this.calibAO12 = p[11]; this.calibAO13 = p[12]; this.calibAO14 = p[13];
            this.calibAO15 = p[14]; this.calibAO16 = p[15]; this.calibAO17 = p[16]; this.calibAO18 = p[17]; this.calibAO19 = p[18]; this.calibAO20 = p[19];
            Range(pageCalib, "测试温度", "testTemp", PubData.CALIB_TEMP_NUM, 165, out this.testTempNum, out this.testTempLo, out this.testTempUp);
            p = Points(pageCalib, "testTemp", 7, 7, 10, 195);
            this.testTemp1 = p[0]; this.testTemp2 = p[1]; this.testTemp3 = p[2]; this.testTemp4 = p[3]; this.testTemp5 = p[4]; this.testTemp6 = p[5]; this.testTemp7 = p[6];
            Range(pageCalib, "电流测试", "testAo", PubData.CALIB_CURRENT_NUM, 235, out this.testAoNum, out this.testAoLo, out this.testAoUp);
            this.testAoLo.Text = "4";
            this.testAoUp.Text = "20";
            p = Points(pageCalib, "testAO", 20, 10, 10, 265);
            this.testAO1 = p[0]; this.testAO2 = p[1]; this.testAO3 = p[2]; this.testAO4 = p[3]; this.testAO5 = p[4]; this.testAO6 = p[5]; this.testAO7 = p[6];
            this.testAO8 = p[7]; this.testAO9 = p[8]; this.testAO10 = p[9]; this.testAO11 = p[10]; this.testAO12 = p[11]; this.testAO13 = p[12]; this.testAO14 = p[13];
            this.testAO15 = p[14]; this.testAO16 = p[15]; this.testAO17 = p[16]; this.testAO18 = p[17]; this.testAO19 = p[18]; this.testAO20 = p[19];
            // 
            // pageOption
            // 
            this.ckOptWrParams = Put(pageOption, new CheckBox(), "ckOptWrParams", "写入参数", 20, 15, 120);
            this.ckOptTrimGain = Put(pageOption, new CheckBox(), "ckOptTrimGain", "调整增益", 20, 45, 120);
            this.ckOptCalibCurrent = Put(pageOption, new CheckBox(), "ckOptCalibCurrent", "电流校准", 20, 75, 120);
            this.ckOptCalibPres = Put(pageOption, new CheckBox(), "ckOptCalibPres", "压力校准", 20, 105, 120);
            this.ckOptDataBackup = Put(pageOption, new CheckBox(), "ckOptDataBackup", "数据备份", 20, 135, 120);
            this.ckOptTestCurrent = Put(pageOption, new CheckBox(), "ckOptTestCurrent", "电流测试", 20, 165, 120);
            this.ckOptTestPres = Put(pageOption, new CheckBox(), "ckOptTestPres", "压力测试", 20, 195, 120);
            this.ckOptTestReport = Put(pageOption, new CheckBox(), "ckOptTestReport", "测试报告", 20, 225, 120);
            this.btnParamViewReport = Put(pageOption, new Button(), "btnParamViewReport", "查看报告样例", 150, 222, 110);
            // 
            // plan pages
            // 
            TabPage pagePlan1 = PlanPage(1, out this.paramModel1, out this.paramAccuracy1, out this.paramOffset1, out this.paramCtrlType1_fa, out this.paramCtrlType1_beng,
                out this.paramCalibCurrent1, out this.paramURL, out this.paramLRL, out this.paramURV, out this.paramLRV, out this.gainURL, out this.gainLRL,
                out this.calibPresNum, out this.calibPresLo, out this.calibPresUp, out p, out this.testPresNum, out this.testPresLo, out this.testPresUp, out t);
            this.calibPres1 = p[0]; this.calibPres2 = p[1]; this.calibPres3 = p[2]; this.calibPres4 = p[3]; this.calibPres5 = p[4]; this.calibPres6 = p[5]; this.calibPres7 = p[6];
            this.calibPres8 = p[7]; this.calibPres9 = p[8]; this.calibPres10 = p[9]; this.calibPres11 = p[10]; this.calibPres12 = p[11]; this.calibPres13 = p[12]; this.calibPres14 = p[13];
            this.calibPres15 = p[14]; this.calibPres16 = p[15]; this.calibPres17 = p[16]; this.calibPres18 = p[17]; this.calibPres19 = p[18]; this.calibPres20 = p[19]; this.calibPres21 = p[20];
            this.testPres1 = t[0]; this.testPres2 = t[1]; this.testPres3 = t[2]; this.testPres4 = t[3]; this.testPres5 = t[4]; this.testPres6 = t[5]; this.testPres7 = t[6];
            this.testPres8 = t[7]; this.testPres9 = t[8]; this.testPres10 = t[9]; this.testPres11 = t[10]; this.testPres12 = t[11]; this.testPres13 = t[12]; this.testPres14 = t[13];
            this.testPres15 = t[14]; this.testPres16 = t[15]; this.testPres17 = t[16]; this.testPres18 = t[17]; this.testPres19 = t[18]; this.testPres20 = t[19]; this.testPres21 = t[20];
            TabPage pagePlan2 = PlanPage(2, out this.paramModel2, out this.paramAccuracy2, out this.paramOffset2, out this.paramCtrlType2_fa, out this.paramCtrlType2_beng,
                out this.paramCalibCurrent2, out this.param2URL, out this.param2LRL, out this.param2URV, out this.param2LRV, out this.gainURL2, out this.gainLRL2,
                out this.calib2PresNum, out this.calib2PresLo, out this.calib2PresUp, out p, out this.test2PresNum, out this.test2PresLo, out this.test2PresUp, out t);
            this.calib2Pres1 = p[0]; this.calib2Pres2 = p[1]; this.calib2Pres3 = p[2]; this.calib2Pres4 = p[3]; this.calib2Pres5 = p[4]; this.calib2Pres6 = p[5]; this.calib2Pres7 = p[6];
            this.calib2Pres8 = p[7]; this.calib2Pres9 = p[8]; this.calib2Pres10 = p[9]; this.calib2Pres11 = p[10]; this.calib2Pres12 = p[11]; this.calib2Pres13 = p[12]; this.calib2Pres14 = p[13];
            this.calib2Pres15 = p[14]; this.calib2Pres16 = p[15]; this.calib2Pres17 = p[16]; this.calib2Pres18 = p[17]; this.calib2Pres19 = p[18]; this.calib2Pres20 = p[19]; this.calib2Pres21 = p[20];
            this.test2Pres1 = t[0]; this.test2Pres2 = t[1]; this.test2Pres3 = t[2]; this.test2Pres4 = t[3]; this.test2Pres5 = t[4]; this.test2Pres6 = t[5]; this.test2Pres7 = t[6];
            this.test2Pres8 = t[7]; this.test2Pres9 = t[8]; this.test2Pres10 = t[9]; this.test2Pres11 = t[10]; this.test2Pres12 = t[11]; this.test2Pres13 = t[12]; this.test2Pres14 = t[13];
            this.test2Pres15 = t[14]; this.test2Pres16 = t[15]; this.test2Pres17 = t[16]; this.test2Pres18 = t[17]; this.test2Pres19 = t[18]; this.test2Pres20 = t[19]; this.test2Pres21 = t[20];
            TabPage pagePlan3 = PlanPage(3, out this.paramModel3, out this.paramAccuracy3, out this.paramOffset3, out this.paramCtrlType3_fa, out this.paramCtrlType3_beng,
                out this.paramCalibCurrent3, out this.param3URL, out this.param3LRL, out this.param3URV, out this.param3LRV, out this.gainURL3, out this.gainLRL3,
                out this.calib3PresNum, out this.calib3PresLo, out this.calib3PresUp, out p, out this.test3PresNum, out this.test3PresLo, out this.test3PresUp, out t);
            this.calib3Pres1 = p[0]; this.calib3Pres2 = p[1]; this.calib3Pres3 = p[2]; this.calib3Pres4 = p[3]; this.calib3Pres5 = p[4]; this.calib3Pres6 = p[5]; this.calib3Pres7 = p[6];
            this.calib3Pres8 = p[7]; this.calib3Pres9 = p[8]; this.calib3Pres10 = p[9]; this.calib3Pres11 = p[10]; this.calib3Pres12 = p[11]; this.calib3Pres13 = p[12]; this.calib3Pres14 = p[13];
            this.calib3Pres15 = p[14]; this.calib3Pres16 = p[15]; this.calib3Pres17 = p[16]; this.calib3Pres18 = p[17]; this.calib3Pres19 = p[18]; this.calib3Pres20 = p[19]; this.calib3Pres21 = p[20];
            this.test3Pres1 = t[0]; this.test3Pres2 = t[1]; this.test3Pres3 = t[2]; this.test3Pres4 = t[3]; this.test3Pres5 = t[4]; this.test3Pres6 = t[5]; this.test3Pres7 = t[6];
            this.test3Pres8 = t[7]; this.test3Pres9 = t[8]; this.test3Pres10 = t[9]; this.test3Pres11 = t[10]; this.test3Pres12 = t[11]; this.test3Pres13 = t[12]; this.test3Pres14 = t[13];
            this.test3Pres15 = t[14]; this.test3Pres16 = t[15]; this.test3Pres17 = t[16]; this.test3Pres18 = t[17]; this.test3Pres19 = t[18]; this.test3Pres20 = t[19]; this.test3Pres21 = t[20];
            TabPage pagePlan4 = PlanPage(4, out this.paramModel4, out this.paramAccuracy4, out this.paramOffset4, out this.paramCtrlType4_fa, out this.paramCtrlType4_beng,
                out this.paramCalibCurrent4, out this.param4URL, out this.param4LRL, out this.param4URV, out this.param4LRV, out this.gainURL4, out this.gainLRL4,
                out this.calib4PresNum, out this.calib4PresLo, out this.calib4PresUp, out p, out this.test4PresNum, out this.test4PresLo, out this.test4PresUp, out t);
            this.calib4Pres1 = p[0]; this.calib4Pres2 = p[1]; this.calib4Pres3 = p[2]; this.calib4Pres4 = p[3]; this.calib4Pres5 = p[4]; this.calib4Pres6 = p[5]; this.calib4Pres7 = p[6];
            this.calib4Pres8 = p[7]; this.calib4Pres9 = p[8]; this.calib4Pres10 = p[9]; this.calib4Pres11 = p[10]; this.calib4Pres12 = p[11]; this.calib4Pres13 = p[12]; this.calib4Pres14 = p[13];
            this.calib4Pres15 = p[14]; this.calib4Pres16 = p[15]; this.calib4Pres17 = p[16]; this.calib4Pres18 = p[17]; this.calib4Pres19 = p[18]; this.calib4Pres20 = p[19]; this.calib4Pres21 = p[20];
            this.test4Pres1 = t[0]; this.test4Pres2 = t[1]; this.test4Pres3 = t[2]; this.test4Pres4 = t[3]; this.test4Pres5 = t[4]; this.test4Pres6 = t[5]; this.test4Pres7 = t[6];
            this.test4Pres8 = t[7]; this.test4Pres9 = t[8]; this.test4Pres10 = t[9]; this.test4Pres11 = t[10]; this.test4Pres12 = t[11]; this.test4Pres13 = t[12]; this.test4Pres14 = t[13];
            this.test4Pres15 = t[14]; this.test4Pres16 = t[15]; this.test4Pres17 = t[16]; this.test4Pres18 = t[17]; this.test4Pres19 = t[18]; this.test4Pres20 = t[19]; this.test4Pres21 = t[20];
            TabPage pagePlan5 = PlanPage(5, out this.paramModel5, out this.paramAccuracy5, out this.paramOffset5, out this.paramCtrlType5_fa, out this.paramCtrlType5_beng,
                out this.paramCalibCurrent5, out this.param5URL, out this.param5LRL, out this.param5URV, out this.param5LRV, out this.gainURL5, out this.gainLRL5,
                out this.calib5PresNum, out this.calib5PresLo, out this.calib5PresUp, out p, out this.test5PresNum, out this.test5PresLo, out this.test5PresUp, out t);
            this.calib5Pres1 = p[0]; this.calib5Pres2 = p[1]; this.calib5Pres3 = p[2]; this.calib5Pres4 = p[3]; this.calib5Pres5 = p[4]; this.calib5Pres6 = p[5]; this.calib5Pres7 = p[6];
            this.calib5Pres8 = p[7]; this.calib5Pres9 = p[8]; this.calib5Pres10 = p[9]; this.calib5Pres11 = p[10]; this.calib5Pres12 = p[11]; this.calib5Pres13 = p[12]; this.calib5Pres14 = p[13];
            this.calib5Pres15 = p[14]; this.calib5Pres16 = p[15]; this.calib5Pres17 = p[16]; this.calib5Pres18 = p[17]; this.calib5Pres19 = p[18]; this.calib5Pres20 = p[19]; this.calib5Pres21 = p[20];
            this.test5Pres1 = t[0]; this.test5Pres2 = t[1]; this.test5Pres3 = t[2]; this.test5Pres4 = t[3]; this.test5Pres5 = t[4]; this.test5Pres6 = t[5]; this.test5Pres7 = t[6];
            this.test5Pres8 = t[7]; this.test5Pres9 = t[8]; this.test5Pres10 = t[9]; this.test5Pres11 = t[10]; this.test5Pres12 = t[11]; this.test5Pres13 = t[12]; this.test5Pres14 = t[13];
            this.test5Pres15 = t[14]; this.test5Pres16 = t[15]; this.test5Pres17 = t[16]; this.test5Pres18 = t[17]; this.test5Pres19 = t[18]; this.test5Pres20 = t[19]; this.test5Pres21 = t[20];
            // 
            // pageTemplate (columns of mTemplateParam)
            // 
            this.insulationResis = Field(pageTemplate, new TextBox(), "insulationResis", mTemplateParam[0], 0, 0);
            this.insulationStrength = Field(pageTemplate, new TextBox(), "insulationStrength", mTemplateParam[1], 1, 0);
            this.workTemp = Field(pageTemplate, new TextBox(), "workTemp", mTemplateParam[2], 0, 1);
            this.workHumi = Field(pageTemplate, new TextBox(), "workHumi", mTemplateParam[3], 1, 1);
            this.measuringDev = Field(pageTemplate, new TextBox(), "measuringDev", mTemplateParam[4], 0, 2);
            this.measuringGrade = Field(pageTemplate, new TextBox(), "measuringGrade", mTemplateParam[5], 1, 2);
            this.measuringCode = Field(pageTemplate, new TextBox(), "measuringCode", mTemplateParam[6], 0, 3);
            this.measuringCertifi = Field(pageTemplate, new TextBox(), "measuringCertifi", mTemplateParam[7], 1, 3);
            this.testBasis = Field(pageTemplate, new TextBox(), "testBasis", mTemplateParam[8], 0, 4);
            this.appearance = Field(pageTemplate, new TextBox(), "appearance", mTemplateParam[9], 1, 4);
            // 
            // event handlers
            // 
            this.calibTemp1.TextChanged += new System.EventHandler(this.calibTemp_TextChanged);
            this.calibTemp2.TextChanged += new System.EventHandler(this.calibTemp_TextChanged);
            this.calibTemp3.TextChanged += new System.EventHandler(this.calibTemp_TextChanged);
            this.calibTemp4.TextChanged += new System.EventHandler(this.calibTemp_TextChanged);
            this.calibTemp5.TextChanged += new System.EventHandler(this.calibTemp_TextChanged);
            this.calibTemp6.TextChanged += new System.EventHandler(this.calibTemp_TextChanged);
            this.calibTemp7.TextChanged += new System.EventHandler(this.calibTemp_TextChanged);
            this.btnTempChangeConfirm.Click += new System.EventHandler(this.btnTempChangeConfirm_Click);
            this.calibAoNum.TextChanged += new System.EventHandler(this.calibAoNum_TextChanged);
            this.calibAoLo.TextChanged += new System.EventHandler(this.calibAoLo_TextChanged);
            this.calibAoUp.TextChanged += new System.EventHandler(this.calibAoUp_TextChanged);
            this.testTempNum.TextChanged += new System.EventHandler(this.testTempNum_TextChanged);
            this.testTempLo.TextChanged += new System.EventHandler(this.testTempLo_TextChanged);
            this.testTempUp.TextChanged += new System.EventHandler(this.testTempUp_TextChanged);
            this.testAoNum.TextChanged += new System.EventHandler(this.testAoNum_TextChanged);
            this.testAoLo.TextChanged += new System.EventHandler(this.testAoLo_TextChanged);
            this.testAoUp.TextChanged += new System.EventHandler(this.testAoUp_TextChanged);
            this.ckOptTestPres.CheckedChanged += new System.EventHandler(this.ckOptTestPres_CheckedChanged);
            this.btnParamViewReport.Click += new System.EventHandler(this.btnParamViewReport_Click);
            this.paramURL.TextChanged += new System.EventHandler(this.paramURL_TextChanged);
            this.paramLRL.TextChanged += new System.EventHandler(this.paramLRL_TextChanged);
            this.calibPresNum.TextChanged += new System.EventHandler(this.calibPresNum_TextChanged);
            this.calibPresLo.TextChanged += new System.EventHandler(this.calibPresLo_TextChanged);
            this.calibPresUp.TextChanged += new System.EventHandler(this.calibPresUp_TextChanged);
            this.testPresNum.TextChanged += new System.EventHandler(this.testPresNum_TextChanged);
            this.testPresLo.TextChanged += new System.EventHandler(this.testPresLo_TextChanged);
            this.testPresUp.TextChanged += new System.EventHandler(this.testPresUp_TextChanged);
            this.param2URL.TextChanged += new System.EventHandler(this.param2URL_TextChanged);
            this.param2LRL.TextChanged += new System.EventHandler(this.param2LRL_TextChanged);
            this.calib2PresNum.TextChanged += new System.EventHandler(this.calib2PresNum_TextChanged);
            this.calib2PresLo.TextChanged += new System.EventHandler(this.calib2PresLo_TextChanged);
            this.calib2PresUp.TextChanged += new System.EventHandler(this.calib2PresUp_TextChanged);
            this.test2PresNum.TextChanged += new System.EventHandler(this.test2PresNum_TextChanged);
            this.test2PresLo.TextChanged += new System.EventHandler(this.test2PresLo_TextChanged);
            this.test2PresUp.TextChanged += new System.EventHandler(this.test2PresUp_TextChanged);
            this.param3URL.TextChanged += new System.EventHandler(this.param3URL_TextChanged);
            this.param3LRL.TextChanged += new System.EventHandler(this.param3LRL_TextChanged);
            this.calib3PresNum.TextChanged += new System.EventHandler(this.calib3PresNum_TextChanged);
            this.calib3PresLo.TextChanged += new System.EventHandler(this.calib3PresLo_TextChanged);
            this.calib3PresUp.TextChanged += new System.EventHandler(this.calib3PresUp_TextChanged);
            this.test3PresNum.TextChanged += new System.EventHandler(this.test3PresNum_TextChanged);
            this.test3PresLo.TextChanged += new System.EventHandler(this.test3PresLo_TextChanged);
            this.test3PresUp.TextChanged += new System.EventHandler(this.test3PresUp_TextChanged);
            this.param4URL.TextChanged += new System.EventHandler(this.param4URL_TextChanged);
            this.param4LRL.TextChanged += new System.EventHandler(this.param4LRL_TextChanged);
            this.calib4PresNum.TextChanged += new System.EventHandler(this.calib4PresNum_TextChanged);
            this.calib4PresLo.TextChanged += new System.EventHandler(this.calib4PresLo_TextChanged);
            this.calib4PresUp.TextChanged += new System.EventHandler(this.calib4PresUp_TextChanged);
            this.test4PresNum.TextChanged += new System.EventHandler(this.test4PresNum_TextChanged);
            this.test4PresLo.TextChanged += new System.EventHandler(this.test4PresLo_TextChanged);
            this.test4PresUp.TextChanged += new System.EventHandler(this.test4PresUp_TextChanged);
            this.param5URL.TextChanged += new System.EventHandler(this.param5URL_TextChanged);
            this.param5LRL.TextChanged += new System.EventHandler(this.param5LRL_TextChanged);
            this.calib5PresNum.TextChanged += new System.EventHandler(this.calib5PresNum_TextChanged);
            this.calib5PresLo.TextChanged += new System.EventHandler(this.calib5PresLo_TextChanged);
            this.calib5PresUp.TextChanged += new System.EventHandler(this.calib5PresUp_TextChanged);
            this.test5PresNum.TextChanged += new System.EventHandler(this.test5PresNum_TextChanged);
            this.test5PresLo.TextChanged += new System.EventHandler(this.test5PresLo_TextChanged);
            this.test5PresUp.TextChanged += new System.EventHandler(this.test5PresUp_TextChanged);
            // 
            // paramTitle
            // 
            this.paramTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.paramTitle.Dock = DockStyle.Top;
            this.paramTitle.Location = new System.Drawing.Point(0, 0);
            this.paramTitle.Name = "paramTitle";
            this.paramTitle.Size = new System.Drawing.Size(1000, 22);
            this.paramTitle.Text = "参数配置";
            this.paramTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // paramPanel
            // 
            paramTabs.Dock = DockStyle.Fill;
            paramTabs.Name = "paramTabs";
            paramTabs.TabPages.AddRange(new TabPage[] { pageParam, pageCalib, pageOption, pagePlan1, pagePlan2, pagePlan3, pagePlan4, pagePlan5, pageTemplate });
            this.paramPanel.Anchor = AnchorStyles.Top;
            this.paramPanel.Controls.Add(paramTabs);
            this.paramPanel.Location = new System.Drawing.Point(0, 22);
            this.paramPanel.Name = "paramPanel";
            this.paramPanel.Size = new System.Drawing.Size(1000, 360);
            // 
            // Parameter
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 382);
            this.Controls.Add(this.paramPanel);
            this.Controls.Add(this.paramTitle);
            this.Name = "Parameter";
            this.Text = "参数配置";
            this.Resize += new System.EventHandler(this.Parameter_Resize);
            this.ResumeLayout(false);
        }

        // One plan page: names follow the code (plan 1 has no number in param/gain/calib/test names).
        private TabPage PlanPage(int n, out TextBox model, out TextBox accuracy, out TextBox offset, out RadioButton fa, out RadioButton beng,
            out CheckBox calibCurrent, out TextBox url, out TextBox lrl, out TextBox urv, out TextBox lrv, out TextBox gainUrl, out TextBox gainLrl,
            out ComboBox calibNum, out TextBox calibLo, out TextBox calibUp, out TextBox[] calibPres,
            out ComboBox testNum, out TextBox testLo, out TextBox testUp, out TextBox[] testPres)
        {
            string s = (n == 1) ? "" : n.ToString();
            TabPage page = new TabPage("套餐" + n);
            model = Field(page, new TextBox(), "paramModel" + n, "产品型号", 0, 0);
            accuracy = Field(page, new TextBox(), "paramAccuracy" + n, "准确度", 1, 0);
            offset = Field(page, new TextBox(), "paramOffset" + n, "偏差报警门限", 2, 0);
            fa = Put(page, new RadioButton(), "paramCtrlType" + n + "_fa", "差压阀", 745, 12, 70);
            fa.Checked = true;
            beng = Put(page, new RadioButton(), "paramCtrlType" + n + "_beng", "真空泵", 820, 12, 70);
            calibCurrent = Put(page, new CheckBox(), "paramCalibCurrent" + n, "不校准电流", 895, 12, 95);
            url = Field(page, new TextBox(), "param" + s + "URL", "传感器上限", 0, 1);
            lrl = Field(page, new TextBox(), "param" + s + "LRL", "传感器下限", 1, 1);
            urv = Field(page, new TextBox(), "param" + s + "URV", "变送器上限", 2, 1);
            lrv = Field(page, new TextBox(), "param" + s + "LRV", "变送器下限", 3, 1);
            gainUrl = Field(page, new TextBox(), "gainURL" + s, "增益上限", 0, 2);
            gainLrl = Field(page, new TextBox(), "gainLRL" + s, "增益下限", 1, 2);
            Range(page, "压力校准", "calib" + s + "Pres", PubData.CALIB_PRES_NUM, 110, out calibNum, out calibLo, out calibUp);
            calibPres = Points(page, "calib" + s + "Pres", PubData.CALIB_PRES_NUM, 11, 10, 140);
            Range(page, "压力测试", "test" + s + "Pres", PubData.CALIB_PRES_NUM, 205, out testNum, out testLo, out testUp);
            testPres = Points(page, "test" + s + "Pres", PubData.CALIB_PRES_NUM, 11, 10, 235);
            return page;
        }

        // Point count, lower and upper limit of one point list, named prefix + Num/Lo/Up.
        private void Range(Control parent, string title, string prefix, int max, int y, out ComboBox num, out TextBox lo, out TextBox up)
        {
            Caption(parent, title + "  点数", 10, y);
            num = new ComboBox();
            for (int i = 1; i <= max; i++)
            {
                num.Items.Add(i.ToString());
            }
            Put(parent, num, prefix + "Num", "", 110, y, 60);
            Caption(parent, "下限", 190, y);
            lo = Put(parent, new TextBox(), prefix + "Lo", "", 225, y, 80);
            Caption(parent, "上限", 320, y);
            up = Put(parent, new TextBox(), prefix + "Up", "", 355, y, 80);
        }

        // count numbered boxes named prefix1..prefixN, perRow to a row.
        private TextBox[] Points(Control parent, string prefix, int count, int perRow, int x0, int y)
        {
            TextBox[] boxes = new TextBox[count];
            for (int i = 0; i < count; i++)
            {
                int x = x0 + (i % perRow) * 88;
                Caption(parent, (i + 1).ToString(), x, y + (i / perRow) * 27);
                boxes[i] = Put(parent, new TextBox(), prefix + (i + 1), "", x + 24, y + (i / perRow) * 27, 60);
            }
            return boxes;
        }

        private CheckBox DeleteBox(Control parent, int i)
        {
            CheckBox box = Put(parent, new CheckBox(), "calibDeleteT" + i, "删除", 124 + (i - 1) * 88, 38, 60);
            box.Visible = false;
            return box;
        }

        private static ComboBox Choices(params object[] items)
        {
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Items.AddRange(items);
            return box;
        }

        // A labelled field on a 4-column grid.
        private T Field<T>(Control parent, T c, string name, string label, int col, int row) where T : Control
        {
            Caption(parent, label, 10 + col * 245, 12 + row * 32);
            return Put(parent, c, name, "", 110 + col * 245, 12 + row * 32, 120);
        }

        private void Caption(Control parent, string text, int x, int y)
        {
            Put(parent, new Label(), "", text, x, y + 3, 20).AutoSize = true;
        }

        private T Put<T>(Control parent, T c, string name, string text, int x, int y, int width) where T : Control
        {
            c.Name = name;
            c.Text = text;
            c.Location = new System.Drawing.Point(x, y);
            c.Size = new System.Drawing.Size(width, c.Height);
            parent.Controls.Add(c);
            return c;
        }
    }
}
