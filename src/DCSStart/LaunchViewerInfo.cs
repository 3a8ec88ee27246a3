namespace DCSStart
{
    /// <summary>
    /// The viewer to start, handed to the worker that launches it.
    /// </summary>
    public class LaunchViewerInfo
    {
        public string viewerCommand;
        public string viewerWorkingDir;
        public string viewerArgs;

        public LaunchViewerInfo(string viewerCommand, string viewerWorkingDir, string viewerArgs)
        {
            this.viewerCommand = viewerCommand;
            this.viewerWorkingDir = viewerWorkingDir;
            this.viewerArgs = viewerArgs;
        }
    }
}
