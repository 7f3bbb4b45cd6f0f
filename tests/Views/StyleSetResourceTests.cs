using System.Collections.Generic;
using System.Linq;
using System.Resources;
using telviRo.Domain;
using Xunit;

namespace telviRo.Tests.Views
{
    /// <summary>
    /// The day and night style sets that App.xaml, the login and home Nite Mode switches and the
    /// keyboard load by their folder ("Generic/ButtonStyles.xaml", ...) are each built from their own
    /// file into telviRo's resources.
    /// </summary>
    public class StyleSetResourceTests
    {
        [Fact]
        public void EachStyleFolderIsBuiltFromItsOwnFiles()
        {
            var resources = new Dictionary<string, byte[]>();
            using (var stream = typeof(LookupValue).Assembly.GetManifestResourceStream("telviRo.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                var entry = reader.GetEnumerator();
                while (entry.MoveNext())
                {
                    string type;
                    byte[] data;
                    reader.GetResourceData((string)entry.Key, out type, out data);
                    resources[(string)entry.Key] = data;
                }
            }

            var folders = new[] { "Generic", "GenericResolution", "GenericsForNightMode", "GenericsForNightModeResolution" };
            var dayFiles = resources.Keys.Where(k => k.StartsWith("generic/")).Select(k => k.Substring("generic/".Length)).ToList();
            Assert.Equal(22, dayFiles.Count);
            foreach (var folder in folders)
            {
                Assert.Equal(dayFiles, dayFiles.Where(file => resources.ContainsKey(folder.ToLowerInvariant() + "/" + file)));
            }

            // Day and night differ in their colours, normal and large screens in their text sizes,
            // so each set's pair of brush and text dictionaries is its own.
            var looks = folders.Select(f => System.Convert.ToBase64String(resources[f.ToLowerInvariant() + "/solidcolorbrushstyles.baml"])
                                            + System.Convert.ToBase64String(resources[f.ToLowerInvariant() + "/textblockstyles.baml"]));
            Assert.Equal(4, looks.Distinct().Count());
        }
    }
}
