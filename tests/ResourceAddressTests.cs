/*
 * Collects the compiled resource names from LandaNia's assembly and every component address in its
 * sources, and requires each address to name one of those resources.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ResourceAddressTests
    {
        /// <summary>
        /// Every "/LandaNia;component/..." address in LandaNia's code and XAML (the views' shared
        /// resources, the folder icon) names a page that the build compiled into the assembly.
        /// </summary>
        [Fact]
        public void EveryComponentAddressNamesABuiltResource()
        {
            var assembly = typeof(LandaNia.EnumManager).Assembly;
            // WPF stores compiled XAML in the assembly's .g.resources as lowercase .baml entries,
            // which is why the addresses are converted below.
            using var reader = new ResourceReader(assembly.GetManifestResourceStream("LandaNia.g.resources"));
            var built = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToHashSet();

            var root = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output folder until it finds Solution.sln, the source root.
            while (!File.Exists(Path.Combine(root.FullName, "Solution.sln")))
            {
                root = root.Parent;
            }
            var addresses = Directory.EnumerateFiles(Path.Combine(root.FullName, "LandaNia", "src"), "*.*", SearchOption.AllDirectories)
                                     .Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                                     .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"/LandaNia;component/([^""]+)\.xaml", RegexOptions.IgnoreCase))
                                     .Select(m => m.Groups[1].Value.ToLowerInvariant() + ".baml")
                                     .ToList();

            // Without this check, Assert.All would pass on an empty list if the pattern ever
            // stopped matching.
            Assert.NotEmpty(addresses);
            Assert.All(addresses, a => Assert.Contains(a, built));
        }
    }
}
