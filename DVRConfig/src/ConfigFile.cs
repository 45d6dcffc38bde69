using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using StackLtd.Framework;
using DataPro = StackLtd.Framework.DataPro;
using UnitsOfMeasure = StackLtd.Framework.UnitsOfMeasure;

namespace DVRConfig
{
    [Serializable]
    partial class ConfigFile
    {
        public NameValueCollection Params;						// The actual config file
        public DataPro.DefinitionFile DefFile;                 // CAN Channel definitions
        public string SerialNumber;
        public string CurrentSerialNumber;

        [NonSerialized]
        StringCollection Lines;									// A local copy of the config file text
        [NonSerialized]
        NameValueCollection Current;                            // A local copy of the config file text
        [NonSerialized]
        private Dictionary<string, UInt16> SampleRateDefaults;	// Default sample rates

        // C'Tor
        public ConfigFile()            
        {
            Params = new NameValueCollection();
            DefFile = new DataPro.DefinitionFile();
            Lines = new StringCollection();
            Current = new NameValueCollection();
            SampleRateDefaults = new Dictionary<string, UInt16>();

            SerialNumber = string.Empty;
            CurrentSerialNumber = string.Empty;
            LoadDefaultSampleRates();

            DefFile.CreateDefault();
        }

        public bool IsModified 
        { 
            get 
            {
                // A smarter way to do this should be used. 
                // For now, both collections (although sorted alphabetically) should
                // contain the same content.
                if(Params.Count == Current.Count && SerialNumber.Equals(CurrentSerialNumber)) 
                {
                    // Keys come from Current and values are compared against Params, so a key
                    // present only in Params is caught by the count check, not by this loop.
                    // Comparing a value to a missing Params key (null) counts as modified.
                    for(int i = 0; i < Current.Count; i++)
                        if(Current[i].CompareTo(Params[Current.GetKey(i)]) != 0)
                            return true;
                    return false;
                }
                return true;
            } 
        }

        // Parse the Config file
        void Load()
        {
            foreach(string l in Lines)
            {
                string line = l.TrimStart(' ');
                if (line.Length > 0)
                {
                    // Only lines whose first non-space character is '#' are comments; a '#' later
                    // in a line is part of the value.
                    if (line[0] != '#')
                    {
                        const string Separator = "=";
                        // Splitting into at most two parts keeps any further '=' inside the value.
                        string[] pair = line.Split(Separator.ToCharArray(), 2);
                        if (pair.Length == 2)
                        {
                            // NameValueCollection.Add appends to an existing key, so a key
                            // repeated in the file yields a comma-joined value.
                            Params.Add(pair[0].Trim(), pair[1].Trim());
                            Current.Add(pair[0].Trim(), pair[1].Trim());
                        }
                    }
                }
            }
        }

       // Load Config file directly from a string array array
        public void Load(string[] lines)
        {
            Lines.Clear();
            Params.Clear();
            Current.Clear();

            Lines.AddRange(lines);
            Load();
        }

        // Load and parse the Config file from the DVR
        public bool Load(string DriveName)
        {
            const string fileName = "mpeg2_stack_cfg.txt";

            string configFile = Path.Combine(DriveName, fileName);

            if(!File.Exists(configFile))
                return false;

            Lines.Clear();
            Params.Clear();
            Current.Clear();

            bool success = false;
            
            try
            {
                // The file is read as ASCII; bytes outside that range become '?', and the same
                // encoding is used when writing.
                Lines.AddRange(File.ReadAllLines(configFile, new ASCIIEncoding()));
                Load();
                success = true;
            }
            catch(Exception e)
            {
                MessageBox.Show(
                    string.Format("Failed to load configuration!" + "\n\n{0}", e.Message), "Load Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return success;
        }

        // Update the parameter list of configuration items
        public void Save(ref string[] lines)
        {
            StringCollection keysToAppend = new StringCollection();
			keysToAppend.AddRange(Params.AllKeys);

			// Process existing configuration lines
			for(int i = Lines.Count - 1; i >= 0; i--)
			{
				// Unlike the parse step, leading spaces are not trimmed here, so an indented
				// comment line is treated as a key line if it contains '='.
				if(
					Lines[i].Length == 0
					|| Lines[i][0] == '#'
					)
					continue;

				int pos = Lines[i].IndexOf("=");
				if(pos <= -1)
					continue;

				string prefix = Lines[i].Substring(0, pos);
				string key = prefix.Trim();
				if(string.IsNullOrEmpty(key))
					continue;

				string val = Params[key];
				// A key whose value is null or empty in Params removes its line from the file
				// rather than writing an empty value. Comment lines and lines without '=' are kept
				// unchanged.
				if(!string.IsNullOrEmpty(val))
				{	// Update this line with submitted values
					// The text before '=' is kept as written, so original spacing around the key
					// is preserved; the value is always rewritten after "= ".
					Lines[i] = prefix + "= " + val;
                    Current[key] = val;
					// This key has been used
					keysToAppend.Remove(key);
				}
				else
				{	// Delete the line
					Lines.RemoveAt(i);
                    Current.Remove(key);
				}
			}

			// If there are new lines to be written that weren't in the config file, add them
			if(keysToAppend.Count > 0)
			{
				// Keys still in keysToAppend were not matched by any existing line and are appended
				// in Params key order. A key already present on an earlier line is only updated on
				// that line.
				foreach(string key in keysToAppend)
				{
					string val = Params[key];
					if(val != null)
					{	// A new line to follow the existing pattern
						string data = key + " = " + val;
						Lines.Add(data);
                        Current[key] = val;
					}
				}
			}

			// When no lines remain, the caller's array is left untouched rather than set to empty.
			if(Lines.Count > 0)
			{	// Return the result
				lines = new string[Lines.Count];
				Lines.CopyTo(lines, 0);
			}

			// Saving the config also persists the per-user sample rate defaults, even if nothing
			// else changed.
			SaveDefaultSampleRates();
        }

        // Save the config file to the DVR
        public bool Save(string DriveName)
        {
			const string fileName = "mpeg2_stack_cfg.txt";

			string configFile = Path.Combine(DriveName, fileName);

			// Only an existing file is overwritten; a drive without the config file is reported as
			// failure instead of creating one.
			if(!File.Exists(configFile))
				return false;

			bool success = false;
            try
            {                
                // The writer is opened before Save(ref) runs, so the file is already truncated if
                // building the lines throws. Lines use "\n" endings regardless of platform.
                // It is closed on every path, so a failed write leaves no handle on the file.
                using (StreamWriter file = new StreamWriter(configFile, false, new ASCIIEncoding()))
                {
                    file.NewLine = "\n";

					// Commit new values to the config file lines formerly loaded
                    string[] lines = null;
					Save(ref lines);
					foreach(string l in Lines)
						file.WriteLine(l);			

                    // Flush the buffer and close the file
					file.Flush();
					file.Close();
                }

                // We were successful
                success = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(
                    string.Format("Failed to save configuration!" + "\n\n{0}", e.Message), "Save Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return success;
        }
		
        // Check to see if a config file is present
        public bool IsConfigPresent(string DriveName)
        {
            const string fileName = "mpeg2_stack_cfg.txt";

            if(!File.Exists(Path.Combine(DriveName, fileName)))
                return false;

            return true;
        }


        // Retrieve a parameter
        public bool GetParam(string Key, ref UInt32 Value, UInt32 Default)
        {
            string value = Params[Key];
            bool success = true;
            UInt32 v;
            // Any empty, non-numeric or out-of-range value falls back to Default and returns
            // false, so callers can tell a real value from a fallback.
            if (!string.IsNullOrEmpty(value) && UInt32.TryParse(value, out v))
                Value = v;
            else
            {
                Value = Default;
                success = false;
            }

            return success;
        }

        public bool GetParam(string Key, ref UInt16 Value, UInt16 Default)
        {
            string value = Params[Key];
            bool success = true;
            UInt16 v;
            if (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out v))
                Value = v;
            else
            {
                Value = Default;
                success = false;
            }

            return success;
        }

        // Get GFX Parameters
        public void GetGFXParams(ref GFXParamList @params)
        {
            const string KEY1 = "sk_gfx_param_cnt";
            const string KEY2 = "sk_gfx_param_";
            const string KEY3 = "pc_gfx_param_link_";           // Used to link channels, such as gear ratio


            // Determine the maximum number of GFX parameters, continuing if required
            string value = Params[KEY1];
            UInt16 count;
            // A missing, unparseable or zero count leaves @params untouched, so callers passing
            // null get null back.
            if (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out count) && count != 0)
            {
                @params = new GFXParamList();

                // Parse parameters
                for (int i = 0; i < count; i++)
                {
                    // Get the config parameter
                    string key = string.Format("{0}{1}", KEY2, i);
                    string second = null;
                    string first = Params[key];

                    string key2 = string.Format("{0}{1}", KEY3, i);
                    string linkText = Params[key2];
                    if (!string.IsNullOrEmpty(linkText))
                    {
                        UInt16 index;
                        if (UInt16.TryParse(linkText, out index))
                        {
                            // A parameter linked to an earlier one has already been
                            // read in as its complement, otherwise read the complement now
                            key2 = string.Format("{0}{1}", KEY2, index);
                            // The lower-indexed half of a linked pair reads both parts, so the
                            // higher-indexed half is skipped here to avoid adding the pair twice.
                            // A link pointing to itself or to a later index reads that entry as
                            // the complement.
                            if (index < i)
                                continue;
                            second = Params[key2];
                        }
                    }

                    // Convert it into a useful format
                    GFXParamEx g = new GFXParamEx(first, second);
                    if (g.Valid)
                    {
                        // Store it in a list, in file order
                        @params.Add(g);
                    }

                }
            }
        }

        // Set the GFX Parameters
        public void SetGFXParams(GFXParamList plist)
        {
            // Remove existing GFX parameters
            const string KEY = "sk_gfx_param_";
            const string KEY3 = "pc_gfx_param_link_";      // Used to link channels, such as gear ratio

            // Keys are copied first because removing entries while enumerating the live collection
            // would break iteration.
            string[] keys = Params.AllKeys;
            foreach (string key in keys)
            {
                if (key.StartsWith(KEY) || key.StartsWith(KEY3))
                    Params.Remove(key);
            }

            // Break each parameter into its elements
            int j = -2;           // Index of the parameter before the current one
            int param = -1;                // Running parameter count
            string first = null;
            string second = null;

            // Add the new ones
            foreach (GFXParamEx p in plist)
            {
                string line;

                // RescaleDefinition runs before Split so the written text reflects any scaling
                // change.
                RescaleDefinition(p);
                p.Split(ref first, ref second);

                if (!string.IsNullOrEmpty(first))
                {
                    param++;
                    j++;
                    line = string.Format("{0}{1}", KEY, param);
                    Params[line] = first;
                }

                if (!string.IsNullOrEmpty(second))
                {
                    param++;
                    j++;
                    line = string.Format("{0}{1}", KEY, param);
                    Params[line] = second;
                }

                // Link both parts of the pair to each other
                if (!string.IsNullOrEmpty(first) && !string.IsNullOrEmpty(second))
                {
                    line = string.Format("{0}{1}", KEY3, j);
                    // The two halves of a pair link to each other by index. Example: a pair
                    // written as params 3 and 4 gives pc_gfx_param_link_3 = 4 and
                    // pc_gfx_param_link_4 = 3. j trails param by one only after both halves were
                    // written, so j is the first half's index here.
                    UInt16 index = (ushort)param;
                    Params[line] = index.ToString();

                    line = string.Format("{0}{1}", KEY3, param);
                    UInt16 index2 = (ushort)j;
                    Params[line] = index2.ToString();
                }
            }

            // Update count
            if (param != -1)
            {
                Params["sk_gfx_param_cnt"] = (param + 1).ToString();
            }
        }


        // Find the last used GFX parameter
        public int LastGFXRowUsed()
        {
            const string KEY1 = "sk_gfx_param_cnt";
            const string KEY2 = "sk_gfx_param_";

            // Determine the maximum number of GFX parameters, continuing if required
            string value = Params[KEY1];
            UInt16 count;
            if (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out count) && count != 0)
            {
                int found = -1;

                // Parse parameters
                for (int i = 0; i < count; i++)
                {
                    // Get the config parameter
                    string key = string.Format("{0}{1}", KEY2, i);
                    string setting = Params[key];

                    // Convert it into a useful format
                    UInt16 row = new GFXParam(setting).X;
                    // A missing parameter still goes through GFXParam, so the result depends on
                    // how it handles null; -1 is returned only when the count is absent or zero.
                    if (row > found)
                        found = row;
                }
                return found;
            }
            return -1;
        }

        public string CurrentParam(string key)
        {
            return Current[key];
        }

        public bool IsGFXParamUsed(string type)
        {
            GFXParamList gx = null;
            GetGFXParams(ref gx);
            if (gx == null)
                return false;

            foreach (GFXParamEx p in gx)
            {
                if (p.Info.IsCategory(type))
                    return true;
            }
            return false;
        }

        // Remove a gfx parameter of this type
        public void RemoveGFXParams(string type)
        {
            GFXParamList plist = null;

            // Get current gfx params
            GetGFXParams(ref plist);
            if (plist != null)
            {
                for (int i = plist.Count - 1; i >= 0; i--)
                {
                    if(plist[i].Info.IsCategory(type))
                        plist.RemoveAt(i);
                }

                // Save it
                SetGFXParams(plist);
            }
        }

		// Load CAN channels
		public bool LoadCANChannels(string sourceFile, bool ecu)
		{
			bool success = false;
			try
			{
				using (StreamReader reader = new StreamReader(sourceFile))
					success = LoadCANChannels(reader, ecu);
			}
			catch(System.IO.IOException)
			{
			}
			return success;
		}

		public bool LoadCANChannels(System.IO.StreamReader reader, bool ecu)
		{
			if(ecu)
			{
				DataPro.GatewayFile gfile = new DataPro.GatewayFile();
                if (gfile.Read(reader) && gfile.Validate() == (int)DataPro.GatewayFile.Error.Error_None)
					reader.BaseStream.Seek(0, SeekOrigin.Begin);
				else
					return false;
			}
			if(!DefFile.Read(reader))
				return false;

			if(ecu)
			{
                DataPro.GatewayFile.RemoveBlanks(DefFile.CanMessages);
                DataPro.GatewayFile.RecursiveSort(DefFile.CanMessages);
			}
			ImportCANChannels();
			return true;
		}

		// Save CAN channels
		public bool SaveCANChannels(StreamWriter writer)
		{
			if(DefFile != null && !DefFile.IsDefault)
			{
				writer.NewLine = "\n";
				return DefFile.Write(writer, true);
			}
			return false;
		}

        // Load all receivable CAN and ADXL channels into GFX parameter Info
        public void ImportCANChannels()
        {
            // Remove prior entries before adding new ones
            GFXParamInfoCollection.RemoveChannels("CAN Bus Channels");

            if (DefFile.IsEmpty)
                DefFile.CreateDefault();

            GFXParamInfo g = null;

            // Force remove CMS wheel speed when more than one wheel speed scaling exists
            if (DefFile.GetScalingNames("WSPD").Count > 1)
            {
                // Only the WSPD-CMS scaling is dropped, and only when more than one WSPD scaling
                // exists.
                DataPro.ScalingItem cmsScaling = DefFile.Scalings["WSPD-CMS"];
                if(cmsScaling != null)
                    DefFile.Scalings.Remove(cmsScaling);
            }

            foreach (DataPro.BaseItem item in DefFile.Channels)
            {

                if(item.GetType() == typeof(DataPro.ChannelItem)) 
                {
                    // Exclude self-generated internal channels
                    if(item.Name.StartsWith("<D") && item.Name.EndsWith(">"))
                        continue;

                    // Existing entries keep their earlier info; only names not yet in the shared
                    // collection are added.
                    if(!GFXParamInfoCollection.Items.TryGetValue(item.Name, out g))
                    {
                        DataPro.ScalingItem s = DefFile.GetScaling(item.Name);
                        if(s != null)
                        {
                            // Clone it so we can make local adjustments and not mess with what came out of the defintion object.
                            s = (DataPro.ScalingItem)s.Clone();
                            GFXParamInfoCollection.Items.Add(item.Name, new GFXParamInfo((DataPro.ChannelItem)item, s));
                        }
                    }
                }
            }
        }


        // Obtain Metadata Channels
        public void GetMetaChannels(MetaChannelList list)
        {
            const string key_cnt = "sk_can_meta_channel_cnt";
            const string key = "sk_can_meta_channel_{0}";

            // Determine the maximum number of GFX parameters, continuing if required
            string value = Params[key_cnt];
            // A missing or bad count means no recorded channels, but every available channel is
            // still listed with a default rate.
            ushort cnt = (!string.IsNullOrEmpty(value) && ushort.TryParse(value, out cnt)) ? cnt : (ushort)0;

            // Clear current list
            list.Clear();

            // Parse current setting
            MetaChannelList parsed = new MetaChannelList();
            for (int i = 0; i < cnt; i++)
            {
                string skKey = string.Format(key, i);
                string skSetting = Params[skKey];

                MetaChannel channel = new MetaChannel();
                if (channel.Parse(skSetting))
                    parsed.Add(channel);
            }

            // Find & Sort through all possible channels
            StringCollection all = null;
            int channelCount = GetChannelList(ref all, false);
            for (int i = 0; i < channelCount; i++)
            {
                string name = all[i];

                MetaChannel channel = parsed.FindChannel(name);
                if (channel == null)
                {
                    // Determine a sample rate
                    ushort sampleRate = 0;
                    if(SampleRateDefaults.TryGetValue(name, out sampleRate))
                    {
                        // Channels not recorded yet take the user's last rate for that name, else
                        // 10.
                        channel = new MetaChannel(name, sampleRate, false);  // Not previously recorded (default 10)
                    }
                    else
                    {
                        channel = new MetaChannel(name, 10, false);  // Not previously recorded (default 10)
                    }
                }

                // Add it to the list for evaluation
                list.Add(channel);
            }
        }

        // Set Metadata Channels
        public void SetMetaChannels(MetaChannelList list)
        {
            const string KEY = "sk_can_meta_channel_";

            // Clear current for adding back all others (for now)
            string[] keys = Params.AllKeys;
            foreach (string key in keys)
            {
                if (key.StartsWith(KEY))
                    Params.Remove(key);
            }

            // Order list by channel name
            List<MetaChannel> sorted = new List<MetaChannel>(list);
            sorted.Sort(new ConfigObjectList<MetaChannel>.ConfigObjectComparer("ChName", ListSortDirection.Ascending));

            // re-add
            int param = -1;
            foreach (MetaChannel p in sorted)
            {
                // The sample rate is remembered for every listed channel, recorded or not, and
                // written to disk on the next config save.
                SampleRateDefaults[p.ChName] = p.SampleRate;

                if (p.Recorded)
                {
                    // Set it
                    string line = p.ToString();
                    if (!string.IsNullOrEmpty(line))
                    {
                        param++;
                        line = string.Format("{0}{1}", KEY, param);
                        Params[line] = p.ToString();
                    }

                    // Modify the Scaling (max/min)
                    GFXParamInfo info = p.Info;
                    if (info != null)
                    {
                        // Fixed default parameter, do not save scaling overrides to meta configuration. Leave default scaling.
                        ushort chanNo = info.ChanNo;
                        // Channel numbers 100 to 355 keep their default scaling; only others have
                        // their scaling copied into the definition file, replacing any of the same
                        // name.
                        byte adxlMeta = ((chanNo >= 100) && (chanNo < 356)) ? (byte)1 : (byte)0;

						if (adxlMeta == 0)
						{
							// New Scaling
							DataPro.ScalingItem s = info.Scaling;

							// Replace it
							if (s != null)
							{
								DataPro.ScalingItem olds = DefFile.Scalings[s.Name];
								if (olds != null)
									DefFile.Scalings.Remove(olds);

								DefFile.Scalings.Add(s);
							}
						}
                    }
                }
            }

            // refigure count and save
            Params["sk_can_meta_channel_cnt"] = (param + 1).ToString();
        }

        // Get the wheel circumference as (feet, inches, etc)
        public bool GetWheelCircumference(ref float circum, ref string units)
        {
            // Make sure we are loaded
            if (DefFile == null)
                return false;

            // Get the wheel speed scaling
            string curr = Params["pc_can_source"];
            // The wheel circumference only applies when a CAN source other than "Configurable" is
            // set; otherwise false is returned and the outputs are untouched.
            if (!string.IsNullOrEmpty(curr) && !curr.Equals("Configurable"))
            {
                DataPro.ScalingItem s = DefFile.GetScaling("WSPD");
                if (s == null)
                    return false;

                // Anything recent should parse just fine
                UnitsOfMeasure.UnitType t = s.GetWheelCircumferenceUnits();

                // Get the circumference (parse it from what we inputed instead of reversing)
                curr = Params["pc_wheel_circ"];
                // The user's last entered figure is preferred over the value derived from the
                // scaling, which avoids rounding from reversing the conversion.
                if(string.IsNullOrEmpty(curr) || !float.TryParse(curr, out circum))
                    circum = s.GetWheelCircumference();

                // Return the unit string matching the enumeration
                return UnitsOfMeasure.Units.GetUnitString(t, out units);
            }
            return false;
        }

        // Store the user input wheel circumference
        public void SetWheelCircumference(float circum)
        {
            // Make sure we are loaded
            if (DefFile == null)
                return;

            // Get the wheel speed scaling
            string curr = Params["pc_can_source"];
            if (!string.IsNullOrEmpty(curr) && !curr.Equals("Configurable"))
            {
                DataPro.ScalingItem s = DefFile.GetScaling("WSPD");
                if (s == null)
                    return;

                // Reconstruct it
                s.SetWheelCircumference(circum);

                // Save the current figure entered
                Params["pc_wheel_circ"] = circum.ToString();
            }
        }

        // Get the current value, not the potentially edited (queued in the collection)
        public string CurrentValue(string key)
        {
            return Current[key];
        }

        // Re-sync a list with the available channels
        public void RefreshMetaChannels(MetaChannelList list, bool can, bool adxl, bool gps, bool ethernet)
        {
            // Get the channel list and add items which are missing.
            StringCollection channels = null;
            int channelCount = GetChannelList(ref channels, can, adxl, gps, ethernet, false);
            for (int i = 0; i < channelCount; i++)
            {
                string name = channels[i];
                if (list.FindChannel(name) == null)
                {
                    // Determine a sample rate
                    ushort sampleRate = 0;
                    if (SampleRateDefaults.TryGetValue(name, out sampleRate))
                    {
                        list.Add(new MetaChannel(name, sampleRate, false));  // Not previously recorded (default 10)
                    }
                    else
                    {
                        list.Add(new MetaChannel(name, 10, false));  // Not previously recorded (default 10)
                    }
                }                    
            }

            // Delete ones that have vanished
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Channels no longer available are removed from the list even if recorded.
                if (!channels.Contains(list[i].ChName))
                    list.RemoveAt(i);
            }
        }

        // Clear all CAN channels from def file
        public void ClearCANChannels()
        {
            GFXParamInfoCollection.RemoveChannels("CAN Bus Channels");
            DefFile.CreateDefault();
        }

		public void Import(NameValueCollection newParams, DataPro.DefinitionFile newDefFile)
		{
            // Version, batch and id values identify the connected recorder, so they are carried
            // over from the old parameters rather than imported.
            string dvrVersion = Params["sk_dvr_sw_version"];
			string batch = Params["sk_dvr_batch_number"];
			string config = Params["sk_config_sw_version"];
			string id0 = Params["sk_id_0"];
			string id1 = Params["sk_id_1"];
			string id2 = Params["sk_id_2"];

			Params = newParams;
            if (!string.IsNullOrEmpty(dvrVersion))
                Params["sk_dvr_sw_version"] = dvrVersion;
			if(!string.IsNullOrEmpty(batch))
				Params["sk_dvr_batch_number"] = batch;
			if(!string.IsNullOrEmpty(config))
				Params["sk_config_sw_version"] = config;
			if(!string.IsNullOrEmpty(id0))
				Params["sk_id_0"] = id0;
			if(!string.IsNullOrEmpty(id1))
				Params["sk_id_1"] = id1;
			if(!string.IsNullOrEmpty(id2))
				Params["sk_id_2"] = id2;

            // In offline mode the imported set becomes the baseline, so it is not reported as
            // modified.
            if (Globals.Mode.Equals(OperationModes.Offline))
                Current = new NameValueCollection(Params);

			if(newDefFile != null)
			{
				if(Globals.Mode.Equals(OperationModes.Offline))
				{
					// Offline, the imported definitions go to the local dvr.def file instead of
					// replacing the one in memory.
					string defName = Globals.GetDataPath("dvr.def", true);
					newDefFile.Write(defName, true);
				}
				else
				{
					this.DefFile = newDefFile;
				}
			}
		}

        // Load the config params into the alarm structure
        public void GetAlarms(AlarmList list)
        {
            const string KEY_CNT = "sk_alarm_cnt";
            const string KEY = "sk_alarm_{0}";

            string value = Params[KEY_CNT];
            UInt16 val;
            UInt16 cnt = (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out val)) ? val : (ushort)0;

            list.Clear();

            StringCollection chlist = null;
            GetAlarmChannelList(ref chlist);

            // First fill out the entire collection
            StringCollection names = new StringCollection();
            for (int i = 0; i < cnt; i++)
            {
                string mKey = string.Format(KEY, i);
                string mVal = Params[mKey];

                Alarm a = new Alarm();
                if (a.Parse(mVal))
                {
                    // Store masked out channels which need to be refigured
                    names.Add(a.Name);  
 
                    // Decide what to populate the alarm with - see if the channel is still available for use
                    if (chlist.Contains(a.ChName))
                    {
                        list.Add(a);
                    }
                }
            }

            // Reset names of gates
            UInt16 itemCount = (UInt16)list.Count;
            for (int i = 0; i < itemCount; i++)
            {
                Alarm a = list[i];
                if (a.GateNo > -1)
                {
                    // A gate number beyond the parsed alarms clears the gate.
                    if (a.GateNo < names.Count)
                        a.GateName = names[a.GateNo];
                    else
                    {
                        a.GateName = string.Empty;
                        a.GateNo = -1;
                    }
                }
            }
        }

        public void SetAlarms(AlarmList list)
        {
            const string KEY = "sk_alarm_";

            // Clear current for adding back
            string[] keys = Params.AllKeys;
            foreach (string key in keys)
            {
                if (key.StartsWith(KEY))
                    Params.Remove(key);
            }

            // Sort array ascending before adding to params
            List<Alarm> sorted = new List<Alarm>(list);
            sorted.Sort(new ConfigObjectList<Alarm>.ConfigObjectComparer("Name", ListSortDirection.Ascending));

            // Number the gates by the places the alarms are written in
            foreach (Alarm a in sorted)
                if (!string.IsNullOrEmpty(a.GateName))
                    a.GateNo = (Int16)sorted.FindIndex(g => a.GateName.Equals(g.Name));

            // Actual param number
            int cntLast = sorted.Count;
            int param = -1;

            // Now add it back in, re-indexed
            for(int i = 0; i < cntLast; i++)
            {
                Alarm a = sorted[i];

                string line = a.ToString();
                if (!string.IsNullOrEmpty(line))
                {
                    param++;
                    line = string.Format("{0}{1}", KEY, param);
                    Params[line] = a.ToString();
                }
            }

            // refigure count and save
            Params["sk_alarm_cnt"] = (param + 1).ToString();
        }

        // Re-sync a list with the available channels (call at DVR connect to get rid of stale channels)
        public void RefreshAlarms(AlarmList list, bool can, bool adxl, bool gps, bool ethernet)
        {
            // Get the channel list
            StringCollection channels = null;
            GetChannelList(ref channels, can, adxl, gps, ethernet, true);
			// RECLEN (DVR) is always valid for alarms, so alarms on it are never removed here.
			channels.Add("RECLEN (DVR)");

            // loop
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Alarm a = list[i];
                string ch = a.ChName;

                // Delete ones that have vanished
                if (!channels.Contains(ch))
                    list.RemoveAt(i);
            }

            // Update the Gate numbers to their actual list positions
            list.SetGateNumbers();
        }

        // Obtain the channel list
        public int GetChannelList(ref StringCollection list, bool all)
        {
            const string keyADXL = "sk_adxl_enable";
            bool adxl = false;

            // Work out what's enabled
            string value = Params[keyADXL];
            UInt16 enADXL;
            // A feature counts as enabled only when its key is exactly 1 and the recorder version
            // supports it.
            if(!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out enADXL) && enADXL == 1 && Globals.VersionSupports(VersionFeature.ADXLMetadata))
                adxl = true;

            const string keyCAN = "sk_can_enable";
            bool can = false;

            // Work out what's enabled
            value = Params[keyCAN];
            UInt16 enCAN;
            if (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out enCAN) && enCAN == 1 && Globals.VersionSupports(VersionFeature.Metadata))
                can = true;

            const string keyGPS = "sk_gps_enable";
            bool gps = false;

            // Work out what's enabled
            value = Params[keyGPS];
            UInt16 enGPS;
            if (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out enGPS) && enGPS == 1 && Globals.VersionSupports(VersionFeature.GPSMetadata))
                gps = true;

			bool ethernet = Globals.VersionSupports(VersionFeature.Ethernet);

            return GetChannelList(ref list, can, adxl, gps, ethernet, all);
        }

		public int GetAlarmChannelList(ref StringCollection list)
		{
			GetChannelList(ref list, true);
			list.Add("RECLEN (DVR)");	// the ONE and only
			// These channels are not offered for alarms.
			string[] remove = { "SATSVIEW (DVR)", "GPSTIME (DVR)",
								  "GPSDATE (DVR)", "GPSTATUS (DVR)",
								  "MAGVAR (DVR)" };
			foreach(string name in remove)
				list.Remove(name);

			return list.Count;
		}

		// Ethernet Channels
		public void GetEthernetChannels(EthernetChannelList list)
		{
			const string keyCnt = "pc_ethernet_channel_cnt";
			const string key = "pc_ethernet_channel_{0}";

			// Determine the maximum number of Ethernet channels
			string value = Params[keyCnt];
			UInt16 cnt = (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out cnt)) ? cnt : (ushort)0;

			// Clear current list
			list.Clear();

			// Parse current setting
			for (int i = 0; i < cnt; i++)
			{
				string skKey = string.Format(key, i);
				string skSetting = Params[skKey];

				EthernetChannel channel = new EthernetChannel();
				if (channel.Parse(skSetting))
				{
					// Channels are keyed by ID, so duplicate IDs in the file are handled by the
					// list's Add.
					list.Add(channel.ID, channel);
				}
			}
		}

		public void SetEthernetChannels(EthernetChannelList list)
		{
			const string key = "pc_ethernet_channel_";

			// Clear current for adding back all others (for now)
			string[] keys = Params.AllKeys;
			foreach (string k in keys)
			{
				if (k.StartsWith(key))
					Params.Remove(k);
			}

			// re-add
			int param = -1;
			foreach (EthernetChannel c in list.Values)
			{
				// Set it
				string setting = c.ToString();
				if (!string.IsNullOrEmpty(setting))
				{
					param++;
					string line = string.Format("{0}{1}", key, param);
					Params[line] = setting;
				}
			}

			// refigure count and save
			if (param != -1)
			{
				Params["pc_ethernet_channel_cnt"] = (param + 1).ToString();
			}
		}

		public void LoadEthernetChannels(EthernetChannelList list)
		{
			// Remove prior entries before adding new ones
			GFXParamInfoCollection.RemoveChannels("Ethernet");

			// Dummy
			GFXParamInfo g = null;
			if (Globals.VersionSupports(VersionFeature.Ethernet))
			{
				// Get Ethernet channels
				if (list == null)
				{
					list = new EthernetChannelList();
					GetEthernetChannels(list);
				}

				foreach (EthernetChannel e in list.Values)
				{
					if (e.Enabled)
					{
						if (!GFXParamInfoCollection.Items.TryGetValue(e.ChName, out g))
						{
							GFXParamInfoCollection.Items.Add(e.ChName, new GFXParamInfo(e.ID, e.ChName, e.Width));
						}
					}
				}
			}
		}

        // Is a specific CAN channel in use 
        public bool ChannelUsed(string chName)
        {
            // GFX used?
            GFXParamList l = new GFXParamList();
            GetGFXParams(ref l);
            if (l.ChannelUsed(chName))
                return true;

            // Alarm channel used?
            AlarmList al = new AlarmList();
            GetAlarms(al);
            if (al.ChannelUsed(chName))
                return true;

            // Meta channel used?
            MetaChannelList ml = new MetaChannelList();
            GetMetaChannels(ml);
            if (ml.ChannelUsed(chName))
                return true;

            return false;
        }

		public void SyncEthernetChannels(EthernetChannelList list)
		{
			// Remove GFX parameters for anything that changed to off
			GFXParamList plist = null;
			GetGFXParams(ref plist);
			if (plist != null)
			{
				for (int i = plist.Count - 1; i >= 0; i--)
				{
					if (plist[i].Info.IsCategory("Ethernet"))
					{
						// If an ethernet channel & if disabled
						if(!list.ChannelUsed(plist[i].Chan))
							plist.RemoveAt(i);
					}
				}

				// Save it
				SetGFXParams(plist);
			}

			// Reload Ethernet channels into data structure
			LoadEthernetChannels(list);
		}

        // Load Lap Marker Channel List (only need incoming channel types since marking happens when pulses come in)
        public int GetLapMarkerChannelList(ref StringCollection list)
        {
            return GetChannelList(ref list, true, false, false, false, false);
        }


        public enum LapMarkerSetting { CanbusChannel = 2, RecordSwitch = 1, Disabled = 0}

        // Get the Lap Marker setting
        public LapMarkerSetting GetLapMarkerSetting(ref string chName)
        {
            if (!Globals.VersionSupports(VersionFeature.LapMarker))
                return LapMarkerSetting.Disabled;

            const string LAPMARKER_PARAM = "sk_lapmarker_channel";
            
            // Get setting
            string value = Params[LAPMARKER_PARAM];
            UInt16 val;
            if (!string.IsNullOrEmpty(value) && UInt16.TryParse(value, out val))
            {
                // Its a canbus channel
                if (val >= 100 && val < 356)
                {
                    GFXParamInfo info = GFXParamInfoCollection.Find(val);
                    if (info != null)
                        chName = info.Name;

                    return LapMarkerSetting.CanbusChannel;
                }

                // It uses the record button
                else if (val == (UInt16)UTIL_CHID_ENUM.UTIL_CHID__RECORD_SWITCH)
                {
                    return LapMarkerSetting.RecordSwitch;
                }
            }

            return LapMarkerSetting.Disabled;
        }

        public void SetLapMarkerSetting(LapMarkerSetting newValue, string chName)
        {
            GFXParamInfo info = null;
            const string LAPMARKER_PARAM = "sk_lapmarker_channel";

            // Unsupported versions must not carry the key at all.
            if (!Globals.VersionSupports(VersionFeature.LapMarker))
            {
                Params.Remove(LAPMARKER_PARAM);
                return;
            }

            switch (newValue)
            {
                case LapMarkerSetting.Disabled:
                    Params[LAPMARKER_PARAM] = 0.ToString();
                    break;
                case LapMarkerSetting.RecordSwitch:
                    UInt16 rswitch = (UInt16)UTIL_CHID_ENUM.UTIL_CHID__RECORD_SWITCH;
                    Params[LAPMARKER_PARAM] = rswitch.ToString();
                    break;

                case LapMarkerSetting.CanbusChannel:
                    // An unknown or empty channel name leaves the stored setting unchanged.
                    if (!string.IsNullOrEmpty(chName) && GFXParamInfoCollection.Items.TryGetValue(chName, out info))
                    {
                        UInt16 val = info.ChanNo;
                        Params[LAPMARKER_PARAM] = val.ToString();
                    }
                    break;

                default:
                    System.Diagnostics.Trace.Assert(false);
                    break;
            }
        }

        // Stores the default sample rate
        UInt16 GetDefaultSampleRate(string chName)
        {
            UInt16 retVal = 0;
            if (SampleRateDefaults.TryGetValue(chName, out retVal))
                return retVal;

            return 10;
        }

        // This function loads the metadata to a file for recalling on next startup
        [MethodImpl(MethodImplOptions.Synchronized)]  // Locks for single threaded usage
        void LoadDefaultSampleRates()
        {
            FileStream fs = null;
            try
            {
                // Read the file from disk
                fs = new FileStream(GetDefaultSampleRateFileName(), FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader reader = new BinaryReader(fs, Encoding.UTF8);
                // The format is a count, then for each entry a length-prefixed UTF-8 name and a
                // 16-bit rate. Any read failure, including a missing file, keeps the empty
                // defaults.
                int count = reader.ReadInt32();
                Dictionary<string, ushort> rates = new Dictionary<string, ushort>();
                for (int i = 0; i < count; i++)
                {
                    string name = reader.ReadString();
                    rates[name] = reader.ReadUInt16();
                }
                // Assigned only after a full read, so a truncated file leaves no partial set.
                SampleRateDefaults = rates;
            }
            catch (Exception e)
            {
                ApplicationLog.WriteError(e);
                // Launch blank
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]  // Locks for single threaded usage
        void SaveDefaultSampleRates()
        {
            FileStream fs = null;
            try
            {
                // Write the file to disk
                fs = new FileStream(GetDefaultSampleRateFileName(), FileMode.Create, FileAccess.Write, FileShare.None);
                BinaryWriter writer = new BinaryWriter(fs, Encoding.UTF8);
                writer.Write(SampleRateDefaults.Count);
                foreach (KeyValuePair<string, ushort> rate in SampleRateDefaults)
                {
                    writer.Write(rate.Key);
                    writer.Write(rate.Value);
                }
                writer.Flush();
            }
            catch (Exception)
            {
                // Don't fail on file permission or folder errors
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

        }

        string GetDefaultSampleRateFileName()
        {
            // The path is per user and per application version, as given by
            // Application.UserAppDataPath.
            return Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "rate_defaults");
        }

        // Names of the channels of the enabled sources, added to list (created when null).
        // Without all, channels that have no scaling (text values such as MAGVAR) are left out,
        // Ethernet channels excepted.
        public int GetChannelList(ref StringCollection list, bool can, bool adxl, bool gps, bool ethernet, bool all)
        {
            if (list == null)
                list = new StringCollection();
            foreach (GFXParamInfo info in GFXParamInfoCollection.Items.Values)
            {
                bool enabled = (can && info.IsCategory("CAN Bus Channels")) || (adxl && info.IsCategory("G Sensors (DVR)"))
                    || (gps && info.IsCategory("GPS Receiver (DVR)")) || (ethernet && info.IsCategory("Ethernet"));
                if (enabled && (all || info.Scaling != null || info.IsCategory("Ethernet")))
                    list.Add(info.Name);
            }
            return list.Count;
        }

        // An overlay item of a CAN channel stores the chosen UnitType in Unit. When it differs
        // from the scaling's unit, a rescaled copy of the scaling goes into the definition file
        // (replacing one of the same name) and the item names it.
        void RescaleDefinition(GFXParamEx p)
        {
            GFXParamInfo info;
            if (!GFXParamInfoCollection.Items.TryGetValue(p.Chan, out info) || info.UnitList == null || info.Scaling == null)
                return;
            UnitsOfMeasure.UnitType target = (UnitsOfMeasure.UnitType)p.Unit;
            if (info.Scaling.Units.GetUnitType() == target || !info.Scaling.Units.CanConvert(target))
                return;

            DataPro.ScalingItem s = (DataPro.ScalingItem)info.Scaling.Clone();
            s.Rescale(target);
            p.ScalingName = s.AssembleScalingName();
            DataPro.ScalingItem olds = DefFile.Scalings[s.Name];
            if (olds != null)
                DefFile.Scalings.Remove(olds);
            DefFile.Scalings.Add(s);
        }
    }

}
