using System;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using meldaRel;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// A chart printed as telviRo's print preview asks for it: every part the service prints (the
    /// print settings), a custom form's image split into pages by ComboBitmap, and the print design
    /// the server sent applied to the chart's XML. (Signatures go through ImageTools, which is WPF:
    /// the chart has none.)
    /// </summary>
    public class PrintTests : CommunicationsTest
    {
        [Fact]
        public void TheChartPrintsThroughTheServersDesignWithItsFormSplitIntoPagesAtBlankRows()
        {
            string html = this.PrintChartWithForm(3600, g =>
            {
                g.Clear(Color.Black);
                g.FillRectangle(Brushes.White, 0, 1500, 300, 1);
                g.FillRectangle(Brushes.White, 0, 2900, 300, 1);
            });

            Assert.Contains("<h1>Rivera</h1>", html);
            Assert.Contains("<p class=\"service\">County EMS</p>", html);
            string pages = html.Split(new[] { "<p class=\"form\">" }, System.StringSplitOptions.None)[1].Split('<')[0];
            int[] heights = pages.Split(',').Select(path =>
            {
                using (var page = new Bitmap(path))
                    return page.Height;
            }).ToArray();
            // Each page ends at the last blank row it holds: 0-1499, 1500-2899, then the rest to 3599.
            Assert.Equal(new[] { 1500, 1400, 700 }, heights);
        }

        [Fact]
        public void AChartWhoseFormIsAllWhitePrintsWithoutPagesForTheForm()
        {
            string html = this.PrintChartWithForm(600, g => g.Clear(Color.White));

            Assert.Contains("<h1>Rivera</h1>", html);
            Assert.DoesNotContain(".png", html);
        }

        /// <summary>
        /// Prints a new chart of patient Rivera whose custom form is a 300 pixel wide image drawn by
        /// draw.
        /// </summary>
        private string PrintChartWithForm(int height, Action<Graphics> draw)
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            int prid = this.NewChart();
            this.Execute("INSERT INTO PR_PTMAIN (PRID, PTID, LNAME, FNAME) VALUES (@PRID, @PTID, @LNAME, @FNAME)",
                new SqlCeParameter("@PRID", prid), new SqlCeParameter("@PTID", 0), new SqlCeParameter("@LNAME", "Rivera"), new SqlCeParameter("@FNAME", "Ana"));
            byte[] form;
            using (var image = new Bitmap(300, height))
            using (var png = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(image))
                    draw(g);
                image.Save(png, ImageFormat.Png);
                form = png.ToArray();
            }
            this.Execute("INSERT INTO PR_FORMS_CUSTOM_PDF (PRID, FORM_ID, SEQ, IMAGEDATA) VALUES (@PRID, @FORM_ID, @SEQ, @IMAGE)",
                new SqlCeParameter("@PRID", prid), new SqlCeParameter("@FORM_ID", 1), new SqlCeParameter("@SEQ", 1), new SqlCeParameter("@IMAGE", form));

            return Communications.PrintChart((ulong)prid, this.DatabasePath);
        }
    }
}
