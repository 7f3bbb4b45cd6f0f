using System;
using System.IO;
using System.Reflection;
using ChartingPortal;
using meldaRel;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// The connection telviRo opens at its start (Communications.Open) with telviRo's shipped
    /// settings: its internet probe reaches the charting portal stand-in on this machine, so none of
    /// the code's fixed outside fallbacks is tried.
    /// </summary>
    public class ConnectionTests
    {
        [Fact]
        public void WithTelviRosShippedSettingsTheInternetProbeReachesThisMachine()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain shipped = AppDomain.CreateDomain("telviRo.exe.config", null,
                new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "telviRo.exe.config") });
            try
            {
                using (var portal = new PortalServer("http://127.0.0.1:8086/", string.Empty))
                {
                    portal.Start();
                    shipped.DoCallBack(Probe);
                }
                Assert.Equal(100, shipped.GetData("internetStatus"));
            }
            finally
            {
                AppDomain.Unload(shipped);
            }
        }

        private static void Probe()
        {
            MethodInfo probe = typeof(Communications).GetMethod("hasInternetConnection", BindingFlags.Static | BindingFlags.NonPublic);
            AppDomain.CurrentDomain.SetData("internetStatus", probe.Invoke(null, null));
        }
    }
}
