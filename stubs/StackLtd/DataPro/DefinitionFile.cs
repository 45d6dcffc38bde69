// Stand-in for the maker's StackLtd library (not available): the recorder's CAN channel definition
// file (dvr.def, the *.DEF source files). Line grammar (this stand-in's design):
//   ; comment
//   SCALING <NAME>[-<UNIT>] <METHOD> ...                 (see ScalingItem)
//   MESSAGE <CAN id, hex> <length in bytes>
//   CHANNEL <number> <name> <start bit> <bits> <scaling name>
// A CHANNEL belongs to the MESSAGE above it; CHANNEL lines before the first MESSAGE are the
// recorder's own channels. GATEWAY lines (header of *.master files, see GatewayFile) are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace StackLtd.Framework.DataPro
{
    [Serializable]
    public class BaseItem
    {
        public string Name { get; set; }
    }

    [Serializable]
    public class ChannelItem : BaseItem
    {
        public int ChannelNumber { get; set; }
        public int StartBit { get; set; }
        public int Bits { get; set; }
        public string ScalingName { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "CHANNEL {0} {1} {2} {3} {4}", ChannelNumber, Name, StartBit, Bits, ScalingName);
        }
    }

    [Serializable]
    public class CanMessage
    {
        public uint Id { get; set; }
        public int Length { get; set; }
        public List<ChannelItem> Channels = new List<ChannelItem>();

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "MESSAGE {0:X} {1}", Id, Length);
        }
    }

    [Serializable]
    public class CanMessageCollection : List<CanMessage>
    {
    }

    [Serializable]
    public class ScalingCollection : List<ScalingItem>
    {
        /// <summary>The scaling of this name, null if none.</summary>
        public ScalingItem this[string name]
        {
            get { return Find(s => s.Name == name); }
        }
    }

    [Serializable]
    public class DefinitionFile
    {
        private const string DefaultText =
            "SCALING WSPD-KPH AX+B 0 65535 2 0 0 1000 120\n" +
            "MESSAGE 100 8\n" +
            "CHANNEL 0 WSPD 0 16 WSPD-KPH\n";

        public List<BaseItem> Channels = new List<BaseItem>();
        public CanMessageCollection CanMessages = new CanMessageCollection();
        public ScalingCollection Scalings = new ScalingCollection();
        private bool isDefault;

        /// <summary>True after CreateDefault, until a file is read.</summary>
        public bool IsDefault
        {
            get { return isDefault; }
        }

        public bool IsEmpty
        {
            get { return Channels.Count == 0; }
        }

        /// <summary>The built-in set: the wheel speed channel for a 2000 mm wheel.</summary>
        public void CreateDefault()
        {
            Parse(new StringReader(DefaultText));
            isDefault = true;
        }

        /// <summary>Reads the file; false (nothing changed) on a bad line.</summary>
        public bool Read(StreamReader reader)
        {
            reader.DiscardBufferedData();
            if (!Parse(reader))
                return false;
            isDefault = false;
            return true;
        }

        internal bool Parse(TextReader reader)
        {
            List<BaseItem> channels = new List<BaseItem>();
            CanMessageCollection messages = new CanMessageCollection();
            ScalingCollection scalings = new ScalingCollection();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim('\uFEFF', ' ', '\t', '\r');
                string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0 || t[0].StartsWith(";") || t[0] == "GATEWAY")
                    continue;

                uint id;
                int n, start, bits;
                if (t[0] == "SCALING")
                {
                    ScalingItem s = new ScalingItem();
                    if (!s.Parse(line))
                        return false;
                    scalings.Add(s);
                }
                else if (t[0] == "MESSAGE" && t.Length == 3
                    && uint.TryParse(t[1], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out id)
                    && int.TryParse(t[2], NumberStyles.None, CultureInfo.InvariantCulture, out n))
                {
                    messages.Add(new CanMessage { Id = id, Length = n });
                }
                else if (t[0] == "CHANNEL" && t.Length == 6
                    && int.TryParse(t[1], NumberStyles.None, CultureInfo.InvariantCulture, out n)
                    && int.TryParse(t[3], NumberStyles.None, CultureInfo.InvariantCulture, out start)
                    && int.TryParse(t[4], NumberStyles.None, CultureInfo.InvariantCulture, out bits))
                {
                    ChannelItem c = new ChannelItem { ChannelNumber = n, Name = t[2], StartBit = start, Bits = bits, ScalingName = t[5] };
                    channels.Add(c);
                    if (messages.Count > 0)
                        messages[messages.Count - 1].Channels.Add(c);
                }
                else
                    return false;
            }
            Channels = channels;
            CanMessages = messages;
            Scalings = scalings;
            return true;
        }

        /// <summary>Writes the whole file (the flag is kept for the callers) and flushes.</summary>
        public bool Write(StreamWriter writer, bool all)
        {
            foreach (ScalingItem s in Scalings)
                writer.WriteLine(s.ToString());
            foreach (BaseItem c in Channels)
                if (!CanMessages.Exists(m => m.Channels.Contains((ChannelItem)c)))
                    writer.WriteLine(c.ToString());
            foreach (CanMessage m in CanMessages)
            {
                writer.WriteLine(m.ToString());
                foreach (ChannelItem c in m.Channels)
                    writer.WriteLine(c.ToString());
            }
            writer.Flush();
            return true;
        }

        public bool Write(string path, bool all)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(path, false, Encoding.ASCII))
                {
                    writer.NewLine = "\n";
                    return Write(writer, all);
                }
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>The channel's scaling, else the first scaling named after the channel; null if none.</summary>
        public ScalingItem GetScaling(string channelName)
        {
            foreach (BaseItem b in Channels)
            {
                ChannelItem c = b as ChannelItem;
                if (c != null && c.Name == channelName && Scalings[c.ScalingName] != null)
                    return Scalings[c.ScalingName];
            }
            return Scalings.Find(s => s.Channel == channelName);
        }

        /// <summary>Names of the scalings made for this channel, e.g. "WSPD-KPH", "WSPD-CMS".</summary>
        public List<string> GetScalingNames(string channelName)
        {
            return Scalings.FindAll(s => s.Channel == channelName).ConvertAll(s => s.Name);
        }
    }
}
