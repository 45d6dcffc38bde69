// Stand-in for the maker's StackLtd library (not available): the link a Communications object
// talks over (EthernetTransport, RS232Transport).
using System.IO;

namespace StackLtd.Framework.IO
{
    public abstract class TransportLayer
    {
        // Makes sure the link is up and returns its stream; null when it cannot be opened.
        public abstract Stream Open();

        // Ends a conversation. Drops the link unless the transport keeps it.
        public virtual void Close()
        {
            Disconnect();
        }

        public abstract void Disconnect();

        public abstract bool IsConnected { get; }
    }
}
