// Stand-in: what System.Data.SQLite's EF6 provider lacks for migrations under Mono. Web.config names SQLiteConfiguration.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Linq;

namespace SQLite
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("SQLite", SQLiteFactory.Instance);
            SetProviderServices("SQLite", new SQLiteServices());
            SetProviderFactoryResolver(new SQLiteServices());
            SetMigrationSqlGenerator("SQLite", () => new SQLiteMigrationSqlGenerator());
        }
    }

    // SQLite's own services, but that the database exists (SQLite creates the file), and the factory Mono doesn't find.
    class SQLiteServices : DbProviderServices, IDbProviderFactoryResolver
    {
        public static readonly DbProviderServices Inner =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        public DbProviderFactory ResolveProviderFactory(DbConnection connection) =>
            connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree) =>
            Inner.CreateCommandDefinition(manifest, tree);

        protected override string GetDbProviderManifestToken(DbConnection connection) => Inner.GetProviderManifestToken(connection);

        protected override DbProviderManifest GetDbProviderManifest(string token) => Inner.GetProviderManifest(token);

        protected override bool DbDatabaseExists(DbConnection connection, int? timeout, System.Data.Entity.Core.Metadata.Edm.StoreItemCollection items) => true;
    }

    class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> operations, string token)
        {
            var manifest = SQLiteServices.Inner.GetProviderManifest(token);
            // Unlike EF's own migration SQL generators, this one emits SQL only for CREATE TABLE
            // and history operations; any other operation yields no statement, and columns get
            // only name, store type and NOT NULL, with no defaults, identity or foreign keys.
            var tables = operations.OfType<CreateTableOperation>().Select(table => $"CREATE TABLE [{table.Name.Replace("dbo.", "")}] (" +
                string.Concat(table.Columns.Select(c => $"[{c.Name}] {manifest.GetStoreType(c.TypeUsage).EdmType.Name}{(c.IsNullable == false ? " NOT NULL" : "")}, ")) +
                $"PRIMARY KEY ([{string.Join("], [", table.PrimaryKey.Columns)}]))");
            // A migration statement has no parameters: the history row's values become literals.
            var history = operations.OfType<HistoryOperation>().SelectMany(h => h.CommandTrees)
                .Select(tree => SQLiteServices.Inner.CreateCommandDefinition(manifest, tree).CreateCommand())
                .Select(command => command.Parameters.Cast<DbParameter>().OrderByDescending(p => p.ParameterName.Length).Aggregate(command.CommandText,
                    (text, p) => text.Replace(p.ParameterName, p.Value is byte[] bytes
                        ? $"X'{BitConverter.ToString(bytes).Replace("-", "")}'" : $"'{p.Value.ToString().Replace("'", "''")}'")));
            return tables.Concat(history).Select(sql => new MigrationStatement { Sql = sql });
        }
    }
}
