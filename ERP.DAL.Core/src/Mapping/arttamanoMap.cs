/*
 * Maps arttamano to dbo.arttamano for EF Core, keyed on id, and attaches each row to one empresa
 * that lists it in its arttamanos collection.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class arttamanoMap : IEntityTypeConfiguration<arttamano>
    {
        public void Configure(EntityTypeBuilder<arttamano> builder)
        {
            builder.ToTable("arttamano", "dbo");
            builder.HasKey(x => x.id).HasName("PK_arttamano");
            // When an empresa is deleted, the database does not cascade, and EF sets empresaID to
            // null only on tracked rows.
            builder.HasOne(a => a.empresa).WithMany(b => b.arttamanos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_arttamano_empresa");
        }
    }
}
