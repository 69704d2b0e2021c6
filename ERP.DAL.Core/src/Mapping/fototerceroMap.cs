/*
 * Maps fototercero entities to dbo.fototercero, where each row stores one image for a tercero and
 * is keyed by that tercero's ID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class fototerceroMap
        : IEntityTypeConfiguration<fototercero>
    {
        public void Configure(EntityTypeBuilder<fototercero> builder)
        {
            builder.ToTable("fototercero", "dbo");
            builder.HasKey(x => x.terceroID).HasName("PK_fototercero_1").IsClustered();

            // The key is never generated, so callers must set terceroID before saving.
            builder.Property(x => x.terceroID).HasColumnName(@"terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20).ValueGeneratedNever();
            builder.Property(x => x.foto).HasColumnName(@"foto").HasColumnType("image(2147483647)").IsRequired().HasMaxLength(int.MaxValue);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.fototerceros).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_fototercero_empresa");
            // HasForeignKey<fototercero> makes this the dependent side, so terceroID is both key
            // and foreign key, allowing at most one photo per tercero.
            builder.HasOne(a => a.tercero).WithOne(b => b.fototercero).HasForeignKey<fototercero>(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_fototercero_tercero");
        }
    }
}
