using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.ServiceModel.Configuration;
using meldaRel;
using meldaRel.MobileServer;
using Microsoft.Win32;
using MobileServerStandIn;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// meldaRel's Communications keeps its state in static fields, the registry and the program's
    /// folder, so its tests run one at a time.
    /// </summary>
    [CollectionDefinition("meldaRel.Communications", DisableParallelization = true)]
    public class CommunicationsCollection
    {
    }

    /// <summary>
    /// Base of the tests of meldaRel.Communications as telviRo calls it: the mobile server stand-in
    /// listening where the test configuration's XMLBasedMobileComm and MTOMBasedMobileComm
    /// endpoints point (127.0.0.1), a local database in a temp folder, and afterwards the
    /// Communications state, the registry key and the files it wrote beside the program removed.
    /// </summary>
    [Collection("meldaRel.Communications")]
    public abstract class CommunicationsTest : IDisposable
    {
        private const string RegistryPath = "SOFTWARE\\evteZa\\telviRo\\3.0";

        private const string RegistryRoot = "SOFTWARE\\evteZa";

        private static readonly string[] ProgramFolders = { "Capture", "Template", "print", "Print", "refDocs" };

        private readonly string folder = Path.Combine(Path.GetTempPath(), "meldarel-" + Guid.NewGuid().ToString("N"));

        private readonly List<string> madeBesideProgram = new List<string>();

        private static readonly bool RegistryRootExisted;

        static CommunicationsTest()
        {
            using (RegistryKey root = Registry.LocalMachine.OpenSubKey(RegistryRoot))
                RegistryRootExisted = root != null;

            // Mono's WCF looks the configured contract (MobileServer.IMobileService) up in the types
            // of every loaded assembly until it finds it, and keeps what it found; each assembly
            // whose WPF base types Mono lacks (telviRo.dll among them) fails one look-up and is
            // passed by in the next.
            while (true)
            {
                try
                {
                    new MobileServiceClient("XMLBasedMobileComm").Abort();
                    break;
                }
                catch (ReflectionTypeLoadException)
                {
                }
            }
        }

        protected CommunicationsTest()
        {
            // meldaRel reads the client's version from the entry assembly, which telviRo.exe is in
            // a run and the test host leaves unset; running an exe's Main sets it for the domain
            // (the stand-in's Main, without arguments, only prints its usage).
            if (Assembly.GetEntryAssembly() == null)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(MobileServerHost).Assembly.Location);

            this.Held = ServerData.Create();
            this.Server = new MobileServerHost(ServerAddress(), this.Held);

            foreach (string name in ProgramFolders)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
                if (!Directory.Exists(path))
                    this.madeBesideProgram.Add(path);
            }
            this.madeBesideProgram.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templatecomplete.xsl"));

            Directory.CreateDirectory(this.folder);
            this.DatabasePath = Path.Combine(this.folder, "telviRo.sdf");

            // telviRo's Communications wrapper listens from its start; meldaRel calls the handler
            // without checking for one.
            this.Progress = new List<int>();
            Communications.ConfigDownloadProgress += this.OnConfigDownloadProgress;
        }

        /// <summary>
        /// Gets the progress the configuration download reported, in order.
        /// </summary>
        protected List<int> Progress { get; private set; }

        protected DataSet Held { get; private set; }

        protected MobileServerHost Server { get; private set; }

        protected DataSet Received
        {
            get { return this.Server.Service.Received; }
        }

        protected string DatabasePath { get; private set; }

        public void Dispose()
        {
            Communications.ConfigDownloadProgress -= this.OnConfigDownloadProgress;
            this.Server.Dispose();
            foreach (string field in new[] { "mobileCEDB", "mobileServer" })
                SetField(field, null);
            Communications.CurrentServiceID = 0;
            Communications.CurrentUserID = 0;
            SetField("DBCreationProgress", 0D);
            Registry.LocalMachine.DeleteSubKeyTree(RegistryRootExisted ? RegistryPath : RegistryRoot, false);
            foreach (string path in this.madeBesideProgram)
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                else if (File.Exists(path))
                    File.Delete(path);
            }
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Signs in and registers this machine as telviRo's setup does: VerifyUserAccount, the
        /// service chosen from its list, RegisterDevice.
        /// </summary>
        protected void RegisterDevice(string deviceName = "Medic 7")
        {
            Communications.VerifyUserAccount(ServerData.UserName, ServerData.Password);
            Communications.CurrentServiceID = ServerData.ServiceId;
            Assert.True(Communications.RegisterDevice(deviceName));
        }

        /// <summary>
        /// Communications.CreateDatabase step by step: its mobileDatabase.Create and
        /// SetDirectoryPermissions set Windows file permissions, which throw
        /// PlatformNotSupportedException under Mono, so the file and control table are made here as
        /// Create makes them and the steps between are called as CreateDatabase calls them; then
        /// ContinueConfigDownload, as telviRo calls it to go on with a download.
        /// </summary>
        protected void DownloadDatabase()
        {
            string device = (string)Call("GetDevice");
            var database = new mobileDatabase(this.DatabasePath);
            SetField("mobileCEDB", database);
            Call("CreateBSILDirectory");
            using (var engine = new SqlCeEngine(database.GetConnectionString()))
                engine.CreateDatabase();
            this.Execute("CREATE TABLE [MOBILEDB_INFO] ([DatabaseCreated] int NULL, [LastUpdate] nvarchar(50) NULL, [NextScript] int NULL, [NextTable] nvarchar(100) NULL, [PercentComplete] int NULL, [DeviceID] int NULL)");
            this.Execute("insert into mobiledb_info (DatabaseCreated, NextScript) values (@NOT_YET, @NOT_YET)", new SqlCeParameter("@NOT_YET", -1));

            // The batch size the download falls back to is written as SetValue(name, 2, String),
            // which Windows stores as "2" and Mono refuses ("Value could not be converted to
            // specified type"): the test stores it as Windows would.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryPath))
                key.SetValue("BatchSize", "2", RegistryValueKind.String);

            Call("SetRegistryValue", "DatabaseCreated", 0, false);
            Call("LoadDBSchema", (string)Call("GetSchemaFromServer", device));
            Call("SetRegistryValue", "DatabaseCreated", 1, false);
            Call("SetRegistryValue", "NextTable", "", false);
            Call("LoadLocalDataset", "tb_fips.xml");
            Communications.ContinueConfigDownload(this.DatabasePath);
        }

        protected void Execute(string sql, params SqlCeParameter[] parameters)
        {
            using (var cn = new SqlCeConnection(new mobileDatabase(this.DatabasePath).GetConnectionString()))
            {
                cn.Open();
                using (var command = new SqlCeCommand(sql, cn))
                {
                    command.Parameters.AddRange(parameters);
                    command.ExecuteNonQuery();
                }
            }
        }

        protected DataTable Query(string sql, params SqlCeParameter[] parameters)
        {
            var table = new DataTable();
            using (var cn = new SqlCeConnection(new mobileDatabase(this.DatabasePath).GetConnectionString()))
            using (var adapter = new SqlCeDataAdapter(sql, cn))
            {
                adapter.SelectCommand.Parameters.AddRange(parameters);
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Adds a chart as telviRo's new chart does (base, unit, crew, dispatch time; its PRID and its
        /// own parent from the row's identity) and returns its PRID.
        /// </summary>
        protected int NewChart()
        {
            this.Execute("INSERT INTO PR_MAIN (SERVICE_ID, BASE_ID, UNIT_ID, CREW1, DT_DISP) VALUES (@SERVICE_ID, @BASE_ID, @UNIT_ID, @CREW1, @DT_DISP)",
                new SqlCeParameter("@SERVICE_ID", ServerData.ServiceId), new SqlCeParameter("@BASE_ID", 1), new SqlCeParameter("@UNIT_ID", 2),
                new SqlCeParameter("@CREW1", ServerData.UserId), new SqlCeParameter("@DT_DISP", new DateTime(2024, 5, 1, 10, 0, 0)));
            int prid = Convert.ToInt32(this.Query("SELECT max(SQL_PR_MAIN_ID) FROM PR_MAIN").Rows[0][0]);
            this.Execute("UPDATE PR_MAIN SET PRID = SQL_PR_MAIN_ID, PARENT_PRID = SQL_PR_MAIN_ID WHERE SQL_PR_MAIN_ID = @PRID", new SqlCeParameter("@PRID", prid));
            return prid;
        }

        private void OnConfigDownloadProgress(int status, string message)
        {
            this.Progress.Add(status);
        }

        protected static object Call(string name, params object[] args)
        {
            MethodInfo method = null;
            foreach (MethodInfo candidate in typeof(Communications).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (candidate.Name == name && candidate.GetParameters().Length == args.Length)
                    method = candidate;
            }

            try
            {
                return method.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static void SetField(string name, object value)
        {
            typeof(Communications).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        private static string ServerAddress()
        {
            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            foreach (ChannelEndpointElement endpoint in client.Endpoints)
            {
                if (endpoint.Name == "XMLBasedMobileComm")
                    return endpoint.Address.ToString();
            }
            throw new InvalidOperationException("No XMLBasedMobileComm endpoint in " + AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
        }
    }
}
