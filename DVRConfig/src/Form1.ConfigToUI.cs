/*
 * Copies a loaded DVR configuration into the form's controls and works out which firmware features
 * the connected unit offers. ConfigToUI first builds the version feature set from the firmware
 * version string and the board issue, then parses the hex feature flags. It then walks each
 * parameter group, parsing the stored text and falling back to a default, a cleared group or the
 * first entry when that text is missing or does not parse, and it gates whole groups on the
 * features it derived. NoChangeUpdate stays true for the whole load; at the end ModifyControls,
 * the modified flag, the save indicator and the recording times are refreshed. The helpers rebuild
 * the lap-marker channel and CAN protocol lists and map audio gain values between the two slider
 * scales.
 */
#define TRACE

using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Data.Common;
using System.Net;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using StackLtd.Windows.Forms;
using StackLtd.Framework;
using USBLib;

namespace DVRConfig 
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Every value is read by key from Cfg.Params as text. A few fallbacks set inValCorrected,
        /// and that flag later marks the form as modified even when Cfg itself reports no change.
        /// Nearly every later block depends on Globals.CurrentVersionFeatures and
        /// Globals.FeatureFlags, so the two blocks that set them must run first.
        /// </summary>
        private void ConfigToUI(ConfigFile Cfg) {
            UInt16 v = 0;
            UInt32 u = 0;
            String val = "";
            String tmp;
            String lapChannel;
            Int32 intValue = 0;
            Boolean inValCorrected = false;
            GFXParamList gfx;
            String gpsBaudRate;
            Byte gpsVal;
            Byte canVal;
            String dvrFWVer;
            Byte checkboxVal;
            TimeSpan ts;
            uint postTimeSeconds;
            IPAddress tmp_ip = null;

            gfx = null;
            lapChannel = null;
            inValCorrected = false;

            // Set before any control is touched and cleared only as the final statement, so
            // anything that reads it while controls change here finds it true.
            NoChangeUpdate = true;

            // The PIN field is cleared on every load rather than filled from the configuration.
            uxPincode.Text = "";
            uxDVRSerialNo.Text = Cfg.CurrentSerialNumber;

            dvrFWVer = Cfg.Params["sk_dvr_sw_version"];
            // With no version string the feature set stays at None, so every version-gated group
            // below is skipped or disabled.
            if (String.IsNullOrEmpty(dvrFWVer)) {
                uxDVRSoftwareVersion.Text = "unknown";
                Globals.CurrentVersionFeatures = VersionFeature.None;
            }
            else {
                // The set is reset before it is rebuilt, so features from a previously loaded
                // configuration do not carry over.
                Globals.CurrentVersionFeatures = VersionFeature.None;
                uxDVRSoftwareVersion.Text = dvrFWVer;
                // The firmware row is updated only when the connection list already has an item
                // with that key. The columns are resized afterwards in either case.
                if (this.uxConnectionInfo.Items.ContainsKey("Firmware Version:")) {
                    this.uxConnectionInfo.Items["Firmware Version:"].SubItems[1].Text = dvrFWVer;
                }
                this.uxConnectionInfo.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                // Each feature is added when the firmware string sorts at or after its threshold
                // constant under String.Compare. A version string that passes several thresholds
                // gains all of those features.
                if (String.Compare(dvrFWVer, ADV_AUDIO_VERSION) >= 0)
                    Globals.AddVersionFeature(VersionFeature.AdvancedAudio);
                if (String.Compare(dvrFWVer, WIDESCREEN_VERSION) >= 0)
                    Globals.AddVersionFeature(VersionFeature.WideScreen);
                // Every feature from here on also needs board issue 4 or higher. On an older board
                // only AdvancedAudio and WideScreen can be set, whatever the firmware version.
                if (PCBIssueNo >= 4) {
                    if (String.Compare(dvrFWVer, G_SENSOR_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.GSensor);
                    if (String.Compare(dvrFWVer, G_SENSOR_OVERLAY_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.GSensorOverlay);
                    if (String.Compare(dvrFWVer, BAL_AUDIO_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.BalancedAudio);
                    if (String.Compare(dvrFWVer, EVENT_REC_VERSION) >= 0)
                    {
                        // Model indices 17, 18, 33 and 34 do not get event recording even when the
                        // firmware passes the threshold. Every other model index does.
                        switch (modelIndex)
                        {
                            case 17:
                            case 18:
                            case 33:
                            case 34:
                                break;
                            default:
                                Globals.AddVersionFeature(VersionFeature.EventRecording);
                                break;
                        }
                    }
                    if (String.Compare(dvrFWVer, PTS_OUTPUT_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.PTSOutput);
                    if (String.Compare(dvrFWVer, COLOR_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.PictureColor);
                    if (String.Compare(dvrFWVer, METADATA_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.Metadata);
                    if (String.Compare(dvrFWVer, ADXL_METADATA_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.ADXLMetadata);
                    if (String.Compare(dvrFWVer, GPS_METADATA_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.GPSMetadata);
                    if (String.Compare(dvrFWVer, ALARM_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.Alarms);
                    if (String.Compare(dvrFWVer, FORMAT_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.CFFormat);
                    if (String.Compare(dvrFWVer, ECU_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.ECUGateway);
                    if (String.Compare(dvrFWVer, REC_TIMER_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.RecTimer);
                    if (String.Compare(dvrFWVer, ETHERNET_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.Ethernet);
                    if (String.Compare(dvrFWVer, LAPMARKER_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.LapMarker);
                    if (String.Compare(dvrFWVer, ECU_PTS_VERSION) >= 0)
                        Globals.AddVersionFeature(VersionFeature.ECUPTS);
                }
            }

            // Runs for every configuration before any feature check. The Ethernet list itself is
            // filled near the end, and only with Ethernet support.
            Cfg.LoadEthernetChannels(null);

            //load gps
            val = Cfg.Params["sk_feature_flags"];
            // The flags are stored as hex text and parsed straight into Globals.FeatureFlags; for
            // example "1A" gives 26. A missing or unparsable value takes the else branch, which
            // disables and unticks the GPS and CAN controls.
            if (!String.IsNullOrEmpty(val) && UInt32.TryParse(val, System.Globalization.NumberStyles.HexNumber, null, out Globals.FeatureFlags)) {
                this.uxOverlay.Enabled = true;
                this.uxSerialPort.Enabled = true;

                Cfg.GetParam("sk_gps_enable", ref v, (UInt16)0);
                this.uxEnableGPS.Enabled = Globals.Features(Globals.FEATURE_FLAG_GPS_20HZ | Globals.FEATURE_FLAG_GPS_5HZ);
                // The box loads ticked only when the stored value is 1 and the GPS feature check
                // passes. A stored 1 on a unit without that flag therefore loads unticked.
                if (v == 1 && Globals.Features(Globals.FEATURE_FLAG_GPS_20HZ | Globals.FEATURE_FLAG_GPS_5HZ))
                    gpsVal = 1;
                else
                    gpsVal = 0;
                this.uxEnableGPS.Checked = (gpsVal > 0);

                Cfg.GetParam("sk_gps_baud_rate", ref u, 19200U);
                gpsBaudRate = u.ToString();
                // A stored rate that matches no list item leaves SelectedIndex at -1, and 19200 is
                // selected instead. 19200 is also the fallback handed to GetParam.
                this.uxBaudRate.SelectedItem = gpsBaudRate;
                if (this.uxBaudRate.SelectedIndex == -1)
                    this.uxBaudRate.SelectedItem = "19200";

                Cfg.GetParam("sk_can_enable", ref v, (UInt16)0);
                this.uxEnableCAN.Enabled = Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE);
                // CAN follows the same rule as GPS: a stored 1 ticks the box only while the CAN
                // enable flag is set.
                if (v == 1 && Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE))
                    canVal = 1;
                else
                    canVal = 0;
                this.uxEnableCAN.Checked = (canVal > 0);
                this.uxCANRecCtrl.Enabled = Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE);
            }
            else {
                // TryParse already leaves the flags at 0 when it fails. This assignment also
                // covers an empty value, where TryParse is never called.
                Globals.FeatureFlags = 0;
                this.uxOverlay.Enabled = false;
                this.uxSerialPort.Enabled = false;
                this.uxEnableGPS.Checked = false;
                this.uxEnableGPS.Enabled = false;
                this.uxEnableCAN.Enabled = false;
                this.uxCANRecCtrl.Enabled = false;
            }
            // Runs after either branch, so the display reflects the zeroed flags when parsing
            // failed.
            DisplayEnabledFeatures();
            //end gps

            //load audio, channels and noise determined before AGC
            if (Globals.VersionSupports(VersionFeature.AdvancedAudio)) {
                // The advanced scale runs from 1000 to 1119. Maximum is raised before Value is set
                // to 1000, and Minimum is raised after it, so each Value assignment lies inside
                // the current range; TrackBar.Value throws outside Minimum..Maximum.
                this.uxLeftGainBar.Maximum = 1119;
                this.uxLeftGainBar.Value = 1000;
                this.uxLeftGainBar.Minimum = 1000;
                this.uxLeftGainBar.TickFrequency = 12;
                this.uxLeftGainBar.LargeChange = 1;

                this.uxRightGainBar.Maximum = 1119;
                this.uxRightGainBar.Value = 1000;
                this.uxRightGainBar.Minimum = 1000;
                this.uxRightGainBar.TickFrequency = 12;
                this.uxRightGainBar.LargeChange = 1;

                this.uxInputGain2.Enabled = true;
            }
            else {
                // The plain scale runs from 0 to 100. Minimum is lowered first so that Value 0 is
                // legal before Maximum shrinks to 100, which also works when the bar still holds
                // the advanced range.
                this.uxLeftGainBar.Minimum = 0;
                this.uxLeftGainBar.Value = 0;
                this.uxLeftGainBar.Maximum = 100;
                this.uxLeftGainBar.TickFrequency = 10;
                this.uxLeftGainBar.LargeChange = 10;

                this.uxRightGainBar.Minimum = 0;
                this.uxRightGainBar.Value = 0;
                this.uxRightGainBar.Maximum = 100;
                this.uxRightGainBar.TickFrequency = 10;
                this.uxRightGainBar.LargeChange = 10;

                this.uxInputGain2.Enabled = false;
                // Without advanced audio the second channel option is forced on here. The channel
                // group is not read from the configuration in that case.
                this.uxChannels2.Checked = true;
            }
            //end audio
            // Load Rec Quality
            val = Cfg.Params["sk_record_quality"];
            // An invalid quality is replaced by the option tagged "8" and counted as a correction.
            if (IsValidVideoBitrate(val)) {
                CheckRadioButtonByData(uxRecQuality, val);
            } else {
                inValCorrected = true;
                CheckRadioButtonByData(uxRecQuality, "8");
            }

            // Load Video In.
            val = Cfg.Params["sk_video_input"];
            // A missing or unparsable input clears the whole group instead of picking a default,
            // and it is not counted as a correction.
            if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v)) {
                this.CheckRadioButton(uxVideoInput, v);
            } else {
                this.ClearRadioButtons(uxVideoInput);
            }

            // Load & validate Video Source.
            val = Cfg.Params["sk_video_source"];
            // IsValidVideoSource also fills v with the parsed source. On failure the first source
            // option is checked and the load counts as corrected.
            if (!IsValidVideoSource(val, ref v)) {
                inValCorrected = true;
                this.CheckRadioButton(uxVideoSource, 0);
            } else {
                this.CheckRadioButton(uxVideoSource, v);
            }

            //display wide screen resolution
            uxRecResolution5.Enabled = Globals.VersionSupports(VersionFeature.WideScreen);

            //Load video rec resolution.
            tmp = Cfg.Params["sk_record_resolution"];
            if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                this.CheckRadioButton(uxRecResolution, v);
            else
                this.ClearRadioButtons(uxRecResolution);

            // Runs after the resolution is loaded, so a stored widescreen choice on firmware
            // without WideScreen moves to the first resolution instead of staying checked on a
            // disabled button.
            if (!uxRecResolution5.Enabled && uxRecResolution5.Checked) {
                // keep original res
                this.uxRecResolution1.Checked = true;
            }

            // Load High Quality VBR flag.
            val = Cfg.Params["sk_high_quality_VBR"];
            // Any nonzero value selects option 1 and also checks the uxRecQualityVBR button whose
            // data equals the raw text. For example, "3" gives option 1 plus the button tagged
            // "3". A stored 0 selects option 0 only, and a missing value selects option 0 and
            // counts as a correction.
            if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v)) {
                if (v != 0) {
                    intValue = 1;
                } else {
                    intValue = 0;
                }
                this.CheckRadioButton(uxVideoBitrate, intValue);
                if (v > 0) {
                    this.CheckRadioButtonByData(uxRecQualityVBR, val);
                }
            } else {
                inValCorrected = true;
                this.CheckRadioButton(uxVideoBitrate, 0);
            }
                
            // Load Rec I-Frame Only
            tmp = Cfg.Params["sk_intra_frame_only"];
            // Only the value 1 ticks the box. Any other number, or a missing value, leaves it
            // unticked.
            if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v)) {
                uxIFrameOnly.Checked = v == 1;
            } else {
                this.uxIFrameOnly.Checked = false;
            }

            // Load Record Audio
            tmp = Cfg.Params["sk_enable_audio"];
            if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v)) {
                this.uxEnableAudio.Checked = v == 1;
            } else {
                this.uxEnableAudio.Checked = false;
            }

            //input gain (u16)
            val = Cfg.Params["sk_AGC_enabled"];
            if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v)) {
                // The stored AGC value is used directly as the radio index.
                this.CheckRadioButton(uxInputGain, v);
            }
            else {
                this.ClearRadioButtons(uxInputGain);
            }

            //Microphone
            if (Globals.VersionSupports(VersionFeature.AdvancedAudio))
            {
                //u16 channels
                tmp = Cfg.Params["sk_audio_channels"];
                // Channels are stored counting from 1 while the radio group counts from 0, so 2
                // checks index 1. A stored 3 without balanced audio support falls back to index 1.
                // A stored 0 gives -1, because v - 1 is computed as int.
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v)) {
                    if (v == 3 && !Globals.VersionSupports(VersionFeature.BalancedAudio))
                        this.CheckRadioButton(uxChannels, 1);
                    else
                        this.CheckRadioButton(uxChannels, v - 1);
                } else {
                    this.ClearRadioButtons(uxChannels);
                }

                //Mic Bias
                val = Cfg.Params["sk_audio_mic_bias"];
                // Any nonzero bias selects the second entry, and 0 selects the first. A missing
                // value leaves the list with no selection.
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                {
                    if (v > 0)
                        uxMicBias.SelectedIndex = 1;
                    else
                        uxMicBias.SelectedIndex = 0;
                }
                else
                {
                    uxMicBias.SelectedIndex = -1;
                }
            }

            //Record Rate
            tmp = Cfg.Params["sk_audio_rec_bitrate"];
            if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                this.CheckRadioButton(uxRecBitrate, v);
            else
                this.ClearRadioButtons(uxRecBitrate);

            //manual sliders
            val = Cfg.Params["sk_left_audio_AGC_gain"];
            // The stored gain goes through ConvertGainIndex so that it lands on whichever scale
            // was set up above. A missing value converts 0, which becomes 1000 on the advanced
            // scale and 0 on the plain one. The result must lie within the bar's range, or the
            // Value setter throws.
            if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                this.uxLeftGainBar.Value = ConvertGainIndex(v);
            else
                this.uxLeftGainBar.Value = ConvertGainIndex(0);

            val = Cfg.Params["sk_right_audio_AGC_gain"];
            if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                this.uxRightGainBar.Value = ConvertGainIndex(v);
            else
                this.uxRightGainBar.Value = ConvertGainIndex(0);

            //AGC
            if (Globals.VersionSupports(VersionFeature.AdvancedAudio))
            {
                //s16 AGC left target level
                val = Cfg.Params["sk_AGC_left_target_level"];
                // Each AGC setting is stored as a position in its drop-down list and assigned to
                // SelectedIndex directly. A stored number not below the list's item count makes
                // the setter throw, and a missing value selects the first entry.
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                    this.uxLTargetGain.SelectedIndex = v;
                else
                    this.uxLTargetGain.SelectedIndex = 0;

                //s16 AGC left attack time
                val = Cfg.Params["sk_AGC_left_attack_time"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                    this.uxLAttackTime.SelectedIndex = v;
                else
                    this.uxLAttackTime.SelectedIndex = 0;

                //AGC left decay time
                val = Cfg.Params["sk_AGC_left_decay_time"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                    this.uxLDecayTime.SelectedIndex = v;
                else
                    this.uxLDecayTime.SelectedIndex = 0;

                //s16 AGC left noise hysteresis
                val = Cfg.Params["sk_AGC_left_noise_hysteresis"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                    this.uxLHysteresis.SelectedIndex = v;
                else
                    this.uxLHysteresis.SelectedIndex = 0;

                //s16 AGC left noise threshold (0 - 127)
                val = Cfg.Params["sk_AGC_left_noise_threshold"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                    this.uxLThreshold.SelectedIndex = v;
                else
                    this.uxLThreshold.SelectedIndex = 0;

                //Clip Stepping
                val = Cfg.Params["sk_AGC_left_clip_stepping"];
                // Only 1 turns clip stepping on. Every other value, and a missing one, leaves it
                // off; the right channel below follows the same rule.
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                {
                    this.uxLClipStep.Checked = v == 1;
                }
                else
                {
                    this.uxLClipStep.Checked = false;
                }

                //AGC left noise debounce noise
                tmp = Cfg.Params["sk_AGC_left_debounce_noise"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxLNoiseDet.SelectedIndex = v;
                else
                    this.uxLNoiseDet.SelectedIndex = 0;

                //AGC left noise debounce signal
                tmp = Cfg.Params["sk_AGC_left_debounce_signal"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxLSignalDet.SelectedIndex = v;
                else
                    this.uxLSignalDet.SelectedIndex = 0;

                //AGC right noise target level
                tmp = Cfg.Params["sk_AGC_right_target_level"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxRTargetGain.SelectedIndex = v;
                else
                    this.uxRTargetGain.SelectedIndex = 0;

                //AGC right noise attack time
                tmp = Cfg.Params["sk_AGC_right_attack_time"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxRAttackTime.SelectedIndex = v;
                else
                    this.uxRAttackTime.SelectedIndex = 0;

                //AGC right noise decay time
                tmp = Cfg.Params["sk_AGC_right_decay_time"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxRDecayTime.SelectedIndex = v;
                else
                    this.uxRDecayTime.SelectedIndex = 0;

                //AGC right noise hysteresis
                tmp = Cfg.Params["sk_AGC_right_noise_hysteresis"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxRHysteresis.SelectedIndex = v;
                else
                    this.uxRHysteresis.SelectedIndex = 0;

                //s16 AGC right noise threshold (0 - 127)
                tmp = Cfg.Params["sk_AGC_right_noise_threshold"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxRThreshold.SelectedIndex = v;
                else
                    this.uxRThreshold.SelectedIndex = 0;

                //Clip Stepping
                tmp = Cfg.Params["sk_AGC_right_clip_stepping"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                {
                    this.uxRClipStep.Checked = v == 1;
                }
                else
                {
                    this.uxRClipStep.Checked = false;
                }

                //AGC right noise debounce noise
                tmp = Cfg.Params["sk_AGC_right_debounce_noise"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                    this.uxRNoiseDet.SelectedIndex = v;
                else
                    this.uxRNoiseDet.SelectedIndex = 0;

                //AGC right noise debounce signal
                val = Cfg.Params["sk_AGC_right_debounce_signal"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v))
                    this.uxRSignalDet.SelectedIndex = v;
                else
                    this.uxRSignalDet.SelectedIndex = 0;
            }

            //g-sensor
            if (Globals.VersionSupports(VersionFeature.GSensor)) {
                tmp = Cfg.Params["sk_adxl_enable"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v)) {
                    this.uxEnableGSensors.Checked = v == 1;
                }
                else {
                    this.uxEnableGSensors.Checked = false;
                }

                tmp = Cfg.Params["sk_adxl_enable_rec_on_g"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v)) {
                    this.uxEnableGRec.Checked = v == 1;
                }
                else {
                    this.uxEnableGRec.Checked = false;
                }
                // A ticked rec-on-G box forces the sensor box on, whatever sk_adxl_enable held.
                if (this.uxEnableGRec.Checked) this.uxEnableGSensors.Checked = true;

                val = Cfg.Params["sk_adxl_sample_rate"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v)) {
                    // The sample rate is a list position, like the AGC settings.
                    this.uxGSample.SelectedIndex = v;
                }
                else {
                    this.uxGSample.SelectedIndex = 0;
                }

                val = Cfg.Params["sk_adxl_movement_threshold"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v)) {
                    // Movement thresholds and timeouts are stored in tenths, so 25 shows as 2.5. A
                    // missing value shows 0.1, the same as a stored 1.
                    this.uxGThresholdOn.FloatNumber = v / 10.0;
                }
                else {
                    this.uxGThresholdOn.FloatNumber = 0.1;
                }

                tmp = Cfg.Params["sk_adxl_movement_timeout"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v)) {
                    this.uxGTimeoutOn.FloatNumber = v / 10.0;
                }
                else {
                    this.uxGTimeoutOn.FloatNumber = 0.1;
                }

                tmp = Cfg.Params["sk_adxl_no_movement_threshold"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v)) {
                    this.uxGThresholdOff.FloatNumber = v / 10.0;
                }
                else {
                    this.uxGThresholdOff.FloatNumber = 0.1;
                }

                val = Cfg.Params["sk_adxl_no_movement_timeout"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v)) {
                    // 0xFFFF (65535) means stopping on no movement is disabled: the disable box is
                    // ticked and the timeout shows 1. Any other number is shown as a whole number,
                    // not in tenths like the fields above.
                    if (v == 0xFFFF) {
                        this.uxStopRecDisable.Checked = true;
                        this.uxGTimeoutOff.Number = 1;
                    }
                    else {
                        this.uxStopRecDisable.Checked = false;
                        this.uxGTimeoutOff.Number = v;
                    }
                }
                else {
                    this.uxStopRecDisable.Checked = false;
                    this.uxGTimeoutOff.Number = 1;
                }
            }
            else {
                // Without G-sensor support only the two boxes are cleared. The sample rate,
                // thresholds and timeouts keep whatever they held.
                this.uxEnableGSensors.Checked = false;
                this.uxEnableGRec.Checked = false;
            }

            if (Globals.VersionSupports(VersionFeature.GSensorOverlay)) {
                val = Cfg.Params["sk_adxl_front_direction"];
                if (!String.IsNullOrEmpty(val) && UInt16.TryParse(val, out v)) {
                    // The direction is stored counting from 1, so 3 selects index 2. Both 0 and 1
                    // select index 0.
                    if (v != 0)
                        this.uxOrientation.SelectedIndex = v-1;
                    else
                        this.uxOrientation.SelectedIndex = 0;
                }
                else {
                    this.uxOrientation.SelectedIndex = 0;
                }
            }

            //Event Configuration
            if (Globals.VersionSupports(VersionFeature.EventRecording))
            {
                REC_MODE rec_mode;

                // Determine the configured REC_MODE
                tmp = Cfg.Params["sk_rec_mode"];
                // A missing or unparsable mode counts as auto continuous recording. A number that
                // matches none of the four cases leaves uxRecMode and uxCFFull as they were.
                if (String.IsNullOrEmpty(tmp) || !UInt16.TryParse(tmp, out v))
                    v = (UInt16)REC_MODE.REC_MODE_AUTO_CONTINUOUS;
                rec_mode = (REC_MODE)v;

                // Map the recording mode to one of the remaining two modes
                switch (rec_mode)
                {
                    // The four stored modes are split across two controls. uxRecMode picks index 0
                    // for the two auto/CF modes and index 1 for the two event-thread modes.
                    // uxCFFull picks option 1 for REC_MODE_CF_FULL_STOP and
                    // REC_MODE_EVENT_THREAD_NO_CIR, and option 0 for the other two.
                    case REC_MODE.REC_MODE_AUTO_CONTINUOUS:
                        uxRecMode.SelectedIndex = 0;
                        CheckRadioButton(uxCFFull, 0);
                        break;
                    case REC_MODE.REC_MODE_CF_FULL_STOP:
                        uxRecMode.SelectedIndex = 0;
                        CheckRadioButton(uxCFFull, 1);
                        break;
                    case REC_MODE.REC_MODE_EVENT_THREAD:
                        CheckRadioButton(uxCFFull, 0);
                        uxRecMode.SelectedIndex = 1;
                        break;
                    case REC_MODE.REC_MODE_EVENT_THREAD_NO_CIR:
                        uxRecMode.SelectedIndex = 1;
                        CheckRadioButton(uxCFFull, 1);
                        break;
                }

                // Determine the configured maximum file size
                tmp = Cfg.Params["sk_rec_max_file_size"];
                if (String.IsNullOrEmpty(tmp) || !UInt16.TryParse(tmp, out v))
                    v = 0;
                // Only four sizes are recognised: 1024 selects entry 1, 512 entry 2, 256 entry 3
                // and 128 entry 4. Anything else selects entry 0, including a missing value, which
                // is read as 0.
                intValue = v;
                if (intValue == 256)
                    intValue = 3;
                else if (intValue == 128)
                    intValue = 4;
                else if (intValue == 512)
                    intValue = 2;
                else if (intValue == 1024)
                    intValue = 1;
                else
                    intValue = 0;

                // Map it to the combo box.
                uxRecMaxSize.SelectedIndex = intValue;

                // Determine Polarity (c.f. sk_event_strobe_polarity)
                tmp = Cfg.Params["sk_event_switch_polarity"];
                if (String.IsNullOrEmpty(tmp) || !UInt16.TryParse(tmp, out v))
                    v = 0;
                // The stored polarity is used directly as the radio index, with 0 when it is
                // missing.
                CheckRadioButton(uxPolarity, v);

                // Parse pre-event-recording time
                tmp = Cfg.Params["pc_event_pretime"];
                // The pre-event time is stored as TimeSpan text, so "00:00:30" shows 30 seconds.
                // Anything TimeSpan.TryParse rejects gives zero.
                if (!String.IsNullOrEmpty(tmp) && TimeSpan.TryParse(tmp, out ts))
                    uxPreTime.Value = ts;
                else
                    uxPreTime.Value = TimeSpan.Zero;

                // Enable/Disable pre-event time control
                ts = uxPreTime.Value;
                // The enable box follows the value the control now holds and is ticked only for a
                // positive pre-time.
                uxEnablePreTime.Checked = ts > TimeSpan.Zero;

                // Parse post-event-recording time
                tmp = Cfg.Params["sk_rec_after_cnt"];
                postTimeSeconds = 0;
                // The post-event time is a plain count of seconds: 45 shows as 00:00:45. A missing
                // or unparsable count shows zero.
                if (!String.IsNullOrEmpty(tmp) && UInt32.TryParse(tmp, out postTimeSeconds))
                {
                    uxPostTime.Value = TimeSpan.FromSeconds(postTimeSeconds);
                }
                else
                    uxPostTime.Value = TimeSpan.Zero;

                // Determine state of retrigger checkbox
                tmp = Cfg.Params["sk_event_retrigger"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                {
                    this.uxRetrigger.Checked = v == 1;
                }
                else
                {
                    this.uxRetrigger.Checked = false;
                }

                // Load the file-name prefix, remove anything that's not an alpha or '_' though

                tmp = Cfg.Params["sk_file_name"];

                if (String.IsNullOrEmpty(tmp))
                    this.uxVideoFilePrefix.Text = "DVRREC";
                else
                {
                    // For example, "Rec-01_a" becomes "Rec_a". Text that keeps no letters or
                    // underscores, such as "123", falls back to DVRREC like an empty value.
                    tmp = (new Regex("[^a-zA-Z_]")).Replace(tmp, "");
                    if (!String.IsNullOrEmpty(tmp))
                        this.uxVideoFilePrefix.Text = tmp;
                    else
                        this.uxVideoFilePrefix.Text = "DVRREC";
                }
            }

            //PTS
            if (Globals.VersionSupports(VersionFeature.PTSOutput))
            {
                tmp = Cfg.Params["sk_pts_out"];
                if (!String.IsNullOrEmpty(tmp) && UInt16.TryParse(tmp, out v))
                {
                    v = 0;
                    this.uxEnablePTS.Enabled = false;
                }
                else
                {
                    this.uxEnablePTS.Enabled = false;
                    v = 0;
                }
                this.uxEnablePTS.Checked = v == 1;
            }
            else
            {
                this.uxEnablePTS.Enabled = false;
                this.uxEnablePTS.Checked = false;
            }

            //static_ip
            if (Globals.VersionSupports(VersionFeature.Ethernet))
            {
                val = Cfg.Params["sk_static_ip"];
                // Only text that IPAddress.TryParse accepts is copied into the control, unchanged;
                // anything else clears it. The control is enabled whenever Ethernet is supported,
                // even when no address was stored.
                if (!String.IsNullOrEmpty(val) && IPAddress.TryParse(val, out tmp_ip)) {
                    this.uxStaticIPAddress.Text = val;
                } else {
                    uxStaticIPAddress.ClearAddress();
                }
                uxStaticIPAddress.Enabled = true;
            }
            else
            {
                this.uxStaticIPAddress.Enabled = false;
            }

            // CAN PTS
            if (Globals.Features(Globals.FEATURE_FLAG_CAN_PTS) && Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE))
                this.uxCANPTS.Enabled = true;
            else
                this.uxCANPTS.Enabled = false;
            // The tick depends on the Enabled state just set, so this read must follow it. A
            // stored 1 loads unticked when CAN PTS is not offered, which needs both the CAN PTS
            // and the CAN enable flags.
            Cfg.GetParam("sk_can_pts_out", ref v, (UInt16)0);
            if (v == 1 && this.uxCANPTS.Enabled)
                checkboxVal = 1;
            else
                checkboxVal = 0;
            this.uxCANPTS.Checked = (checkboxVal != 0);

            // CAN REC_SWITCH
            Cfg.GetParam("sk_can_rec_switch_control", ref v, (UInt16)0);
            // Recording control over CAN loads ticked only for a stored 1 while the CAN enable
            // flag is set.
            if (v == 1 && Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE))
                checkboxVal = 1;
            else
                checkboxVal = 0;
            this.uxCANRecCtrl.Checked = (checkboxVal != 0);

            // Load the CAN Protocols into the combo box.
            PopulateCANProtocolComboBox();

            // Load CAN PTS ID and protocol
            Cfg.GetParam("sk_can_ecu_pts_id", ref u, 0U);
            // The ECU PTS ID goes straight into the numeric control, converted to Decimal.
            this.uxPTSCANID.Number = (Decimal)u;

            // The protocol list is rebuilt just before this, so the range check below uses the
            // current item count. Example: with no ECU entry the list holds two items, so a value
            // of 2 after the shift is out of range and becomes 1.
            Cfg.GetParam("sk_can_protocol", ref v, (UInt16)0);

            // Protocols above the Magneti protocol are shifted down by one.
            if (v > MAGNETI_PROTOCOL)
                v = (UInt16)(v - 1);

            // Check if the index is out of range and default to ST800 protocol.
            if (v >= this.uxSTProtocol.Items.Count)
                v = 1;
            
            this.uxSTProtocol.SelectedIndex = v;

            // Load CAN baud.
            Cfg.GetParam("sk_can_bitrate", ref u, 0U);

            // Check for default selection and map the configuration value to a selection index.
            if (u == 0)
                uxCANBaud.SelectedIndex = 0;
            else
            {
                // Non-zero rates are looked up in canBitrates, and the matching position is used
                // as the list index, so the combo entries must follow that array's order. A rate
                // of 0, or one not in the array, selects entry 0.
                intValue = Array.IndexOf(canBitrates, u);
                if (intValue > -1)
                    uxCANBaud.SelectedIndex = intValue;
                else
                    uxCANBaud.SelectedIndex = 0;
            }


            // If CAN is enabled, initialize the it's source channel. IsECUProtocol reads the
            // protocol's Enabled, which ModifyControls sets only at the end.
            this.uxSTProtocol.Enabled = this.uxEnableCAN.Checked;
            // The boolean handed to PopulateCANSourceComboBox is the inverse of the CAN box. With
            // CAN off the wheel circumference field is also disabled.
            if (this.uxEnableCAN.Checked) {
                PopulateCANSourceComboBox(Cfg.Params["pc_can_source"], false);
            }
            else {
                PopulateCANSourceComboBox(Cfg.Params["pc_can_source"], true);
                uxWheelCircum.Enabled = false;
            }

            // OSD Settings.
            gfx = null;
            // The OSD parameter list is read from Cfg and, only when one comes back, passed
            // straight to Cfg.SetGFXParams; a null result skips that call.
            Cfg.GetGFXParams(ref gfx);
            if (gfx != null)
                Cfg.SetGFXParams(gfx);

            //METADATA
            if (Globals.VersionSupports(VersionFeature.Metadata)) {
                //populate the channel list
                Cfg.GetMetaChannels(metaChannels);
                // metaChannels has just been filled from Cfg and is handed back to it. Without
                // metadata support the else branch empties the list, so the grid and the totals
                // below show no channels.
                Cfg.SetMetaChannels(metaChannels);
            }
            else {
                metaChannels.Clear();
            }
            // ResetBindings(false) refreshes the grid rows from the list without rebuilding its
            // columns, and it is needed after the list is filled or emptied. The grid is then
            // sorted by channel.
            uxRecBindingSource.ResetBindings(false);
            this.uxRecorderGrid.Sort(this.uxRecorderGrid.Columns["Channel"], ListSortDirection.Ascending);
            // Update Recorder Channel Totals
            intValue = GetRecordedChannels();
            this.uxRecordedChannels.Text = intValue.ToString();

            // The available total is the full size of metaChannels, and it is 0 when metadata is
            // unsupported.
            intValue = metaChannels.Count;
            this.uxAvailableChannels.Text = intValue.ToString();

            // The grid is enabled only with the CAN metadata feature flag, even when the list
            // holds channels.
            if (Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_MASK)) {
                this.uxRecorderGrid.Enabled = true;
            } else {
                this.uxRecorderGrid.Enabled = false;
            }

            // Update Channel Total Limit
            v = Globals.GetDataRecorderLimit();
            uxChannelLimit.Text = v.ToString();

            //METADATA ALARMS
            if (Globals.VersionSupports(VersionFeature.Alarms)) {
                // Alarms go through the same read and write-back as the metadata channels, and
                // after the binding refresh they are sorted by name.
                Cfg.GetAlarms(alarmList);
                Cfg.SetAlarms(alarmList);
            } else {
                alarmList.Clear();
            }
            uxAlarmBindingSource.ResetBindings(false);
            this.uxAlarmGrid.Sort(this.uxAlarmGrid.Columns["Name"], ListSortDirection.Ascending);

            // Ethernet
            if (Globals.VersionSupports(VersionFeature.Ethernet))
            {
                // ethernetChannels is filled from Cfg only with Ethernet support; otherwise it is
                // emptied.
                Cfg.GetEthernetChannels(ethernetChannels);
            }
            else
            {
                ethernetChannels.Clear();
            }

            //RECORD NO CAMERA
            if (String.Compare(this.uxDVRSoftwareVersion.Text, REC_NO_CAM_VERSION) < 0)
                this.uxRecNoCamera.Enabled = false;
            else
                this.uxRecNoCamera.Enabled = true;
            // The version check compares the displayed version text, which is "unknown" when no
            // version was read, against REC_NO_CAM_VERSION. Because && short-circuits, GetParam
            // runs only when the box is enabled, and the box is ticked only when GetParam returns
            // true and the value is 1.
            if (this.uxRecNoCamera.Enabled && Cfg.GetParam("sk_rec_allow_no_cam", ref v, (UInt16)0) && v == 1)
                this.uxRecNoCamera.Checked = true;
            else
                this.uxRecNoCamera.Checked = false;

            //DIAG LOG
            if (String.Compare(this.uxDVRSoftwareVersion.Text, REC_NO_CAM_VERSION) < 0)
                this.uxDiagLog.Enabled = false;
            else
                this.uxDiagLog.Enabled = true;
            // The diagnostic log uses the same version threshold as recording without a camera,
            // and sk_logger is read only when the box is enabled.
            if (this.uxDiagLog.Enabled && Cfg.GetParam("sk_logger", ref v, (UInt16)0) && v == 1)
                this.uxDiagLog.Checked = true;
            else
                this.uxDiagLog.Checked = false;

            if (Globals.VersionSupports(VersionFeature.LapMarker)) {
                ConfigFile.LapMarkerSetting lapSetting;

                // The channel list is rebuilt before lapChannel is selected, so that a stored CAN
                // channel name can be found in it.
                UpdateLapMarkerChannels(Cfg);
                this.uxLapMarker.Enabled = true;

                lapSetting = Cfg.GetLapMarkerSetting(ref lapChannel);
                // The setting's numeric value is the radio index. The channel name is selected
                // only for the CAN bus setting.
                CheckRadioButton(uxLapMarker, (int)lapSetting);
                if (lapSetting == ConfigFile.LapMarkerSetting.CanbusChannel)
                    this.uxLapChannel.SelectedItem = lapChannel;
                // The conditions are filled here as a choice of setting fills them, which is off
                // while loading.
                Cfg.GetParam("sk_lapmarker_condition", ref v, (UInt16)0);
                // The stored condition is clamped: 0, 1 and 2 pass through, and anything larger,
                // such as 5, becomes 0. With the Disabled setting no conditions are filled.
                if (lapSetting != ConfigFile.LapMarkerSetting.Disabled)
                    SetLapConditions(lapSetting == ConfigFile.LapMarkerSetting.CanbusChannel, v < 3 ? v : 0);
            }
            else {
                // Without lap-marker support the Disabled option is checked and the whole group is
                // disabled.
                this.uxLapMarkerDisabled.Checked = true;
                this.uxLapMarker.Enabled = false;
            }

            // ModifyControls receives the same Cfg only after every control holds its loaded
            // value.
            ModifyControls(Cfg);
            // The form counts as modified when Cfg reports changes or when a stored value was
            // replaced above: the record quality, the video source or the VBR flag.
            CfgModified = Cfg.IsModified || inValCorrected;

            UpdateSaveIndicator();

            // Initial recording timer display.
            UpdateRecordingTimes();

            // Cleared only after the save indicator and recording times are refreshed, so those
            // updates also run while the load flag is set.
            NoChangeUpdate = false;
        }

        #region LapMarker
        /// <summary>
        /// Remembers the current selection before clearing, then refills the list only while CAN is
        /// ticked; with CAN off the list stays empty. The StringCollection from Cfg is copied into
        /// an array so that AddRange can take it. The remembered name is selected again; with none
        /// remembered, the first entry is chosen when the list has any.
        /// </summary>
        private void UpdateLapMarkerChannels(ConfigFile Cfg) {
            String channel = (String)this.uxLapChannel.SelectedItem;

            this.uxLapChannel.Items.Clear();
            if (uxEnableCAN.Checked) {
                String[] channelNames;
                StringCollection chans = null;

                Cfg.GetLapMarkerChannelList(ref chans);
                channelNames = new String[chans.Count];
                chans.CopyTo(channelNames, 0);

                this.uxLapChannel.Items.AddRange(channelNames);
                if (channel != null && !String.IsNullOrEmpty(channel))
                    this.uxLapChannel.SelectedItem = channel;
                else if (this.uxLapChannel.Items.Count > 0)
                    this.uxLapChannel.SelectedIndex = 0;
            }
        }
        #endregion LapMarker

        #region CAN User Comboboxes
        /// <summary>
        /// The item order fixes the indexes that ConfigToUI selects: 0 is ST900, 1 is ST800 and 2
        /// is ECU. ECU is appended only when both the CAN ECU flag and the ECUGateway version
        /// feature are present, so the list holds two or three entries.
        /// </summary>
        private void PopulateCANProtocolComboBox() {
            this.uxSTProtocol.Items.Clear();
            this.uxSTProtocol.Items.Add("ST900");
            this.uxSTProtocol.Items.Add("ST800");
            if (Globals.Features(Globals.FEATURE_FLAG_CAN_ECU) && Globals.VersionSupports(VersionFeature.ECUGateway)) {
                this.uxSTProtocol.Items.Add("ECU");
            }
        }
        #endregion CAN User Comboboxes

        #region Gain/decay/attack conversions

        /// <summary>
        /// Maps a stored gain onto whichever slider scale is active. With advanced audio, a raw
        /// value below 1000 is multiplied by 1.19, truncated and offset by 1000: 0 gives 1000, 50
        /// gives 1059 and 100 gives 1119. Values already on the active scale come back unchanged.
        /// </summary>
        private UInt16 ConvertGainIndex(UInt16 index) {
            if (Globals.VersionSupports(VersionFeature.AdvancedAudio)) {
                if (index < 1000)
                    return ((UInt16)(((UInt32)(index * 1.19)) + 1000));
            }
            else {
                // Without advanced audio, a value of 1000 or more has 1000 removed and is divided
                // by 1.19, so 1119 gives 100. The division truncates, so 1059 gives 49, since 59 /
                // 1.19 is about 49.6.
                if (index >= 1000) {
                    return ((UInt16)(((UInt32)((float)(index - 1000) / 1.19))));
                }
            }

            return index;
        }
        #endregion Gain/decay/attack conversions
    }
}
