/*
 * Entity Framework migration that moves platform ids from a plain short column into a new
 * Platforms table that both version tables reference by foreign key. Up adds PlatformId, copies
 * the old values into it, seeds Platforms from them and then drops the old Platform columns. Down
 * reverses this, copying ids back before the new table is dropped.
 */
namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddTablePlatform : DbMigration
    {
        public override void Up()
        {
            // The existing key includes the Platform column, so it has to go before that column
            // can be dropped later.
            DropPrimaryKey("dbo.PlatformVersions");
            CreateTable(
                "dbo.Platforms",
                c => new
                    {
                        Id = c.Short(nullable: false),
                        Name = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Name, unique: true);
            
            // The updates below fill these new columns from the old Platform values before those
            // columns are dropped.
            AddColumn("dbo.PlatformVersionHistoryManagers", "PlatformId", c => c.Short(nullable: false));
            AddColumn("dbo.PlatformVersions", "PlatformId", c => c.Short(nullable: false));
            Sql("UPDATE dbo.PlatformVersionHistoryManagers SET PlatformId = Platform");
            Sql("UPDATE dbo.PlatformVersions SET PlatformId = Platform");
            // The key is rebuilt on PlatformId and Version, so it matches the old Platform and
            // Version key.
            AddPrimaryKey("dbo.PlatformVersions", new[] { "PlatformId", "Version" });
            CreateIndex("dbo.PlatformVersions", "PlatformId");
            CreateIndex("dbo.PlatformVersionHistoryManagers", "PlatformId");
            // Every platform already in use gets a row, named after its id, so that the foreign
            // keys below hold for the existing rows.
            Sql("INSERT INTO dbo.Platforms (Id, Name) SELECT Platform, CAST(Platform AS nvarchar(128)) "
                + "FROM (SELECT Platform FROM dbo.PlatformVersions "
                + "UNION SELECT Platform FROM dbo.PlatformVersionHistoryManagers) AS used");
            // With cascade delete, removing a platform row also removes its versions and history
            // managers.
            AddForeignKey("dbo.PlatformVersions", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
            AddForeignKey("dbo.PlatformVersionHistoryManagers", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
            DropColumn("dbo.PlatformVersionHistoryManagers", "Platform");
            DropColumn("dbo.PlatformVersions", "Platform");
        }
        
        /// <summary>
        /// Copies PlatformId back into Platform before the keys, indexes and table are dropped, and
        /// restores the original key last, once Platform is filled.
        /// </summary>
        public override void Down()
        {
            AddColumn("dbo.PlatformVersions", "Platform", c => c.Short(nullable: false));
            AddColumn("dbo.PlatformVersionHistoryManagers", "Platform", c => c.Short(nullable: false));
            Sql("UPDATE dbo.PlatformVersions SET Platform = PlatformId");
            Sql("UPDATE dbo.PlatformVersionHistoryManagers SET Platform = PlatformId");
            DropForeignKey("dbo.PlatformVersionHistoryManagers", "PlatformId", "dbo.Platforms");
            DropForeignKey("dbo.PlatformVersions", "PlatformId", "dbo.Platforms");
            DropIndex("dbo.PlatformVersionHistoryManagers", new[] { "PlatformId" });
            DropIndex("dbo.PlatformVersions", new[] { "PlatformId" });
            DropIndex("dbo.Platforms", new[] { "Name" });
            DropPrimaryKey("dbo.PlatformVersions");
            DropColumn("dbo.PlatformVersions", "PlatformId");
            DropColumn("dbo.PlatformVersionHistoryManagers", "PlatformId");
            DropTable("dbo.Platforms");
            AddPrimaryKey("dbo.PlatformVersions", new[] { "Platform", "Version" });
        }
    }
}
