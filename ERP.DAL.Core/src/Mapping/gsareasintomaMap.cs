/*
 * Maps gsareasintoma to dbo.gsareasintoma with the same layout as gsareadiagnostico: a
 * caller-assigned bigint id, a codigo, a nombre and an owning empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsareasintomaMap : IEntityTypeConfiguration<gsareasintoma>
    {
        public void Configure(EntityTypeBuilder<gsareasintoma> builder)
        {
            builder.ToTable("gsareasintoma", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gsareasintoma").IsClustered();

            // The id must be set before the entity is added, and it must be unique across the
            // whole table, not just within an empresa.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
            // A second row with the same empresaID and codigo fails on insert, because the unique
            // index covers the pair rather than codigo alone.
            builder.HasIndex(x => new { x.empresaID, x.codigo }).IsUnique().HasName("IX_gsareasintoma_codigo");

            builder.HasOne(a => a.empresa).WithMany(b => b.gsareasintomas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsareasintoma_empresa");
        }
    }
}
