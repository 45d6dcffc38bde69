/*
 * Form1 is the main window of a Windows Forms configuration tool that reaches its device over USB
 * and over Ethernet through a ConnectionManager. The constructor sets up everything that has to
 * exist before the controls do: it sets the USB identifiers, forces an English UI culture, resets
 * the state flags, creates the Ethernet channel list and hooks up the connection event. Only then
 * does it call InitializeComponent, followed by the branding and layout steps that depend on the
 * controls. Dispose reverses this, releasing the device-notification handle, stopping ProgressForm
 * and freeing the designer components before the base class tears down the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using System.Timers;
using System.Globalization;
using System.Reflection;
using System.Resources;
using StackLtd;
using Timer = System.Timers.Timer;
using StackLtd.Windows.Forms;

namespace DVRConfig {
    public partial class Form1 : Form {

        /// <summary>
        /// Registered once, when the Form1 type is first initialised. Windows hands back the same
        /// message number to every process that registers the same string, so other processes can
        /// send this message to this window.
        /// </summary>
        private static UInt32 msgReload = Module1.RegisterWindowMessageW("DVRConfig.Reload");

        private string selDevice;
        /// <summary>
        /// Set to true in the constructor before any control exists, and never cleared in the code
        /// shown here.
        /// </summary>
        private bool NoChangeUpdate;

        /// <summary>
        /// Starts false in the constructor and is not changed anywhere in the code shown here.
        /// </summary>
        private bool CfgModified;
        private TimeSpan UsedTime;

        /// <summary>
        /// This is public and static, so it is one value shared by every Form1 instance and visible
        /// to other classes. It defaults to false.
        /// </summary>
        public static bool Factory = false;
        /// <summary>
        /// These fields are read once from StackLtd.Framework.Version during Form1's static
        /// initialisation, so each one holds the value that field had at that moment.
        /// </summary>
        static string ADV_AUDIO_VERSION = StackLtd.Framework.Version.ADV_AUDIO;
        static string WIDESCREEN_VERSION = StackLtd.Framework.Version.WIDESCREEN;
        static string G_SENSOR_VERSION = StackLtd.Framework.Version.G_SENSOR;
        static string G_SENSOR_OVERLAY_VERSION = StackLtd.Framework.Version.G_SENSOR_OVERLAY;
        static string BAL_AUDIO_VERSION = StackLtd.Framework.Version.BALANCED_AUDIO;
        static string EVENT_REC_VERSION = StackLtd.Framework.Version.EVENT_RECORDING;
        static string PTS_OUTPUT_VERSION = StackLtd.Framework.Version.PTS_OUTPUT;
        static string COLOR_VERSION = StackLtd.Framework.Version.COLOR;
        static string METADATA_VERSION = StackLtd.Framework.Version.METADATA;
        static string ADXL_METADATA_VERSION = StackLtd.Framework.Version.ADXL_METADATA;
        static string GPS_METADATA_VERSION = StackLtd.Framework.Version.GPS_METADATA;
        static string ALARM_VERSION = StackLtd.Framework.Version.ALARM;
        static string MAGNETI_VERSION = StackLtd.Framework.Version.MAGNETI;
        static string FORMAT_VERSION = StackLtd.Framework.Version.FORMAT;
        static string REC_NO_CAM_VERSION = StackLtd.Framework.Version.RECORD_NO_CAMERA;
        static string ECU_VERSION = StackLtd.Framework.Version.ECU;
        static string EX_STATUS_VERSION = StackLtd.Framework.Version.EX_STATUS;
        static string REC_TIMER_VERSION = StackLtd.Framework.Version.REC_TIMER;
        static string ETHERNET_VERSION = StackLtd.Framework.Version.ETHERNET;
        static string ETHERNET_DL_VERSION = StackLtd.Framework.Version.ETHERNET_SECOND_CHANNEL_LIST;
        static string LAPMARKER_VERSION = StackLtd.Framework.Version.LAPMARKER;
        static string ECU_PTS_VERSION = StackLtd.Framework.Version.ECU_VIA_PTS;

        /// <summary>
        /// Standard active-picture heights in lines, 480 for NTSC and 576 for PAL.
        /// </summary>
        static int MAX_HEIGHT_NTSC = 480;
        static int MAX_HEIGHT_PAL = 576;
        /// <summary>
        /// -1 is the starting value, and the constructor assigns it again. Both happen before
        /// anything else in the code shown here sets this field.
        /// </summary>
        private int PCBIssueNo = -1;
        /// <summary>
        /// A single static instance created at type initialisation and shared by every Form1 and by
        /// any other class that reads Form1.rmStrings.
        /// </summary>
        public static MyResourceManager rmStrings = new MyResourceManager();

        string upgradeFile;
        string upgradeSN;

        /// <summary>
        /// Raw handle from device-notification registration. null means no registration is held,
        /// and Dispose relies on that to skip the unregister call.
        /// </summary>
        unsafe void* hDevNotify = null;

        bool connected = false;

        int numberOfCameras = 0;

        bool commsBusy = false;
        bool handlingChange = false;

        MetaChannelList metaChannels;

        CFCardInfo cfInfo;

        bool userChangedCANSource;
        AlarmList alarmList;
        /// <summary>
        /// Entries after the first halve at each step: 1,000,000, 500,000, 250,000 and 125,000
        /// bit/s. The array is static, so its contents are shared by every instance.
        /// </summary>
        static UInt32[] canBitrates = { 0, 1000000, 500000, 250000, 125000 };
        static int MAGNETI_PROTOCOL = 2;
        string modelNo;
        /// <summary>
        /// Created in the constructor, and its EthernetDVRConnection event is subscribed before
        /// InitializeComponent runs.
        /// </summary>
        ConnectionManager conManager;
        /// <summary>
        /// Unsigned 16-bit value, set to 0 in the constructor.
        /// </summary>
        UInt16 modelIndex;
        string bootingIP;
        bool hideProgress;
        bool importing;
        /// <summary>
        /// Created in the constructor, so it is non-null for the whole life of the form.
        /// </summary>
        EthernetChannelList ethernetChannels;

        /// <summary>
        /// Designer-managed control fields. InitializeComponent assigns them, so they are null
        /// during the part of the constructor that runs before that call.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tabInformation;
        private TabPage tabVideoSetup;
        private TabPage tabTime;
        private Panel panel1;
        private PictureBox uxStackLogo;
        private Button uxExit;
        private LinkLabel uxURL;
        private Label uxProductName;
        private ComboBox uxDevice;
        private Label label3;
        private Label label1;
        private Label uxProductVersion;
        private Button uxSave;
        private Button uxLoad;
        private Button uxFactoryReset;
        private StatusStrip uxProgramStatusStrip;
        private ToolStripStatusLabel uxProgramStatus;
        private GroupBox groupBox6;
        private Label uxDVRSoftwareVersion;
        private Label label2;
        private Label label18;
        private GroupBox groupBox5;
        private Label uxFormat;
        private Label label16;
        private Label uxFreeSpace;
        private Label label13;
        private Label label15;
        private Label uxCapacity;
        private Label uxUsedSpace;
        private Label label14;
        private Label uxVolume;
        private Label label12;
        private GroupBox groupBox9;
        private Button uxSetDateTime;
        private Label uxPCTime;
        private Label uxPCDate;
        private GroupBox groupBox10;
        private Label uxDVRTime;
        private Label uxDVRDate;
        private LinkLabel uxScreenLink;
        private IContainer components;
        private ToolTip uxToolTip;
        private Panel panel2;
        private Label uxRecFree;
        private Label label27;
        private Label uxRecUsed;
        private Label label25;
        private Label label20;
        private Label uxRecTotal;
        private Label label29;
        private ToolStripStatusLabel uxSaveIndicator;
        private Button uxFormatDrive;
        private ImageList uxTabImages;
        private TabPage tabAudioSetup;
        private GroupBox uxRecQuality;
        private RadioButton uxRecQuality6;
        private RadioButton uxRecQuality5;
        private RadioButton uxRecQuality4;
        private RadioButton uxRecQuality3;
        private RadioButton uxRecQuality2;
        private GroupBox uxVideoSource;
        private RadioButton uxVideoSource2;
        private RadioButton uxVideoSource1;
        private GroupBox uxRecResolution;
        private RadioButton uxRecResolution4;
        private RadioButton uxRecResolution3;
        private RadioButton uxRecResolution2;
        private RadioButton uxRecResolution1;
        private GroupBox uxVideoInput;
        private RadioButton uxVideoInput2;
        private RadioButton uxVideoInput1;
        private CheckBox uxEnableAudio;
        private GroupBox uxRecBitrate;
        private RadioButton uxRecBitrate2;
        private RadioButton uxRecBitrate1;
        private TrackBar uxLeftGainBar;
        private Label uxLeftGain;
        private Label uxLeftGainLabel;
        private TrackBar uxRightGainBar;
        private Label uxRightGain;
        private Label uxRightGainLabel;
        private Label label23;
        private RadioButton uxRecQuality8;
        private RadioButton uxRecQuality7;
        private RadioButton uxRecQuality10;
        private RadioButton uxRecQuality9;
        private Button uxUpgrade;
        private OpenFileDialog uxOpenFileDialog;
        private Button uxImport;
        private Button uxExport;
        private SaveFileDialog uxSaveFileDialog;
        private GroupBox groupBox2;
        private BackgroundWorker uxBackgroundWorker;
        private GroupBox uxChannels;
        private RadioButton uxChannels2;
        private RadioButton uxChannels1;
        private ComboBox uxMicBias;
        private Label uxMicBiasLabel;
        private TabPage tabAdvAGC;
        private GroupBox uxLeftAGC;
        private ComboBox uxLTargetGain;
        private Label label26;
        private ComboBox uxLAttackTime;
        private Label label28;
        private ComboBox uxLDecayTime;
        private Label label30;
        private ComboBox uxLHysteresis;
        private Label label31;
        private Label label32;
        private CheckBox uxLClipStep;
        private ComboBox uxLThreshold;
        private GroupBox uxLDebounce;
        private ComboBox uxLNoiseDet;
        private Label label33;
        private ComboBox uxLSignalDet;
        private Label label34;
        private GroupBox uxRightAGC;
        private GroupBox uxRDebounce;
        private ComboBox uxRSignalDet;
        private Label label35;
        private ComboBox uxRNoiseDet;
        private Label label36;
        private ComboBox uxRThreshold;
        private CheckBox uxRClipStep;
        private Label label37;
        private ComboBox uxRHysteresis;
        private Label label38;
        private ComboBox uxRDecayTime;
        private Label label39;
        private ComboBox uxRAttackTime;
        private Label label40;
        private ComboBox uxRTargetGain;
        private Label label41;
        private GroupBox uxInputGain;
        private RadioButton uxInputGain1;
        private RadioButton uxInputGain2;
        private GroupBox uxGain;
        private RadioButton uxRecQuality1;
        private CheckBox uxIFrameOnly;
        private GroupBox uxVideoBitrate;
        private RadioButton uxVideoBitrate2;
        private RadioButton uxVideoBitrate1;
        private GroupBox uxRecQualityVBR;
        private RadioButton uxRecQualityVBR1;
        private RadioButton uxRecQualityVBR5;
        private RadioButton uxRecQualityVBR4;
        private RadioButton uxRecQualityVBR3;
        private RadioButton uxRecQualityVBR2;
        private Button uxOverlay;
        private TabPage tabTools;
        private Label label17;
        private RadioButton uxRecResolution5;
        private MaskedTextBox uxPincode;
        private Label label21;
        private Button uxFourOne;
        private Button uxCardReader;
        private Button uxRefresh;
        private TabPage tabGSensor;
        private CheckBox uxEnableGRec;
        private Button uxCalibrateG;
        private GroupBox uxStartRec;
        private Label label42;
        private Label label22;
        private ComboBox uxGSample;
        private Label label43;
        private NumericTextBox uxGThresholdOn;
        private Label label44;
        private Label label45;
        private NumericTextBox uxGTimeoutOn;
        private GroupBox uxStopRec;
        private Label label46;
        private NumericTextBox uxGTimeoutOff;
        private Label label47;
        private Label label48;
        private NumericTextBox uxGThresholdOff;
        private Label label49;
        private CheckBox uxStopRecDisable;
        private ComboBox uxOrientation;
        private ImageList uxPlaneImages;
        private Label label50;
        private CheckBox uxEnableGSensors;
        private RadioButton uxChannels3;
        private TabPage tabRecControl;
        private ComboBox uxRecMode;
        private Label label51;
        private GroupBox uxPolarity;
        private RadioButton uxPolarity1;
        private RadioButton uxPolarity2;
        private RadioButton uxPolarity3;
        private GroupBox uxEventRec;
        private Label label54;
        private GroupBox uxCFFull;
        private RadioButton uxCFFull2;
        private RadioButton uxCFFull1;
        private CheckBox uxRetrigger;
        private TimeSpanControl uxPostTime;
        private TimeSpanControl uxPreTime;
        private CheckBox uxEnablePreTime;
        private ImageList uxMMPlaneImages;
        private TabPage tabInterfaces;
        private GroupBox uxSerialPort;
        private CheckBox uxEnableGPS;
        private ComboBox uxBaudRate;
        private Label label53;
        private CheckBox uxEnablePTS;
        private CheckBox uxEnableCAN;
        private GroupBox uxCANBus;
        private CheckBox uxCANPTS;
        private CheckBox uxCANRecCtrl;
        private Label label56;
        private ComboBox uxSTProtocol;
        private ComboBox uxCANBaud;
        private Label label57;
        private TabPage tabRecorder;
        private DataGridView uxRecorderGrid;
        private BindingSource uxRecBindingSource;
        private Button uxFindNextChannel;
        private TextBox uxFindChannel;
        private TextBox uxAvailableChannels;
        private Label label59;
        private TextBox uxRecordedChannels;
        private Label label58;
        private GroupBox groupBox7;
        private ComboBox uxCANSource;
        private Label label60;
        private GroupBox uxCalibration;
        private Label label61;
        private NumericTextBox uxWheelCircum;
        private Label uxCircumUnits;
        private Label label62;
        private GroupBox uxNoChannels;
        private TextBox uxChannelLimit;
        private TabPage tabAlarms;
        private DataGridView uxAlarmGrid;
        private BindingSource uxAlarmBindingSource;
        private Button uxNewAlarm;
        private Button uxDeleteAlarm;
        private Button uxEditAlarm;
        private TabPage tabMisc;
        private GroupBox uxVideoFile;
        private TextBox uxVideoFilePrefix;
        private Label label55;
        private GroupBox groupBox1;
        private Label label24;
        private NumericUpDown uxFileCounterStart;
        private CheckBox uxResetCounter;
        private ComboBox uxRecMaxSize;
        private Label label52;
        private LinkLabel uxRecCtrlLink;
        private LinkLabel uxGSensorLink;
        private ContextMenuStrip uxAlarmContextMenu;
        private ToolStripMenuItem menuItemNewAlarm;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuItemEditAlarm;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem menuItemDeleteSelAlarms;
        private ToolStripMenuItem menuItemDeleteAllAlarms;
        private CheckBox uxRecNoCamera;
        private CheckBox uxDiagLog;
        private ListView uxConnectionInfo;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button uxEthernet;
        private GroupBox groupBox3;
        private Label label5;
        private ComboBox comboBox6;
        private Label label63;
        private CheckBox checkBox4;
        private ComboBox comboBox5;
        private CheckBox checkBox5;
        private CheckBox checkBox6;
        private Label label19;
        private Label label11;
        private ComboBox comboBox4;
        private IPAddressControl uxStaticIPAddress;
        private NumericTextBox uxDVRSerialNo;
        private GroupBox groupBox4;
        private ListBox uxFeatureList;
        private Label label4;
        private GroupBox groupBox8;
        private Button uxEthChEditor;
        private TabPage tabCardReader;
        private DataGridView uxCFCardGrid;
        private GroupBox uxCardDownload;
        private Button uxCFCancel;
        private Button uxCFDownload;
        private Button uxSaveBrowse;
        private TextBox uxSaveTo;
        private Label label6;
        private DataGridViewCheckBoxColumn uxColumnCheck;
        private DataGridViewTextBoxColumn uxColumnName;
        private DataGridViewTextBoxColumn uxColumnDate;
        private DataGridViewTextBoxColumn uxColumnDuration;
        private DataGridViewTextBoxColumn uxColumnSize;
        private DataGridViewProgressBarColumn uxColumnProgress;
        private LinkLabel uxCardReaderLink;
        private LinkLabel uxLogBook;
        private GroupBox uxLapMarker;
        private ComboBox uxLapCondition;
        private Label label8;
        private Label label7;
        private ComboBox uxLapChannel;
        private RadioButton uxLapMarkerCanbus;
        private RadioButton uxLapMarkerSwitch;
        private RadioButton uxLapMarkerDisabled;
        private GroupBox uxPTSMsg;
        private NumericTextBox uxPTSCANID;
        private Label label9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewProgressBarColumn dataGridViewProgressBarColumn1;
        private Label uxDownloadStatus;
        private Label uxModel;

        /// <summary>
        /// The order of steps matters. Library settings, culture and state fields come first, then
        /// the connection manager, then InitializeComponent, and only after that the code that
        /// touches controls.
        /// </summary>
        public Form1() {
            // Sets the vendor identifier and adds product identifiers 1 and 4 to USBLib.USB. This
            // happens before any control exists.
            USBLib.USB.Vid = 0x1FBD;
            USBLib.USB.Pid.Add(1);
            USBLib.USB.Pid.Add(4);
            // CurrentUICulture decides which satellite resources a ResourceManager picks. Setting
            // the neutral "en" culture on this thread before InitializeComponent means the
            // localised resources the designer code loads come from English, whatever the user's
            // system culture is.
            CultureInfo ci = new CultureInfo("en");
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            // Raised before InitializeComponent so the flag is already set while the designer code
            // creates the controls and assigns their initial properties.
            NoChangeUpdate = true;
            CfgModified = false;

            connected = false;

            // The remaining fields are reset explicitly even though most already carry these
            // values from their declarations. That makes the constructor the one place to see the
            // form's starting state.
            numberOfCameras = 0;
            commsBusy = false;
            handlingChange = false;
            PCBIssueNo = -1;
            userChangedCANSource = false;
            modelIndex = 0;
            hideProgress = false;
            importing = false;
            // Created before the connection manager is wired up, so the channel list already
            // exists by the time the event handler is attached.
            ethernetChannels = new EthernetChannelList();

            // The handler is attached here, before the controls are created by
            // InitializeComponent.
            conManager = new ConnectionManager();
            conManager.EthernetDVRConnection += new EthernetDVRConnectionEventHandler(ConnectionManager_EthernetDVRConnection);

            // Creates and lays out every designer control. BrandApplication and the location copy
            // below both read or write controls, so they must come after this call.
            InitializeComponent();

            // Runs after InitializeComponent because it may replace uxStackLogo.Image, and that
            // requires the PictureBox to exist.
            BrandApplication();

            // place uxRecQualityVBR where uxRecQuality is

            Point p = uxRecQuality.Location;
            // Point is a value type, so uxRecQualityVBR gets its own copy of the coordinates.
            // Moving uxRecQuality later does not move uxRecQualityVBR. The two group boxes end up
            // stacked at the same position.
            uxRecQualityVBR.Location = p;
        }

        /// <summary>
        /// Builds a ResourceManager over the "DVRConfig.Branding" resources of the executing
        /// assembly. uxStackLogo keeps the image the designer gave it unless logokey is non-null,
        /// in which case that image replaces it.
        /// </summary>
        private void BrandApplication() {
            System.Resources.ResourceManager rm = new ResourceManager("DVRConfig.Branding", Assembly.GetExecutingAssembly());

            Image logokey = null;
            if (logokey != null) {
                uxStackLogo.Image = logokey;
            }
        }

        /// <summary>
        /// Marked unsafe because it compares and passes the raw hDevNotify pointer. All the cleanup
        /// here runs only when disposing is true, that is, on an explicit Dispose or when the form
        /// is closed. base.Dispose always runs last, after the form's own resources are released.
        /// </summary>
        protected override unsafe void Dispose(bool disposing) {
            if (disposing) {
                // Unregisters only when a registration handle is held, so the native call is never
                // given a null handle.
                if (hDevNotify != null) {
                    Module1.UnregisterDeviceNotification(hDevNotify);
                }

                // if form closed during diagnostic copy, stop copying
                ProgressForm.Stop();

                // components is the designer's container for non-visual components. It can be null
                // if the designer added none, hence the check.
                if (components != null) {
                    components.Dispose();
                }
            }
            // Disposes the child controls and the window handle. It comes after the form's own
            // cleanup so the handle is released only once everything else is done.
            base.Dispose(disposing);
        }
    }
}
