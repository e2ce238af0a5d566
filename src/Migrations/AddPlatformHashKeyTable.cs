/*
 * Entity Framework migration that adds a table linking platforms to hash strings, and removes it
 * on rollback.
 */
namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPlatformHashKeyTable : DbMigration
    {
        public override void Up()
        {
            // The composite key lets a platform hold many hashes but each pair only once, and
            // deleting a platform deletes its hashes.
            CreateTable(
                "dbo.PlatformHashKeys",
                c => new 
                    {
                        PlatformId = c.Short(nullable: false),
                        HashCode = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => new {t.PlatformId, t.HashCode })
                .ForeignKey("dbo.Platforms", t => t.PlatformId, cascadeDelete: true)
                .Index(t => t.PlatformId);
            
        }
        
        public override void Down()
        {
            // The foreign key and index are dropped before the table, the reverse of the order Up
            // created them in.
            DropForeignKey("dbo.PlatformHashKeys", "PlatformId", "dbo.Platforms");
            DropIndex("dbo.PlatformHashKeys", new[] { "PlatformId" });
            DropTable("dbo.PlatformHashKeys");
        }
    }
}
