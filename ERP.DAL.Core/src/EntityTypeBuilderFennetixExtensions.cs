/*
 * Adds a builder extension that ignores every public property of the entity class with no
 * same-named property in the model, which covers navigation properties.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;
using System.Linq;
using System.Reflection;

namespace ERP.DAL.Core
{
    public static class EntityTypeBuilderFennetixExtensions
    {
        public static EntityTypeBuilder<TEntity> IgnoreAllNavProperties<TEntity>(
            this EntityTypeBuilder<TEntity> builder) where TEntity : class
        {
            var type = typeof(TEntity);
            var propertiesNames = builder.Metadata.GetProperties().ToList();
            var propertiesInfo = type.GetProperties();
            foreach (var item in propertiesInfo)
            {
                // Any property not in the model at this point is ignored, so call this after the
                // properties to keep are mapped.
                bool hasKey = propertiesNames.Select(t => t.Name).Contains(item.Name);
                if (!hasKey)
                {
                    builder.Ignore(item.Name);
                }
            }

            return builder;
        }
    }
}
