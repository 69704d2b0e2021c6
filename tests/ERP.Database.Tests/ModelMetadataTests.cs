/*
 * The static constructor registers the SqlClient provider factory before any test runs.
 * EntityConnectionString builds the string each context is given, and the Contexts theory data
 * pairs each model resource name with a constructor for the context it maps. Mapping is checked by
 * asking every DbSet for its SQL. A wrong resource name is shown to fail only once the first query
 * is built.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;
using ERP.Database.Finals;
using ERP.Database.Views;

namespace ERP.Database.Tests;

/// <summary>
/// The database-first contexts open on entity connection strings that name their embedded
/// model metadata, and queries translate to SQL Server SQL. No server is reached: the store
/// connection is never opened.
/// </summary>
public class ModelMetadataTests
{
    static ModelMetadataTests()
    {
        // The provider named in EntityConnectionString must be registered under this invariant
        // name before the entity connection can resolve it.
        DbProviderFactories.RegisterFactory("System.Data.SqlClient", System.Data.SqlClient.SqlClientFactory.Instance);
    }

    private static string EntityConnectionString(string model) =>
        $"metadata=res://*/{model}.csdl|res://*/{model}.ssdl|res://*/{model}.msl;" +
        "provider=System.Data.SqlClient;" +
        "provider connection string=\"Data Source=127.0.0.1,1;Initial Catalog=Erp;User ID=erp;Password=erp;Connect Timeout=1\"";

    public static TheoryData<string, Func<string, DbContext>> Contexts => new()
    {
        { "ErpDatabaseModel", cs => new ErpDatabaseContainer(cs) },
        { "FinalsModel", cs => new FinalsDbContext(cs) },
        { "ViewsModel", cs => new ViewsDbContext(cs) },
        { "AuthenticationModel", cs => new AuthenticationDatabaseContainer(cs) },
    };

    [Theory]
    [MemberData(nameof(Contexts))]
    public void EachSetOfTheContextIsMappedByItsMetadata(string model, Func<string, DbContext> create)
    {
        using var context = create(EntityConnectionString(model));
        var setTypes = context.GetType().GetProperties()
            .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
            .Select(p => p.PropertyType.GetGenericArguments()[0])
            .ToList();

        foreach (var type in setTypes)
        {
            // DbQuery.ToString returns the SQL of the set's query, which needs the type to be
            // mapped in the loaded metadata.
            var sql = context.Set(type).ToString();
            Assert.StartsWith("SELECT", sql.TrimStart());
        }

        var objectContext = ((IObjectContextAdapter)context).ObjectContext;
        // The entity container named in the metadata must carry the context class's exact name.
        Assert.Equal(context.GetType().Name, objectContext.DefaultContainerName);
    }

    [Fact]
    public void DynaSearchsContextListsEverySearchItemTypeOfItsModel()
    {
        using var context = new DynaSearchsDbContext(EntityConnectionString("DynaSearchsModel"));

        var names = context.GetEntityTypes();

        // The DbSet properties are read from the Entities type, not from DynaSearchsDbContext.
        // GetEntityTypes may list further names, because only a superset is required.
        var searchItemTypes = typeof(Entities).GetProperties()
            .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
            .Select(p => p.PropertyType.GetGenericArguments()[0].Name);
        Assert.Superset(names.ToHashSet(), searchItemTypes.ToHashSet());
    }

    [Fact]
    public void QueryWithJoinAndFilterTranslatesToSqlServerSql()
    {
        using var context = new ErpDatabaseContainer(EntityConnectionString("ErpDatabaseModel"));

        var query = from row in context.SalesOrderRows
                    join product in context.Products on row.ProductId equals product.Id
                    where !row.IsDeleted && product.Code == "BOX-01"
                    select new { row.Id, product.Code };
        var sql = query.ToString();

        Assert.Contains("INNER JOIN [dbo].[Products]", sql);
        Assert.Contains("[dbo].[SalesOrderRows]", sql);
        Assert.Contains("WHERE", sql);
        // The constant appears in the SQL text as an N-prefixed Unicode literal.
        Assert.Contains("N'BOX-01'", sql);
        Assert.Equal(System.Data.ConnectionState.Closed, context.Database.Connection.State);
    }

    [Fact]
    public void ConnectionStringNamingMissingMetadataFails()
    {
        // The constructor succeeds even though the metadata does not exist; the MetadataException
        // comes only when the first query is translated.
        using var context = new ErpDatabaseContainer(EntityConnectionString("NoSuchModel"));

        Assert.Throws<MetadataException>(() => context.Products.ToString());
    }
}
