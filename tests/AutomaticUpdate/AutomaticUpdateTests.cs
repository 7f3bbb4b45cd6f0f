using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using UpdateProgram = telviRo.AutomaticUpdate.Program;

namespace telviRo.Tests.AutomaticUpdate
{
    /// <summary>
    /// The updater's job on a client folder and an update folder made in a temp folder; the
    /// window (UpdateForm) is left out, the calls it makes on Program are made here.
    /// </summary>
    public class AutomaticUpdateTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "automaticupdate-" + Guid.NewGuid().ToString("N"));
        private readonly string client;
        private readonly string location;

        public AutomaticUpdateTests()
        {
            client = Directory.CreateDirectory(Path.Combine(root, "client")).FullName;
            location = Directory.CreateDirectory(Path.Combine(root, "location")).FullName;
            File.WriteAllText(Path.Combine(client, "telviRo.exe"), "old exe");
            File.WriteAllText(Path.Combine(client, "meldaRel.dll"), "old dll");
            File.WriteAllText(Path.Combine(client, "keep.txt"), "keep");
            File.WriteAllText(Path.Combine(location, "telviRo.exe"), "new exe");
            UpdateProgram.UpdateDirectory = Path.Combine(client, "Updates");
            UpdateProgram.currentSizeDownloaded = 0;
            UpdateProgram.currentSizeExtracted = 0;
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void DownloadsFromAFolderAndAnHttpAddressAndInstallsIntoTheClientFolder()
        {
            var files = new Dictionary<string, byte[]>
            {
                { "/meldaRel.dll", Encoding.ASCII.GetBytes("new dll") },
                { "/added.txt", Encoding.ASCII.GetBytes("added") }
            };
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = server.GetContext();
                        byte[] body = files[context.Request.Url.AbsolutePath];
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            try
            {
                UpdateProgram.DownloadUpdates(location + ";" + prefix + "meldaRel.dll;" + prefix + "added.txt", UpdateProgram.UpdateDirectory);
            }
            finally { server.Close(); }

            Assert.Equal("new exe", File.ReadAllText(Path.Combine(client, "telviRo.exe")));
            Assert.Equal("new dll", File.ReadAllText(Path.Combine(client, "meldaRel.dll")));
            Assert.Equal("added", File.ReadAllText(Path.Combine(client, "added.txt")));
            Assert.Equal("keep", File.ReadAllText(Path.Combine(client, "keep.txt")));
            Assert.False(Directory.Exists(Path.Combine(client, "Updates")));
            // The window's progress reaches its end only when both counters reach the total size.
            Assert.Equal(7 + 7 + 5, UpdateProgram.currentSizeDownloaded);
            Assert.Equal(7 + 7 + 5, UpdateProgram.currentSizeExtracted);
            Assert.Equal("old exe", File.ReadAllText(Path.Combine(client, "UpdateBackup", "telviRo.exe")));

            UpdateProgram.DeleteBackupFiles();

            Assert.False(Directory.Exists(Path.Combine(client, "UpdateBackup")));
        }

        [Fact]
        public void RollbackAfterInstallingPutsTheClientFolderBack()
        {
            File.WriteAllText(Path.Combine(location, "added.txt"), "added");
            UpdateProgram.DownloadUpdates(location, UpdateProgram.UpdateDirectory);
            Assert.Equal("new exe", File.ReadAllText(Path.Combine(client, "telviRo.exe")));

            // What the window does when it is closed before the end.
            UpdateProgram.DeleteDownloadedFiles();
            UpdateProgram.Rollback();

            Assert.Equal("old exe", File.ReadAllText(Path.Combine(client, "telviRo.exe")));
            Assert.Equal("old dll", File.ReadAllText(Path.Combine(client, "meldaRel.dll")));
            Assert.False(File.Exists(Path.Combine(client, "added.txt")));
            Assert.False(Directory.Exists(Path.Combine(client, "UpdateBackup")));
        }

        [Fact]
        public void AMissingUpdateFileLeavesTheClientFolderWholeAndIsLogged()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telviRo.AutomaticUpdate.exe");
            File.Copy(exe, Path.Combine(client, Path.GetFileName(exe)));
            bool mono = Type.GetType("Mono.Runtime") != null;
            // Process id 0 is not waited for: the missing file stops the updater before that.
            string arguments = "0 \"" + location + ";" + Path.Combine(location, "meldaRel.dll") + "\"";
            var start = new ProcessStartInfo(mono ? "mono" : Path.Combine(client, Path.GetFileName(exe)))
            {
                Arguments = mono ? "\"" + Path.Combine(client, Path.GetFileName(exe)) + "\" " + arguments : arguments,
                WorkingDirectory = Path.GetTempPath(),
                UseShellExecute = false
            };
            using (Process p = Process.Start(start)) { Assert.True(p.WaitForExit(60000)); }

            Assert.Equal("old exe", File.ReadAllText(Path.Combine(client, "telviRo.exe")));
            Assert.Equal("old dll", File.ReadAllText(Path.Combine(client, "meldaRel.dll")));
            Assert.False(Directory.Exists(Path.Combine(client, "Updates")));
            Assert.False(Directory.Exists(Path.Combine(client, "UpdateBackup")));
            Assert.Contains("meldaRel.dll", File.ReadAllText(Path.Combine(client, "ApplicationErrorLog.txt")));
        }
    }
}
