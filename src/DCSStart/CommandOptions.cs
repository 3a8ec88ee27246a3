using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;

namespace DCSStart
{
    /// <summary>
    /// The program's settings, taken from its command line. Each argument /Name:value sets the
    /// option Name, in any case, and a bare /Name means true. Other arguments are passed over.
    /// </summary>
    public class CommandOptions
    {
        // Kept as text and parsed in ShowWindow's getter, so that no field of the class has a WPF
        // type.
        private string _showWindow = "Normal";

        public CommandOptions() : this(Environment.GetCommandLineArgs())
        {
        }

        public CommandOptions(string[] args)
        {
            CommandDir = AppDomain.CurrentDomain.BaseDirectory;
            ViewerWorkingDir = CommandDir;
            ViewerWorkingDir2 = CommandDir;

            foreach (string arg in args)
            {
                if (!arg.StartsWith("/"))
                    continue;

                // The value is all that follows the first ':'.
                int colon = arg.IndexOf(':');
                string name = colon < 0 ? arg.Substring(1) : arg.Substring(1, colon - 1);
                string value = colon < 0 ? "true" : arg.Substring(colon + 1);
                switch (name.ToLowerInvariant())
                {
                    case "windowtitle": WindowTitle = value; break;
                    case "showwindow": _showWindow = value; break;
                    case "viewertext": ViewerText = value; break;
                    case "viewertext2": ViewerText2 = value; break;
                    case "viewercommand": ViewerCommand = value; break;
                    case "viewercommand2": ViewerCommand2 = value; break;
                    case "viewercommandargs": ViewerCommandArgs = value; break;
                    case "viewercommand2args": ViewerCommand2Args = value; break;
                    case "viewerworkingdir": ViewerWorkingDir = value; break;
                    case "viewerworkingdir2": ViewerWorkingDir2 = value; break;
                    case "splashpage": SplashPage = value; break;
                    case "resultspage": ResultsPage = value; break;
                    case "readmefilepath": ReadmeFilePath = value; break;
                    case "waitinterval":
                        int waitInterval;
                        if (int.TryParse(value, out waitInterval))
                            WaitInterval = waitInterval;
                        break;
                    case "exitonrunviewer":
                        bool exitOnRunViewer;
                        ExitOnRunViewer = bool.TryParse(value, out exitOnRunViewer) && exitOnRunViewer;
                        break;
                }
            }

            ViewerCommand = FullPath(ViewerCommand);
            ViewerCommand2 = FullPath(ViewerCommand2);
            ViewerWorkingDir = FullPath(ViewerWorkingDir);
            ViewerWorkingDir2 = FullPath(ViewerWorkingDir2);
            ReadmeFilePath = FullPath(ReadmeFilePath);
            SplashPage = FullUrl(SplashPage);
            ResultsPage = FullUrl(ResultsPage);
        }

        /// <summary>
        /// The folder of DCSStart.exe. Relative paths in the options are taken from it.
        /// </summary>
        public string CommandDir { get; private set; }

        public string WindowTitle { get; private set; } = "DCSStart";

        public WindowState ShowWindow
        {
            get
            {
                switch (_showWindow.ToLowerInvariant())
                {
                    case "minimized": return WindowState.Minimized;
                    case "maximized": return WindowState.Maximized;
                    default: return WindowState.Normal;
                }
            }
        }

        public string ViewerText { get; private set; } = "View Images";
        public string ViewerText2 { get; private set; } = "View Images 2";
        public string ViewerCommand { get; private set; } = string.Empty;
        public string ViewerCommand2 { get; private set; } = string.Empty;
        public string ViewerCommandArgs { get; private set; } = string.Empty;
        public string ViewerCommand2Args { get; private set; } = string.Empty;
        public string ViewerWorkingDir { get; private set; }
        public string ViewerWorkingDir2 { get; private set; }

        /// <summary>
        /// The splash and results pages are held as absolute URIs, so that both browsers open them.
        /// </summary>
        public string SplashPage { get; private set; } = "index.htm";
        public string ResultsPage { get; private set; } = string.Empty;

        public string ReadmeFilePath { get; private set; } = "README.TXT";

        /// <summary>
        /// How long the wait screen stays up after a viewer starts, in milliseconds.
        /// </summary>
        public int WaitInterval { get; private set; } = 3000;

        public bool ExitOnRunViewer { get; private set; }

        /// <summary>
        /// A relative path is taken from CommandDir. An empty one stays empty.
        /// </summary>
        private string FullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            return Path.GetFullPath(Path.Combine(CommandDir, path));
        }

        /// <summary>
        /// A full URL stays as it is; a file path is made an absolute file: URI.
        /// </summary>
        private string FullUrl(string page)
        {
            if (string.IsNullOrEmpty(page) || Regex.IsMatch(page, "^(https?|file):", RegexOptions.IgnoreCase))
                return page;
            return new Uri(FullPath(page)).AbsoluteUri;
        }
    }
}
