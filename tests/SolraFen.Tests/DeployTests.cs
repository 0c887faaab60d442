/*
 * Exercises UpdateSettings.Copy and GetFileLength across local paths, \\server\share style paths
 * and FTP, plus Dependency filtering of an object catalogue. FtpServer is a class fixture: xUnit
 * creates it once before the DeployTests tests and disposes it after them, so all of them share
 * one server. Each test instance also gets its own temporary folder. Remote paths start with a
 * fresh GUID folder, so tests never touch each other's files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using SolraFen.Deploy;
using Xunit;

namespace SolraFen.Tests
{
    /// <summary>
    /// vsftpd on a free loopback port, its anonymous root holding an ftp-owned upload folder.
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        readonly Process server;

        public FtpServer()
        {
            // The root is made read-only (555) while upload/ belongs to the ftp user, so anonymous
            // sessions can write only under upload/.
            string root = Stubs.NewFolder();
            Directory.CreateDirectory(Path.Combine(root, "upload"));
            Process.Start("chown", "ftp \"" + Path.Combine(root, "upload") + "\"").WaitForExit();
            Process.Start("chmod", "555 \"" + root + "\"").WaitForExit();

            int port = Stubs.FreePort();
            // The -o options override the port and set both the anonymous root and the secure
            // chroot directory to the new folder.
            server = Stubs.Start("vsftpd", string.Format("\"{0}\" -olisten_port={1} -oanon_root={2} -osecure_chroot_dir={2}", Path.Combine(Stubs.Folder, "vsftpd.conf"), port, root));
            Url = string.Format("ftp://127.0.0.1:{0}/upload/", port);
            // Tries up to 101 connections, 100 ms apart (about 10 seconds). On the last failure
            // the SocketException is rethrown, so the fixture fails instead of waiting forever.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { if (i == 100) throw; Thread.Sleep(100); }
            }
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            // Ends the server when xUnit disposes the fixture after the class's last test.
            server.Kill();
        }
    }

    public class DeployTests : IClassFixture<FtpServer>
    {
        /// <summary>
        /// Built from an inline element, so no configuration file is read. It is static and shared
        /// by every test.
        /// </summary>
        static readonly UpdateSettings Settings = new UpdateSettings(XElement.Parse("<Settings deployDirectory='deploy' repository='repository.xml' />"));
        readonly FtpServer ftp;
        /// <summary>
        /// A new folder per test, because xUnit makes a new class instance for each test.
        /// </summary>
        readonly string folder = Stubs.NewFolder();

        public DeployTests(FtpServer ftp)
        {
            this.ftp = ftp;
        }

        string NewFile(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The \\server\share form of a path in the folder, which MONO_IOMAP=all maps back to it.
        /// </summary>
        string SharePath(string name)
        {
            // For example, folder "/tmp/SolraFen.ab" and name "x.txt" give
            // "\\tmp\SolraFen.ab\x.txt".
            return @"\\" + folder.TrimStart('/').Replace('/', '\\') + @"\" + name;
        }

        [Fact]
        public void AnUploadIntoNewFoldersIsSizedAndDownloadedAgain()
        {
            string source = NewFile("core.txt", "core files 1.0");
            // Neither the GUID folder nor 1.0 exists on the server yet, so Copy has to create both
            // levels.
            string remote = ftp.Url + Guid.NewGuid().ToString("N") + "/1.0/core.txt";
            string downloaded = Path.Combine(folder, "downloaded.txt");

            Settings.Copy(source, remote);
            // 14 is the byte length of "core files 1.0".
            Assert.Equal(14, Settings.GetFileLength(remote));
            Settings.Copy(remote, downloaded);
            // Copies from FTP straight to the share form, which lands in the folder as share.txt.
            Settings.Copy(remote, SharePath("share.txt"));

            Assert.Equal("core files 1.0", File.ReadAllText(downloaded));
            Assert.Equal("core files 1.0", File.ReadAllText(Path.Combine(folder, "share.txt")));
            // A missing remote file is expected to give -1 rather than an exception.
            Assert.Equal(-1, Settings.GetFileLength(ftp.Url + "missing.txt"));
        }

        [Fact]
        public void ACopyToAShareDoesNotOverwrite()
        {
            string source = NewFile("core.txt", "core files 1.0");
            string share = SharePath("share.txt");

            Settings.Copy(source, share);

            Assert.Equal("core files 1.0", File.ReadAllText(Path.Combine(folder, "share.txt")));
            Assert.Equal(14, Settings.GetFileLength(Path.Combine(folder, "share.txt")));
            // A second copy to the same share path must throw IOException instead of replacing the
            // file.
            Assert.Throws<IOException>(() => Settings.Copy(source, share));
        }

        [Fact]
        public void ADependencyKeepsOnlyTheObjectsItLists()
        {
            Guid core = Guid.NewGuid();
            // The dependency lists only the core GUID; its own Id is an unrelated random GUID.
            string path = NewFile("dependency.xml", string.Format(
                "<Deployment><Dependency Identifier='Plug-in' Id='{0}' /><Objects><Object Id='{1}' /></Objects></Deployment>", Guid.NewGuid(), core));
            var catalogue = XElement.Parse(string.Format(
                "<Objects><Object Id='{0}' Identifier='Core' Version='1.2.0.0' RequireRestart='true' Name='core.txt'><Download>core/1.2/core.txt</Download></Object>" +
                "<Object Id='{1}' Identifier='Other' Version='2.0.0.0' RequireRestart='false' Name='other.txt'><Download /></Object></Objects>", core, Guid.NewGuid()));

            var objects = new Dependency(Settings, path).Process(catalogue).Root.Elements().ToArray();

            // Expected result: Other is dropped, and Core loses its Identifier attribute while its
            // other attributes and Download child stay in order.
            Assert.Equal(string.Format("<Object Id=\"{0}\" Version=\"1.2.0.0\" RequireRestart=\"true\" Name=\"core.txt\"><Download>core/1.2/core.txt</Download></Object>", core),
                objects.Single().ToString(SaveOptions.DisableFormatting));
        }
    }
}
