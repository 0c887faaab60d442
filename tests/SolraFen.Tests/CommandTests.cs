/*
 * Checks Command against inline XML elements and ShellExecuteEx against a real file start. xUnit
 * builds a new instance for each test, so the constructor sets COMSPEC before every one. The test
 * names and asserts show the expected behaviour: the element's text runs as one shell line, and
 * Process reports success and hands back the output.
 */
using System;
using System.IO;
using System.Xml.Linq;
using SolraFen.Deploy;
using Xunit;

namespace SolraFen.Tests
{
    public class CommandTests
    {
        public CommandTests()
        {
            // COMSPEC is a process-wide variable, so once set it stays in force for every later
            // test in the same run.
            Environment.SetEnvironmentVariable("COMSPEC", Path.Combine(Stubs.Folder, "cmd"));
        }

        static bool Process(string element, out string output)
        {
            return new Command(XElement.Parse(element)).Process(out output);
        }

        [Fact]
        public void ACommandRunsItsLinesJoinedBySpaces()
        {
            string output;
            // The text has line breaks after the opening tag, before "in two lines" and before the
            // closing tag. The expected output shows they collapse into single spaces, so the line
            // run is "echo Fixed a bug in two lines". The trailing newline comes from echo.
            Assert.True(Process("<Command Identifier='Greet'>\n  echo Fixed a bug\n  in two lines\n</Command>", out output));
            Assert.Equal("Fixed a bug in two lines\n", output);
        }

        [Fact]
        public void TheExitCodeIsCheckedOnlyWhenANormalOneIsGiven()
        {
            string output;
            // Exit code 3 against NormalExitCode 3 gives true, and against 0 gives false. With no
            // attribute the code is not checked, so 3 still gives true.
            Assert.True(Process("<Command NormalExitCode='3'>exit 3</Command>", out output));
            Assert.False(Process("<Command NormalExitCode='0'>exit 3</Command>", out output));
            Assert.True(Process("<Command>exit 3</Command>", out output));
        }

        [Fact]
        public void ShellExecuteExStartsTheFileAndGivesItsProcess()
        {
            string folder = Stubs.NewFolder();
            var info = new PlatformApi.SHELLEXECUTEINFO
            {
                fMask = (uint)PlatformApi.SEE_MASK.NOCLOSEPROCESS,
                lpFile = "touch",
                lpParameters = "\"started file\"",
                lpDirectory = folder,
                nShow = (int)PlatformApi.SW.HIDE
            };
            // cbSize must hold the marshalled size of the structure. It is set after the
            // initializer because SizeOf is taken from the filled instance.
            info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);

            Assert.True(PlatformApi.ShellExecuteEx(ref info));
            // NOCLOSEPROCESS asks for the started process handle, so hProcess must be non-zero.
            Assert.NotEqual(IntPtr.Zero, info.hProcess);
            // touch runs on its own, so the test polls for the file. The name with a space also
            // checks that the quotes keep it as one argument.
            Assert.True(Stubs.WaitForFile(Path.Combine(folder, "started file")));
        }
    }
}
