// Stand-in for the charting portal's sign-in services and the hospital's ER message service. Run it
// with the addresses and keys that telviRo's settings name (ChartingPortal*URL, CFProbeURL,
// SSo_EncriptionKey; RestAPIURL, EncodedBasicKey):
//   mono ChartingPortal.exe http://127.0.0.1:8086/ <key> http://127.0.0.1:8087/api/ <basic key>
// Each line typed, "<PRID> <text>", is a message of the ER to the crew of that chart.
using System;

namespace ChartingPortal
{
    /// <summary>
    /// Runs the portal and ER message stand-ins from the command line until its input ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8086/";
            string erUrl = args.Length > 2 ? args[2] : "http://127.0.0.1:8087/api/";
            using (var portal = new PortalServer(url, args.Length > 1 ? args[1] : string.Empty))
            using (var er = new ErMessageServer(erUrl, args.Length > 3 ? args[3] : string.Empty))
            {
                portal.SignedIn += (user, passed) => Console.WriteLine((passed ? "signed in " : "refused ") + user);
                portal.Start();
                er.Start();
                Console.WriteLine("charting portal stand-in listening on " + url);
                Console.WriteLine("ER message service stand-in listening on " + erUrl);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] parts = line.Split(new[] { ' ' }, 2);
                    if (parts.Length == 2)
                        er.Send(parts[0], parts[1]);
                }
            }
        }
    }
}
