/*
 * Sets Entity Framework up for SQLite, brings the database schema up to date, and then uses two
 * separate contexts. The first context writes a sample set of two platforms, three versions, one
 * history entry, one hash key and one custom setting, but only when no platform named "Android"
 * exists yet, so a later run skips the writes. The second context reads those rows back through
 * the services' queries and prints them.
 */
using System;
using System.Data.Entity;
using Sellerix.PlatformVersions.DAL;
using Sellerix.PlatformVersions.DAL.Migrations;
using Sellerix.PlatformVersions.DAL.Services;
using SQLiteStandIn;

namespace Example
{
    /// <summary>
    /// Migrates the SQLite file named in App.config, writes a few rows through the services and
    /// prints what the services' queries read back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // This must be set before any migration or context touches Entity Framework.
            DbConfiguration.SetConfiguration(new SQLiteConfiguration());
            // The tables have to exist before the platform lookup just below queries them.
            Migrate.RunMigrations();

            using (var context = PlatformVersionContext.Create())
            {
                // A null result for "Android" is taken to mean that nothing has been seeded yet.
                if (PlatformService.Find(context, "Android") == null)
                {
                    // The platform ids are given explicitly, because every row below refers to its
                    // platform by that id.
                    PlatformService.Create(context, 1, "Android");
                    PlatformService.Create(context, 2, "iOS");
                    PlatformVersionService.Create(context, 1, "1.0.0", false);
                    PlatformVersionService.Create(context, 1, "1.1.0", true);
                    PlatformVersionService.Create(context, 2, "1.0.0", true);
                    PlatformVersionHistoryManagerService.Create(context, Guid.NewGuid(), "1.0.0 withdrawn", 1, "1.0.0");
                    PlatformHashKeyService.Create(context, 2, "a1b2c3");
                    CustomSettingService.UpdateOrCreate(context, 1, "https://updates.example.com");
                    context.SaveChanges();
                }
            }

            // A fresh context makes the reads come from the database rather than from entities the
            // first context still tracks.
            using (var context = PlatformVersionContext.Create())
            {
                foreach (var platform in PlatformService.Query(context))
                {
                    Console.WriteLine("Platform {0}: {1}", platform.Id, platform.Name);
                }
                // With the filter on, this prints Android 1.1.0 and iOS 1.0.0, but not Android
                // 1.0.0, which was created with false.
                foreach (var version in PlatformVersionService.Query(context, isAllowed: true))
                {
                    Console.WriteLine("Allowed version: {0} {1}", version.Platform.Name, version.Version);
                }
                var history = PlatformVersionHistoryManagerService.LastOrDefault(context, 1, "1.0.0");
                Console.WriteLine("Last history entry for Android 1.0.0: {0} by {1}", history.Reason, history.UserId);
                Console.WriteLine("Hash key a1b2c3 for iOS: {0}", PlatformHashKeyService.Any(context, 2, "a1b2c3"));
                // Key 1 exists because UpdateOrCreate created it during seeding.
                Console.WriteLine("Custom setting 1: {0}", CustomSettingService.Find(context, 1).Value);
            }
        }
    }
}
