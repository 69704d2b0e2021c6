/*
 * Maps codigos to dbo.codigos for EF Core, keyed on id, and attaches each row to one empresa that
 * lists it in its codigos collection.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class codigosMap : IEntityTypeConfiguration<codigos>
    {
        public void Configure(EntityTypeBuilder<codigos> builder)
        {
            builder.ToTable("codigos", "dbo");
            builder.HasKey(x => x.id).HasName("PK_codigos");
            // Deleting an empresa leaves no cascade in the database; EF clears empresaID only on
            // loaded rows.
            builder.HasOne(a => a.empresa).WithMany(b => b.codigos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_codigos_empresa");
        }
    }
}
