/*
 * Wraps one shell command line and runs it through the command interpreter named by the COMSPEC
 * environment variable. The command comes either from an XML element, whose text and optional
 * Identifier and NormalExitCode attributes are read, or from values passed in directly. Process
 * captures the child's standard output and decides success from the exit code.
 */
using System;
using System.Xml.Linq;
using System.Diagnostics;
using System.Linq;

namespace SolraFen.Deploy
{
    public class Command
    {
        public Command(XElement element)
        {
            // Line breaks become spaces, so a multi-line element body is passed as one command
            // after /c.
            SetCommandLine(element.Value.Trim().Replace(Environment.NewLine, " "));

            // Description
            if (element.Attributes("Identifier").Count() != 0)
                SetDescription(element.Attribute("Identifier").Value);

            // Normal exit code
            if (element.Attributes("NormalExitCode").Count() != 0)
                SetNormalExitCode(int.Parse(element.Attribute("NormalExitCode").Value));
        }

        public Command(string description, Nullable<int> normalExitCode, string commandLine)
        {
            SetDescription(description);
            SetNormalExitCode(normalExitCode);
            SetCommandLine(commandLine);
        }

        public string Description { get; private set; }
        private void SetDescription(string value) { this.Description = value; }
        public Nullable<int> NormalExitCode { get; private set; }
        private void SetNormalExitCode(Nullable<int> value) { this.NormalExitCode = value; }
        public string CommandLine { get; private set; }
        private void SetCommandLine(string value) { this.CommandLine = value; }

        /// <summary>
        /// Returns true when the command ran and its exit code matched; output is set only if the
        /// child started and was read.
        /// </summary>
        public bool Process(out string output)
        {
            output = null;

            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = Environment.GetEnvironmentVariable("COMSPEC");
                    p.StartInfo.Arguments = "/c " + this.CommandLine;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();
                    // Output is read to the end before WaitForExit, because waiting first could
                    // block once the child fills the pipe buffer.
                    output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    // With no expected code, any exit counts as success; with NormalExitCode 0, an
                    // exit code of 1 returns false.
                    return NormalExitCode.HasValue ? p.ExitCode == this.NormalExitCode.Value : true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
