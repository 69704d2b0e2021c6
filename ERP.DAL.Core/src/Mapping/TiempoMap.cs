/*
 * Configures EF Core to store Tiempo in dbo.Tiempo, with PK_Fecha as the primary key and a
 * many-to-one link to the owning empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class TiempoMap : IEntityTypeConfiguration<Tiempo>
    {
        public void Configure(EntityTypeBuilder<Tiempo> builder)
        {
            builder.ToTable("Tiempo", "dbo");
            builder.HasKey(x => x.PK_Fecha).HasName("PK_Tiempo");
            // Deleting an empresa adds no database cascade; EF nulls empresaID only on the Tiempo
            // rows it has loaded.
            builder.HasOne(a => a.empresa).WithMany(b => b.Tiempos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_Tiempo_empresa");
        }
    }
}
