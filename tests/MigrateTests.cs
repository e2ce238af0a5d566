using System.Linq;
using Sellerix.PlatformVersions.DAL.Migrations;
using Xunit;

namespace Sellerix.PlatformVersions.DAL.Tests
{
    public class MigrateTests : DatabaseTest
    {
        private static int AppliedMigrations()
        {
            using (var context = PlatformVersionContext.Create())
            {
                return context.Database.SqlQuery<string>("SELECT MigrationId FROM __MigrationHistory").Count();
            }
        }

        [Fact]
        public void RunMigrations_AppliesEveryMigrationToAnEmptyDatabase()
        {
            Assert.Equal(7, AppliedMigrations());
        }

        [Fact]
        public void RunMigrations_LeavesAnUpToDateDatabaseAlone()
        {
            Migrate.RunMigrations();

            Assert.Equal(7, AppliedMigrations());
        }
    }
}
