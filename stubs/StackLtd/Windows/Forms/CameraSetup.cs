// Stand-in for the maker's StackLtd library (not available): one camera's window on the 4-to-1 output,
// as the recorder and the configuration keep it (rectangles in video pixels, priority 0 = front).
using System.Drawing;

namespace StackLtd.Windows.Forms
{
    public struct CameraSetup
    {
        public int CameraID;
        public bool Enable;
        public int Priority;
        public bool Border;
        public bool Mirror;
        public bool Flip;
        public Rectangle InRect;
        public Rectangle OutRect;
    }

    /// <summary>The setting of a camera window that changed; Size covers both rectangles, Rotation mirror and flip.</summary>
    public enum CameraSetupField
    {
        Enable,
        Priority,
        Size,
        Rotation,
        Border
    }
}
