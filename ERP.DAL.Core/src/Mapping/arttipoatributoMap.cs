/*
 * Maps arttipoatributo to dbo.arttipoatributo for EF Core, keyed on id, and attaches each row to
 * one empresa that lists it in its arttipoatributos collection.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class arttipoatributoMap : IEntityTypeConfiguration<arttipoatributo>
    {
        public void Configure(EntityTypeBuilder<arttipoatributo> builder)
        {
            builder.ToTable("arttipoatributo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_arttipoatributo");
            // With ClientSetNull, deleting an empresa leaves rows in the database untouched, and
            // EF nulls empresaID only on the dependents it has loaded.
            builder.HasOne(a => a.empresa).WithMany(b => b.arttipoatributos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_arttipoatributo_empresa");
        }
    }
}
