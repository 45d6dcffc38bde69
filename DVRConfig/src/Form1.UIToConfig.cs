/*
 * Copies the configuration form's control state into a ConfigFile's Params table as string values
 * and keeps the form's dependent controls consistent. UIToConfig writes one key per setting, and
 * groups for newer firmware are written only when Globals.VersionSupports reports the feature.
 * TimeToMegaBytes and MegaBytesToTime convert between a pre-event recording time and a size in
 * megabytes, using the selected video quality, audio bitrate and channel count. ModifyControls
 * recomputes enablement, visibility, labels and forced values from the current selections.
 * uxLoad_Click reloads a device's configuration, then ConfigToUI shows it and the form switches to
 * repair mode or normal editing.
 */
using System;
using System.Net;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;


using ProductKeys;
using System.ServiceProcess;
using USBLib;


namespace DVRConfig
{
	public partial class Form1 : System.Windows.Forms.Form{

		/// <summary>
		/// Radio groups and combo boxes are stored as their selected index; when nothing is
		/// selected (index -1) the key is not written, so the value already in Cfg stays.
		/// Checkboxes are always written as 1 or 0.
		/// </summary>
		private void UIToConfig(ConfigFile Cfg){
			int i;
			object tag;
			int checkedIndex;

			Cfg.CurrentSerialNumber = uxDVRSerialNo.Text;

			// The quality value comes from the checked button's data, not its index; with no
			// button checked the tag is null and the key is left alone.
			tag = GetCheckedRadioButtonData(uxRecQuality);
			if(null != tag)
				Cfg.Params["sk_record_quality"] = Convert.ToString(tag);

			checkedIndex = GetCheckedRadioButton(uxVideoInput);
			if (checkedIndex > -1) {
				Cfg.Params["sk_video_input"] = Convert.ToString(checkedIndex);
			}

			checkedIndex = GetCheckedRadioButton(uxVideoSource);
			if (checkedIndex > -1) {
				Cfg.Params["sk_video_source"] = Convert.ToString(checkedIndex);
			}

			checkedIndex = GetCheckedRadioButton(uxRecResolution);
			if (checkedIndex > -1) {
				Cfg.Params["sk_record_resolution"] = Convert.ToString(checkedIndex);
			}

			// Bitrate index 0 writes 0 for the VBR quality. Index 1, or no selection at all,
			// writes the VBR preset's data instead.
			if (GetCheckedRadioButton(uxVideoBitrate) == 0) {
				Cfg.Params["sk_high_quality_VBR"] = Convert.ToString(0);
			} else {
				tag = GetCheckedRadioButtonData(uxRecQualityVBR);
				if(null != tag)
					Cfg.Params["sk_high_quality_VBR"] = Convert.ToString(tag);
			}
			i = uxIFrameOnly.Checked ? 1 : 0;
			Cfg.Params["sk_intra_frame_only"] = Convert.ToString(i);

			i = uxEnableAudio.Checked ? 1 : 0;
			Cfg.Params["sk_enable_audio"] = Convert.ToString(i);

			checkedIndex = GetCheckedRadioButton(uxInputGain);
			if (checkedIndex > -1) {
				Cfg.Params["sk_AGC_enabled"] = Convert.ToString(checkedIndex);
			}

			// new audio features (not supported in older firmware)
			if (Globals.VersionSupports(VersionFeature.AdvancedAudio)) {
				// A third channel button, if selected (index 2), is written as 3 by the same +1
				// rule.
				checkedIndex = GetCheckedRadioButton(uxChannels);
				if (checkedIndex > -1) {
					i = checkedIndex + 1;	// mono=1, stereo=2
					Cfg.Params["sk_audio_channels"] = Convert.ToString(i);
				}

				// The two keys always change together. Any entry after the first gives bias 2 with
				// line select 0. The first entry, or no selection, gives bias 0 with line select
				// 1.
				if (uxMicBias.SelectedIndex > 0) {
					Cfg.Params["sk_audio_mic_bias"] = Convert.ToString(2);
					Cfg.Params["sk_MIC_line_select"] = Convert.ToString(0);
				} else {
					Cfg.Params["sk_audio_mic_bias"] = Convert.ToString(0);
					Cfg.Params["sk_MIC_line_select"] = Convert.ToString(1);
				}
			}

			checkedIndex = GetCheckedRadioButton(uxRecBitrate);
			if (checkedIndex > -1) {
				Cfg.Params["sk_audio_rec_bitrate"] = Convert.ToString(checkedIndex);
			}

			// Gain bar values are written raw. On AdvancedAudio firmware ModifyControls displays
			// them as (value - 1000) * 0.5 dB.
			i = uxLeftGainBar.Value;
			Cfg.Params["sk_left_audio_AGC_gain"] = Convert.ToString(i);
			i = uxRightGainBar.Value;
			Cfg.Params["sk_right_audio_AGC_gain"] = Convert.ToString(i);

			// new agc features (not supported in older firmware)
			if (Globals.VersionSupports(VersionFeature.AdvancedAudio)) {
				// Each AGC combo box index is written directly, first for the left channel and
				// then the same set for the right. ModifyControls copies left to right when right
				// AGC is off, so both sets normally match.
				checkedIndex = uxLTargetGain.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_left_target_level"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxLAttackTime.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_left_attack_time"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxLDecayTime.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_left_decay_time"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxLHysteresis.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_left_noise_hysteresis"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxLThreshold.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_left_noise_threshold"] = Convert.ToString(checkedIndex);
				}
				i = uxLClipStep.Checked ? 1 : 0;
				Cfg.Params["sk_AGC_left_clip_stepping"] = Convert.ToString(i);
				checkedIndex = uxLNoiseDet.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_left_debounce_noise"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxLSignalDet.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_left_debounce_signal"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxRTargetGain.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_right_target_level"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxRAttackTime.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_right_attack_time"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxRDecayTime.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_right_decay_time"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxRHysteresis.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_right_noise_hysteresis"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxRThreshold.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_right_noise_threshold"] = Convert.ToString(checkedIndex);
				}
				i = uxRClipStep.Checked ? 1 : 0;
				Cfg.Params["sk_AGC_right_clip_stepping"] = Convert.ToString(i);
				checkedIndex = uxRNoiseDet.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_right_debounce_noise"] = Convert.ToString(checkedIndex);
				}
				checkedIndex = uxRSignalDet.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_AGC_right_debounce_signal"] = Convert.ToString(checkedIndex);
				}
			}

			// new G-Sensor support
			if (Globals.VersionSupports(VersionFeature.GSensor)) {
				i = uxEnableGSensors.Checked ? 1 : 0;
				Cfg.Params["sk_adxl_enable"] = Convert.ToString(i);
				// Recording on G is written as 1 only when the sensors are enabled as well.
				i = uxEnableGSensors.Checked && uxEnableGRec.Checked ? 1 : 0;
				Cfg.Params["sk_adxl_enable_rec_on_g"] = Convert.ToString(i);

				checkedIndex = uxGSample.SelectedIndex;
				if (checkedIndex > -1) {
					Cfg.Params["sk_adxl_sample_rate"] = Convert.ToString(checkedIndex);
				}

				// Threshold and movement timeout are stored in tenths, rounded to the nearest
				// whole number, e.g. 0.37 becomes 3.7 and is stored as 4.
				ushort adxl;
				adxl = (ushort)(Math.Round(uxGThresholdOn.FloatNumber * 10.0));
				Cfg.Params["sk_adxl_movement_threshold"] = Convert.ToString(adxl);
				adxl = (ushort)(Math.Round(uxGTimeoutOn.FloatNumber * 10.0));
				Cfg.Params["sk_adxl_movement_timeout"] = Convert.ToString(adxl);
				adxl = (ushort)(Math.Round(uxGThresholdOff.FloatNumber * 10.0));
				Cfg.Params["sk_adxl_no_movement_threshold"] = Convert.ToString(adxl);
				// When stopping is disabled, the no-movement timeout is written as 65535 instead
				// of a time. The timeout itself is taken as a whole number, not scaled by ten like
				// the values above.
				if (uxStopRecDisable.Checked) {
					Cfg.Params["sk_adxl_no_movement_timeout"] = Convert.ToString(65535);
				} else {
					adxl = (ushort)uxGTimeoutOff.Number;
					Cfg.Params["sk_adxl_no_movement_timeout"] = Convert.ToString(adxl);
				}
			}
			if (Globals.VersionSupports(VersionFeature.GSensorOverlay)) {
				// The first orientation entry is written as 1.
				checkedIndex = uxOrientation.SelectedIndex;
				if (checkedIndex > -1) {
					i = checkedIndex+1;
					Cfg.Params["sk_adxl_front_direction"] = Convert.ToString(i);
				}
			}

			// new event recording support
			if (Globals.VersionSupports(VersionFeature.EventRecording)) {
				bool triggerMode;
				int radioRecMax;

				// The stored mode combines the mode list and the card-full radio group. Mode 0
				// (trigger) stores the radio index, 0 or 1. Any other mode stores radio index + 2,
				// e.g. mode 1 with radio index 1 gives 3. Both controls need a selection.
				i = uxRecMode.SelectedIndex;
				triggerMode = (0 == i);
				radioRecMax = GetCheckedRadioButton(uxCFFull);
				if (i > -1 && radioRecMax > -1) {
					if (triggerMode) {
						i += radioRecMax;
					} else {
						i = radioRecMax + 2;
					}
					Cfg.Params["sk_rec_mode"] = Convert.ToString(i);
				}

				// Indexes 0 to 4 map to 2048, 1024, 512, 256 and 128 MB, halving at each step.
				i = uxRecMaxSize.SelectedIndex;
				if (i > -1) {
					switch(i) {
						case 0: i = 2048; break;
						case 1: i = 1024; break;
						case 2: i = 512; break;
						case 3: i = 256; break;
						case 4: i = 128; break;
					}
					Cfg.Params["sk_rec_max_file_size"] = Convert.ToString(i);
				}

				checkedIndex = GetCheckedRadioButton(uxPolarity);
				if (checkedIndex > -1) {
					Cfg.Params["sk_event_switch_polarity"] = Convert.ToString(checkedIndex);
				}

				// The pre-time is kept in a pc_ key as the TimeSpan's string form. The device
				// count is a size in MB from TimeToMegaBytes, held between 32 and 2048, or 0 when
				// pre-time is off.
				TimeSpan ts = uxPreTime.Value;
				Cfg.Params["pc_event_pretime"] = Convert.ToString(ts);
				if (uxEnablePreTime.Checked) {
					int size = TimeToMegaBytes(ts);
					Cfg.Params["sk_rec_before_cnt"] = Convert.ToString(size);
				} else {
					Cfg.Params["sk_rec_before_cnt"] = Convert.ToString(0);
				}

				ts = uxPostTime.Value;
				// The cast drops any fraction of a second.
				int seconds = (int)ts.TotalSeconds;
				Cfg.Params["sk_rec_after_cnt"] = Convert.ToString(seconds);

				// A CAN-controlled event input is chosen only outside trigger mode, and only when
				// that CAN option is both enabled and checked.
				if (!triggerMode && uxCANRecCtrl.Enabled && uxCANRecCtrl.Checked) {
					Cfg.Params["sk_event_input"] = Convert.ToString(1);
				} else {
					Cfg.Params["sk_event_input"] = Convert.ToString(0);
				}

				string input;
				input = uxRetrigger.Checked ? "1" : "0";
				Cfg.Params["sk_event_retrigger"] = input;

				Cfg.Params["sk_file_name"] = uxVideoFilePrefix.Text;
			}

			// set PIN
			if (!string.IsNullOrEmpty(uxPincode.Text)) {
				// An empty PIN is replaced by a string of '0' characters PINCODE_LEN long.
				Cfg.Params["sk_pincode"] = uxPincode.Text;
			} else {
				Cfg.Params["sk_pincode"] = new String('0', DVRPincode.PINCODE_LEN);
			}			

			// settings related to serial port

			if (uxSerialPort.Enabled) {
				// These keys are written only while the serial-port group is enabled. The baud
				// rate is the selected item's text.
				string input;

				input = uxEnableGPS.Checked ? "1" : "0";
				Cfg.Params["sk_gps_enable"] = input;

				if (null != uxBaudRate.SelectedItem)
					Cfg.Params["sk_gps_baud_rate"] = uxBaudRate.SelectedItem.ToString();

				if (Globals.VersionSupports(VersionFeature.PTSOutput)) {
					input = uxEnablePTS.Checked ? "1" : "0";
					Cfg.Params["sk_pts_out"] = input;
				}
			}

			// settings related to canbus

			if (uxEnableCAN.Enabled) {
				// The CAN flags are written only while the CAN checkbox is enabled, even when it
				// is unchecked.
				string input;

				input = uxEnableCAN.Checked ? "1" : "0";
				Cfg.Params["sk_can_enable"] = input;
				input = uxCANPTS.Checked ? "1" : "0";
				Cfg.Params["sk_can_pts_out"] = input;
				input = uxCANRecCtrl.Checked ? "1" : "0";
				Cfg.Params["sk_can_rec_switch_control"] = input;

				// List entries at or after MAGNETI_PROTOCOL are written one higher, so that
				// protocol number itself is never produced by this list.
				i = uxSTProtocol.SelectedIndex;
				if (i >= MAGNETI_PROTOCOL) ++i;
				if (i > -1) {
					Cfg.Params["sk_can_protocol"] = Convert.ToString(i);
				}

				// Index 0 of the baud list means auto-detect and is written as 0. Higher indexes
				// look up canBitrates at the same position. No selection leaves the key as it was.
				checkedIndex = uxCANBaud.SelectedIndex;
				if (checkedIndex > 0) {
					uint bitrate = canBitrates[checkedIndex];
					Cfg.Params["sk_can_bitrate"] = Convert.ToString(bitrate);
				} else if (checkedIndex == 0) {
					// value 0 == auto baud detect
					Cfg.Params["sk_can_bitrate"] = Convert.ToString(0);
				}
				Cfg.Params["pc_can_source"] = uxCANSource.Text;

				// The wheel circumference is stored through ConfigFile rather than as a Params
				// string.
				if (uxWheelCircum.Enabled)
					Cfg.SetWheelCircumference((float)uxWheelCircum.FloatNumber);

				// The ECU PTS id is written only when that firmware feature exists and CAN PTS is
				// checked.
				if (Globals.VersionSupports(VersionFeature.ECUPTS) && uxCANPTS.Checked) {
					decimal pts = uxPTSCANID.Number;
					Cfg.Params["sk_can_ecu_pts_id"] = Convert.ToString(pts);
				}
			}

			// ipv4 address	
			
			if (uxStaticIPAddress.Enabled && !string.IsNullOrEmpty(uxStaticIPAddress.Text)) {
				// Text that does not parse as an IP address is skipped, so the previous static IP
				// stays in the file.
				IPAddress address = null;
				if (IPAddress.TryParse(uxStaticIPAddress.Text, out address)) {
					Cfg.Params["sk_static_ip"] = uxStaticIPAddress.Text;
				}
			}
			
			// meta data

			if (Globals.VersionSupports(VersionFeature.Metadata)) {
				// Besides storing the channels, this refreshes the recorded-channel count shown on
				// the form.
				Cfg.SetMetaChannels(metaChannels);
				i = GetRecordedChannels();
				uxRecordedChannels.Text = Convert.ToString(i);
			}
			
			// alarms and laptimer

			if (Globals.VersionSupports(VersionFeature.Alarms)) {
				Cfg.SetAlarms(alarmList);
			}

			// ethernet

			if (Globals.VersionSupports(VersionFeature.Ethernet)) {
				Cfg.SetEthernetChannels(ethernetChannels);
			}
			
			// misc

			if (uxRecNoCamera.Enabled) {
				string input;
				input = uxRecNoCamera.Checked ? "1" : "0";
				Cfg.Params["sk_rec_allow_no_cam"] = input;
			}

			if (uxDiagLog.Enabled) {
				string input;
				input = uxDiagLog.Checked ? "1" : "0";
				Cfg.Params["sk_logger"] = input;
			}
			
			// lap marker

			checkedIndex = GetCheckedRadioButton(uxLapMarker);
			// The radio index is cast straight to LapMarkerSetting. The condition is written only
			// for a setting above index 0 that has a condition selected.
			Cfg.SetLapMarkerSetting((ConfigFile.LapMarkerSetting)checkedIndex, uxLapChannel.Text);
			if (checkedIndex > 0 && uxLapCondition.SelectedIndex != -1)
			{
				Cfg.Params["sk_lapmarker_condition"] = Convert.ToString(uxLapCondition.SelectedIndex);
			}
		}
		
		
		/// <summary>
		/// Counts the entries of metaChannels flagged Recorded; an empty list gives 0.
		/// </summary>
		private int GetRecordedChannels()
		{
			int recordedCount = 0;
			foreach(MetaChannel meta in metaChannels)
			{
				if (meta.Recorded) recordedCount++;
			}
			return recordedCount;
		}


		/// <summary>
		/// Estimates the size needed for ts of recording. Video and audio rates are summed,
		/// multiplied by seconds and divided by 1024*1024*8, then rounded and held in 32 to 2048.
		/// Example: quality data "4" with audio off over 600 s gives 4194304 * 600 / 8388608 = 300.
		/// Data "1" with mono index 0 over 60 s gives 8.4375, which rounds to 8 and is raised to
		/// 32.
		/// </summary>
		private int TimeToMegaBytes(TimeSpan ts)
		{
			double videoSize = 0;	// total in bytes
			double audioSize = 0;
			object tag;
			int bitrateIndex;
			int megaBytes;

			tag = GetCheckedRadioButtonData(uxRecQuality);
			if(null != tag) {
				if (Double.TryParse(tag.ToString(), out videoSize)) {
					// the uxRecQuality controls display the unit "MB/s"
					// and we rediculously parsed and converted them to KB/s
					// here we have to convert the values back to bytes per
					// second
					videoSize *= 1024.0 * 1024.0;
				}
			}

			bitrateIndex = GetCheckedRadioButton(uxRecBitrate);
			switch(bitrateIndex)
			{
				// Index 1 gives 262144 and index 0 gives 131072. Any other index adds no audio.
				case 1: audioSize = 32 * 1024 * 8; break;
				case 0: audioSize = 16 * 1024 * 8; break;
			}

			if (!uxEnableAudio.Checked) {
				audioSize = 0.0;
			} else {
				// Stereo (uxChannels2) doubles the audio rate. Disabling audio removes it whatever
				// bitrate is selected.
				if(uxChannels2.Checked) audioSize *= 2.0;
			}

			megaBytes = (int)Math.Round(ts.TotalSeconds * (audioSize + videoSize) / (1024.0*1024.0*8));

			// round to the nearest valid value
			if (megaBytes < 32) {
				megaBytes = 32;
			} else if (megaBytes > 2048) {
				megaBytes = 2048;
			}
			return megaBytes;
		}


		/// <summary>
		/// Inverse of TimeToMegaBytes using the same rates: seconds = megaBytes * 8 * 1024 * 1024 /
		/// (audio + video), without clamping. Example: 2048 MB with quality data "4" and audio off
		/// gives 4096 s.
		/// </summary>
		private TimeSpan MegaBytesToTime(int megaBytes)
		{
			double videoSize = 0;	// total in bytes
			double audioSize = 0;
			object tag;
			int bitrateIndex;
			int seconds;

			tag = GetCheckedRadioButtonData(uxRecQuality);
			if(null != tag) {
				if (Double.TryParse(tag.ToString(), out videoSize)) {
					// the uxRecQuality controls display the unit "MB/s"
					// and we rediculously parsed and converted them to KB/s
					// here we have to convert the values back to bytes per
					// second
					videoSize *= 1024.0 * 1024.0;
				}
			}

			bitrateIndex = GetCheckedRadioButton(uxRecBitrate);
			switch(bitrateIndex)
			{
				case 1: audioSize = 32 * 1024 * 8; break;
				case 0: audioSize = 16 * 1024 * 8; break;
			}

			if (!uxEnableAudio.Checked) {
				audioSize = 0.0;
			} else {
				if(uxChannels2.Checked) audioSize *= 2.0;
			}

			seconds = (int)Math.Round((megaBytes*8.0*1024*1024)/(audioSize + videoSize));
			return new TimeSpan(0, 0, seconds);
		}


		/// <summary>
		/// The Yes/No/Cancel prompt appears only when the loaded config is modified and saving is
		/// enabled. Only Yes reloads, so No and Cancel both keep the current edits.
		/// </summary>
		private void uxLoad_Click(object sender, System.EventArgs e){
			DVRConnection DVR = null;

			if( !GetSelectedDevice(ref DVR) || false == DVR.CfgFile.IsModified || false == uxSave.Enabled ||
				DialogResult.Yes == MessageBox.Show(this, rmStrings.GetString("MessageBox2.Text1") + "\n\n" + rmStrings.GetString("MessageBox2.Text2"),
					rmStrings.GetString("MessageBox2.Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) ){
				this.Cursor = Cursors.WaitCursor;
				CheckLoadConfiguration(DVR, true, uxDevice.Text);
				// The modified flag is cleared before ConfigToUI fills the controls from the
				// freshly loaded file.
				CfgModified = false;
				ConfigToUI(DVR.CfgFile);
				// A failed load leaves the form in repair mode instead of normal editing.
				if(true == DVR.LoadConfigFailed)
					SetRepairMode();
				else
					EnableControls(true, false);
				this.Cursor = Cursors.Default;
			}
		}

		
		/// <summary>
		/// Loads the device when loadNow is set, shows an error naming serialNo if the load failed,
		/// and returns true on success.
		/// </summary>
		private bool CheckLoadConfiguration(DVRConnection DVR, bool loadNow, string serialNo){
			if(true == loadNow)
				DVR.Load();
			if(true == DVR.LoadConfigFailed)
				MessageBox.Show(this, rmStrings.GetString("MessageBox1.Text") + serialNo, rmStrings.GetString("MessageBox1.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			return !DVR.LoadConfigFailed;
		}

		
		private void uxSave_Click(object sender, System.EventArgs e){
			SaveConfigurations(false);
		}

		/// <summary>
		/// Derives dependent control state from the current selections. Several steps also
		/// overwrite values, such as forcing radio buttons, copying left AGC to right and clearing
		/// checkboxes, which UIToConfig later reads.
		/// </summary>
		private void ModifyControls(ConfigFile Cfg)
		{
			EnableCFCardDownload();			

			// Video input 1 gives 576-line resolutions and input 2 gives 480-line ones. With
			// neither checked the labels stay as they are.
			if (uxVideoInput1.Checked) {
				uxRecResolution1.Text = "720 x 576";
				uxRecResolution2.Text = "480 x 576";
				uxRecResolution3.Text = "352 x 576";
				uxRecResolution4.Text = "352 x 288";
				uxRecResolution5.Text = "16:9 widescreen";
			} else if (uxVideoInput2.Checked) {
				uxRecResolution1.Text = "720 x 480";
				uxRecResolution2.Text = "480 x 480";
				uxRecResolution3.Text = "352 x 480";
				uxRecResolution4.Text = "352 x 240";
				uxRecResolution5.Text = "16:9 widescreen";
			}

			// uxIFrameOnly.Checked == false -> enable bitrate chooser
			uxVideoBitrate1.Enabled = !uxIFrameOnly.Checked;
			if (uxIFrameOnly.Checked) {
				// when uxIFrameOnly.Checked == true the H264 asic will run in CBR mode, so we can not
				// use the VBR chooser control. under all circumstances (also when uxIFrameOnly is disabled
				// again we force the H264 encoder to be switched to VBR mode)
				CheckRadioButton(uxVideoBitrate, 1);
			}

			// if we use CBR disable VBR chooser, enable CBR recQuality radio button
			bool vbrEnabled = (1 == GetCheckedRadioButton(uxVideoBitrate)) ? true:false;
			// Only bitrate index 1 counts as VBR here, which decides whether the CBR or the VBR
			// quality group is shown.
			uxRecQuality.Visible = !vbrEnabled;
			uxRecQualityVBR.Visible = vbrEnabled;
			if (vbrEnabled) {
				// select quality preset (defaults to "normal")
				if(-1 == GetCheckedRadioButton(uxRecQualityVBR)) {
					// If no VBR preset is checked, the first one is selected.
					CheckRadioButton(uxRecQualityVBR, 0);
				}
			}

			bool recEnabled = uxEnableAudio.Checked;
			uxInputGain.Visible = recEnabled;
			uxRecBitrate.Visible = recEnabled;
			uxGain.Visible = recEnabled;

			// stereo audio config controls
			uxChannels.Visible = (Globals.VersionSupports(VersionFeature.AdvancedAudio) && recEnabled)?true:false;
			uxMicBiasLabel.Visible = (Globals.VersionSupports(VersionFeature.AdvancedAudio) && recEnabled)?true:false;
			uxMicBias.Visible = (Globals.VersionSupports(VersionFeature.AdvancedAudio) && recEnabled)?true:false;

			// If separate audio gain control per channel is not enabled, adjust
			// the status of the left and right channel together.
			// also check mono channel mode and copy left to right when switching from
			// stereo to mono.
			if (uxChannels1.Checked || uxChannels3.Checked) {
				// In mono or the third channel mode both channels share one gain, so right follows
				// left.
				uxRightGainBar.Value = uxLeftGainBar.Value;
			}

			// if compatible to newer firmware, use AGC feature and use dB gain values
			if (!Globals.VersionSupports(VersionFeature.AdvancedAudio)) {
				// Older firmware shows the raw bar value. Newer firmware shows (value - 1000) *
				// 0.5 dB, e.g. 1006 shows "3.0 dB" and 980 shows "-10.0 dB".
				decimal v;
				v = uxLeftGainBar.Value;
				uxLeftGain.Text = Convert.ToString(v);
				v = uxRightGainBar.Value;
				uxRightGain.Text = Convert.ToString(v);
			} else {
				uxLeftGain.Text = String.Format("{0:F1} dB", (float)(uxLeftGainBar.Value - 1000) * 0.5);
				uxRightGain.Text = String.Format("{0:F1} dB", (float)(uxRightGainBar.Value - 1000) * 0.5);
			}

			// Select and enable/disable combo box "Right Channel" if 
			// separate audio gain control per channel is enabled/disabled.
			uxRightGainBar.Enabled = uxChannels2.Checked;

			// Enable AGC features
			uxLeftAGC.Enabled = (Globals.VersionSupports(VersionFeature.AdvancedAudio) && recEnabled && uxInputGain2.Checked)?true:false;
			// Right-channel AGC also needs stereo, on top of the conditions for the left channel.
			uxRightAGC.Enabled = (Globals.VersionSupports(VersionFeature.AdvancedAudio) && recEnabled && uxChannels2.Checked && uxInputGain2.Checked)?true:false;

			// Update control caption of record audio gain fields based on selected mode (auto or manual)
			uxGain.Text = uxInputGain1.Checked ? rmStrings.GetString("uxGain.Text1"):rmStrings.GetString("uxGain.Text2");

			// enable/disable AGC parameters depending on nosie threshold value setting
			if (uxLeftAGC.Enabled) {
				// Noise threshold index 0 turns off the hysteresis and debounce settings and
				// resets them to their first entries.
				bool AGC_enabled = uxLThreshold.SelectedIndex > 0;
				uxLHysteresis.Enabled = AGC_enabled;
				uxLDebounce.Enabled = AGC_enabled;
				if (!AGC_enabled) {
					uxLHysteresis.SelectedIndex = 0;
					uxLNoiseDet.SelectedIndex = 0;
					uxLSignalDet.SelectedIndex = 0;
				}
				// copy setting of left channel to right channel
				if (!uxRightAGC.Enabled)
				{
					// While right AGC is off, each right AGC field mirrors the left, so UIToConfig
					// writes matching values for both channels.
					uxRTargetGain.SelectedIndex = uxLTargetGain.SelectedIndex;
					uxRAttackTime.SelectedIndex = uxLAttackTime.SelectedIndex;
					uxRDecayTime.SelectedIndex = uxLDecayTime.SelectedIndex;
					uxRClipStep.Checked = uxLClipStep.Checked;
					
					uxRHysteresis.SelectedIndex = uxLHysteresis.SelectedIndex;
					uxRThreshold.SelectedIndex = uxLThreshold.SelectedIndex;
					uxRNoiseDet.SelectedIndex = uxLNoiseDet.SelectedIndex;
					uxRSignalDet.SelectedIndex = uxLSignalDet.SelectedIndex;
				}
			}

			if (uxRightAGC.Enabled) {
				// Same threshold rule as the left channel, applied to the right channel's own
				// fields.
				bool AGC_enabled = uxRThreshold.SelectedIndex > 0;
				uxRHysteresis.Enabled = AGC_enabled;
				uxRDebounce.Enabled = AGC_enabled;
				if (!AGC_enabled) {
					uxRHysteresis.SelectedIndex = 0;
					uxRNoiseDet.SelectedIndex = 0;
					uxRSignalDet.SelectedIndex = 0;
				}
			}

			uxEnableGSensors.Enabled = Globals.VersionSupports(VersionFeature.GSensor);
			// Recording on G needs the sensors on, and it is cleared whenever it becomes
			// unavailable.
			uxEnableGRec.Enabled = Globals.VersionSupports(VersionFeature.GSensor) && uxEnableGSensors.Checked;
			if (!uxEnableGRec.Enabled)
				uxEnableGRec.Checked = false;

			// Calibration also needs a connected mode; it stays disabled while offline.
			uxCalibrateG.Enabled = Globals.VersionSupports(VersionFeature.GSensor) && uxEnableGSensors.Checked && !Globals.Mode.Equals(OperationModes.Offline);
			uxStartRec.Enabled = uxEnableGRec.Checked;
			uxStopRecDisable.Enabled = uxEnableGRec.Checked;

			// do not enable idle timeout value if disabled by check box
			uxGThresholdOff.Enabled = uxEnableGRec.Checked && !uxStopRecDisable.Checked;
			// The idle threshold and timeout are editable only while recording on G is on and
			// stopping is not disabled.
			uxGTimeoutOff.Enabled = uxEnableGRec.Checked && !uxStopRecDisable.Checked;
			
			uxGSample.Enabled = Globals.VersionSupports(VersionFeature.GSensor) && uxEnableGSensors.Checked;
			
			uxOrientation.Enabled = Globals.VersionSupports(VersionFeature.GSensorOverlay);

			uxChannels3.Enabled = Globals.VersionSupports(VersionFeature.BalancedAudio);

			// recording file start
			uxFileCounterStart.Enabled = uxResetCounter.Checked;

			if (Globals.VersionSupports(VersionFeature.EventRecording)) {
				uxRecMode.Enabled = true;
				uxVideoFilePrefix.Enabled = true;
				uxRecMaxSize.Enabled = true;
				uxCFFull.Enabled = true;
				uxEventRec.Enabled = true;

				// Pre-time and polarity are offered only for recording mode 1.
				uxEnablePreTime.Enabled = uxRecMode.SelectedIndex == 1;
				uxPolarity.Enabled = uxRecMode.SelectedIndex == 1;

				/* max pretime is 2048mb */
				TimeSpan maxPreTime = MegaBytesToTime(2048);
				// The pre-time limits come from MegaBytesToTime at 2048 and 32 MB, matching the
				// range TimeToMegaBytes clamps to, and they change with the current quality and
				// audio settings.
				uxPreTime.MaxTime = maxPreTime;

				if (uxRecMode.SelectedIndex == 0)
					uxEnablePreTime.Checked = false;
				if (!uxEnablePreTime.Checked) {
					uxPreTime.MinTime = TimeSpan.Zero;
					// With pre-time off the value is forced to zero, and UIToConfig then writes a
					// count of 0.
					uxPreTime.Value = TimeSpan.Zero;
					uxPreTime.Enabled = false;
				} else {
					uxPreTime.Enabled = true;
					/* min pretime is 32mb */
					TimeSpan minPreTime = MegaBytesToTime(32);
					uxPreTime.MinTime = minPreTime;
				}

				if (uxRecMode.SelectedIndex == 0) {
					// disable retrigger field in Record Button mode
					uxRetrigger.Enabled = false;
					// force activation of retrigger mode in Record Button mode
					// (or a hardware button press would not be signaled to DVR)
					uxRetrigger.Checked = true;
				} else {
					// In event mode a zero post-time leaves nothing to retrigger, so retrigger is
					// cleared and locked.
					if (uxPostTime.Value == TimeSpan.Zero) {
						uxRetrigger.Enabled = false;
						uxRetrigger.Checked = false;
					} else {
						uxRetrigger.Enabled = true;
					}
				}

			} else {
				// disable device control if firmware is incompatible
				uxRecMode.Enabled = false;
				// Without event recording the mode and card-full controls are reset to their first
				// entries and disabled.
				uxVideoFilePrefix.Enabled = false;
				uxRecMaxSize.Enabled = false;
				uxCFFull.Enabled = false;

				// set record button mode (to allow saving it to dvr.cfg)
				uxRecMode.SelectedIndex = 0;
				CheckRadioButton(uxCFFull, 0);

				// disable Event button
				uxEventRec.Enabled = false;
			}

			// enable GPS /PTS baud rate setting
			if (!uxEnableGPS.Checked && !uxEnablePTS.Checked) 
				uxBaudRate.Enabled = false;
			else
				uxBaudRate.Enabled = true;

			// enable can protocol speed list if protocol is ECU format capable
			uxCANPTS.Enabled = (Globals.Features(Globals.FEATURE_FLAG_CAN_PTS) && uxEnableCAN.Checked) ? true : false;
			// CAN record control is offered only for non-ECU protocols, and the PTS CAN id only
			// for ECU protocols with the matching firmware feature.
			uxCANRecCtrl.Enabled = uxEnableCAN.Checked && !IsECUProtocol;
			uxPTSCANID.Enabled = uxCANPTS.Checked && IsECUProtocol && Globals.VersionSupports(VersionFeature.ECUPTS);
			uxSTProtocol.Enabled = uxEnableCAN.Checked;
			uxCANBaud.Enabled = (uxEnableCAN.Checked && IsECUProtocol);

			// disable all slaved controls as well if CAN or protocol is turned off
			if (!uxCANPTS.Enabled) uxCANPTS.Checked = false;
			if (!uxCANRecCtrl.Enabled) uxCANRecCtrl.Checked = false;
			// The baud list falls back to index 0 (auto-detect) whenever it cannot be edited.
			if (!uxCANBaud.Enabled || !IsECUProtocol) uxCANBaud.SelectedIndex = 0;
			uxCANSource.Enabled = uxEnableCAN.Checked;

			// switch between advanced and simple event control ui
			if (Globals.VersionSupports(VersionFeature.Alarms)) {
				// advanced ui
				uxRecCtrlLink.Visible = true;
				// With alarm support, the links to the alarm editors replace the simple recording
				// checkboxes, and the alarm grid becomes editable.
				uxGSensorLink.Visible = true;
				uxEnableGRec.Visible = false;
				uxStartRec.Visible = false;
				uxStopRec.Visible = false;
				uxAlarmGrid.Enabled = true;
				uxNewAlarm.Enabled = true;
			} else {
				// simple ui
				uxRecCtrlLink.Visible = false;
				uxGSensorLink.Visible = false;
				uxEnableGRec.Visible = true;
				uxStartRec.Visible = true;
				uxStopRec.Visible = true;
				uxAlarmGrid.Enabled = false;
				uxNewAlarm.Enabled = false;
			}

			// ethernet
			uxEthChEditor.Enabled = Globals.VersionSupports(VersionFeature.Ethernet);

			// lap marker
			if (uxLapMarker.Enabled)
			{
				// surpress lap marker canbus option if no canbus channel is configured
				uxLapMarkerCanbus.Enabled = uxEnableCAN.Checked && uxLapChannel.Items.Count > 0;

				// deselect lapmarker canbus option if canbus is not enabled
				if (uxLapMarkerCanbus.Checked && !uxLapMarkerCanbus.Enabled)
					uxLapMarkerDisabled.Checked = true;

				// A lap marker canbus option that becomes unavailable is replaced by the disabled
				// option. The channel list follows the canbus option, and the condition is
				// editable for any enabled marker.
				uxLapChannel.Enabled = uxLapMarkerCanbus.Checked;
				uxLapCondition.Enabled = !uxLapMarkerDisabled.Checked;
			}
		}
	}
}
