// Stand-in for the charting portal's sign-in services. Run it with the address and the single
// sign-on key that telviRo's settings name (ChartingPortal*URL, CFProbeURL, SSo_EncriptionKey):
//   mono ChartingPortal.exe http://127.0.0.1:8086/ <key>
using System;

namespace ChartingPortal
{
    /// <summary>
    /// Runs the portal stand-in from the command line until its input ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8086/";
            using (var portal = new PortalServer(url, args.Length > 1 ? args[1] : string.Empty))
            {
                portal.SignedIn += (user, passed) => Console.WriteLine((passed ? "signed in " : "refused ") + user);
                portal.Start();
                Console.WriteLine("charting portal stand-in listening on " + url);
                while (Console.ReadLine() != null)
                {
                }
            }
        }
    }
}
