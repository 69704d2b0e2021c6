/*
 * Maps tipovehiculo to dbo.tipovehiculo. Each row has an identity int key, a required nombre, and
 * a required empresaID, and many rows can point to one empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{ 
    public class tipovehiculoMap : IEntityTypeConfiguration<tipovehiculo>
    {
        public void Configure(EntityTypeBuilder<tipovehiculo> builder)
        {
            builder.ToTable("tipovehiculo", "dbo");

            builder.HasKey(x => x.id).HasName("PK_tipovehiculo").IsClustered(true);

            //COlumnas
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired(true).ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(40)").IsRequired(true).HasMaxLength(40);
            
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
            

            builder.HasOne(a => a.empresa)
            .WithMany(b => b.tipovehiculos)
            .HasForeignKey(c => c.empresaID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_tipovehiculo_empresa");

            // The unique index covers nombre alone, not nombre with empresaID, so two empresas
            // cannot store the same name. Saving a duplicate makes SaveChanges throw when the
            // database rejects it.
            builder.HasIndex(x => x.nombre).HasName("IX_nombre").IsUnique(true);
        }
    }
}
