/*
 * P/Invoke declarations for user32 window functions. PostMessage queues a message for a window's
 * thread and returns without waiting, which is how callbacks are handed off.
 */
using System;
using System.Runtime.InteropServices;

namespace Worker.Commons
{
    public static class APIs
    {
        [DllImport("user32.dll")]
        public static extern Int32 ShowWindow(IntPtr hWnd, Int32 nCmdShow);
        [DllImport("user32.dll")]
        public static extern Int32 SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern Int32 IsIconic(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
    }
}
