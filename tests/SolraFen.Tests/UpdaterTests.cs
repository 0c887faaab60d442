/*
 * Runs SolraFen.exe end to end under Mono against the Stubs server and presses its dialog buttons
 * with xdotool. StartUpdater writes three things into a new folder: the user's repository with a
 * chosen install command and core Id, and a shell script named application that records its
 * arguments. It then launches the updater with -PFile pointing at that script and -WebServicesUrl
 * at the server. Each test waits for the exit or clicks through dialogs, then inspects the folder
 * for downloaded files, the saved Current repository and started.txt.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace SolraFen.Tests
{
    /// <summary>
    /// Runs the built SolraFen.exe the README's way: under Mono, with the display that xvfb-run
    /// gives, COMSPEC at the stand-in, in a new working folder holding the user's repository.
    /// </summary>
    [Collection("UpdateServices")]
    public class UpdaterTests
    {
        /// <summary>
        /// Passed as -MID; the repository is read from &lt;UserIdentifier&gt;.xml, and after a
        /// successful run &lt;UserIdentifier&gt;.Current.xml exists.
        /// </summary>
        const string UserIdentifier = "2f0d7a3c-58b4-4e21-9a6f-0c1d2e3f4a5b";
        /// <summary>
        /// Must equal the core Id text in repository.xml, or the second Replace in StartUpdater
        /// changes nothing.
        /// </summary>
        const string CoreIdentifier = "6f1c2d3e-4a5b-4c6d-8e7f-901a2b3c4d5e";
        readonly Stubs stubs;
        readonly string folder = Stubs.NewFolder();

        public UpdaterTests(Stubs stubs)
        {
            this.stubs = stubs;
        }

        string WorkingFile(string name)
        {
            return Path.Combine(folder, name);
        }

        Process StartUpdater(string command, string coreIdentifier = CoreIdentifier)
        {
            // The first Replace swaps in the install command. The second changes the core Id, so a
            // random GUID makes core unknown to the server.
            File.WriteAllText(WorkingFile(UserIdentifier + ".xml"), File.ReadAllText(Path.Combine(Stubs.Folder, "data", "repository.xml"))
                .Replace("cp core.txt core.installed", command).Replace("Id=\"" + CoreIdentifier, "Id=\"" + coreIdentifier));
            // The script writes its arguments to started.txt in its working folder, showing
            // whether and how the updater launched it.
            File.WriteAllText(WorkingFile("application"), "#!/bin/sh\necho \"$@\" > started.txt\n");
            // Awaited so the script is executable before the updater tries to start it.
            Process.Start("chmod", "+x \"" + WorkingFile("application") + "\"").WaitForExit();

            var start = new ProcessStartInfo("mono", string.Format("\"{0}\" -PFile:{1} -AppName:Demo -IID:{2} -MID:{3} -WebServicesUrl:{4}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SolraFen.exe"), WorkingFile("application"), Guid.NewGuid(), UserIdentifier, stubs.Url))
            { UseShellExecute = false, WorkingDirectory = folder };
            // The child gets COMSPEC through its own environment block.
            start.EnvironmentVariables["COMSPEC"] = Path.Combine(Stubs.Folder, "cmd");
            return Process.Start(start);
        }

        [Fact]
        public void AnUpdateInstallsTheObjectsSavesTheRepositoryAndStartsTheApplication()
        {
            // WaitForExit returns false if the updater still runs after 60 seconds.
            Assert.True(StartUpdater("cp core.txt core.installed").WaitForExit(60000));

            foreach (string name in new[] { "core.txt", "plugin.txt" })
                Assert.Equal(File.ReadAllBytes(Path.Combine(Stubs.Folder, "data", name)), File.ReadAllBytes(WorkingFile(name)));
            // core.installed exists only if the cp command ran after core.txt was downloaded.
            Assert.Equal("core files 1.0\n", File.ReadAllText(WorkingFile("core.installed")));
            Assert.True(File.Exists(WorkingFile(UserIdentifier + ".Current.xml")));
            Assert.True(Stubs.WaitForFile(WorkingFile("started.txt")));
            // The application was started with the single argument -u; echo adds the newline.
            Assert.Equal("-u\n", File.ReadAllText(WorkingFile("started.txt")));
        }

        [Fact]
        public void AFailedCommandAsksToRetryAndCancelEndsWithoutStartingTheApplication()
        {
            var updater = StartUpdater("echo run >> runs.txt; exit 1");

            // Passing the first id as previous makes the second wait hold out for a new Retry
            // window, not the one just clicked.
            string retry = WaitForButton("Retry", null);
            Click(retry);
            WaitForButton("Retry", retry);
            Click(WaitForButton("Cancel", null));

            Assert.True(updater.WaitForExit(60000));
            // Two lines: the first run and the one retry.
            Assert.Equal(2, File.ReadAllLines(WorkingFile("runs.txt")).Length);
            // Cancel leaves no Current repository and never starts the application.
            Assert.False(File.Exists(WorkingFile(UserIdentifier + ".Current.xml")));
            Assert.False(File.Exists(WorkingFile("started.txt")));
        }

        [Fact]
        public void AnObjectThatFailsToDownloadRunsNoCommand()
        {
            var updater = StartUpdater("echo run >> runs.txt", Guid.NewGuid().ToString());

            // An OK dialog comes first, then Cancel. The asserts show plugin.txt is still
            // downloaded while the command never runs.
            Click(WaitForButton("OK", null));
            Click(WaitForButton("Cancel", null));

            Assert.True(updater.WaitForExit(60000));
            Assert.True(File.Exists(WorkingFile("plugin.txt")));
            Assert.False(File.Exists(WorkingFile("runs.txt")));
        }

        static string Xdotool(string arguments)
        {
            var process = Stubs.Start("xdotool", arguments);
            // Output is read to the end before WaitForExit, so a full pipe cannot stall the child.
            string output = process.StandardOutput.ReadToEnd().Trim();
            process.WaitForExit();
            return output;
        }

        /// <summary>
        /// The id of the shown button with that text, once it differs from previous.
        /// </summary>
        static string WaitForButton(string text, string previous)
        {
            // Up to 300 searches, 200 ms apart (about a minute), then a TimeoutException carrying
            // the text.
            for (int i = 0; i < 300; i++)
            {
                // --name is matched as a regular expression, so ^ and $ demand the exact button
                // text.
                string id = Xdotool("search --onlyvisible --name ^" + text + "$");
                // Empty output means no visible match yet. An id equal to previous is the window
                // already handled.
                if (id.Length != 0 && id != previous)
                    return id;
                Thread.Sleep(200);
            }
            throw new TimeoutException(text);
        }

        static void Click(string id)
        {
            // Moves the pointer 5 pixels into the window and left-clicks.
            Xdotool("mousemove --window " + id + " 5 5 click 1");
        }
    }
}
