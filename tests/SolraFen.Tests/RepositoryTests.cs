/*
 * Checks Repository loading, dependency filtering in UpdatedObjects, and Save against
 * stubs/data/repository.xml, whose objects are core.txt and plugin.txt. Original is loaded once
 * and shared by every test, so no test may change it; the Save test also asserts that it stayed
 * intact.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SolraFen.Deploy;
using Xunit;

namespace SolraFen.Tests
{
    public class RepositoryTests
    {
        static readonly Repository Original = Repository.Load(Path.Combine(Stubs.Folder, "data", "repository.xml"));

        static string[] Names(Repository current, bool privateMode)
        {
            // The asserts compare ordered arrays, so the objects must come back in repository
            // order.
            return Original.UpdatedObjects(current, privateMode).Select(o => o.Name).ToArray();
        }

        [Fact]
        public void WithoutACurrentRepositoryEveryObjectIsUpdated()
        {
            // With a null current repository nothing is compared, so every object is expected.
            Assert.Equal(new[] { "core.txt", "plugin.txt" }, Names(null, false));
        }

        [Fact]
        public void AnObjectIsKeptOnlyWhenTheCurrentRepositoryMeetsItsDependency()
        {
            // Current repositories match by the name attribute. The results show plugin.txt is
            // kept only when an object named core is present.
            var met = Repository.Parse("<SolraFen.Deploy><Object name='core' /></SolraFen.Deploy>");
            var notMet = Repository.Parse("<SolraFen.Deploy><Object name='other' /></SolraFen.Deploy>");

            Assert.Equal(new[] { "core.txt", "plugin.txt" }, Names(met, false));
            Assert.Equal(new[] { "core.txt" }, Names(notMet, false));
            // privateMode true keeps plugin.txt even though its dependency is not met.
            Assert.Equal(new[] { "core.txt", "plugin.txt" }, Names(notMet, true));
        }

        [Fact]
        public void SaveWritesATrimmedCopyThatMeetsTheDependency()
        {
            string fileName = Path.Combine(Stubs.NewFolder(), "Current.xml");
            Original.Save(fileName);

            var saved = XDocument.Load(fileName).Root.Elements("Object").First();
            // Saved objects keep only path, name and guid, in that order.
            Assert.Equal(new[] { "path", "name", "guid" }, saved.Attributes().Select(a => a.Name.LocalName));
            Assert.NotNull(Original.Root.Element("Object").Attribute("Version"));
            // The trimmed file, loaded as the current repository, still meets plugin.txt's
            // dependency.
            Assert.Equal(new[] { "core.txt", "plugin.txt" }, Names(Repository.Load(fileName), false));
        }
    }
}
