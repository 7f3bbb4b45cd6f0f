using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Application;
using telviRo.Data.Repositories;
using Xunit;

namespace telviRo.Tests.Views
{
    /// <summary>
    /// The narrative the airway form saves with its procedure: CommentGenerator reads the flow or
    /// pressures the form's boxes hold for the chosen action, and the attempts.
    /// </summary>
    public class ProcedureCommentTests
    {
        [Theory]
        [InlineData("Oxygen", "FIELD1", "initiated at 4 lpm")]
        [InlineData("CPAP", "FIELD4", "pressure of 4 cm H2O")]
        [InlineData("BiPAP", "FIELD6", "expiratory pressure of 4 cm H2O")]
        public void AirwayCommentTellsTheFlowOrPressureOfItsAction(string action, string field, string expected)
        {
            CommentGenerator.Lookups = new Dictionary<string, ObservableCollection<object>>();
            var procedure = new TableRow("PR_PROCEDURES");
            procedure["FIELD3"] = action;
            procedure[field] = "4";
            procedure["U"] = "2";

            string comment = CommentGenerator.GetAirwayComment(procedure, null, null);

            Assert.Contains(expected, comment);
            Assert.Contains("Attempts: 2", comment);
        }
    }
}
