/*
 * Initial Entity Framework migration that creates the platform versions table and drops it on
 * rollback.
 */
namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Init : DbMigration
    {
        public override void Up()
        {
            // Platform and Version form the key, so each version string appears once per platform,
            // while IsPublic and DisplayOrder are required.
            CreateTable(
                "dbo.PlatformVersions",
                c => new
                    {
                        Platform = c.Short(nullable: false),
                        Version = c.String(nullable: false, maxLength: 128),
                        IsPublic = c.Boolean(nullable: false),
                        DisplayOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Platform, t.Version });
        }
        
        public override void Down()
        {
            DropTable("dbo.PlatformVersions");
        }
    }
}
