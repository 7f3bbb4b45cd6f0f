using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace telviRo.AutomaticUpdate
{
    /// <summary>
    /// Started by telviRo as <c>telviRo.AutomaticUpdate.exe &lt;process id&gt; &lt;update locations&gt;</c>
    /// from the client's folder, which is also the folder of this exe. The update locations are the
    /// PATH the mobile server returned, one or more entries separated by ';': a folder whose files
    /// are the update files, or the address (http or file path) of one update file. The files are
    /// downloaded into <see cref="UpdateDirectory"/>, then installed over the client's files, whose
    /// old copies are kept in a backup folder until the update has finished.
    /// </summary>
    public static class Program
    {
        #region Fields

        private const string MobileFileName = "telviRo.exe";
        private const string ApplicationErrorLogFileName = "ApplicationErrorLog.txt";
        private const string BackupDirectoryName = "UpdateBackup";

        /// <summary>
        /// The command-line arguments: the client's process id, then its update locations.
        /// </summary>
        public static string[] strings;

        /// <summary>
        /// The folder the update files are downloaded to, inside the client's folder.
        /// </summary>
        public static string UpdateDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updates");

        /// <summary>
        /// Size in bytes of all update files, found before the download starts.
        /// </summary>
        public static long TotalFileSize;

        /// <summary>
        /// Bytes downloaded so far.
        /// </summary>
        public static long currentSizeDownloaded;

        /// <summary>
        /// Bytes of the downloaded files installed into the client's folder so far.
        /// </summary>
        public static long currentSizeExtracted;

        /// <summary>
        /// Names of the client files replaced or added, in the order they were installed. The
        /// install, the rollback and the deletion of the backups lock it, as the window calls them
        /// from threads of its own.
        /// </summary>
        private static readonly List<string> installedFiles = new List<string>();

        #endregion

        #region Properties

        /// <summary>
        /// The client's folder: the folder that holds <see cref="UpdateDirectory"/>.
        /// </summary>
        private static string ClientDirectory
        {
            get { return Directory.GetParent(UpdateDirectory).FullName; }
        }

        private static string BackupDirectory
        {
            get { return Path.Combine(ClientDirectory, BackupDirectoryName); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Finds the size of the update, waits for the client to close, then shows the update
        /// window, which downloads and installs the update and starts the client again.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // telviRo passes the locations unquoted, so a location with a space comes split in
            // several arguments: they are joined again into strings[1].
            strings = args.Length > 2 ? new[] { args[0], string.Join(" ", args.Skip(1)) } : args;
            try
            {
                TotalFileSize = GetUpdateFiles(strings[1]).Sum(file => GetFileSize(file));
                StopMobile(int.Parse(strings[0]));
            }
            catch (Exception exception)
            {
                LogApplicationError(exception);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UpdateForm());
        }

        /// <summary>
        /// Downloads the update files from the locations into the directory, then installs them
        /// into the client's folder, backing up each file they replace. On failure the error is
        /// logged, the client's folder is rolled back and the updater shuts down.
        /// </summary>
        /// <param name="locations">Update locations separated by ';'.</param>
        /// <param name="directory">Folder to download to.</param>
        public static void DownloadUpdates(string locations, string directory)
        {
            // Held until the install has finished, and after a failure until the updater has shut
            // down: DeleteBackupFiles waits for it, so the window, whose progress can round to 100
            // before the last file is installed, deletes no backups and starts no client before the
            // install has finished, nor after a failure.
            lock (installedFiles)
            {
                try
                {
                    Directory.CreateDirectory(directory);
                    List<string> downloadedFiles = new List<string>();
                    foreach (Uri file in GetUpdateFiles(locations))
                    {
                        string fileName = Path.GetFileName(file.LocalPath);
                        using (WebResponse response = WebRequest.Create(file).GetResponse())
                        using (Stream input = response.GetResponseStream())
                        using (FileStream output = File.Create(Path.Combine(directory, fileName)))
                        {
                            byte[] buffer = new byte[81920];
                            int read;
                            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                output.Write(buffer, 0, read);
                                currentSizeDownloaded += read;
                            }
                        }
                        downloadedFiles.Add(fileName);
                    }

                    Directory.CreateDirectory(BackupDirectory);
                    foreach (string fileName in downloadedFiles)
                    {
                        string downloadedFile = Path.Combine(directory, fileName);
                        string clientFile = Path.Combine(ClientDirectory, fileName);
                        long size = new FileInfo(downloadedFile).Length;
                        if (File.Exists(clientFile))
                        {
                            File.Move(clientFile, Path.Combine(BackupDirectory, fileName));
                        }
                        installedFiles.Add(fileName);
                        File.Move(downloadedFile, clientFile);
                        currentSizeExtracted += size;
                    }
                    Directory.Delete(directory, true);
                }
                catch (Exception exception)
                {
                    LogApplicationError(exception);
                    DeleteDownloadedFiles();
                    Rollback();
                    Shutdown();
                }
            }
        }

        /// <summary>
        /// Puts the backed-up client files back and removes the files the update added.
        /// </summary>
        public static void Rollback()
        {
            lock (installedFiles)
            {
                foreach (string fileName in installedFiles)
                {
                    string clientFile = Path.Combine(ClientDirectory, fileName);
                    string backupFile = Path.Combine(BackupDirectory, fileName);
                    if (File.Exists(clientFile))
                    {
                        File.Delete(clientFile);
                    }
                    if (File.Exists(backupFile))
                    {
                        File.Move(backupFile, clientFile);
                    }
                }
                DeleteBackupFiles();
            }
        }

        /// <summary>
        /// Deletes the backups of the replaced client files; the update can no longer be rolled back.
        /// </summary>
        public static void DeleteBackupFiles()
        {
            lock (installedFiles)
            {
                // Forgotten first: should the deletion fail part way, a rollback must not remove
                // installed files whose backups are gone.
                installedFiles.Clear();
                if (Directory.Exists(BackupDirectory))
                {
                    Directory.Delete(BackupDirectory, true);
                }
            }
        }

        /// <summary>
        /// Deletes the download folder with the files downloaded so far.
        /// </summary>
        public static void DeleteDownloadedFiles()
        {
            if (Directory.Exists(UpdateDirectory))
            {
                Directory.Delete(UpdateDirectory, true);
            }
        }

        /// <summary>
        /// Starts the client (telviRo.exe) from its folder.
        /// </summary>
        public static void StartMobile()
        {
            Process.Start(new ProcessStartInfo(Path.Combine(ClientDirectory, MobileFileName))
            {
                WorkingDirectory = ClientDirectory,
                UseShellExecute = false
            });
        }

        /// <summary>
        /// Ends the updater.
        /// </summary>
        public static void Shutdown()
        {
            Environment.Exit(1);
        }

        /// <summary>
        /// Appends the error to the client's application error log.
        /// </summary>
        public static void LogApplicationError(Exception exception)
        {
            File.AppendAllText(Path.Combine(ClientDirectory, ApplicationErrorLogFileName),
                "DateTime(MM-DD-YYYY-H-M-S-MS) :" + DateTime.Now.ToString(" MM-dd-yyyy-H-m-s-fff") +
                "\r\nApplication : telviRo.AutomaticUpdate" +
                "\r\nExceptionDetails/Information : " + exception.Message + Environment.NewLine + exception.StackTrace + Environment.NewLine);
        }

        /// <summary>
        /// Lists the update files: every file of a folder location, or the location itself.
        /// </summary>
        private static IEnumerable<Uri> GetUpdateFiles(string locations)
        {
            foreach (string location in locations.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Directory.Exists(location))
                {
                    foreach (string file in Directory.GetFiles(location))
                    {
                        yield return new Uri(file);
                    }
                }
                else
                {
                    yield return new Uri(location);
                }
            }
        }

        private static long GetFileSize(Uri file)
        {
            WebRequest request = WebRequest.Create(file);
            request.Method = "HEAD";
            using (WebResponse response = request.GetResponse())
            {
                return response.ContentLength;
            }
        }

        /// <summary>
        /// Waits for the client to close (it shuts itself down after starting the updater), and
        /// stops it if it has not closed within 30 seconds.
        /// </summary>
        private static void StopMobile(int processId)
        {
            Process mobile;
            try
            {
                mobile = Process.GetProcessById(processId);
            }
            catch (ArgumentException)
            {
                // Already closed.
                return;
            }
            // Polls rather than WaitForExit, which does not wait for a process that this one did not
            // start under Mono.
            for (int waited = 0; !mobile.HasExited && waited < 30000; waited += 100)
            {
                Thread.Sleep(100);
            }
            if (!mobile.HasExited)
            {
                mobile.Kill();
            }
        }

        #endregion
    }
}
