/*
 * An Entity Framework context exposing the five tables the services use; it connects through the
 * ClientVersionEntities name unless another name or connection string is given.
 */
using System.Data.Entity;
using Sellerix.PlatformVersions.DAL.Models;

namespace Sellerix.PlatformVersions.DAL
{
    public class PlatformVersionContext : DbContext
    {
        static PlatformVersionContext()
        {
            // A null initializer means the context never creates or alters the schema, so the
            // tables must already exist.
            Database.SetInitializer<PlatformVersionContext>(null);
        }

        public PlatformVersionContext()
            : this(@"ClientVersionEntities")
        {
        }

        public PlatformVersionContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
            Configuration.LazyLoadingEnabled = true;
        }

        public DbSet<PlatformVersion> PlatformVersions { get; set; }
        public DbSet<PlatformVersionHistoryManager> PlatformVersionsHistoryManagers { get; set; }
        public DbSet<Platform> Platforms { get; set; }
        public DbSet<PlatformHashKey> PlatformHashKeys { get; set; }
        public DbSet<CustomSetting> CustomSettings { get; set; }
        
        public static PlatformVersionContext Create()
        {
            return new PlatformVersionContext();
        }

        public class Initializer : IDatabaseInitializer<PlatformVersionContext>
        {
            /// <summary>
            /// Does nothing, so a context using this initializer leaves the database untouched.
            /// </summary>
            public void InitializeDatabase(PlatformVersionContext context)
            {
            }
        }
    }
}
