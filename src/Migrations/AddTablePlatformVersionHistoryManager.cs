namespace Sellerix.PlatformVersions.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddTablePlatformVersionHistoryManager : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTablePlatformVersionHistoryManager));
        
        string IMigrationMetadata.Id
        {
            get { return "201708181249011_AddTablePlatformVersionHistoryManager"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.PlatformVersionHistoryManagers",
                c => new
                    {
                        SeqNumber = c.Int(nullable: false, identity: true),
                        RecordStatus = c.Short(nullable: false),
                        UserName = c.String(),
                        UserId = c.Guid(nullable: false),
                        Operation = c.Int(nullable: false),
                        Description = c.String(),
                    })
                .PrimaryKey(t => t.SeqNumber);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.PlatformVersionHistoryManagers");
        }
    }
}
