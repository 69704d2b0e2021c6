/*
 * Maps empleado to dbo.empleado for EF Core, with links to two ciudad-style navigations for the
 * birth city and the ID-card city, to the owning empresa, and a one-to-one link to tercero.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class empleadoMap : IEntityTypeConfiguration<empleado>
    {
        public void Configure(EntityTypeBuilder<empleado> builder)
        {
            builder.ToTable("empleado", "dbo");
            builder.HasKey(x => x.id).HasName("PK_empleado");
            // expedicioncedulaID and ciudadnacimientoID each have their own inverse collection, so
            // EF does not confuse the two city references.
            builder.HasOne(a => a.ciudadexpcedula).WithMany(b => b.empleados_expedicioncedulaID).HasForeignKey(c => c.expedicioncedulaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empleado_ciudadexpcedula");
            builder.HasOne(a => a.ciudadnacimiento).WithMany(b => b.empleados_ciudadnacimientoID).HasForeignKey(c => c.ciudadnacimientoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empleado_ciudadnacimiento");
            builder.HasOne(a => a.empresa).WithMany(b => b.empleados).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empleado_empresa");
            // The foreign key here is the primary key id itself, so each empleado shares its id
            // with exactly one existing tercero row, and the dependent cannot be inserted before
            // that tercero exists.
            builder.HasOne(a => a.tercero).WithOne(b => b.empleado).HasForeignKey<empleado>(c => c.id).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empleado_tercero");
        }
    }
}
