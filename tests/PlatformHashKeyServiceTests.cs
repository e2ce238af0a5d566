/*
 * Tests the hash key service: a round trip of create, find, any, query and remove for one key, and
 * a failed save when the key's platform does not exist.
 */
using System.Data.Entity.Infrastructure;
using Sellerix.PlatformVersions.DAL.Services;
using Xunit;

namespace Sellerix.PlatformVersions.DAL.Tests
{
    public class PlatformHashKeyServiceTests : DatabaseTest
    {
        [Fact]
        public void CreateFindQueryRemove()
        {
            using (var context = PlatformVersionContext.Create())
            {
                // The platform is added in the same save as the key, so the key's platform exists
                // when that save runs.
                PlatformService.Create(context, 1, "Android");
                PlatformHashKeyService.Create(context, 1, "hash");
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                Assert.NotNull(PlatformHashKeyService.Find(context, 1, "hash"));
                Assert.True(PlatformHashKeyService.Any(context, 1, "hash"));
                Assert.Single(PlatformHashKeyService.Query(context, 1, "hash"));
                // Query matches on the hash text as well as the platform, so "other" returns
                // nothing.
                Assert.Empty(PlatformHashKeyService.Query(context, 1, "other"));

                PlatformHashKeyService.Remove(context, 1, "hash");
                context.SaveChanges();

                Assert.False(PlatformHashKeyService.Any(context, 1, "hash"));
            }
        }

        [Fact]
        public void Create_ForAMissingPlatform_FailsOnSave()
        {
            using (var context = PlatformVersionContext.Create())
            {
                PlatformHashKeyService.Create(context, 1, "hash");

                // No platform 1 exists, so the foreign key check aborts the insert, and
                // SaveChanges reports this as a DbUpdateException.
                Assert.Throws<DbUpdateException>(() => context.SaveChanges());
            }
        }
    }
}
