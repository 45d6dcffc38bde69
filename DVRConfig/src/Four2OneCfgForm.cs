/*
 * Implements the camera-layout editing form for a connected DVR, loading each camera's settings
 * from the DVR's config file into the layout controls and writing them back. ConfigToUI fills the
 * controls and colour levels from DVR.CfgFile, UIToConfig writes the controls back into
 * CfgFile.Params, and CameraLiveUpdate pushes each edit straight to DVR.Controller while marking
 * the form Dirty. The Dirty flag is shared by these paths: edits and accepted colour dialogs set
 * it, and a full load or save clears it. On closing with unsaved edits, the user can save, cancel
 * the close, or discard, which reloads the layout and restores device colours from the config
 * file.
 */
using StackLtd.Windows.Forms;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DVRConfig
{
	internal class Four2OneCfgForm : Four2OneForm
	{
		/// <summary>
		/// Source of both the config file (CfgFile) read and written here and the Controller that
		/// receives live changes.
		/// </summary>
		private DVRConnection DVR;

		/// <summary>
		/// Set by live edits and accepted colour changes; cleared by ConfigToUI and UIToConfig, and
		/// checked on close to decide whether to prompt.
		/// </summary>
		private bool Dirty;

		public Four2OneCfgForm(DVRConnection dvrConnection, int cameraCount)
			: base(cameraCount)
		{
			// Stays false if anything below throws, so the finally block disposes the half-built
			// form before the exception leaves the constructor.
			bool constructed = false;
			try
			{
				DVR = dvrConnection;
				Dirty = false;
				base.FormClosing += Four2OneCfgForm_FormClosing;
				uxOK.Click += uxOK_Click;
				// When picture colour is supported nothing else needs setting up; otherwise the
				// colour buttons of the first four camera controls are hidden.
				if (Globals.VersionSupports(VersionFeature.PictureColor))
				{
					constructed = true;
					return;
				}
				checked
				{
					for (int index = 0; index < 4; index++)
					{
						_controls[index].Color.Visible = false;
					}
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					Dispose();
				}
			}
		}

		private void Four2OneCfgForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The auto-capture choice is persisted on every close, even when the close is later
			// cancelled.
			Globals.Settings.AutoCapture = base.AutoCapture;
			Globals.Settings.Save();
			if (Dirty)
			{
				DialogResult dialogResult = MessageBox.Show("Do you want to save changes?", "Layout Changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.Cancel)
				{
					// Cancel keeps the form open with the edits intact and Dirty still set.
					e.Cancel = true;
					return;
				}
				if (dialogResult == DialogResult.Yes)
				{
					UIToConfig();
					return;
				}
				if (dialogResult == DialogResult.No)
				{
					// Discarding reloads the stored layout; with cameraOnly set, ConfigToUI
					// restores each camera's colours on the device from the config file instead of
					// refilling ColorForm.PictureColorLevels.
					cameraOnly = true;
					base.Cursor = Cursors.WaitCursor;
					Application.DoEvents();
					ConfigToUI();
				}
			}
		}

		private void uxOK_Click(object sender, EventArgs e)
		{
			UIToConfig();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The manager is locked while the stored settings are loaded, and the undo buffer is
			// turned on only once the loaded values are in place.
			base.Cursor = Cursors.WaitCursor;
			Application.DoEvents();
			manager.Locked = true;
			ConfigToUI();
			base.UndoBufferEnabled = true;
			manager.Locked = false;
			base.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Reads every camera's settings from the config file into the layout controls; a missing
		/// parameter reads as 0, and `value` is reused across all reads.
		/// </summary>
		private void ConfigToUI()
		{
			CameraSetup setting = default(CameraSetup);
			Rectangle rect = default(Rectangle);
			ConfigFile cfgFile = DVR.CfgFile;
			base.AutoCapture = Globals.Settings.AutoCapture;
			ushort value = 0;
			cfgFile.GetParam("sk_video_input", ref value, 0);
			Size videoSize;
			// sk_video_input 0 selects a 720x576 video window; any other value selects 720x480.
			if (value == 0)
			{
				videoSize = new Size(720, 576);
			}
			else
			{
				videoSize = new Size(720, 480);
			}
			SetVideoWindowSize(videoSize);
			for (int camID = 0; camID < numberOfCameras; camID++)
			{
				setting.CameraID = camID;
				cfgFile.GetParam(string.Format("sk_cam_{0}_enable", camID), ref value, 0);
				setting.Enable = value != 0;
				cfgFile.GetParam(string.Format("sk_cam_{0}_priority", camID), ref value, 0);
				setting.Priority = value;
				cfgFile.GetParam(string.Format("sk_cam_{0}_x_mirror", camID), ref value, 0);
				setting.Mirror = value != 0;
				cfgFile.GetParam(string.Format("sk_cam_{0}_y_mirror", camID), ref value, 0);
				setting.Flip = value != 0;
				cfgFile.GetParam(string.Format("sk_cam_{0}_bound", camID), ref value, 0);
				setting.Border = value != 0;
				cfgFile.GetParam(string.Format("sk_cam_{0}_in_x_start", camID), ref value, 0);
				rect.X = value;
				cfgFile.GetParam(string.Format("sk_cam_{0}_in_y_start", camID), ref value, 0);
				rect.Y = value;
				// End coordinates are stored, so width and height are derived: in_x_start 10 and
				// in_x_end 370 give X 10 and Width 360, which UIToConfig turns back into Right
				// 370.
				cfgFile.GetParam(string.Format("sk_cam_{0}_in_x_end", camID), ref value, 0);
				rect.Width = value - rect.X;
				cfgFile.GetParam(string.Format("sk_cam_{0}_in_y_end", camID), ref value, 0);
				rect.Height = value - rect.Y;
				// Height is capped at the video height, e.g. y_start 100 and y_end 700 give 600,
				// cut to 576 for the 720x576 window.
				if (rect.Height > videoSize.Height)
				{
					rect.Height = videoSize.Height;
				}
				setting.InRect = rect;
				cfgFile.GetParam(string.Format("sk_cam_{0}_out_x_start", camID), ref value, 0);
				rect.X = value;
				cfgFile.GetParam(string.Format("sk_cam_{0}_out_y_start", camID), ref value, 0);
				rect.Y = value;
				cfgFile.GetParam(string.Format("sk_cam_{0}_out_x_end", camID), ref value, 0);
				rect.Width = value - rect.X;
				cfgFile.GetParam(string.Format("sk_cam_{0}_out_y_end", camID), ref value, 0);
				rect.Height = value - rect.Y;
				if (rect.Height > videoSize.Height)
				{
					rect.Height = videoSize.Height;
				}
				setting.OutRect = rect;
				SetCameraConfiguration(setting);
				if (Globals.VersionSupports(VersionFeature.PictureColor))
				{
					if (cameraOnly)
					{
						ResetCameraColor(camID);
					}
					else
					{
						// Colour slots are created on demand so a camera without stored levels
						// still gets an entry.
						if (ColorForm.PictureColorLevels[camID] == null)
						{
							ColorForm.PictureColorLevels[camID] = new ColorLevel();
						}
						cfgFile.GetParam(string.Format("sk_cam_{0}_contrast", camID), ref value, 128);
						// A stored 0 is treated like a missing value and replaced by 128;
						// Convert.ToByte throws OverflowException for stored values above 255.
						if (value == 0)
						{
							value = 128;
						}
						ColorForm.PictureColorLevels[camID].Contrast = Convert.ToByte(value);
						cfgFile.GetParam(string.Format("sk_cam_{0}_brightness", camID), ref value, 128);
						if (value == 0)
						{
							value = 128;
						}
						ColorForm.PictureColorLevels[camID].Brightness = Convert.ToByte(value);
						cfgFile.GetParam(string.Format("sk_cam_{0}_hue", camID), ref value, 128);
						if (value == 0)
						{
							value = 128;
						}
						ColorForm.PictureColorLevels[camID].Hue = Convert.ToByte(value);
						cfgFile.GetParam(string.Format("sk_cam_{0}_saturation", camID), ref value, 128);
						if (value == 0)
						{
							value = 128;
						}
						ColorForm.PictureColorLevels[camID].Saturation = Convert.ToByte(value);
					}
				}
			}
			Dirty = false;
		}

		/// <summary>
		/// Writes each camera's current control settings into CfgFile.Params as strings; flags
		/// become "1" or "0" and rectangles are stored as start and end coordinates (Left/Top and
		/// Right/Bottom).
		/// </summary>
		private void UIToConfig()
		{
			checked
			{
				CameraSetup camera = default(CameraSetup);
				ConfigFile cfgFile = DVR.CfgFile;
				string borderValue = string.Empty;
				string enableKey;
				string enableValue;
				string priorityKey;
				string mirrorKey;
				string mirrorValue;
				string flipKey;
				string flipValue;
				string borderKey;
				for (int camID = 0; camID < numberOfCameras; camID++)
				{
					camera.CameraID = camID;
					GetCameraConfiguration(ref camera);
					enableKey = string.Format("sk_cam_{0}_enable", camID);
					if (camera.Enable)
					{
						enableValue = "1";
					}
					else
					{
						enableValue = "0";
					}
					cfgFile.Params[enableKey] = enableValue;
					priorityKey = string.Format("sk_cam_{0}_priority", camID);
					cfgFile.Params[priorityKey] = camera.Priority.ToString();
					mirrorKey = string.Format("sk_cam_{0}_x_mirror", camID);
					if (camera.Mirror)
					{
						mirrorValue = "1";
					}
					else
					{
						mirrorValue = "0";
					}
					cfgFile.Params[mirrorKey] = mirrorValue;
					flipKey = string.Format("sk_cam_{0}_y_mirror", camID);
					if (camera.Flip)
					{
						flipValue = "1";
					}
					else
					{
						flipValue = "0";
					}
					cfgFile.Params[flipKey] = flipValue;
					borderKey = string.Format("sk_cam_{0}_bound", camID);
					if (camera.Border)
					{
						borderValue = "1";
					}
					else
					{
						borderValue = "0";
					}
					cfgFile.Params[borderKey] = borderValue;
					cfgFile.Params[string.Format("sk_cam_{0}_in_x_start", camID)] = camera.InRect.Left.ToString();
					cfgFile.Params[string.Format("sk_cam_{0}_in_y_start", camID)] = camera.InRect.Top.ToString();
					cfgFile.Params[string.Format("sk_cam_{0}_in_x_end", camID)] = camera.InRect.Right.ToString();
					cfgFile.Params[string.Format("sk_cam_{0}_in_y_end", camID)] = camera.InRect.Bottom.ToString();
					cfgFile.Params[string.Format("sk_cam_{0}_out_x_start", camID)] = camera.OutRect.Left.ToString();
					cfgFile.Params[string.Format("sk_cam_{0}_out_y_start", camID)] = camera.OutRect.Top.ToString();
					cfgFile.Params[string.Format("sk_cam_{0}_out_x_end", camID)] = camera.OutRect.Right.ToString();
					cfgFile.Params[string.Format("sk_cam_{0}_out_y_end", camID)] = camera.OutRect.Bottom.ToString();
					// Colour levels are written only for cameras whose slot exists, so a camera
					// never loaded or edited keeps its previous colour parameters.
					if (Globals.VersionSupports(VersionFeature.PictureColor) && ColorForm.PictureColorLevels[camID] != null)
					{
						cfgFile.Params[string.Format("sk_cam_{0}_contrast", camID)] = ColorForm.PictureColorLevels[camID].Contrast.ToString();
						cfgFile.Params[string.Format("sk_cam_{0}_brightness", camID)] = ColorForm.PictureColorLevels[camID].Brightness.ToString();
						cfgFile.Params[string.Format("sk_cam_{0}_hue", camID)] = ColorForm.PictureColorLevels[camID].Hue.ToString();
						cfgFile.Params[string.Format("sk_cam_{0}_saturation", camID)] = ColorForm.PictureColorLevels[camID].Saturation.ToString();
					}
				}
				Dirty = false;
			}
		}

		/// <summary>
		/// Sends the colour values stored in the config file to the device for one camera, with
		/// missing or zero values becoming 128; this undoes unsaved colour previews.
		/// </summary>
		private void ResetCameraColor(int camID)
		{
			ushort value = default(ushort);
			ConfigFile cfgFile = DVR.CfgFile;
			checked
			{
				cfgFile.GetParam(string.Format("sk_cam_{0}_contrast", camID), ref value, 128);
				if (value == 0)
				{
					value = 128;
				}
				DVR.Controller.SetCameraColorAttribute(camID, dvrController.ColorAttribute.Contrast, decimal.ToByte(value));
				cfgFile.GetParam(string.Format("sk_cam_{0}_brightness", camID), ref value, 128);
				if (value == 0)
				{
					value = 128;
				}
				DVR.Controller.SetCameraColorAttribute(camID, dvrController.ColorAttribute.Brightness, decimal.ToByte(value));
				cfgFile.GetParam(string.Format("sk_cam_{0}_hue", camID), ref value, 128);
				if (value == 0)
				{
					value = 128;
				}
				DVR.Controller.SetCameraColorAttribute(camID, dvrController.ColorAttribute.Hue, decimal.ToByte(value));
				cfgFile.GetParam(string.Format("sk_cam_{0}_saturation", camID), ref value, 128);
				if (value == 0)
				{
					value = 128;
				}
				DVR.Controller.SetCameraColorAttribute(camID, dvrController.ColorAttribute.Saturation, decimal.ToByte(value));
			}
		}

		protected override bool CaptureCameraImage(int cameraID, ref Image capture, ProgressBar progress, bool overlayText)
		{
			return DVR.CaptureCameraImage(cameraID, ref capture, progress, overlayText);
		}

		/// <summary>
		/// Saves a snapshot to DVR_capture.jpg in the user's Pictures folder, replacing any earlier
		/// one, and only when the snapshot succeeds makes that file the custom backdrop.
		/// </summary>
		protected override void CaptureCompositeImage(ProgressBar progress)
		{
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			folderPath = Path.Combine(folderPath, "DVR_capture.jpg");
			if (DVR.Snapshot(folderPath, progress))
			{
				Globals.Settings.BackdropSelectedIndex = OverlayForm.backdropCustom;
				Globals.Settings.CustomBackdrop = folderPath;
			}
		}

		protected override void CameraLiveUpdate(int cameraID, CameraSetupField field)
		{
			// The base update runs first, then only the changed field is sent to the device; Dirty
			// is set for every field, including ones not matched below.
			base.CameraLiveUpdate(cameraID, field);
			checked
			{
				switch (field)
				{
				case CameraSetupField.Enable:
					DVR.Controller.EnableCamera(cameraID, camSetup[cameraID].Enable);
					break;
				case CameraSetupField.Priority:
					DVR.Controller.SetCameraWindowPriority(cameraID, camSetup[cameraID].Priority);
					break;
				case CameraSetupField.Size:
				{
					Rectangle outRect = camSetup[cameraID].OutRect;
					Rectangle inRect = camSetup[cameraID].InRect;
					DVR.Controller.SetCameraWindowCoordinates(cameraID, inRect, outRect);
					break;
				}
				case CameraSetupField.Rotation:
					DVR.Controller.SetCameraRotation(cameraID, camSetup[cameraID].Mirror, camSetup[cameraID].Flip);
					break;
				case CameraSetupField.Border:
					DVR.Controller.SetCameraWindowBorder(cameraID, camSetup[cameraID].Border);
					break;
				}
				Dirty = true;
			}
		}

		/// <summary>
		/// The requested priority is stored for camID, then all four cameras' priorities are read
		/// back from the controller and applied as stacking order, so the displayed order follows
		/// the device rather than the request.
		/// </summary>
		private void ChangeZOrder(int camID, int priority)
		{
			checked
			{
				CameraSetup camera = default(CameraSetup);
				camSetup[camID].Priority = priority;
				for (int camIndex = 0; camIndex < 4; camIndex++)
				{
					DVR.Controller.GetCameraSetup(camIndex, ref camera);
					// SetChildIndex places index 0 at the top, so priority 0 is frontmost;
					// controls not directly on the form are reordered through the manager instead.
					if (base.Controls.IndexOf(_controls[camIndex].Main) > -1)
					{
						base.Controls.SetChildIndex(_controls[camIndex].Main, camera.Priority);
					}
					else
					{
						manager.Find(_controls[camIndex].Main).SetZOrder(camera.Priority);
					}
					// DoUpdate is cleared while the device's priority is copied in and restored
					// right after.
					camSetup[camIndex].DoUpdate = false;
					camSetup[camIndex].Priority = camera.Priority;
					camSetup[camIndex].DoUpdate = true;
				}
			}
		}

		protected override void BringToFront(int camID)
		{
			// Priority 0 is the front of the stacking order and 3 the back.
			ChangeZOrder(camID, 0);
		}

		protected override void SendToBack(int camID)
		{
			checked
			{
				ChangeZOrder(camID, 3);
			}
		}

		protected override void DisplayColorSettings(int cameraID)
		{
			checked
			{
				ColorForm colorForm = new ColorForm(DVR, cameraID);
				// cameraID counts from 1 here, while controls and ResetCameraColor are indexed
				// from 0: camera 1 uses index 0.
				int cameraIndex = cameraID - 1;
				colorForm.PreviewImage = _controls[cameraIndex].Capture;
				if (colorForm.ShowDialog(this) == DialogResult.OK)
				{
					Dirty = true;
					if (colorForm.LatestCapture)
					{
						// Accepting the dialog marks the form Dirty and refreshes the capture,
						// using the dialog's preview when it holds the latest capture.
						CaptureCamera(cameraIndex, colorForm.PreviewImage);
					}
					else
					{
						CaptureCamera(cameraIndex, null);
					}
				}
				else
				{
					// Cancelling restores the camera's colours on the device from the values saved
					// in the config file.
					ResetCameraColor(cameraIndex);
				}
				if (colorForm != null)
				{
					colorForm.Dispose();
				}
			}
		}
	}
}
