// The host's side of the user32.dll stand-in (stubs/user32.c): moves the cursor as the user's
// hand would.
namespace Stubs
{
    using System.Runtime.InteropServices;

    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern bool SetCursorPos(int x, int y);
    }
}
