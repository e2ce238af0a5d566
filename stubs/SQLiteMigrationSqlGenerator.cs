// Stand-in for SQL Server's migration SQL generator: turns the operations that the migrations'
// Up() and Entity Framework's history table emit into SQL that SQLite runs. Tables lose their
// schema, in a migration's own SQL too, since the provider's queries name them without it. SQLite
// can neither add a key to a table nor alter a column, so a primary key that is not an identity
// column is a unique index under the key's name, a foreign key is a set of triggers named after
// it, and a column is altered by moving the old one aside. Any other operation throws
// NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Data.SQLite.EF6;
using System.Globalization;
using System.Linq;

namespace SQLiteStandIn
{
    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        private List<MigrationStatement> _statements;

        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations,
                                                                 string providerManifestToken)
        {
            var providerServices = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            ProviderManifest = providerServices.GetProviderManifest(providerManifestToken);
            _statements = new List<MigrationStatement>();
            foreach (dynamic operation in migrationOperations)
            {
                Generate(operation);
            }
            return _statements;
        }

        private void Generate(MigrationOperation operation)
        {
            throw new NotSupportedException(operation.GetType().Name + " is not supported on SQLite.");
        }

        private void Generate(CreateTableOperation operation)
        {
            var columns = operation.Columns.Select(column => Column(column, false));
            Statement("CREATE TABLE " + Table(operation.Name) + " (" + string.Join(", ", columns) + ")");
            if (operation.PrimaryKey != null && !operation.Columns.Any(column => column.IsIdentity))
            {
                Generate(operation.PrimaryKey);
            }
        }

        private void Generate(AddColumnOperation operation)
        {
            Statement("ALTER TABLE " + Table(operation.Table) + " ADD COLUMN " + Column(operation.Column, true));
        }

        private void Generate(DropColumnOperation operation)
        {
            Statement("ALTER TABLE " + Table(operation.Table) + " DROP COLUMN " + Quote(operation.Name));
        }

        private void Generate(RenameColumnOperation operation)
        {
            Statement("ALTER TABLE " + Table(operation.Table) + " RENAME COLUMN " + Quote(operation.Name)
                      + " TO " + Quote(operation.NewName));
        }

        /// <summary>
        /// Moves the old column aside, adds the new one, copies the values over and drops the old.
        /// </summary>
        private void Generate(AlterColumnOperation operation)
        {
            var name = operation.Column.Name;
            Generate(new RenameColumnOperation(operation.Table, name, name + "_old"));
            Generate(new AddColumnOperation(operation.Table, operation.Column));
            Statement("UPDATE " + Table(operation.Table) + " SET " + Quote(name) + " = " + Quote(name + "_old"));
            Generate(new DropColumnOperation(operation.Table, name + "_old"));
        }

        private void Generate(AddPrimaryKeyOperation operation)
        {
            Statement("CREATE UNIQUE INDEX " + Quote(operation.Name) + " ON " + Table(operation.Table)
                      + " (" + string.Join(", ", operation.Columns.Select(Quote)) + ")");
        }

        private void Generate(DropPrimaryKeyOperation operation)
        {
            Statement("DROP INDEX " + Quote(operation.Name));
        }

        /// <summary>
        /// Index names are per table in Entity Framework and per database in SQLite, so they take
        /// the table's name in front.
        /// </summary>
        private void Generate(CreateIndexOperation operation)
        {
            Statement("CREATE " + (operation.IsUnique ? "UNIQUE " : "") + "INDEX "
                      + IndexName(operation.Table, operation.Name) + " ON " + Table(operation.Table)
                      + " (" + string.Join(", ", operation.Columns.Select(Quote)) + ")");
        }

        private void Generate(DropIndexOperation operation)
        {
            Statement("DROP INDEX " + IndexName(operation.Table, operation.Name));
        }

        /// <summary>
        /// Deleting the principal row deletes its dependents; inserting or updating a dependent
        /// whose principal row is missing aborts.
        /// </summary>
        private void Generate(AddForeignKeyOperation operation)
        {
            if (!operation.CascadeDelete)
            {
                throw new NotSupportedException("Only cascading foreign keys are supported on SQLite.");
            }
            var dependents = operation.DependentColumns;
            var principals = operation.PrincipalColumns;
            Statement("CREATE TRIGGER " + Quote(operation.Name + "_DELETE") + " AFTER DELETE ON "
                      + Table(operation.PrincipalTable) + " BEGIN DELETE FROM " + Table(operation.DependentTable)
                      + " WHERE " + Match(dependents, "OLD.", principals) + "; END");
            foreach (var change in new[] { "INSERT", "UPDATE" })
            {
                Statement("CREATE TRIGGER " + Quote(operation.Name + "_" + change) + " BEFORE " + change + " ON "
                          + Table(operation.DependentTable) + " WHEN NOT EXISTS (SELECT 1 FROM "
                          + Table(operation.PrincipalTable) + " WHERE " + Match(principals, "NEW.", dependents)
                          + ") BEGIN SELECT RAISE(ABORT, " + Literal(operation.Name) + "); END");
            }
        }

        private void Generate(DropForeignKeyOperation operation)
        {
            foreach (var change in new[] { "DELETE", "INSERT", "UPDATE" })
            {
                Statement("DROP TRIGGER " + Quote(operation.Name + "_" + change));
            }
        }

        /// <summary>
        /// A migration's own SQL names its tables as SQL Server does, and they lose the schema here
        /// too.
        /// </summary>
        private void Generate(SqlOperation operation)
        {
            Statement(operation.Sql.Replace("dbo.", ""));
        }

        /// <summary>
        /// Entity Framework hands its history rows over as command trees of constants.
        /// </summary>
        private void Generate(HistoryOperation operation)
        {
            foreach (var commandTree in operation.CommandTrees)
            {
                var insert = commandTree as DbInsertCommandTree;
                if (insert == null)
                {
                    throw new NotSupportedException(commandTree.GetType().Name + " is not supported on SQLite.");
                }
                var table = ((DbScanExpression)insert.Target.Expression).Target;
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                Statement("INSERT INTO " + Quote(table.Table ?? table.Name) + " ("
                          + string.Join(", ", clauses.Select(clause => Quote(((DbPropertyExpression)clause.Property).Property.Name)))
                          + ") VALUES ("
                          + string.Join(", ", clauses.Select(clause => Literal(((DbConstantExpression)clause.Value).Value)))
                          + ")");
            }
        }

        /// <summary>
        /// SQLite refuses to add a NOT NULL column without a default, so an added one gets its CLR
        /// default.
        /// </summary>
        private string Column(ColumnModel column, bool withDefault)
        {
            if (column.IsIdentity)
            {
                return Quote(column.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT";
            }
            var definition = Quote(column.Name) + " " + ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name;
            if (column.MaxLength != null)
            {
                definition += "(" + column.MaxLength + ")";
            }
            if (column.IsNullable == false)
            {
                definition += " NOT NULL" + (withDefault ? " DEFAULT " + Literal(column.ClrDefaultValue) : "");
            }
            return definition;
        }

        private static string Match(IList<string> columns, string row, IList<string> rowColumns)
        {
            return string.Join(" AND ", columns.Select((column, i) => Quote(column) + " = " + row + Quote(rowColumns[i])));
        }

        private static string Table(string name)
        {
            return Quote(name.Substring(name.IndexOf('.') + 1));
        }

        private static string IndexName(string table, string name)
        {
            return Quote(table.Substring(table.IndexOf('.') + 1) + "_" + name);
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        private static string Literal(object value)
        {
            if (value == null)
            {
                return "NULL";
            }
            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }
            if (value is byte[])
            {
                return "X'" + BitConverter.ToString((byte[])value).Replace("-", "") + "'";
            }
            if (value is string)
            {
                return "'" + ((string)value).Replace("'", "''") + "'";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private void Statement(string sql)
        {
            _statements.Add(new MigrationStatement { Sql = sql });
        }
    }
}
