// Stand-in for the mobile server: MobileServer.exe <address> <held tables> [received tables]
// serves the tables of a DataSet XML file (written with its schema) at the address until Enter is
// pressed, then writes what it received to the third file (or prints it).
using System;
using System.Data;

namespace MobileServerStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: MobileServer.exe <address, e.g. http://127.0.0.1:8080/MobileService.svc> <held tables .xml> [received tables .xml]");
                return 1;
            }

            DataSet held = new DataSet();
            held.ReadXml(args[1], XmlReadMode.ReadSchema);

            using (MobileServerHost host = new MobileServerHost(args[0], held))
            {
                Console.WriteLine("Mobile server stand-in at {0} (MTOM at {0}/mtom); Enter stops it.", args[0]);
                Console.ReadLine();

                if (args.Length > 2)
                    host.Service.Received.WriteXml(args[2], XmlWriteMode.WriteSchema);
                else
                    host.Service.Received.WriteXml(Console.Out);
            }

            return 0;
        }
    }
}
