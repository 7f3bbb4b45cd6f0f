using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using telviRo.Application;
using telviRo.Application.Services;
using telviRo.Data.Gateways;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Cache;
using telviRo.Framework.Data.SqlCE;
using Xunit;

namespace telviRo.Tests.Views
{
    /// <summary>
    /// The narrative the airway form saves with its procedure: the action comes from the form's
    /// action list (LookupService on the program's schema) as the list hands it to FIELD3, and
    /// CommentGenerator reads the flow or pressures the form's boxes hold for it, and the attempts.
    /// </summary>
    public class ProcedureCommentTests : IDisposable
    {
        private readonly string folder;
        private readonly ConnectionManager manager;
        private readonly Database database;

        public ProcedureCommentTests()
        {
            this.folder = Path.Combine(Path.GetTempPath(), "comment-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.folder);
            this.manager = new ConnectionManager(string.Format("data source={0};password={1};encrypt database=TRUE;", Path.Combine(this.folder, "telviRo.sdf"), "secret"));
            this.database = new Database(this.manager);
            SchemaDatabase.Create(this.database);
            DataStore.Current.Clear();
        }

        public void Dispose()
        {
            CommentGenerator.Lookups = null;
            DataStore.Current.Clear();
            this.database.CloseConnection();
            this.manager.Dispose();
            Directory.Delete(this.folder, true);
        }

        [Theory]
        [InlineData("Oxygen", "FIELD1", "Oxygen initiated at 4 lpm")]
        [InlineData("CPAP", "FIELD4", "CPAP initiated with a pressure of 4 cm H2O")]
        [InlineData("BiPAP", "FIELD6", "expiratory pressure of 4 cm H2O")]
        public void AirwayCommentTellsTheFlowOrPressureOfItsAction(string action, string field, string expected)
        {
            this.database.CreateCommand("INSERT INTO TB_AIRWAYACTION (ID, NAME) VALUES (@ID, @NAME)")
                .AddParameter("@ID", SqlDbType.Decimal, 3m)
                .AddParameter("@NAME", SqlDbType.NVarChar, action)
                .AsNonQuery();
            var actions = new ObservableCollection<object>(new LookupService(new LookupGateway(this.database)).GetLookupFor("AIRWAYACTION"));
            CommentGenerator.Lookups = new Dictionary<string, ObservableCollection<object>> { { "AIRWAYACTION", actions } };

            // As the action list stores the chosen action's value in FIELD3.
            var procedure = new TableRow("PR_PROCEDURES");
            procedure["FIELD3"] = ((LookupValue)actions.Single()).Value;
            procedure[field] = "4";
            procedure["U"] = "2";

            string comment = CommentGenerator.GetAirwayComment(procedure, null, null);

            Assert.Contains(expected, comment);
            Assert.Contains("Attempts: 2", comment);
        }
    }
}
