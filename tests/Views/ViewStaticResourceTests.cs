using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace telviRo.Tests.Views
{
    /// <summary>
    /// The procedure and vitals forms that DataTemplateMapping draws find each {StaticResource} they
    /// name in their own resources or in the dictionaries App.xaml merges; loading a form that names
    /// any other key throws a XamlParseException. WPF does not load them here, so their XAML is read
    /// as WPF resolves it.
    /// </summary>
    public class ViewStaticResourceTests
    {
        [Fact]
        public void EachViewFindsTheResourcesItUses()
        {
            XNamespace wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "telviRo.sln")))
            {
                root = root.Parent;
            }

            string presentation = Path.Combine(root.FullName, "telviRo.Presentation", "src");
            var applicationKeys = XDocument.Load(Path.Combine(root.FullName, "telviRo", "App.xaml"))
                .Descendants(wpf + "ResourceDictionary").Select(d => (string)d.Attribute("Source")).Where(s => s != null)
                .SelectMany(s => XDocument.Load(Path.Combine(presentation, s)).Root.Elements().Select(e => (string)e.Attribute(x + "Key")))
                .ToList();

            var missing = new List<string>();
            foreach (string view in Directory.GetFiles(Path.Combine(presentation, "Views"), "*.xaml"))
            {
                foreach (XElement element in XDocument.Load(view).Descendants())
                {
                    var ownKeys = element.AncestorsAndSelf().SelectMany(a => a.Elements().Where(r => r.Name.LocalName.EndsWith(".Resources")))
                        .SelectMany(r => r.Elements()).Select(r => (string)r.Attribute(x + "Key")).ToList();
                    var used = element.Attributes().SelectMany(a => Regex.Matches(a.Value, @"StaticResource\s+(\w+)").Cast<Match>());
                    missing.AddRange(used.Select(m => m.Groups[1].Value).Where(k => !ownKeys.Contains(k) && !applicationKeys.Contains(k))
                        .Select(k => Path.GetFileName(view) + ": " + k));
                }
            }

            Assert.Empty(missing.Distinct());
        }
    }
}
