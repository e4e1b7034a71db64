/*
 * Runs the built AutoMD5 tool as a separate process inside a fresh temporary folder that holds an
 * assets subfolder, then reads back the version.txt it leaves there. Each test sets up files
 * first, then checks the exact text written, or that nothing was written.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AutoMD5.Tests
{
    public class VersionCreaterTests
    {
        private static string RunIn(string folder)
        {
            // Launching AutoMD5.dll through dotnet from the test output directory, with the temp
            // folder as working directory, lets the tool find assets and version.txt by relative
            // path.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "AutoMD5.dll"));
            start.WorkingDirectory = folder;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                // A nonzero exit code fails the test before any file is read.
                Assert.Equal(0, process.ExitCode);
            }
            string versionFile = Path.Combine(folder, "version.txt");
            // Null stands for no file written, which the empty-assets case asserts.
            return File.Exists(versionFile) ? File.ReadAllText(versionFile) : null;
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "assets"));
            return folder;
        }

        [Fact]
        public void WritesCodeOfEveryFileInSubfoldersOnOneLine()
        {
            string folder = NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "assets", "img"));
            File.WriteAllText(Path.Combine(folder, "assets", "a.txt"), "hello");
            File.WriteAllText(Path.Combine(folder, "assets", "img", "b.png"), "x");

            // The nested img file must come before a.txt, each entry ends with a pipe, and the
            // line ends with one newline.
            Assert.Equal("assets/img/b.png=9D87A|assets/a.txt=5D459|\n", RunIn(folder));
        }

        [Fact]
        public void OverwritesOldVersionFileAndWritesNoneForEmptyAssets()
        {
            string folder = NewFolder();
            File.WriteAllText(Path.Combine(folder, "assets", "a.txt"), "hello");
            // The stale entries, including one for a file that is absent, must not survive the
            // run.
            File.WriteAllText(Path.Combine(folder, "version.txt"), "assets/old/long/path/file.png=14394|assets/a.txt=00000|\n");

            Assert.Equal("assets/a.txt=5D459|\n", RunIn(folder));

            Assert.Null(RunIn(NewFolder()));
        }
    }
}
