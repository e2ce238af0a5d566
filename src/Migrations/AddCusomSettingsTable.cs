/*
 * Entity Framework migration that adds a key-value settings table and drops it again on rollback.
 */
namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddCusomSettingsTable : DbMigration
    {
        public override void Up()
        {
            // Key is a non-null short primary key, so each key holds at most one Value, which may
            // be null.
            CreateTable(
                "dbo.CustomSettings",
                c => new
                    {
                        Key = c.Short(nullable: false),
                        Value = c.String(),
                    })
                .PrimaryKey(t => t.Key);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.CustomSettings");
        }
    }
}
