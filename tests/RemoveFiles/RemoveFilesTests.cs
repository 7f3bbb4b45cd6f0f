/*
 * Runs telviRo.RemoveFiles.exe from a copy in a new temporary folder and checks which of the files
 * and folders seeded beside it are gone afterwards. The folder holds the names expected to go next
 * to near-misses (a .bak suffix, an unrelated file, another folder). The process starts with a
 * different working directory, so the result shows it works on its own folder. The finally block
 * deletes the folder whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace telviRo.Tests.RemoveFiles
{
    public class RemoveFilesTests
    {
        [Fact]
        public void DeletesExactlyTheListedFilesAndFoldersBesideTheExe()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run gets its own folder.
            string dir = Path.Combine(Path.GetTempPath(), "removefiles-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telviRo.RemoveFiles.exe");
                File.Copy(exe, Path.Combine(dir, Path.GetFileName(exe)));
                foreach (string f in new[] { "CommErrorLog.txt", "telviRo.SDF", "TemplateComplete.xsl", "keep.txt", "telviRo.sdf.bak" })
                    File.WriteAllText(Path.Combine(dir, f), "x");
                // Each folder holds sub/a.txt, so deleting it needs a recursive delete of a
                // non-empty tree.
                foreach (string d in new[] { "RefDocs", "PDFTemp", "Keep" })
                    File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, d, "sub")).FullName, "a.txt"), "x");

                // Mono is detected by its Mono.Runtime type; there the exe runs through the mono
                // command with its quoted path, elsewhere directly.
                var start = new ProcessStartInfo(Type.GetType("Mono.Runtime") != null ? "mono" : Path.Combine(dir, Path.GetFileName(exe)))
                {
                    Arguments = Type.GetType("Mono.Runtime") != null ? "\"" + Path.Combine(dir, Path.GetFileName(exe)) + "\"" : "",
                    WorkingDirectory = Path.GetTempPath(),
                    UseShellExecute = false
                };
                // If the 60-second wait runs out, reading ExitCode throws because the process has
                // not exited, and the test fails.
                using (Process p = Process.Start(start)) { p.WaitForExit(60000); Assert.Equal(0, p.ExitCode); }

                Assert.False(File.Exists(Path.Combine(dir, "CommErrorLog.txt")));
                Assert.False(File.Exists(Path.Combine(dir, "telviRo.SDF")));
                Assert.False(File.Exists(Path.Combine(dir, "TemplateComplete.xsl")));
                Assert.False(Directory.Exists(Path.Combine(dir, "RefDocs")));
                Assert.False(Directory.Exists(Path.Combine(dir, "PDFTemp")));
                // These survive, so matching is by exact name, not by prefix, extension or folder
                // content.
                Assert.True(File.Exists(Path.Combine(dir, "keep.txt")));
                Assert.True(File.Exists(Path.Combine(dir, "telviRo.sdf.bak")));
                Assert.True(Directory.Exists(Path.Combine(dir, "Keep", "sub")));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
