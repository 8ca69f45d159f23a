/*
 * Checks the AddDomain add-in in three separate sessions. The first test covers command
 * availability against the active document, the second covers the search order for a named file
 * across two Resources folders and the assembly folder, and the third checks that startup begins
 * an entitlement check that posts an error balloon. UIApplication.ActiveUIDocument is computed
 * from the last document in Application.Documents, so each new UIApplication in the first test
 * sees the document opened just before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Internal.InfoCenter;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AddDomain;
using Xunit;

namespace AddIns.Tests
{
    public class AddDomainTests
    {
        [Fact]
        public void AvailabilityFollowsTheActiveDocument()
        {
            // No document is open yet, so ActiveUIDocument is null. The asserts expect the
            // project-only and family-only checks to refuse and the plain Availability check to
            // allow.
            var session = new RevitSession();
            var none = new UIApplication(session.Application);
            Assert.False(new ButtonAvailableOnProjectEnv().IsCommandAvailable(none, new CategorySet()));
            Assert.False(new AvailabilityFamily().IsCommandAvailable(none, new CategorySet()));
            Assert.True(new Availability().IsCommandAvailable(none, new CategorySet()));

            // The family becomes the last document opened and so the active one for the
            // UIApplication built next.
            session.Application.NewFamilyDocument("Generic Model.rft");
            var family = new UIApplication(session.Application);
            Assert.False(new ButtonAvailableOnProjectEnv().IsCommandAvailable(family, new CategorySet()));
            Assert.True(new AvailabilityFamily().IsCommandAvailable(family, new CategorySet()));

            // The project opened after the family replaces it as the active document, which flips
            // both checks.
            session.OpenProject();
            var project = new UIApplication(session.Application);
            Assert.True(new ButtonAvailableOnProjectEnv().IsCommandAvailable(project, new CategorySet()));
            Assert.False(new AvailabilityFamily().IsCommandAvailable(project, new CategorySet()));
        }

        [Fact]
        public void FilesAreFoundInUpperResourcesThenResourcesThenBesideTheAssembly()
        {
            // From highest to lowest precedence the places are: Resources one level above the
            // assembly folder, Resources in the assembly folder, then the assembly folder itself.
            // The GUID in the file name keeps runs from finding each other's files.
            var folder = App.GetAssemblyPath();
            var upper = Path.Combine(folder, "..", "Resources");
            var resources = Path.Combine(folder, "Resources");
            var name = "AddDomainTests." + Guid.NewGuid() + ".json";
            // The order of steps matters. Each write adds a copy at a higher precedence than the
            // last, and GetFile must switch to it: "beside", then "resources", then "upper".
            try
            {
                Assert.True(App.SetFileWriteAllText(name, "beside"));
                Assert.Equal("beside", App.GetFile(name));

                Directory.CreateDirectory(resources);
                File.WriteAllText(Path.Combine(resources, name), "resources");
                Assert.Equal("resources", App.GetFile(name));

                Directory.CreateDirectory(upper);
                File.WriteAllText(Path.Combine(upper, name), "upper");
                Assert.Equal("upper", App.GetFile(name));

                // With all three copies present, the write is expected to land in the upper
                // Resources copy, the one GetFile reads first.
                Assert.True(App.SetFileWriteAllText(name, "written"));
                Assert.Equal("written", File.ReadAllText(Path.Combine(upper, name)));
                // A name found in none of the three places gives null, not an exception.
                Assert.Null(App.GetFile("AddDomainTests.missing.json"));
            }
            finally
            {
                // All three locations are removed so no copy is found by later runs; the
                // Directory.Delete calls are recursive.
                File.Delete(Path.Combine(folder, name));
                Directory.Delete(resources, true);
                Directory.Delete(upper, true);
            }
        }

        [Fact]
        public void StartupStartsTheEntitlementCheckThatReportsTheUnreachableService()
        {
            var session = new RevitSession("someone");
            try
            {
                new App().OnStartup(session.UIControlledApplication);
            }
            catch (Exception)
            {
                // Under Mono the ribbon stops at its WPF images; the check was started before.
            }

            var balloons = Autodesk.Windows.ComponentManager.InfoCenterPaletteManager.Balloons;
            ResultItem error = null;
            // The check finishes on its own, so the test polls at most 100 times at 100 ms, about
            // ten seconds, and stops at the first balloon titled "Error".
            for (int i = 0; i < 100 && error == null; i++)
            {
                Thread.Sleep(100);
                // The balloon list is read under a lock on the list itself.
                lock (balloons)
                {
                    error = balloons.FirstOrDefault(b => b.Title == "Error");
                }
            }
            Assert.NotNull(error);
            // The balloon must be filed under the add-in's own category.
            Assert.Equal("zalrator", error.Category);
        }
    }
}
