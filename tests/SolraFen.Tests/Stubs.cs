/*
 * Provides helpers for the tests: absolute paths into stubs/, new temporary folders, free loopback
 * ports, polling for files, and process starts with captured output. As the collection fixture,
 * Stubs runs update_services.py once, on the port of the default UpdateServices address. It reads
 * the address the script prints as its first output line. Dispose kills the script after the
 * collection's tests finish.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using SolraFen.Deploy;
using Xunit;

namespace SolraFen.Tests
{
    /// <summary>
    /// Paths into stubs/, new working folders, and the update service stand-in, started once on
    /// the port of the setting UpdateServicesUrl for every test class in its collection.
    /// </summary>
    public sealed class Stubs : IDisposable
    {
        /// <summary>
        /// SourceFolder yields this file's compile-time folder, tests/SolraFen.Tests, so going up
        /// two levels reaches the repository root and then stubs/, whatever the working directory.
        /// </summary>
        public static readonly string Folder = Path.GetFullPath(Path.Combine(SourceFolder(), "..", "..", "stubs"));

        readonly Process server;

        public Stubs()
        {
            // The port comes from a default UpdateServices instance, so tests that create new
            // UpdateServices() with no address reach this server.
            server = Start("python3", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(Folder, "update_services.py"), new Uri(new UpdateServices().Url).Port, Path.Combine(Folder, "data")));
            // Blocks until the script writes its first line.
            Url = server.StandardOutput.ReadLine();
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            server.Kill();
        }

        public static Process Start(string fileName, string arguments)
        {
            // RedirectStandardOutput requires UseShellExecute false. Callers either read the
            // output or leave it.
            return Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        }

        public static int FreePort()
        {
            // Port 0 lets the OS choose an unused loopback port. The listener is stopped so the
            // caller can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static bool WaitForFile(string path)
        {
            // Up to 100 checks, 100 ms apart (about 10 seconds). The final File.Exists reports
            // whether the file appeared.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                Thread.Sleep(100);
            return File.Exists(path);
        }

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each folder name is unique.
            string folder = Path.Combine(Path.GetTempPath(), "SolraFen." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The compiler fills path with this source file's full path at the call site.
        /// </summary>
        static string SourceFolder([CallerFilePath] string path = null)
        {
            return Path.GetDirectoryName(path);
        }
    }

    /// <summary>
    /// Classes marked with this collection share one Stubs instance, and xUnit does not run them in
    /// parallel with each other.
    /// </summary>
    [CollectionDefinition("UpdateServices")]
    public class UpdateServicesCollection : ICollectionFixture<Stubs>
    {
    }
}
