/*
 * Maps segincidencia to crm.segincidencia: a comment row tied to an empresa and a usuario, and
 * optionally to an incidencia. tipousuario and fechacreo are nullable, and no default is
 * configured for fechacreo, so it stays NULL unless the caller sets it.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class segincidenciaMap : IEntityTypeConfiguration<segincidencia>
    {
        public segincidenciaMap()
        {
        }

        public void Configure(EntityTypeBuilder<segincidencia> builder)
        {
            // Table & Column Mappings
            builder.ToTable("segincidencia", "crm");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_segincidencia");
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed:1,increment:1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // A nullable incidenciaID makes the incidencia link optional; a row can be saved with
            // no incidencia.
            builder.Property(x => x.incidenciaID).HasColumnName("incidenciaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.comentario).HasColumnName("comentario").HasColumnType("nvarchar(max)").IsRequired();
            builder.Property(x => x.usuarioID).HasColumnName("usuarioID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipousuario).HasColumnName("tipousuario").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            // datetime accepts dates from 1753 onward with roughly 3 ms precision, so finer
            // fractions of a second are rounded on save.
            builder.Property(x => x.fechacreo).HasColumnName("fechacreo").HasColumnType("datetime").IsRequired(false);
            // Relationships
            builder.HasOne(a => a.empresa).WithMany(b => b.segincidencias).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_segincidencia_empresa");
            // With no OnDelete call, EF applies its default for this optional relationship,
            // ClientSetNull, which matches the other relationships here.
            builder.HasOne(a => a.incidencia).WithMany(b => b.segincidencias).HasForeignKey(c => c.incidenciaID).HasConstraintName("FK_segincidencia_incidencia");
            builder.HasOne(a => a.usuario).WithMany(b => b.segincidencias).HasForeignKey(c => c.usuarioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_segincidencia_usuario");
        }
    }
}
