/*
 * Tests the platform service: a round trip by id and by name, a save rejected for a duplicate
 * name, and removal of a platform together with its versions, history and hash keys while another
 * platform's rows are left alone. It also checks that removing an unknown key throws
 * ArgumentNullException in each of four services.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Sellerix.PlatformVersions.DAL.Services;
using Xunit;

namespace Sellerix.PlatformVersions.DAL.Tests
{
    public class PlatformServiceTests : DatabaseTest
    {
        [Fact]
        public void CreateFindQueryRemove()
        {
            using (var context = PlatformVersionContext.Create())
            {
                PlatformService.Create(context, 7, "Android");
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                Assert.Equal("Android", PlatformService.Find(context, 7).Name);
                // Find is looked up here by name rather than by id, and it returns the same row.
                Assert.Equal(7, PlatformService.Find(context, "Android").Id);
                Assert.Single(PlatformService.Query(context, 7, "Android"));
                // Both id and name must match, so pairing 7 with "iOS" finds nothing.
                Assert.Empty(PlatformService.Query(context, 7, "iOS"));

                PlatformService.Remove(context, 7);
                context.SaveChanges();

                Assert.Null(PlatformService.Find(context, 7));
            }
        }

        [Fact]
        public void Create_WithADuplicateName_FailsOnSave()
        {
            using (var context = PlatformVersionContext.Create())
            {
                PlatformService.Create(context, 1, "Android");
                PlatformService.Create(context, 2, "Android");

                // Both rows are only pending until this call, which is why the duplicate name
                // fails here at save time and not when Create is called.
                Assert.Throws<DbUpdateException>(() => context.SaveChanges());
            }
        }

        [Fact]
        public void Remove_DeletesTheVersionsHistoryAndHashKeysOfThePlatform()
        {
            using (var context = PlatformVersionContext.Create())
            {
                // Platform 2's version is there so the checks below can show that removal touches
                // only platform 1.
                PlatformService.Create(context, 1, "Android");
                PlatformService.Create(context, 2, "iOS");
                PlatformVersionService.Create(context, 1, "1.0", true);
                PlatformVersionService.Create(context, 2, "1.0", true);
                PlatformVersionHistoryManagerService.Create(context, Guid.NewGuid(), "released", 1, "1.0");
                PlatformHashKeyService.Create(context, 1, "hash");
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                // Removal runs in a new context that has none of these rows tracked.
                PlatformService.Remove(context, 1);
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                // Exactly one version remains, and it belongs to platform 2, so the cascade
                // deleted only platform 1's version.
                Assert.Equal(2, PlatformVersionService.ListAll(context).Single().PlatformId);
                // The history entry and the hash key both belonged to platform 1, so both are
                // gone.
                Assert.Empty(PlatformVersionHistoryManagerService.ListAll(context));
                Assert.Empty(PlatformHashKeyService.Query(context));
            }
        }

        [Fact]
        public void Remove_OfAnUnknownKey_ThrowsArgumentNullException()
        {
            using (var context = PlatformVersionContext.Create())
            {
                // The database is empty, so no row with key 9 exists for any of these four
                // services.
                Assert.Throws<ArgumentNullException>(() => PlatformService.Remove(context, 9));
                Assert.Throws<ArgumentNullException>(() => PlatformVersionService.Remove(context, 9, "1.0"));
                Assert.Throws<ArgumentNullException>(() => PlatformVersionHistoryManagerService.Remove(context, 9));
                Assert.Throws<ArgumentNullException>(() => PlatformHashKeyService.Remove(context, 9, "hash"));
            }
        }
    }
}
