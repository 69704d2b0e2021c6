/*
 * Maps solicitudaprobacionoperacion onto its dbo table for EF Core, with an identity key, five
 * required and one optional data column, and a required link to empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class solicitudaprobacionoperacionMap : IEntityTypeConfiguration<solicitudaprobacionoperacion>
    {
        public void Configure(EntityTypeBuilder<solicitudaprobacionoperacion> builder)
        {
            builder.ToTable("solicitudaprobacionoperacion", "dbo");

            builder.HasKey(x => x.id).HasName("PK_solicitudaprobacionoperacion").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipooperacion).HasColumnName("tipooperacion").HasColumnType("int").IsRequired();
            builder.Property(x => x.operacion).HasColumnName("operacion").HasColumnType("nvarchar(max)").IsRequired();
            // smallint holds -32768 to 32767, so any estado value written must fit that range.
            builder.Property(x => x.estado).HasColumnName("estado").HasColumnType("smallint").IsRequired();
            builder.Property(x => x.usuariosolicita).HasColumnName("usuariosolicita").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            // Only usuarioautoriza may be NULL, so a row can be saved before this column has a
            // value, while usuariosolicita must be set on insert.
            builder.Property(x => x.usuarioautoriza).HasColumnName("usuarioautoriza").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

            // ClientSetNull here does not cascade an empresa delete to these rows. The database
            // constraint blocks deleting an empresa that they still reference.
            builder.HasOne(a => a.empresa).WithMany(b => b.solicitudaprobacionoperaciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_solicitudaprobacionoperacion_empresa");
        }
    }
}
