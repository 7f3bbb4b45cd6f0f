/*
 * Drives MonitorImport against a temporary folder tree that each test creates and Dispose deletes.
 * Config writes an application config naming the import folder, and ExportCase writes a case
 * folder with an XML description, a PNG report and a binary recording. The first test starts
 * listening, exports a case and waits for needToSelectCase, then reads the case, its events,
 * reports and recording, and completes the import, which removes the case. The second test shows
 * which settings and folder states the constructor and listenForImport refuse.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using evteZaEKGInterface;
using Xunit;

namespace telviRo.Tests.External
{
    /// <summary>
    /// The EKG import as telviRo's EKGMonitorImport joins it: the monitor's exported case folder is
    /// read while listening, and the case, its events, reports and recording are handed over.
    /// </summary>
    public class EKGMonitorImportTests : IDisposable
    {
        /// <summary>
        /// A unique name under the temp folder keeps runs apart.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ekg-" + Guid.NewGuid().ToString("N"));
        private readonly string importFolder;

        public EKGMonitorImportTests()
        {
            this.importFolder = Path.Combine(this.root, "import");
            Directory.CreateDirectory(this.importFolder);
        }

        public void Dispose()
        {
            Directory.Delete(this.root, true);
        }

        /// <summary>
        /// The whole file is rewritten on each call, so the settings passed replace any earlier
        /// ones.
        /// </summary>
        private string Config(string settings)
        {
            string path = Path.Combine(this.root, "telviRo.exe.config");
            File.WriteAllText(path, "<?xml version=\"1.0\"?><configuration><appSettings>" + settings + "</appSettings></configuration>");
            return path;
        }

        private void ExportCase(string caseId)
        {
            string folder = Path.Combine(this.importFolder, caseId);
            Directory.CreateDirectory(folder);
            using (var bmp = new Bitmap(40, 30))
                bmp.Save(Path.Combine(folder, "12lead.png"), ImageFormat.Png);
            File.WriteAllBytes(Path.Combine(folder, "case.bin"), new byte[] { 1, 2, 3, 4 });
            // CaseID matches the folder name, and the Report and Recording elements name the two
            // files written just before.
            File.WriteAllText(Path.Combine(folder, "case.xml"),
                "<Case CaseID='" + caseId + "' PowerOnTime='2024-05-01T10:00:00' PatientRecordID='42' LastName='Doe' FirstName='Jo'>" +
                "<Event Type='1' DT='2024-05-01T10:05:00' HR='88' BPS='120' BPD='80' SaO2='97' />" +
                "<Event Type='7' DT='2024-05-01T10:06:00' Procedure='Defibrillation' Field1='200J' Attempts='1' Success='Y' />" +
                "<Report Type='12' File='12lead.png' Name='12-Lead 10:07' />" +
                "<Recording File='case.bin' /></Case>");
        }

        [Fact]
        public void AnExportedCaseIsReadWhileListeningAndGoneOnceImported()
        {
            var tables = new DataSet();
            DataTable events = tables.Tables.Add("SERVICE_MDT_ZOLL_EVENTS");
            events.Columns.Add("EVENT_TYPE", typeof(int));
            // The table holds an EVENT_TYPE 1 row, and the event of type 1 comes back selected
            // while the type 7 event does not.
            events.Rows.Add(1);
            // The ZOLL import takes its folder from the PhilipsImportDirectory setting here.
            var import = new MonitorImport(MonitorImport.MonitorType.ZOLL, tables, this.Config("<add key='PhilipsImportDirectory' value='" + this.importFolder + "' />"));
            var selectCase = new ManualResetEventSlim();
            int lastProgress = 0;
            import.needToSelectCase += () => selectCase.Set();
            import.processingCaseProgress += p => lastProgress = p;

            import.listenForImport(42);
            this.ExportCase("C-17");
            // needToSelectCase fires once the exported case is read, and the test waits up to 15
            // seconds for it.
            Assert.True(selectCase.Wait(TimeSpan.FromSeconds(15)), "the case was not picked up");
            import.stopListeningForImport();

            EKGCase ekgCase = Assert.Single(import.getCases());
            Assert.Equal("C-17", ekgCase.CaseID);
            Assert.Equal("ZOLL", ekgCase.DeviceType);
            Assert.Equal("42", ekgCase.PatientRecordID);
            // Progress has reached 100 by the time the case is offered.
            Assert.Equal(100, lastProgress);

            var caseEvents = import.getEvents(ekgCase);
            Assert.Equal(2, caseEvents.Count);
            Assert.True(caseEvents[0].selected);
            Assert.Equal("88", caseEvents[0].hr);
            Assert.False(caseEvents[1].selected);
            Assert.Equal("Defibrillation", caseEvents[1].procedure);
            Assert.Equal("200J", caseEvents[1].field1);

            EKGReport report = Assert.Single(import.getReports(ekgCase));
            Assert.Equal("12-Lead 10:07", report.DisplayName);
            Assert.True(report.Selected);
            Assert.Equal(40, report.Image.Width);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, import.getBinary(ekgCase).Contents);

            import.importComplete(ekgCase);
            Assert.Empty(import.getCases());
            Assert.False(Directory.Exists(Path.Combine(this.importFolder, "C-17")));
        }

        [Fact]
        public void AnImportThatCannotReachItsFolderIsRefused()
        {
            // With no settings, the ZOLL import is refused at construction. A Lifepak12 import
            // with ZollTransmitMethod Serial is refused as well, even though its ZollDrive folder
            // exists.
            Assert.Throws<MonitorConfgiurationException>(() => new MonitorImport(MonitorImport.MonitorType.ZOLL, new DataSet(), this.Config("")));
            Assert.Throws<MonitorConfgiurationException>(() => new MonitorImport(MonitorImport.MonitorType.Lifepak12, new DataSet(),
                this.Config("<add key='ZollTransmitMethod' value='Serial' /><add key='ZollDrive' value='" + this.importFolder + "' />")));

            var import = new MonitorImport(MonitorImport.MonitorType.Lifepak12, new DataSet(),
                this.Config("<add key='ZollTransmitMethod' value='Drive' /><add key='ZollDrive' value='" + this.importFolder + "' />"));
            // With Drive, a folder that is gone by the time of listening fails in listenForImport,
            // not in the constructor.
            Directory.Delete(this.importFolder);
            Assert.Throws<MonitorListenException>(() => import.listenForImport(42));
            Directory.CreateDirectory(this.importFolder);
        }
    }
}
