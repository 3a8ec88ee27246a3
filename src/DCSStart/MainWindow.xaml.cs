/*
 * Shows a start page in one of two browser controls and launches external viewer programs from a
 * toolbar. The constructor checks once whether the WebView2 runtime is installed, and that flag
 * picks the control for every later navigation, refresh and title update. The other control's grid
 * row is collapsed. A viewer launch first asks about instances already running. The child process
 * then starts on a BackgroundWorker while a modal wait window covers the main window, and the
 * completion handler hides that window, reports errors or closes the app.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using mshtml;
using System.Windows.Navigation;
using Microsoft.Web.WebView2.Core;

namespace DCSStart
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Set only in the constructor, at the runtime check; DisplayURL and buttonRefresh_Click
        /// branch on it to reach the matching browser control.
        /// </summary>
        private readonly bool _isWV2RuntimeInstalled;
        /// <summary>
        /// Every handler reads its commands, pages and window text from this object, so it must be
        /// created before any of them run.
        /// </summary>
        private CommandOptions _Options = null;
        /// <summary>
        /// One wait window is reused for every launch: it is only hidden after each launch, and it
        /// is closed when the main window closes.
        /// </summary>
        private WaitWindow _waitWindow;

        public MainWindow()
        {
            this.InitializeComponent();
            this.Closing += MainWindow_Closing;
            try
            {
                _waitWindow = new WaitWindow();
                _Options = new CommandOptions();
                WindowState = _Options.ShowWindow;
                Title = _Options.WindowTitle;
                buttonViewImages.ToolTip = _Options.ViewerText;
                this.textViewImages.Text = _Options.ViewerText;
                buttonViewImages2.ToolTip = _Options.ViewerText2;
                this.textViewImages2.Text = _Options.ViewerText2;
                this.textViewReports.Text = "View Reports";
                buttonViewReports.ToolTip = textViewReports.Text;
                this.textViewDiscInfo.Text = "Disc Info";
                buttonViewDiscInfo.ToolTip = textViewDiscInfo.Text;
                this.textSplashHome.Text = "Home";
                buttonSplashHome.ToolTip = textSplashHome.Text;
                this.textRefresh.Text = "Refresh";
                buttonRefresh.ToolTip = textRefresh.Text;
                // With no second viewer command the button is removed from the toolbar entirely,
                // whereas a missing results page only disables its button.
                if (string.IsNullOrEmpty(_Options.ViewerCommand2))
                {
                    toolBarSplash.Items.Remove(buttonViewImages2);
                }

                if (string.IsNullOrEmpty(_Options.ResultsPage))
                {
                    buttonViewReports.IsEnabled = false;
                }

                // The assignment inside the condition stores the runtime check in the readonly
                // field while also choosing the branch.
                if (!(_isWV2RuntimeInstalled = StartUtils.IsWebView2RuntimeInstalled()))
                {
                    textblockAlertMessage.Text = "The Microsoft Edge WebView2 runtime is not installed, some features may not work properly.";
                    // Each branch collapses one grid row to zero height, row 1 here and row 0
                    // below, so only one of the two rows stays visible.
                    this.gridContainer.RowDefinitions[1].Height = new GridLength(0);
                    // Subscribed before the first navigation so the splash page's title also
                    // reaches the window title.
                    this.webBrowserSplash.LoadCompleted += webBrowserSplash_LoadCompleted;
                    DisplayURL(_Options.SplashPage);
                }
                else
                {
                    this.gridContainer.RowDefinitions[0].Height = new GridLength(0);
                    // This async void call returns at its first await, so the constructor finishes
                    // first and the splash page is assigned only once the WebView2 core is ready.
                    InitializeCoreWebView2(_Options.SplashPage);
                }
            }
            catch (Exception ex)
            {
                // Any setup failure is only reported; the window is still created and shown.
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Closes the owned wait window, and swallows errors so a failure cannot stop the main
        /// window from closing.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_waitWindow != null)
                {
                    _waitWindow.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the loaded HTML through the COM document object and extracts its title with
        /// StartUtils.GetHTMLDocTitle. The window title becomes, for example, "Start - Reports"
        /// when WindowTitle is "Start" and the page title is "Reports". Then the body's overflow is
        /// set to auto so scroll bars appear as needed. Any failure, such as a document with no
        /// HTML, leaves the title as it was.
        /// </summary>
        private void webBrowserSplash_LoadCompleted(object sender, NavigationEventArgs e)
        {
            String strGetDocTitle = string.Empty;
            try
            {
                dynamic activeX = this.webBrowserSplash.Document;
                dynamic docHtml = activeX.documentElement.InnerHtml;

                if (!string.IsNullOrEmpty(docHtml))
                {
                    strGetDocTitle = StartUtils.GetHTMLDocTitle(docHtml);
                }

                if (!string.IsNullOrEmpty(strGetDocTitle))
                {
                    Title = string.Format("{0} - {1}", _Options.WindowTitle, strGetDocTitle);
                }
                else
                {
                    Title = _Options.WindowTitle;
                }

                ((IHTMLDocument2)activeX).body.style.overflow = "auto";

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when the viewer should be launched. The process name is the command's file
        /// name without extension, so "bin\viewer.exe" gives "viewer". If instances are found and
        /// the user answers No, the first one's main window is focused and false is returned.
        /// </summary>
        private bool AskLaunchNewViewer(string viewerCommand)
        {

            bool launchViewer = true;
            string filename = Path.GetFileNameWithoutExtension(Path.Combine(_Options.CommandDir, viewerCommand));
            Process[] runningViewers = StartUtils.GetRunningViewers(filename);
            // GetUpperBound(0) is -1 for an empty array, so this passes only when at least one
            // process was found; adding 1 below gives the array length.
            if ((runningViewers != null) && (runningViewers.GetUpperBound(0) >= 0))
            {
                Int32 proc_count = runningViewers.GetUpperBound(0) + 1;

                MessageBoxResult dr = MessageBox.Show(string.Format("It appears that there are {0} instance(s) of the viewer {1} already running. Do you want to launch a new instance?", proc_count, filename), _Options.ViewerText, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dr == MessageBoxResult.No)
                {
                    StartUtils.SetProcFocus(runningViewers[0].MainWindowHandle);
                    launchViewer = false;
                }
            }

            return launchViewer;
        }

        private void buttonViewImages_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The user chose to reuse a running viewer, so nothing is launched.
                if (!AskLaunchNewViewer(_Options.ViewerCommand))
                    return;
                StartLaunchViewer(_Options.ViewerCommand, _Options.ViewerWorkingDir, _Options.ViewerCommandArgs);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

        }

        private void buttonViewImages2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!AskLaunchNewViewer(_Options.ViewerCommand2))
                    return;
                StartLaunchViewer(_Options.ViewerCommand2, _Options.ViewerWorkingDir2, _Options.ViewerCommand2Args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void buttonSplashHome_Click(object sender, RoutedEventArgs e)
        {
            DisplayURL(_Options.SplashPage);
        }

        /// <summary>
        /// Reloads the current page in whichever control the runtime check selected.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (_isWV2RuntimeInstalled)
            {
                webView2Splash.Reload();
            }
            else
            {
                this.webBrowserSplash.Refresh();
            }
        }

        private void buttonViewReports_Click(object sender, RoutedEventArgs e)
        {
            DisplayURL(_Options.ResultsPage);
        }

        private void buttonViewDiscInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Navigates only when the readme exists; otherwise a message is shown.
                if (File.Exists(_Options.ReadmeFilePath))
                {
                    DisplayURL(_Options.ReadmeFilePath);
                }
                else
                {
                    MessageBox.Show(@"README.TXT file not found.", _Options.WindowTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void DisplayURL(string url)
        {
            try
            {
                if (_isWV2RuntimeInstalled)
                {
                    webView2Splash.CoreWebView2.Navigate(new Uri(url).AbsoluteUri);
                }
                else
                {
                    webBrowserSplash.Navigate(new Uri(url));
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private async void InitializeCoreWebView2(string uri)
        {
            // The assembly name becomes the folder name under CommonApplicationData.
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

            // Let us create our userDataFolder in CommonApplicationData
            string userDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), assemblyName);
            CoreWebView2Environment webView2Environment = await CoreWebView2Environment.CreateAsync(userDataFolder: userDataFolder);
            // Wait for webView to finish
            await webView2Splash.EnsureCoreWebView2Async(webView2Environment);

            // Capture navigation event and update the parent titlebar
            webView2Splash.CoreWebView2.NavigationCompleted += this.CoreWebView2_NavigationCompleted;

            // Open all new window in external browser
            webView2Splash.CoreWebView2.NewWindowRequested += this.CoreWebView2_NewWindowRequested;

            //Now it's safe to process the navigation
            webView2Splash.Source = new Uri(uri);
        }

        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            // Marking the request handled stops WebView2 from opening its own popup window; shell
            // execution opens the URI in the default handler instead.
            e.Handled = true;
            Process.Start(new ProcessStartInfo(e.Uri) { UseShellExecute = true });
        }

        private void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            CoreWebView2 coreWebView2 = sender as CoreWebView2;
            // Failed navigations leave the window title unchanged.
            if (!e.IsSuccess || coreWebView2 is null)
                return;

            string strGetDocTitle = coreWebView2.DocumentTitle;

            // Now get the title change
            try
            {
                // A title containing a hyphen is used as is. Any other title is prefixed, so "Disc
                // Images" becomes "Start - Disc Images", and an empty title gives "Start - ".
                if (!string.IsNullOrEmpty(strGetDocTitle) && strGetDocTitle.Contains("-"))
                {
                    Title = strGetDocTitle;
                }
                else
                {
                    Title = string.Format("{0} - {1}", _Options.WindowTitle, strGetDocTitle);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This runs on the worker thread. After the child starts, it blocks for WaitInterval so
        /// the wait screen stays up that long. A launch failure reaches the completed handler as
        /// e.Error, which reports it.
        /// </summary>
        private void DoLaunchViewer(object sender, DoWorkEventArgs e)
        {
            // The argument is the LaunchViewerInfo passed to RunWorkerAsync in StartLaunchViewer.
            LaunchViewerInfo info = (LaunchViewerInfo)e.Argument;
            StartUtils.RunChildProc(info.viewerCommand, info.viewerWorkingDir, info.viewerArgs);  // Start the Viewer
            // The event is never signalled, so WaitOne returns only when the timeout runs out.
            ManualResetEvent t = new ManualResetEvent(false);
            t.WaitOne(_Options.WaitInterval);
        }

        private void DoLaunchViewerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Hide myself as soon as we finished
            _waitWindow.Hide();
            // Exit on launch happens only when no error occurred, so a failed launch leaves the
            // start window open.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else if (_Options.ExitOnRunViewer)
            {
                // Close the application altogether
                Close();
            }
        }

        /// <summary>
        /// Starts the worker first, then shows the wait window modally, sized to the main window
        /// that owns it. ShowDialog blocks this method until the wait window goes away, while
        /// RunWorkerCompleted still reaches DoLaunchViewerCompleted through the UI dispatcher.
        /// </summary>
        private void StartLaunchViewer(string viewercommand, string viewerworkingdir, string viewerargs = null)
        {

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += DoLaunchViewer;
            worker.RunWorkerCompleted += DoLaunchViewerCompleted;
            LaunchViewerInfo info = new LaunchViewerInfo(viewercommand, viewerworkingdir, viewerargs);
            worker.RunWorkerAsync(info);

            _waitWindow.Owner = this;
            _waitWindow.textblockWaitMessage.Text = "Launching DICOM viewer...";
            _waitWindow.Height = this.ActualHeight;
            _waitWindow.Width = this.ActualWidth;
            _waitWindow.ShowDialog();
        }
    }
}
