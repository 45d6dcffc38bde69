/*
 * Rebuilds the feature list box from the feature flags that Globals.Features reports, and does
 * nothing in offline mode.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DVRConfig
{
	public partial class Form1 : System.Windows.Forms.Form
	{
      private void DisplayEnabledFeatures()
      {
         // In offline mode the list is not cleared, so it keeps whatever entries it last showed.
         if(!Globals.Mode.Equals(OperationModes.Offline))
         {
            // Redrawing is suspended for the Clear and every Add below, and resumes only when
            // EndUpdate runs at the end.
            uxFeatureList.BeginUpdate();
            uxFeatureList.Items.Clear();

            // The GPS flags are tested highest rate first, so if both are set only "20Hz GPS" is
            // listed.
            if(Globals.Features(Globals.FEATURE_FLAG_GPS_20HZ))
               uxFeatureList.Items.Add("20Hz GPS");
            else if(Globals.Features(Globals.FEATURE_FLAG_GPS_5HZ))
               uxFeatureList.Items.Add("5Hz GPS");  
           
            // Each of these flags is independent and adds its own entry, in this fixed order.
            if(Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE))
               uxFeatureList.Items.Add("CAN Bus Support");  

            if(Globals.Features(Globals.FEATURE_FLAG_1MS_RTC))
               uxFeatureList.Items.Add("1ms Real Time Clock");  

            if(Globals.Features(Globals.FEATURE_FLAG_CAN_PTS))
               uxFeatureList.Items.Add("CAN PTS Support");

            if(Globals.Features(Globals.FEATURE_FLAG_CAN_OVERLAY))
               uxFeatureList.Items.Add("Video Overlay For CAN Data");
            
            // Tiers are checked largest first, so only one is shown; for example, with the 64 and
            // 14 flags both set the list shows "64 Channel Data Recorder".
            if(Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_256))
               uxFeatureList.Items.Add("256 Channel Data Recorder");  
            else if(Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_128))
               uxFeatureList.Items.Add("128 Channel Data Recorder");  
            else if(Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_64))
               uxFeatureList.Items.Add("64 Channel Data Recorder");  
            else if(Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_45))
               uxFeatureList.Items.Add("45 Channel Data Recorder");
            else if(Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_34))
               uxFeatureList.Items.Add("34 Channel Data Recorder");
            else if(Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_24))
               uxFeatureList.Items.Add("24 Channel Data Recorder");
            else if(Globals.Features(Globals.FEATURE_FLAG_CAN_METADATA_14))
               uxFeatureList.Items.Add("14 Channel Data Recorder");
            
            if(Globals.Features(Globals.FEATURE_FLAG_CAN_ECU))
               uxFeatureList.Items.Add("CAN ECU Support");

            uxFeatureList.EndUpdate();
         }
      }
	}
}
