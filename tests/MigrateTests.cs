/*
 * Tests the migration runner. A full run records a fixed number of applied migrations, and a
 * second run records no more. The last test stops an older migration partway, writes rows in the
 * old schema, finishes migrating, and checks that those rows still belong to their platform.
 */
using System;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using Sellerix.PlatformVersions.DAL.Migrations;
using Sellerix.PlatformVersions.DAL.Services;
using Xunit;

namespace Sellerix.PlatformVersions.DAL.Tests
{
    public class MigrateTests : DatabaseTest
    {
        private static int AppliedMigrations()
        {
            using (var context = PlatformVersionContext.Create())
            {
                // Each applied migration leaves one row in the history table, so the row count is
                // the number of migrations applied.
                return context.Database.SqlQuery<string>("SELECT MigrationId FROM __MigrationHistory").Count();
            }
        }

        [Fact]
        public void RunMigrations_AppliesEveryMigrationToAnEmptyDatabase()
        {
            // The expected count has to match the number of migrations the runner applies to an
            // empty file.
            Assert.Equal(7, AppliedMigrations());
        }

        [Fact]
        public void RunMigrations_LeavesAnUpToDateDatabaseAlone()
        {
            Migrate.RunMigrations();

            Assert.Equal(7, AppliedMigrations());
        }

        [Fact]
        public void RunMigrations_KeepsThePlatformOfRowsWrittenBeforePlatformsExisted()
        {
            // The base constructor has already migrated this file fully, so it is deleted again to
            // allow stopping partway.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tests.db"));
            // The context key tags the history rows that this partial run writes.
            var configuration = new DbMigrationsConfiguration<PlatformVersionContext>
            {
                MigrationsAssembly = typeof(Migrate).Assembly,
                MigrationsNamespace = typeof(Migrate).Namespace,
                ContextKey = typeof(Migrate).Namespace + ".Configuration"
            };
            // Update stops once ReshapeVersionTables is applied, leaving the short Platform column
            // on both tables.
            new DbMigrator(configuration).Update("ReshapeVersionTables");
            using (var context = PlatformVersionContext.Create())
            {
                // These rows name platform 3, version "1.0", while no platform row exists for them
                // yet.
                context.Database.ExecuteSqlCommand("INSERT INTO PlatformVersions (Platform, Version) VALUES (@p0, @p1)",
                                                   3, "1.0");
                context.Database.ExecuteSqlCommand("INSERT INTO PlatformVersionHistoryManagers (Platform, Version, UserId) "
                                                   + "VALUES (@p0, @p1, @p2)", 3, "1.0", Guid.NewGuid().ToString());
            }

            // The remaining migrations then run on top of those rows.
            Migrate.RunMigrations();

            using (var context = PlatformVersionContext.Create())
            {
                // Platform 3 has to exist afterwards, built from the ids already present in the
                // rows.
                Assert.NotNull(PlatformService.Find(context, 3));
                Assert.NotNull(PlatformVersionService.Find(context, 3, "1.0"));
                Assert.NotNull(PlatformVersionHistoryManagerService.Find(context, 3, "1.0"));
            }
        }
    }
}
