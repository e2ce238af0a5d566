/*
 * Configures Entity Framework migrations for PlatformVersionContext, requiring explicit migration
 * classes and seeding no data.
 */
namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<Sellerix.PlatformVersions.DAL.PlatformVersionContext>
    {
        public Configuration()
        {
            // Model changes reach the database only through written migration classes.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(Sellerix.PlatformVersions.DAL.PlatformVersionContext context)
        {
        }
    }
}
