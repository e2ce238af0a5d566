using System;
using System.Data.Entity;
using System.IO;
using Sellerix.PlatformVersions.DAL.Migrations;
using SQLiteStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sellerix.PlatformVersions.DAL.Tests
{
    /// <summary>
    /// Each test starts from an empty database file that Migrate.RunMigrations() brings up to
    /// date, as a caller does.
    /// </summary>
    public abstract class DatabaseTest
    {
        static DatabaseTest()
        {
            DbConfiguration.SetConfiguration(new SQLiteConfiguration());
        }

        protected DatabaseTest()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tests.db"));
            Migrate.RunMigrations();
        }
    }
}
