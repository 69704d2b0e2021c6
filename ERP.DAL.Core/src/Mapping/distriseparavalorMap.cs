/*
 * Maps the distriseparavalor entity onto dbo.distriseparavalor for Entity Framework Core. Each row
 * stores a value, an optional target and an error flag for a distriactividad, location and
 * empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class distriseparavalorMap : IEntityTypeConfiguration<distriseparavalor>
    {
        public void Configure(EntityTypeBuilder<distriseparavalor> builder)
        {
            builder.ToTable("distriseparavalor", "dbo");
            builder.HasKey(x => x.id).HasName("PK_distriseparavalor").IsClustered();
            // ValueGeneratedNever means the caller must set id before saving; an id left at 0 is
            // inserted as 0, and a repeated id violates the primary key.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.distriactividadID).HasColumnName("distriactividadID").HasColumnType("int").IsRequired();
            builder.Property(x => x.ubicacion).HasColumnName("ubicacion").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // numeric(8,2) holds values up to 999999.99, with two digits after the point; meta
            // below uses the same range.
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(8,2)").IsRequired();
            builder.Property(x => x.error).HasColumnName("error").HasColumnType("bit").IsRequired();
            builder.Property(x => x.meta).HasColumnName("meta").HasColumnType("numeric(8,2)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            builder.HasOne(a => a.distriactividad).WithMany(b => b.distriseparavalores).HasForeignKey(c => c.distriactividadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_distriseparavalor_distriactividad");
            builder.HasOne(a => a.empresa).WithMany(b => b.distriseparavalores).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_distriseparavalor_empresa");
        }
    }
}
