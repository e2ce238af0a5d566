/*
 * Brings the database up to date by applying any pending Entity Framework migrations from the
 * Configuration settings.
 */
using System.Data.Entity.Migrations;
using System.Linq;

namespace Sellerix.PlatformVersions.DAL.Migrations
{
    public class Migrate
    {
        public static void RunMigrations()
        {
            RunMigrations<Configuration>();
        }

        protected static void RunMigrations<T>()
            where T : DbMigrationsConfiguration, new()
        {
            var configuration = new T();
            var migrator = new DbMigrator(configuration);
            // Update runs only when migrations are pending; with none, the database is left alone.
            if (migrator.GetPendingMigrations().Any())
            {
                migrator.Update();
            }
        }
    }
}
