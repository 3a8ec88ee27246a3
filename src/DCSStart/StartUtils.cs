using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Web.WebView2.Core;

namespace DCSStart
{
    /// <summary>
    /// Helpers for the main window: the browser choice, the page title and the viewer launch.
    /// </summary>
    public static class StartUtils
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static bool IsWebView2RuntimeInstalled()
        {
            try
            {
                return !string.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString());
            }
            catch (WebView2RuntimeNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// The WebBrowser control gives its tags in upper case, so they match in any case.
        /// </summary>
        public static string GetHTMLDocTitle(string html)
        {
            Match title = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return title.Success ? title.Groups[1].Value.Trim() : string.Empty;
        }

        /// <summary>
        /// The name carries no extension, as process names do.
        /// </summary>
        public static Process[] GetRunningViewers(string name)
        {
            return Process.GetProcessesByName(name);
        }

        public static void SetProcFocus(IntPtr hWnd)
        {
            SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Starts the command and returns without waiting for it.
        /// </summary>
        public static void RunChildProc(string command, string workingDir, string args)
        {
            Process.Start(new ProcessStartInfo(command, args) { WorkingDirectory = workingDir, UseShellExecute = false });
        }
    }
}
