// Stand-in for the maker's StackLtd library (not available): an ECU gateway file (*.master).
// Format (this stand-in's design): a definition file (see DefinitionFile) with a header line
//   GATEWAY <name>
// The program reads the same stream again as a DefinitionFile once it validates.
using System;
using System.Collections.Generic;
using System.IO;

namespace StackLtd.Framework.DataPro
{
    public class GatewayFile
    {
        public enum Error
        {
            Error_None = 0,
            Error_NoGateway,
            Error_NoMessages,
            Error_DuplicateMessage,
            Error_ChannelRange,
            Error_Scaling,
        }

        private string name;
        private DefinitionFile definition = new DefinitionFile();

        public bool Read(StreamReader reader)
        {
            string text = reader.ReadToEnd();
            name = null;
            foreach (string line in text.Split('\n'))
            {
                string[] t = line.Trim('\uFEFF', ' ', '\t', '\r').Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 2 && t[0] == "GATEWAY")
                    name = t[1];
            }
            return definition.Parse(new StringReader(text));
        }

        /// <summary>(int)Error.Error_None when the file read is a usable gateway, else the first fault.</summary>
        public int Validate()
        {
            if (string.IsNullOrEmpty(name))
                return (int)Error.Error_NoGateway;
            if (definition.CanMessages.Count == 0)
                return (int)Error.Error_NoMessages;
            List<uint> ids = new List<uint>();
            foreach (CanMessage m in definition.CanMessages)
            {
                if (ids.Contains(m.Id))
                    return (int)Error.Error_DuplicateMessage;
                ids.Add(m.Id);
                foreach (ChannelItem c in m.Channels)
                {
                    if (c.Bits < 1 || c.StartBit + c.Bits > m.Length * 8)
                        return (int)Error.Error_ChannelRange;
                    if (definition.Scalings[c.ScalingName] == null)
                        return (int)Error.Error_Scaling;
                }
            }
            return (int)Error.Error_None;
        }

        /// <summary>Removes the messages that carry no channel.</summary>
        public static void RemoveBlanks(CanMessageCollection messages)
        {
            messages.RemoveAll(m => m.Channels.Count == 0);
        }

        /// <summary>Sorts the messages by id and each message's channels by start bit.</summary>
        public static void RecursiveSort(CanMessageCollection messages)
        {
            messages.Sort((a, b) => a.Id.CompareTo(b.Id));
            foreach (CanMessage m in messages)
                m.Channels.Sort((a, b) => a.StartBit.CompareTo(b.StartBit));
        }
    }
}
