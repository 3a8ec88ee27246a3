/*
 * These tests build CommandOptions from argument arrays instead of the process command line, then
 * check the defaults, option parsing, and how paths and URLs are resolved. The expected values are
 * built from Dir, which matches CommandDir because both are read from
 * AppDomain.CurrentDomain.BaseDirectory.
 */
using System;
using System.IO;
using DCSStart;
using Xunit;

namespace DCSStart.Tests
{
    public class CommandOptionsTests
    {
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void DefaultsWhenNoOptionIsGiven()
        {
            // This one argument has no leading '/', so it is skipped the way the program's own
            // path would be, and every option keeps its default.
            CommandOptions options = new CommandOptions(new[] { Path.Combine(Dir, "DCSStart.exe") });

            Assert.Equal(Dir, options.CommandDir);
            Assert.Equal("DCSStart", options.WindowTitle);
            Assert.Equal("View Images", options.ViewerText);
            Assert.Equal("View Images 2", options.ViewerText2);
            Assert.Equal("", options.ViewerCommand);
            Assert.Equal("", options.ViewerCommand2);
            Assert.Equal("", options.ViewerCommandArgs);
            Assert.Equal(Dir, options.ViewerWorkingDir);
            Assert.Equal(Dir, options.ViewerWorkingDir2);
            Assert.Equal(new Uri(Path.Combine(Dir, "index.htm")).AbsoluteUri, options.SplashPage);
            Assert.Equal("", options.ResultsPage);
            Assert.Equal(Path.Combine(Dir, "README.TXT"), options.ReadmeFilePath);
            Assert.Equal(3000, options.WaitInterval);
            Assert.False(options.ExitOnRunViewer);
        }

        [Fact]
        public void OptionsOfEachKindAreTaken()
        {
            // "/ViewerCommandArgs:/study:1" keeps "/study:1" because the value starts after the
            // first colon. The bare "/ExitOnRunViewer" counts as "true". "/NoSuchOption:x" matches
            // no case, and "ViewerText:..." has no '/', so ViewerText stays "View Images".
            CommandOptions options = new CommandOptions(new[]
            {
                "/windowtitle:Disc One",
                "/ViewerCommand:viewer/view.exe",
                "/ViewerCommandArgs:/study:1",
                "/SplashPage:pages/start.htm",
                "/ResultsPage:https://example.org/reports.htm",
                "/WaitInterval:500",
                "/ExitOnRunViewer",
                "/NoSuchOption:x",
                "ViewerText:not an option"
            });

            Assert.Equal("Disc One", options.WindowTitle);
            Assert.Equal("View Images", options.ViewerText);
            Assert.Equal(Path.Combine(Dir, "viewer", "view.exe"), options.ViewerCommand);
            Assert.Equal("/study:1", options.ViewerCommandArgs);
            Assert.Equal(new Uri(Path.Combine(Dir, "pages", "start.htm")).AbsoluteUri, options.SplashPage);
            // The relative splash page becomes a file: URI, while the https results page is left
            // as it is.
            Assert.StartsWith("file:", options.SplashPage);
            Assert.Equal("https://example.org/reports.htm", options.ResultsPage);
            Assert.Equal(500, options.WaitInterval);
            Assert.True(options.ExitOnRunViewer);
        }

        [Fact]
        public void WaitIntervalThatIsNotANumberKeepsTheDefault()
        {
            // "soon" fails int.TryParse, so WaitInterval is never assigned.
            CommandOptions options = new CommandOptions(new[] { "/WaitInterval:soon" });

            Assert.Equal(3000, options.WaitInterval);
        }
    }
}
