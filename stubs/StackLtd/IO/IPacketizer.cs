// Stand-in for the maker's StackLtd library (not available): turns messages of type T into
// frames and back, for Communications<T>.
using System.IO;

namespace StackLtd.Framework.IO
{
    public interface IPacketizer<T>
    {
        T CreateMessage(int command, byte[] data);

        byte[] GetBytes(T msg);

        // Reads one frame; throws EndOfStreamException at the end of the stream and
        // InvalidDataException on a malformed frame.
        T Read(Stream stream);

        int GetStatus(T msg);

        byte[] GetData(T msg);
    }
}
