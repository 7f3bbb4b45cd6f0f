/*
 * Calls PdfPrintService.PrintPdf with a new ABCpdf Doc and a fresh temporary folder, and expects
 * an InvalidOperationException whose message mentions the licence and no file written. The folder
 * is deleted whatever the outcome.
 */
using System;
using System.IO;
using telviRo.Application.Services;
using WebSupergoo.ABCpdf10;
using Xunit;

namespace telviRo.Tests.External
{
    /// <summary>
    /// Printing a chart goes through the PDF renderer, whose licence check stays in force.
    /// </summary>
    public class PdfPrintTests
    {
        [Fact]
        public void PrintingAChartIsRefusedAtTheRenderersLicence()
        {
            string folder = Path.Combine(Path.GetTempPath(), "print-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var ex = Assert.Throws<InvalidOperationException>(() => PdfPrintService.PrintPdf(new Doc(), folder));
                Assert.Contains("licence", ex.Message);
                Assert.Empty(Directory.GetFiles(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
