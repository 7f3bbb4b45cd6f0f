using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.CSharp;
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
            string prefix;
            HttpListener server = Serve(files, out prefix);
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
            // Process id 0 is not waited for: the missing file stops the updater before that.
            this.RunUpdater("0 \"" + location + ";" + Path.Combine(location, "meldaRel.dll") + "\"");

            Assert.Equal("old exe", File.ReadAllText(Path.Combine(client, "telviRo.exe")));
            Assert.Equal("old dll", File.ReadAllText(Path.Combine(client, "meldaRel.dll")));
            Assert.False(Directory.Exists(Path.Combine(client, "Updates")));
            Assert.False(Directory.Exists(Path.Combine(client, "UpdateBackup")));
            Assert.Contains("meldaRel.dll", File.ReadAllText(Path.Combine(client, "ApplicationErrorLog.txt")));
        }

        [Fact]
        public void AnUpdateFromAFolderWithASpaceInItsNameInstallsAndRestartsTheClient()
        {
            string folder = Directory.CreateDirectory(Path.Combine(root, "Update Files")).FullName;
            CompileClient(Path.Combine(folder, "telviRo.exe"));
            File.WriteAllText(Path.Combine(folder, "meldaRel.dll"), "new dll");

            // As ApplicationController.UpdateMobileClient starts it: the client's id (here one
            // that has closed), a space and the locations, unquoted.
            this.RunUpdater("0 " + folder);

            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "telviRo.exe")), File.ReadAllBytes(Path.Combine(client, "telviRo.exe")));
            Assert.Equal("new dll", File.ReadAllText(Path.Combine(client, "meldaRel.dll")));
            Assert.False(Directory.Exists(Path.Combine(client, "UpdateBackup")));
            for (int waited = 0; !File.Exists(Path.Combine(client, "started.txt")) && waited < 30000; waited += 100)
                System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(client, "started.txt")));
        }

        [Fact]
        public void AFailedInstallLeavesTheClientFolderAsItWasAndDoesNotStartTheClient()
        {
            // Both clients mark their start; the new one is large enough that the window's progress
            // rounds to 100 when the install fails on the repeated meldaRel.dll, the last file.
            CompileClient(Path.Combine(client, "telviRo.exe"));
            byte[] oldClient = File.ReadAllBytes(Path.Combine(client, "telviRo.exe"));
            CompileClient(Path.Combine(location, "telviRo.exe"));
            File.WriteAllText(Path.Combine(location, "meldaRel.dll"), "new dll");
            File.WriteAllText(Path.Combine(location, "added.txt"), "added");
            // A deep folder an interrupted update left in Updates: deleting it after the failure takes
            // the updater a while, in which the window goes on to the end of its progress.
            Directory.CreateDirectory(UpdateProgram.UpdateDirectory + string.Concat(Enumerable.Repeat("/a", 500)));
            string prefix;
            HttpListener server = Serve(new Dictionary<string, byte[]> { { "/meldaRel.dll", Encoding.ASCII.GetBytes("http dll") } }, out prefix);
            try
            {
                this.RunUpdater("0 " + location + ";" + prefix + "meldaRel.dll");
            }
            finally { server.Close(); }
            // A client started by the updater marks its start within this time.
            System.Threading.Thread.Sleep(1000);

            Assert.Equal(oldClient, File.ReadAllBytes(Path.Combine(client, "telviRo.exe")));
            Assert.Equal("old dll", File.ReadAllText(Path.Combine(client, "meldaRel.dll")));
            Assert.False(File.Exists(Path.Combine(client, "added.txt")));
            Assert.False(Directory.Exists(Path.Combine(client, "UpdateBackup")));
            Assert.False(File.Exists(Path.Combine(client, "started.txt")));
        }

        /// <summary>
        /// Makes a client at the path that marks its start in the folder it is started in.
        /// </summary>
        private static void CompileClient(string path)
        {
            using (var compiler = new CSharpCodeProvider())
            {
                Assert.Empty(compiler.CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = path },
                    "class Client { static void Main() { System.IO.File.WriteAllText(\"started.txt\", \"\"); } }").Errors);
            }
        }

        /// <summary>
        /// Serves the files by their paths on a free port of 127.0.0.1 until the server is closed.
        /// </summary>
        private static HttpListener Serve(Dictionary<string, byte[]> files, out string prefix)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            prefix = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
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
            return server;
        }

        /// <summary>
        /// Runs the updater from the client's folder with the arguments, and waits for it to end.
        /// </summary>
        private void RunUpdater(string arguments)
        {
            // The updater and the libraries its window's resources are read with, as its build holds them.
            foreach (string file in new[] { "telviRo.AutomaticUpdate.exe", "System.Resources.Extensions.dll", "System.Memory.dll", "System.Buffers.dll",
                "System.Numerics.Vectors.dll", "System.Runtime.CompilerServices.Unsafe.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(client, file));
            string exe = Path.Combine(client, "telviRo.AutomaticUpdate.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe)
            {
                Arguments = mono ? "\"" + exe + "\" " + arguments : arguments,
                WorkingDirectory = Path.GetTempPath(),
                UseShellExecute = false
            };
            using (Process p = Process.Start(start)) { Assert.True(p.WaitForExit(60000)); }
        }
    }
}
