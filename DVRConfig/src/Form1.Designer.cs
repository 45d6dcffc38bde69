namespace DVRConfig
{
    partial class Form1
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabInformation = new System.Windows.Forms.TabPage();
            this.tabVideoSetup = new System.Windows.Forms.TabPage();
            this.tabTime = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.uxStackLogo = new System.Windows.Forms.PictureBox();
            this.uxExit = new System.Windows.Forms.Button();
            this.uxURL = new System.Windows.Forms.LinkLabel();
            this.uxProductName = new System.Windows.Forms.Label();
            this.uxDevice = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.uxProductVersion = new System.Windows.Forms.Label();
            this.uxSave = new System.Windows.Forms.Button();
            this.uxLoad = new System.Windows.Forms.Button();
            this.uxFactoryReset = new System.Windows.Forms.Button();
            this.uxProgramStatusStrip = new System.Windows.Forms.StatusStrip();
            this.uxProgramStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.uxDVRSoftwareVersion = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.uxFormat = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.uxFreeSpace = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.uxCapacity = new System.Windows.Forms.Label();
            this.uxUsedSpace = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.uxVolume = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.uxSetDateTime = new System.Windows.Forms.Button();
            this.uxPCTime = new System.Windows.Forms.Label();
            this.uxPCDate = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.uxDVRTime = new System.Windows.Forms.Label();
            this.uxDVRDate = new System.Windows.Forms.Label();
            this.uxScreenLink = new System.Windows.Forms.LinkLabel();
            this.uxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.uxRecFree = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.uxRecUsed = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.uxRecTotal = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.uxSaveIndicator = new System.Windows.Forms.ToolStripStatusLabel();
            this.uxFormatDrive = new System.Windows.Forms.Button();
            this.uxTabImages = new System.Windows.Forms.ImageList(this.components);
            this.tabAudioSetup = new System.Windows.Forms.TabPage();
            this.uxRecQuality = new System.Windows.Forms.GroupBox();
            this.uxRecQuality6 = new System.Windows.Forms.RadioButton();
            this.uxRecQuality5 = new System.Windows.Forms.RadioButton();
            this.uxRecQuality4 = new System.Windows.Forms.RadioButton();
            this.uxRecQuality3 = new System.Windows.Forms.RadioButton();
            this.uxRecQuality2 = new System.Windows.Forms.RadioButton();
            this.uxVideoSource = new System.Windows.Forms.GroupBox();
            this.uxVideoSource2 = new System.Windows.Forms.RadioButton();
            this.uxVideoSource1 = new System.Windows.Forms.RadioButton();
            this.uxRecResolution = new System.Windows.Forms.GroupBox();
            this.uxRecResolution4 = new System.Windows.Forms.RadioButton();
            this.uxRecResolution3 = new System.Windows.Forms.RadioButton();
            this.uxRecResolution2 = new System.Windows.Forms.RadioButton();
            this.uxRecResolution1 = new System.Windows.Forms.RadioButton();
            this.uxVideoInput = new System.Windows.Forms.GroupBox();
            this.uxVideoInput2 = new System.Windows.Forms.RadioButton();
            this.uxVideoInput1 = new System.Windows.Forms.RadioButton();
            this.uxEnableAudio = new System.Windows.Forms.CheckBox();
            this.uxRecBitrate = new System.Windows.Forms.GroupBox();
            this.uxRecBitrate2 = new System.Windows.Forms.RadioButton();
            this.uxRecBitrate1 = new System.Windows.Forms.RadioButton();
            this.uxLeftGainBar = new System.Windows.Forms.TrackBar();
            this.uxLeftGain = new System.Windows.Forms.Label();
            this.uxLeftGainLabel = new System.Windows.Forms.Label();
            this.uxRightGainBar = new System.Windows.Forms.TrackBar();
            this.uxRightGain = new System.Windows.Forms.Label();
            this.uxRightGainLabel = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.uxRecQuality8 = new System.Windows.Forms.RadioButton();
            this.uxRecQuality7 = new System.Windows.Forms.RadioButton();
            this.uxRecQuality10 = new System.Windows.Forms.RadioButton();
            this.uxRecQuality9 = new System.Windows.Forms.RadioButton();
            this.uxUpgrade = new System.Windows.Forms.Button();
            this.uxOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.uxImport = new System.Windows.Forms.Button();
            this.uxExport = new System.Windows.Forms.Button();
            this.uxSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.uxBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.uxChannels = new System.Windows.Forms.GroupBox();
            this.uxChannels2 = new System.Windows.Forms.RadioButton();
            this.uxChannels1 = new System.Windows.Forms.RadioButton();
            this.uxMicBias = new System.Windows.Forms.ComboBox();
            this.uxMicBiasLabel = new System.Windows.Forms.Label();
            this.tabAdvAGC = new System.Windows.Forms.TabPage();
            this.uxLeftAGC = new System.Windows.Forms.GroupBox();
            this.uxLTargetGain = new System.Windows.Forms.ComboBox();
            this.label26 = new System.Windows.Forms.Label();
            this.uxLAttackTime = new System.Windows.Forms.ComboBox();
            this.label28 = new System.Windows.Forms.Label();
            this.uxLDecayTime = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.uxLHysteresis = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.uxLClipStep = new System.Windows.Forms.CheckBox();
            this.uxLThreshold = new System.Windows.Forms.ComboBox();
            this.uxLDebounce = new System.Windows.Forms.GroupBox();
            this.uxLNoiseDet = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.uxLSignalDet = new System.Windows.Forms.ComboBox();
            this.label34 = new System.Windows.Forms.Label();
            this.uxRightAGC = new System.Windows.Forms.GroupBox();
            this.uxRDebounce = new System.Windows.Forms.GroupBox();
            this.uxRSignalDet = new System.Windows.Forms.ComboBox();
            this.label35 = new System.Windows.Forms.Label();
            this.uxRNoiseDet = new System.Windows.Forms.ComboBox();
            this.label36 = new System.Windows.Forms.Label();
            this.uxRThreshold = new System.Windows.Forms.ComboBox();
            this.uxRClipStep = new System.Windows.Forms.CheckBox();
            this.label37 = new System.Windows.Forms.Label();
            this.uxRHysteresis = new System.Windows.Forms.ComboBox();
            this.label38 = new System.Windows.Forms.Label();
            this.uxRDecayTime = new System.Windows.Forms.ComboBox();
            this.label39 = new System.Windows.Forms.Label();
            this.uxRAttackTime = new System.Windows.Forms.ComboBox();
            this.label40 = new System.Windows.Forms.Label();
            this.uxRTargetGain = new System.Windows.Forms.ComboBox();
            this.label41 = new System.Windows.Forms.Label();
            this.uxInputGain = new System.Windows.Forms.GroupBox();
            this.uxInputGain1 = new System.Windows.Forms.RadioButton();
            this.uxInputGain2 = new System.Windows.Forms.RadioButton();
            this.uxGain = new System.Windows.Forms.GroupBox();
            this.uxRecQuality1 = new System.Windows.Forms.RadioButton();
            this.uxIFrameOnly = new System.Windows.Forms.CheckBox();
            this.uxVideoBitrate = new System.Windows.Forms.GroupBox();
            this.uxVideoBitrate2 = new System.Windows.Forms.RadioButton();
            this.uxVideoBitrate1 = new System.Windows.Forms.RadioButton();
            this.uxRecQualityVBR = new System.Windows.Forms.GroupBox();
            this.uxRecQualityVBR1 = new System.Windows.Forms.RadioButton();
            this.uxRecQualityVBR5 = new System.Windows.Forms.RadioButton();
            this.uxRecQualityVBR4 = new System.Windows.Forms.RadioButton();
            this.uxRecQualityVBR3 = new System.Windows.Forms.RadioButton();
            this.uxRecQualityVBR2 = new System.Windows.Forms.RadioButton();
            this.uxOverlay = new System.Windows.Forms.Button();
            this.tabTools = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.uxRecResolution5 = new System.Windows.Forms.RadioButton();
            this.uxPincode = new System.Windows.Forms.MaskedTextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.uxFourOne = new System.Windows.Forms.Button();
            this.uxCardReader = new System.Windows.Forms.Button();
            this.uxRefresh = new System.Windows.Forms.Button();
            this.tabGSensor = new System.Windows.Forms.TabPage();
            this.uxEnableGRec = new System.Windows.Forms.CheckBox();
            this.uxCalibrateG = new System.Windows.Forms.Button();
            this.uxStartRec = new System.Windows.Forms.GroupBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.uxGSample = new System.Windows.Forms.ComboBox();
            this.label43 = new System.Windows.Forms.Label();
            this.uxGThresholdOn = new StackLtd.Windows.Forms.NumericTextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.uxGTimeoutOn = new StackLtd.Windows.Forms.NumericTextBox();
            this.uxStopRec = new System.Windows.Forms.GroupBox();
            this.label46 = new System.Windows.Forms.Label();
            this.uxGTimeoutOff = new StackLtd.Windows.Forms.NumericTextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.uxGThresholdOff = new StackLtd.Windows.Forms.NumericTextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.uxStopRecDisable = new System.Windows.Forms.CheckBox();
            this.uxOrientation = new System.Windows.Forms.ComboBox();
            this.uxPlaneImages = new System.Windows.Forms.ImageList(this.components);
            this.label50 = new System.Windows.Forms.Label();
            this.uxEnableGSensors = new System.Windows.Forms.CheckBox();
            this.uxChannels3 = new System.Windows.Forms.RadioButton();
            this.tabRecControl = new System.Windows.Forms.TabPage();
            this.uxRecMode = new System.Windows.Forms.ComboBox();
            this.label51 = new System.Windows.Forms.Label();
            this.uxPolarity = new System.Windows.Forms.GroupBox();
            this.uxPolarity1 = new System.Windows.Forms.RadioButton();
            this.uxPolarity2 = new System.Windows.Forms.RadioButton();
            this.uxPolarity3 = new System.Windows.Forms.RadioButton();
            this.uxEventRec = new System.Windows.Forms.GroupBox();
            this.label54 = new System.Windows.Forms.Label();
            this.uxCFFull = new System.Windows.Forms.GroupBox();
            this.uxCFFull2 = new System.Windows.Forms.RadioButton();
            this.uxCFFull1 = new System.Windows.Forms.RadioButton();
            this.uxRetrigger = new System.Windows.Forms.CheckBox();
            this.uxPostTime = new StackLtd.Windows.Forms.TimeSpanControl();
            this.uxPreTime = new StackLtd.Windows.Forms.TimeSpanControl();
            this.uxEnablePreTime = new System.Windows.Forms.CheckBox();
            this.uxMMPlaneImages = new System.Windows.Forms.ImageList(this.components);
            this.tabInterfaces = new System.Windows.Forms.TabPage();
            this.uxSerialPort = new System.Windows.Forms.GroupBox();
            this.uxEnableGPS = new System.Windows.Forms.CheckBox();
            this.uxBaudRate = new System.Windows.Forms.ComboBox();
            this.label53 = new System.Windows.Forms.Label();
            this.uxEnablePTS = new System.Windows.Forms.CheckBox();
            this.uxEnableCAN = new System.Windows.Forms.CheckBox();
            this.uxCANBus = new System.Windows.Forms.GroupBox();
            this.uxCANPTS = new System.Windows.Forms.CheckBox();
            this.uxCANRecCtrl = new System.Windows.Forms.CheckBox();
            this.label56 = new System.Windows.Forms.Label();
            this.uxSTProtocol = new System.Windows.Forms.ComboBox();
            this.uxCANBaud = new System.Windows.Forms.ComboBox();
            this.label57 = new System.Windows.Forms.Label();
            this.tabRecorder = new System.Windows.Forms.TabPage();
            this.uxRecorderGrid = new System.Windows.Forms.DataGridView();
            this.uxRecBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.uxFindNextChannel = new System.Windows.Forms.Button();
            this.uxFindChannel = new System.Windows.Forms.TextBox();
            this.uxAvailableChannels = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.uxRecordedChannels = new System.Windows.Forms.TextBox();
            this.label58 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.uxCANSource = new System.Windows.Forms.ComboBox();
            this.label60 = new System.Windows.Forms.Label();
            this.uxCalibration = new System.Windows.Forms.GroupBox();
            this.label61 = new System.Windows.Forms.Label();
            this.uxWheelCircum = new StackLtd.Windows.Forms.NumericTextBox();
            this.uxCircumUnits = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.uxNoChannels = new System.Windows.Forms.GroupBox();
            this.uxChannelLimit = new System.Windows.Forms.TextBox();
            this.tabAlarms = new System.Windows.Forms.TabPage();
            this.uxAlarmGrid = new System.Windows.Forms.DataGridView();
            this.uxAlarmBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.uxNewAlarm = new System.Windows.Forms.Button();
            this.uxDeleteAlarm = new System.Windows.Forms.Button();
            this.uxEditAlarm = new System.Windows.Forms.Button();
            this.tabMisc = new System.Windows.Forms.TabPage();
            this.uxVideoFile = new System.Windows.Forms.GroupBox();
            this.uxVideoFilePrefix = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label24 = new System.Windows.Forms.Label();
            this.uxFileCounterStart = new System.Windows.Forms.NumericUpDown();
            this.uxResetCounter = new System.Windows.Forms.CheckBox();
            this.uxRecMaxSize = new System.Windows.Forms.ComboBox();
            this.label52 = new System.Windows.Forms.Label();
            this.uxRecCtrlLink = new System.Windows.Forms.LinkLabel();
            this.uxGSensorLink = new System.Windows.Forms.LinkLabel();
            this.uxAlarmContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemNewAlarm = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemEditAlarm = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemDeleteSelAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteAllAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.uxRecNoCamera = new System.Windows.Forms.CheckBox();
            this.uxDiagLog = new System.Windows.Forms.CheckBox();
            this.uxConnectionInfo = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.uxEthernet = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.label63 = new System.Windows.Forms.Label();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.comboBox5 = new System.Windows.Forms.ComboBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.uxStaticIPAddress = new StackLtd.Windows.Forms.IPAddressControl();
            this.uxDVRSerialNo = new StackLtd.Windows.Forms.NumericTextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.uxFeatureList = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.uxEthChEditor = new System.Windows.Forms.Button();
            this.tabCardReader = new System.Windows.Forms.TabPage();
            this.uxCFCardGrid = new System.Windows.Forms.DataGridView();
            this.uxCardDownload = new System.Windows.Forms.GroupBox();
            this.uxCFCancel = new System.Windows.Forms.Button();
            this.uxCFDownload = new System.Windows.Forms.Button();
            this.uxSaveBrowse = new System.Windows.Forms.Button();
            this.uxSaveTo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.uxColumnCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.uxColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uxColumnDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uxColumnDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uxColumnSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uxColumnProgress = new StackLtd.Windows.Forms.DataGridViewProgressBarColumn();
            this.uxCardReaderLink = new System.Windows.Forms.LinkLabel();
            this.uxLogBook = new System.Windows.Forms.LinkLabel();
            this.uxLapMarker = new System.Windows.Forms.GroupBox();
            this.uxLapCondition = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.uxLapChannel = new System.Windows.Forms.ComboBox();
            this.uxLapMarkerCanbus = new System.Windows.Forms.RadioButton();
            this.uxLapMarkerSwitch = new System.Windows.Forms.RadioButton();
            this.uxLapMarkerDisabled = new System.Windows.Forms.RadioButton();
            this.uxPTSMsg = new System.Windows.Forms.GroupBox();
            this.uxPTSCANID = new StackLtd.Windows.Forms.NumericTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewProgressBarColumn1 = new StackLtd.Windows.Forms.DataGridViewProgressBarColumn();
            this.uxDownloadStatus = new System.Windows.Forms.Label();
            this.uxModel = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabInformation.SuspendLayout();
            this.tabVideoSetup.SuspendLayout();
            this.tabTime.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxStackLogo)).BeginInit();
            this.uxProgramStatusStrip.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabAudioSetup.SuspendLayout();
            this.uxRecQuality.SuspendLayout();
            this.uxVideoSource.SuspendLayout();
            this.uxRecResolution.SuspendLayout();
            this.uxVideoInput.SuspendLayout();
            this.uxRecBitrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxLeftGainBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uxRightGainBar)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.uxChannels.SuspendLayout();
            this.tabAdvAGC.SuspendLayout();
            this.uxLeftAGC.SuspendLayout();
            this.uxLDebounce.SuspendLayout();
            this.uxRightAGC.SuspendLayout();
            this.uxRDebounce.SuspendLayout();
            this.uxInputGain.SuspendLayout();
            this.uxGain.SuspendLayout();
            this.uxVideoBitrate.SuspendLayout();
            this.uxRecQualityVBR.SuspendLayout();
            this.tabTools.SuspendLayout();
            this.tabGSensor.SuspendLayout();
            this.uxStartRec.SuspendLayout();
            this.uxStopRec.SuspendLayout();
            this.tabRecControl.SuspendLayout();
            this.uxPolarity.SuspendLayout();
            this.uxEventRec.SuspendLayout();
            this.uxCFFull.SuspendLayout();
            this.tabInterfaces.SuspendLayout();
            this.uxSerialPort.SuspendLayout();
            this.uxCANBus.SuspendLayout();
            this.tabRecorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxRecorderGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uxRecBindingSource)).BeginInit();
            this.groupBox7.SuspendLayout();
            this.uxCalibration.SuspendLayout();
            this.uxNoChannels.SuspendLayout();
            this.tabAlarms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxAlarmGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uxAlarmBindingSource)).BeginInit();
            this.tabMisc.SuspendLayout();
            this.uxVideoFile.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxFileCounterStart)).BeginInit();
            this.uxAlarmContextMenu.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.tabCardReader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxCFCardGrid)).BeginInit();
            this.uxCardDownload.SuspendLayout();
            this.uxLapMarker.SuspendLayout();
            this.uxPTSMsg.SuspendLayout();
            this.SuspendLayout();
            // uxBackgroundWorker
            this.uxBackgroundWorker.WorkerSupportsCancellation = true;
            this.uxBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.uxBackgroundWorker_DoWork);
            this.uxBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.uxBackgroundWorker_RunWorkerCompleted);
            // uxTabImages
            this.uxTabImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("uxTabImages.ImageStream")));
            this.uxTabImages.TransparentColor = System.Drawing.Color.Transparent;
            // uxPlaneImages
            this.uxPlaneImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("uxPlaneImages.ImageStream")));
            this.uxPlaneImages.TransparentColor = System.Drawing.Color.Transparent;
            // uxMMPlaneImages
            this.uxMMPlaneImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.uxMMPlaneImages.ImageSize = new System.Drawing.Size(48, 48);
            this.uxMMPlaneImages.TransparentColor = System.Drawing.Color.Transparent;
            // uxRecBindingSource
            this.uxRecBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.uxRecBindingSource_ListChanged);
            // uxAlarmBindingSource
            this.uxAlarmBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.uxAlarmBindingSource_ListChanged);
            // uxAlarmContextMenu
            this.uxAlarmContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemNewAlarm,
            this.toolStripSeparator1,
            this.menuItemEditAlarm,
            this.toolStripSeparator2,
            this.menuItemDeleteSelAlarms,
            this.menuItemDeleteAllAlarms});
            this.uxAlarmContextMenu.Name = "uxAlarmContextMenu";
            this.uxAlarmContextMenu.Size = new System.Drawing.Size(199, 104);
            this.uxAlarmContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.uxAlarmContextMenu_Opening);
            this.uxAlarmContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.uxAlarmContextMenu_ItemClicked);
            // menuItemNewAlarm
            this.menuItemNewAlarm.Name = "menuItemNewAlarm";
            this.menuItemNewAlarm.Size = new System.Drawing.Size(198, 22);
            this.menuItemNewAlarm.Text = "New Alarm...";
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(195, 6);
            // menuItemEditAlarm
            this.menuItemEditAlarm.Name = "menuItemEditAlarm";
            this.menuItemEditAlarm.Size = new System.Drawing.Size(198, 22);
            this.menuItemEditAlarm.Text = "Edit Alarm...";
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(195, 6);
            // menuItemDeleteSelAlarms
            this.menuItemDeleteSelAlarms.Name = "menuItemDeleteSelAlarms";
            this.menuItemDeleteSelAlarms.Size = new System.Drawing.Size(198, 22);
            this.menuItemDeleteSelAlarms.Text = "Delete Selected Alarms";
            // menuItemDeleteAllAlarms
            this.menuItemDeleteAllAlarms.Name = "menuItemDeleteAllAlarms";
            this.menuItemDeleteAllAlarms.Size = new System.Drawing.Size(198, 22);
            this.menuItemDeleteAllAlarms.Text = "Delete All Alarms";
            // dataGridViewTextBoxColumn1
            this.dataGridViewTextBoxColumn1.HeaderText = "File Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // dataGridViewTextBoxColumn2
            this.dataGridViewTextBoxColumn2.HeaderText = "Start Date";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // dataGridViewTextBoxColumn3
            this.dataGridViewTextBoxColumn3.HeaderText = "Duration";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // dataGridViewTextBoxColumn4
            this.dataGridViewTextBoxColumn4.HeaderText = "Size";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // dataGridViewProgressBarColumn1
            this.dataGridViewProgressBarColumn1.HeaderText = "Progress";
            this.dataGridViewProgressBarColumn1.Name = "dataGridViewProgressBarColumn1";
            // panel1
            this.panel1.Controls.Add(this.uxStackLogo);
            this.panel1.Controls.Add(this.uxProductName);
            this.panel1.Controls.Add(this.uxProductVersion);
            this.panel1.Controls.Add(this.uxURL);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(430, 60);
            this.panel1.TabIndex = 0;
            // uxStackLogo
            this.uxStackLogo.Image = ((System.Drawing.Image)(resources.GetObject("uxStackLogo.Image")));
            this.uxStackLogo.Location = new System.Drawing.Point(12, 6);
            this.uxStackLogo.Name = "uxStackLogo";
            this.uxStackLogo.Size = new System.Drawing.Size(120, 48);
            this.uxStackLogo.TabIndex = 0;
            this.uxStackLogo.TabStop = false;
            // uxProductName
            this.uxProductName.AutoSize = true;
            this.uxProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uxProductName.Location = new System.Drawing.Point(144, 8);
            this.uxProductName.Name = "uxProductName";
            this.uxProductName.Size = new System.Drawing.Size(74, 16);
            this.uxProductName.TabIndex = 1;
            this.uxProductName.Text = "DVRConfig";
            // uxProductVersion
            this.uxProductVersion.Location = new System.Drawing.Point(144, 27);
            this.uxProductVersion.Name = "uxProductVersion";
            this.uxProductVersion.Size = new System.Drawing.Size(120, 13);
            this.uxProductVersion.TabIndex = 2;
            this.uxProductVersion.Text = "1.0.0.0";
            // uxURL
            this.uxURL.AutoSize = true;
            this.uxURL.Location = new System.Drawing.Point(144, 42);
            this.uxURL.Name = "uxURL";
            this.uxURL.Size = new System.Drawing.Size(202, 13);
            this.uxURL.TabIndex = 3;
            this.uxURL.Text = "http://www.valemarksystems.example/";
            this.uxURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.uxURL_LinkClicked);
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(440, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Device:";
            // uxDevice
            this.uxDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxDevice.Location = new System.Drawing.Point(490, 8);
            this.uxDevice.Name = "uxDevice";
            this.uxDevice.Size = new System.Drawing.Size(150, 21);
            this.uxDevice.TabIndex = 2;
            this.uxDevice.SelectedIndexChanged += new System.EventHandler(this.uxDevice_SelectedIndexChanged);
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(440, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Model:";
            // uxModel
            this.uxModel.Location = new System.Drawing.Point(490, 38);
            this.uxModel.Name = "uxModel";
            this.uxModel.Size = new System.Drawing.Size(290, 13);
            this.uxModel.TabIndex = 4;
            // tabControl1
            this.tabControl1.Controls.Add(this.tabInformation);
            this.tabControl1.Controls.Add(this.tabCardReader);
            this.tabControl1.Controls.Add(this.tabVideoSetup);
            this.tabControl1.Controls.Add(this.tabAudioSetup);
            this.tabControl1.Controls.Add(this.tabAdvAGC);
            this.tabControl1.Controls.Add(this.tabGSensor);
            this.tabControl1.Controls.Add(this.tabRecControl);
            this.tabControl1.Controls.Add(this.tabInterfaces);
            this.tabControl1.Controls.Add(this.tabRecorder);
            this.tabControl1.Controls.Add(this.tabAlarms);
            this.tabControl1.Controls.Add(this.tabMisc);
            this.tabControl1.Controls.Add(this.tabTime);
            this.tabControl1.Controls.Add(this.tabTools);
            this.tabControl1.ImageList = this.uxTabImages;
            this.tabControl1.Location = new System.Drawing.Point(12, 66);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(776, 472);
            this.tabControl1.TabIndex = 5;
            // tabInformation
            this.tabInformation.Controls.Add(this.groupBox6);
            this.tabInformation.Controls.Add(this.groupBox5);
            this.tabInformation.Controls.Add(this.panel2);
            this.tabInformation.Controls.Add(this.uxConnectionInfo);
            this.tabInformation.Location = new System.Drawing.Point(4, 44);
            this.tabInformation.Name = "tabInformation";
            this.tabInformation.Padding = new System.Windows.Forms.Padding(3);
            this.tabInformation.Size = new System.Drawing.Size(768, 424);
            this.tabInformation.TabIndex = 0;
            this.tabInformation.Text = "Information";
            this.tabInformation.UseVisualStyleBackColor = true;
            // groupBox6
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.uxDVRSoftwareVersion);
            this.groupBox6.Controls.Add(this.label18);
            this.groupBox6.Location = new System.Drawing.Point(8, 8);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(360, 72);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.Text = "DVR";
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Firmware version:";
            // uxDVRSoftwareVersion
            this.uxDVRSoftwareVersion.Location = new System.Drawing.Point(130, 24);
            this.uxDVRSoftwareVersion.Name = "uxDVRSoftwareVersion";
            this.uxDVRSoftwareVersion.Size = new System.Drawing.Size(200, 13);
            this.uxDVRSoftwareVersion.TabIndex = 1;
            // label18
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(12, 48);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(236, 13);
            this.label18.TabIndex = 2;
            this.label18.Text = "Read from the DVR with its configuration.";
            // groupBox5
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.uxVolume);
            this.groupBox5.Controls.Add(this.label16);
            this.groupBox5.Controls.Add(this.uxFormat);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.uxCapacity);
            this.groupBox5.Controls.Add(this.label14);
            this.groupBox5.Controls.Add(this.uxUsedSpace);
            this.groupBox5.Controls.Add(this.label13);
            this.groupBox5.Controls.Add(this.uxFreeSpace);
            this.groupBox5.Controls.Add(this.uxRefresh);
            this.groupBox5.Controls.Add(this.uxFormatDrive);
            this.groupBox5.Location = new System.Drawing.Point(8, 86);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(360, 136);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.Text = "CF Card";
            // label12
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 24);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Volume:";
            // uxVolume
            this.uxVolume.Location = new System.Drawing.Point(90, 24);
            this.uxVolume.Name = "uxVolume";
            this.uxVolume.Size = new System.Drawing.Size(150, 13);
            this.uxVolume.TabIndex = 1;
            // label16
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(12, 44);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(41, 13);
            this.label16.TabIndex = 2;
            this.label16.Text = "Format:";
            // uxFormat
            this.uxFormat.Location = new System.Drawing.Point(90, 44);
            this.uxFormat.Name = "uxFormat";
            this.uxFormat.Size = new System.Drawing.Size(150, 13);
            this.uxFormat.TabIndex = 3;
            // label15
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(12, 64);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(52, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "Capacity:";
            // uxCapacity
            this.uxCapacity.Location = new System.Drawing.Point(90, 64);
            this.uxCapacity.Name = "uxCapacity";
            this.uxCapacity.Size = new System.Drawing.Size(150, 13);
            this.uxCapacity.TabIndex = 5;
            // label14
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 84);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(29, 13);
            this.label14.TabIndex = 6;
            this.label14.Text = "Used:";
            // uxUsedSpace
            this.uxUsedSpace.Location = new System.Drawing.Point(90, 84);
            this.uxUsedSpace.Name = "uxUsedSpace";
            this.uxUsedSpace.Size = new System.Drawing.Size(150, 13);
            this.uxUsedSpace.TabIndex = 7;
            // label13
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 104);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(29, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "Free:";
            // uxFreeSpace
            this.uxFreeSpace.Location = new System.Drawing.Point(90, 104);
            this.uxFreeSpace.Name = "uxFreeSpace";
            this.uxFreeSpace.Size = new System.Drawing.Size(150, 13);
            this.uxFreeSpace.TabIndex = 9;
            // uxRefresh
            this.uxRefresh.Location = new System.Drawing.Point(270, 20);
            this.uxRefresh.Name = "uxRefresh";
            this.uxRefresh.Size = new System.Drawing.Size(75, 23);
            this.uxRefresh.TabIndex = 10;
            this.uxRefresh.Text = "Refresh";
            this.uxRefresh.UseVisualStyleBackColor = true;
            this.uxRefresh.Click += new System.EventHandler(this.uxRefresh_Click);
            // uxFormatDrive
            this.uxFormatDrive.Location = new System.Drawing.Point(270, 49);
            this.uxFormatDrive.Name = "uxFormatDrive";
            this.uxFormatDrive.Size = new System.Drawing.Size(75, 23);
            this.uxFormatDrive.TabIndex = 11;
            this.uxFormatDrive.Text = "Format...";
            this.uxFormatDrive.UseVisualStyleBackColor = true;
            this.uxFormatDrive.Click += new System.EventHandler(this.uxFormatDrive_Click);
            // panel2
            this.panel2.Controls.Add(this.label20);
            this.panel2.Controls.Add(this.label25);
            this.panel2.Controls.Add(this.uxRecUsed);
            this.panel2.Controls.Add(this.label27);
            this.panel2.Controls.Add(this.uxRecFree);
            this.panel2.Controls.Add(this.label29);
            this.panel2.Controls.Add(this.uxRecTotal);
            this.panel2.Location = new System.Drawing.Point(8, 228);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(360, 92);
            this.panel2.TabIndex = 2;
            // label20
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 8);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(138, 13);
            this.label20.TabIndex = 0;
            this.label20.Text = "Recording time (h:mm:ss)";
            // label25
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(12, 30);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(29, 13);
            this.label25.TabIndex = 1;
            this.label25.Text = "Used:";
            // uxRecUsed
            this.uxRecUsed.Location = new System.Drawing.Point(90, 30);
            this.uxRecUsed.Name = "uxRecUsed";
            this.uxRecUsed.Size = new System.Drawing.Size(150, 13);
            this.uxRecUsed.TabIndex = 2;
            this.uxRecUsed.Text = "--:--:--";
            // label27
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(12, 50);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(29, 13);
            this.label27.TabIndex = 3;
            this.label27.Text = "Free:";
            // uxRecFree
            this.uxRecFree.Location = new System.Drawing.Point(90, 50);
            this.uxRecFree.Name = "uxRecFree";
            this.uxRecFree.Size = new System.Drawing.Size(150, 13);
            this.uxRecFree.TabIndex = 4;
            this.uxRecFree.Text = "--:--:--";
            // label29
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(12, 70);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(35, 13);
            this.label29.TabIndex = 5;
            this.label29.Text = "Total:";
            // uxRecTotal
            this.uxRecTotal.Location = new System.Drawing.Point(90, 70);
            this.uxRecTotal.Name = "uxRecTotal";
            this.uxRecTotal.Size = new System.Drawing.Size(150, 13);
            this.uxRecTotal.TabIndex = 6;
            this.uxRecTotal.Text = "--:--:--";
            // uxConnectionInfo
            this.uxConnectionInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.uxConnectionInfo.FullRowSelect = true;
            this.uxConnectionInfo.Location = new System.Drawing.Point(376, 8);
            this.uxConnectionInfo.Name = "uxConnectionInfo";
            this.uxConnectionInfo.Size = new System.Drawing.Size(376, 312);
            this.uxConnectionInfo.TabIndex = 3;
            this.uxConnectionInfo.UseCompatibleStateImageBehavior = false;
            this.uxConnectionInfo.View = System.Windows.Forms.View.Details;
            // columnHeader1
            this.columnHeader1.Name = "columnHeader1";
            this.columnHeader1.Text = "Item";
            this.columnHeader1.Width = 120;
            // columnHeader2
            this.columnHeader2.Name = "columnHeader2";
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 220;
            // tabCardReader
            this.tabCardReader.Controls.Add(this.uxCFCardGrid);
            this.tabCardReader.Controls.Add(this.uxCardDownload);
            this.tabCardReader.Controls.Add(this.uxDownloadStatus);
            this.tabCardReader.Location = new System.Drawing.Point(4, 44);
            this.tabCardReader.Name = "tabCardReader";
            this.tabCardReader.Padding = new System.Windows.Forms.Padding(3);
            this.tabCardReader.Size = new System.Drawing.Size(768, 424);
            this.tabCardReader.TabIndex = 1;
            this.tabCardReader.Text = "Card Files";
            this.tabCardReader.UseVisualStyleBackColor = true;
            // uxCFCardGrid
            this.uxCFCardGrid.AllowUserToAddRows = false;
            this.uxCFCardGrid.AllowUserToDeleteRows = false;
            this.uxCFCardGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.uxCFCardGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.uxColumnCheck,
            this.uxColumnName,
            this.uxColumnDate,
            this.uxColumnDuration,
            this.uxColumnSize,
            this.uxColumnProgress});
            this.uxCFCardGrid.Location = new System.Drawing.Point(8, 8);
            this.uxCFCardGrid.Name = "uxCFCardGrid";
            this.uxCFCardGrid.RowHeadersVisible = false;
            this.uxCFCardGrid.Size = new System.Drawing.Size(752, 300);
            this.uxCFCardGrid.TabIndex = 0;
            this.uxCFCardGrid.VirtualMode = true;
            this.uxCFCardGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.uxCFCardGrid_CellValueNeeded);
            this.uxCFCardGrid.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.uxCFCardGrid_CellValuePushed);
            this.uxCFCardGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.uxCFCardGrid_CurrentCellDirtyStateChanged);
            // uxColumnCheck
            this.uxColumnCheck.HeaderText = "Download";
            this.uxColumnCheck.Name = "uxColumnCheck";
            this.uxColumnCheck.Width = 70;
            // uxColumnName
            this.uxColumnName.HeaderText = "File Name";
            this.uxColumnName.Name = "uxColumnName";
            this.uxColumnName.ReadOnly = true;
            this.uxColumnName.Width = 218;
            // uxColumnDate
            this.uxColumnDate.HeaderText = "Start Date";
            this.uxColumnDate.Name = "uxColumnDate";
            this.uxColumnDate.ReadOnly = true;
            this.uxColumnDate.Width = 130;
            // uxColumnDuration
            this.uxColumnDuration.HeaderText = "Duration";
            this.uxColumnDuration.Name = "uxColumnDuration";
            this.uxColumnDuration.ReadOnly = true;
            this.uxColumnDuration.Width = 90;
            // uxColumnSize
            this.uxColumnSize.HeaderText = "Size";
            this.uxColumnSize.Name = "uxColumnSize";
            this.uxColumnSize.ReadOnly = true;
            this.uxColumnSize.Width = 90;
            // uxColumnProgress
            this.uxColumnProgress.HeaderText = "Progress";
            this.uxColumnProgress.Name = "uxColumnProgress";
            this.uxColumnProgress.ReadOnly = true;
            this.uxColumnProgress.Width = 150;
            // uxCardDownload
            this.uxCardDownload.Controls.Add(this.label6);
            this.uxCardDownload.Controls.Add(this.uxSaveTo);
            this.uxCardDownload.Controls.Add(this.uxSaveBrowse);
            this.uxCardDownload.Controls.Add(this.uxCFDownload);
            this.uxCardDownload.Controls.Add(this.uxCFCancel);
            this.uxCardDownload.Location = new System.Drawing.Point(8, 314);
            this.uxCardDownload.Name = "uxCardDownload";
            this.uxCardDownload.Size = new System.Drawing.Size(752, 56);
            this.uxCardDownload.TabIndex = 1;
            this.uxCardDownload.Text = "Download";
            // label6
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(46, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Save to:";
            // uxSaveTo
            this.uxSaveTo.Location = new System.Drawing.Point(70, 22);
            this.uxSaveTo.Name = "uxSaveTo";
            this.uxSaveTo.Size = new System.Drawing.Size(440, 20);
            this.uxSaveTo.TabIndex = 1;
            // uxSaveBrowse
            this.uxSaveBrowse.Location = new System.Drawing.Point(516, 20);
            this.uxSaveBrowse.Name = "uxSaveBrowse";
            this.uxSaveBrowse.Size = new System.Drawing.Size(75, 23);
            this.uxSaveBrowse.TabIndex = 2;
            this.uxSaveBrowse.Text = "Browse...";
            this.uxSaveBrowse.UseVisualStyleBackColor = true;
            this.uxSaveBrowse.Click += new System.EventHandler(this.uxSaveBrowse_Click);
            // uxCFDownload
            this.uxCFDownload.Enabled = false;
            this.uxCFDownload.Location = new System.Drawing.Point(597, 20);
            this.uxCFDownload.Name = "uxCFDownload";
            this.uxCFDownload.Size = new System.Drawing.Size(75, 23);
            this.uxCFDownload.TabIndex = 3;
            this.uxCFDownload.Text = "Download";
            this.uxCFDownload.UseVisualStyleBackColor = true;
            this.uxCFDownload.Click += new System.EventHandler(this.uxCFDownload_Click);
            // uxCFCancel
            this.uxCFCancel.Enabled = false;
            this.uxCFCancel.Location = new System.Drawing.Point(678, 20);
            this.uxCFCancel.Name = "uxCFCancel";
            this.uxCFCancel.Size = new System.Drawing.Size(65, 23);
            this.uxCFCancel.TabIndex = 4;
            this.uxCFCancel.Text = "Cancel";
            this.uxCFCancel.UseVisualStyleBackColor = true;
            this.uxCFCancel.Click += new System.EventHandler(this.uxCFCancel_Click);
            // uxDownloadStatus
            this.uxDownloadStatus.Location = new System.Drawing.Point(8, 378);
            this.uxDownloadStatus.Name = "uxDownloadStatus";
            this.uxDownloadStatus.Size = new System.Drawing.Size(752, 13);
            this.uxDownloadStatus.TabIndex = 2;
            this.uxDownloadStatus.Text = "Downloading files...";
            this.uxDownloadStatus.Visible = false;
            // tabVideoSetup
            this.tabVideoSetup.Controls.Add(this.uxVideoInput);
            this.tabVideoSetup.Controls.Add(this.uxVideoSource);
            this.tabVideoSetup.Controls.Add(this.uxRecResolution);
            this.tabVideoSetup.Controls.Add(this.uxVideoBitrate);
            this.tabVideoSetup.Controls.Add(this.uxIFrameOnly);
            this.tabVideoSetup.Controls.Add(this.uxRecQuality);
            this.tabVideoSetup.Controls.Add(this.uxRecQualityVBR);
            this.tabVideoSetup.Controls.Add(this.groupBox2);
            this.tabVideoSetup.Location = new System.Drawing.Point(4, 44);
            this.tabVideoSetup.Name = "tabVideoSetup";
            this.tabVideoSetup.Padding = new System.Windows.Forms.Padding(3);
            this.tabVideoSetup.Size = new System.Drawing.Size(768, 424);
            this.tabVideoSetup.TabIndex = 2;
            this.tabVideoSetup.Text = "Video";
            this.tabVideoSetup.UseVisualStyleBackColor = true;
            // uxVideoInput
            this.uxVideoInput.Controls.Add(this.uxVideoInput1);
            this.uxVideoInput.Controls.Add(this.uxVideoInput2);
            this.uxVideoInput.Location = new System.Drawing.Point(8, 8);
            this.uxVideoInput.Name = "uxVideoInput";
            this.uxVideoInput.Size = new System.Drawing.Size(180, 70);
            this.uxVideoInput.TabIndex = 0;
            this.uxVideoInput.Text = "Video Standard";
            // uxVideoInput1
            this.uxVideoInput1.AutoSize = true;
            this.uxVideoInput1.Location = new System.Drawing.Point(12, 20);
            this.uxVideoInput1.Name = "uxVideoInput1";
            this.uxVideoInput1.Size = new System.Drawing.Size(36, 17);
            this.uxVideoInput1.TabIndex = 0;
            this.uxVideoInput1.Text = "PAL";
            this.uxVideoInput1.UseVisualStyleBackColor = true;
            // uxVideoInput2
            this.uxVideoInput2.AutoSize = true;
            this.uxVideoInput2.Location = new System.Drawing.Point(12, 43);
            this.uxVideoInput2.Name = "uxVideoInput2";
            this.uxVideoInput2.Size = new System.Drawing.Size(42, 17);
            this.uxVideoInput2.TabIndex = 1;
            this.uxVideoInput2.Text = "NTSC";
            this.uxVideoInput2.UseVisualStyleBackColor = true;
            // uxVideoSource
            this.uxVideoSource.Controls.Add(this.uxVideoSource1);
            this.uxVideoSource.Controls.Add(this.uxVideoSource2);
            this.uxVideoSource.Location = new System.Drawing.Point(8, 84);
            this.uxVideoSource.Name = "uxVideoSource";
            this.uxVideoSource.Size = new System.Drawing.Size(180, 70);
            this.uxVideoSource.TabIndex = 1;
            this.uxVideoSource.Text = "Video Source";
            // uxVideoSource1
            this.uxVideoSource1.AutoSize = true;
            this.uxVideoSource1.Location = new System.Drawing.Point(12, 20);
            this.uxVideoSource1.Name = "uxVideoSource1";
            this.uxVideoSource1.Size = new System.Drawing.Size(66, 17);
            this.uxVideoSource1.TabIndex = 0;
            this.uxVideoSource1.Text = "Sensor 1";
            this.uxVideoSource1.UseVisualStyleBackColor = true;
            // uxVideoSource2
            this.uxVideoSource2.AutoSize = true;
            this.uxVideoSource2.Location = new System.Drawing.Point(12, 43);
            this.uxVideoSource2.Name = "uxVideoSource2";
            this.uxVideoSource2.Size = new System.Drawing.Size(66, 17);
            this.uxVideoSource2.TabIndex = 1;
            this.uxVideoSource2.Text = "Sensor 2";
            this.uxVideoSource2.UseVisualStyleBackColor = true;
            // uxRecResolution
            this.uxRecResolution.Controls.Add(this.uxRecResolution1);
            this.uxRecResolution.Controls.Add(this.uxRecResolution2);
            this.uxRecResolution.Controls.Add(this.uxRecResolution3);
            this.uxRecResolution.Controls.Add(this.uxRecResolution4);
            this.uxRecResolution.Controls.Add(this.uxRecResolution5);
            this.uxRecResolution.Location = new System.Drawing.Point(8, 160);
            this.uxRecResolution.Name = "uxRecResolution";
            this.uxRecResolution.Size = new System.Drawing.Size(180, 140);
            this.uxRecResolution.TabIndex = 2;
            this.uxRecResolution.Text = "Recording Resolution";
            // uxRecResolution1
            this.uxRecResolution1.AutoSize = true;
            this.uxRecResolution1.Location = new System.Drawing.Point(12, 20);
            this.uxRecResolution1.Name = "uxRecResolution1";
            this.uxRecResolution1.Size = new System.Drawing.Size(72, 17);
            this.uxRecResolution1.TabIndex = 0;
            this.uxRecResolution1.Text = "720 x 576";
            this.uxRecResolution1.UseVisualStyleBackColor = true;
            // uxRecResolution2
            this.uxRecResolution2.AutoSize = true;
            this.uxRecResolution2.Location = new System.Drawing.Point(12, 43);
            this.uxRecResolution2.Name = "uxRecResolution2";
            this.uxRecResolution2.Size = new System.Drawing.Size(72, 17);
            this.uxRecResolution2.TabIndex = 1;
            this.uxRecResolution2.Text = "480 x 576";
            this.uxRecResolution2.UseVisualStyleBackColor = true;
            // uxRecResolution3
            this.uxRecResolution3.AutoSize = true;
            this.uxRecResolution3.Location = new System.Drawing.Point(12, 66);
            this.uxRecResolution3.Name = "uxRecResolution3";
            this.uxRecResolution3.Size = new System.Drawing.Size(72, 17);
            this.uxRecResolution3.TabIndex = 2;
            this.uxRecResolution3.Text = "352 x 576";
            this.uxRecResolution3.UseVisualStyleBackColor = true;
            // uxRecResolution4
            this.uxRecResolution4.AutoSize = true;
            this.uxRecResolution4.Location = new System.Drawing.Point(12, 89);
            this.uxRecResolution4.Name = "uxRecResolution4";
            this.uxRecResolution4.Size = new System.Drawing.Size(72, 17);
            this.uxRecResolution4.TabIndex = 3;
            this.uxRecResolution4.Text = "352 x 288";
            this.uxRecResolution4.UseVisualStyleBackColor = true;
            // uxRecResolution5
            this.uxRecResolution5.AutoSize = true;
            this.uxRecResolution5.Location = new System.Drawing.Point(12, 112);
            this.uxRecResolution5.Name = "uxRecResolution5";
            this.uxRecResolution5.Size = new System.Drawing.Size(108, 17);
            this.uxRecResolution5.TabIndex = 4;
            this.uxRecResolution5.Text = "16:9 widescreen";
            this.uxRecResolution5.UseVisualStyleBackColor = true;
            // uxVideoBitrate
            this.uxVideoBitrate.Controls.Add(this.uxVideoBitrate1);
            this.uxVideoBitrate.Controls.Add(this.uxVideoBitrate2);
            this.uxVideoBitrate.Location = new System.Drawing.Point(196, 8);
            this.uxVideoBitrate.Name = "uxVideoBitrate";
            this.uxVideoBitrate.Size = new System.Drawing.Size(220, 70);
            this.uxVideoBitrate.TabIndex = 3;
            this.uxVideoBitrate.Text = "Bitrate Mode";
            // uxVideoBitrate1
            this.uxVideoBitrate1.AutoSize = true;
            this.uxVideoBitrate1.Location = new System.Drawing.Point(12, 20);
            this.uxVideoBitrate1.Name = "uxVideoBitrate1";
            this.uxVideoBitrate1.Size = new System.Drawing.Size(102, 17);
            this.uxVideoBitrate1.TabIndex = 0;
            this.uxVideoBitrate1.Text = "Constant (CBR)";
            this.uxVideoBitrate1.UseVisualStyleBackColor = true;
            // uxVideoBitrate2
            this.uxVideoBitrate2.AutoSize = true;
            this.uxVideoBitrate2.Location = new System.Drawing.Point(12, 43);
            this.uxVideoBitrate2.Name = "uxVideoBitrate2";
            this.uxVideoBitrate2.Size = new System.Drawing.Size(102, 17);
            this.uxVideoBitrate2.TabIndex = 1;
            this.uxVideoBitrate2.Text = "Variable (VBR)";
            this.uxVideoBitrate2.UseVisualStyleBackColor = true;
            // uxIFrameOnly
            this.uxIFrameOnly.AutoSize = true;
            this.uxIFrameOnly.Location = new System.Drawing.Point(204, 86);
            this.uxIFrameOnly.Name = "uxIFrameOnly";
            this.uxIFrameOnly.Size = new System.Drawing.Size(96, 17);
            this.uxIFrameOnly.TabIndex = 4;
            this.uxIFrameOnly.Text = "I-frames only";
            this.uxIFrameOnly.UseVisualStyleBackColor = true;
            // uxRecQuality
            this.uxRecQuality.Controls.Add(this.uxRecQuality1);
            this.uxRecQuality.Controls.Add(this.uxRecQuality2);
            this.uxRecQuality.Controls.Add(this.uxRecQuality3);
            this.uxRecQuality.Controls.Add(this.uxRecQuality4);
            this.uxRecQuality.Controls.Add(this.uxRecQuality5);
            this.uxRecQuality.Controls.Add(this.uxRecQuality6);
            this.uxRecQuality.Controls.Add(this.uxRecQuality7);
            this.uxRecQuality.Controls.Add(this.uxRecQuality8);
            this.uxRecQuality.Controls.Add(this.uxRecQuality9);
            this.uxRecQuality.Controls.Add(this.uxRecQuality10);
            this.uxRecQuality.Location = new System.Drawing.Point(196, 112);
            this.uxRecQuality.Name = "uxRecQuality";
            this.uxRecQuality.Size = new System.Drawing.Size(220, 140);
            this.uxRecQuality.TabIndex = 5;
            this.uxRecQuality.Text = "Recording Quality";
            // uxRecQuality1
            this.uxRecQuality1.AutoSize = true;
            this.uxRecQuality1.Location = new System.Drawing.Point(12, 20);
            this.uxRecQuality1.Name = "uxRecQuality1";
            this.uxRecQuality1.Size = new System.Drawing.Size(66, 17);
            this.uxRecQuality1.TabIndex = 0;
            this.uxRecQuality1.Tag = "1";
            this.uxRecQuality1.Text = "1 Mbit/s";
            this.uxRecQuality1.UseVisualStyleBackColor = true;
            // uxRecQuality2
            this.uxRecQuality2.AutoSize = true;
            this.uxRecQuality2.Location = new System.Drawing.Point(12, 43);
            this.uxRecQuality2.Name = "uxRecQuality2";
            this.uxRecQuality2.Size = new System.Drawing.Size(66, 17);
            this.uxRecQuality2.TabIndex = 1;
            this.uxRecQuality2.Tag = "2";
            this.uxRecQuality2.Text = "2 Mbit/s";
            this.uxRecQuality2.UseVisualStyleBackColor = true;
            // uxRecQuality3
            this.uxRecQuality3.AutoSize = true;
            this.uxRecQuality3.Location = new System.Drawing.Point(12, 66);
            this.uxRecQuality3.Name = "uxRecQuality3";
            this.uxRecQuality3.Size = new System.Drawing.Size(66, 17);
            this.uxRecQuality3.TabIndex = 2;
            this.uxRecQuality3.Tag = "4";
            this.uxRecQuality3.Text = "4 Mbit/s";
            this.uxRecQuality3.UseVisualStyleBackColor = true;
            // uxRecQuality4
            this.uxRecQuality4.AutoSize = true;
            this.uxRecQuality4.Location = new System.Drawing.Point(12, 89);
            this.uxRecQuality4.Name = "uxRecQuality4";
            this.uxRecQuality4.Size = new System.Drawing.Size(66, 17);
            this.uxRecQuality4.TabIndex = 3;
            this.uxRecQuality4.Tag = "5";
            this.uxRecQuality4.Text = "5 Mbit/s";
            this.uxRecQuality4.UseVisualStyleBackColor = true;
            // uxRecQuality5
            this.uxRecQuality5.AutoSize = true;
            this.uxRecQuality5.Location = new System.Drawing.Point(12, 112);
            this.uxRecQuality5.Name = "uxRecQuality5";
            this.uxRecQuality5.Size = new System.Drawing.Size(66, 17);
            this.uxRecQuality5.TabIndex = 4;
            this.uxRecQuality5.Tag = "6";
            this.uxRecQuality5.Text = "6 Mbit/s";
            this.uxRecQuality5.UseVisualStyleBackColor = true;
            // uxRecQuality6
            this.uxRecQuality6.AutoSize = true;
            this.uxRecQuality6.Location = new System.Drawing.Point(112, 20);
            this.uxRecQuality6.Name = "uxRecQuality6";
            this.uxRecQuality6.Size = new System.Drawing.Size(66, 17);
            this.uxRecQuality6.TabIndex = 5;
            this.uxRecQuality6.Tag = "8";
            this.uxRecQuality6.Text = "8 Mbit/s";
            this.uxRecQuality6.UseVisualStyleBackColor = true;
            // uxRecQuality7
            this.uxRecQuality7.AutoSize = true;
            this.uxRecQuality7.Location = new System.Drawing.Point(112, 43);
            this.uxRecQuality7.Name = "uxRecQuality7";
            this.uxRecQuality7.Size = new System.Drawing.Size(72, 17);
            this.uxRecQuality7.TabIndex = 6;
            this.uxRecQuality7.Tag = "10";
            this.uxRecQuality7.Text = "10 Mbit/s";
            this.uxRecQuality7.UseVisualStyleBackColor = true;
            // uxRecQuality8
            this.uxRecQuality8.AutoSize = true;
            this.uxRecQuality8.Location = new System.Drawing.Point(112, 66);
            this.uxRecQuality8.Name = "uxRecQuality8";
            this.uxRecQuality8.Size = new System.Drawing.Size(72, 17);
            this.uxRecQuality8.TabIndex = 7;
            this.uxRecQuality8.Tag = "12";
            this.uxRecQuality8.Text = "12 Mbit/s";
            this.uxRecQuality8.UseVisualStyleBackColor = true;
            // uxRecQuality9
            this.uxRecQuality9.AutoSize = true;
            this.uxRecQuality9.Location = new System.Drawing.Point(112, 89);
            this.uxRecQuality9.Name = "uxRecQuality9";
            this.uxRecQuality9.Size = new System.Drawing.Size(72, 17);
            this.uxRecQuality9.TabIndex = 8;
            this.uxRecQuality9.Tag = "15";
            this.uxRecQuality9.Text = "15 Mbit/s";
            this.uxRecQuality9.UseVisualStyleBackColor = true;
            // uxRecQuality10
            this.uxRecQuality10.AutoSize = true;
            this.uxRecQuality10.Location = new System.Drawing.Point(112, 112);
            this.uxRecQuality10.Name = "uxRecQuality10";
            this.uxRecQuality10.Size = new System.Drawing.Size(72, 17);
            this.uxRecQuality10.TabIndex = 9;
            this.uxRecQuality10.Tag = "20";
            this.uxRecQuality10.Text = "20 Mbit/s";
            this.uxRecQuality10.UseVisualStyleBackColor = true;
            // uxRecQualityVBR
            this.uxRecQualityVBR.Controls.Add(this.uxRecQualityVBR1);
            this.uxRecQualityVBR.Controls.Add(this.uxRecQualityVBR2);
            this.uxRecQualityVBR.Controls.Add(this.uxRecQualityVBR3);
            this.uxRecQualityVBR.Controls.Add(this.uxRecQualityVBR4);
            this.uxRecQualityVBR.Controls.Add(this.uxRecQualityVBR5);
            this.uxRecQualityVBR.Location = new System.Drawing.Point(196, 112);
            this.uxRecQualityVBR.Name = "uxRecQualityVBR";
            this.uxRecQualityVBR.Size = new System.Drawing.Size(220, 140);
            this.uxRecQualityVBR.TabIndex = 6;
            this.uxRecQualityVBR.Text = "Recording Quality";
            this.uxRecQualityVBR.Visible = false;
            // uxRecQualityVBR1
            this.uxRecQualityVBR1.AutoSize = true;
            this.uxRecQualityVBR1.Location = new System.Drawing.Point(12, 20);
            this.uxRecQualityVBR1.Name = "uxRecQualityVBR1";
            this.uxRecQualityVBR1.Size = new System.Drawing.Size(54, 17);
            this.uxRecQualityVBR1.TabIndex = 0;
            this.uxRecQualityVBR1.Tag = "1";
            this.uxRecQualityVBR1.Text = "Normal";
            this.uxRecQualityVBR1.UseVisualStyleBackColor = true;
            // uxRecQualityVBR2
            this.uxRecQualityVBR2.AutoSize = true;
            this.uxRecQualityVBR2.Location = new System.Drawing.Point(12, 43);
            this.uxRecQualityVBR2.Name = "uxRecQualityVBR2";
            this.uxRecQualityVBR2.Size = new System.Drawing.Size(42, 17);
            this.uxRecQualityVBR2.TabIndex = 1;
            this.uxRecQualityVBR2.Tag = "2";
            this.uxRecQualityVBR2.Text = "Good";
            this.uxRecQualityVBR2.UseVisualStyleBackColor = true;
            // uxRecQualityVBR3
            this.uxRecQualityVBR3.AutoSize = true;
            this.uxRecQualityVBR3.Location = new System.Drawing.Point(12, 66);
            this.uxRecQualityVBR3.Name = "uxRecQualityVBR3";
            this.uxRecQualityVBR3.Size = new System.Drawing.Size(42, 17);
            this.uxRecQualityVBR3.TabIndex = 2;
            this.uxRecQualityVBR3.Tag = "3";
            this.uxRecQualityVBR3.Text = "High";
            this.uxRecQualityVBR3.UseVisualStyleBackColor = true;
            // uxRecQualityVBR4
            this.uxRecQualityVBR4.AutoSize = true;
            this.uxRecQualityVBR4.Location = new System.Drawing.Point(12, 89);
            this.uxRecQualityVBR4.Name = "uxRecQualityVBR4";
            this.uxRecQualityVBR4.Size = new System.Drawing.Size(72, 17);
            this.uxRecQualityVBR4.TabIndex = 3;
            this.uxRecQualityVBR4.Tag = "4";
            this.uxRecQualityVBR4.Text = "Very high";
            this.uxRecQualityVBR4.UseVisualStyleBackColor = true;
            // uxRecQualityVBR5
            this.uxRecQualityVBR5.AutoSize = true;
            this.uxRecQualityVBR5.Location = new System.Drawing.Point(12, 112);
            this.uxRecQualityVBR5.Name = "uxRecQualityVBR5";
            this.uxRecQualityVBR5.Size = new System.Drawing.Size(60, 17);
            this.uxRecQualityVBR5.TabIndex = 4;
            this.uxRecQualityVBR5.Tag = "5";
            this.uxRecQualityVBR5.Text = "Maximum";
            this.uxRecQualityVBR5.UseVisualStyleBackColor = true;
            // groupBox2
            this.groupBox2.Controls.Add(this.uxOverlay);
            this.groupBox2.Controls.Add(this.uxFourOne);
            this.groupBox2.Location = new System.Drawing.Point(424, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 84);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.Text = "Camera Setup";
            // uxOverlay
            this.uxOverlay.Location = new System.Drawing.Point(12, 20);
            this.uxOverlay.Name = "uxOverlay";
            this.uxOverlay.Size = new System.Drawing.Size(176, 23);
            this.uxOverlay.TabIndex = 0;
            this.uxOverlay.Text = "Video Overlay...";
            this.uxOverlay.UseVisualStyleBackColor = true;
            this.uxOverlay.Click += new System.EventHandler(this.uxOverlay_Click);
            // uxFourOne
            this.uxFourOne.Location = new System.Drawing.Point(12, 49);
            this.uxFourOne.Name = "uxFourOne";
            this.uxFourOne.Size = new System.Drawing.Size(176, 23);
            this.uxFourOne.TabIndex = 1;
            this.uxFourOne.Text = "Camera Layout...";
            this.uxFourOne.UseVisualStyleBackColor = true;
            this.uxFourOne.Click += new System.EventHandler(this.uxFourOne_Click);
            // tabAudioSetup
            this.tabAudioSetup.Controls.Add(this.uxEnableAudio);
            this.tabAudioSetup.Controls.Add(this.uxInputGain);
            this.tabAudioSetup.Controls.Add(this.uxRecBitrate);
            this.tabAudioSetup.Controls.Add(this.uxChannels);
            this.tabAudioSetup.Controls.Add(this.uxMicBiasLabel);
            this.tabAudioSetup.Controls.Add(this.uxMicBias);
            this.tabAudioSetup.Controls.Add(this.uxGain);
            this.tabAudioSetup.Location = new System.Drawing.Point(4, 44);
            this.tabAudioSetup.Name = "tabAudioSetup";
            this.tabAudioSetup.Padding = new System.Windows.Forms.Padding(3);
            this.tabAudioSetup.Size = new System.Drawing.Size(768, 424);
            this.tabAudioSetup.TabIndex = 3;
            this.tabAudioSetup.Text = "Audio";
            this.tabAudioSetup.UseVisualStyleBackColor = true;
            // uxEnableAudio
            this.uxEnableAudio.AutoSize = true;
            this.uxEnableAudio.Location = new System.Drawing.Point(8, 8);
            this.uxEnableAudio.Name = "uxEnableAudio";
            this.uxEnableAudio.Size = new System.Drawing.Size(90, 17);
            this.uxEnableAudio.TabIndex = 0;
            this.uxEnableAudio.Text = "Record audio";
            this.uxEnableAudio.UseVisualStyleBackColor = true;
            // uxInputGain
            this.uxInputGain.Controls.Add(this.uxInputGain1);
            this.uxInputGain.Controls.Add(this.uxInputGain2);
            this.uxInputGain.Location = new System.Drawing.Point(8, 32);
            this.uxInputGain.Name = "uxInputGain";
            this.uxInputGain.Size = new System.Drawing.Size(180, 70);
            this.uxInputGain.TabIndex = 1;
            this.uxInputGain.Text = "Gain Control";
            // uxInputGain1
            this.uxInputGain1.AutoSize = true;
            this.uxInputGain1.Location = new System.Drawing.Point(12, 20);
            this.uxInputGain1.Name = "uxInputGain1";
            this.uxInputGain1.Size = new System.Drawing.Size(54, 17);
            this.uxInputGain1.TabIndex = 0;
            this.uxInputGain1.Text = "Manual";
            this.uxInputGain1.UseVisualStyleBackColor = true;
            // uxInputGain2
            this.uxInputGain2.AutoSize = true;
            this.uxInputGain2.Location = new System.Drawing.Point(12, 43);
            this.uxInputGain2.Name = "uxInputGain2";
            this.uxInputGain2.Size = new System.Drawing.Size(108, 17);
            this.uxInputGain2.TabIndex = 1;
            this.uxInputGain2.Text = "Automatic (AGC)";
            this.uxInputGain2.UseVisualStyleBackColor = true;
            // uxRecBitrate
            this.uxRecBitrate.Controls.Add(this.uxRecBitrate1);
            this.uxRecBitrate.Controls.Add(this.uxRecBitrate2);
            this.uxRecBitrate.Location = new System.Drawing.Point(196, 32);
            this.uxRecBitrate.Name = "uxRecBitrate";
            this.uxRecBitrate.Size = new System.Drawing.Size(180, 70);
            this.uxRecBitrate.TabIndex = 2;
            this.uxRecBitrate.Text = "Audio Bitrate";
            // uxRecBitrate1
            this.uxRecBitrate1.AutoSize = true;
            this.uxRecBitrate1.Location = new System.Drawing.Point(12, 20);
            this.uxRecBitrate1.Name = "uxRecBitrate1";
            this.uxRecBitrate1.Size = new System.Drawing.Size(78, 17);
            this.uxRecBitrate1.TabIndex = 0;
            this.uxRecBitrate1.Text = "128 kbit/s";
            this.uxRecBitrate1.UseVisualStyleBackColor = true;
            // uxRecBitrate2
            this.uxRecBitrate2.AutoSize = true;
            this.uxRecBitrate2.Location = new System.Drawing.Point(12, 43);
            this.uxRecBitrate2.Name = "uxRecBitrate2";
            this.uxRecBitrate2.Size = new System.Drawing.Size(78, 17);
            this.uxRecBitrate2.TabIndex = 1;
            this.uxRecBitrate2.Text = "256 kbit/s";
            this.uxRecBitrate2.UseVisualStyleBackColor = true;
            // uxChannels
            this.uxChannels.Controls.Add(this.uxChannels1);
            this.uxChannels.Controls.Add(this.uxChannels2);
            this.uxChannels.Controls.Add(this.uxChannels3);
            this.uxChannels.Location = new System.Drawing.Point(384, 32);
            this.uxChannels.Name = "uxChannels";
            this.uxChannels.Size = new System.Drawing.Size(180, 94);
            this.uxChannels.TabIndex = 3;
            this.uxChannels.Text = "Channels";
            // uxChannels1
            this.uxChannels1.AutoSize = true;
            this.uxChannels1.Location = new System.Drawing.Point(12, 20);
            this.uxChannels1.Name = "uxChannels1";
            this.uxChannels1.Size = new System.Drawing.Size(42, 17);
            this.uxChannels1.TabIndex = 0;
            this.uxChannels1.Text = "Mono";
            this.uxChannels1.UseVisualStyleBackColor = true;
            // uxChannels2
            this.uxChannels2.AutoSize = true;
            this.uxChannels2.Location = new System.Drawing.Point(12, 43);
            this.uxChannels2.Name = "uxChannels2";
            this.uxChannels2.Size = new System.Drawing.Size(54, 17);
            this.uxChannels2.TabIndex = 1;
            this.uxChannels2.Text = "Stereo";
            this.uxChannels2.UseVisualStyleBackColor = true;
            // uxChannels3
            this.uxChannels3.AutoSize = true;
            this.uxChannels3.Location = new System.Drawing.Point(12, 66);
            this.uxChannels3.Name = "uxChannels3";
            this.uxChannels3.Size = new System.Drawing.Size(96, 17);
            this.uxChannels3.TabIndex = 2;
            this.uxChannels3.Text = "Balanced mono";
            this.uxChannels3.UseVisualStyleBackColor = true;
            // uxMicBiasLabel
            this.uxMicBiasLabel.AutoSize = true;
            this.uxMicBiasLabel.Location = new System.Drawing.Point(8, 111);
            this.uxMicBiasLabel.Name = "uxMicBiasLabel";
            this.uxMicBiasLabel.Size = new System.Drawing.Size(92, 13);
            this.uxMicBiasLabel.TabIndex = 4;
            this.uxMicBiasLabel.Text = "Microphone bias:";
            // uxMicBias
            this.uxMicBias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxMicBias.Items.AddRange(new object[] {
            "Off (line input)", "On (microphone)"});
            this.uxMicBias.Location = new System.Drawing.Point(120, 108);
            this.uxMicBias.Name = "uxMicBias";
            this.uxMicBias.Size = new System.Drawing.Size(150, 21);
            this.uxMicBias.TabIndex = 5;
            // uxGain
            this.uxGain.Controls.Add(this.uxLeftGainLabel);
            this.uxGain.Controls.Add(this.uxLeftGainBar);
            this.uxGain.Controls.Add(this.uxLeftGain);
            this.uxGain.Controls.Add(this.uxRightGainLabel);
            this.uxGain.Controls.Add(this.uxRightGainBar);
            this.uxGain.Controls.Add(this.uxRightGain);
            this.uxGain.Controls.Add(this.label23);
            this.uxGain.Location = new System.Drawing.Point(8, 134);
            this.uxGain.Name = "uxGain";
            this.uxGain.Size = new System.Drawing.Size(556, 132);
            this.uxGain.TabIndex = 6;
            this.uxGain.Text = "Manual Gain";
            // uxLeftGainLabel
            this.uxLeftGainLabel.AutoSize = true;
            this.uxLeftGainLabel.Location = new System.Drawing.Point(12, 30);
            this.uxLeftGainLabel.Name = "uxLeftGainLabel";
            this.uxLeftGainLabel.Size = new System.Drawing.Size(29, 13);
            this.uxLeftGainLabel.TabIndex = 0;
            this.uxLeftGainLabel.Text = "Left:";
            // uxLeftGainBar
            this.uxLeftGainBar.LargeChange = 10;
            this.uxLeftGainBar.Location = new System.Drawing.Point(60, 20);
            this.uxLeftGainBar.Maximum = 100;
            this.uxLeftGainBar.Name = "uxLeftGainBar";
            this.uxLeftGainBar.Size = new System.Drawing.Size(420, 45);
            this.uxLeftGainBar.TabIndex = 1;
            this.uxLeftGainBar.TickFrequency = 10;
            // uxLeftGain
            this.uxLeftGain.Location = new System.Drawing.Point(490, 30);
            this.uxLeftGain.Name = "uxLeftGain";
            this.uxLeftGain.Size = new System.Drawing.Size(60, 13);
            this.uxLeftGain.TabIndex = 2;
            this.uxLeftGain.Text = "0";
            // uxRightGainLabel
            this.uxRightGainLabel.AutoSize = true;
            this.uxRightGainLabel.Location = new System.Drawing.Point(12, 75);
            this.uxRightGainLabel.Name = "uxRightGainLabel";
            this.uxRightGainLabel.Size = new System.Drawing.Size(35, 13);
            this.uxRightGainLabel.TabIndex = 3;
            this.uxRightGainLabel.Text = "Right:";
            // uxRightGainBar
            this.uxRightGainBar.LargeChange = 10;
            this.uxRightGainBar.Location = new System.Drawing.Point(60, 65);
            this.uxRightGainBar.Maximum = 100;
            this.uxRightGainBar.Name = "uxRightGainBar";
            this.uxRightGainBar.Size = new System.Drawing.Size(420, 45);
            this.uxRightGainBar.TabIndex = 4;
            this.uxRightGainBar.TickFrequency = 10;
            // uxRightGain
            this.uxRightGain.Location = new System.Drawing.Point(490, 75);
            this.uxRightGain.Name = "uxRightGain";
            this.uxRightGain.Size = new System.Drawing.Size(60, 13);
            this.uxRightGain.TabIndex = 5;
            this.uxRightGain.Text = "0";
            // label23
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(12, 110);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(317, 13);
            this.label23.TabIndex = 6;
            this.label23.Text = "The right channel has a gain of its own only in stereo.";
            // tabAdvAGC
            this.tabAdvAGC.Controls.Add(this.uxLeftAGC);
            this.tabAdvAGC.Controls.Add(this.uxRightAGC);
            this.tabAdvAGC.Location = new System.Drawing.Point(4, 44);
            this.tabAdvAGC.Name = "tabAdvAGC";
            this.tabAdvAGC.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdvAGC.Size = new System.Drawing.Size(768, 424);
            this.tabAdvAGC.TabIndex = 4;
            this.tabAdvAGC.Text = "Adv. AGC";
            this.tabAdvAGC.UseVisualStyleBackColor = true;
            // uxLeftAGC
            this.uxLeftAGC.Controls.Add(this.label26);
            this.uxLeftAGC.Controls.Add(this.uxLTargetGain);
            this.uxLeftAGC.Controls.Add(this.label28);
            this.uxLeftAGC.Controls.Add(this.uxLAttackTime);
            this.uxLeftAGC.Controls.Add(this.label30);
            this.uxLeftAGC.Controls.Add(this.uxLDecayTime);
            this.uxLeftAGC.Controls.Add(this.label32);
            this.uxLeftAGC.Controls.Add(this.uxLThreshold);
            this.uxLeftAGC.Controls.Add(this.label31);
            this.uxLeftAGC.Controls.Add(this.uxLHysteresis);
            this.uxLeftAGC.Controls.Add(this.uxLClipStep);
            this.uxLeftAGC.Controls.Add(this.uxLDebounce);
            this.uxLeftAGC.Location = new System.Drawing.Point(8, 8);
            this.uxLeftAGC.Name = "uxLeftAGC";
            this.uxLeftAGC.Size = new System.Drawing.Size(370, 270);
            this.uxLeftAGC.TabIndex = 0;
            this.uxLeftAGC.Text = "Left Channel";
            // label26
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(12, 27);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(75, 13);
            this.label26.TabIndex = 0;
            this.label26.Text = "Target level:";
            // uxLTargetGain
            this.uxLTargetGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLTargetGain.Items.AddRange(new object[] {
            "0", "1", "2", "3", "4", "5", "6", "7"});
            this.uxLTargetGain.Location = new System.Drawing.Point(140, 24);
            this.uxLTargetGain.Name = "uxLTargetGain";
            this.uxLTargetGain.Size = new System.Drawing.Size(100, 21);
            this.uxLTargetGain.TabIndex = 1;
            // label28
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(12, 54);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(69, 13);
            this.label28.TabIndex = 2;
            this.label28.Text = "Attack time:";
            // uxLAttackTime
            this.uxLAttackTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLAttackTime.Items.AddRange(new object[] {
            "0", "1", "2", "3"});
            this.uxLAttackTime.Location = new System.Drawing.Point(140, 51);
            this.uxLAttackTime.Name = "uxLAttackTime";
            this.uxLAttackTime.Size = new System.Drawing.Size(100, 21);
            this.uxLAttackTime.TabIndex = 3;
            // label30
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(12, 81);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(64, 13);
            this.label30.TabIndex = 4;
            this.label30.Text = "Decay time:";
            // uxLDecayTime
            this.uxLDecayTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLDecayTime.Items.AddRange(new object[] {
            "0", "1", "2", "3"});
            this.uxLDecayTime.Location = new System.Drawing.Point(140, 78);
            this.uxLDecayTime.Name = "uxLDecayTime";
            this.uxLDecayTime.Size = new System.Drawing.Size(100, 21);
            this.uxLDecayTime.TabIndex = 5;
            // label32
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(12, 108);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(92, 13);
            this.label32.TabIndex = 6;
            this.label32.Text = "Noise threshold:";
            // uxLThreshold
            this.uxLThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLThreshold.Items.AddRange(new object[] {
            "Off", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15",
            "16", "17", "18", "19", "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "31",
            "32", "33", "34", "35", "36", "37", "38", "39", "40", "41", "42", "43", "44", "45", "46", "47",
            "48", "49", "50", "51", "52", "53", "54", "55", "56", "57", "58", "59", "60", "61", "62", "63",
            "64", "65", "66", "67", "68", "69", "70", "71", "72", "73", "74", "75", "76", "77", "78", "79",
            "80", "81", "82", "83", "84", "85", "86", "87", "88", "89", "90", "91", "92", "93", "94", "95",
            "96", "97", "98", "99", "100", "101", "102", "103", "104", "105", "106", "107", "108", "109", "110", "111",
            "112", "113", "114", "115", "116", "117", "118", "119", "120", "121", "122", "123", "124", "125", "126", "127"});
            this.uxLThreshold.Location = new System.Drawing.Point(140, 105);
            this.uxLThreshold.Name = "uxLThreshold";
            this.uxLThreshold.Size = new System.Drawing.Size(100, 21);
            this.uxLThreshold.TabIndex = 7;
            // label31
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(12, 135);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(98, 13);
            this.label31.TabIndex = 8;
            this.label31.Text = "Noise hysteresis:";
            // uxLHysteresis
            this.uxLHysteresis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLHysteresis.Items.AddRange(new object[] {
            "0", "1", "2", "3"});
            this.uxLHysteresis.Location = new System.Drawing.Point(140, 132);
            this.uxLHysteresis.Name = "uxLHysteresis";
            this.uxLHysteresis.Size = new System.Drawing.Size(100, 21);
            this.uxLHysteresis.TabIndex = 9;
            // uxLClipStep
            this.uxLClipStep.AutoSize = true;
            this.uxLClipStep.Location = new System.Drawing.Point(12, 162);
            this.uxLClipStep.Name = "uxLClipStep";
            this.uxLClipStep.Size = new System.Drawing.Size(96, 17);
            this.uxLClipStep.TabIndex = 10;
            this.uxLClipStep.Text = "Clip stepping";
            this.uxLClipStep.UseVisualStyleBackColor = true;
            // uxLDebounce
            this.uxLDebounce.Controls.Add(this.label33);
            this.uxLDebounce.Controls.Add(this.uxLNoiseDet);
            this.uxLDebounce.Controls.Add(this.label34);
            this.uxLDebounce.Controls.Add(this.uxLSignalDet);
            this.uxLDebounce.Location = new System.Drawing.Point(12, 186);
            this.uxLDebounce.Name = "uxLDebounce";
            this.uxLDebounce.Size = new System.Drawing.Size(346, 72);
            this.uxLDebounce.TabIndex = 11;
            this.uxLDebounce.Text = "Noise Debounce";
            // label33
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(12, 24);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(92, 13);
            this.label33.TabIndex = 0;
            this.label33.Text = "Noise detection:";
            // uxLNoiseDet
            this.uxLNoiseDet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLNoiseDet.Items.AddRange(new object[] {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15",
            "16", "17", "18", "19", "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "31"});
            this.uxLNoiseDet.Location = new System.Drawing.Point(128, 21);
            this.uxLNoiseDet.Name = "uxLNoiseDet";
            this.uxLNoiseDet.Size = new System.Drawing.Size(100, 21);
            this.uxLNoiseDet.TabIndex = 1;
            // label34
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(12, 50);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(98, 13);
            this.label34.TabIndex = 2;
            this.label34.Text = "Signal detection:";
            // uxLSignalDet
            this.uxLSignalDet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLSignalDet.Items.AddRange(new object[] {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15"});
            this.uxLSignalDet.Location = new System.Drawing.Point(128, 47);
            this.uxLSignalDet.Name = "uxLSignalDet";
            this.uxLSignalDet.Size = new System.Drawing.Size(100, 21);
            this.uxLSignalDet.TabIndex = 3;
            // uxRightAGC
            this.uxRightAGC.Controls.Add(this.label41);
            this.uxRightAGC.Controls.Add(this.uxRTargetGain);
            this.uxRightAGC.Controls.Add(this.label40);
            this.uxRightAGC.Controls.Add(this.uxRAttackTime);
            this.uxRightAGC.Controls.Add(this.label39);
            this.uxRightAGC.Controls.Add(this.uxRDecayTime);
            this.uxRightAGC.Controls.Add(this.label37);
            this.uxRightAGC.Controls.Add(this.uxRThreshold);
            this.uxRightAGC.Controls.Add(this.label38);
            this.uxRightAGC.Controls.Add(this.uxRHysteresis);
            this.uxRightAGC.Controls.Add(this.uxRClipStep);
            this.uxRightAGC.Controls.Add(this.uxRDebounce);
            this.uxRightAGC.Location = new System.Drawing.Point(386, 8);
            this.uxRightAGC.Name = "uxRightAGC";
            this.uxRightAGC.Size = new System.Drawing.Size(370, 270);
            this.uxRightAGC.TabIndex = 1;
            this.uxRightAGC.Text = "Right Channel";
            // label41
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(12, 27);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(75, 13);
            this.label41.TabIndex = 0;
            this.label41.Text = "Target level:";
            // uxRTargetGain
            this.uxRTargetGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRTargetGain.Items.AddRange(new object[] {
            "0", "1", "2", "3", "4", "5", "6", "7"});
            this.uxRTargetGain.Location = new System.Drawing.Point(140, 24);
            this.uxRTargetGain.Name = "uxRTargetGain";
            this.uxRTargetGain.Size = new System.Drawing.Size(100, 21);
            this.uxRTargetGain.TabIndex = 1;
            // label40
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(12, 54);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(69, 13);
            this.label40.TabIndex = 2;
            this.label40.Text = "Attack time:";
            // uxRAttackTime
            this.uxRAttackTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRAttackTime.Items.AddRange(new object[] {
            "0", "1", "2", "3"});
            this.uxRAttackTime.Location = new System.Drawing.Point(140, 51);
            this.uxRAttackTime.Name = "uxRAttackTime";
            this.uxRAttackTime.Size = new System.Drawing.Size(100, 21);
            this.uxRAttackTime.TabIndex = 3;
            // label39
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(12, 81);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(64, 13);
            this.label39.TabIndex = 4;
            this.label39.Text = "Decay time:";
            // uxRDecayTime
            this.uxRDecayTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRDecayTime.Items.AddRange(new object[] {
            "0", "1", "2", "3"});
            this.uxRDecayTime.Location = new System.Drawing.Point(140, 78);
            this.uxRDecayTime.Name = "uxRDecayTime";
            this.uxRDecayTime.Size = new System.Drawing.Size(100, 21);
            this.uxRDecayTime.TabIndex = 5;
            // label37
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(12, 108);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(92, 13);
            this.label37.TabIndex = 6;
            this.label37.Text = "Noise threshold:";
            // uxRThreshold
            this.uxRThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRThreshold.Items.AddRange(new object[] {
            "Off", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15",
            "16", "17", "18", "19", "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "31",
            "32", "33", "34", "35", "36", "37", "38", "39", "40", "41", "42", "43", "44", "45", "46", "47",
            "48", "49", "50", "51", "52", "53", "54", "55", "56", "57", "58", "59", "60", "61", "62", "63",
            "64", "65", "66", "67", "68", "69", "70", "71", "72", "73", "74", "75", "76", "77", "78", "79",
            "80", "81", "82", "83", "84", "85", "86", "87", "88", "89", "90", "91", "92", "93", "94", "95",
            "96", "97", "98", "99", "100", "101", "102", "103", "104", "105", "106", "107", "108", "109", "110", "111",
            "112", "113", "114", "115", "116", "117", "118", "119", "120", "121", "122", "123", "124", "125", "126", "127"});
            this.uxRThreshold.Location = new System.Drawing.Point(140, 105);
            this.uxRThreshold.Name = "uxRThreshold";
            this.uxRThreshold.Size = new System.Drawing.Size(100, 21);
            this.uxRThreshold.TabIndex = 7;
            // label38
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(12, 135);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(98, 13);
            this.label38.TabIndex = 8;
            this.label38.Text = "Noise hysteresis:";
            // uxRHysteresis
            this.uxRHysteresis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRHysteresis.Items.AddRange(new object[] {
            "0", "1", "2", "3"});
            this.uxRHysteresis.Location = new System.Drawing.Point(140, 132);
            this.uxRHysteresis.Name = "uxRHysteresis";
            this.uxRHysteresis.Size = new System.Drawing.Size(100, 21);
            this.uxRHysteresis.TabIndex = 9;
            // uxRClipStep
            this.uxRClipStep.AutoSize = true;
            this.uxRClipStep.Location = new System.Drawing.Point(12, 162);
            this.uxRClipStep.Name = "uxRClipStep";
            this.uxRClipStep.Size = new System.Drawing.Size(96, 17);
            this.uxRClipStep.TabIndex = 10;
            this.uxRClipStep.Text = "Clip stepping";
            this.uxRClipStep.UseVisualStyleBackColor = true;
            // uxRDebounce
            this.uxRDebounce.Controls.Add(this.label36);
            this.uxRDebounce.Controls.Add(this.uxRNoiseDet);
            this.uxRDebounce.Controls.Add(this.label35);
            this.uxRDebounce.Controls.Add(this.uxRSignalDet);
            this.uxRDebounce.Location = new System.Drawing.Point(12, 186);
            this.uxRDebounce.Name = "uxRDebounce";
            this.uxRDebounce.Size = new System.Drawing.Size(346, 72);
            this.uxRDebounce.TabIndex = 11;
            this.uxRDebounce.Text = "Noise Debounce";
            // label36
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(12, 24);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(92, 13);
            this.label36.TabIndex = 0;
            this.label36.Text = "Noise detection:";
            // uxRNoiseDet
            this.uxRNoiseDet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRNoiseDet.Items.AddRange(new object[] {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15",
            "16", "17", "18", "19", "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "31"});
            this.uxRNoiseDet.Location = new System.Drawing.Point(128, 21);
            this.uxRNoiseDet.Name = "uxRNoiseDet";
            this.uxRNoiseDet.Size = new System.Drawing.Size(100, 21);
            this.uxRNoiseDet.TabIndex = 1;
            // label35
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(12, 50);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(98, 13);
            this.label35.TabIndex = 2;
            this.label35.Text = "Signal detection:";
            // uxRSignalDet
            this.uxRSignalDet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRSignalDet.Items.AddRange(new object[] {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15"});
            this.uxRSignalDet.Location = new System.Drawing.Point(128, 47);
            this.uxRSignalDet.Name = "uxRSignalDet";
            this.uxRSignalDet.Size = new System.Drawing.Size(100, 21);
            this.uxRSignalDet.TabIndex = 3;
            // tabGSensor
            this.tabGSensor.Controls.Add(this.uxEnableGSensors);
            this.tabGSensor.Controls.Add(this.label22);
            this.tabGSensor.Controls.Add(this.uxGSample);
            this.tabGSensor.Controls.Add(this.label50);
            this.tabGSensor.Controls.Add(this.uxOrientation);
            this.tabGSensor.Controls.Add(this.uxCalibrateG);
            this.tabGSensor.Controls.Add(this.uxEnableGRec);
            this.tabGSensor.Controls.Add(this.uxStartRec);
            this.tabGSensor.Controls.Add(this.uxStopRec);
            this.tabGSensor.Controls.Add(this.uxStopRecDisable);
            this.tabGSensor.Controls.Add(this.uxGSensorLink);
            this.tabGSensor.Location = new System.Drawing.Point(4, 44);
            this.tabGSensor.Name = "tabGSensor";
            this.tabGSensor.Padding = new System.Windows.Forms.Padding(3);
            this.tabGSensor.Size = new System.Drawing.Size(768, 424);
            this.tabGSensor.TabIndex = 5;
            this.tabGSensor.Text = "G Sensor";
            this.tabGSensor.UseVisualStyleBackColor = true;
            // uxEnableGSensors
            this.uxEnableGSensors.AutoSize = true;
            this.uxEnableGSensors.Location = new System.Drawing.Point(8, 8);
            this.uxEnableGSensors.Name = "uxEnableGSensors";
            this.uxEnableGSensors.Size = new System.Drawing.Size(114, 17);
            this.uxEnableGSensors.TabIndex = 0;
            this.uxEnableGSensors.Text = "Enable G sensors";
            this.uxEnableGSensors.UseVisualStyleBackColor = true;
            // label22
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(8, 39);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(98, 13);
            this.label22.TabIndex = 1;
            this.label22.Text = "Sample rate (Hz):";
            // uxGSample
            this.uxGSample.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxGSample.Location = new System.Drawing.Point(130, 36);
            this.uxGSample.Name = "uxGSample";
            this.uxGSample.Size = new System.Drawing.Size(80, 21);
            this.uxGSample.TabIndex = 2;
            // label50
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(8, 70);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(92, 13);
            this.label50.TabIndex = 3;
            this.label50.Text = "Front direction:";
            // uxOrientation
            this.uxOrientation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.uxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxOrientation.Location = new System.Drawing.Point(130, 67);
            this.uxOrientation.Name = "uxOrientation";
            this.uxOrientation.Size = new System.Drawing.Size(65, 21);
            this.uxOrientation.TabIndex = 4;
            this.uxOrientation.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.uxOrientation_DrawItem);
            this.uxOrientation.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.uxOrientation_MeasureItem);
            // uxCalibrateG
            this.uxCalibrateG.Location = new System.Drawing.Point(260, 35);
            this.uxCalibrateG.Name = "uxCalibrateG";
            this.uxCalibrateG.Size = new System.Drawing.Size(150, 23);
            this.uxCalibrateG.TabIndex = 5;
            this.uxCalibrateG.Text = "Calibrate G Sensors";
            this.uxCalibrateG.UseVisualStyleBackColor = true;
            this.uxCalibrateG.Click += new System.EventHandler(this.uxCalibrateG_Click);
            // uxEnableGRec
            this.uxEnableGRec.AutoSize = true;
            this.uxEnableGRec.Location = new System.Drawing.Point(8, 126);
            this.uxEnableGRec.Name = "uxEnableGRec";
            this.uxEnableGRec.Size = new System.Drawing.Size(234, 17);
            this.uxEnableGRec.TabIndex = 6;
            this.uxEnableGRec.Text = "Start and stop recording on movement";
            this.uxEnableGRec.UseVisualStyleBackColor = true;
            // uxStartRec
            this.uxStartRec.Controls.Add(this.label42);
            this.uxStartRec.Controls.Add(this.uxGThresholdOn);
            this.uxStartRec.Controls.Add(this.label43);
            this.uxStartRec.Controls.Add(this.label44);
            this.uxStartRec.Controls.Add(this.uxGTimeoutOn);
            this.uxStartRec.Controls.Add(this.label45);
            this.uxStartRec.Location = new System.Drawing.Point(8, 150);
            this.uxStartRec.Name = "uxStartRec";
            this.uxStartRec.Size = new System.Drawing.Size(250, 80);
            this.uxStartRec.TabIndex = 7;
            this.uxStartRec.Text = "Start Recording";
            // label42
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(12, 25);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(87, 13);
            this.label42.TabIndex = 0;
            this.label42.Text = "Movement above:";
            // uxGThresholdOn
            this.uxGThresholdOn.Location = new System.Drawing.Point(120, 22);
            this.uxGThresholdOn.Name = "uxGThresholdOn";
            this.uxGThresholdOn.Size = new System.Drawing.Size(60, 20);
            this.uxGThresholdOn.TabIndex = 1;
            // label43
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(186, 25);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(10, 13);
            this.label43.TabIndex = 2;
            this.label43.Text = "g";
            // label44
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(12, 51);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(75, 13);
            this.label44.TabIndex = 3;
            this.label44.Text = "for at least:";
            // uxGTimeoutOn
            this.uxGTimeoutOn.Location = new System.Drawing.Point(120, 48);
            this.uxGTimeoutOn.Name = "uxGTimeoutOn";
            this.uxGTimeoutOn.Size = new System.Drawing.Size(60, 20);
            this.uxGTimeoutOn.TabIndex = 4;
            // label45
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(186, 51);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(10, 13);
            this.label45.TabIndex = 5;
            this.label45.Text = "s";
            // uxStopRec
            this.uxStopRec.Controls.Add(this.label46);
            this.uxStopRec.Controls.Add(this.uxGThresholdOff);
            this.uxStopRec.Controls.Add(this.label47);
            this.uxStopRec.Controls.Add(this.label48);
            this.uxStopRec.Controls.Add(this.uxGTimeoutOff);
            this.uxStopRec.Controls.Add(this.label49);
            this.uxStopRec.Location = new System.Drawing.Point(266, 150);
            this.uxStopRec.Name = "uxStopRec";
            this.uxStopRec.Size = new System.Drawing.Size(250, 80);
            this.uxStopRec.TabIndex = 8;
            this.uxStopRec.Text = "Stop Recording";
            // label46
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(12, 25);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(87, 13);
            this.label46.TabIndex = 0;
            this.label46.Text = "Movement below:";
            // uxGThresholdOff
            this.uxGThresholdOff.Location = new System.Drawing.Point(120, 22);
            this.uxGThresholdOff.Name = "uxGThresholdOff";
            this.uxGThresholdOff.Size = new System.Drawing.Size(60, 20);
            this.uxGThresholdOff.TabIndex = 1;
            // label47
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(186, 25);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(10, 13);
            this.label47.TabIndex = 2;
            this.label47.Text = "g";
            // label48
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(12, 51);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(75, 13);
            this.label48.TabIndex = 3;
            this.label48.Text = "for at least:";
            // uxGTimeoutOff
            this.uxGTimeoutOff.Location = new System.Drawing.Point(120, 48);
            this.uxGTimeoutOff.Name = "uxGTimeoutOff";
            this.uxGTimeoutOff.Size = new System.Drawing.Size(60, 20);
            this.uxGTimeoutOff.TabIndex = 4;
            // label49
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(186, 51);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(10, 13);
            this.label49.TabIndex = 5;
            this.label49.Text = "s";
            // uxStopRecDisable
            this.uxStopRecDisable.AutoSize = true;
            this.uxStopRecDisable.Location = new System.Drawing.Point(266, 236);
            this.uxStopRecDisable.Name = "uxStopRecDisable";
            this.uxStopRecDisable.Size = new System.Drawing.Size(198, 17);
            this.uxStopRecDisable.TabIndex = 9;
            this.uxStopRecDisable.Text = "Never stop on lack of movement";
            this.uxStopRecDisable.UseVisualStyleBackColor = true;
            // uxGSensorLink
            this.uxGSensorLink.AutoSize = true;
            this.uxGSensorLink.Location = new System.Drawing.Point(8, 270);
            this.uxGSensorLink.Name = "uxGSensorLink";
            this.uxGSensorLink.Size = new System.Drawing.Size(328, 13);
            this.uxGSensorLink.TabIndex = 10;
            this.uxGSensorLink.Text = "Recording on G sensor events is set up on the Alarms tab.";
            this.uxGSensorLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.alarmLink_LinkClicked);
            // tabRecControl
            this.tabRecControl.Controls.Add(this.label51);
            this.tabRecControl.Controls.Add(this.uxRecMode);
            this.tabRecControl.Controls.Add(this.uxCFFull);
            this.tabRecControl.Controls.Add(this.uxPolarity);
            this.tabRecControl.Controls.Add(this.uxEventRec);
            this.tabRecControl.Controls.Add(this.uxRecCtrlLink);
            this.tabRecControl.Location = new System.Drawing.Point(4, 44);
            this.tabRecControl.Name = "tabRecControl";
            this.tabRecControl.Padding = new System.Windows.Forms.Padding(3);
            this.tabRecControl.Size = new System.Drawing.Size(768, 424);
            this.tabRecControl.TabIndex = 6;
            this.tabRecControl.Text = "Recording";
            this.tabRecControl.UseVisualStyleBackColor = true;
            // label51
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(8, 11);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(69, 13);
            this.label51.TabIndex = 0;
            this.label51.Text = "Record mode:";
            // uxRecMode
            this.uxRecMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRecMode.Items.AddRange(new object[] {
            "Record button", "Event triggered"});
            this.uxRecMode.Location = new System.Drawing.Point(100, 8);
            this.uxRecMode.Name = "uxRecMode";
            this.uxRecMode.Size = new System.Drawing.Size(180, 21);
            this.uxRecMode.TabIndex = 1;
            // uxCFFull
            this.uxCFFull.Controls.Add(this.uxCFFull1);
            this.uxCFFull.Controls.Add(this.uxCFFull2);
            this.uxCFFull.Location = new System.Drawing.Point(8, 40);
            this.uxCFFull.Name = "uxCFFull";
            this.uxCFFull.Size = new System.Drawing.Size(250, 70);
            this.uxCFFull.TabIndex = 2;
            this.uxCFFull.Text = "When the CF Card Is Full";
            // uxCFFull1
            this.uxCFFull1.AutoSize = true;
            this.uxCFFull1.Location = new System.Drawing.Point(12, 20);
            this.uxCFFull1.Name = "uxCFFull1";
            this.uxCFFull1.Size = new System.Drawing.Size(174, 17);
            this.uxCFFull1.TabIndex = 0;
            this.uxCFFull1.Text = "Overwrite the oldest files";
            this.uxCFFull1.UseVisualStyleBackColor = true;
            // uxCFFull2
            this.uxCFFull2.AutoSize = true;
            this.uxCFFull2.Location = new System.Drawing.Point(12, 43);
            this.uxCFFull2.Name = "uxCFFull2";
            this.uxCFFull2.Size = new System.Drawing.Size(102, 17);
            this.uxCFFull2.TabIndex = 1;
            this.uxCFFull2.Text = "Stop recording";
            this.uxCFFull2.UseVisualStyleBackColor = true;
            // uxPolarity
            this.uxPolarity.Controls.Add(this.uxPolarity1);
            this.uxPolarity.Controls.Add(this.uxPolarity2);
            this.uxPolarity.Controls.Add(this.uxPolarity3);
            this.uxPolarity.Location = new System.Drawing.Point(266, 40);
            this.uxPolarity.Name = "uxPolarity";
            this.uxPolarity.Size = new System.Drawing.Size(250, 94);
            this.uxPolarity.TabIndex = 3;
            this.uxPolarity.Text = "Event Input Polarity";
            // uxPolarity1
            this.uxPolarity1.AutoSize = true;
            this.uxPolarity1.Location = new System.Drawing.Point(12, 20);
            this.uxPolarity1.Name = "uxPolarity1";
            this.uxPolarity1.Size = new System.Drawing.Size(96, 17);
            this.uxPolarity1.TabIndex = 0;
            this.uxPolarity1.Text = "Switch closed";
            this.uxPolarity1.UseVisualStyleBackColor = true;
            // uxPolarity2
            this.uxPolarity2.AutoSize = true;
            this.uxPolarity2.Location = new System.Drawing.Point(12, 43);
            this.uxPolarity2.Name = "uxPolarity2";
            this.uxPolarity2.Size = new System.Drawing.Size(84, 17);
            this.uxPolarity2.TabIndex = 1;
            this.uxPolarity2.Text = "Switch open";
            this.uxPolarity2.UseVisualStyleBackColor = true;
            // uxPolarity3
            this.uxPolarity3.AutoSize = true;
            this.uxPolarity3.Location = new System.Drawing.Point(12, 66);
            this.uxPolarity3.Name = "uxPolarity3";
            this.uxPolarity3.Size = new System.Drawing.Size(78, 17);
            this.uxPolarity3.TabIndex = 2;
            this.uxPolarity3.Text = "Any change";
            this.uxPolarity3.UseVisualStyleBackColor = true;
            // uxEventRec
            this.uxEventRec.Controls.Add(this.uxEnablePreTime);
            this.uxEventRec.Controls.Add(this.uxPreTime);
            this.uxEventRec.Controls.Add(this.label54);
            this.uxEventRec.Controls.Add(this.uxPostTime);
            this.uxEventRec.Controls.Add(this.uxRetrigger);
            this.uxEventRec.Location = new System.Drawing.Point(8, 140);
            this.uxEventRec.Name = "uxEventRec";
            this.uxEventRec.Size = new System.Drawing.Size(508, 108);
            this.uxEventRec.TabIndex = 4;
            this.uxEventRec.Text = "Event Recording";
            // uxEnablePreTime
            this.uxEnablePreTime.AutoSize = true;
            this.uxEnablePreTime.Location = new System.Drawing.Point(12, 24);
            this.uxEnablePreTime.Name = "uxEnablePreTime";
            this.uxEnablePreTime.Size = new System.Drawing.Size(108, 17);
            this.uxEnablePreTime.TabIndex = 0;
            this.uxEnablePreTime.Text = "Pre-event time:";
            this.uxEnablePreTime.UseVisualStyleBackColor = true;
            // uxPreTime
            this.uxPreTime.Location = new System.Drawing.Point(150, 22);
            this.uxPreTime.Name = "uxPreTime";
            this.uxPreTime.Size = new System.Drawing.Size(140, 20);
            this.uxPreTime.TabIndex = 1;
            // label54
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(26, 52);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(92, 13);
            this.label54.TabIndex = 2;
            this.label54.Text = "Post-event time:";
            // uxPostTime
            this.uxPostTime.Location = new System.Drawing.Point(150, 50);
            this.uxPostTime.Name = "uxPostTime";
            this.uxPostTime.Size = new System.Drawing.Size(140, 20);
            this.uxPostTime.TabIndex = 3;
            // uxRetrigger
            this.uxRetrigger.AutoSize = true;
            this.uxRetrigger.Location = new System.Drawing.Point(12, 80);
            this.uxRetrigger.Name = "uxRetrigger";
            this.uxRetrigger.Size = new System.Drawing.Size(378, 17);
            this.uxRetrigger.TabIndex = 4;
            this.uxRetrigger.Text = "A new event during the post-event time extends the recording";
            this.uxRetrigger.UseVisualStyleBackColor = true;
            // uxRecCtrlLink
            this.uxRecCtrlLink.AutoSize = true;
            this.uxRecCtrlLink.Location = new System.Drawing.Point(8, 258);
            this.uxRecCtrlLink.Name = "uxRecCtrlLink";
            this.uxRecCtrlLink.Size = new System.Drawing.Size(276, 13);
            this.uxRecCtrlLink.TabIndex = 5;
            this.uxRecCtrlLink.Text = "Recording triggers are set up on the Alarms tab.";
            this.uxRecCtrlLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.alarmLink_LinkClicked);
            // tabInterfaces
            this.tabInterfaces.Controls.Add(this.uxSerialPort);
            this.tabInterfaces.Controls.Add(this.uxCANBus);
            this.tabInterfaces.Controls.Add(this.groupBox3);
            this.tabInterfaces.Controls.Add(this.groupBox8);
            this.tabInterfaces.Controls.Add(this.uxLapMarker);
            this.tabInterfaces.Location = new System.Drawing.Point(4, 44);
            this.tabInterfaces.Name = "tabInterfaces";
            this.tabInterfaces.Padding = new System.Windows.Forms.Padding(3);
            this.tabInterfaces.Size = new System.Drawing.Size(768, 424);
            this.tabInterfaces.TabIndex = 7;
            this.tabInterfaces.Text = "Interfaces";
            this.tabInterfaces.UseVisualStyleBackColor = true;
            // uxSerialPort
            this.uxSerialPort.Controls.Add(this.uxEnableGPS);
            this.uxSerialPort.Controls.Add(this.uxEnablePTS);
            this.uxSerialPort.Controls.Add(this.label53);
            this.uxSerialPort.Controls.Add(this.uxBaudRate);
            this.uxSerialPort.Location = new System.Drawing.Point(8, 8);
            this.uxSerialPort.Name = "uxSerialPort";
            this.uxSerialPort.Size = new System.Drawing.Size(250, 100);
            this.uxSerialPort.TabIndex = 0;
            this.uxSerialPort.Text = "Serial Port";
            // uxEnableGPS
            this.uxEnableGPS.AutoSize = true;
            this.uxEnableGPS.Location = new System.Drawing.Point(12, 20);
            this.uxEnableGPS.Name = "uxEnableGPS";
            this.uxEnableGPS.Size = new System.Drawing.Size(90, 17);
            this.uxEnableGPS.TabIndex = 0;
            this.uxEnableGPS.Text = "GPS receiver";
            this.uxEnableGPS.UseVisualStyleBackColor = true;
            // uxEnablePTS
            this.uxEnablePTS.AutoSize = true;
            this.uxEnablePTS.Location = new System.Drawing.Point(12, 43);
            this.uxEnablePTS.Name = "uxEnablePTS";
            this.uxEnablePTS.Size = new System.Drawing.Size(78, 17);
            this.uxEnablePTS.TabIndex = 1;
            this.uxEnablePTS.Text = "PTS output";
            this.uxEnablePTS.UseVisualStyleBackColor = true;
            // label53
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(12, 72);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(58, 13);
            this.label53.TabIndex = 2;
            this.label53.Text = "Baud rate:";
            // uxBaudRate
            this.uxBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxBaudRate.Items.AddRange(new object[] {
            "4800", "9600", "19200", "38400", "57600", "115200"});
            this.uxBaudRate.Location = new System.Drawing.Point(90, 69);
            this.uxBaudRate.Name = "uxBaudRate";
            this.uxBaudRate.Size = new System.Drawing.Size(100, 21);
            this.uxBaudRate.TabIndex = 3;
            // uxCANBus
            this.uxCANBus.Controls.Add(this.uxEnableCAN);
            this.uxCANBus.Controls.Add(this.label56);
            this.uxCANBus.Controls.Add(this.uxSTProtocol);
            this.uxCANBus.Controls.Add(this.label57);
            this.uxCANBus.Controls.Add(this.uxCANBaud);
            this.uxCANBus.Controls.Add(this.uxCANRecCtrl);
            this.uxCANBus.Controls.Add(this.uxCANPTS);
            this.uxCANBus.Controls.Add(this.uxPTSMsg);
            this.uxCANBus.Location = new System.Drawing.Point(8, 114);
            this.uxCANBus.Name = "uxCANBus";
            this.uxCANBus.Size = new System.Drawing.Size(250, 224);
            this.uxCANBus.TabIndex = 1;
            this.uxCANBus.Text = "CAN Bus";
            // uxEnableCAN
            this.uxEnableCAN.AutoSize = true;
            this.uxEnableCAN.Location = new System.Drawing.Point(12, 20);
            this.uxEnableCAN.Name = "uxEnableCAN";
            this.uxEnableCAN.Size = new System.Drawing.Size(102, 17);
            this.uxEnableCAN.TabIndex = 0;
            this.uxEnableCAN.Text = "Enable CAN bus";
            this.uxEnableCAN.UseVisualStyleBackColor = true;
            // label56
            this.label56.AutoSize = true;
            this.label56.Location = new System.Drawing.Point(12, 49);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(52, 13);
            this.label56.TabIndex = 1;
            this.label56.Text = "Protocol:";
            // uxSTProtocol
            this.uxSTProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxSTProtocol.Location = new System.Drawing.Point(90, 46);
            this.uxSTProtocol.Name = "uxSTProtocol";
            this.uxSTProtocol.Size = new System.Drawing.Size(140, 21);
            this.uxSTProtocol.TabIndex = 2;
            this.uxSTProtocol.SelectedIndexChanged += new System.EventHandler(this.uxSTProtocol_SelectedIndexChanged);
            this.uxSTProtocol.SelectionChangeCommitted += new System.EventHandler(this.uxSTProtocol_SelectionChangeCommitted);
            // label57
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(12, 76);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(46, 13);
            this.label57.TabIndex = 3;
            this.label57.Text = "Bitrate:";
            // uxCANBaud
            this.uxCANBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxCANBaud.Items.AddRange(new object[] {
            "Auto detect", "1 Mbit/s", "500 kbit/s", "250 kbit/s", "125 kbit/s"});
            this.uxCANBaud.Location = new System.Drawing.Point(90, 73);
            this.uxCANBaud.Name = "uxCANBaud";
            this.uxCANBaud.Size = new System.Drawing.Size(140, 21);
            this.uxCANBaud.TabIndex = 4;
            // uxCANRecCtrl
            this.uxCANRecCtrl.AutoSize = true;
            this.uxCANRecCtrl.Location = new System.Drawing.Point(12, 102);
            this.uxCANRecCtrl.Name = "uxCANRecCtrl";
            this.uxCANRecCtrl.Size = new System.Drawing.Size(162, 17);
            this.uxCANRecCtrl.TabIndex = 5;
            this.uxCANRecCtrl.Text = "Record switch on CAN bus";
            this.uxCANRecCtrl.UseVisualStyleBackColor = true;
            // uxCANPTS
            this.uxCANPTS.AutoSize = true;
            this.uxCANPTS.Location = new System.Drawing.Point(12, 125);
            this.uxCANPTS.Name = "uxCANPTS";
            this.uxCANPTS.Size = new System.Drawing.Size(144, 17);
            this.uxCANPTS.TabIndex = 6;
            this.uxCANPTS.Text = "PTS output on CAN bus";
            this.uxCANPTS.UseVisualStyleBackColor = true;
            // uxPTSMsg
            this.uxPTSMsg.Controls.Add(this.label9);
            this.uxPTSMsg.Controls.Add(this.uxPTSCANID);
            this.uxPTSMsg.Location = new System.Drawing.Point(12, 150);
            this.uxPTSMsg.Name = "uxPTSMsg";
            this.uxPTSMsg.Size = new System.Drawing.Size(226, 56);
            this.uxPTSMsg.TabIndex = 7;
            this.uxPTSMsg.Text = "PTS Message";
            // label9
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 25);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "CAN ID:";
            // uxPTSCANID
            this.uxPTSCANID.Location = new System.Drawing.Point(70, 22);
            this.uxPTSCANID.Name = "uxPTSCANID";
            this.uxPTSCANID.Size = new System.Drawing.Size(100, 20);
            this.uxPTSCANID.TabIndex = 1;
            // groupBox3
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.uxStaticIPAddress);
            this.groupBox3.Controls.Add(this.label63);
            this.groupBox3.Controls.Add(this.comboBox4);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.comboBox5);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.comboBox6);
            this.groupBox3.Controls.Add(this.checkBox4);
            this.groupBox3.Controls.Add(this.checkBox5);
            this.groupBox3.Controls.Add(this.checkBox6);
            this.groupBox3.Location = new System.Drawing.Point(266, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(250, 100);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.Text = "Ethernet";
            // label5
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Static IP address:";
            // uxStaticIPAddress
            this.uxStaticIPAddress.Location = new System.Drawing.Point(12, 44);
            this.uxStaticIPAddress.Name = "uxStaticIPAddress";
            this.uxStaticIPAddress.Size = new System.Drawing.Size(130, 23);
            this.uxStaticIPAddress.TabIndex = 1;
            // label63
            this.label63.Location = new System.Drawing.Point(150, 18);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(40, 13);
            this.label63.TabIndex = 2;
            this.label63.Visible = false;
            // comboBox4
            this.comboBox4.Location = new System.Drawing.Point(195, 15);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new System.Drawing.Size(45, 21);
            this.comboBox4.TabIndex = 3;
            this.comboBox4.Visible = false;
            // label19
            this.label19.Location = new System.Drawing.Point(150, 42);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(40, 13);
            this.label19.TabIndex = 4;
            this.label19.Visible = false;
            // comboBox5
            this.comboBox5.Location = new System.Drawing.Point(195, 39);
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.Size = new System.Drawing.Size(45, 21);
            this.comboBox5.TabIndex = 5;
            this.comboBox5.Visible = false;
            // label11
            this.label11.Location = new System.Drawing.Point(150, 66);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(40, 13);
            this.label11.TabIndex = 6;
            this.label11.Visible = false;
            // comboBox6
            this.comboBox6.Location = new System.Drawing.Point(195, 63);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new System.Drawing.Size(45, 21);
            this.comboBox6.TabIndex = 7;
            this.comboBox6.Visible = false;
            // checkBox4
            this.checkBox4.Location = new System.Drawing.Point(12, 74);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(40, 17);
            this.checkBox4.TabIndex = 8;
            this.checkBox4.Visible = false;
            // checkBox5
            this.checkBox5.Location = new System.Drawing.Point(60, 74);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(40, 17);
            this.checkBox5.TabIndex = 9;
            this.checkBox5.Visible = false;
            // checkBox6
            this.checkBox6.Location = new System.Drawing.Point(108, 74);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(40, 17);
            this.checkBox6.TabIndex = 10;
            this.checkBox6.Visible = false;
            // groupBox8
            this.groupBox8.Controls.Add(this.uxEthChEditor);
            this.groupBox8.Location = new System.Drawing.Point(266, 114);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(250, 56);
            this.groupBox8.TabIndex = 3;
            this.groupBox8.Text = "Ethernet Channels";
            // uxEthChEditor
            this.uxEthChEditor.Location = new System.Drawing.Point(12, 20);
            this.uxEthChEditor.Name = "uxEthChEditor";
            this.uxEthChEditor.Size = new System.Drawing.Size(150, 23);
            this.uxEthChEditor.TabIndex = 0;
            this.uxEthChEditor.Text = "Edit Channels...";
            this.uxEthChEditor.UseVisualStyleBackColor = true;
            this.uxEthChEditor.Click += new System.EventHandler(this.uxEthChEditor_Click);
            // uxLapMarker
            this.uxLapMarker.Controls.Add(this.uxLapMarkerDisabled);
            this.uxLapMarker.Controls.Add(this.uxLapMarkerSwitch);
            this.uxLapMarker.Controls.Add(this.uxLapMarkerCanbus);
            this.uxLapMarker.Controls.Add(this.label7);
            this.uxLapMarker.Controls.Add(this.uxLapChannel);
            this.uxLapMarker.Controls.Add(this.label8);
            this.uxLapMarker.Controls.Add(this.uxLapCondition);
            this.uxLapMarker.Location = new System.Drawing.Point(266, 176);
            this.uxLapMarker.Name = "uxLapMarker";
            this.uxLapMarker.Size = new System.Drawing.Size(250, 162);
            this.uxLapMarker.TabIndex = 4;
            this.uxLapMarker.Text = "Lap Marker";
            // uxLapMarkerDisabled
            this.uxLapMarkerDisabled.AutoSize = true;
            this.uxLapMarkerDisabled.Location = new System.Drawing.Point(12, 20);
            this.uxLapMarkerDisabled.Name = "uxLapMarkerDisabled";
            this.uxLapMarkerDisabled.Size = new System.Drawing.Size(66, 17);
            this.uxLapMarkerDisabled.TabIndex = 0;
            this.uxLapMarkerDisabled.Text = "Disabled";
            this.uxLapMarkerDisabled.UseVisualStyleBackColor = true;
            // uxLapMarkerSwitch
            this.uxLapMarkerSwitch.AutoSize = true;
            this.uxLapMarkerSwitch.Location = new System.Drawing.Point(12, 43);
            this.uxLapMarkerSwitch.Name = "uxLapMarkerSwitch";
            this.uxLapMarkerSwitch.Size = new System.Drawing.Size(96, 17);
            this.uxLapMarkerSwitch.TabIndex = 1;
            this.uxLapMarkerSwitch.Text = "Record switch";
            this.uxLapMarkerSwitch.UseVisualStyleBackColor = true;
            // uxLapMarkerCanbus
            this.uxLapMarkerCanbus.AutoSize = true;
            this.uxLapMarkerCanbus.Location = new System.Drawing.Point(12, 66);
            this.uxLapMarkerCanbus.Name = "uxLapMarkerCanbus";
            this.uxLapMarkerCanbus.Size = new System.Drawing.Size(108, 17);
            this.uxLapMarkerCanbus.TabIndex = 2;
            this.uxLapMarkerCanbus.Text = "CAN bus channel";
            this.uxLapMarkerCanbus.UseVisualStyleBackColor = true;
            // label7
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 98);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(46, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Channel:";
            // uxLapChannel
            this.uxLapChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLapChannel.Location = new System.Drawing.Point(90, 95);
            this.uxLapChannel.Name = "uxLapChannel";
            this.uxLapChannel.Size = new System.Drawing.Size(145, 21);
            this.uxLapChannel.TabIndex = 4;
            // label8
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 127);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(58, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "Condition:";
            // uxLapCondition
            this.uxLapCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxLapCondition.Location = new System.Drawing.Point(90, 124);
            this.uxLapCondition.Name = "uxLapCondition";
            this.uxLapCondition.Size = new System.Drawing.Size(145, 21);
            this.uxLapCondition.TabIndex = 6;
            // tabRecorder
            this.tabRecorder.Controls.Add(this.uxRecorderGrid);
            this.tabRecorder.Controls.Add(this.groupBox7);
            this.tabRecorder.Controls.Add(this.uxCalibration);
            this.tabRecorder.Controls.Add(this.uxNoChannels);
            this.tabRecorder.Controls.Add(this.uxFindChannel);
            this.tabRecorder.Controls.Add(this.uxFindNextChannel);
            this.tabRecorder.Location = new System.Drawing.Point(4, 44);
            this.tabRecorder.Name = "tabRecorder";
            this.tabRecorder.Padding = new System.Windows.Forms.Padding(3);
            this.tabRecorder.Size = new System.Drawing.Size(768, 424);
            this.tabRecorder.TabIndex = 8;
            this.tabRecorder.Text = "Data Recorder";
            this.tabRecorder.UseVisualStyleBackColor = true;
            // uxRecorderGrid
            this.uxRecorderGrid.AllowUserToAddRows = false;
            this.uxRecorderGrid.AllowUserToDeleteRows = false;
            this.uxRecorderGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.uxRecorderGrid.Location = new System.Drawing.Point(8, 8);
            this.uxRecorderGrid.Name = "uxRecorderGrid";
            this.uxRecorderGrid.RowHeadersVisible = false;
            this.uxRecorderGrid.Size = new System.Drawing.Size(500, 380);
            this.uxRecorderGrid.TabIndex = 0;
            this.uxRecorderGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.uxRecorderGrid_CellClick);
            this.uxRecorderGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.uxRecorderGrid_CellValueChanged);
            this.uxRecorderGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.uxRecorderGrid_CurrentCellDirtyStateChanged);
            this.uxRecorderGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.uxRecorderGrid_DataError);
            // groupBox7
            this.groupBox7.Controls.Add(this.label60);
            this.groupBox7.Controls.Add(this.uxCANSource);
            this.groupBox7.Location = new System.Drawing.Point(516, 8);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(244, 56);
            this.groupBox7.TabIndex = 1;
            this.groupBox7.Text = "CAN Source";
            // label60
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(10, 25);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(41, 13);
            this.label60.TabIndex = 0;
            this.label60.Text = "Source:";
            // uxCANSource
            this.uxCANSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxCANSource.Location = new System.Drawing.Point(60, 22);
            this.uxCANSource.Name = "uxCANSource";
            this.uxCANSource.Size = new System.Drawing.Size(172, 21);
            this.uxCANSource.TabIndex = 1;
            this.uxCANSource.SelectedIndexChanged += new System.EventHandler(this.uxCANSource_SelectedIndexChanged);
            this.uxCANSource.SelectionChangeCommitted += new System.EventHandler(this.uxCANSource_SelectionChangeCommitted);
            // uxCalibration
            this.uxCalibration.Controls.Add(this.label61);
            this.uxCalibration.Controls.Add(this.uxWheelCircum);
            this.uxCalibration.Controls.Add(this.uxCircumUnits);
            this.uxCalibration.Controls.Add(this.label62);
            this.uxCalibration.Location = new System.Drawing.Point(516, 70);
            this.uxCalibration.Name = "uxCalibration";
            this.uxCalibration.Size = new System.Drawing.Size(244, 96);
            this.uxCalibration.TabIndex = 2;
            this.uxCalibration.Text = "Calibration";
            // label61
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(10, 25);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(115, 13);
            this.label61.TabIndex = 0;
            this.label61.Text = "Wheel circumference:";
            // uxWheelCircum
            this.uxWheelCircum.Location = new System.Drawing.Point(10, 44);
            this.uxWheelCircum.Name = "uxWheelCircum";
            this.uxWheelCircum.Size = new System.Drawing.Size(100, 20);
            this.uxWheelCircum.TabIndex = 1;
            // uxCircumUnits
            this.uxCircumUnits.Location = new System.Drawing.Point(116, 47);
            this.uxCircumUnits.Name = "uxCircumUnits";
            this.uxCircumUnits.Size = new System.Drawing.Size(60, 13);
            this.uxCircumUnits.TabIndex = 2;
            // label62
            this.label62.AutoSize = true;
            this.label62.Location = new System.Drawing.Point(10, 72);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(173, 13);
            this.label62.TabIndex = 3;
            this.label62.Text = "Used to scale the wheel speed.";
            // uxNoChannels
            this.uxNoChannels.Controls.Add(this.label58);
            this.uxNoChannels.Controls.Add(this.uxRecordedChannels);
            this.uxNoChannels.Controls.Add(this.uxChannelLimit);
            this.uxNoChannels.Controls.Add(this.label59);
            this.uxNoChannels.Controls.Add(this.uxAvailableChannels);
            this.uxNoChannels.Location = new System.Drawing.Point(516, 172);
            this.uxNoChannels.Name = "uxNoChannels";
            this.uxNoChannels.Size = new System.Drawing.Size(244, 80);
            this.uxNoChannels.TabIndex = 3;
            this.uxNoChannels.Text = "Channels";
            // label58
            this.label58.AutoSize = true;
            this.label58.Location = new System.Drawing.Point(10, 25);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(98, 13);
            this.label58.TabIndex = 0;
            this.label58.Text = "Recorded / limit:";
            // uxRecordedChannels
            this.uxRecordedChannels.Location = new System.Drawing.Point(110, 22);
            this.uxRecordedChannels.Name = "uxRecordedChannels";
            this.uxRecordedChannels.ReadOnly = true;
            this.uxRecordedChannels.Size = new System.Drawing.Size(50, 20);
            this.uxRecordedChannels.TabIndex = 1;
            // uxChannelLimit
            this.uxChannelLimit.Location = new System.Drawing.Point(166, 22);
            this.uxChannelLimit.Name = "uxChannelLimit";
            this.uxChannelLimit.ReadOnly = true;
            this.uxChannelLimit.Size = new System.Drawing.Size(50, 20);
            this.uxChannelLimit.TabIndex = 2;
            this.uxToolTip.SetToolTip(this.uxChannelLimit, "Maximum number of recorded channels");
            // label59
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(10, 51);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(58, 13);
            this.label59.TabIndex = 3;
            this.label59.Text = "Available:";
            // uxAvailableChannels
            this.uxAvailableChannels.Location = new System.Drawing.Point(110, 48);
            this.uxAvailableChannels.Name = "uxAvailableChannels";
            this.uxAvailableChannels.ReadOnly = true;
            this.uxAvailableChannels.Size = new System.Drawing.Size(50, 20);
            this.uxAvailableChannels.TabIndex = 4;
            // uxFindChannel
            this.uxFindChannel.Location = new System.Drawing.Point(516, 262);
            this.uxFindChannel.Name = "uxFindChannel";
            this.uxFindChannel.Size = new System.Drawing.Size(160, 20);
            this.uxFindChannel.TabIndex = 4;
            this.uxToolTip.SetToolTip(this.uxFindChannel, "Channel name to find");
            this.uxFindChannel.TextChanged += new System.EventHandler(this.uxFindChannel_TextChanged);
            // uxFindNextChannel
            this.uxFindNextChannel.Enabled = false;
            this.uxFindNextChannel.Location = new System.Drawing.Point(684, 260);
            this.uxFindNextChannel.Name = "uxFindNextChannel";
            this.uxFindNextChannel.Size = new System.Drawing.Size(75, 23);
            this.uxFindNextChannel.TabIndex = 5;
            this.uxFindNextChannel.Text = "Find";
            this.uxFindNextChannel.UseVisualStyleBackColor = true;
            this.uxFindNextChannel.Click += new System.EventHandler(this.uxFindNextChannel_Click);
            // tabAlarms
            this.tabAlarms.Controls.Add(this.uxAlarmGrid);
            this.tabAlarms.Controls.Add(this.uxNewAlarm);
            this.tabAlarms.Controls.Add(this.uxEditAlarm);
            this.tabAlarms.Controls.Add(this.uxDeleteAlarm);
            this.tabAlarms.Location = new System.Drawing.Point(4, 44);
            this.tabAlarms.Name = "tabAlarms";
            this.tabAlarms.Padding = new System.Windows.Forms.Padding(3);
            this.tabAlarms.Size = new System.Drawing.Size(768, 424);
            this.tabAlarms.TabIndex = 9;
            this.tabAlarms.Text = "Alarms";
            this.tabAlarms.UseVisualStyleBackColor = true;
            // uxAlarmGrid
            this.uxAlarmGrid.AllowUserToAddRows = false;
            this.uxAlarmGrid.AllowUserToDeleteRows = false;
            this.uxAlarmGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.uxAlarmGrid.ContextMenuStrip = this.uxAlarmContextMenu;
            this.uxAlarmGrid.Location = new System.Drawing.Point(8, 8);
            this.uxAlarmGrid.Name = "uxAlarmGrid";
            this.uxAlarmGrid.RowHeadersVisible = false;
            this.uxAlarmGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.uxAlarmGrid.Size = new System.Drawing.Size(664, 380);
            this.uxAlarmGrid.TabIndex = 0;
            this.uxAlarmGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.uxAlarmGrid_CellDoubleClick);
            this.uxAlarmGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.uxAlarmGrid_CellFormatting);
            this.uxAlarmGrid.SelectionChanged += new System.EventHandler(this.uxAlarmGrid_SelectionChanged);
            // uxNewAlarm
            this.uxNewAlarm.Location = new System.Drawing.Point(680, 8);
            this.uxNewAlarm.Name = "uxNewAlarm";
            this.uxNewAlarm.Size = new System.Drawing.Size(80, 23);
            this.uxNewAlarm.TabIndex = 1;
            this.uxNewAlarm.Text = "New...";
            this.uxNewAlarm.UseVisualStyleBackColor = true;
            this.uxNewAlarm.Click += new System.EventHandler(this.uxNewAlarm_Click);
            // uxEditAlarm
            this.uxEditAlarm.Enabled = false;
            this.uxEditAlarm.Location = new System.Drawing.Point(680, 37);
            this.uxEditAlarm.Name = "uxEditAlarm";
            this.uxEditAlarm.Size = new System.Drawing.Size(80, 23);
            this.uxEditAlarm.TabIndex = 2;
            this.uxEditAlarm.Text = "Edit...";
            this.uxEditAlarm.UseVisualStyleBackColor = true;
            this.uxEditAlarm.Click += new System.EventHandler(this.uxEditAlarm_Click);
            // uxDeleteAlarm
            this.uxDeleteAlarm.Enabled = false;
            this.uxDeleteAlarm.Location = new System.Drawing.Point(680, 66);
            this.uxDeleteAlarm.Name = "uxDeleteAlarm";
            this.uxDeleteAlarm.Size = new System.Drawing.Size(80, 23);
            this.uxDeleteAlarm.TabIndex = 3;
            this.uxDeleteAlarm.Text = "Delete";
            this.uxDeleteAlarm.UseVisualStyleBackColor = true;
            this.uxDeleteAlarm.Click += new System.EventHandler(this.uxDeleteAlarm_Click);
            // tabMisc
            this.tabMisc.Controls.Add(this.uxVideoFile);
            this.tabMisc.Controls.Add(this.groupBox1);
            this.tabMisc.Controls.Add(this.uxRecNoCamera);
            this.tabMisc.Controls.Add(this.uxDiagLog);
            this.tabMisc.Location = new System.Drawing.Point(4, 44);
            this.tabMisc.Name = "tabMisc";
            this.tabMisc.Padding = new System.Windows.Forms.Padding(3);
            this.tabMisc.Size = new System.Drawing.Size(768, 424);
            this.tabMisc.TabIndex = 10;
            this.tabMisc.Text = "Misc";
            this.tabMisc.UseVisualStyleBackColor = true;
            // uxVideoFile
            this.uxVideoFile.Controls.Add(this.label55);
            this.uxVideoFile.Controls.Add(this.uxVideoFilePrefix);
            this.uxVideoFile.Controls.Add(this.label52);
            this.uxVideoFile.Controls.Add(this.uxRecMaxSize);
            this.uxVideoFile.Location = new System.Drawing.Point(8, 8);
            this.uxVideoFile.Name = "uxVideoFile";
            this.uxVideoFile.Size = new System.Drawing.Size(300, 80);
            this.uxVideoFile.TabIndex = 0;
            this.uxVideoFile.Text = "Video Files";
            // label55
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(12, 25);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(98, 13);
            this.label55.TabIndex = 0;
            this.label55.Text = "File name prefix:";
            // uxVideoFilePrefix
            this.uxVideoFilePrefix.Location = new System.Drawing.Point(130, 22);
            this.uxVideoFilePrefix.Name = "uxVideoFilePrefix";
            this.uxVideoFilePrefix.Size = new System.Drawing.Size(150, 20);
            this.uxVideoFilePrefix.TabIndex = 1;
            this.uxVideoFilePrefix.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.uxVideoFilePrefix_KeyPress);
            // label52
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(12, 51);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(104, 13);
            this.label52.TabIndex = 2;
            this.label52.Text = "Maximum file size:";
            // uxRecMaxSize
            this.uxRecMaxSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxRecMaxSize.Items.AddRange(new object[] {
            "2048 MB", "1024 MB", "512 MB", "256 MB", "128 MB"});
            this.uxRecMaxSize.Location = new System.Drawing.Point(130, 48);
            this.uxRecMaxSize.Name = "uxRecMaxSize";
            this.uxRecMaxSize.Size = new System.Drawing.Size(100, 21);
            this.uxRecMaxSize.TabIndex = 3;
            // groupBox1
            this.groupBox1.Controls.Add(this.uxResetCounter);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Controls.Add(this.uxFileCounterStart);
            this.groupBox1.Location = new System.Drawing.Point(8, 94);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 76);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.Text = "File Counter";
            // uxResetCounter
            this.uxResetCounter.AutoSize = true;
            this.uxResetCounter.Location = new System.Drawing.Point(12, 20);
            this.uxResetCounter.Name = "uxResetCounter";
            this.uxResetCounter.Size = new System.Drawing.Size(222, 17);
            this.uxResetCounter.TabIndex = 0;
            this.uxResetCounter.Text = "Reset the file counter when saving";
            this.uxResetCounter.UseVisualStyleBackColor = true;
            // label24
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(12, 48);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(52, 13);
            this.label24.TabIndex = 1;
            this.label24.Text = "Start at:";
            // uxFileCounterStart
            this.uxFileCounterStart.Location = new System.Drawing.Point(130, 46);
            this.uxFileCounterStart.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.uxFileCounterStart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.uxFileCounterStart.Name = "uxFileCounterStart";
            this.uxFileCounterStart.Size = new System.Drawing.Size(80, 20);
            this.uxFileCounterStart.TabIndex = 2;
            this.uxFileCounterStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // uxRecNoCamera
            this.uxRecNoCamera.AutoSize = true;
            this.uxRecNoCamera.Location = new System.Drawing.Point(8, 180);
            this.uxRecNoCamera.Name = "uxRecNoCamera";
            this.uxRecNoCamera.Size = new System.Drawing.Size(222, 17);
            this.uxRecNoCamera.TabIndex = 2;
            this.uxRecNoCamera.Text = "Record when no camera is connected";
            this.uxRecNoCamera.UseVisualStyleBackColor = true;
            // uxDiagLog
            this.uxDiagLog.AutoSize = true;
            this.uxDiagLog.Location = new System.Drawing.Point(8, 203);
            this.uxDiagLog.Name = "uxDiagLog";
            this.uxDiagLog.Size = new System.Drawing.Size(126, 17);
            this.uxDiagLog.TabIndex = 3;
            this.uxDiagLog.Text = "Diagnostic logging";
            this.uxDiagLog.UseVisualStyleBackColor = true;
            // tabTime
            this.tabTime.Controls.Add(this.groupBox9);
            this.tabTime.Controls.Add(this.groupBox10);
            this.tabTime.Controls.Add(this.uxScreenLink);
            this.tabTime.Location = new System.Drawing.Point(4, 44);
            this.tabTime.Name = "tabTime";
            this.tabTime.Padding = new System.Windows.Forms.Padding(3);
            this.tabTime.Size = new System.Drawing.Size(768, 424);
            this.tabTime.TabIndex = 11;
            this.tabTime.Text = "Date/Time";
            this.tabTime.UseVisualStyleBackColor = true;
            // groupBox9
            this.groupBox9.Controls.Add(this.uxPCDate);
            this.groupBox9.Controls.Add(this.uxPCTime);
            this.groupBox9.Controls.Add(this.uxSetDateTime);
            this.groupBox9.Location = new System.Drawing.Point(8, 8);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(250, 92);
            this.groupBox9.TabIndex = 0;
            this.groupBox9.Text = "PC Clock";
            // uxPCDate
            this.uxPCDate.Location = new System.Drawing.Point(12, 24);
            this.uxPCDate.Name = "uxPCDate";
            this.uxPCDate.Size = new System.Drawing.Size(150, 13);
            this.uxPCDate.TabIndex = 0;
            this.uxPCDate.Text = "--/--/----";
            // uxPCTime
            this.uxPCTime.Location = new System.Drawing.Point(12, 42);
            this.uxPCTime.Name = "uxPCTime";
            this.uxPCTime.Size = new System.Drawing.Size(150, 13);
            this.uxPCTime.TabIndex = 1;
            this.uxPCTime.Text = "--:--:--";
            // uxSetDateTime
            this.uxSetDateTime.Location = new System.Drawing.Point(12, 60);
            this.uxSetDateTime.Name = "uxSetDateTime";
            this.uxSetDateTime.Size = new System.Drawing.Size(120, 23);
            this.uxSetDateTime.TabIndex = 2;
            this.uxSetDateTime.Text = "Set DVR Clock";
            this.uxSetDateTime.UseVisualStyleBackColor = true;
            this.uxSetDateTime.Click += new System.EventHandler(this.uxSetDateTime_Click);
            // groupBox10
            this.groupBox10.Controls.Add(this.uxDVRDate);
            this.groupBox10.Controls.Add(this.uxDVRTime);
            this.groupBox10.Location = new System.Drawing.Point(266, 8);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(250, 92);
            this.groupBox10.TabIndex = 1;
            this.groupBox10.Text = "DVR Clock";
            // uxDVRDate
            this.uxDVRDate.Location = new System.Drawing.Point(12, 24);
            this.uxDVRDate.Name = "uxDVRDate";
            this.uxDVRDate.Size = new System.Drawing.Size(150, 13);
            this.uxDVRDate.TabIndex = 0;
            this.uxDVRDate.Text = "--/--/----";
            // uxDVRTime
            this.uxDVRTime.Location = new System.Drawing.Point(12, 42);
            this.uxDVRTime.Name = "uxDVRTime";
            this.uxDVRTime.Size = new System.Drawing.Size(150, 13);
            this.uxDVRTime.TabIndex = 1;
            this.uxDVRTime.Text = "--:--:--";
            // uxScreenLink
            this.uxScreenLink.AutoSize = true;
            this.uxScreenLink.Location = new System.Drawing.Point(8, 108);
            this.uxScreenLink.Name = "uxScreenLink";
            this.uxScreenLink.Size = new System.Drawing.Size(190, 13);
            this.uxScreenLink.TabIndex = 2;
            this.uxScreenLink.Text = "Date and time settings of this PC";
            // tabTools
            this.tabTools.Controls.Add(this.label17);
            this.tabTools.Controls.Add(this.uxDVRSerialNo);
            this.tabTools.Controls.Add(this.label21);
            this.tabTools.Controls.Add(this.uxPincode);
            this.tabTools.Controls.Add(this.groupBox4);
            this.tabTools.Controls.Add(this.uxUpgrade);
            this.tabTools.Controls.Add(this.uxFactoryReset);
            this.tabTools.Controls.Add(this.uxCardReader);
            this.tabTools.Controls.Add(this.uxCardReaderLink);
            this.tabTools.Controls.Add(this.uxLogBook);
            this.tabTools.Location = new System.Drawing.Point(4, 44);
            this.tabTools.Name = "tabTools";
            this.tabTools.Padding = new System.Windows.Forms.Padding(3);
            this.tabTools.Size = new System.Drawing.Size(768, 424);
            this.tabTools.TabIndex = 12;
            this.tabTools.Text = "Tools";
            this.tabTools.UseVisualStyleBackColor = true;
            // label17
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 11);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(104, 13);
            this.label17.TabIndex = 0;
            this.label17.Text = "DVR serial number:";
            // uxDVRSerialNo
            this.uxDVRSerialNo.Location = new System.Drawing.Point(130, 8);
            this.uxDVRSerialNo.Name = "uxDVRSerialNo";
            this.uxDVRSerialNo.Size = new System.Drawing.Size(120, 20);
            this.uxDVRSerialNo.TabIndex = 1;
            // label21
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(8, 37);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(46, 13);
            this.label21.TabIndex = 2;
            this.label21.Text = "Pincode:";
            // uxPincode
            this.uxPincode.Location = new System.Drawing.Point(130, 34);
            this.uxPincode.MaxLength = 20;
            this.uxPincode.Name = "uxPincode";
            this.uxPincode.Size = new System.Drawing.Size(200, 20);
            this.uxPincode.TabIndex = 3;
            this.uxToolTip.SetToolTip(this.uxPincode, "Pincode that unlocks licensed features");
            // groupBox4
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.uxFeatureList);
            this.groupBox4.Location = new System.Drawing.Point(8, 66);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(322, 200);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.Text = "Licensed Features";
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(167, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Features enabled on this DVR:";
            // uxFeatureList
            this.uxFeatureList.Location = new System.Drawing.Point(10, 38);
            this.uxFeatureList.Name = "uxFeatureList";
            this.uxFeatureList.Size = new System.Drawing.Size(300, 150);
            this.uxFeatureList.TabIndex = 1;
            // uxUpgrade
            this.uxUpgrade.Location = new System.Drawing.Point(350, 8);
            this.uxUpgrade.Name = "uxUpgrade";
            this.uxUpgrade.Size = new System.Drawing.Size(160, 23);
            this.uxUpgrade.TabIndex = 5;
            this.uxUpgrade.Text = "Upgrade Firmware...";
            this.uxUpgrade.UseVisualStyleBackColor = true;
            this.uxUpgrade.Click += new System.EventHandler(this.uxUpgrade_Click);
            // uxFactoryReset
            this.uxFactoryReset.Location = new System.Drawing.Point(350, 37);
            this.uxFactoryReset.Name = "uxFactoryReset";
            this.uxFactoryReset.Size = new System.Drawing.Size(160, 23);
            this.uxFactoryReset.TabIndex = 6;
            this.uxFactoryReset.Text = "Factory Reset...";
            this.uxFactoryReset.UseVisualStyleBackColor = true;
            this.uxFactoryReset.Click += new System.EventHandler(this.uxFactoryReset_Click);
            // uxCardReader
            this.uxCardReader.Location = new System.Drawing.Point(350, 66);
            this.uxCardReader.Name = "uxCardReader";
            this.uxCardReader.Size = new System.Drawing.Size(160, 23);
            this.uxCardReader.TabIndex = 7;
            this.uxCardReader.Text = "Card Reader Mode";
            this.uxCardReader.UseVisualStyleBackColor = true;
            this.uxCardReader.Click += new System.EventHandler(this.uxCardReader_Click);
            // uxCardReaderLink
            this.uxCardReaderLink.AutoSize = true;
            this.uxCardReaderLink.Location = new System.Drawing.Point(350, 96);
            this.uxCardReaderLink.Name = "uxCardReaderLink";
            this.uxCardReaderLink.Size = new System.Drawing.Size(253, 13);
            this.uxCardReaderLink.TabIndex = 8;
            this.uxCardReaderLink.Text = "Card files are listed on the Card Files tab.";
            // uxLogBook
            this.uxLogBook.AutoSize = true;
            this.uxLogBook.Location = new System.Drawing.Point(350, 120);
            this.uxLogBook.Name = "uxLogBook";
            this.uxLogBook.Size = new System.Drawing.Size(46, 13);
            this.uxLogBook.TabIndex = 9;
            this.uxLogBook.Text = "Log Book";
            // uxLoad
            this.uxLoad.Location = new System.Drawing.Point(12, 546);
            this.uxLoad.Name = "uxLoad";
            this.uxLoad.Size = new System.Drawing.Size(75, 23);
            this.uxLoad.TabIndex = 6;
            this.uxLoad.Text = "Load";
            this.uxLoad.UseVisualStyleBackColor = true;
            this.uxLoad.Click += new System.EventHandler(this.uxLoad_Click);
            // uxSave
            this.uxSave.Location = new System.Drawing.Point(93, 546);
            this.uxSave.Name = "uxSave";
            this.uxSave.Size = new System.Drawing.Size(75, 23);
            this.uxSave.TabIndex = 7;
            this.uxSave.Text = "Save";
            this.uxSave.UseVisualStyleBackColor = true;
            this.uxSave.Click += new System.EventHandler(this.uxSave_Click);
            // uxImport
            this.uxImport.Location = new System.Drawing.Point(186, 546);
            this.uxImport.Name = "uxImport";
            this.uxImport.Size = new System.Drawing.Size(75, 23);
            this.uxImport.TabIndex = 8;
            this.uxImport.Text = "Import...";
            this.uxImport.UseVisualStyleBackColor = true;
            this.uxImport.Click += new System.EventHandler(this.uxImport_Click);
            // uxExport
            this.uxExport.Location = new System.Drawing.Point(267, 546);
            this.uxExport.Name = "uxExport";
            this.uxExport.Size = new System.Drawing.Size(75, 23);
            this.uxExport.TabIndex = 9;
            this.uxExport.Text = "Export...";
            this.uxExport.UseVisualStyleBackColor = true;
            this.uxExport.Click += new System.EventHandler(this.uxExport_Click);
            // uxEthernet
            this.uxEthernet.Location = new System.Drawing.Point(360, 546);
            this.uxEthernet.Name = "uxEthernet";
            this.uxEthernet.Size = new System.Drawing.Size(90, 23);
            this.uxEthernet.TabIndex = 10;
            this.uxEthernet.Text = "Ethernet...";
            this.uxEthernet.UseVisualStyleBackColor = true;
            this.uxEthernet.Click += new System.EventHandler(this.uxEthernet_Click);
            // uxExit
            this.uxExit.Location = new System.Drawing.Point(713, 546);
            this.uxExit.Name = "uxExit";
            this.uxExit.Size = new System.Drawing.Size(75, 23);
            this.uxExit.TabIndex = 11;
            this.uxExit.Text = "Exit";
            this.uxExit.UseVisualStyleBackColor = true;
            this.uxExit.Click += new System.EventHandler(this.uxExit_Click);
            // uxProgramStatusStrip
            this.uxProgramStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uxProgramStatus,
            this.uxSaveIndicator});
            this.uxProgramStatusStrip.Location = new System.Drawing.Point(0, 578);
            this.uxProgramStatusStrip.Name = "uxProgramStatusStrip";
            this.uxProgramStatusStrip.Size = new System.Drawing.Size(800, 22);
            this.uxProgramStatusStrip.TabIndex = 12;
            // uxProgramStatus
            this.uxProgramStatus.Name = "uxProgramStatus";
            this.uxProgramStatus.Size = new System.Drawing.Size(594, 17);
            this.uxProgramStatus.Spring = true;
            this.uxProgramStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // uxSaveIndicator
            this.uxSaveIndicator.Name = "uxSaveIndicator";
            this.uxSaveIndicator.Size = new System.Drawing.Size(191, 17);
            // Form1
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.uxDevice);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.uxModel);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.uxLoad);
            this.Controls.Add(this.uxSave);
            this.Controls.Add(this.uxImport);
            this.Controls.Add(this.uxExport);
            this.Controls.Add(this.uxEthernet);
            this.Controls.Add(this.uxExit);
            this.Controls.Add(this.uxProgramStatusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DVRConfig";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabControl1.PerformLayout();
            this.tabInformation.ResumeLayout(false);
            this.tabInformation.PerformLayout();
            this.tabVideoSetup.ResumeLayout(false);
            this.tabVideoSetup.PerformLayout();
            this.tabTime.ResumeLayout(false);
            this.tabTime.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxStackLogo)).EndInit();
            this.uxProgramStatusStrip.ResumeLayout(false);
            this.uxProgramStatusStrip.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabAudioSetup.ResumeLayout(false);
            this.tabAudioSetup.PerformLayout();
            this.uxRecQuality.ResumeLayout(false);
            this.uxRecQuality.PerformLayout();
            this.uxVideoSource.ResumeLayout(false);
            this.uxVideoSource.PerformLayout();
            this.uxRecResolution.ResumeLayout(false);
            this.uxRecResolution.PerformLayout();
            this.uxVideoInput.ResumeLayout(false);
            this.uxVideoInput.PerformLayout();
            this.uxRecBitrate.ResumeLayout(false);
            this.uxRecBitrate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxLeftGainBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uxRightGainBar)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.uxChannels.ResumeLayout(false);
            this.uxChannels.PerformLayout();
            this.tabAdvAGC.ResumeLayout(false);
            this.tabAdvAGC.PerformLayout();
            this.uxLeftAGC.ResumeLayout(false);
            this.uxLeftAGC.PerformLayout();
            this.uxLDebounce.ResumeLayout(false);
            this.uxLDebounce.PerformLayout();
            this.uxRightAGC.ResumeLayout(false);
            this.uxRightAGC.PerformLayout();
            this.uxRDebounce.ResumeLayout(false);
            this.uxRDebounce.PerformLayout();
            this.uxInputGain.ResumeLayout(false);
            this.uxInputGain.PerformLayout();
            this.uxGain.ResumeLayout(false);
            this.uxGain.PerformLayout();
            this.uxVideoBitrate.ResumeLayout(false);
            this.uxVideoBitrate.PerformLayout();
            this.uxRecQualityVBR.ResumeLayout(false);
            this.uxRecQualityVBR.PerformLayout();
            this.tabTools.ResumeLayout(false);
            this.tabTools.PerformLayout();
            this.tabGSensor.ResumeLayout(false);
            this.tabGSensor.PerformLayout();
            this.uxStartRec.ResumeLayout(false);
            this.uxStartRec.PerformLayout();
            this.uxStopRec.ResumeLayout(false);
            this.uxStopRec.PerformLayout();
            this.tabRecControl.ResumeLayout(false);
            this.tabRecControl.PerformLayout();
            this.uxPolarity.ResumeLayout(false);
            this.uxPolarity.PerformLayout();
            this.uxEventRec.ResumeLayout(false);
            this.uxEventRec.PerformLayout();
            this.uxCFFull.ResumeLayout(false);
            this.uxCFFull.PerformLayout();
            this.tabInterfaces.ResumeLayout(false);
            this.tabInterfaces.PerformLayout();
            this.uxSerialPort.ResumeLayout(false);
            this.uxSerialPort.PerformLayout();
            this.uxCANBus.ResumeLayout(false);
            this.uxCANBus.PerformLayout();
            this.tabRecorder.ResumeLayout(false);
            this.tabRecorder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxRecorderGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uxRecBindingSource)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.uxCalibration.ResumeLayout(false);
            this.uxCalibration.PerformLayout();
            this.uxNoChannels.ResumeLayout(false);
            this.uxNoChannels.PerformLayout();
            this.tabAlarms.ResumeLayout(false);
            this.tabAlarms.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxAlarmGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uxAlarmBindingSource)).EndInit();
            this.tabMisc.ResumeLayout(false);
            this.tabMisc.PerformLayout();
            this.uxVideoFile.ResumeLayout(false);
            this.uxVideoFile.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxFileCounterStart)).EndInit();
            this.uxAlarmContextMenu.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.tabCardReader.ResumeLayout(false);
            this.tabCardReader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxCFCardGrid)).EndInit();
            this.uxCardDownload.ResumeLayout(false);
            this.uxCardDownload.PerformLayout();
            this.uxLapMarker.ResumeLayout(false);
            this.uxLapMarker.PerformLayout();
            this.uxPTSMsg.ResumeLayout(false);
            this.uxPTSMsg.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
