/*
 * Maps the proyecto entity to dbo.proyecto for EF Core: an int identity key, a required codigo of
 * up to 15 characters and nombre of up to 100, and required links to areadatos and empresa,
 * exposed on those entities as proyectos collections.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class proyectoMap : IEntityTypeConfiguration<proyecto>
    {
        public void Configure(EntityTypeBuilder<proyecto> builder)
        {
            builder.ToTable("proyecto", "dbo");
            builder.HasKey(x => x.id).HasName("PK_proyecto").IsClustered();
            // id comes from SQL Server IDENTITY on insert, so callers leave it unset.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();

            // Both relationships use ClientSetNull, so their database constraints have no cascade
            // action and deleting a referenced areadatos or empresa row fails while projects still
            // point to it.
            builder.HasOne(a => a.areadatos).WithMany(b => b.proyectos).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_proyecto_areadatos");
            builder.HasOne(a => a.empresa).WithMany(b => b.proyectos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_proyecto_empresa");



        }




    }
}
