/*
 * Reshapes the history and version tables. The history table gains platform, version, created-time
 * and reason columns and loses four older columns. The version table gains an allowed flag and a
 * creation time and loses two older columns. Down re-adds the removed columns and drops the added
 * ones, with the rename undone last.
 */
namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ReshapeVersionTables : DbMigration
    {
        public override void Up()
        {
            // Renaming SeqNumber keeps the rows and the identity key. Platform stays until
            // AddTablePlatform moves it to PlatformId.
            RenameColumn("dbo.PlatformVersionHistoryManagers", "SeqNumber", "Id");
            // This column is NOT NULL, and the SQLite generator gives an added NOT NULL column its
            // CLR default. Existing rows therefore get Platform 0 here, and IsAllowed false
            // (stored as 0) below.
            AddColumn("dbo.PlatformVersionHistoryManagers", "Platform", c => c.Short(nullable: false));
            AddColumn("dbo.PlatformVersionHistoryManagers", "Version", c => c.String());
            // Created is an integer count of seconds, and existing rows start at 0.
            AddColumn("dbo.PlatformVersionHistoryManagers", "Created", c => c.Int(nullable: false));
            AddColumn("dbo.PlatformVersionHistoryManagers", "Reason", c => c.String());
            AddColumn("dbo.PlatformVersions", "IsAllowed", c => c.Boolean(nullable: false));
            AddColumn("dbo.PlatformVersions", "Created", c => c.Int(nullable: false));
            // The dropped columns take their values with them.
            DropColumn("dbo.PlatformVersionHistoryManagers", "RecordStatus");
            DropColumn("dbo.PlatformVersionHistoryManagers", "UserName");
            DropColumn("dbo.PlatformVersionHistoryManagers", "Operation");
            DropColumn("dbo.PlatformVersionHistoryManagers", "Description");
            DropColumn("dbo.PlatformVersions", "IsPublic");
            DropColumn("dbo.PlatformVersions", "DisplayOrder");
        }
        
        public override void Down()
        {
            // The restored columns come back filled with defaults, so Down does not recover any
            // data that Up dropped.
            AddColumn("dbo.PlatformVersions", "DisplayOrder", c => c.Int(nullable: false));
            AddColumn("dbo.PlatformVersions", "IsPublic", c => c.Boolean(nullable: false));
            AddColumn("dbo.PlatformVersionHistoryManagers", "Description", c => c.String());
            AddColumn("dbo.PlatformVersionHistoryManagers", "Operation", c => c.Int(nullable: false));
            AddColumn("dbo.PlatformVersionHistoryManagers", "UserName", c => c.String());
            AddColumn("dbo.PlatformVersionHistoryManagers", "RecordStatus", c => c.Short(nullable: false));
            DropColumn("dbo.PlatformVersions", "Created");
            DropColumn("dbo.PlatformVersions", "IsAllowed");
            DropColumn("dbo.PlatformVersionHistoryManagers", "Reason");
            DropColumn("dbo.PlatformVersionHistoryManagers", "Created");
            DropColumn("dbo.PlatformVersionHistoryManagers", "Version");
            DropColumn("dbo.PlatformVersionHistoryManagers", "Platform");
            // The rename is undone last, mirroring Up, where it ran first.
            RenameColumn("dbo.PlatformVersionHistoryManagers", "Id", "SeqNumber");
        }
    }
}
