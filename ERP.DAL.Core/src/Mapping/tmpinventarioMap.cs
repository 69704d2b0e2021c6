/*
 * Maps tmpinventario to dbo.tmpinventario with id as its primary key and declares no
 * relationships, so EF knows no links from its rows to other tables.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class tmpinventarioMap : IEntityTypeConfiguration<tmpinventario>
    {
        public void Configure(EntityTypeBuilder<tmpinventario> builder)
        {
            builder.ToTable("tmpinventario", "dbo");
            builder.HasKey(x => x.id).HasName("PK_tmpinventario");
        }
    }
}
