using System.Data;
using System.Linq;
using System.Text;
using meldaRel;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// The census tract look-up of a patient's address, and a support ticket with its two log
    /// files, as telviRo's patient details and support screens send them.
    /// </summary>
    public class CensusAndSupportTests : CommunicationsTest
    {
        [Fact]
        public void AKnownAddressGivesItsTractAndAnUnknownOneNone()
        {
            Assert.Equal("0012.03", Communications.GetCensusTract("12 Oak St", "", "Springfield", "IL", ""));
            // The same tract comes back when the street differs only in letter case and only the
            // ZIP code is given instead of city and state.
            Assert.Equal("0012.03", Communications.GetCensusTract("12 OAK ST", "Apt 2", "", "", "62701"));
            Assert.Equal("", Communications.GetCensusTract("99 Nowhere Rd", "", "Springfield", "IL", "62701"));
        }

        [Fact]
        public void TheServerKeepsTheTicketAndItsLogs()
        {
            // The ticket needs a registered device: the server records the device's MACHINE_ID as
            // the ticket's DEVICE_NAME, which is checked further on.
            this.RegisterDevice();
            var details = new DataTable("Details");
            details.Columns.Add("requestor_id", typeof(int));
            details.Columns.Add("question", typeof(string));
            details.Rows.Add(ServerData.UserId, "The monitor import stops halfway.");
            byte[] appLog = Encoding.UTF8.GetBytes("app error");
            byte[] commLog = Encoding.UTF8.GetBytes("comm error");

            int ticket = Communications.SubmitSupportTicket(details, appLog, commLog);

            DataRow kept = Assert.Single(this.Received.Tables["TICKETS"].Rows.Cast<DataRow>());
            Assert.Equal(ticket, kept["TICKET_ID"]);
            Assert.Contains("The monitor import stops halfway.", (string)kept["INFO_XML"]);
            // The ticket's DEVICE_NAME is the server-side MACHINE_ID from registration, not the
            // common name "Medic 7".
            Assert.Equal(this.Received.Tables["DEVICES"].Rows[0]["MACHINE_ID"], kept["DEVICE_NAME"]);
            // Filtering by ticket number and sorting by file name fixes the order, so logs[0] is
            // the application log and logs[1] the communications log.
            DataRow[] logs = this.Received.Tables["TICKET_DOCUMENTS"].Rows.Cast<DataRow>().Where(r => (int)r["TICKET_ID"] == ticket).OrderBy(r => (string)r["FILENAME"]).ToArray();
            Assert.Equal(new[] { "applicationErrorLog.txt", "commErrorLog.txt" }, logs.Select(r => r["FILENAME"]));
            Assert.Equal(appLog, (byte[])logs[0]["DATA"]);
            Assert.Equal(commLog, (byte[])logs[1]["DATA"]);
        }
    }
}
