/*
 * Opens a database context from a connection name or string. It lists the short names of the
 * entity types that its conceptual model exposes as entity sets.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.Entity.Core.Metadata.Edm;

namespace ERP.Database.DynaSearchs
{
    public class DynaSearchsDbContext : DbContext
    {
        public DynaSearchsDbContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
            // With lazy loading off, navigation properties stay empty unless they are explicitly
            // included or loaded.
            this.Configuration.LazyLoadingEnabled = false;
        }

        public List<string> GetEntityTypes()
        {
            var objectContext = ((IObjectContextAdapter)this).ObjectContext;

            // Reads the conceptual-space container and keeps only entity sets. It returns the
            // second dot-separated segment of each element type's full name; for example,
            // "Model.Customer" becomes "Customer".
            return objectContext
                .MetadataWorkspace
                .GetEntityContainer(objectContext.DefaultContainerName, DataSpace.CSpace)
                .BaseEntitySets
                .Where(x => x.BuiltInTypeKind == BuiltInTypeKind.EntitySet)
                .Select(set => set.ElementType.FullName.Split('.')[1])
                .ToList();
        }
    }
}
