using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.XtraNavBar;
using DevExpress.XtraBars.Navigation;

using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;

namespace VLink
{
    public partial class VLink : DevExpress.XtraEditors.XtraForm, IMessageFilter
    {
        /// <summary>
        /// Builds the main form's toolbars, status bar and three channel grids; grid column order
        /// and DataPropertyName values must match the bound data.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VLink));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.barMain = new DevExpress.XtraBars.BarManager(this.components);
            this.barTools = new DevExpress.XtraBars.Bar();
            this.barBtnProject = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem9 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnDevice = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnParam = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnFactory = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnSave = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem5 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnLog = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnCurve = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnProgress = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem7 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnLoad = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnReport = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnUpgrade = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnDummy = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnScan = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem4 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnStart = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnPause = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barBtnStop = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barTop = new DevExpress.XtraBars.Bar();
            this.barTopFile = new DevExpress.XtraBars.BarSubItem();
            this.barFileLog = new DevExpress.XtraBars.BarButtonItem();
            this.barTopCfg = new DevExpress.XtraBars.BarSubItem();
            this.barCfgPrj = new DevExpress.XtraBars.BarButtonItem();
            this.barCfgDev = new DevExpress.XtraBars.BarButtonItem();
            this.barCfgParam = new DevExpress.XtraBars.BarButtonItem();
            this.barTopOpt = new DevExpress.XtraBars.BarSubItem();
            this.barOptCalib = new DevExpress.XtraBars.BarSubItem();
            this.barOptStart = new DevExpress.XtraBars.BarButtonItem();
            this.barOptPause = new DevExpress.XtraBars.BarButtonItem();
            this.barOptStop = new DevExpress.XtraBars.BarButtonItem();
            this.barOptTest = new DevExpress.XtraBars.BarButtonItem();
            this.barOptExit = new DevExpress.XtraBars.BarButtonItem();
            this.barTopHelp = new DevExpress.XtraBars.BarSubItem();
            this.barHelpAbout = new DevExpress.XtraBars.BarButtonItem();
            this.barHelpReg = new DevExpress.XtraBars.BarButtonItem();
            this.barHelpUpgrade = new DevExpress.XtraBars.BarButtonItem();
            this.barHelpRecord = new DevExpress.XtraBars.BarButtonItem();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barStatusTime = new DevExpress.XtraBars.BarStaticItem();
            this.barStatusPrj = new DevExpress.XtraBars.BarStaticItem();
            this.barStatusPres = new DevExpress.XtraBars.BarStaticItem();
            this.barStatusTemp = new DevExpress.XtraBars.BarStaticItem();
            this.barStatusCurrent = new DevExpress.XtraBars.BarStaticItem();
            this.barStatusHart = new DevExpress.XtraBars.BarStaticItem();
            this.barSysStatus = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnPrj = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barListItem1 = new DevExpress.XtraBars.BarListItem();
            this.barLinkContainerItem1 = new DevExpress.XtraBars.BarLinkContainerItem();
            this.barToolbarsListItem1 = new DevExpress.XtraBars.BarToolbarsListItem();
            this.skinBarSubItem1 = new DevExpress.XtraBars.SkinBarSubItem();
            this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
            this.barFilePrj = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem3 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem4 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem5 = new DevExpress.XtraBars.BarStaticItem();
            this.barBtnOption = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem6 = new DevExpress.XtraBars.BarStaticItem();
            this.barLargeButtonItem2 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.workTimer = new System.Windows.Forms.Timer(this.components);
            this.barLargeButtonItem1 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem3 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.verTimer = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabPane1 = new DevExpress.XtraBars.Navigation.TabPane();
            this.tabPage_Calib = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.calibData = new System.Windows.Forms.DataGridView();
            this.select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.devCh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scan = new System.Windows.Forms.DataGridViewButtonColumn();
            this.status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.details = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ver = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.longAddr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paramID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.zero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.span = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tempmV = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.wrParam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.calibCurrent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.calibPres = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testCurrent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testPres = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage_Test = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.testDataList = new System.Windows.Forms.DataGridView();
            this.t_select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.t_devCh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.t_scan = new System.Windows.Forms.DataGridViewButtonColumn();
            this.t_status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.boardSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.t_SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.result = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maxErr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maxDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.P1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.P2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.P3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.P4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.P5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.A1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.A2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.A3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.A4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.A5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_A1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_A2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_A3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_A4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_A5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.D_A5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.D_A4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.D_A3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.D_A2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.D_A1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.err1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.err2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.err3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.err4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.err5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diff1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diff2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diff3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diff4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diff5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.report = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage_Current = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.CurrentCalibList = new System.Windows.Forms.DataGridView();
            this.aoCalib_Select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.aoCalib_Ch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_Scan = new System.Windows.Forms.DataGridViewButtonColumn();
            this.aoCalib_Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_Ver = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_A1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_A2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_A3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_A4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_A5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_rA1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_rA2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_rA3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_rA4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aoCalib_rA5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.spliCtrl = new DevExpress.XtraEditors.SplitContainerControl();
            this.btnGenReport = new DevExpress.XtraEditors.SimpleButton();
            this.log = new System.Windows.Forms.RichTextBox();
            this.sleepMode = new System.Windows.Forms.CheckBox();
            this.btnSkipWait = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.btnSubWindiwClose = new DevExpress.XtraEditors.SimpleButton();
            this.logTitle = new System.Windows.Forms.Label();
            this.errorCtrl = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.barMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPane1)).BeginInit();
            this.tabPane1.SuspendLayout();
            this.tabPage_Calib.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calibData)).BeginInit();
            this.tabPage_Test.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testDataList)).BeginInit();
            this.tabPage_Current.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CurrentCalibList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spliCtrl)).BeginInit();
            this.spliCtrl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // barMain
            // 
            this.barMain.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barTools,
            this.barTop,
            this.barStatus});
            this.barMain.DockControls.Add(this.barDockControlTop);
            this.barMain.DockControls.Add(this.barDockControlBottom);
            this.barMain.DockControls.Add(this.barDockControlLeft);
            this.barMain.DockControls.Add(this.barDockControlRight);
            this.barMain.Form = this;
            this.barMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barBtnPrj,
            this.barSubItem1,
            this.barTopFile,
            this.barTopCfg,
            this.barCfgDev,
            this.barCfgParam,
            this.barTopOpt,
            this.barOptTest,
            this.barTopHelp,
            this.barHelpAbout,
            this.barBtnProject,
            this.barBtnDevice,
            this.barBtnParam,
            this.barBtnFactory,
            this.barBtnReport,
            this.barListItem1,
            this.barLinkContainerItem1,
            this.barToolbarsListItem1,
            this.skinBarSubItem1,
            this.barButtonItem8,
            this.barLargeButtonItem7,
            this.barBtnSave,
            this.barLargeButtonItem9,
            this.barFilePrj,
            this.barCfgPrj,
            this.barOptExit,
            this.barHelpReg,
            this.barStatusTime,
            this.barStatusPres,
            this.barStatusTemp,
            this.barStatusCurrent,
            this.barStaticItem1,
            this.barStaticItem2,
            this.barStaticItem3,
            this.barStaticItem4,
            this.barStaticItem5,
            this.barFileLog,
            this.barOptCalib,
            this.barOptStart,
            this.barOptPause,
            this.barOptStop,
            this.barBtnDummy,
            this.barBtnStart,
            this.barBtnPause,
            this.barBtnStop,
            this.barBtnLog,
            this.barStatusPrj,
            this.barBtnOption,
            this.barStatusHart,
            this.barBtnCurve,
            this.barBtnScan,
            this.barLargeButtonItem4,
            this.barButtonItem2,
            this.barStaticItem6,
            this.barHelpUpgrade,
            this.barHelpRecord,
            this.barLargeButtonItem5,
            this.barBtnUpgrade,
            this.barBtnLoad,
            this.barBtnProgress,
            this.barSysStatus});
            this.barMain.MainMenu = this.barTop;
            this.barMain.MaxItemId = 79;
            this.barMain.StatusBar = this.barStatus;
            // 
            // barTools
            // 
            this.barTools.BarAppearance.Normal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.barTools.BarAppearance.Normal.Options.UseBackColor = true;
            this.barTools.BarName = "Tools";
            this.barTools.DockCol = 0;
            this.barTools.DockRow = 1;
            this.barTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnProject),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem9),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnDevice),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnParam),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnFactory),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnLog),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnCurve),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnProgress),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem7),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnLoad),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnUpgrade),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnDummy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnScan),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnStart),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnPause),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnStop)});
            this.barTools.OptionsBar.AllowQuickCustomization = false;
            this.barTools.OptionsBar.DrawDragBorder = false;
            this.barTools.OptionsBar.UseWholeRow = true;
            this.barTools.Text = "Tools";
            // 
            // barBtnProject
            // 
            this.barBtnProject.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnProject.Caption = "项目管理";
            this.barBtnProject.Glyph = ((System.Drawing.Image)(resources.GetObject("barBtnProject.Glyph")));
            this.barBtnProject.Id = 13;
            this.barBtnProject.Name = "barBtnProject";
            this.barBtnProject.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCfgPrj_ItemClick);
            // 
            // barLargeButtonItem9
            // 
            this.barLargeButtonItem9.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barLargeButtonItem9.CloseSubMenuOnClick = false;
            this.barLargeButtonItem9.DropDownEnabled = false;
            this.barLargeButtonItem9.Enabled = false;
            this.barLargeButtonItem9.Id = 26;
            this.barLargeButtonItem9.Name = "barLargeButtonItem9";
            // 
            // barBtnDevice
            // 
            this.barBtnDevice.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnDevice.Caption = "设备配置";
            this.barBtnDevice.Glyph = global::VLink.Properties.Resources.device;
            this.barBtnDevice.Id = 14;
            this.barBtnDevice.Name = "barBtnDevice";
            this.barBtnDevice.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnDevice.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCfgDev_ItemClick);
            // 
            // barBtnParam
            // 
            this.barBtnParam.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnParam.Caption = "校准配置";
            this.barBtnParam.Glyph = global::VLink.Properties.Resources.param;
            this.barBtnParam.Id = 15;
            this.barBtnParam.Name = "barBtnParam";
            this.barBtnParam.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnParam.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCfgParam_ItemClick);
            // 
            // barBtnFactory
            // 
            this.barBtnFactory.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnFactory.Caption = "出厂配置";
            this.barBtnFactory.Glyph = global::VLink.Properties.Resources.test;
            this.barBtnFactory.Id = 16;
            this.barBtnFactory.Name = "barBtnFactory";
            this.barBtnFactory.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnFactory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptTest_ItemClick);
            // 
            // barBtnSave
            // 
            this.barBtnSave.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnSave.Caption = "保存配置";
            this.barBtnSave.Glyph = global::VLink.Properties.Resources.save;
            this.barBtnSave.Id = 25;
            this.barBtnSave.Name = "barBtnSave";
            this.barBtnSave.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnSave_ItemClick);
            // 
            // barLargeButtonItem5
            // 
            this.barLargeButtonItem5.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barLargeButtonItem5.CloseSubMenuOnClick = false;
            this.barLargeButtonItem5.DropDownEnabled = false;
            this.barLargeButtonItem5.Enabled = false;
            this.barLargeButtonItem5.Id = 74;
            this.barLargeButtonItem5.Name = "barLargeButtonItem5";
            // 
            // barBtnLog
            // 
            this.barBtnLog.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnLog.Caption = "运行日志";
            this.barBtnLog.Glyph = global::VLink.Properties.Resources.log;
            this.barBtnLog.Id = 60;
            this.barBtnLog.Name = "barBtnLog";
            this.barBtnLog.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barFileLog_ItemClick);
            // 
            // barBtnCurve
            // 
            this.barBtnCurve.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnCurve.Caption = "实时曲线";
            this.barBtnCurve.Glyph = global::VLink.Properties.Resources.curve;
            this.barBtnCurve.Id = 66;
            this.barBtnCurve.Name = "barBtnCurve";
            this.barBtnCurve.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnCurve.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnCurve_ItemClick);
            // 
            // barBtnProgress
            // 
            this.barBtnProgress.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnProgress.Caption = "校准进度";
            this.barBtnProgress.Glyph = global::VLink.Properties.Resources.progress;
            this.barBtnProgress.Id = 77;
            this.barBtnProgress.Name = "barBtnProgress";
            this.barBtnProgress.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnProgress.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnProgress_ItemClick);
            // 
            // barLargeButtonItem7
            // 
            this.barLargeButtonItem7.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barLargeButtonItem7.CloseSubMenuOnClick = false;
            this.barLargeButtonItem7.DropDownEnabled = false;
            this.barLargeButtonItem7.Enabled = false;
            this.barLargeButtonItem7.Id = 24;
            this.barLargeButtonItem7.Name = "barLargeButtonItem7";
            // 
            // barBtnLoad
            // 
            this.barBtnLoad.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnLoad.Caption = "加载数据";
            this.barBtnLoad.Glyph = global::VLink.Properties.Resources.load;
            this.barBtnLoad.Id = 76;
            this.barBtnLoad.Name = "barBtnLoad";
            this.barBtnLoad.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnLoad.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnLoad_ItemClick);
            // 
            // barBtnReport
            // 
            this.barBtnReport.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnReport.Caption = "校准报告";
            this.barBtnReport.Glyph = global::VLink.Properties.Resources.report;
            this.barBtnReport.Id = 18;
            this.barBtnReport.Name = "barBtnReport";
            this.barBtnReport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptReport_ItemClick);
            // 
            // barBtnUpgrade
            // 
            this.barBtnUpgrade.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnUpgrade.Caption = "软件升级";
            this.barBtnUpgrade.Glyph = global::VLink.Properties.Resources.download;
            this.barBtnUpgrade.Id = 75;
            this.barBtnUpgrade.Name = "barBtnUpgrade";
            this.barBtnUpgrade.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnUpgrade.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnUpgrade_ItemClick);
            // 
            // barBtnDummy
            // 
            this.barBtnDummy.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnDummy.CloseSubMenuOnClick = false;
            this.barBtnDummy.DropDownEnabled = false;
            this.barBtnDummy.Enabled = false;
            this.barBtnDummy.Id = 56;
            this.barBtnDummy.Name = "barBtnDummy";
            this.barBtnDummy.Size = new System.Drawing.Size(BAR_BTN_DUMMY_DEF_WIDTH, 0);
            // 
            // barBtnScan
            // 
            this.barBtnScan.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnScan.Caption = "扫 描";
            this.barBtnScan.Glyph = global::VLink.Properties.Resources.scan;
            this.barBtnScan.Id = 67;
            this.barBtnScan.Name = "barBtnScan";
            this.barBtnScan.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnScan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnScan_ItemClick);
            // 
            // barLargeButtonItem4
            // 
            this.barLargeButtonItem4.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barLargeButtonItem4.CloseSubMenuOnClick = false;
            this.barLargeButtonItem4.DropDownEnabled = false;
            this.barLargeButtonItem4.Enabled = false;
            this.barLargeButtonItem4.Id = 68;
            this.barLargeButtonItem4.Name = "barLargeButtonItem4";
            // 
            // barBtnStart
            // 
            this.barBtnStart.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnStart.Caption = "开 始";
            this.barBtnStart.Glyph = global::VLink.Properties.Resources.start;
            this.barBtnStart.Id = 57;
            this.barBtnStart.Name = "barBtnStart";
            this.barBtnStart.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnStart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptStart_ItemClick);
            // 
            // barBtnPause
            // 
            this.barBtnPause.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnPause.Caption = "暂 停";
            this.barBtnPause.Glyph = global::VLink.Properties.Resources.pause;
            this.barBtnPause.Id = 58;
            this.barBtnPause.Name = "barBtnPause";
            this.barBtnPause.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnPause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptPause_ItemClick);
            // 
            // barBtnStop
            // 
            this.barBtnStop.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnStop.Caption = "停 止";
            this.barBtnStop.Glyph = global::VLink.Properties.Resources.stop;
            this.barBtnStop.Id = 59;
            this.barBtnStop.Name = "barBtnStop";
            this.barBtnStop.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barBtnStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptStop_ItemClick);
            // 
            // barTop
            // 
            this.barTop.BarName = "Main menu";
            this.barTop.DockCol = 0;
            this.barTop.DockRow = 0;
            this.barTop.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTop.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barTopFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.barTopCfg),
            new DevExpress.XtraBars.LinkPersistInfo(this.barTopOpt),
            new DevExpress.XtraBars.LinkPersistInfo(this.barTopHelp)});
            this.barTop.OptionsBar.AllowQuickCustomization = false;
            this.barTop.OptionsBar.DrawDragBorder = false;
            this.barTop.OptionsBar.MultiLine = true;
            this.barTop.OptionsBar.UseWholeRow = true;
            this.barTop.Text = "Main menu";
            // 
            // barTopFile
            // 
            this.barTopFile.AllowRightClickInMenu = false;
            this.barTopFile.AllowSerializeChildren = DevExpress.Utils.DefaultBoolean.False;
            this.barTopFile.AutoFillEditorWidth = false;
            this.barTopFile.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barTopFile.Caption = "文件(&F)";
            this.barTopFile.Id = 3;
            this.barTopFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barFileLog)});
            this.barTopFile.Name = "barTopFile";
            // 
            // barFileLog
            // 
            this.barFileLog.Caption = "运行日志";
            this.barFileLog.Id = 43;
            this.barFileLog.Name = "barFileLog";
            this.barFileLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barFileLog_ItemClick);
            // 
            // barTopCfg
            // 
            this.barTopCfg.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barTopCfg.Caption = "配置(&C)";
            this.barTopCfg.Id = 6;
            this.barTopCfg.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCfgPrj),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCfgDev),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCfgParam)});
            this.barTopCfg.Name = "barTopCfg";
            // 
            // barCfgPrj
            // 
            this.barCfgPrj.Caption = "项目管理";
            this.barCfgPrj.Id = 28;
            this.barCfgPrj.Name = "barCfgPrj";
            this.barCfgPrj.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCfgPrj_ItemClick);
            // 
            // barCfgDev
            // 
            this.barCfgDev.Caption = "设备配置";
            this.barCfgDev.Enabled = false;
            this.barCfgDev.Id = 7;
            this.barCfgDev.Name = "barCfgDev";
            this.barCfgDev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCfgDev_ItemClick);
            // 
            // barCfgParam
            // 
            this.barCfgParam.Caption = "参数配置";
            this.barCfgParam.Enabled = false;
            this.barCfgParam.Id = 8;
            this.barCfgParam.Name = "barCfgParam";
            this.barCfgParam.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCfgParam_ItemClick);
            // 
            // barTopOpt
            // 
            this.barTopOpt.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barTopOpt.Caption = "操作(&O)";
            this.barTopOpt.Id = 9;
            this.barTopOpt.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barOptCalib),
            new DevExpress.XtraBars.LinkPersistInfo(this.barOptTest),
            new DevExpress.XtraBars.LinkPersistInfo(this.barOptExit)});
            this.barTopOpt.Name = "barTopOpt";
            // 
            // barOptCalib
            // 
            this.barOptCalib.Caption = "自动校准";
            this.barOptCalib.Enabled = false;
            this.barOptCalib.Id = 48;
            this.barOptCalib.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barOptStart),
            new DevExpress.XtraBars.LinkPersistInfo(this.barOptPause),
            new DevExpress.XtraBars.LinkPersistInfo(this.barOptStop)});
            this.barOptCalib.Name = "barOptCalib";
            // 
            // barOptStart
            // 
            this.barOptStart.Caption = "开始";
            this.barOptStart.Id = 49;
            this.barOptStart.Name = "barOptStart";
            this.barOptStart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptStart_ItemClick);
            // 
            // barOptPause
            // 
            this.barOptPause.Caption = "暂停";
            this.barOptPause.Id = 50;
            this.barOptPause.Name = "barOptPause";
            this.barOptPause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptPause_ItemClick);
            // 
            // barOptStop
            // 
            this.barOptStop.Caption = "停止";
            this.barOptStop.Id = 51;
            this.barOptStop.Name = "barOptStop";
            this.barOptStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptStop_ItemClick);
            // 
            // barOptTest
            // 
            this.barOptTest.Caption = "出厂测试";
            this.barOptTest.Enabled = false;
            this.barOptTest.Id = 10;
            this.barOptTest.Name = "barOptTest";
            this.barOptTest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptTest_ItemClick);
            // 
            // barOptExit
            // 
            this.barOptExit.Caption = "退出程序";
            this.barOptExit.Id = 29;
            this.barOptExit.Name = "barOptExit";
            this.barOptExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barOptExit_ItemClick);
            // 
            // barTopHelp
            // 
            this.barTopHelp.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barTopHelp.Caption = "帮助(&H)";
            this.barTopHelp.Id = 11;
            this.barTopHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barHelpAbout),
            new DevExpress.XtraBars.LinkPersistInfo(this.barHelpReg),
            new DevExpress.XtraBars.LinkPersistInfo(this.barHelpUpgrade),
            new DevExpress.XtraBars.LinkPersistInfo(this.barHelpRecord)});
            this.barTopHelp.Name = "barTopHelp";
            // 
            // barHelpAbout
            // 
            this.barHelpAbout.Caption = "关于";
            this.barHelpAbout.Id = 12;
            this.barHelpAbout.Name = "barHelpAbout";
            this.barHelpAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barHelpAbout_ItemClick);
            // 
            // barHelpReg
            // 
            this.barHelpReg.Caption = "注册";
            this.barHelpReg.Id = 31;
            this.barHelpReg.Name = "barHelpReg";
            this.barHelpReg.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barHelpReg_ItemClick);
            // 
            // barHelpUpgrade
            // 
            this.barHelpUpgrade.Caption = "检查版本";
            this.barHelpUpgrade.Id = 71;
            this.barHelpUpgrade.Name = "barHelpUpgrade";
            this.barHelpUpgrade.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barHelpUpgrade_ItemClick);
            // 
            // barHelpRecord
            // 
            this.barHelpRecord.Caption = "更新记录";
            this.barHelpRecord.Id = 72;
            this.barHelpRecord.Name = "barHelpRecord";
            this.barHelpRecord.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barHelpRecord_ItemClick);
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Status bar";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusTime),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusPrj),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusPres),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusTemp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusCurrent),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusHart),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSysStatus)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DrawDragBorder = false;
            this.barStatus.OptionsBar.UseWholeRow = true;
            this.barStatus.Text = "Status bar";
            // 
            // barStatusTime
            // 
            this.barStatusTime.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barStatusTime.Border = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.barStatusTime.Caption = "用时: ";
            this.barStatusTime.Id = 32;
            this.barStatusTime.Name = "barStatusTime";
            this.barStatusTime.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            this.barStatusTime.Size = new System.Drawing.Size(200, 0);
            this.barStatusTime.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStatusTime.Width = 200;
            // 
            // barStatusPrj
            // 
            this.barStatusPrj.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barStatusPrj.Border = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.barStatusPrj.Caption = "项目: ";
            this.barStatusPrj.Id = 61;
            this.barStatusPrj.Name = "barStatusPrj";
            this.barStatusPrj.Size = new System.Drawing.Size(140, 0);
            this.barStatusPrj.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStatusPrj.Width = 140;
            // 
            // barStatusPres
            // 
            this.barStatusPres.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barStatusPres.Border = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.barStatusPres.Caption = "CPC:";
            this.barStatusPres.Id = 33;
            this.barStatusPres.Name = "barStatusPres";
            this.barStatusPres.Size = new System.Drawing.Size(100, 0);
            this.barStatusPres.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStatusPres.Width = 100;
            // 
            // barStatusTemp
            // 
            this.barStatusTemp.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barStatusTemp.Border = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.barStatusTemp.Caption = "温箱:";
            this.barStatusTemp.Id = 34;
            this.barStatusTemp.Name = "barStatusTemp";
            this.barStatusTemp.Size = new System.Drawing.Size(100, 0);
            this.barStatusTemp.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStatusTemp.Width = 100;
            // 
            // barStatusCurrent
            // 
            this.barStatusCurrent.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barStatusCurrent.Border = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.barStatusCurrent.Caption = "万用表:";
            this.barStatusCurrent.Id = 35;
            this.barStatusCurrent.Name = "barStatusCurrent";
            this.barStatusCurrent.Size = new System.Drawing.Size(100, 0);
            this.barStatusCurrent.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStatusCurrent.Width = 100;
            // 
            // barStatusHart
            // 
            this.barStatusHart.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barStatusHart.Border = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.barStatusHart.Id = 65;
            this.barStatusHart.Name = "barStatusHart";
            this.barStatusHart.Size = new System.Drawing.Size(320, 0);
            this.barStatusHart.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStatusHart.Width = 320;
            // 
            // barSysStatus
            // 
            this.barSysStatus.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this.barSysStatus.Border = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.barSysStatus.Id = 78;
            this.barSysStatus.ItemAppearance.Normal.ForeColor = System.Drawing.Color.Red;
            this.barSysStatus.ItemAppearance.Normal.Options.UseForeColor = true;
            this.barSysStatus.Name = "barSysStatus";
            this.barSysStatus.Size = new System.Drawing.Size(BAR_BTN_DUMMY_DEF_WIDTH, 0);
            this.barSysStatus.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barSysStatus.Width = BAR_BTN_DUMMY_DEF_WIDTH;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(1484, 91);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 730);
            this.barDockControlBottom.Size = new System.Drawing.Size(1484, 31);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 91);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 639);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1484, 91);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 639);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.ActAsDropDown = true;
            this.barButtonItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonItem1.Caption = "文件(F)";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barBtnPrj
            // 
            this.barBtnPrj.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barBtnPrj.Caption = "项目管理";
            this.barBtnPrj.Id = 1;
            this.barBtnPrj.Name = "barBtnPrj";
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "配置(C)";
            this.barSubItem1.Id = 2;
            this.barSubItem1.Name = "barSubItem1";
            // 
            // barListItem1
            // 
            this.barListItem1.Caption = "barListItem1";
            this.barListItem1.Id = 19;
            this.barListItem1.Name = "barListItem1";
            // 
            // barLinkContainerItem1
            // 
            this.barLinkContainerItem1.Caption = "barLinkContainerItem1";
            this.barLinkContainerItem1.Id = 20;
            this.barLinkContainerItem1.Name = "barLinkContainerItem1";
            // 
            // barToolbarsListItem1
            // 
            this.barToolbarsListItem1.Caption = "barToolbarsListItem1";
            this.barToolbarsListItem1.Id = 21;
            this.barToolbarsListItem1.Name = "barToolbarsListItem1";
            // 
            // skinBarSubItem1
            // 
            this.skinBarSubItem1.Caption = "skinBarSubItem1";
            this.skinBarSubItem1.Id = 22;
            this.skinBarSubItem1.Name = "skinBarSubItem1";
            // 
            // barButtonItem8
            // 
            this.barButtonItem8.Caption = "barButtonItem8";
            this.barButtonItem8.Id = 23;
            this.barButtonItem8.Name = "barButtonItem8";
            // 
            // barFilePrj
            // 
            this.barFilePrj.Caption = "项目管理";
            this.barFilePrj.Id = 27;
            this.barFilePrj.Name = "barFilePrj";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem1.Id = 38;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Caption = "barStaticItem2";
            this.barStaticItem2.Id = 39;
            this.barStaticItem2.Name = "barStaticItem2";
            this.barStaticItem2.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItem3
            // 
            this.barStaticItem3.Caption = "barStaticItem3";
            this.barStaticItem3.Id = 40;
            this.barStaticItem3.Name = "barStaticItem3";
            this.barStaticItem3.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItem4
            // 
            this.barStaticItem4.Caption = "barStaticItem4";
            this.barStaticItem4.Id = 41;
            this.barStaticItem4.Name = "barStaticItem4";
            this.barStaticItem4.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItem5
            // 
            this.barStaticItem5.Caption = "barStaticItem5";
            this.barStaticItem5.Id = 42;
            this.barStaticItem5.Name = "barStaticItem5";
            this.barStaticItem5.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barBtnOption
            // 
            this.barBtnOption.Id = 63;
            this.barBtnOption.Name = "barBtnOption";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barButtonItem2.Caption = "56575";
            this.barButtonItem2.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.Glyph")));
            this.barButtonItem2.Id = 69;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barStaticItem6
            // 
            this.barStaticItem6.Caption = "检查版本";
            this.barStaticItem6.Id = SW_VER_CODE;
            this.barStaticItem6.Name = "barStaticItem6";
            this.barStaticItem6.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barLargeButtonItem2
            // 
            this.barLargeButtonItem2.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barLargeButtonItem2.Caption = "运行日志";
            this.barLargeButtonItem2.Glyph = global::VLink.Properties.Resources.log;
            this.barLargeButtonItem2.Id = 60;
            this.barLargeButtonItem2.Name = "barLargeButtonItem2";
            this.barLargeButtonItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // workTimer
            // 
            this.workTimer.Interval = 10000;
            this.workTimer.Tick += new System.EventHandler(this.workTimer_Tick);
            // 
            // barLargeButtonItem1
            // 
            this.barLargeButtonItem1.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barLargeButtonItem1.Caption = "开 始";
            this.barLargeButtonItem1.Enabled = false;
            this.barLargeButtonItem1.Glyph = global::VLink.Properties.Resources.start;
            this.barLargeButtonItem1.Id = 57;
            this.barLargeButtonItem1.Name = "barLargeButtonItem1";
            this.barLargeButtonItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barLargeButtonItem3
            // 
            this.barLargeButtonItem3.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barLargeButtonItem3.Caption = "开 始";
            this.barLargeButtonItem3.Enabled = false;
            this.barLargeButtonItem3.Glyph = global::VLink.Properties.Resources.start;
            this.barLargeButtonItem3.Id = 57;
            this.barLargeButtonItem3.Name = "barLargeButtonItem3";
            this.barLargeButtonItem3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // verTimer
            // 
            this.verTimer.Enabled = true;
            this.verTimer.Interval = 20000;
            this.verTimer.Tick += new System.EventHandler(this.verTimer_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "calib.png");
            this.imageList1.Images.SetKeyName(1, "test.png");
            // 
            // tabPane1
            // 
            this.tabPane1.Controls.Add(this.tabPage_Calib);
            this.tabPane1.Controls.Add(this.tabPage_Test);
            this.tabPane1.Controls.Add(this.tabPage_Current);
            this.tabPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPane1.Location = new System.Drawing.Point(0, 0);
            this.tabPane1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPane1.Name = "tabPane1";
            this.tabPane1.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.tabPage_Calib,
            this.tabPage_Current,
            this.tabPage_Test});
            this.tabPane1.RegularSize = new System.Drawing.Size(1484, 337);
            this.tabPane1.SelectedPage = this.tabPage_Calib;
            this.tabPane1.Size = new System.Drawing.Size(1484, 337);
            this.tabPane1.TabIndex = 31;
            this.tabPane1.Text = "温度补偿";
            this.tabPane1.SelectedPageChanging += new DevExpress.XtraBars.Navigation.SelectedPageChangingEventHandler(this.tabPane1_SelectedPageChanging);
            this.tabPane1.SelectedPageIndexChanged += new System.EventHandler(this.tabPane1_SelectedPageIndexChanged);
            // 
            // tabPage_Calib
            // 
            this.tabPage_Calib.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.tabPage_Calib.Appearance.Options.UseBackColor = true;
            this.tabPage_Calib.Caption = "设备校准";
            this.tabPage_Calib.Controls.Add(this.calibData);
            this.tabPage_Calib.ItemShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabPage_Calib.Name = "tabPage_Calib";
            this.tabPage_Calib.Properties.ShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabPage_Calib.Size = new System.Drawing.Size(1466, 291);
            // 
            // calibData
            // 
            this.calibData.AllowUserToAddRows = false;
            this.calibData.AllowUserToResizeRows = false;
            this.calibData.BackgroundColor = System.Drawing.Color.White;
            this.calibData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.calibData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.calibData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.select,
            this.devCh,
            this.scan,
            this.status,
            this.details,
            this.ver,
            this.SN,
            this.bSN,
            this.sSN,
            this.longAddr,
            this.paramID,
            this.zero,
            this.span,
            this.gain,
            this.tempmV,
            this.wrParam,
            this.calibCurrent,
            this.calibPres,
            this.dataBackup,
            this.testCurrent,
            this.testPres,
            this.tag});
            this.calibData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calibData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.calibData.GridColor = System.Drawing.SystemColors.ActiveCaption;
            this.calibData.Location = new System.Drawing.Point(0, 0);
            this.calibData.MultiSelect = false;
            this.calibData.Name = "calibData";
            this.calibData.RowHeadersVisible = false;
            this.calibData.RowTemplate.Height = 23;
            this.calibData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.calibData.Size = new System.Drawing.Size(1466, 291);
            this.calibData.TabIndex = 15;
            this.calibData.TabStop = false;
            this.calibData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.calibData_CellClick);
            this.calibData.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.calibData_CellFormatting);
            this.calibData.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.calibData_EditingControlShowing);
            // 
            // select
            // 
            this.select.DataPropertyName = "select";
            this.select.FalseValue = "false";
            this.select.HeaderText = "选择";
            this.select.Name = "select";
            this.select.ReadOnly = true;
            this.select.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.select.TrueValue = "true";
            this.select.Width = 40;
            // 
            // devCh
            // 
            this.devCh.DataPropertyName = "devCh";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.devCh.DefaultCellStyle = dataGridViewCellStyle1;
            this.devCh.HeaderText = "通道";
            this.devCh.Name = "devCh";
            this.devCh.ReadOnly = true;
            this.devCh.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.devCh.Width = 40;
            // 
            // scan
            // 
            this.scan.DataPropertyName = "scan";
            this.scan.HeaderText = "";
            this.scan.Name = "scan";
            this.scan.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.scan.Width = 40;
            // 
            // status
            // 
            this.status.DataPropertyName = "status";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.status.DefaultCellStyle = dataGridViewCellStyle2;
            this.status.HeaderText = "状态";
            this.status.Name = "status";
            this.status.ReadOnly = true;
            this.status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.status.Width = 40;
            // 
            // details
            // 
            this.details.DataPropertyName = "details";
            this.details.HeaderText = "";
            this.details.Name = "details";
            this.details.ReadOnly = true;
            this.details.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.details.Width = 40;
            // 
            // ver
            // 
            this.ver.DataPropertyName = "ver";
            this.ver.HeaderText = "版本";
            this.ver.Name = "ver";
            this.ver.ReadOnly = true;
            this.ver.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ver.Width = 60;
            // 
            // SN
            // 
            this.SN.DataPropertyName = "SN";
            this.SN.HeaderText = "变送器序列号";
            this.SN.MaxInputLength = 24;
            this.SN.Name = "SN";
            this.SN.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SN.Width = 120;
            // 
            // bSN
            // 
            this.bSN.DataPropertyName = "bSN";
            this.bSN.HeaderText = "主板序列号";
            this.bSN.MaxInputLength = 12;
            this.bSN.Name = "bSN";
            this.bSN.ReadOnly = true;
            this.bSN.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // sSN
            // 
            this.sSN.DataPropertyName = "sSN";
            this.sSN.HeaderText = "传感器/工装编号";
            this.sSN.MaxInputLength = 12;
            this.sSN.Name = "sSN";
            this.sSN.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.sSN.Width = 120;
            // 
            // longAddr
            // 
            this.longAddr.DataPropertyName = "longAddr";
            this.longAddr.HeaderText = "长帧地址";
            this.longAddr.Name = "longAddr";
            this.longAddr.ReadOnly = true;
            this.longAddr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.longAddr.Width = 60;
            // 
            // paramID
            // 
            this.paramID.DataPropertyName = "paramID";
            dataGridViewCellStyle3.NullValue = "配置1";
            this.paramID.DefaultCellStyle = dataGridViewCellStyle3;
            this.paramID.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.paramID.HeaderText = "校准配置";
            this.paramID.Items.AddRange(new object[] {
            "配置1",
            "配置2",
            "配置3",
            "配置4",
            "配置5"});
            this.paramID.Name = "paramID";
            this.paramID.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.paramID.Width = 80;
            // 
            // zero
            // 
            this.zero.DataPropertyName = "zero";
            this.zero.HeaderText = "下限mV";
            this.zero.Name = "zero";
            this.zero.ReadOnly = true;
            this.zero.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.zero.Width = 60;
            // 
            // span
            // 
            this.span.DataPropertyName = "span";
            this.span.HeaderText = "上限mV";
            this.span.Name = "span";
            this.span.ReadOnly = true;
            this.span.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.span.Width = 60;
            // 
            // gain
            // 
            this.gain.DataPropertyName = "gain";
            this.gain.HeaderText = "增益";
            this.gain.Name = "gain";
            this.gain.ReadOnly = true;
            this.gain.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.gain.Width = 40;
            // 
            // tempmV
            // 
            this.tempmV.DataPropertyName = "tempmV";
            this.tempmV.HeaderText = "温度mV";
            this.tempmV.Name = "tempmV";
            this.tempmV.ReadOnly = true;
            this.tempmV.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.tempmV.Width = 60;
            // 
            // wrParam
            // 
            this.wrParam.DataPropertyName = "wrParam";
            this.wrParam.HeaderText = "写入参数";
            this.wrParam.Name = "wrParam";
            this.wrParam.ReadOnly = true;
            this.wrParam.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.wrParam.Width = 80;
            // 
            // calibCurrent
            // 
            this.calibCurrent.DataPropertyName = "calibCurrent";
            this.calibCurrent.HeaderText = "电流校准";
            this.calibCurrent.Name = "calibCurrent";
            this.calibCurrent.ReadOnly = true;
            this.calibCurrent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // calibPres
            // 
            this.calibPres.DataPropertyName = "calibPres";
            this.calibPres.HeaderText = "压力校准";
            this.calibPres.Name = "calibPres";
            this.calibPres.ReadOnly = true;
            this.calibPres.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataBackup
            // 
            this.dataBackup.DataPropertyName = "dataBackup";
            this.dataBackup.HeaderText = "数据备份";
            this.dataBackup.Name = "dataBackup";
            this.dataBackup.ReadOnly = true;
            this.dataBackup.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // testCurrent
            // 
            this.testCurrent.DataPropertyName = "testCurrent";
            this.testCurrent.HeaderText = "电流测试";
            this.testCurrent.Name = "testCurrent";
            this.testCurrent.ReadOnly = true;
            this.testCurrent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // testPres
            // 
            this.testPres.DataPropertyName = "testPres";
            this.testPres.HeaderText = "压力测试";
            this.testPres.Name = "testPres";
            this.testPres.ReadOnly = true;
            this.testPres.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tag
            // 
            this.tag.DataPropertyName = "tag";
            this.tag.HeaderText = "位号";
            this.tag.MaxInputLength = 8;
            this.tag.Name = "tag";
            this.tag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tabPage_Test
            // 
            this.tabPage_Test.Caption = "出厂测试";
            this.tabPage_Test.Controls.Add(this.testDataList);
            this.tabPage_Test.ItemShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabPage_Test.Name = "tabPage_Test";
            this.tabPage_Test.Properties.ShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabPage_Test.Size = new System.Drawing.Size(1466, 291);
            // 
            // testDataList
            // 
            this.testDataList.AllowUserToAddRows = false;
            this.testDataList.AllowUserToResizeRows = false;
            this.testDataList.BackgroundColor = System.Drawing.Color.White;
            this.testDataList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.testDataList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.testDataList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.t_select,
            this.t_devCh,
            this.t_scan,
            this.t_status,
            this.boardSN,
            this.t_SN,
            this.result,
            this.maxErr,
            this.maxDiff,
            this.P1,
            this.P2,
            this.P3,
            this.P4,
            this.P5,
            this.A1,
            this.A2,
            this.A3,
            this.A4,
            this.A5,
            this.U_A1,
            this.U_A2,
            this.U_A3,
            this.U_A4,
            this.U_A5,
            this.D_A5,
            this.D_A4,
            this.D_A3,
            this.D_A2,
            this.D_A1,
            this.err1,
            this.err2,
            this.err3,
            this.err4,
            this.err5,
            this.diff1,
            this.diff2,
            this.diff3,
            this.diff4,
            this.diff5,
            this.report});
            this.testDataList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.testDataList.GridColor = System.Drawing.SystemColors.ActiveCaption;
            this.testDataList.Location = new System.Drawing.Point(0, 0);
            this.testDataList.MultiSelect = false;
            this.testDataList.Name = "testDataList";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.testDataList.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.testDataList.RowHeadersVisible = false;
            this.testDataList.RowTemplate.Height = 23;
            this.testDataList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.testDataList.Size = new System.Drawing.Size(1466, 291);
            this.testDataList.TabIndex = 15;
            this.testDataList.TabStop = false;
            this.testDataList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.testDataList_CellClick);
            // 
            // t_select
            // 
            this.t_select.DataPropertyName = "t_select";
            this.t_select.FalseValue = "false";
            this.t_select.HeaderText = "选择";
            this.t_select.Name = "t_select";
            this.t_select.ReadOnly = true;
            this.t_select.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.t_select.TrueValue = "true";
            this.t_select.Width = 40;
            // 
            // t_devCh
            // 
            this.t_devCh.DataPropertyName = "t_devCh";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.t_devCh.DefaultCellStyle = dataGridViewCellStyle5;
            this.t_devCh.HeaderText = "通道";
            this.t_devCh.Name = "t_devCh";
            this.t_devCh.ReadOnly = true;
            this.t_devCh.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.t_devCh.Width = 40;
            // 
            // t_scan
            // 
            this.t_scan.DataPropertyName = "t_scan";
            this.t_scan.HeaderText = "";
            this.t_scan.Name = "t_scan";
            this.t_scan.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.t_scan.Width = 60;
            // 
            // t_status
            // 
            this.t_status.DataPropertyName = "t_status";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.t_status.DefaultCellStyle = dataGridViewCellStyle6;
            this.t_status.HeaderText = "状态";
            this.t_status.Name = "t_status";
            this.t_status.ReadOnly = true;
            this.t_status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.t_status.Width = 40;
            // 
            // boardSN
            // 
            this.boardSN.DataPropertyName = "boardSN";
            this.boardSN.HeaderText = "主板编号";
            this.boardSN.MaxInputLength = 16;
            this.boardSN.Name = "boardSN";
            this.boardSN.ReadOnly = true;
            this.boardSN.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // t_SN
            // 
            this.t_SN.DataPropertyName = "t_SN";
            this.t_SN.HeaderText = "序列号(双击可编辑)";
            this.t_SN.MaxInputLength = 24;
            this.t_SN.Name = "t_SN";
            this.t_SN.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.t_SN.Width = 120;
            // 
            // result
            // 
            this.result.DataPropertyName = "result";
            this.result.HeaderText = "检测结果";
            this.result.Name = "result";
            this.result.ReadOnly = true;
            this.result.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.result.Width = SW_VER_CODE;
            // 
            // maxErr
            // 
            this.maxErr.DataPropertyName = "maxErr";
            this.maxErr.HeaderText = "最大误差";
            this.maxErr.Name = "maxErr";
            this.maxErr.ReadOnly = true;
            this.maxErr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.maxErr.Width = SW_VER_CODE;
            // 
            // maxDiff
            // 
            this.maxDiff.DataPropertyName = "maxDiff";
            this.maxDiff.HeaderText = "最大回差";
            this.maxDiff.Name = "maxDiff";
            this.maxDiff.ReadOnly = true;
            this.maxDiff.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.maxDiff.Width = SW_VER_CODE;
            // 
            // P1
            // 
            this.P1.DataPropertyName = "P1";
            this.P1.HeaderText = "检测值1";
            this.P1.Name = "P1";
            this.P1.ReadOnly = true;
            this.P1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.P1.Width = SW_VER_CODE;
            // 
            // P2
            // 
            this.P2.DataPropertyName = "P2";
            this.P2.HeaderText = "检测值2";
            this.P2.Name = "P2";
            this.P2.ReadOnly = true;
            this.P2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.P2.Width = SW_VER_CODE;
            // 
            // P3
            // 
            this.P3.DataPropertyName = "P3";
            this.P3.HeaderText = "检测值3";
            this.P3.Name = "P3";
            this.P3.ReadOnly = true;
            this.P3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.P3.Width = SW_VER_CODE;
            // 
            // P4
            // 
            this.P4.DataPropertyName = "P4";
            this.P4.HeaderText = "检测值4";
            this.P4.Name = "P4";
            this.P4.ReadOnly = true;
            this.P4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.P4.Width = SW_VER_CODE;
            // 
            // P5
            // 
            this.P5.DataPropertyName = "P5";
            this.P5.HeaderText = "检测值5";
            this.P5.Name = "P5";
            this.P5.ReadOnly = true;
            this.P5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.P5.Width = SW_VER_CODE;
            // 
            // A1
            // 
            this.A1.DataPropertyName = "A1";
            this.A1.HeaderText = "理论电流1";
            this.A1.Name = "A1";
            this.A1.ReadOnly = true;
            this.A1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.A1.Width = SW_VER_CODE;
            // 
            // A2
            // 
            this.A2.DataPropertyName = "A2";
            this.A2.HeaderText = "理论电流2";
            this.A2.Name = "A2";
            this.A2.ReadOnly = true;
            this.A2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.A2.Width = SW_VER_CODE;
            // 
            // A3
            // 
            this.A3.DataPropertyName = "A3";
            this.A3.HeaderText = "理论电流3";
            this.A3.Name = "A3";
            this.A3.ReadOnly = true;
            this.A3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.A3.Width = SW_VER_CODE;
            // 
            // A4
            // 
            this.A4.DataPropertyName = "A4";
            this.A4.HeaderText = "理论电流4";
            this.A4.Name = "A4";
            this.A4.ReadOnly = true;
            this.A4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.A4.Width = SW_VER_CODE;
            // 
            // A5
            // 
            this.A5.DataPropertyName = "A5";
            this.A5.HeaderText = "理论电流5";
            this.A5.Name = "A5";
            this.A5.ReadOnly = true;
            this.A5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.A5.Width = SW_VER_CODE;
            // 
            // U_A1
            // 
            this.U_A1.DataPropertyName = "U_A1";
            this.U_A1.HeaderText = "上行程-A1";
            this.U_A1.Name = "U_A1";
            this.U_A1.ReadOnly = true;
            this.U_A1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_A1.Width = SW_VER_CODE;
            // 
            // U_A2
            // 
            this.U_A2.DataPropertyName = "U_A2";
            this.U_A2.HeaderText = "上行程-A2";
            this.U_A2.Name = "U_A2";
            this.U_A2.ReadOnly = true;
            this.U_A2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_A2.Width = SW_VER_CODE;
            // 
            // U_A3
            // 
            this.U_A3.DataPropertyName = "U_A3";
            this.U_A3.HeaderText = "上行程-A3";
            this.U_A3.Name = "U_A3";
            this.U_A3.ReadOnly = true;
            this.U_A3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_A3.Width = SW_VER_CODE;
            // 
            // U_A4
            // 
            this.U_A4.DataPropertyName = "U_A4";
            this.U_A4.HeaderText = "上行程-A4";
            this.U_A4.Name = "U_A4";
            this.U_A4.ReadOnly = true;
            this.U_A4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_A4.Width = SW_VER_CODE;
            // 
            // U_A5
            // 
            this.U_A5.DataPropertyName = "U_A5";
            this.U_A5.HeaderText = "上行程-A5";
            this.U_A5.Name = "U_A5";
            this.U_A5.ReadOnly = true;
            this.U_A5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_A5.Width = SW_VER_CODE;
            // 
            // D_A5
            // 
            this.D_A5.DataPropertyName = "D_A5";
            this.D_A5.HeaderText = "下行程-A5";
            this.D_A5.Name = "D_A5";
            this.D_A5.ReadOnly = true;
            this.D_A5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.D_A5.Width = SW_VER_CODE;
            // 
            // D_A4
            // 
            this.D_A4.DataPropertyName = "D_A4";
            this.D_A4.HeaderText = "下行程-A4";
            this.D_A4.Name = "D_A4";
            this.D_A4.ReadOnly = true;
            this.D_A4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.D_A4.Width = SW_VER_CODE;
            // 
            // D_A3
            // 
            this.D_A3.DataPropertyName = "D_A3";
            this.D_A3.HeaderText = "下行程-A3";
            this.D_A3.Name = "D_A3";
            this.D_A3.ReadOnly = true;
            this.D_A3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.D_A3.Width = SW_VER_CODE;
            // 
            // D_A2
            // 
            this.D_A2.DataPropertyName = "D_A2";
            this.D_A2.HeaderText = "下行程-A2";
            this.D_A2.Name = "D_A2";
            this.D_A2.ReadOnly = true;
            this.D_A2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.D_A2.Width = SW_VER_CODE;
            // 
            // D_A1
            // 
            this.D_A1.DataPropertyName = "D_A1";
            this.D_A1.HeaderText = "下行程A-1";
            this.D_A1.Name = "D_A1";
            this.D_A1.ReadOnly = true;
            this.D_A1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.D_A1.Width = SW_VER_CODE;
            // 
            // err1
            // 
            this.err1.DataPropertyName = "err1";
            this.err1.HeaderText = "基本误差1";
            this.err1.Name = "err1";
            this.err1.ReadOnly = true;
            this.err1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.err1.Width = SW_VER_CODE;
            // 
            // err2
            // 
            this.err2.DataPropertyName = "err2";
            this.err2.HeaderText = "基本误差2";
            this.err2.Name = "err2";
            this.err2.ReadOnly = true;
            this.err2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.err2.Width = SW_VER_CODE;
            // 
            // err3
            // 
            this.err3.DataPropertyName = "err3";
            this.err3.HeaderText = "基本误差3";
            this.err3.Name = "err3";
            this.err3.ReadOnly = true;
            this.err3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.err3.Width = SW_VER_CODE;
            // 
            // err4
            // 
            this.err4.DataPropertyName = "err4";
            this.err4.HeaderText = "基本误差4";
            this.err4.Name = "err4";
            this.err4.ReadOnly = true;
            this.err4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.err4.Width = SW_VER_CODE;
            // 
            // err5
            // 
            this.err5.DataPropertyName = "err5";
            this.err5.HeaderText = "基本误差5";
            this.err5.Name = "err5";
            this.err5.ReadOnly = true;
            this.err5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.err5.Width = SW_VER_CODE;
            // 
            // diff1
            // 
            this.diff1.DataPropertyName = "diff1";
            this.diff1.HeaderText = "基本回差1";
            this.diff1.Name = "diff1";
            this.diff1.ReadOnly = true;
            this.diff1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.diff1.Width = SW_VER_CODE;
            // 
            // diff2
            // 
            this.diff2.DataPropertyName = "diff2";
            this.diff2.HeaderText = "基本回差2";
            this.diff2.Name = "diff2";
            this.diff2.ReadOnly = true;
            this.diff2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.diff2.Width = SW_VER_CODE;
            // 
            // diff3
            // 
            this.diff3.DataPropertyName = "diff3";
            this.diff3.HeaderText = "基本回差3";
            this.diff3.Name = "diff3";
            this.diff3.ReadOnly = true;
            this.diff3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.diff3.Width = SW_VER_CODE;
            // 
            // diff4
            // 
            this.diff4.DataPropertyName = "diff4";
            this.diff4.HeaderText = "基本回差4";
            this.diff4.Name = "diff4";
            this.diff4.ReadOnly = true;
            this.diff4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.diff4.Width = SW_VER_CODE;
            // 
            // diff5
            // 
            this.diff5.DataPropertyName = "diff5";
            this.diff5.HeaderText = "基本回差5";
            this.diff5.Name = "diff5";
            this.diff5.ReadOnly = true;
            this.diff5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.diff5.Width = SW_VER_CODE;
            // 
            // report
            // 
            this.report.DataPropertyName = "report";
            this.report.HeaderText = "出厂报告";
            this.report.Name = "report";
            this.report.ReadOnly = true;
            this.report.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.report.Width = 120;
            // 
            // tabPage_Current
            // 
            this.tabPage_Current.Caption = "电流微调";
            this.tabPage_Current.Controls.Add(this.CurrentCalibList);
            this.tabPage_Current.ItemShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabPage_Current.Name = "tabPage_Current";
            this.tabPage_Current.Properties.ShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabPage_Current.Size = new System.Drawing.Size(1466, 291);
            // 
            // CurrentCalibList
            // 
            this.CurrentCalibList.AllowUserToAddRows = false;
            this.CurrentCalibList.AllowUserToResizeRows = false;
            this.CurrentCalibList.BackgroundColor = System.Drawing.Color.White;
            this.CurrentCalibList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Tahoma", 9F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.CurrentCalibList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.CurrentCalibList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.CurrentCalibList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.aoCalib_Select,
            this.aoCalib_Ch,
            this.aoCalib_Scan,
            this.aoCalib_Status,
            this.aoCalib_Ver,
            this.aoCalib_A1,
            this.aoCalib_A2,
            this.aoCalib_A3,
            this.aoCalib_A4,
            this.aoCalib_A5,
            this.aoCalib_rA1,
            this.aoCalib_rA2,
            this.aoCalib_rA3,
            this.aoCalib_rA4,
            this.aoCalib_rA5});
            this.CurrentCalibList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentCalibList.GridColor = System.Drawing.SystemColors.ActiveCaption;
            this.CurrentCalibList.Location = new System.Drawing.Point(0, 0);
            this.CurrentCalibList.MultiSelect = false;
            this.CurrentCalibList.Name = "CurrentCalibList";
            this.CurrentCalibList.RowHeadersVisible = false;
            this.CurrentCalibList.RowTemplate.Height = 23;
            this.CurrentCalibList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.CurrentCalibList.Size = new System.Drawing.Size(1466, 291);
            this.CurrentCalibList.TabIndex = 16;
            this.CurrentCalibList.TabStop = false;
            this.CurrentCalibList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CurrentCalibList_CellClick);
            // 
            // aoCalib_Select
            // 
            this.aoCalib_Select.DataPropertyName = "aoCalib_Select";
            this.aoCalib_Select.FalseValue = "false";
            this.aoCalib_Select.HeaderText = "选择";
            this.aoCalib_Select.Name = "aoCalib_Select";
            this.aoCalib_Select.ReadOnly = true;
            this.aoCalib_Select.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.aoCalib_Select.TrueValue = "true";
            this.aoCalib_Select.Width = 40;
            // 
            // aoCalib_Ch
            // 
            this.aoCalib_Ch.DataPropertyName = "aoCalib_Ch";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.aoCalib_Ch.DefaultCellStyle = dataGridViewCellStyle8;
            this.aoCalib_Ch.HeaderText = "通道";
            this.aoCalib_Ch.Name = "aoCalib_Ch";
            this.aoCalib_Ch.ReadOnly = true;
            this.aoCalib_Ch.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_Ch.Width = 60;
            // 
            // aoCalib_Scan
            // 
            this.aoCalib_Scan.DataPropertyName = "aoCalib_Scan";
            this.aoCalib_Scan.HeaderText = "";
            this.aoCalib_Scan.Name = "aoCalib_Scan";
            this.aoCalib_Scan.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.aoCalib_Scan.Width = 60;
            // 
            // aoCalib_Status
            // 
            this.aoCalib_Status.DataPropertyName = "aoCalib_Status";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.aoCalib_Status.DefaultCellStyle = dataGridViewCellStyle9;
            this.aoCalib_Status.HeaderText = "状态";
            this.aoCalib_Status.Name = "aoCalib_Status";
            this.aoCalib_Status.ReadOnly = true;
            this.aoCalib_Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_Status.Width = 80;
            // 
            // aoCalib_Ver
            // 
            this.aoCalib_Ver.DataPropertyName = "aoCalib_Ver";
            this.aoCalib_Ver.HeaderText = "版本";
            this.aoCalib_Ver.Name = "aoCalib_Ver";
            this.aoCalib_Ver.ReadOnly = true;
            this.aoCalib_Ver.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_Ver.Width = SW_VER_CODE;
            // 
            // aoCalib_A1
            // 
            this.aoCalib_A1.DataPropertyName = "aoCalib_A1";
            this.aoCalib_A1.HeaderText = "校准电流1";
            this.aoCalib_A1.Name = "aoCalib_A1";
            this.aoCalib_A1.ReadOnly = true;
            this.aoCalib_A1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_A1.Width = SW_VER_CODE;
            // 
            // aoCalib_A2
            // 
            this.aoCalib_A2.DataPropertyName = "aoCalib_A2";
            this.aoCalib_A2.HeaderText = "校准电流2";
            this.aoCalib_A2.Name = "aoCalib_A2";
            this.aoCalib_A2.ReadOnly = true;
            this.aoCalib_A2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_A2.Width = SW_VER_CODE;
            // 
            // aoCalib_A3
            // 
            this.aoCalib_A3.DataPropertyName = "aoCalib_A3";
            this.aoCalib_A3.HeaderText = "校准电流3";
            this.aoCalib_A3.Name = "aoCalib_A3";
            this.aoCalib_A3.ReadOnly = true;
            this.aoCalib_A3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_A3.Width = SW_VER_CODE;
            // 
            // aoCalib_A4
            // 
            this.aoCalib_A4.DataPropertyName = "aoCalib_A4";
            this.aoCalib_A4.HeaderText = "校准电流4";
            this.aoCalib_A4.Name = "aoCalib_A4";
            this.aoCalib_A4.ReadOnly = true;
            this.aoCalib_A4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_A4.Width = SW_VER_CODE;
            // 
            // aoCalib_A5
            // 
            this.aoCalib_A5.DataPropertyName = "aoCalib_A5";
            this.aoCalib_A5.HeaderText = "校准电流5";
            this.aoCalib_A5.Name = "aoCalib_A5";
            this.aoCalib_A5.ReadOnly = true;
            this.aoCalib_A5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_A5.Width = SW_VER_CODE;
            // 
            // aoCalib_rA1
            // 
            this.aoCalib_rA1.DataPropertyName = "aoCalib_rA1";
            this.aoCalib_rA1.HeaderText = "实际电流1";
            this.aoCalib_rA1.Name = "aoCalib_rA1";
            this.aoCalib_rA1.ReadOnly = true;
            this.aoCalib_rA1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_rA1.Width = SW_VER_CODE;
            // 
            // aoCalib_rA2
            // 
            this.aoCalib_rA2.DataPropertyName = "aoCalib_rA2";
            this.aoCalib_rA2.HeaderText = "实际电流2";
            this.aoCalib_rA2.Name = "aoCalib_rA2";
            this.aoCalib_rA2.ReadOnly = true;
            this.aoCalib_rA2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_rA2.Width = SW_VER_CODE;
            // 
            // aoCalib_rA3
            // 
            this.aoCalib_rA3.DataPropertyName = "aoCalib_rA3";
            this.aoCalib_rA3.HeaderText = "实际电流3";
            this.aoCalib_rA3.Name = "aoCalib_rA3";
            this.aoCalib_rA3.ReadOnly = true;
            this.aoCalib_rA3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_rA3.Width = SW_VER_CODE;
            // 
            // aoCalib_rA4
            // 
            this.aoCalib_rA4.DataPropertyName = "aoCalib_rA4";
            this.aoCalib_rA4.HeaderText = "实际电流4";
            this.aoCalib_rA4.Name = "aoCalib_rA4";
            this.aoCalib_rA4.ReadOnly = true;
            this.aoCalib_rA4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_rA4.Width = SW_VER_CODE;
            // 
            // aoCalib_rA5
            // 
            this.aoCalib_rA5.DataPropertyName = "aoCalib_rA5";
            this.aoCalib_rA5.HeaderText = "实际电流5";
            this.aoCalib_rA5.Name = "aoCalib_rA5";
            this.aoCalib_rA5.ReadOnly = true;
            this.aoCalib_rA5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.aoCalib_rA5.Width = SW_VER_CODE;
            // 
            // spliCtrl
            // 
            this.spliCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spliCtrl.Horizontal = false;
            this.spliCtrl.Location = new System.Drawing.Point(0, 91);
            this.spliCtrl.Name = "spliCtrl";
            // 
            // spliCtrl.Panel1
            // 
            this.spliCtrl.Panel1.Controls.Add(this.tabPane1);
            this.spliCtrl.Panel1.MinSize = 100;
            this.spliCtrl.Panel1.Text = "Panel1";
            // 
            // spliCtrl.Panel2
            // 
            this.spliCtrl.Panel2.Controls.Add(this.errorCtrl);
            this.spliCtrl.Panel2.Controls.Add(this.btnGenReport);
            this.spliCtrl.Panel2.Controls.Add(this.log);
            this.spliCtrl.Panel2.Controls.Add(this.sleepMode);
            this.spliCtrl.Panel2.Controls.Add(this.btnSkipWait);
            this.spliCtrl.Panel2.Controls.Add(this.progressBarControl1);
            this.spliCtrl.Panel2.Controls.Add(this.btnSubWindiwClose);
            this.spliCtrl.Panel2.Controls.Add(this.logTitle);
            this.spliCtrl.Panel2.Text = "Panel2";
            this.spliCtrl.Size = new System.Drawing.Size(1484, 639);
            this.spliCtrl.SplitterPosition = 337;
            this.spliCtrl.TabIndex = 20;
            // 
            // btnGenReport
            // 
            this.btnGenReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGenReport.Location = new System.Drawing.Point(1372, SW_VER_CODE);
            this.btnGenReport.Name = "btnGenReport";
            this.btnGenReport.Size = new System.Drawing.Size(74, 29);
            this.btnGenReport.TabIndex = 18;
            this.btnGenReport.Text = "生成报告";
            this.btnGenReport.Click += new System.EventHandler(this.btnGenReport_Click);
            // 
            // log
            // 
            this.log.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.log.Location = new System.Drawing.Point(2, 24);
            this.log.MaxLength = 10240;
            this.log.Name = "log";
            this.log.Size = new System.Drawing.Size(1331, 274);
            this.log.TabIndex = 17;
            this.log.Text = "";
            // 
            // sleepMode
            // 
            this.sleepMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sleepMode.AutoSize = true;
            this.sleepMode.Checked = true;
            this.sleepMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sleepMode.Location = new System.Drawing.Point(1364, 42);
            this.sleepMode.Name = "sleepMode";
            this.sleepMode.Size = new System.Drawing.Size(98, 18);
            this.sleepMode.TabIndex = 16;
            this.sleepMode.Text = "禁止系统休眠";
            this.sleepMode.UseVisualStyleBackColor = true;
            this.sleepMode.CheckedChanged += new System.EventHandler(this.sleepMode_CheckedChanged);
            // 
            // btnSkipWait
            // 
            this.btnSkipWait.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSkipWait.Location = new System.Drawing.Point(1372, 122);
            this.btnSkipWait.Name = "btnSkipWait";
            this.btnSkipWait.Size = new System.Drawing.Size(74, 29);
            this.btnSkipWait.TabIndex = 15;
            this.btnSkipWait.Text = "结束等待";
            this.btnSkipWait.Click += new System.EventHandler(this.btnSkipWait_Click);
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.Location = new System.Drawing.Point(1, 1);
            this.progressBarControl1.MenuManager = this.barMain;
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Properties.ShowTitle = true;
            this.progressBarControl1.Size = new System.Drawing.Size(259, 21);
            this.progressBarControl1.TabIndex = 14;
            this.progressBarControl1.Visible = false;
            // 
            // btnSubWindiwClose
            // 
            this.btnSubWindiwClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubWindiwClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSubWindiwClose.Image = global::VLink.Properties.Resources.close;
            this.btnSubWindiwClose.Location = new System.Drawing.Point(1459, 0);
            this.btnSubWindiwClose.Name = "btnSubWindiwClose";
            this.btnSubWindiwClose.Size = new System.Drawing.Size(25, 22);
            this.btnSubWindiwClose.TabIndex = 12;
            this.btnSubWindiwClose.TabStop = false;
            this.btnSubWindiwClose.Click += new System.EventHandler(this.btnSubWindiwClose_Click);
            // 
            // logTitle
            // 
            this.logTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.logTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.logTitle.Location = new System.Drawing.Point(0, 0);
            this.logTitle.Name = "logTitle";
            this.logTitle.Size = new System.Drawing.Size(1484, 22);
            this.logTitle.TabIndex = 11;
            this.logTitle.Text = "运行日志   ";
            this.logTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // errorCtrl
            // 
            this.errorCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.errorCtrl.AutoSize = true;
            this.errorCtrl.ForeColor = System.Drawing.Color.Red;
            this.errorCtrl.Location = new System.Drawing.Point(1352, 186);
            this.errorCtrl.Name = "errorCtrl";
            this.errorCtrl.Size = new System.Drawing.Size(110, 18);
            this.errorCtrl.TabIndex = 19;
            this.errorCtrl.Text = "故障时停止温箱";
            this.errorCtrl.UseVisualStyleBackColor = true;
            // 
            // VLink
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1484, 761);
            this.Controls.Add(this.spliCtrl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "VLink";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VLink_FormClosing);
            this.Resize += new System.EventHandler(this.VLink_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.barMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPane1)).EndInit();
            this.tabPane1.ResumeLayout(false);
            this.tabPage_Calib.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.calibData)).EndInit();
            this.tabPage_Test.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.testDataList)).EndInit();
            this.tabPage_Current.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CurrentCalibList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spliCtrl)).EndInit();
            this.spliCtrl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
