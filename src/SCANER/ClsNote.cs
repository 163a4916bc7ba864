/*
 * Declares user32.dll entry points to find a top-level window by class or title, send or post a
 * window message, and get a window's ancestor. SendMessage waits until the target window has
 * handled the message, while PostMessage only queues it. FindWindow's int result fits
 * SendMessage's int handle; PostMessage and GetAncestor take IntPtr.
 */
using System;

using System.Runtime.InteropServices;
using Boundary.BRATANIA;

namespace SCANER
{
    public class ClsNote
    {
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(int hWnd,// handle to destination window 
                                                        int msg, // message 
                                                        IntPtr wParam, // first message parameter 
                                                        IntPtr lParam // second message parameter 
                                        );
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern void PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        [DllImport("user32.dll", EntryPoint = "GetAncestor", ExactSpelling = true)]
        public static extern IntPtr GetAncestor(IntPtr hwnd, int flags);
    }
}
