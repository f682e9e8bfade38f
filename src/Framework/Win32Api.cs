/*
 * Declares user32's MoveWindow, which moves and resizes a window given by its handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Kies.Framework
{
    public static class Win32Api
    {
        /// <summary>
        /// SetLastError lets callers read Marshal.GetLastWin32Error after a false return.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
    }
}
