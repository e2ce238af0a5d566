/*
 * Tests the platform version service's create, lookup, filter, edit and remove calls, and that a
 * second version with the same platform and version string fails on save. It also checks that the
 * time filters of both this service and the history service exclude an equal stamp. State passes
 * between steps through SaveChanges and new contexts, so each check reads what was stored.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Sellerix.PlatformVersions.DAL.Models;
using Sellerix.PlatformVersions.DAL.Services;
using Xunit;

namespace Sellerix.PlatformVersions.DAL.Tests
{
    public class PlatformVersionServiceTests : DatabaseTest
    {
        [Fact]
        public void CreateFindQueryEditRemove()
        {
            using (var context = PlatformVersionContext.Create())
            {
                PlatformService.Create(context, 1, "Android");
                PlatformVersionService.Create(context, 1, "1.0", false);
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                var platformVersion = PlatformVersionService.Find(context, 1, "1.0");
                Assert.False(platformVersion.IsAllowed);
                // Assert.Same holds because both lookups run in one context, which returns its
                // single tracked instance for a row, so they must resolve to the same row as Find.
                Assert.Same(platformVersion, PlatformVersionService.LastOrDefault(context, 1, "1.0"));
                Assert.Same(platformVersion, PlatformVersionService.LastOrDefault(context, platformVersion.Created));
                Assert.Single(PlatformVersionService.ListAll(context));
                Assert.Single(PlatformVersionService.Query(context, 1, "1.0", false));
                // Named arguments leave the other filters unset; the only stored version is not
                // allowed, so filtering on allowed versions gives nothing.
                Assert.Empty(PlatformVersionService.Query(context, isAllowed: true));

                // Edit takes the entity already loaded in this context plus a new object carrying
                // the wanted values; here only IsAllowed changes.
                PlatformVersionService.Edit(context, platformVersion, new PlatformVersion(1, "1.0", true));
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                Assert.True(PlatformVersionService.Find(context, 1, "1.0").IsAllowed);

                // Changing the version string in Edit renames the row, so after the save Find
                // returns null for "1.0" and finds "1.1".
                PlatformVersionService.Edit(context, PlatformVersionService.Find(context, 1, "1.0"),
                                            new PlatformVersion(1, "1.1", true));
                context.SaveChanges();

                Assert.Null(PlatformVersionService.Find(context, 1, "1.0"));
                Assert.True(PlatformVersionService.Find(context, 1, "1.1").IsAllowed);

                // Remove looks the row up by platform id and version string, not by the entity.
                PlatformVersionService.Remove(context, 1, "1.1");
                context.SaveChanges();

                Assert.Empty(PlatformVersionService.ListAll(context));
            }
        }

        [Fact]
        public void Create_WithADuplicateVersionOfAPlatform_FailsOnSave()
        {
            using (var context = PlatformVersionContext.Create())
            {
                PlatformService.Create(context, 1, "Android");
                PlatformVersionService.Create(context, 1, "1.0", true);
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                // Create accepts the duplicate; the clash shows only when SaveChanges sends it to
                // the database and throws DbUpdateException.
                PlatformVersionService.Create(context, 1, "1.0", false);

                Assert.Throws<DbUpdateException>(() => context.SaveChanges());
            }
        }

        [Fact]
        public void TimeFilters_KeepOnlyStrictlyNewerStamps()
        {
            using (var context = PlatformVersionContext.Create())
            {
                PlatformService.Create(context, 1, "Android");
                // The stamps 100 and 101 sit next to each other, so a filter at 100 tests the
                // boundary exactly for both services.
                PlatformVersionService.Create(context, 1, "1.0", true).Created = 100;
                PlatformVersionService.Create(context, 1, "2.0", true).Created = 101;
                PlatformVersionHistoryManagerService.Create(context, Guid.NewGuid(), "old", 1, "1.0").Created = 100;
                PlatformVersionHistoryManagerService.Create(context, Guid.NewGuid(), "new", 1, "1.0").Created = 101;
                context.SaveChanges();

                // Query with time 100 keeps only the version stamped 101; Single would throw if
                // version "1.0", stamped 100, were kept too.
                Assert.Equal("2.0", PlatformVersionService.Query(context, time: 100).Single().Version);
                // The history service's created filter follows the same strict rule, keeping "new"
                // at 101 and dropping "old" at 100.
                Assert.Equal("new", PlatformVersionHistoryManagerService.Query(context, created: 100).Single().Reason);
            }
        }
    }
}
