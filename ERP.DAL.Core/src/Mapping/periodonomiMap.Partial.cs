/*
 * Implements the partial hook that periodonomiMap.Configure calls last, which makes fupdate a
 * row-version concurrency token.
 */
using ERP.Entities;
using ERP.Entities.Mobile;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    // periodonomi
    public partial class periodonomiMap
    {
        partial void InitializePartial(EntityTypeBuilder<periodonomi> builder)
        {
            builder.Property(t => t.fupdate).IsRowVersion();
        }
    }
}
