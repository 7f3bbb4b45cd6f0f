/*
 * Prints an ABCpdf document by saving it as an XPS file, submitting that file to the local default
 * print queue and then deleting it.
 */
using System;
using System.Windows;
using System.Printing;
using WebSupergoo.ABCpdf10;
using telviRo.Domain;
using System.IO;
using telviRo.Framework;



namespace telviRo.Application.Services
{
    public static class PdfPrintService
    {

        public static void PrintPdf(Doc doc, string path)
        {
            try
            {
                doc.SaveOptions.FileExtension = ".xps";

                // The temp name starts with "/", so a path of "C:\out" gives "C:\out/tempXPS.xps";
                // every call with the same path reuses that one file.
                doc.Save(path + PdfPrintService.tempXPSName);

                PdfPrintService.PrintXPS(path + PdfPrintService.tempXPSName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Only reached when saving and printing succeeded; a failed delete is logged and
            // swallowed.
            try
            {
                System.IO.File.Delete(path + PdfPrintService.tempXPSName);
            }
            catch (Exception exc)
            {
                FileLogger fileLogger = new FileLogger();
                fileLogger.LogApplicationError(exc);    
                               
            }

        }

        public static void PrintXPS(string path)
        {

            LocalPrintServer lps = new LocalPrintServer();

            PrintQueue p = LocalPrintServer.GetDefaultPrintQueue();

            try
            {
                p.AddJob("Print", path, false);
                

            }
            catch (Exception ex)
            {
              throw ex;  
            }
        }

        private static string tempXPSName = "/tempXPS.xps";
    }
}
