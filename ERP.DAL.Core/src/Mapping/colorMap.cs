/*
 * Maps color to dbo.color for EF Core, keyed on id, and attaches each row to one empresa that
 * lists it in its colores collection.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class colorMap : IEntityTypeConfiguration<color>
    {
        public void Configure(EntityTypeBuilder<color> builder)
        {
            builder.ToTable("color", "dbo");
            builder.HasKey(x => x.id).HasName("PK_color");
            // With ClientSetNull, EF nulls empresaID only on tracked colors, and the database does
            // not cascade deletes.
            builder.HasOne(a => a.empresa).WithMany(b => b.colores).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_color_empresa");
        }
    }
}
