/*
 * Tests the history-entry service against a database by writing entries in one context and reading
 * them back through a new context, so that lookups hit stored rows and not objects still held in
 * memory. Each test creates platform 1 before adding entries to version "1.0" of it.
 */
using System;
using Sellerix.PlatformVersions.DAL.Services;
using Xunit;

namespace Sellerix.PlatformVersions.DAL.Tests
{
    public class PlatformVersionHistoryManagerServiceTests : DatabaseTest
    {
        [Fact]
        public void CreateFindQueryRemove()
        {
            // The same user id is passed later to Query, so that its user filter matches the
            // stored entry.
            var userId = Guid.NewGuid();
            // Declared outside the first context so that the values taken from the saved entry can
            // be used after that context is disposed.
            int id;
            int created;
            using (var context = PlatformVersionContext.Create())
            {
                PlatformService.Create(context, 1, "Android");
                var entry = PlatformVersionHistoryManagerService.Create(context, userId, "released", 1, "1.0");
                context.SaveChanges();
                // Id and Created are read only after SaveChanges, once the row has been written.
                id = entry.Id;
                created = entry.Created;
            }
            using (var context = PlatformVersionContext.Create())
            {
                Assert.Equal("released", PlatformVersionHistoryManagerService.Find(context, id).Reason);
                Assert.Equal(id, PlatformVersionHistoryManagerService.Find(context, 1, "1.0").Id);
                Assert.Equal(id, PlatformVersionHistoryManagerService.LastOrDefault(context, id).Id);
                // Query keeps only entries strictly newer than the given stamp, so passing created
                // - 1 includes this entry; for example, a stamp of 500 gives a filter of 499,
                // which keeps 500.
                Assert.Single(PlatformVersionHistoryManagerService.Query(context, 1, "1.0", userId, created - 1, "released"));
                Assert.Single(PlatformVersionHistoryManagerService.ListAll(context));

                // The removal reaches the database only at the following SaveChanges, and ListAll
                // is checked after that.
                PlatformVersionHistoryManagerService.Remove(context, id);
                context.SaveChanges();

                Assert.Empty(PlatformVersionHistoryManagerService.ListAll(context));
            }
        }

        [Fact]
        public void LastOrDefault_ReturnsTheNewestEntryOfTheVersion()
        {
            using (var context = PlatformVersionContext.Create())
            {
                PlatformService.Create(context, 1, "Android");
                // Created is overwritten after each Create, so insertion order (100, 300, 200)
                // differs from timestamp order, and only a lookup that orders by Created returns
                // "newest" rather than "latest added".
                PlatformVersionHistoryManagerService.Create(context, Guid.NewGuid(), "oldest", 1, "1.0").Created = 100;
                PlatformVersionHistoryManagerService.Create(context, Guid.NewGuid(), "newest", 1, "1.0").Created = 300;
                PlatformVersionHistoryManagerService.Create(context, Guid.NewGuid(), "latest added", 1, "1.0").Created = 200;
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                Assert.Equal("newest", PlatformVersionHistoryManagerService.LastOrDefault(context, 1, "1.0").Reason);
            }
        }
    }
}
