using telviRo.Application;
using telviRo.Application.ViewModels;
using Xunit;

namespace telviRo.Tests.Framework
{
    /// <summary>
    /// The generated declaration classes read their resources under the names their
    /// ResourceManagers ask for: a table, column or lookup declaration is the name it declares.
    /// </summary>
    public class ResourceTests
    {
        [Fact]
        public void DeclarationsReadTheirEmbeddedResources()
        {
            Assert.Equal("PR_MAIN", TableStringDeclarations.PR_MAIN);
            Assert.Equal("define_id", ColumnStringDeclarations.define_id);
            Assert.Equal("ISVISIBLENYLOCATIONCODE", PropertyStringDeclarations.ISVISIBLENYLOCATIONCODE);
            Assert.Equal("NYLOCCODE", LookupStringDeclarations.NYLOCCODE);
            Assert.Equal("SELECT * FROM TB_REQUIRED_RULES", StringDeclarations.GetTB_REQUIRED_RULESTable);
            Assert.Equal("12 Lead EKG", ViewModelsResource.Cardiac);
            Assert.False(string.IsNullOrEmpty(MessageDeclarations.WindowCancel));
            Assert.False(string.IsNullOrEmpty(telviRo.Properties.Resources.InvalidPropertyExceptionMessage));
        }
    }
}
