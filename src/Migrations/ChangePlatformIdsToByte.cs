/*
 * Narrows the platform id columns and the custom setting key from short to byte. After this
 * migration, a platform id or setting key must fit a byte, which holds 0 to 255. Up and Down
 * follow the same four phases in mirrored table order: drop constraints, alter the columns, re-add
 * the primary keys, and then rebuild the indexes and foreign keys. Under the SQLite migration
 * generator, each alter becomes a rename, an add, a copy and a drop of the old column. That is
 * also why the keys over a column must be gone before it is altered.
 */
namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangePlatformIdsToByte : DbMigration
    {
        public override void Up()
        {
            // The keys, indexes and foreign keys over the altered columns go first and come back
            // after them.
            DropForeignKey("dbo.PlatformVersionHistoryManagers", "PlatformId", "dbo.Platforms");
            // Every foreign key refers to Platforms.Id, so all three go before the Platforms
            // primary key they depend on.
            DropForeignKey("dbo.PlatformVersions", "PlatformId", "dbo.Platforms");
            DropForeignKey("dbo.PlatformHashKeys", "PlatformId", "dbo.Platforms");
            DropIndex("dbo.PlatformVersionHistoryManagers", new[] { "PlatformId" });
            DropIndex("dbo.PlatformVersions", new[] { "PlatformId" });
            DropIndex("dbo.PlatformHashKeys", new[] { "PlatformId" });
            // The PlatformVersions and PlatformHashKeys keys are composite, so they cover a
            // PlatformId column even though their other column stays unchanged.
            DropPrimaryKey("dbo.PlatformVersions");
            DropPrimaryKey("dbo.Platforms");
            DropPrimaryKey("dbo.PlatformHashKeys");
            DropPrimaryKey("dbo.CustomSettings");
            // Every altered column stays NOT NULL; only its width changes.
            AlterColumn("dbo.PlatformVersions", "PlatformId", c => c.Byte(nullable: false));
            AlterColumn("dbo.Platforms", "Id", c => c.Byte(nullable: false));
            AlterColumn("dbo.PlatformVersionHistoryManagers", "PlatformId", c => c.Byte(nullable: false));
            AlterColumn("dbo.PlatformHashKeys", "PlatformId", c => c.Byte(nullable: false));
            AlterColumn("dbo.CustomSettings", "Key", c => c.Byte(nullable: false));
            // Each key comes back over exactly the columns it covered before the drop.
            AddPrimaryKey("dbo.PlatformVersions", new[] { "PlatformId", "Version" });
            AddPrimaryKey("dbo.Platforms", "Id");
            AddPrimaryKey("dbo.PlatformHashKeys", new[] { "PlatformId", "HashCode" });
            AddPrimaryKey("dbo.CustomSettings", "Key");
            // Indexes and foreign keys come after the Platforms key has been re-added, since each
            // foreign key points at Platforms.Id.
            CreateIndex("dbo.PlatformVersionHistoryManagers", "PlatformId");
            CreateIndex("dbo.PlatformVersions", "PlatformId");
            CreateIndex("dbo.PlatformHashKeys", "PlatformId");
            // Cascading deletes make removing a platform remove its history, versions and hash
            // keys. The SQLite generator accepts no other kind of foreign key.
            AddForeignKey("dbo.PlatformVersionHistoryManagers", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
            AddForeignKey("dbo.PlatformVersions", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
            AddForeignKey("dbo.PlatformHashKeys", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
        }
        
        /// <summary>
        /// Undoes Up in the mirrored table order and widens the columns back to short, where every
        /// byte value still fits.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.PlatformHashKeys", "PlatformId", "dbo.Platforms");
            DropForeignKey("dbo.PlatformVersions", "PlatformId", "dbo.Platforms");
            DropForeignKey("dbo.PlatformVersionHistoryManagers", "PlatformId", "dbo.Platforms");
            DropIndex("dbo.PlatformHashKeys", new[] { "PlatformId" });
            DropIndex("dbo.PlatformVersions", new[] { "PlatformId" });
            DropIndex("dbo.PlatformVersionHistoryManagers", new[] { "PlatformId" });
            DropPrimaryKey("dbo.CustomSettings");
            DropPrimaryKey("dbo.PlatformHashKeys");
            DropPrimaryKey("dbo.Platforms");
            DropPrimaryKey("dbo.PlatformVersions");
            AlterColumn("dbo.CustomSettings", "Key", c => c.Short(nullable: false));
            AlterColumn("dbo.PlatformHashKeys", "PlatformId", c => c.Short(nullable: false));
            AlterColumn("dbo.PlatformVersionHistoryManagers", "PlatformId", c => c.Short(nullable: false));
            AlterColumn("dbo.Platforms", "Id", c => c.Short(nullable: false));
            AlterColumn("dbo.PlatformVersions", "PlatformId", c => c.Short(nullable: false));
            AddPrimaryKey("dbo.CustomSettings", "Key");
            AddPrimaryKey("dbo.PlatformHashKeys", new[] { "PlatformId", "HashCode" });
            AddPrimaryKey("dbo.Platforms", "Id");
            AddPrimaryKey("dbo.PlatformVersions", new[] { "PlatformId", "Version" });
            CreateIndex("dbo.PlatformHashKeys", "PlatformId");
            CreateIndex("dbo.PlatformVersions", "PlatformId");
            CreateIndex("dbo.PlatformVersionHistoryManagers", "PlatformId");
            AddForeignKey("dbo.PlatformHashKeys", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
            AddForeignKey("dbo.PlatformVersions", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
            AddForeignKey("dbo.PlatformVersionHistoryManagers", "PlatformId", "dbo.Platforms", "Id", cascadeDelete: true);
        }
    }
}
