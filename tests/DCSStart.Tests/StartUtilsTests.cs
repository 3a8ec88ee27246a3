/*
 * These tests check title extraction on upper-case tags, then start and find real processes. The
 * launch and lookup tests call /bin/sh and sleep, so they need a Unix-like host.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DCSStart;
using Xunit;

namespace DCSStart.Tests
{
    public class StartUtilsTests
    {
        [Fact]
        public void GetHTMLDocTitleReadsUpperCaseTags()
        {
            Assert.Equal("Disc One", StartUtils.GetHTMLDocTitle("<HEAD><TITLE> Disc One </TITLE></HEAD><BODY>Welcome</BODY>"));
            Assert.Equal("", StartUtils.GetHTMLDocTitle("<HEAD></HEAD><BODY>Welcome</BODY>"));
        }

        [Fact]
        public void RunChildProcStartsTheCommandWithItsArgumentsInItsFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string output = Path.Combine(dir, "out.txt");
            try
            {
                // Under sh -c, "first" becomes $0 and "second" becomes $1, and pwd shows the
                // working directory. The file is written as "part" and then renamed, so out.txt
                // only appears once it is complete.
                StartUtils.RunChildProc("/bin/sh", dir, "-c \"pwd > part; echo $0 $1 >> part; mv part out.txt\" first second");

                // RunChildProc returns without waiting, so the test polls up to 100 times at 50 ms
                // each, which gives about 5 seconds.
                for (int i = 0; i < 100 && !File.Exists(output); i++)
                    Thread.Sleep(50);
                Assert.Equal(new[] { dir, "first second" }, File.ReadAllLines(output));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void GetRunningViewersFindsARunningProcessByName()
        {
            Process child = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false });
            try
            {
                // Other sleep processes may be running too, so the test checks that the list
                // contains the child rather than expecting a single match.
                Assert.Contains(child.Id, StartUtils.GetRunningViewers("sleep").Select(p => p.Id));
                Assert.Empty(StartUtils.GetRunningViewers("no-such-viewer"));
            }
            finally
            {
                // Killing the child stops the 30-second sleep from outliving the test.
                child.Kill();
            }
        }
    }
}
