/*
 * Deletes a fixed set of files and subdirectories found directly in the program's own base
 * directory. Files are removed first, then directories with their contents, and a failure on one
 * entry is ignored so the rest are still tried.
 */
using System;
using System.Linq;
using System.IO;

namespace telviRo.RemoveFiles
{
    class Program
    {

        /// <summary>
        /// Entries must be lowercase because each name is lowercased before the lookup, so "Print"
        /// never matches.
        /// </summary>
        static string[] directoriesToDelete = {"refdocs", "pdftemp", "template", "print"};//*** note that all of the lower case letters are required
        static string[] filesToDelete = {"commerrorlog.txt", "applicationerrorlog.txt", "telviro.sdf", "templatecomplete.xsl", "monitorlog.txt", "generalerrorlog.txt"};
                                                                                              
        static void Main(string[] args)
        {

            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

            // Only the top level is scanned.
            foreach (FileInfo f in dir.GetFiles())
            {
                if (filesToDelete.Contains(f.Name.ToLower()))
                {
                    try
                    {
                        f.Delete();
                    }
                    catch { }
                }
            }

            foreach (DirectoryInfo d in dir.GetDirectories())
            {
                if (directoriesToDelete.Contains(d.Name.ToLower()) && Directory.Exists(d.FullName))
                {
                    try
                    {
                        // Passing true also removes everything inside the directory.
                        Directory.Delete(d.FullName, true);
                    }
                    catch { }
                }
            }

        }
    }
}
