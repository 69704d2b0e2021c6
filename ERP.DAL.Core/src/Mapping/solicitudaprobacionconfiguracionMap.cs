/*
 * Maps solicitudaprobacionconfiguracion onto its dbo table for EF Core, with an identity key,
 * three required columns and a required link to empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class solicitudaprobacionconfiguracionMap : IEntityTypeConfiguration<solicitudaprobacionconfiguracion>
    {
        public void Configure(EntityTypeBuilder<solicitudaprobacionconfiguracion> builder)
        {
            builder.ToTable("solicitudaprobacionconfiguracion", "dbo");

            builder.HasKey(x => x.id).HasName("PK_solicitudaprobacionconfiguracion").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipooperacion).HasColumnName("tipooperacion").HasColumnType("int").IsRequired();
            // nvarchar(max) puts no length limit on this text, and the mapping neither parses nor
            // checks its content.
            builder.Property(x => x.configuracion).HasColumnName("configuracion").HasColumnType("nvarchar(max)").IsRequired();

            // With ClientSetNull on this required key, EF Core does not cascade deletes to these
            // rows and the database constraint takes no action, so an empresa that these rows
            // still reference cannot be deleted.
            builder.HasOne(a => a.empresa).WithMany(b => b.solicitudaprobacionconfiguraciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_solicitudaprobacionconfiguracion_empresaID");
        }
    }
}
